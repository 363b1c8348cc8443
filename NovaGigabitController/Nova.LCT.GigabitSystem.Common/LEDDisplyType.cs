namespace Nova.LCT.GigabitSystem.Common
{
    /// <summary>
    /// The kind of a screen: a standard rectangle or a complex layout.
    /// </summary>
    public enum LEDDisplyType
    {
        StandardType,
        ComplexType,
    }
}
