namespace Nova.LCT.GigabitSystem.Common
{
    /// <summary>
    /// How a configuration step ended.
    /// </summary>
    public enum ProcessState
    {
        None,
        OK,
        Failed,
    }
}
