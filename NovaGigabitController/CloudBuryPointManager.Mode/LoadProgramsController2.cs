/*
 * Holds the load of a configuration file from the cloud: the card's serials, model and player
 * type, the operation, the file's id and name, and the screens' width, height and combination
 * lists.
 */
namespace CloudBuryPointManager.Mode
{
    /// <summary>
    /// Configuration-file event for a load from the cloud.
    /// </summary>
    public class LoadProgramsController2 : ShenceModelBase
    {
        /// <summary>
        /// Unlike LoadProgramsController, this takes no model id and no file count. mac, os and
        /// version go to the base, and every other argument is stored as given.
        /// </summary>
        public LoadProgramsController2(string mac, string os, string version, string isDemo, string sn, string lctSn, string model, string playerType,
            string operation, object fileId, object fileName, string widthList, string heightList, string combitionList)
            : base(mac, os, version)
        {
            IsDemoVar = isDemo;
            SnVar = sn;
            LctSnVar = lctSn;
            ModelVar = model;
            PlayerTypeVar = playerType;
            OperationVar = operation;
            // File id and name are object-typed and held by reference without conversion.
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
        public string PlayerTypeVar { get; set; }
        public string OperationVar { get; set; }
        public object FileIdVar { get; set; }
        public object FileNameVar { get; set; }
        public string WidthListVar { get; set; }
        public string HeightListVar { get; set; }
        public string CombitionListVar { get; set; }
    }
}
