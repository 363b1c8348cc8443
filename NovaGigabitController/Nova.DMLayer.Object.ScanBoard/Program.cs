namespace Nova.DMLayer.Object.ScanBoard
{
    /// <summary>
    /// A receiving-card program of the program library.
    /// </summary>
    public class Program
    {
        public string ProgramName { get; set; }

        public string FileModel { get; set; }

        public string Version { get; set; }

        /// <summary>
        /// The program's parsed descriptor.
        /// </summary>
        public ProgramIniInfo IniInfo { get; set; }
    }
}
