using System;

namespace Nova.Message.Common
{
    /// <summary>
    /// Carries the completed request, its results filled in.
    /// </summary>
    public class CompletePackageRequestEventArgs : EventArgs
    {
        public CompletePackageRequestEventArgs(PackageRequest request)
        {
            Request = request;
        }

        public PackageRequest Request { get; }
    }
}
