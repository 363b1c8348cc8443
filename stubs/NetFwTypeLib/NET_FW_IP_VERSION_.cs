// Stand-in for Windows Firewall's COM API (the NetFwTypeLib interop of FirewallAPI.dll), which these machines lack.
namespace NetFwTypeLib
{
    /// <summary>
    /// The IP versions an entry applies to.
    /// </summary>
    public enum NET_FW_IP_VERSION_
    {
        NET_FW_IP_VERSION_ANY = 2,
    }
}
