/*
 * Plain data holder filled by DetailsOperation.GetDetails, where dicDes maps each category label
 * to its function names.
 */
using System.Collections.Generic;
namespace PDLayer.LibManage.ScanProvider
{
    public class DetailInfo
    {
        public string ProgarmName { get; set; }
        public string ProgarmTypeStr { get; set; }
        public string ProgarmTypeName { get; set; }
        public string ProgarmVerStr { get; set; }
        public string ProgarmDescribe { get; set; }
        public Dictionary<string, List<string>> dicDes { get; set; }
    }
}
