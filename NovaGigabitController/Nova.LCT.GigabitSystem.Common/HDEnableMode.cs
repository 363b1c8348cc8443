namespace Nova.LCT.GigabitSystem.Common
{
    /// <summary>
    /// Data mode of the ICND2055 family's gamma table.
    /// </summary>
    public enum HDEnableMode
    {
        NORMALFIFO,
    }
}
