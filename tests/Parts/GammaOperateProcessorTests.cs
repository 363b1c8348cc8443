/*
 * Runs TBSGammaOperateProcessor against a live controller connection and checks, address by
 * address, the gamma tables it wrote to the scan cards. Proxy connects and registers the shared
 * server proxy, and RunAndWait starts a run and waits for its single result. Expected rebuilds the
 * tables through the processor's own GetGammaArr and encodes each one the way its card address
 * should hold it. AssertCardHolds then reads every address back through GetSannerData for one
 * sender, output and board. Further tests cover GammaT's byte encoding, the gray depth for a clock
 * count and the decoding of the video source register.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Threading;
using Nova.Equipment.Protocol;
using Nova.Lct.Framework.Common;
using Nova.Lct.Framework.Common.Config;
using Nova.LCT.GigabitSystem.Common;
using Nova.LCT.Message.UI.Client;
using PelriVia;
using Xunit;

namespace Embedded.Tests.Parts
{
    /// <summary>
    /// Part 003 against the controller stand-in (ports COM3 and COM4 connected).
    /// </summary>
    public class GammaOperateProcessorTests
    {
        /// <summary>
        /// Gray[0] goes with the tables built without precision and Gray[1] with those built with
        /// it, both in the runs and in Expected.
        /// </summary>
        private static readonly int[] Gray = { 13, 14 };

        private static GammaParameter Parameter()
        {
            return new GammaParameter { gammaValue = 2.2, lumratio = 1, lowgray_set = 0.0625, gamma_max = 6656, low_effect = 0 };
        }

        private static LCTServerMessageProxyAsyncDevice Proxy()
        {
            // The proxy is initialised and connected before use, and it is also stored as the
            // ServerProxy of PD.ApplicationService.Instance().
            LCTServerMessageProxyAsyncDevice proxy = new LCTServerMessageProxyAsyncDevice();
            proxy.Initalize();
            proxy.ConnectController();
            PD.ApplicationService.Instance().ServerProxy = proxy;
            return proxy;
        }

        private static ResultData RunAndWait(TBSGammaOperateProcessor processor)
        {
            // The callback may arrive on another thread, so results are collected under a lock.
            List<ResultData> results = new List<ResultData>();
            ManualResetEvent done = new ManualResetEvent(false);
            processor.Start((sender, result) =>
            {
                lock (results)
                {
                    results.Add(result);
                }
                done.Set();
            });
            // Two minutes bounds the run; Assert.Single then fails if the callback came more than
            // once before the wait ended.
            Assert.True(done.WaitOne(TimeSpan.FromMinutes(2)));
            return Assert.Single(results);
        }

        /// <summary>
        /// Three back-to-back copies of each value after f, little-endian in len bytes.
        /// </summary>
        private static byte[] Sent(int[] table, int len, Func<int, int> f)
        {
            // Each value's f result is cut into len bytes, lowest first, so 0x1234 with len 2
            // gives 34 12. The whole sequence is then repeated three times in a row.
            IEnumerable<byte> once = table.SelectMany(v => Enumerable.Range(0, len).Select(b => (byte)(f(v) >> (8 * b))));
            return once.Concat(once).Concat(once).ToArray();
        }

        /// <summary>
        /// What each gamma address of a card must hold after a run in the given mode.
        /// </summary>
        private static Dictionary<AddressMapping, byte[]> Expected(DistrubutedModel mode)
        {
            // A processor with no screen, proxy or redundancy is used here only to compute tables,
            // with distrubuted set to the mode under test.
            TBSGammaOperateProcessor tables = new TBSGammaOperateProcessor(null, null, Parameter(), null) { distrubuted = mode };
            // table picks, from GetGammaArr's result, the entry keyed by whether precision is 1,
            // for the given source bits, data depth and gray.
            Func<int, int, int, int, int[]> table = (source, precision, depth, gray) => tables.GetGammaArr(out bool ok, Parameter(), source, precision, depth, gray)[precision == 1];
            if (mode == DistrubutedModel.SPI)
            {
                // SPI uses an 18-bit data path. The 8-bit source's values go to one address as
                // their low 2 bytes and to the Exp address as v >> 16. 10-bit values are shifted
                // left by 14 so bit 17 lands on bit 31: 0x3FFFF << 14 = 0xFFFFC000.
                int[] on8 = table(8, 1, 18, Gray[1]);
                int[] on10 = table(10, 1, 18, Gray[1]);
                return new Dictionary<AddressMapping, byte[]>
                {
                    { AddressMapping.Scanner8BitVideoSource18BitGammaAddr, Sent(on8, 2, v => v) },
                    { AddressMapping.Scanner8BitVideoSource18BitGammaExpAddr, Sent(on8, 2, v => v >> 16) },
                    { AddressMapping.Scanner8BitVideoSource16BitGammaAddr, Sent(table(8, 0, 16, Gray[0]), 2, v => v) },
                    { AddressMapping.Scanner10BitVideoSource22BitOpen18Or24BitGammaAddr, Sent(on10, 4, v => v << 14) },
                    { AddressMapping.Scanner10BitVideoSource16BitOr24BitGammaAddr, Sent(table(10, 0, 16, Gray[0]), 4, v => v << 16) },
                    { AddressMapping.Scanner10BitHDRVideoSource18Or24BitGammaAddr, Sent(on10, 4, v => v << 14) },
                };
            }
            // Every other mode builds 24-bit tables and stores each value shifted left by 8 into a
            // 4-byte word, putting the top of the 24 bits on bit 31.
            int[] on10Bit = table(10, 1, 24, Gray[1]);
            return new Dictionary<AddressMapping, byte[]>
            {
                { AddressMapping.Scanner8BitVideoSource22BitOpen24BitGammaAddr, Sent(table(8, 1, 24, Gray[1]), 4, v => v << 8) },
                { AddressMapping.Scanner8BitVideoSource24BitGammaAddr, Sent(table(8, 0, 24, Gray[0]), 4, v => v << 8) },
                { AddressMapping.Scanner10BitVideoSource22BitOpen18Or24BitGammaAddr, Sent(on10Bit, 4, v => v << 8) },
                { AddressMapping.Scanner10BitVideoSource16BitOr24BitGammaAddr, Sent(table(10, 0, 24, Gray[0]), 4, v => v << 8) },
                { AddressMapping.Scanner10BitHDRVideoSource18Or24BitGammaAddr, Sent(on10Bit, 4, v => v << 8) },
            };
        }

        private static void AssertCardHolds(TBSGammaOperateProcessor processor, Dictionary<AddressMapping, byte[]> expected, string port, byte sender, byte output, ushort board)
        {
            // The gamma max address must hold 0x1A00 = 6656 little-endian, which is the run's
            // gamma_max.
            Assert.Equal(new byte[] { 0x00, 0x1A }, processor.GetSannerData(2, (int)AddressMapping.ScannerGammaMaxAddr, port, sender, output, board));
            foreach (KeyValuePair<AddressMapping, byte[]> item in expected)
            {
                // Each address is read back with exactly as many bytes as its expected encoding
                // has.
                Assert.Equal(item.Value, processor.GetSannerData(item.Value.Length, (int)item.Key, port, sender, output, board));
            }
        }

        private static string Setting(string key)
        {
            // Reads the appSettings of the configuration file that belongs to GammaConfig's
            // assembly, giving null when the key is missing.
            return ConfigurationManager.OpenExeConfiguration(typeof(GammaConfig).Assembly.Location).AppSettings.Settings[key]?.Value;
        }

        [Fact]
        public void RunSendsEveryTableToEachScreenPortAndItsRedundantSenderThenSavesTheSettings()
        {
            LCTServerMessageProxyAsyncDevice proxy = Proxy();
            string dumps = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LctLog");
            // The two dump files are deleted and gamma_max is set to 0 first, so the files found
            // and the 6656 saved afterwards can only come from this run.
            File.Delete(Path.Combine(dumps, "SendIntGammaTable.txt"));
            File.Delete(Path.Combine(dumps, "SendByteGammaTable.txt"));
            GammaConfig.SetSetting("gamma_max", "0");
            Dictionary<string, List<ScreenPortAddrInfo>> screen = new Dictionary<string, List<ScreenPortAddrInfo>>
            {
                { "COM3", new List<ScreenPortAddrInfo> { new ScreenPortAddrInfo { SenderIndex = 0, PortIndex = 0 }, new ScreenPortAddrInfo { SenderIndex = 0, PortIndex = 1 } } },
            };
            // The redundancy entry for COM3 adds sender 1, port 3 as a slave that must receive the
            // same tables.
            Dictionary<string, Dictionary<string, SenderRedundancyInfo>> redundancy = new Dictionary<string, Dictionary<string, SenderRedundancyInfo>>
            {
                { "COM3", new Dictionary<string, SenderRedundancyInfo> { { "0-1-", new SenderRedundancyInfo { SlaveSenderIndex = 1, SlavePortIndex = 3 } } } },
            };
            TBSGammaOperateProcessor processor = new TBSGammaOperateProcessor(screen, proxy, Parameter(), redundancy) { gray = Gray, distrubuted = DistrubutedModel.SPI };

            ResultData result = RunAndWait(processor);

            Assert.Equal(ReplyPackageResult.RequestSucceed, result.ReplyPackageResult);
            Dictionary<AddressMapping, byte[]> expected = Expected(DistrubutedModel.SPI);
            // Port 0 is checked at the broadcast board, port 1 at board 5 and the slave at the
            // broadcast board; sender 1's port 0, listed nowhere, must still read zeros.
            AssertCardHolds(processor, expected, "COM3", 0, 0, SystemAddress.SCANBOARD_BROADCAST_ADDRESS);
            AssertCardHolds(processor, expected, "COM3", 0, 1, 5);
            AssertCardHolds(processor, expected, "COM3", 1, 3, SystemAddress.SCANBOARD_BROADCAST_ADDRESS);
            Assert.Equal(new byte[2], processor.GetSannerData(2, (int)AddressMapping.ScannerGammaMaxAddr, "COM3", 1, 0, 0xFFFF));
            Assert.Equal("6656", Setting("gamma_max"));
            // lowgray_set is compared through ToString, so the culture's decimal separator matches
            // the way the value was saved.
            Assert.Equal(0.0625.ToString(), Setting("lowgray_set"));
            Assert.True(File.Exists(Path.Combine(dumps, "SendIntGammaTable.txt")));
            Assert.True(File.Exists(Path.Combine(dumps, "SendByteGammaTable.txt")));
        }

        /// <summary>
        /// -1 or 255 (65535 for the board) is broadcast; a broadcast sender makes the port and the
        /// board broadcast too, a broadcast port the board.
        /// </summary>
        [Fact]
        public void RunOnAScanBoardListSendsToEachBoardOnTheSelectedPortForcingBroadcasts()
        {
            // SelectedPortName sends every listed board to COM4, and APA102 selects the 24-bit
            // tables.
            TBSGammaOperateProcessor processor = new TBSGammaOperateProcessor(null, Proxy(), Parameter(), null, new List<ScanBoardPosition>
            {
                new ScanBoardPosition { SenderIndex = 0, PortIndex = 1, ScanBdIndex = 3 },
                new ScanBoardPosition { SenderIndex = -1, PortIndex = 0, ScanBdIndex = 0 },
                new ScanBoardPosition { SenderIndex = 1, PortIndex = 255, ScanBdIndex = 5 },
                new ScanBoardPosition { SenderIndex = 2, PortIndex = -1, ScanBdIndex = 5 },
                new ScanBoardPosition { SenderIndex = 3, PortIndex = 2, ScanBdIndex = -1 },
            }) { gray = Gray, distrubuted = DistrubutedModel.APA102, SelectedPortName = "COM4" };

            Assert.Equal(ReplyPackageResult.RequestSucceed, RunAndWait(processor).ReplyPackageResult);

            Dictionary<AddressMapping, byte[]> expected = Expected(DistrubutedModel.APA102);
            // Rows map as follows: (0,1,3) stays as it is; (-1,0,0) becomes 255, 255, 0xFFFF;
            // (1,255,5) and (2,-1,5) become port 255 and board 0xFFFF; (3,2,-1) becomes board
            // 0xFFFF.
            AssertCardHolds(processor, expected, "COM4", 0, 1, 3);
            AssertCardHolds(processor, expected, "COM4", 255, 255, 0xFFFF);
            AssertCardHolds(processor, expected, "COM4", 1, 255, 0xFFFF);
            AssertCardHolds(processor, expected, "COM4", 2, 255, 0xFFFF);
            AssertCardHolds(processor, expected, "COM4", 3, 2, 0xFFFF);
            // Board 4 beside board 3 on sender 0, port 1 must stay empty, so only the listed board
            // was written there.
            Assert.Equal(new byte[2], processor.GetSannerData(2, (int)AddressMapping.ScannerGammaMaxAddr, "COM4", 0, 1, 4));
        }

        /// <summary>
        /// A port the server refuses, and a mode with no addresses (every table would go to
        /// address 0), both end in one SimplyCommandSendFailed.
        /// </summary>
        [Theory]
        [InlineData("COM9", 0)]
        [InlineData("COM3", 2)]
        public void AFailedSendReportsSimplyCommandSendFailed(string port, int mode)
        {
            Dictionary<string, List<ScreenPortAddrInfo>> screen = new Dictionary<string, List<ScreenPortAddrInfo>>
            {
                { port, new List<ScreenPortAddrInfo> { new ScreenPortAddrInfo { SenderIndex = 0, PortIndex = 0 } } },
            };
            // The empty redundancy map means that only the screen's own port is written.
            TBSGammaOperateProcessor processor = new TBSGammaOperateProcessor(screen, Proxy(), Parameter(), new Dictionary<string, Dictionary<string, SenderRedundancyInfo>>())
            {
                gray = Gray, distrubuted = (DistrubutedModel)mode,
            };

            // Either way exactly one result arrives, SimplyCommandSendFailed, and address 0 on
            // COM3 must still read zero.
            Assert.Equal(ReplyPackageResult.SimplyCommandSendFailed, RunAndWait(processor).ReplyPackageResult);
            Assert.Equal(new byte[2], processor.GetSannerData(2, 0, "COM3", 0, 0, 0));
        }

        [Theory]
        [InlineData(new[] { 1 }, 4, 0, 18, new byte[] { 0x00, 0x40, 0x00, 0x00 })]
        [InlineData(new[] { 0x12345, 2 }, 2, 0, 0, new byte[] { 0x45, 0x23, 0x02, 0x00 })]
        [InlineData(new[] { 0x3FFFF }, 2, 1, 0, new byte[] { 0x03, 0x00 })]
        [InlineData(new[] { 0x2000 }, 4, 1, 14, new byte[] { 0x00, 0x80, 0xFF, 0xFF })]
        public void GammaTShiftsToTheTopBitThenWritesLittleEndian(int[] values, int len, int sign, int depth, byte[] expected)
        {
            // Sign 0 shifts each value left by 32 - depth (no shift for depth 0) and writes its
            // low len bytes: 1 << 14 = 0x4000 gives 00 40 00 00. Sign 1 writes the upper half
            // after that shift: 0x3FFFF >> 16 = 3 gives 03 00. 0x2000 << 18 = 0x80000000 is
            // negative, so it shifts to 0xFFFF8000, written as 00 80 FF FF.
            Assert.Equal(expected, new TBSGammaOperateProcessor(null, null, Parameter(), null).GammaT(values, len, sign, depth));
        }

        [Theory]
        [InlineData(2047, 11)]
        [InlineData(2048, 12)]
        [InlineData(6656, 13)]
        [InlineData(8192, 14)]
        [InlineData(16384, 15)]
        [InlineData(65536, 16)]
        [InlineData(65537, 12)]
        public void GetGrayScaleByGclkNumPerRefGivesTheDepthOfTheClockCount(int clocks, byte depth)
        {
            // Mostly one more than the highest set bit: 6656's top bit is bit 12, giving 13. 65536
            // gives 16, and anything above 65536 gives 12.
            Assert.Equal(depth, new TBSGammaOperateProcessor(null, null, Parameter(), null).GetGrayScaleByGclkNumPerRef(clocks));
        }

        /// <summary>
        /// The first card that answers decides: COM9 is refused, so COM3's register is read.
        /// </summary>
        [Theory]
        [InlineData(0x08, true, GammaSource.Type8Bit)]
        [InlineData(0x0A, true, GammaSource.Type10Bit)]
        [InlineData(0x1A, true, GammaSource.HDR10Bit)]
        [InlineData(0x0C, false, GammaSource.Type12Bit)]
        public void GetVideoSourceFormatDecodesTheFirstAnsweringCard(byte register, bool known, GammaSource type)
        {
            Dictionary<string, List<ScreenPortAddrInfo>> screen = new Dictionary<string, List<ScreenPortAddrInfo>>
            {
                { "COM9", new List<ScreenPortAddrInfo> { new ScreenPortAddrInfo() } },
                { "COM3", new List<ScreenPortAddrInfo> { new ScreenPortAddrInfo { SenderIndex = 2, PortIndex = 1 } } },
            };
            TBSGammaOperateProcessor processor = new TBSGammaOperateProcessor(screen, Proxy(), Parameter(), null);
            // The register value is first written to the card listed for COM3, at sender 2, port
            // 1, board 0.
            Assert.True(processor.CommonSendCommand((int)AddressMapping.ScannerVideoSourceFormatAddr, "", new[] { register }, "COM3", 2, 1, 0));

            // 0x08, 0x0A and 0x1A map to the 8-bit, 10-bit and HDR 10-bit types and return true;
            // 0x0C returns false and leaves gammaType at Type12Bit.
            Assert.Equal(known, processor.GetVideoSourceFormat());
            Assert.Equal(type, processor.gammaType);
        }

        [Fact]
        public void GetVideoSourceFormatWithoutAnAnswerIsFalse()
        {
            Dictionary<string, List<ScreenPortAddrInfo>> screen = new Dictionary<string, List<ScreenPortAddrInfo>>
            {
                { "COM9", new List<ScreenPortAddrInfo> { new ScreenPortAddrInfo() } },
            };
            // Proxy's return value is dropped; only its connecting and its registering of the
            // shared server proxy take effect, while the processor itself is given null.
            Proxy();
            // With only the refused COM9 listed, no card answers, so the result is false.
            Assert.False(new TBSGammaOperateProcessor(screen, null, Parameter(), null).GetVideoSourceFormat());
        }
    }
}
