namespace CloudBuryPointManager.Mode
{
    /// <summary>
    /// Install or open event of the program; the device fields are empty when no device is involved.
    /// </summary>
    public class LCTInstallOrOpen : ShenceModelBase
    {
        public LCTInstallOrOpen(string mac, string os, string version, string operation, string playerType, string sn, string model, string program, string sendType)
            : base(mac, os, version)
        {
            OperationVar = operation;
            PlayerTypeVar = playerType;
            SnVar = sn;
            ModelVar = model;
            ProgramVar = program;
            SendTypeVar = sendType;
        }

        public string OperationVar { get; set; }
        public string PlayerTypeVar { get; set; }
        public string SnVar { get; set; }
        public string ModelVar { get; set; }
        public string ProgramVar { get; set; }
        public string SendTypeVar { get; set; }
    }
}
