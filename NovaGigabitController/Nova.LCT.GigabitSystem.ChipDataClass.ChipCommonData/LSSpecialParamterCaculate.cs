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
        /// Reads the parameters the table is computed from: with fromDefault the chip's defaults
        /// replace the card's values, otherwise the card's values stay. The LS99xx data hold no
        /// setting that depends on the module's decoder, so decodeType changes nothing.
        /// </summary>
        public void ReadParamaters(bool fromDefault, DecodeType decodeType)
        {
            if (fromDefault)
            {
                LSSpecialChipData defaults = (LSSpecialChipData)Activator.CreateInstance(ChipData.GetType());
                defaults.CopyTo(ChipData);
            }
        }

        /// <summary>
        /// Prepares a computation: the last table is cleared unless keepTable.
        /// </summary>
        public void Initailize(bool keepTable)
        {
            if (!keepTable)
            {
                ChipData.GameTable = new byte[512];
            }
        }

        /// <summary>
        /// Brings the parameters into the chip's range: start at most the peak, peak in 16 bits,
        /// shift at most 15 and, with limitBrightness, brightness 0 to 100 percent.
        /// </summary>
        public void UpdateParamaters(bool limitBrightness)
        {
            LSSpecialChipData data = ChipData;
            data.GammaMaxValue = Math.Max(0, Math.Min(0xFFFF, data.GammaMaxValue));
            data.GammaStartValue = Math.Max(0, Math.Min(data.GammaMaxValue, data.GammaStartValue));
            data.GammaShift = Math.Max(0, Math.Min(15, data.GammaShift));
            if (limitBrightness)
            {
                data.MaxBrightness = Math.Max(0, Math.Min(100, data.MaxBrightness));
            }
        }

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
