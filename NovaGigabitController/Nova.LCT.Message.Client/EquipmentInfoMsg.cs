/*
 * Serializable message carrying the same module fields as EquipmentInfo plus CommPort, the service
 * name used toward the server. Its device list holds EquipmentInfo entries rather than nested
 * messages.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;


namespace Nova.LCT.Message.Client
{
    //主控信息
    [Serializable]
    public class EquipmentInfoMsg
    {
        /// <summary>
        /// 与server间的服务名
        /// </summary>
        private string _commPort = string.Empty;
        /// <summary>
        /// Starts as an empty string, not null, so readers can compare it without a null check
        /// until someone assigns null.
        /// </summary>
        public string CommPort
        {
            get { return _commPort; }
            set { _commPort = value; }
        }

        /// <summary>
        /// 模块ID
        /// </summary>
        public const ushort INVALID_EQUIPTYPE = 0xFFFF;
        /// <summary>
        /// Defaults to this class's own INVALID_EQUIPTYPE (0xFFFF), which has the same value as the
        /// EquipmentInfo constant.
        /// </summary>
        private ushort _moduleID = INVALID_EQUIPTYPE;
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
        /// Initialised to an empty list; assigning null is allowed, and the getter then yields
        /// null.
        /// </summary>
        public List<EquipmentInfo> EquipmentInfoList
        {
            get { return _equipmentInfoList; }
            set { _equipmentInfoList = value; }
        }

        /// <summary>
        /// 设备最大包长
        /// </summary>
        private int _maxCommuPackageSize = 256;
        /// <summary>
        /// Starts at 256, matching the EquipmentInfo default, and is not range-checked.
        /// </summary>
        public int MaxCommuPackageSize
        {
            get { return _maxCommuPackageSize; }
            set { _maxCommuPackageSize = value; }
        }
        
    }
}
