/*
 * Holds a search of cloud configuration files: card and screen fields plus search, value and
 * result, all strings except the ushort ModelId. With no constructor declared, each property stays
 * null, or 0, until set.
 */
namespace CloudBuryPointManager.Mode
{
    /// <summary>
    /// Search of the cloud configuration files.
    /// </summary>
    public class SeacrhRcfgx : ShenceModelBase
    {
        public string IsDemoVar { get; set; }
        public string SnVar { get; set; }
        public string LctSnVar { get; set; }
        public string ModelVar { get; set; }
        public ushort ModelId { get; set; }
        public string PlayerTypeVar { get; set; }
        public string WidthListVar { get; set; }
        public string HeightListVar { get; set; }
        public string CombitionListVar { get; set; }
        public string SearchVar { get; set; }
        public string ValueVar { get; set; }
        public string ResultVar { get; set; }
    }
}
