namespace Nova.Message.Common
{
    /// <summary>
    /// Request for a file read; the files use it only as a parameter type.
    /// </summary>
    public class PackageRequestReadFile
    {
    }
}
