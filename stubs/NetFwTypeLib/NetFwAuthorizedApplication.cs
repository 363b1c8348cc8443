// Stand-in for Windows Firewall's COM API (the NetFwTypeLib interop of FirewallAPI.dll), which these machines lack.
using System.Runtime.InteropServices;

namespace NetFwTypeLib
{
    /// <summary>
    /// A new authorized-application entry, created through its ProgID.
    /// </summary>
    [ProgId("HNetCfg.FwAuthorizedApplication")]
    public class NetFwAuthorizedApplication : INetFwAuthorizedApplication
    {
        public string Name { get; set; }

        public string ProcessImageFileName { get; set; }

        public bool Enabled { get; set; }

        public NET_FW_SCOPE_ Scope { get; set; }

        public NET_FW_IP_VERSION_ IpVersion { get; set; }
    }
}
