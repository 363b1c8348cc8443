namespace Nova.Database
{
    /// <summary>
    /// Whether a database holds full calibration data, stored by name in the IsFull column of
    /// ScreenInfo.
    /// </summary>
    public enum IsFull
    {
        UnDefined,
        No,
    }
}
