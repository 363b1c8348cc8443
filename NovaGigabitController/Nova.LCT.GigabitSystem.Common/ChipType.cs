namespace Nova.LCT.GigabitSystem.Common
{
    /// <summary>
    /// Driver chips of the LED modules. Orders of gray-scale settings follow these values, so
    /// they must stay stable.
    /// </summary>
    public enum ChipType
    {
        MBI5036,
        MBI5124A,
        MBI5166,
        MY9868,
        Chip_LS9929,
        Chip_LS9935,
        Chip_LS9926,
        Chip_LS9930,
        Chip_ICND2055,
        Chip_ICN2065,
        Chip_ICND2076,
        Chip_ICN2053,
        Chip_ICN2050,
    }
}
