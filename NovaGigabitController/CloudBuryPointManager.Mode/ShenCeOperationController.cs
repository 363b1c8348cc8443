/*
 * Holds an operation on the current card, with the same card, program, send-type and screen fields
 * as ShenCeLCTTroubleshootingController but no result or reason. Its model id property is named
 * ModelId, not ModelIdVar. Properties start as null or 0 until set.
 */
namespace CloudBuryPointManager.Mode
{
    /// <summary>
    /// An operation on the current card (send, save to hardware, backup).
    /// </summary>
    public class ShenCeOperationController : ShenceModelBase
    {
        public string OperationVar { get; set; }
        public string SnVar { get; set; }
        public string LctSnVar { get; set; }
        public string ModelVar { get; set; }
        public string PlayerTypeVar { get; set; }
        public string IsDemoVar { get; set; }
        public ushort ModelId { get; set; }
        public string ProgramVar { get; set; }
        public string SendTypeVar { get; set; }
        public string WidthList { get; set; }
        public string HeightList { get; set; }
        public string CombitionList { get; set; }
    }
}
