namespace Common.Log
{
    /// <summary>
    /// Level of a log entry.
    /// </summary>
    public enum ErrLevel
    {
        debug,
        Error,
        Fatal,
    }
}
