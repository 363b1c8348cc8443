using System.Threading;
using Nova.LCT.Message.Client;
using Nova.Message.Common;

namespace Nova.LCT.Ncp.Manager
{
    /// <summary>
    /// 从接收卡读取数据
    /// </summary>
    public class DataFromScannerForNcp
    {
        private const int READ_TIMEOUT = 3000;

        private readonly ILCTServerBaseProxy _proxy;
        private readonly string _portName;

        public DataFromScannerForNcp(ILCTServerBaseProxy proxy, string portName)
        {
            _proxy = proxy;
            _portName = portName;
        }

        /// <summary>
        /// Done when the first receiving card of the port answers a read, None otherwise.
        /// </summary>
        public NcpFileModel.ScanBdShowType GetScanBdState(string portName)
        {
            bool answered = false;
            using (ManualResetEvent done = new ManualResetEvent(false))
            {
                PackageRequestReadData request = new PackageRequestReadData(portName, 0, 0, 0, 0, 0, 1, null,
                    (sender, e) =>
                    {
                        answered = e.Request.CommResult == Nova.IO.Port.CommResults.Ok && e.Request.AckCode == 0;
                        done.Set();
                    });
                if (!_proxy.SendRequestReadData(request) || !done.WaitOne(READ_TIMEOUT))
                {
                    return NcpFileModel.ScanBdShowType.None;
                }
            }
            return answered ? NcpFileModel.ScanBdShowType.Done : NcpFileModel.ScanBdShowType.None;
        }
    }
}
