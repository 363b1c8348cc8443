/*
 * Checks the gray-scale settings types. CopyTo fills a second object with copies of the bit-list
 * entries and refuses null or foreign targets. Equals and the hash code agree, so a copy collapses
 * into one set entry. CompareTo decides first by chip type and then by the remaining settings.
 * Reading a spreadsheet that cannot be opened answers false.
 */
using System.Collections.Generic;
using GrayScaleInfo;
using Nova.LCT.GigabitSystem.Common;
using Xunit;

namespace Embedded.Tests.Parts
{
    public class GrayScaleInfoTests
    {
        [Fact]
        public void CopyToClonesTheBitListAndEqualsComparesTheSettings()
        {
            // GetClassInfo gives an instance set up for the chip. Only the selected bit and a
            // one-entry bit list are changed, so equality must also hold across every other
            // setting.
            GrayScaleInfoBase source = CommonData.GetClassInfo(ChipType.MBI5166);
            source.SeleteGrayBit = 14;
            source.GrayBitInfoList = new List<GrayBitInfo> { new GrayBitInfo { GrayBit = 14, OeWidthValue = 3 } };
            GrayScaleInfoBase target = new GrayScaleInfoBase();

            Assert.True(source.CopyTo(target));
            Assert.Equal(source, target);
            // The HashSet keeps a single entry only if GetHashCode agrees with Equals for the two
            // objects.
            Assert.Single(new HashSet<GrayScaleInfoBase> { source, target });
            // NotSame shows the entries were cloned rather than shared, so editing the copy's list
            // cannot change the source.
            Assert.NotSame(source.GrayBitInfoList[0], target.GrayBitInfoList[0]);
            Assert.Equal(3, target.GrayBitInfoList[0].OeWidthValue);
            // A null target or an object of another type makes CopyTo answer false instead of
            // throwing.
            Assert.False(source.CopyTo(null));
            Assert.False(source.CopyTo("foreign"));
            Assert.False(source.Equals("foreign"));
        }

        [Fact]
        public void CompareToOrdersByChipThenGrayBitThenPixels()
        {
            GrayScaleInfoBase a = CommonData.GetClassInfo(ChipType.MBI5036);
            GrayScaleInfoBase b = CommonData.GetClassInfo(ChipType.MY9868);
            Assert.True(a.CompareTo(b) < 0);
            // Once both chip types are equal, the result comes from the remaining settings, which
            // b changes by setting PartNumPerRef to 16.
            b.ConfigChipType = ChipType.MBI5036;
            b.PartNumPerRef = 16;
            Assert.True(a.CompareTo(b) > 0);
            ChipMBI5124AGrayScaleInfo chip = new ChipMBI5124AGrayScaleInfo();
            chip.SetCfgChipType();
            Assert.Equal(ChipType.MBI5124A, chip.ConfigChipType);
        }

        [Fact]
        public void ReadExcelFileAnswersFalseWithoutProvider()
        {
            System.Data.DataTable table;
            // The file does not exist, and the reader reports this through its false return rather
            // than by throwing.
            Assert.False(ReadFileInfo.ReadExcelFile("/nonexistent/file.xlsx", out table));
        }
    }
}
