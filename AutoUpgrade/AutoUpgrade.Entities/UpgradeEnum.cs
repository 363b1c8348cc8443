namespace AutoUpgrade.Entities
{
    /// <summary>
    /// How the updater was started (the first argument).
    /// </summary>
    public enum UpgradeEnum
    {
        /// <summary>
        /// Started by the main program at its start.
        /// </summary>
        Stratup = 4,
    }
}
