namespace Nova.Message.Common
{
    /// <summary>
    /// Request for the start or end of a continuous (special package) session; ILCTServerBaseProxy takes it only as a parameter.
    /// </summary>
    public class SpecialPackageRequest
    {
    }
}
