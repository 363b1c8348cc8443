/*
 * Supplies LS9926 chip data to the shared LS calculation: ChipData returns the held data, and
 * TakeChipData replaces it with a clone taken from the scan board property.
 */
using Nova.LCT.GigabitSystem.ChipDataClass.ChipCommonData;
using Nova.LCT.GigabitSystem.Common;

namespace Nova.LCT.GigabitSystem.LS9926Caculater
{
    /// <summary>
    /// Gamma calculator of the LS9926 driver chip.
    /// </summary>
    public class LS9926SpecialParamterCaculate : LSSpecialParamterCaculate
    {
        public LS9926Data ls9926Data { get; set; } = new LS9926Data();

        protected override LSSpecialChipData ChipData
        {
            get { return ls9926Data; }
        }

        protected override void TakeChipData(ScanBoardProperty scanBoardProp)
        {
            // A null LS9926Data on the property throws here, as does a clone that is not
            // LS9926Data.
            ls9926Data = (LS9926Data)scanBoardProp.LS9926Data.Clone();
        }
    }
}
