// Stand-in for Windows Firewall's COM API (the NetFwTypeLib interop of FirewallAPI.dll), which these machines lack.
namespace NetFwTypeLib
{
    /// <summary>
    /// The local firewall policy.
    /// </summary>
    public interface INetFwPolicy
    {
        INetFwProfile CurrentProfile { get; }
    }
}
