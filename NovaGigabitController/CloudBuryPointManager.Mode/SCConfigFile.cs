/*
 * Holds a configuration-file load from the cloud or from disk as settable string properties plus a
 * ushort ModelId. It declares no constructor, so every property starts as null, or 0 for ModelId,
 * until a caller sets it.
 */
namespace CloudBuryPointManager.Mode
{
    /// <summary>
    /// Load of a configuration file from the cloud or from the disk.
    /// </summary>
    public class SCConfigFile : ShenceModelBase
    {
        public string IsDemoVar { get; set; }
        public string SnVar { get; set; }
        public string OperationVar { get; set; }
        public string LctSnVar { get; set; }
        public string ModelVar { get; set; }
        public ushort ModelId { get; set; }
        public string PlayerTypeVar { get; set; }
        public string WidthListVar { get; set; }
        public string HeightListVar { get; set; }
        public string CombitionListVar { get; set; }
        /// <summary>
        /// File id, name, number, value and search type are strings here, whereas the LoadPrograms
        /// classes take several of them as objects.
        /// </summary>
        public string FileIdVar { get; set; }
        public string FileNameVar { get; set; }
        public string FileNumVar { get; set; }
        public string ValueVar { get; set; }
        public string SearchTypeVar { get; set; }
    }
}
