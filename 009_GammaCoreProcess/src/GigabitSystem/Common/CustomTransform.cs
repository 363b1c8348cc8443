namespace Nova.LCT.GigabitSystem.Common
{
    /// <summary>
    /// Conversions between the program's settings.
    /// </summary>
    public static class CustomTransform
    {
        /// <summary>
        /// The output level of a driver chip. The chips of ChipType are constant-current drivers
        /// that light an LED on a set bit, so they are high-active.
        /// </summary>
        public static ChipEffectiveType GetChipEffectiveType(ChipType chipType)
        {
            return ChipEffectiveType.high;
        }
    }
}
