/*
 * Holds a screen-configuration page click: the current card's serials, model, model id and player
 * type, the operation, and the screens' width, height and combination lists as strings.
 */
namespace CloudBuryPointManager.Mode
{
    /// <summary>
    /// Screen-configuration page click: the current card and screens with the operation.
    /// </summary>
    public class HardwareController : ShenceModelBase
    {
        /// <summary>
        /// Takes the same card and screen arguments as BindController, minus user, screen names,
        /// file name, result and node. mac, os and version go to the base, and the rest are stored
        /// as given.
        /// </summary>
        public HardwareController(string mac, string os, string version, string isDemo, string sn, string lctSn, string model, ushort modelId, string playerType,
            string operation, string widthList, string heightList, string combitionList)
            : base(mac, os, version)
        {
            IsDemoVar = isDemo;
            SnVar = sn;
            LctSnVar = lctSn;
            ModelVar = model;
            ModelId = modelId;
            PlayerTypeVar = playerType;
            OperationVar = operation;
            // The three list properties are plain strings, so any joining of several screens'
            // values has to happen before this constructor is called.
            WidthListVar = widthList;
            HeightListVar = heightList;
            CombitionListVar = combitionList;
        }

        public string IsDemoVar { get; set; }
        public string SnVar { get; set; }
        public string LctSnVar { get; set; }
        public string ModelVar { get; set; }
        public ushort ModelId { get; set; }
        public string PlayerTypeVar { get; set; }
        public string OperationVar { get; set; }
        public string WidthListVar { get; set; }
        public string HeightListVar { get; set; }
        public string CombitionListVar { get; set; }
    }
}
