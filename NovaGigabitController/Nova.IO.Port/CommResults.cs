namespace Nova.IO.Port
{
    /// <summary>
    /// Outcome of the communication with the device. Callers test a good result under either
    /// name, so both mean the same value.
    /// </summary>
    public enum CommResults
    {
        Ok,
        Success = Ok,
    }
}
