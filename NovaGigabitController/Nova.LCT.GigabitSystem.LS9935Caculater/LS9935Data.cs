using Nova.LCT.GigabitSystem.ChipDataClass.ChipCommonData;

namespace Nova.LCT.GigabitSystem.LS9935Caculater
{
    /// <summary>
    /// Gamma settings of the LS9935 driver chip.
    /// </summary>
    public class LS9935Data : LSSpecialChipData
    {
    }
}
