namespace Nova.Message.Common
{
    /// <summary>
    /// Request for a memory read; the files use it only as a parameter type.
    /// </summary>
    public class PackageRequestReadMemData
    {
    }
}
