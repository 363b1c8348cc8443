using System;
using Nova.LCT.GigabitSystem.ChipDataClass.ChipInterface;
using Nova.LCT.GigabitSystem.Common;
using Nova.LCT.GigabitSystem.Files;

namespace Nova.LCT.GigabitSystem.ChipDataClass.ChipCommonData
{
    /// <summary>
    /// Gamma calculator shared by the LS99xx auto-gamma driver chips.
    /// </summary>
    public abstract class LSSpecialParamterCaculate : IChipScannerConfigData
    {
        /// <summary>
        /// The chip data the calculator works on.
        /// </summary>
        protected abstract LSSpecialChipData ChipData { get; }

        /// <summary>
        /// Takes a copy of the card's data for this chip.
        /// </summary>
        protected abstract void TakeChipData(ScanBoardProperty scanBoardProp);

        /// <summary>
        /// Fills GameTable: code 0 gives 0, codes 1 to 255 rise on the gamma curve from
        /// startValue to maxValue, each value shifted right by shift and kept in 16 bits.
        /// </summary>
        public void GetGamaTable(double gamma, uint startValue, uint shift, int maxValue)
        {
            byte[] table = new byte[512];
            for (int i = 1; i < 256; i++)
            {
                double value = startValue + (maxValue - (double)startValue) * Math.Pow(i / 255.0, gamma);
                int entry = Math.Max(0, Math.Min(0xFFFF, (int)(value + 0.5) >> (int)shift));
                table[2 * i] = (byte)entry;
                table[2 * i + 1] = (byte)(entry >> 8);
            }
            ChipData.GameTable = table;
        }

        /// <summary>
        /// Computes the card's table at its gamma (GammaValue in tenths) and the chip's maximum
        /// scaled by its brightness, and writes it to filePath.
        /// </summary>
        public string GetGammaTableCreateFile(bool flag1, bool flag2, string filePath, ScanBoardProperty scanBoardProp)
        {
            TakeChipData(scanBoardProp);
            LSSpecialChipData data = ChipData;
            GetGamaTable(scanBoardProp.GammaValue / 10.0, (uint)data.GammaStartValue, (uint)data.GammaShift, (int)(data.GammaMaxValue * (data.MaxBrightness / 100.0f)));
            return GammaFileCreator.WriteGammaTable(filePath, data.GameTable, true) ? filePath : null;
        }
    }
}
