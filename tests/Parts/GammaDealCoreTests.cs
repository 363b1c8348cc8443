/*
 * Checks the GammaDealCore overloads that turn a scan card's settings, or loose parameters, into
 * gamma tables, and the gray depth it derives from a clock count. Unified chips get a computed
 * table scaled to the card's data depth, while auto-gamma chips take their table from the chip
 * library by way of the temporary gamma file. For that reason the class sits in the TempGammaFile
 * collection, which xUnit never runs in parallel with other classes of that collection. Many
 * expected values rest on linear tables: code 128 of a 26624 peak is 128 * 26624 / 255 = 13364,
 * and of a 65535 peak 128 * 257 = 32896.
 */
using GammaCoreProcess;
using Nova.LCT.Common.Gamma;
using Nova.LCT.GigabitSystem.Common;
using Xunit;

namespace Embedded.Tests.Parts
{
    /// <summary>
    /// A high-active unified chip (MBI5036) with 16-bit data and 14-bit gray: a whole gray step is
    /// 4 and the peak 6656 steps is 26624. The LS99xx chips' default data peak at 65535, so their
    /// linear (gamma 1.0) table gives 257 per code.
    /// </summary>
    [Collection("TempGammaFile")]
    public class GammaDealCoreTests
    {
        /// <summary>
        /// GammaValue 22 stands for 2.2 in tenths; the tests pass 10 for gamma 1.0, as the linear
        /// 13364 and 32896 values show. Only the driver chip type changes from test to test.
        /// </summary>
        private static ScanBoardProperty Card(ChipType chip)
        {
            return new ScanBoardProperty
            {
                GrayDepth = 14, GammaValue = 22, MaxGammaValue = 6656, LowGray = 2,
                StandardLedModuleProp = new StandardLedModuleProp { DriverChipType = chip },
            };
        }

        [Fact]
        public void GenerateGammaTableFromParametersHandsOnToPartEight()
        {
            GammaParameter p = new GammaParameter
            {
                gamma = 2.2, input_source_bit = 8, data_path_bit_depth = 18, panel_bit_depth = 13,
                lumratio = 1, lowgray_set = 0.0625, gamma_max = 6656, precision_gray = 1,
            };

            // The parameter overload must give the same table as calling the gain gamma library
            // directly with the same values.
            Assert.True(GammaDealCore.GenerateGammaTable(out int[] table, p));
            Assert.True(new Gamma.GainGammaTable().GetGammaTable(out int[] direct, new Gamma.DataConfig
            {
                gamma = 2.2, input_source_bit = 8, data_path_bit_depth = 18, panel_bit_depth = 13,
                lumratio = 1, lowgray_set = 0.0625, gamma_max = 6656, precision_gray = 1,
            }));
            Assert.Equal(direct, table);
        }

        [Fact]
        public void GenerateGammaTableForACardComputesUnifiedChipsAndReadsAutoGammaChipsFromTheChipLibrary()
        {
            // The unified chip's table ends at 26624, and every entry is a whole gray step of 4.
            Assert.True(GammaDealCore.GenerateGammaTable(out int[] unified, Card(ChipType.MBI5036)));
            Assert.Equal(256, unified.Length);
            Assert.Equal(26624, unified[255]);
            Assert.All(unified, v => Assert.Equal(0, v % 4));

            // For an auto-gamma chip the result equals what the temporary gamma file holds after
            // the call, and it peaks at 65535.
            Assert.True(GammaDealCore.GenerateGammaTable(out int[] auto, Card(ChipType.Chip_LS9929)));
            Assert.Equal(GammaTableInfo.GetGammaIntArray(ConstValue.TEMP_GAMMA_FILE), auto);
            Assert.Equal(256, auto.Length);
            Assert.Equal(65535, auto[255]);
            // At gamma 2.2 the middle code stays under the linear 32896.
            Assert.True(auto[128] < 32896);
        }

        [Fact]
        public void GenerateGammaTableWithVideoSourceAndLumratioScalesTheCardsTable()
        {
            // A 10-bit video source gives 2^10 = 1024 entries, and a lumratio of 0.5 halves the
            // peak: 26624 * 0.5 = 13312.
            Assert.True(GammaDealCore.GenerateGammaTable(out int[] table, Card(ChipType.MBI5036), 10, ChipEffectiveType.high, 0.5));

            Assert.Equal(1024, table.Length);
            Assert.Equal(13312, table[1023]);
        }

        [Fact]
        public void GenerateGammaTableWithAGammaArgumentTakesPolarityFromTheChip()
        {
            // 10f is gamma 1.0, so code 128 gets the linear 13364. The low polarity passed in
            // gives way to the chip's own, so the peak stays at the high-active 26624.
            Assert.True(GammaDealCore.GenerateGammaTable(out int[] table, Card(ChipType.MBI5036), 8, ChipEffectiveType.low, 10f));

            Assert.Equal(13364, table[128]);
            Assert.Equal(26624, table[255]);
        }

        [Fact]
        public void GetGammaTableForNcpUsesTheAdjustedGammaOrGammaOneForAutoGammaChips()
        {
            // Gamma 10 gives the linear 13364 at code 128 for the unified chip.
            Assert.True(GammaDealCore.GetGammaTableForNCP(10, out int[] unified, Card(ChipType.MBI5036)));
            Assert.Equal(13364, unified[128]);

            ScanBoardProperty card = Card(ChipType.Chip_LS9930);
            // For an auto-gamma chip the 22 asked for is replaced by 10: the table is linear,
            // 32896 at code 128, and the card's GammaValue is rewritten to 10.
            Assert.True(GammaDealCore.GetGammaTableForNCP(22, out int[] auto, card));
            Assert.Equal(32896, auto[128]);
            Assert.Equal(10, card.GammaValue);
        }

