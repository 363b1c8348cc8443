namespace Nova.Equipment.Protocol
{
    /// <summary>
    /// Register addresses of the receiving cards (32 bits, sent as high and low halves). Single
    /// registers sit at 0x0100xxxx; each gamma table has 64 KB of its own from 0x0200_0000 on,
    /// more than its largest write (1024 entries x 4 bytes x 3 copies).
    /// </summary>
    public enum AddressMapping
    {
        ScannerGammaMaxAddr = 0x01000000,
        ScannerVideoSourceFormatAddr = 0x01000010,
        ScannerGammaValueAddr = 0x01000020,
        ScannerGrayCoefficientENAddr = 0x01000021,
        ScannerSelfTestModeAddr = 0x01000022,
        /// <summary>
        /// Red, green and blue bytes.
        /// </summary>
        ScannerSelfTestRGBAddr = 0x01000023,
        ScannerGlobalBrightnessAddr = 0x01000030,
        ScannerRedBrightnessAddr = 0x01000031,
        ScannerGreenBrightnessAddr = 0x01000032,
        ScannerBlueBrightnessAddr = 0x01000033,
        /// <summary>
        /// The switch byte, then the chip type.
        /// </summary>
        ScannerCorrectionOnAddr = 0x01000040,
        /// <summary>
        /// The gray-level test picture: red, green and blue, 16 bits each, low byte first.
        /// </summary>
        ScannerTestGrayAddr = 0x01000050,
        /// <summary>
        /// Bits 16 to 23 of the test picture's red, green and blue.
        /// </summary>
        ScannerTestGray22bitAddr = 0x01000058,

        Scanner8BitVideoSource18BitGammaAddr = 0x02000000,
        Scanner8BitVideoSource18BitGammaExpAddr = 0x02010000,
        Scanner8BitVideoSource16BitGammaAddr = 0x02020000,
        Scanner8BitVideoSource22BitOpen24BitGammaAddr = 0x02030000,
        Scanner8BitVideoSource24BitGammaAddr = 0x02040000,
        Scanner10BitVideoSource22BitOpen18Or24BitGammaAddr = 0x02050000,
        Scanner10BitVideoSource16BitOr24BitGammaAddr = 0x02060000,
        Scanner10BitHDRVideoSource18Or24BitGammaAddr = 0x02070000,
    }
}
