namespace Nova.Message.Common
{
    /// <summary>
    /// Outcome of a package request as a whole.
    /// </summary>
    public enum PackageResults
    {
        Success,
    }
}
