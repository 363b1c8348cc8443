/*
 * Serializable description of a controller module: its ID, how many devices of its type exist, its
 * first node's serial, the requesting module name, a maximum packet length and a list of child
 * EquipmentInfo entries, so the data can nest as a tree.
 */
using System.Collections.Generic;

namespace Nova.LCT.Message.Client
{
    //主控信息
    [System.Serializable]
    public class EquipmentInfo
    {
        /// <summary>
        /// 模块ID
        /// </summary>
        public const ushort INVALID_EQUIPTYPE = 0xFFFF;
        /// <summary>
        /// Starts at INVALID_EQUIPTYPE (0xFFFF), which marks a module whose ID has not been
        /// assigned yet.
        /// </summary>
        private ushort _moduleID= INVALID_EQUIPTYPE;
        public ushort ModuleID
        {
            get { return _moduleID; }
            set { _moduleID = value; }
        }

        /// <summary>
        /// 相同类型设备的总数
        /// </summary>
        private int _equipTypeCount;
        public int EquipTypeCount
        {
            get { return _equipTypeCount; }
            set { _equipTypeCount = value; }
        }

        /// <summary>
        /// 模块的第一个具体节点
        /// </summary>
        private string _firstSenderSN = string.Empty;
        public string FirstSenderSN
        {
            get { return _firstSenderSN; }
            set { _firstSenderSN = value; }
            
        }

        /// <summary>
        /// LCT发送请求模块名
        /// </summary>
        private string _senderName = string.Empty;
        public string SenderName
        {
            get { return _senderName; }
            set { _senderName = value; }

        }

        /// <summary>
        /// 设备列表
        /// </summary>
        private List<EquipmentInfo> _equipmentInfoList = new List<EquipmentInfo>();
        /// <summary>
        /// The list starts empty rather than null, but the setter accepts null, after which the
        /// getter returns null.
        /// </summary>
        public List<EquipmentInfo>  EquipmentInfoList
        {
            get { return _equipmentInfoList; }
            set { _equipmentInfoList = value;   }
        }

        /// <summary>
        /// 设备最大包长
        /// </summary>
        private int _maxCommuPackageSize = 256;
        /// <summary>
        /// Defaults to 256 until set; no range check is applied here.
        /// </summary>
        public int MaxCommuPackageSize
        {
            get { return _maxCommuPackageSize; }
            set { _maxCommuPackageSize = value; }
        }
        
    }
}
