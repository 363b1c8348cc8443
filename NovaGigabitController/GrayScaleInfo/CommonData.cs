/*
 * Returns a plain GrayScaleInfoBase with ConfigChipType set to the given chip, not a chip
 * subclass.
 */
using Nova.LCT.GigabitSystem.Common;

namespace GrayScaleInfo
{
    public class CommonData
    {
        public static GrayScaleInfoBase GetClassInfo(ChipType chip)
        {
            return new GrayScaleInfoBase()
            {
                ConfigChipType = chip
            };
        }

    }
}
