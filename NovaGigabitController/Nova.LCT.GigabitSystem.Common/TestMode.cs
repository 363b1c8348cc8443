namespace Nova.LCT.GigabitSystem.Common
{
    /// <summary>
    /// Self-test picture of the receiving cards, by its number as the cards take it.
    /// </summary>
    public enum TestMode : byte
    {
    }
}
