// Stand-in for Windows Firewall's COM API (the NetFwTypeLib interop of FirewallAPI.dll), which these machines lack.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace NetFwTypeLib
{
    /// <summary>
    /// The firewall manager, created through its ProgID. Its policy, profile and list are itself;
    /// the authorized list is kept in memory for the whole process.
    /// </summary>
    [ProgId("HNetCfg.FwMgr")]
    public class NetFwMgr : INetFwMgr, INetFwPolicy, INetFwProfile, INetFwAuthorizedApplications
    {
        private static readonly List<INetFwAuthorizedApplication> _authorizedApps = new List<INetFwAuthorizedApplication>();

        public INetFwPolicy LocalPolicy
        {
            get { return this; }
        }

        public INetFwProfile CurrentProfile
        {
            get { return this; }
        }

        public INetFwAuthorizedApplications AuthorizedApplications
        {
            get { return this; }
        }

        public void Add(INetFwAuthorizedApplication app)
        {
            lock (_authorizedApps)
            {
                _authorizedApps.RemoveAll(a => string.Equals(a.ProcessImageFileName, app.ProcessImageFileName, StringComparison.OrdinalIgnoreCase));
                _authorizedApps.Add(app);
            }
        }

        public IEnumerator GetEnumerator()
        {
            lock (_authorizedApps)
            {
                return _authorizedApps.ToArray().GetEnumerator();
            }
        }
    }
}
