namespace CloudBuryPointManager.Mode
{
    /// <summary>
    /// The machine fields every analytics payload starts with: MAC address, OS and program version.
    /// </summary>
    public abstract class ShenceModelBase
    {
        protected ShenceModelBase()
        {
        }

        protected ShenceModelBase(string mac, string os, string version)
        {
            MacVar = mac;
            OsVar = os;
            VersionVar = version;
        }

        public string MacVar { get; set; }
        public string OsVar { get; set; }
        public string VersionVar { get; set; }
    }
}
