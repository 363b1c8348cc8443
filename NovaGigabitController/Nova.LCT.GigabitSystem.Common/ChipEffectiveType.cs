namespace Nova.LCT.GigabitSystem.Common
{
    /// <summary>
    /// The level at which a driver chip's outputs light the LEDs.
    /// </summary>
    public enum ChipEffectiveType
    {
        high,
        low,
    }
}
