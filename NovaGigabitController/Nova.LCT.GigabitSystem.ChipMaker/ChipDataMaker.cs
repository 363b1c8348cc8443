using Nova.LCT.GigabitSystem.ChipDataClass.ChipCommonData;
using Nova.LCT.GigabitSystem.ChipDataClass.ChipInterface;
using Nova.LCT.GigabitSystem.Common;
using Nova.LCT.GigabitSystem.LS9926Caculater;
using Nova.LCT.GigabitSystem.LS9929Caculater;
using Nova.LCT.GigabitSystem.LS9930Caculater;
using Nova.LCT.GigabitSystem.LS9935Caculater;

namespace Nova.LCT.GigabitSystem.ChipMaker
{
    /// <summary>
    /// The chip library's entry: what it knows of each driver chip.
    /// </summary>
    public static class ChipDataMaker
    {
        /// <summary>
        /// The chip's name, and whether it has its own gamma calculator.
        /// </summary>
        public static ChipInfoBase GetChipInfo(ChipType chipType)
        {
            return new ChipInfoBase
            {
                ChipName = chipType.ToString(),
                IsAutoGamma = GetChipScannerConfigDataBase(chipType, null) != null,
            };
        }

        /// <summary>
        /// The chip's configuration part: the LS99xx chips' gamma calculators; null for other
        /// chips. All chip library versions share them.
        /// </summary>
        public static IChipScannerConfigData GetChipScannerConfigDataBase(ChipType chipType, string chipLibVersion)
        {
            switch (chipType)
            {
                case ChipType.Chip_LS9929:
                    return new LS9929SpecialParamterCaculate();
                case ChipType.Chip_LS9935:
                    return new LS9935SpecialParamterCaculate();
                case ChipType.Chip_LS9926:
                    return new LS9926SpecialParamterCaculate();
                case ChipType.Chip_LS9930:
                    return new LS9930SpecialParamterCaculate();
                default:
                    return null;
            }
        }
    }
}
