/*
 * Holds the start-up event. The base takes mac, os and version, and five strings hold the
 * connected devices' serials, ids, goods serials, models and player types as comma-separated
 * lists.
 */
namespace CloudBuryPointManager.Mode
{
    /// <summary>
    /// Start-up event: the connected devices as comma-separated lists.
    /// </summary>
    public class LCTStart : ShenceModelBase
    {
        public LCTStart(string mac, string os, string version, string snList, string idList, string goodsSnList, string modelList, string playerTypeList)
            : base(mac, os, version)
        {
            // Each list is stored exactly as passed; nothing here splits the lists or checks that
            // they have the same number of items.
            SnListVar = snList;
            IdListVar = idList;
            GoodsSnListVar = goodsSnList;
            ModelListVar = modelList;
            PlayerTypeListVar = playerTypeList;
        }

        public string SnListVar { get; set; }
        public string IdListVar { get; set; }
        public string GoodsSnListVar { get; set; }
        public string ModelListVar { get; set; }
        public string PlayerTypeListVar { get; set; }
    }
}
