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
    }
}
