/*
 * Subclass of GrayScaleInfoBase whose SetCfgChipType sets the configured chip type to MBI5036.
 */
using System;
using Nova.LCT.GigabitSystem.Common;

namespace GrayScaleInfo
{
    [Serializable]
    public class ChipMBI5036GrayScaleInfo : GrayScaleInfoBase
    {
        public override void SetCfgChipType()
        {
            _configChipType = ChipType.MBI5036;
        }       
    }
}
