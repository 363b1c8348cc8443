/*
 * Holds a batch download of configuration files: the card's serials, model and player type, the
 * operation, a file number, file names, an extra value, and the screens' width, height and
 * combination lists.
 */
namespace CloudBuryPointManager.Mode
{
    /// <summary>
    /// Configuration-file event for a batch download.
    /// </summary>
    public class LoadProgramsController3 : ShenceModelBase
    {
        /// <summary>
        /// mac, os and version go to the base. fileNum, fileName and value are object-typed and
        /// kept by reference; the list strings and card fields are stored unchanged.
        /// </summary>
        public LoadProgramsController3(string mac, string os, string version, string isDemo, string sn, string lctSn, string model, string playerType,
            string operation, object fileNum, object fileName, object value, string widthList, string heightList, string combitionList)
            : base(mac, os, version)
        {
            IsDemoVar = isDemo;
            SnVar = sn;
            LctSnVar = lctSn;
            ModelVar = model;
            PlayerTypeVar = playerType;
            OperationVar = operation;
            FileNumVar = fileNum;
            FileNameVar = fileName;
            // ValueVar has no fixed type in this class; it holds whatever reference the caller
            // passes, including null.
            ValueVar = value;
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
        public object FileNumVar { get; set; }
        public object FileNameVar { get; set; }
        public object ValueVar { get; set; }
        public string WidthListVar { get; set; }
        public string HeightListVar { get; set; }
        public string CombitionListVar { get; set; }
    }
}
