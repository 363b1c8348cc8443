namespace AutoUpgrade.Entities
{
    /// <summary>
    /// What an upgrade record is about.
    /// </summary>
    public enum UpdateType
    {
        /// <summary>
        /// The program's files.
        /// </summary>
        Software,
    }
}
