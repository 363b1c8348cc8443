using Nova.LCT.GigabitSystem.ChipDataClass.ChipCommonData;

namespace Nova.LCT.GigabitSystem.LS9926Caculater
{
    /// <summary>
    /// Gamma settings of the LS9926 driver chip.
    /// </summary>
    public class LS9926Data : LSSpecialChipData
    {
    }
}
