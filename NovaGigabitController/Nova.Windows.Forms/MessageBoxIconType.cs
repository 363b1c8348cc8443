namespace Nova.Windows.Forms
{
    /// <summary>
    /// The icon a <see cref="CustomMessageBox"/> shows.
    /// </summary>
    public enum MessageBoxIconType
    {
        Error,
        Information,
    }
}
