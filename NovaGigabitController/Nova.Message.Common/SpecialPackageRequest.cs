namespace Nova.Message.Common
{
    /// <summary>
    /// Request for the start or end of a continuous (special package) session; the files use it only as a parameter type.
    /// </summary>
    public class SpecialPackageRequest
    {
    }
}
