/*
 * Supplies LS9935 chip data to the shared LS calculation: ChipData returns the held data, and
 * TakeChipData replaces it with a clone taken from the scan board property.
 */
using Nova.LCT.GigabitSystem.ChipDataClass.ChipCommonData;
using Nova.LCT.GigabitSystem.Common;

namespace Nova.LCT.GigabitSystem.LS9935Caculater
{
    /// <summary>
    /// Gamma calculator of the LS9935 driver chip.
    /// </summary>
    public class LS9935SpecialParamterCaculate : LSSpecialParamterCaculate
    {
        public LS9935Data ls9935Data { get; set; } = new LS9935Data();

        protected override LSSpecialChipData ChipData
        {
            get { return ls9935Data; }
        }

        protected override void TakeChipData(ScanBoardProperty scanBoardProp)
        {
            // A null LS9935Data on the property throws here, as does a clone that is not
            // LS9935Data.
            ls9935Data = (LS9935Data)scanBoardProp.LS9935Data.Clone();
        }
    }
}
