// Stand-in for Windows Firewall's COM API (the NetFwTypeLib interop of FirewallAPI.dll), which these machines lack.
namespace NetFwTypeLib
{
    /// <summary>
    /// The firewall profile in force.
    /// </summary>
    public interface INetFwProfile
    {
        INetFwAuthorizedApplications AuthorizedApplications { get; }
    }
}
