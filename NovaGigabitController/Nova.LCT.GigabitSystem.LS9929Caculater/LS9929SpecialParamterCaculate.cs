/*
 * Supplies LS9929 chip data to the shared LS calculation: ChipData returns the held data, and
 * TakeChipData replaces it with a clone taken from the scan board property.
 */
using Nova.LCT.GigabitSystem.ChipDataClass.ChipCommonData;
using Nova.LCT.GigabitSystem.Common;

namespace Nova.LCT.GigabitSystem.LS9929Caculater
{
    /// <summary>
    /// Gamma calculator of the LS9929 driver chip.
    /// </summary>
    public class LS9929SpecialParamterCaculate : LSSpecialParamterCaculate
    {
        public LS9929Data ls9929Data { get; set; } = new LS9929Data();

        protected override LSSpecialChipData ChipData
        {
            get { return ls9929Data; }
        }

        protected override void TakeChipData(ScanBoardProperty scanBoardProp)
        {
            // A null LS9929Data on the property throws here, as does a clone that is not
            // LS9929Data.
            ls9929Data = (LS9929Data)scanBoardProp.LS9929Data.Clone();
        }
    }
}
