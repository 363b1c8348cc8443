namespace Nova.DMLayer.Object.ScanBoard
{
    /// <summary>
    /// A receiving-card program file on disk.
    /// </summary>
    public class ProgramFile
    {
        public string FileName { get; set; }

        public string FileModel { get; set; }

        public string Version { get; set; }

        /// <summary>
        /// The file's parsed descriptor.
        /// </summary>
        public ProgramIniInfo IniInfo { get; set; }
    }
}
