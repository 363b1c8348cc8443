/*
 * Describes the first connection of one sender card. The base gets mac, os and version, and the
 * constructor copies the card's operation, player type, serials, model, model id, program, send
 * type and demo flag into settable properties.
 */
namespace CloudBuryPointManager.Mode
{
    /// <summary>
    /// First connection of one sender card.
    /// </summary>
    public class DeviceConnectionController : ShenceModelBase
    {
        /// <summary>
        /// Every argument except modelId is a string; modelId is a ushort, so it holds values from
        /// 0 to 65535. No argument is validated.
        /// </summary>
        public DeviceConnectionController(string mac, string os, string version, string operation, string playerType, string sn, string model, string goodsSn,
            ushort modelId, string program, string sendType, string isDemo)
            : base(mac, os, version)
        {
            OperationVar = operation;
            PlayerTypeVar = playerType;
            SnVar = sn;
            ModelVar = model;
            GoodsSnVar = goodsSn;
            ModelId = modelId;
            ProgramVar = program;
            SendTypeVar = sendType;
            IsDemoVar = isDemo;
        }

        public string OperationVar { get; set; }
        public string PlayerTypeVar { get; set; }
        public string SnVar { get; set; }
        public string ModelVar { get; set; }
        public string GoodsSnVar { get; set; }
        public ushort ModelId { get; set; }
        public string ProgramVar { get; set; }
        public string SendTypeVar { get; set; }
        public string IsDemoVar { get; set; }
    }
}
