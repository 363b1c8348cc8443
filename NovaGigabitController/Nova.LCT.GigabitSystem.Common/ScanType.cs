namespace Nova.LCT.GigabitSystem.Common
{
    /// <summary>
    /// How an LED module's driver chips scan.
    /// </summary>
    public enum ScanType
    {
        PWM,
    }
}
