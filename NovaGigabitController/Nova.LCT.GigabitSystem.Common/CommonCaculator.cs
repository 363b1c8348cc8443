namespace Nova.LCT.GigabitSystem.Common
{
    /// <summary>
    /// Calculations shared by the scan-board settings.
    /// </summary>
    public static class CommonCaculator
    {
        /// <summary>
        /// The gray clocks of a PWM chip whose 16-bit period is split into subFields refreshes a
        /// frame: nType is the chip's number, gclkNumPerRef the gray clocks of one refresh
        /// (65536 / subFields) and nRefreshRate the refresh rate at 60 frames a second. Fewer
        /// than one subfield counts as one.
        /// </summary>
        public static void GetGclkInfoByPartNumPerRef(ChipType chipType, int subFields, out int nType, out int gclkNumPerRef, out int nRefreshRate)
        {
            int parts = subFields < 1 ? 1 : subFields;
            nType = (int)chipType;
            gclkNumPerRef = 65536 / parts;
            nRefreshRate = 60 * parts;
        }
    }
}
