/*
 * Holds the export of a receiving card's offline file: the current card's serials, model, model id
 * and player type, the operation, the file name, and the screens' width, height and combination
 * lists.
 */
namespace CloudBuryPointManager.Mode
{
    /// <summary>
    /// Screen-configuration page click for the export of a receiving card's offline file.
    /// </summary>
    public class ReceiveCardOfflineFilesController : ShenceModelBase
    {
        /// <summary>
        /// Takes the same arguments as LoadProgramsController4 plus a ushort model id. mac, os and
        /// version go to the base, and the others are stored as given.
        /// </summary>
        public ReceiveCardOfflineFilesController(string mac, string os, string version, string isDemo, string sn, string lctSn, string model, ushort modelId, string playerType,
            string operation, object fileName, string widthList, string heightList, string combitionList)
            : base(mac, os, version)
        {
            IsDemoVar = isDemo;
            SnVar = sn;
            LctSnVar = lctSn;
            ModelVar = model;
            ModelId = modelId;
            PlayerTypeVar = playerType;
            OperationVar = operation;
            // The file name is object-typed and kept by reference, while the width, height and
            // combination lists are strings.
            FileNameVar = fileName;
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
        public object FileNameVar { get; set; }
        public string WidthListVar { get; set; }
        public string HeightListVar { get; set; }
        public string CombitionListVar { get; set; }
    }
}
