using Nova.IO.Port;

namespace Nova.Message.Common
{
    /// <summary>
    /// What the data requests share: the target (port name, sender, output port, scan board and
    /// 32-bit register address), the callbacks, and the results the server fills in before the
    /// completion callback runs.
    /// </summary>
    public abstract class PackageRequest
    {
        protected PackageRequest(string portName, byte senderIndex, byte portIndex, ushort scanBoardIndex,
            ushort destAddrHigh, ushort destAddrLow,
            BeginPackageRequestEventHandler beginCallback, CompletePackageRequestEventHandler completeCallback)
        {
            PortName = portName;
            SenderIndex = senderIndex;
            PortIndex = portIndex;
            ScanBoardIndex = scanBoardIndex;
            DestAddress = ((uint)destAddrHigh << 16) | destAddrLow;
            BeginCallback = beginCallback;
            CompleteCallback = completeCallback;
        }

        public string PortName { get; }
        public byte SenderIndex { get; }
        public byte PortIndex { get; }
        public ushort ScanBoardIndex { get; }
        public uint DestAddress { get; }
        public BeginPackageRequestEventHandler BeginCallback { get; }
        public CompletePackageRequestEventHandler CompleteCallback { get; }
        /// <summary>
        /// The sender's name for the request, for its completion handler to tell requests apart.
        /// </summary>
        public string Tag { get; set; }

        public PackageResults PackResult { get; set; }
        public CommResults CommResult { get; set; }
        /// <summary>
        /// 0 when the device acknowledged the request.
        /// </summary>
        public int AckCode { get; set; }
    }
}
