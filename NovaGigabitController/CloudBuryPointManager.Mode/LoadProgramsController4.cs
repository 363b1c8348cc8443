/*
 * Holds the load of a configuration file from local disk: the card's serials, model and player
 * type, the operation, the file name, and the screens' width, height and combination lists.
 */
namespace CloudBuryPointManager.Mode
{
    /// <summary>
    /// Configuration-file event for a load from a local file.
    /// </summary>
    public class LoadProgramsController4 : ShenceModelBase
    {
        /// <summary>
        /// Takes no model id, file id or file count. mac, os and version go to the base, and the
        /// remaining arguments are stored unchanged.
        /// </summary>
        public LoadProgramsController4(string mac, string os, string version, string isDemo, string sn, string lctSn, string model, string playerType,
            string operation, object fileName, string widthList, string heightList, string combitionList)
            : base(mac, os, version)
        {
            IsDemoVar = isDemo;
            SnVar = sn;
            LctSnVar = lctSn;
            ModelVar = model;
            PlayerTypeVar = playerType;
            OperationVar = operation;
            // The file name is object-typed, so any value the caller passes is kept by reference
            // without conversion.
            FileNameVar = fileName;
            WidthListVar = widthList;
            HeightListVar = heightList;
            CombitionListVar = combitionList;
        }

        public string IsDemoVar { get; set; }
        public string SnVar { get; set; }
        public string LctSnVar { get; set; }
        public string ModelVar { get; set; }
        public string PlayerTypeVar { get; set; }
        public string OperationVar { get; set; }
        public object FileNameVar { get; set; }
        public string WidthListVar { get; set; }
        public string HeightListVar { get; set; }
        public string CombitionListVar { get; set; }
    }
}
