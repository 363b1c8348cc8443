namespace Nova.Message.Common
{
    /// <summary>
    /// Reads dataLength bytes from a register address of the target; the reply lands in
    /// ReplyData before the completion callback runs.
    /// </summary>
    public class PackageRequestReadData : PackageRequest
    {
        public PackageRequestReadData(string portName, byte senderIndex, byte portIndex, ushort scanBoardIndex,
            ushort destAddrHigh, ushort destAddrLow, int dataLength,
            BeginPackageRequestEventHandler beginCallback, CompletePackageRequestEventHandler completeCallback)
            : base(portName, senderIndex, portIndex, scanBoardIndex, destAddrHigh, destAddrLow, beginCallback, completeCallback)
        {
            DataLength = dataLength;
        }

        public int DataLength { get; }
        public byte[] ReplyData { get; set; }
    }
}
