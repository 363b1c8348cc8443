using System.IO;
using GammaCoreProcess;
using Nova.LCT.GigabitSystem.Common;

namespace Nova.LCT.GigabitSystem.Files
{
    /// <summary>
    /// Writes gamma files.
    /// </summary>
    public static class GammaFileCreator
    {
        /// <summary>
        /// Writes the table's bytes to path; false when the file exists and overwrite is off.
        /// </summary>
        public static bool WriteGammaTable(string path, byte[] gammaTable, bool overwrite)
        {
            if (!overwrite && File.Exists(path))
            {
                return false;
            }
            File.WriteAllBytes(path, gammaTable);
            return true;
        }

        /// <summary>
        /// The linear (gamma 1.0) table of an ICND2055-family card, computed by the gamma library
        /// from the card's gray depth, peak and chip polarity with the 22bit+ switch is22bit; the
        /// family's only data mode, normal FIFO, changes nothing. False when the library fails.
        /// </summary>
        public static bool Generate2055GammaTable(ScanBoardProperty scanBdProp, out int[] gammaTable, bool is22bit, HDEnableMode mode)
        {
            return GammaDealCore.GenerateGammaTable(out gammaTable, is22bit, scanBdProp.GrayDepth, scanBdProp.MaxGammaValue, 10, 8,
                                                    CustomTransform.GetChipEffectiveType(scanBdProp.StandardLedModuleProp.DriverChipType));
        }
    }
}
