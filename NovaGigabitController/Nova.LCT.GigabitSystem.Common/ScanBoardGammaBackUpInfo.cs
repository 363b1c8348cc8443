namespace Nova.LCT.GigabitSystem.Common
{
    /// <summary>
    /// Scan-board settings kept to restore them later: the card's properties and its brightness.
    /// </summary>
    public class ScanBoardGammaBackUpInfo
    {
        public ScanBoardProperty ScanBdProp { get; set; }

        /// <summary>
        /// Global brightness, 0 to 255.
        /// </summary>
        public byte Brightness { get; set; }

        public byte RBrightness { get; set; }

        public byte GBrightness { get; set; }

        public byte BBrightness { get; set; }
    }
}
