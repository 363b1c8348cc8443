namespace Nova.LCT.GigabitSystem.Common
{
    /// <summary>
    /// Chip the receiving cards' hardware correction drives.
    /// </summary>
    public enum CorrectType : byte
    {
        _74HC595,
    }
}
