using System;

namespace Nova.Message.Common
{
    /// <summary>
    /// Writes data at a register address of the target. Callers pass 0xFE as deviceAddr and 1, 0
    /// and false as arg4, arg9 and arg12; nothing reads those or the timeout.
    /// </summary>
    public class PackageRequestWriteData : PackageRequest
    {
        public PackageRequestWriteData(string portName, byte deviceAddr, byte senderIndex, byte arg4, byte portIndex,
            ushort scanBoardIndex, ushort destAddrHigh, ushort destAddrLow, byte arg9, TimeSpan timeout, string tag,
            bool arg12, byte[] data, int dataLength,
            BeginPackageRequestEventHandler beginCallback, CompletePackageRequestEventHandler completeCallback)
            : base(portName, senderIndex, portIndex, scanBoardIndex, destAddrHigh, destAddrLow, beginCallback, completeCallback)
        {
            Tag = tag;
            Data = data;
            DataLength = dataLength;
        }

        public byte[] Data { get; }
        public int DataLength { get; }
    }
}
