using System;
using Nova.LCT.GigabitSystem.Common;
using Nova.Message.Common;

namespace Nova.Equipment.Protocol.TGProtocol
{
    /// <summary>
    /// Builds the requests for the receiving cards' registers: each goes to one sender's output
    /// port and the scan board scanBoardAddr on it (0xFFFF: every board) and carries the tag its
    /// completion handler tells it by. The flag passed as false by the callers goes to the write
    /// request as its arg12.
    /// </summary>
    public static class TGProtocolParser
    {
        /// <summary>
        /// The sender cards' device address.
        /// </summary>
        private const byte SenderDeviceAddress = 0xFE;

        /// <summary>
        /// The card's gamma value in tenths.
        /// </summary>
        public static PackageRequestWriteData SetGamma(string portName, byte senderIndex, byte portIndex, ushort scanBoardAddr,
            TimeSpan timeout, string tag, bool flag, byte gammaValue,
            BeginPackageRequestEventHandler beginCallback, CompletePackageRequestEventHandler completeCallback)
        {
            return Write(portName, senderIndex, portIndex, scanBoardAddr, AddressMapping.ScannerGammaValueAddr, timeout, tag, flag,
                new byte[] { gammaValue }, beginCallback, completeCallback);
        }

        /// <summary>
        /// Reads the fine-gray enable byte of one scan board; deviceAddr is the senders' own.
        /// </summary>
        public static PackageRequestReadData GetGrayCoefficientEN(string portName, byte deviceAddr, byte senderIndex, byte portIndex,
            ushort scanBoardAddr, TimeSpan timeout, string tag,
            BeginPackageRequestEventHandler beginCallback, CompletePackageRequestEventHandler completeCallback)
        {
            uint address = (uint)AddressMapping.ScannerGrayCoefficientENAddr;
            return new PackageRequestReadData(portName, senderIndex, portIndex, scanBoardAddr, (ushort)(address >> 16), (ushort)address, 1,
                beginCallback, completeCallback)
            {
                Tag = tag,
            };
        }

        /// <summary>
        /// The fine-gray enable byte (1 on, 0 off).
        /// </summary>
        public static PackageRequestWriteData SetGrayCoefficientEN(string portName, byte senderIndex, byte portIndex, ushort scanBoardAddr,
            TimeSpan timeout, string tag, byte value, bool flag,
            BeginPackageRequestEventHandler beginCallback, CompletePackageRequestEventHandler completeCallback)
        {
            return Write(portName, senderIndex, portIndex, scanBoardAddr, AddressMapping.ScannerGrayCoefficientENAddr, timeout, tag, flag,
                new byte[] { value }, beginCallback, completeCallback);
        }

        /// <summary>
        /// The self-test picture's number.
        /// </summary>
        public static PackageRequestWriteData SetSelfTestMode(string portName, byte senderIndex, byte portIndex, ushort scanBoardAddr,
            TimeSpan timeout, string tag, bool flag, TestMode mode,
            BeginPackageRequestEventHandler beginCallback, CompletePackageRequestEventHandler completeCallback)
        {
            return Write(portName, senderIndex, portIndex, scanBoardAddr, AddressMapping.ScannerSelfTestModeAddr, timeout, tag, flag,
                new byte[] { (byte)mode }, beginCallback, completeCallback);
        }

        /// <summary>
        /// The self-test picture's colour: the red, green and blue bytes.
        /// </summary>
        public static PackageRequestWriteData SetScannerRGBColor(string portName, byte senderIndex, byte portIndex, ushort scanBoardAddr,
            TimeSpan timeout, string tag, bool flag, byte[] rgb,
            BeginPackageRequestEventHandler beginCallback, CompletePackageRequestEventHandler completeCallback)
        {
            return Write(portName, senderIndex, portIndex, scanBoardAddr, AddressMapping.ScannerSelfTestRGBAddr, timeout, tag, flag,
                rgb, beginCallback, completeCallback);
        }

        /// <summary>
        /// The global brightness, 0 to 255.
        /// </summary>
        public static PackageRequestWriteData SetGlobalBrightness(string portName, byte senderIndex, byte portIndex, ushort scanBoardAddr,
            TimeSpan timeout, string tag, bool flag, byte brightness,
            BeginPackageRequestEventHandler beginCallback, CompletePackageRequestEventHandler completeCallback)
        {
            return Write(portName, senderIndex, portIndex, scanBoardAddr, AddressMapping.ScannerGlobalBrightnessAddr, timeout, tag, flag,
                new byte[] { brightness }, beginCallback, completeCallback);
        }

        public static PackageRequestWriteData SetRedBrightness(string portName, byte senderIndex, byte portIndex, ushort scanBoardAddr,
            TimeSpan timeout, string tag, bool flag, byte brightness,
            BeginPackageRequestEventHandler beginCallback, CompletePackageRequestEventHandler completeCallback)
        {
            return Write(portName, senderIndex, portIndex, scanBoardAddr, AddressMapping.ScannerRedBrightnessAddr, timeout, tag, flag,
                new byte[] { brightness }, beginCallback, completeCallback);
        }

        public static PackageRequestWriteData SetGreenBrightness(string portName, byte senderIndex, byte portIndex, ushort scanBoardAddr,
            TimeSpan timeout, string tag, bool flag, byte brightness,
            BeginPackageRequestEventHandler beginCallback, CompletePackageRequestEventHandler completeCallback)
        {
            return Write(portName, senderIndex, portIndex, scanBoardAddr, AddressMapping.ScannerGreenBrightnessAddr, timeout, tag, flag,
                new byte[] { brightness }, beginCallback, completeCallback);
        }

        public static PackageRequestWriteData SetBlueBrightness(string portName, byte senderIndex, byte portIndex, ushort scanBoardAddr,
            TimeSpan timeout, string tag, bool flag, byte brightness,
            BeginPackageRequestEventHandler beginCallback, CompletePackageRequestEventHandler completeCallback)
        {
            return Write(portName, senderIndex, portIndex, scanBoardAddr, AddressMapping.ScannerBlueBrightnessAddr, timeout, tag, flag,
                new byte[] { brightness }, beginCallback, completeCallback);
        }

        /// <summary>
        /// The hardware correction switch and the chip it drives: {1 on or 0 off, correctType}.
        /// The second flag, passed as false by the callers, is not part of the register.
        /// </summary>
        public static PackageRequestWriteData SetCorrectionOn(string portName, byte senderIndex, byte portIndex, ushort scanBoardAddr,
            TimeSpan timeout, string tag, bool flag, bool isOpen, CorrectType correctType, bool flag2,
            BeginPackageRequestEventHandler beginCallback, CompletePackageRequestEventHandler completeCallback)
        {
            return Write(portName, senderIndex, portIndex, scanBoardAddr, AddressMapping.ScannerCorrectionOnAddr, timeout, tag, flag,
                new byte[] { (byte)(isOpen ? 1 : 0), (byte)correctType }, beginCallback, completeCallback);
        }

        private static PackageRequestWriteData Write(string portName, byte senderIndex, byte portIndex, ushort scanBoardAddr,
            AddressMapping register, TimeSpan timeout, string tag, bool flag, byte[] data,
            BeginPackageRequestEventHandler beginCallback, CompletePackageRequestEventHandler completeCallback)
        {
            uint address = (uint)register;
            return new PackageRequestWriteData(portName, SenderDeviceAddress, senderIndex, 1, portIndex, scanBoardAddr,
                (ushort)(address >> 16), (ushort)address, 0, timeout, tag, flag, data, data.Length, beginCallback, completeCallback);
        }
    }
}
