namespace Nova.Lct.Framework.Common
{
    /// <summary>
    /// Whether the requests of a worker job reached the devices.
    /// </summary>
    public enum ReplyPackageResult
    {
        RequestSucceed,
        SimplyCommandSendFailed,
    }
}
