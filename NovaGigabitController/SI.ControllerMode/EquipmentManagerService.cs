using System.Collections.Generic;
using System.Linq;
using ControllerMode.XxController.UServer;
using SI.ControllerMode._5G;
using SI.ControllerMode.XxController;

namespace SI.ControllerMode
{
    /// <summary>
    /// The equipment tree: the controllers of each family, with their receiver cards.
    /// </summary>
    public class EquipmentManagerService
    {
        public List<XxControllerInfo> MxControllerList { get; } = new List<XxControllerInfo>();

        public List<XxControllerInfo> CxControllerList { get; } = new List<XxControllerInfo>();

        public List<XxControllerInfo> MarsControllerList { get; } = new List<XxControllerInfo>();

        public List<ControllerUServer> UServerControllerList { get; } = new List<ControllerUServer>();

        /// <summary>
        /// The registered five-gigabit adapters.
        /// </summary>
        public List<FiveGbEAdapterInfo> FiveGbEAdapterInfoList { get; } = new List<FiveGbEAdapterInfo>();

        /// <summary>
        /// Drops the Ethernet controllers, and their receiver cards with them, before a scan re-adds them.
        /// </summary>
        public void ClearControllerReceiverCard()
        {
            MxControllerList.Clear();
            CxControllerList.Clear();
        }

        public void AddMxController(XxControllerInfo controllerInfo)
        {
            MxControllerList.Add(controllerInfo);
        }

        public void AddCxController(XxControllerInfo controllerInfo)
        {
            CxControllerList.Add(controllerInfo);
        }

        /// <summary>
        /// Adds a controller of the connection server; one whose query failed (null) is left out.
        /// </summary>
        public void AddMarsController(XxControllerInfo controllerInfo)
        {
            if (controllerInfo != null)
            {
                MarsControllerList.Add(controllerInfo);
            }
        }

        public void AddUServerController(ControllerUServer controller)
        {
            UServerControllerList.Add(controller);
        }

        /// <summary>
        /// The registered five-gigabit adapter of that network adapter name, or null.
        /// </summary>
        public FiveGbEAdapterInfo GetFiveGbEAdapterInfo(string adapterName)
        {
            return FiveGbEAdapterInfoList.FirstOrDefault(a => a.AdapterName == adapterName);
        }
    }
}
