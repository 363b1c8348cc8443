namespace Nova.Message.Common
{
    /// <summary>
    /// Request for a memory write; the files use it only as a parameter type.
    /// </summary>
    public class PackageRequestWriteMemData
    {
    }
}
