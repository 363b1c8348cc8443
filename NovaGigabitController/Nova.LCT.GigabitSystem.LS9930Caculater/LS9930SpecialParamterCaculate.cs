/*
 * Supplies LS9930 chip data to the shared LS calculation: ChipData returns the held data, and
 * TakeChipData replaces it with a clone taken from the scan board property.
 */
using Nova.LCT.GigabitSystem.ChipDataClass.ChipCommonData;
using Nova.LCT.GigabitSystem.Common;

namespace Nova.LCT.GigabitSystem.LS9930Caculater
{
    /// <summary>
    /// Gamma calculator of the LS9930 driver chip.
    /// </summary>
    public class LS9930SpecialParamterCaculate : LSSpecialParamterCaculate
    {
        public LS9930Data ls9930Data { get; set; } = new LS9930Data();

        protected override LSSpecialChipData ChipData
        {
            get { return ls9930Data; }
        }

        protected override void TakeChipData(ScanBoardProperty scanBoardProp)
        {
            // A null LS9930Data on the property throws here, as does a clone that is not
            // LS9930Data.
            ls9930Data = (LS9930Data)scanBoardProp.LS9930Data.Clone();
        }
    }
}
