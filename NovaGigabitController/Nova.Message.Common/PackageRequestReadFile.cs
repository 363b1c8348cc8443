namespace Nova.Message.Common
{
    /// <summary>
    /// Request for a file read; ILCTServerBaseProxy takes it only as a parameter.
    /// </summary>
    public class PackageRequestReadFile
    {
    }
}
