namespace Nova.LCT.GigabitSystem.ChipDataClass.ChipCommonData
{
    /// <summary>
    /// What the chip library knows of a driver chip.
    /// </summary>
    public class ChipInfoBase
    {
        public string ChipName { get; set; }

        /// <summary>
        /// True for chips whose gamma table comes from the chip library's own calculator.
        /// </summary>
        public bool IsAutoGamma { get; set; }
    }
}
