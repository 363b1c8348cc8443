namespace Nova.LCT.GigabitSystem.Common
{
    /// <summary>
    /// Row decoder of an LED module; the LS99xx calculators take it when reading their parameters.
    /// </summary>
    public enum DecodeType
    {
    }
}
