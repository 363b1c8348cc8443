using System;

namespace Nova.Message.Common
{
    /// <summary>
    /// Raised when a package request starts; the sender is the request.
    /// </summary>
    public delegate void BeginPackageRequestEventHandler(object sender, EventArgs e);
}
