namespace Nova.LCT.GigabitSystem.Common
{
    /// <summary>
    /// Versions of the files a receiving card's configuration was made with.
    /// </summary>
    public class ConfigFileVersion
    {
        /// <summary>
        /// The chip library version.
        /// </summary>
        public string ChipLibVersion { get; set; }
    }
}
