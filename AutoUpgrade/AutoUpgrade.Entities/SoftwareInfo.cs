namespace AutoUpgrade.Entities
{
    /// <summary>
    /// A package the update server offers.
    /// </summary>
    public class SoftwareInfo
    {
        /// <summary>
        /// The package's version.
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// A JSON object as text, with the notes under "Chinese" and "English".
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// The package's folder below the FTP root.
        /// </summary>
        public string PackageUrl { get; set; }
    }
}
