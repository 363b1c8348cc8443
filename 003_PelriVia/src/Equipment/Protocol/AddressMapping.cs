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
