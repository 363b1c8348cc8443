/*
 * Holds the data of one backup screen-binding event: the base's mac, os and version plus card,
 * screen, user, file and result fields. The constructor sets all of them, and they stay settable
 * afterwards.
 */
namespace CloudBuryPointManager.Mode
{
    /// <summary>
    /// Screen-binding event for a backup binding.
    /// </summary>
    public class BindController : ShenceModelBase
    {
        /// <summary>
        /// Passes mac, os and version to the ShenceModelBase constructor and stores every other
        /// argument unchanged in its matching property, with no checks, so a null argument stays
        /// null.
        /// </summary>
        public BindController(string mac, string os, string version, string isDemo, string sn, string lctSn, string model, ushort modelId, string playerType,
            string operation, object username, object screenNameList, object fileName, object result, string widthList, string heightList, string combitionList, object lctNode)
            : base(mac, os, version)
        {
            IsDemoVar = isDemo;
            SnVar = sn;
            LctSnVar = lctSn;
            ModelVar = model;
            ModelId = modelId;
            PlayerTypeVar = playerType;
            OperationVar = operation;
            // Username, screen names, file name, result and node are object-typed, so whatever the
            // caller passes, including a collection, is kept by reference with no conversion.
            UsernameVar = username;
            ScreenNameListVar = screenNameList;
            FileNameVar = fileName;
            ResultVar = result;
            WidthListVar = widthList;
            HeightListVar = heightList;
            CombitionListVar = combitionList;
            LctNodeVar = lctNode;
        }

        public string IsDemoVar { get; set; }
        public string SnVar { get; set; }
        public string LctSnVar { get; set; }
        public string ModelVar { get; set; }
        public ushort ModelId { get; set; }
        public string PlayerTypeVar { get; set; }
        public string OperationVar { get; set; }
        public object UsernameVar { get; set; }
        public object ScreenNameListVar { get; set; }
        public object FileNameVar { get; set; }
        public object ResultVar { get; set; }
        /// <summary>
        /// Width, height and combination lists are single strings here, while BindController2 takes
        /// width and height as objects.
        /// </summary>
        public string WidthListVar { get; set; }
        public string HeightListVar { get; set; }
        public string CombitionListVar { get; set; }
        public object LctNodeVar { get; set; }
    }
}
