/*
 * Holds the save or download of one configuration file: the card's serials, model, model id and
 * player type, the operation, a file count, the file's id and name, and the screens' width, height
 * and combination lists.
 */
namespace CloudBuryPointManager.Mode
{
    /// <summary>
    /// Configuration-file event for a save and download of one file.
    /// </summary>
    public class LoadProgramsController : ShenceModelBase
    {
        /// <summary>
        /// mac, os and version go to the base; every other argument is stored unchanged, with no
        /// check that fileCount agrees with fileId or fileName.
        /// </summary>
        public LoadProgramsController(string mac, string os, string version, string isDemo, string sn, string lctSn, string model, ushort modelId, string playerType,
            string operation, int fileCount, object fileId, object fileName, string widthList, string heightList, string combitionList)
            : base(mac, os, version)
        {
            IsDemoVar = isDemo;
            SnVar = sn;
            LctSnVar = lctSn;
            ModelVar = model;
            ModelId = modelId;
            PlayerTypeVar = playerType;
            OperationVar = operation;
            // FileCountVar is an int, while file id and name are object-typed, so each of them can
            // be a single value or a collection, as the caller chooses.
            FileCountVar = fileCount;
            FileIdVar = fileId;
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
        public int FileCountVar { get; set; }
        public object FileIdVar { get; set; }
        public object FileNameVar { get; set; }
        /// <summary>
        /// Width, height and combination lists stay strings, as in HardwareController.
        /// </summary>
        public string WidthListVar { get; set; }
        public string HeightListVar { get; set; }
        public string CombitionListVar { get; set; }
    }
}
