namespace Nova.Database
{
    /// <summary>
    /// Result of opening and checking a calibration database.
    /// </summary>
    public enum DBOperationType
    {
        DB_OPERATION_SUCCEED,
        DB_OPERATION_FAILED,
    }
}
