namespace Nova.Correct.Application
{
    /// <summary>
    /// How a cabinet was calibrated, stored by name in the CorrectMode column of CabMeasValues.
    /// </summary>
    public enum CorrectModeType
    {
        Cabinet,
    }
}
