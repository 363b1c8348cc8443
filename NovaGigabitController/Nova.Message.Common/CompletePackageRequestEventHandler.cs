namespace Nova.Message.Common
{
    /// <summary>
    /// Raised when the reply to a package request has come back.
    /// </summary>
    public delegate void CompletePackageRequestEventHandler(object sender, CompletePackageRequestEventArgs e);
}
