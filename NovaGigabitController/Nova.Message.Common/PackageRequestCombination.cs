namespace Nova.Message.Common
{
    /// <summary>
    /// Request for a combined request; ILCTServerBaseProxy takes it only as a parameter.
    /// </summary>
    public class PackageRequestCombination
    {
    }
}
