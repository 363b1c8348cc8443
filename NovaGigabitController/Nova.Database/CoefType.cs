namespace Nova.Database
{
    /// <summary>
    /// Kinds of coefficient table a calibration database may hold.
    /// </summary>
    public enum CoefType
    {
        LowLumCoef,
    }
}
