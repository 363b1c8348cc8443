namespace CloudBuryPointManager.Mode
{
    /// <summary>
    /// Home-page click: the machine, the demo flag and the entry clicked.
    /// </summary>
    public class AfterStartPageController : ShenceModelBase
    {
        public AfterStartPageController(string mac, string os, string version, string isDemo, string operation)
            : base(mac, os, version)
        {
            IsDemoVar = isDemo;
            OperationVar = operation;
        }

        public string IsDemoVar { get; set; }
        public string OperationVar { get; set; }
    }
}
