using System.Linq;
using System.Net.NetworkInformation;

namespace SI.ControllerMode.NetWork
{
    /// <summary>
    /// Look-ups of the machine's network adapters.
    /// </summary>
    public static class NetWorkOperUtils
    {
        /// <summary>
        /// The adapter of that name, or null.
        /// </summary>
        public static NetworkInterface GetNetWorkInterface(string adapterName)
        {
            return NetworkInterface.GetAllNetworkInterfaces().FirstOrDefault(n => n.Name == adapterName);
        }
    }
}
