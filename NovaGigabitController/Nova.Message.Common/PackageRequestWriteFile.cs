namespace Nova.Message.Common
{
    /// <summary>
    /// Request for a file write; ILCTServerBaseProxy takes it only as a parameter.
    /// </summary>
    public class PackageRequestWriteFile
    {
    }
}
