using Nova.LCT.GigabitSystem.Common;

namespace Nova.LCT.GigabitSystem.ChipDataClass.ChipInterface
{
    /// <summary>
    /// A driver chip's part of a receiving card's configuration.
    /// </summary>
    public interface IChipScannerConfigData
    {
        /// <summary>
        /// Writes the chip's gamma table for the card to filePath and returns that path (null when
        /// nothing was written). The two flags are passed as false by the callers.
        /// </summary>
        string GetGammaTableCreateFile(bool flag1, bool flag2, string filePath, ScanBoardProperty scanBoardProp);
    }
}
