namespace Nova.LCT.GigabitSystem.Common
{
    /// <summary>
    /// The LED module fitted to a receiving card.
    /// </summary>
    public class StandardLedModuleProp
    {
        /// <summary>
        /// The module's driver chip.
        /// </summary>
        public ChipType DriverChipType { get; set; }

        /// <summary>
        /// The module's row decoder.
        /// </summary>
        public DecodeType DecType { get; set; }

        /// <summary>
        /// How the module's driver chips scan.
        /// </summary>
        public ScanType ScanType { get; set; }
    }
}
