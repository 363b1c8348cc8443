namespace Nova.LCT.GigabitSystem.Common
{
    /// <summary>
    /// How a screen is made up of its scan boards.
    /// </summary>
    public enum LEDDisplyType
    {
        StandardType,
    }
}
