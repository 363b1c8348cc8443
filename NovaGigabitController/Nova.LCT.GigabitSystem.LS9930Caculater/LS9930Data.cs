using Nova.LCT.GigabitSystem.ChipDataClass.ChipCommonData;

namespace Nova.LCT.GigabitSystem.LS9930Caculater
{
    /// <summary>
    /// Gamma settings of the LS9930 driver chip.
    /// </summary>
    public class LS9930Data : LSSpecialChipData
    {
    }
}
