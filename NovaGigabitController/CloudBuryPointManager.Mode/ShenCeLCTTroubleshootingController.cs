/*
 * Holds one troubleshooting run: card, program, send-type and screen fields as strings, ModelIdVar
 * as a ushort, and result and reason as objects. No constructor is declared, so properties start
 * as null or 0 until set.
 */
namespace CloudBuryPointManager.Mode
{
    /// <summary>
    /// A troubleshooting run (black screen, brightness, network) with its result and reason.
    /// </summary>
    public class ShenCeLCTTroubleshootingController : ShenceModelBase
    {
        public string OperationVar { get; set; }
        public string SnVar { get; set; }
        public string LctSnVar { get; set; }
        public string ModelVar { get; set; }
        public string PlayerTypeVar { get; set; }
        public string IsDemoVar { get; set; }
        public ushort ModelIdVar { get; set; }
        public string ProgramVar { get; set; }
        public string SendTypeVar { get; set; }
        public string WidthList { get; set; }
        public string HeightList { get; set; }
        public string CombitionList { get; set; }
        /// <summary>
        /// Result and reason are object-typed and keep whatever reference is assigned to them, with
        /// no conversion.
        /// </summary>
        public object ResultVar { get; set; }
        public object ReasonVar { get; set; }
    }
}
