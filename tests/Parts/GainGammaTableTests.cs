/*
 * Checks the gain gamma table builder: its table for an 8-bit input, its refusal of a 9-bit input,
 * the text RunTest logs and the row layout of IntArrayToString. The four log classes are covered
 * by one theory: each writes an error into today's file in its own folder and deletes the file
 * dated thirty days back.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Gamma;
using Gamma.Log;
using Xunit;

namespace Embedded.Tests.Parts
{
    public class GainGammaTableTests
    {
        /// <summary>
        /// A fixed 2.2 curve for an 18-bit data path and a 13-bit panel, peaking at 13 * 512 =
        /// 6656; only the input bit depth changes between tests.
        /// </summary>
        private static DataConfig Config(int inputBits)
        {
            return new DataConfig
            {
                gamma = 2.2, input_source_bit = inputBits, data_path_bit_depth = 18, panel_bit_depth = 13,
                lumratio = 1.0, lowgray_set = 0.0625, gamma_max = 13 * 512, low_effect = 0, precision_gray = 1,
            };
        }

        [Fact]
        public void GetGammaTableGivesOneRisingEntryPerInputCode()
        {
            const int length = 256;
            // An 8-bit input means 2^8 = 256 codes, one entry each.
            Assert.True(new GainGammaTable().GetGammaTable(out int[] table, Config(8)));

            Assert.Equal(length, table.Length);
            Assert.Equal(0, table[0]);
            // The top entry is the 6656 peak shifted left by 5, which is 18 - 13: 6656 << 5 =
            // 212992.
            Assert.Equal(6656 << 5, table[length - 1]);
            for (int i = 1; i < length; i++)
            {
                // Entries never fall from one code to the next, though equal neighbours are
                // allowed.
                Assert.True(table[i] >= table[i - 1]);
            }
            // A 2.2 curve keeps the middle code well under a quarter of the peak: (128 / 255)^2.2
            // is about 0.22.
            Assert.True(table[length / 2] < table[length - 1] / 4);
        }

        [Fact]
        public void AConfigTheLibraryCannotServeGivesFalseAndNull()
        {
            // A 9-bit input is one the library can't serve, so the call returns false and leaves
            // the out table null.
            Assert.False(new GainGammaTable().GetGammaTable(out int[] table, Config(9)));
            Assert.Null(table);
        }

        [Fact]
        public void RunTestLogsTheSampleTableThroughTestLog()
        {
            new GainGammaTable().RunTest();

            // TestLog writes a daily file named yyyyMMdd.log under TestLog in the startup folder;
            // reading with Encoding.Default lets the non-ASCII label in the line match.
            string file = Application.StartupPath + "\\TestLog\\" + DateTime.Now.ToString("yyyyMMdd") + ".log";
            string text = File.ReadAllText(file, System.Text.Encoding.Default);
            Assert.Contains("Gamma表长度: 256", text);
        }

        [Fact]
        public void IntArrayToStringStartsARowAfterEveryLengthValues()
        {
            // Values are joined by spaces, and a newline starts a new row after every third value,
            // with no newline after the short last row.
            Assert.Equal("1 2 3\n4 5", GainGammaTable.IntArrayToString(new[] { 1, 2, 3, 4, 5 }, 3));
        }

        [Theory]
        [InlineData("Log")]
        [InlineData("PrintLog")]
        [InlineData("SystemLog")]
        [InlineData("TestLog")]
        public void ALogStartsTodaysFileAndPrunesFilesThirtyDaysOld(string folder)
        {
            string dir = Application.StartupPath + "\\" + folder + "\\";
            Directory.CreateDirectory(dir);
            string today = dir + DateTime.Now.ToString("yyyyMMdd") + ".log";
            // A file dated 30 days back must be pruned while one dated 29 days back must stay,
            // which puts the cut between the two.
            string old = dir + DateTime.Now.AddDays(-30).ToString("yyyyMMdd") + ".log";
            string kept = dir + DateTime.Now.AddDays(-29).ToString("yyyyMMdd") + ".log";
            // Today's file is deleted first, so the write has to create it anew.
            File.Delete(today);
            File.WriteAllText(old, "old");
            File.WriteAllText(kept, "kept");

            switch (folder)
            {
                case "Log": Log.LogError("pruned"); break;
                case "PrintLog": PrintLog.LogError("pruned"); break;
                case "SystemLog": SystemLog.LogError("pruned"); break;
                default: TestLog.LogError("pruned"); break;
            }

            // One LogError call both writes an [Error line to today's file and runs the pruning.
            Assert.Contains("[Error ", File.ReadAllText(today));
            Assert.False(File.Exists(old));
            Assert.True(File.Exists(kept));
            // The 29-day file is removed here because the log leaves it in place.
            File.Delete(kept);
        }
    }
}
