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
            return Read(portName, 0, 1) != null ? NcpFileModel.ScanBdShowType.Done : NcpFileModel.ScanBdShowType.None;
        }

        /// <summary>
        /// The bytes at the address of sender 0, output 0, board 0 of the port; null when it does not answer.
        /// </summary>
        public byte[] ReadData(uint address, int length)
        {
            return Read(_portName, address, length);
        }

        private byte[] Read(string portName, uint address, int length)
        {
            byte[] reply = null;
            using (ManualResetEvent done = new ManualResetEvent(false))
            {
                PackageRequestReadData request = new PackageRequestReadData(portName, 0, 0, 0, (ushort)(address >> 16), (ushort)(address & 0xFFFF), length, null,
                    (sender, e) =>
                    {
                        if (e.Request.CommResult == Nova.IO.Port.CommResults.Ok && e.Request.AckCode == 0)
                        {
                            reply = ((PackageRequestReadData)e.Request).ReplyData;
                        }
                        done.Set();
                    });
                if (!_proxy.SendRequestReadData(request) || !done.WaitOne(READ_TIMEOUT))
                {
                    return null;
                }
            }
            return reply;
        }
    }
}
