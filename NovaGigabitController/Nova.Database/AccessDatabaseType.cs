namespace Nova.Database
{
    /// <summary>
    /// Kind of calibration database, stored by name in the DBType column of ScreenInfo.
    /// </summary>
    public enum AccessDatabaseType
    {
        SMART,
    }
}
