namespace PelriVia
{
    /// <summary>
    /// The video source of the sender. The card reports its bit depth in the low nibble of the
    /// format register and the HDR flag in bit 4.
    /// </summary>
    public enum GammaSource : byte
    {
        Type8Bit = 8,
        Type10Bit = 10,
        HDR10Bit = 0x1A,
        Type12Bit = 12,
    }
}
