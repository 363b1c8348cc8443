// Stand-in for Windows Firewall's COM API (the NetFwTypeLib interop of FirewallAPI.dll), which these machines lack.
namespace NetFwTypeLib
{
    /// <summary>
    /// The firewall manager (ProgID HNetCfg.FwMgr).
    /// </summary>
    public interface INetFwMgr
    {
        INetFwPolicy LocalPolicy { get; }
    }
}
