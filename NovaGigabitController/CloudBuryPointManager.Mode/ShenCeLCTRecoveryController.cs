namespace CloudBuryPointManager.Mode
{
    /// <summary>
    /// Recovery of a sender card, receiving card or screen connection from the cloud or the disk.
    /// </summary>
    public class ShenCeLCTRecoveryController : ShenceModelBase
    {
        public string OperationVar { get; set; }
        public string SnVar { get; set; }
        public string LctSnVar { get; set; }
        public string ModelVar { get; set; }
        public string PlayerTypeVar { get; set; }
        public ushort ModelIdVar { get; set; }
        public string IsDemoVar { get; set; }
        public string WidthList { get; set; }
        public string HeightList { get; set; }
        public string CombitionList { get; set; }
        public object ContextVar { get; set; }
        public object LctNodeVar { get; set; }
        public object FileNameVar { get; set; }
        public object ResultVar { get; set; }
    }
}
