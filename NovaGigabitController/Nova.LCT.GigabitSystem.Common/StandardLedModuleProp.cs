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
        /// The module's row decoder; not in the stored XML, as DecodeType names no value yet.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public DecodeType DecType { get; set; }

        /// <summary>
        /// How the module's driver chips scan.
        /// </summary>
        public ScanType ScanType { get; set; }
    }
}
