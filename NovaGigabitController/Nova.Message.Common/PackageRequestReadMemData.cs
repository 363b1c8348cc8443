namespace Nova.Message.Common
{
    /// <summary>
    /// Request for a memory read; ILCTServerBaseProxy takes it only as a parameter.
    /// </summary>
    public class PackageRequestReadMemData
    {
    }
}
