namespace Nova.Message.Common
{
    /// <summary>
    /// Request for a combined request; the files use it only as a parameter type.
    /// </summary>
    public class PackageRequestCombination
    {
    }
}