        [Fact]
        public void ChangeGammaTo1FillsRedGammaTableWithTheLinearTable()
        {
            ScanBoardProperty card = Card(ChipType.MBI5036);
            // The table comes two bytes per entry, 256 * 2 = 512. Entry 128 sits at
            // RedGammaTable[256] and [257], and 13364 = 0x3434 makes both bytes 0x34.
            Assert.True(GammaDealCore.ChangeGammaTo1(10, out byte[] bytes, ref card));
            Assert.Equal(512, bytes.Length);
            Assert.Equal(new byte[] { 0x34, 0x34 }, new[] { card.RedGammaTable[256], card.RedGammaTable[257] });

            ScanBoardProperty auto = Card(ChipType.Chip_LS9926);
            // The auto-gamma chip's entry 128 is 32896 = 0x8080, and the returned bytes match what
            // is stored in RedGammaTable.
            Assert.True(GammaDealCore.ChangeGammaTo1(10, out bytes, ref auto));
            Assert.Equal(new byte[] { 0x80, 0x80 }, new[] { auto.RedGammaTable[256], auto.RedGammaTable[257] });
            Assert.Equal(bytes[257], auto.RedGammaTable[257]);
        }

        [Fact]
        public void OnlineCorrectSend18bitBuildsAnEighteenBitTableEvenWithTheCardsModeOff()
        {
            // With the 18-bit switch on, no depth shift applies, so the unified chip's peak stays
            // at 6656.
            Assert.True(GammaDealCore.OnlineCorrectSend18bit(out int[] table, Card(ChipType.MBI5036), true));
            Assert.Equal(6656, table[255]);

            // Auto-gamma chips still peak at the chip library's 65535.
            Assert.True(GammaDealCore.OnlineCorrectSend18bit(out int[] auto, Card(ChipType.Chip_LS9935), true));
            Assert.Equal(65535, auto[255]);
        }

        [Fact]
        public void TheEighteenBitSwitchSetsBothDepthsTo18AndIgnoresTheGrayDepth()
        {
            // Switched on, gray depths 12 and 14 give the same table, peaking at an unshifted
            // 6656. Switched off, 14-bit gray under 16-bit data gives 6656 * 4 = 26624.
            GammaDealCore.GenerateGammaTable(out int[] on12, true, 12, 6656, 22, 8, ChipEffectiveType.high);
            GammaDealCore.GenerateGammaTable(out int[] on14, true, 14, 6656, 22, 8, ChipEffectiveType.high);
            GammaDealCore.GenerateGammaTable(out int[] off14, false, 14, 6656, 22, 8, ChipEffectiveType.high);

            Assert.Equal(on12, on14);
            Assert.Equal(6656, on14[255]);
            Assert.Equal(26624, off14[255]);
        }

        [Theory]
        [InlineData(false, DistrubutedModel.SPI, 6656)]
        [InlineData(false, DistrubutedModel.APA102, 6656 << 10)]
        [InlineData(true, DistrubutedModel.SPI, 6656)]
        public void ALowActiveChipTakesTheGrayDepthAsDataDepthOnlyOffTheMixedPathAndEighteenBitMode(bool xbit, DistrubutedModel model, int peak)
        {
            // Only the APA102 row, which is off both the SPI path and 18-bit mode, scales the
            // peak: 6656 << 10 = 6815744. The other two rows stay at 6656.
            Assert.True(GammaDealCore.GenerateGammaTable(out int[] table, xbit, 14, 6656, 22, 8, ChipEffectiveType.low, 2, 1.0, model));

            Assert.Equal(peak, table[255]);
        }

        [Fact]
        public void LowGrayGradesGiveTheLowGraySlope()
        {
            // With 18-bit data a code-1 entry is slope / 255 of the peak: 261120 / 255 = 1024.
            int[] expected = { 1, 32, 64, 128, 256, 512, 1024, 64 };
            // Grade 0 gives 1, grades 1 to 6 double from 32 to 1024, and grade 7 gives 64. The
            // peak of 261120 lets each table[1] be read as a slope.
            for (int grade = 0; grade < expected.Length; grade++)
            {
                Assert.True(GammaDealCore.GenerateGammaTable(out int[] table, true, 14, 261120, 22, 8, ChipEffectiveType.high, grade));
                Assert.Equal(expected[grade], table[1]);
            }
        }

        [Theory]
        [InlineData(2047, 11)]
        [InlineData(2048, 12)]
        [InlineData(4096, 13)]
        [InlineData(8192, 14)]
        [InlineData(16384, 15)]
        [InlineData(32768, 16)]
        public void GrayScaleFollowsThePowerOfTwoBandOfTheMaxGamma(int maxGamma, byte grayScale)
        {
            // The result is one more than the highest set bit: 2047's top bit is bit 10, giving
            // 11, 2048 = 2^11 gives 12, and each further power of two adds one.
            Assert.Equal(grayScale, GammaDealCore.GetGrayScaleByGclkNumPerRef(maxGamma));
        }
    }
}
