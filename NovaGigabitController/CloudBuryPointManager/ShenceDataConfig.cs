using System;
using System.Linq;
using System.Net.NetworkInformation;

namespace CloudBuryPointManager
{
    /// <summary>
    /// The machine details every analytics event carries.
    /// </summary>
    public class ShenceDataConfig
    {
        private static readonly ShenceDataConfig _instance = new ShenceDataConfig();

        public static ShenceDataConfig Instance()
        {
            return _instance;
        }

        /// <summary>
        /// MAC address of the first working network interface other than loopback; "" when none.
        /// </summary>
        public string GetMac()
        {
            NetworkInterface nic = NetworkInterface.GetAllNetworkInterfaces().FirstOrDefault(n => n.OperationalStatus == OperationalStatus.Up
                && n.NetworkInterfaceType != NetworkInterfaceType.Loopback && n.GetPhysicalAddress().GetAddressBytes().Length > 0);
            return nic == null ? "" : string.Join(":", nic.GetPhysicalAddress().GetAddressBytes().Select(b => b.ToString("X2")));
        }

        public string GetOSVersion()
        {
            return Environment.OSVersion.ToString();
        }

        /// <summary>
        /// Version of the program's assembly.
        /// </summary>
        public string GetLCTVersion()
        {
            return typeof(ShenceDataConfig).Assembly.GetName().Version.ToString();
        }
    }
}
