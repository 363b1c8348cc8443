namespace Nova.LCT.GigabitSystem.Common
{
    /// <summary>
    /// How the sender distributes data to the receiving cards: SPI, or the APA102 mixed
    /// transmission.
    /// </summary>
    public enum DistrubutedModel
    {
        SPI = 0,
        APA102 = 1,
    }
}
