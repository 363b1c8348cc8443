// Stand-in for Windows Firewall's COM API (the NetFwTypeLib interop of FirewallAPI.dll), which these machines lack.
namespace NetFwTypeLib
{
    /// <summary>
    /// An application the firewall lets through (ProgID HNetCfg.FwAuthorizedApplication).
    /// </summary>
    public interface INetFwAuthorizedApplication
    {
        string Name { get; set; }

        string ProcessImageFileName { get; set; }

        bool Enabled { get; set; }

        NET_FW_SCOPE_ Scope { get; set; }

        NET_FW_IP_VERSION_ IpVersion { get; set; }
    }
}
