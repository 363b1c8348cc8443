using System;
using Nova.LCT.GigabitSystem.Common;

namespace Nova.LCT.GigabitSystem.ChipDataClass.ChipCommonData
{
    /// <summary>
    /// Gamma settings shared by the LS99xx auto-gamma driver chips, and their last table.
    /// </summary>
    public class LSSpecialChipData : ICopy, ICloneable
    {
        /// <summary>
        /// The table's value at the first gray code.
        /// </summary>
        public int GammaStartValue { get; set; }

        /// <summary>
        /// Bits the table's values are shifted right by.
        /// </summary>
        public int GammaShift { get; set; }

        /// <summary>
        /// The table's value at the last gray code, at full brightness.
        /// </summary>
        public int GammaMaxValue { get; set; } = 65535;

        /// <summary>
        /// Brightness in percent.
        /// </summary>
        public int MaxBrightness { get; set; } = 100;

        /// <summary>
        /// 256 entries, two bytes each, low byte first.
        /// </summary>
        public byte[] GameTable { get; set; } = new byte[512];

        public object Clone()
        {
            LSSpecialChipData copy = (LSSpecialChipData)MemberwiseClone();
            copy.GameTable = (byte[])GameTable.Clone();
            return copy;
        }

        /// <summary>
        /// Copies into a data object of the same chip; false when it is null or of another chip.
        /// </summary>
        public bool CopyTo(object obj)
        {
            LSSpecialChipData target = obj as LSSpecialChipData;
            if (target == null || target.GetType() != GetType())
            {
                return false;
            }
            target.GammaStartValue = GammaStartValue;
            target.GammaShift = GammaShift;
            target.GammaMaxValue = GammaMaxValue;
            target.MaxBrightness = MaxBrightness;
            target.GameTable = (byte[])GameTable.Clone();
            return true;
        }
    }
}
