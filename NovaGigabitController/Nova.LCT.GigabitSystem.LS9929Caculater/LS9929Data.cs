using Nova.LCT.GigabitSystem.ChipDataClass.ChipCommonData;

namespace Nova.LCT.GigabitSystem.LS9929Caculater
{
    /// <summary>
    /// Gamma settings of the LS9929 driver chip.
    /// </summary>
    public class LS9929Data : LSSpecialChipData
    {
    }
}
