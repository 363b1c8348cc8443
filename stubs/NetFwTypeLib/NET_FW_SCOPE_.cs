// Stand-in for Windows Firewall's COM API (the NetFwTypeLib interop of FirewallAPI.dll), which these machines lack.
namespace NetFwTypeLib
{
    /// <summary>
    /// The addresses an entry applies to.
    /// </summary>
    public enum NET_FW_SCOPE_
    {
        NET_FW_SCOPE_ALL = 0,
    }
}
