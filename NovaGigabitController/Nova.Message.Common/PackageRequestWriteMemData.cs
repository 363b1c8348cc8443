namespace Nova.Message.Common
{
    /// <summary>
    /// Request for a memory write; ILCTServerBaseProxy takes it only as a parameter.
    /// </summary>
    public class PackageRequestWriteMemData
    {
    }
}
