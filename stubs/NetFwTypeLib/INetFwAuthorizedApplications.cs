// Stand-in for Windows Firewall's COM API (the NetFwTypeLib interop of FirewallAPI.dll), which these machines lack.
using System.Collections;

namespace NetFwTypeLib
{
    /// <summary>
    /// The applications the firewall lets through; enumerates INetFwAuthorizedApplication.
    /// </summary>
    public interface INetFwAuthorizedApplications : IEnumerable
    {
        /// <summary>
        /// Adds the application; one with the same image file name is overwritten.
        /// </summary>
        void Add(INetFwAuthorizedApplication app);
    }
}
