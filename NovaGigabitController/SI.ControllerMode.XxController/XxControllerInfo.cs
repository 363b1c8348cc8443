using System.Collections.Generic;

namespace SI.ControllerMode.XxController
{
    /// <summary>
    /// What a hardware query found on one controller device.
    /// </summary>
    public class XxControllerInfo
    {
        public string Ip { get; set; }

        public EquipmentConnectionMode ConnectionMode { get; set; }

        /// <summary>
        /// The receiver cards, as the device names them; null after a query without cards.
        /// </summary>
        public List<string> ReceiverCards { get; set; }
    }
}
