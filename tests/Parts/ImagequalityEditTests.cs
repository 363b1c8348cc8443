/*
 * Drives the image-quality dialog through its buttons and inputs against a local controller
 * reached by the message proxy. It then reads the cards' registers back on ports 0 and 1 to see
 * what each job wrote. The constructor connects the proxy, each test opens the form with the ports
 * it needs and clicks, and WaitFor polls where a job finishes after the click returns. The first
 * region checks the values each job writes. The second checks rules: other colours are cleared
 * only on a colour change, a failed clear is retried, a later port can fail, and it also covers
 * the 22-bit gray bytes, an empty port list and gamma byte order.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using ImagequalityEngine;
using Nova.Equipment.Protocol;
using Nova.LCT.GigabitSystem.Common;
using Nova.LCT.Message.UI.Client;
using Nova.Message.Common;
using Xunit;

namespace Embedded.Tests.Parts
{
    /// <summary>
    /// The image-quality dialog on one screen driven by two output ports (0 and 1) of sender 0 on
    /// COM3 of the controller stand-in, used through its controls; what the jobs wrote is read
    /// back from the cards' memory.
    /// </summary>
    [Collection("TempGammaFile")]
    public sealed class ImagequalityEditTests : IDisposable
    {
        /// <summary>
        /// There is one proxy per test. Rule tests terminate it to make requests fail and then
        /// reconnect it with the same Initalize and ConnectController pair.
        /// </summary>
        private readonly LCTServerMessageProxyAsyncDevice _proxy = new LCTServerMessageProxyAsyncDevice();
        /// <summary>
        /// The scan-board properties given to the dialog. Gamma tests set chip and timing values
        /// here before Open and read the generated tables back from it.
        /// </summary>
        private readonly ScanBoardProperty _card = new ScanBoardProperty();
        /// <summary>
        /// Stays null until Open runs, which is why Dispose uses the null-conditional call.
        /// </summary>
        private ImagequalityEdit _form;

        public ImagequalityEditTests()
        {
            _proxy.Initalize();
            _proxy.ConnectController();
        }

        public void Dispose()
        {
            _form?.Dispose();
        }

        /// <summary>
        /// Builds one 256 by 128 standard screen whose ports all belong to sender 0. With no
        /// arguments the screen has an empty port list.
        /// </summary>
        private void Open(params byte[] ports)
        {
            List<ScreenPortAddrInfo> portList = new List<ScreenPortAddrInfo>();
            foreach (byte port in ports)
            {
                portList.Add(new ScreenPortAddrInfo { SenderIndex = 0, PortIndex = port });
            }
            LEDDisplayInfo screen = new LEDDisplayInfo(LEDDisplyType.StandardType, new Size(256, 128), portList);
            _form = new ImagequalityEdit(_proxy, "COM3", new List<LEDDisplayInfo> { screen }, _card);
            // The form is shown before any click, because PerformClick has no effect on a button
            // that cannot be selected.
            _form.Show();
        }

        private T Get<T>(string name) where T : Control
        {
            // Searches nested controls too. An unknown name makes the empty result throw
            // IndexOutOfRangeException.
            return (T)_form.Controls.Find(name, true)[0];
        }

        private void Click(string name)
        {
            Get<Button>(name).PerformClick();
        }

        private string Messages
        {
            // This is the dialog's log box, where each job appends its success or failure lines.
            get { return Get<TextBox>("txtRecv").Text; }
        }

        /// <summary>
        /// Runs the UI's messages until the condition holds; false after 5 s.
        /// </summary>
        internal static bool WaitFor(Func<bool> condition)
        {
            // DoEvents lets callbacks queued to the UI thread run while the test thread waits. At
            // 20 ms per round, the condition is checked roughly 250 times before the 5000 ms
            // limit.
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.ElapsedMilliseconds > 5000)
                {
                    return false;
                }
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return true;
        }

        /// <summary>
        /// The bytes at a register of scan board 0 on an output port, through a read request.
        /// </summary>
        private byte[] Read(byte port, AddressMapping register, int length)
        {
            // The register value is a 32-bit address that the request takes as two 16-bit halves,
            // so 0x00123456 becomes 0x0012 and 0x3456.
            uint address = (uint)register;
            ManualResetEvent done = new ManualResetEvent(false);
            // The callback only signals the event. ReplyData is read after the wait, once the
            // reply has filled it.
            PackageRequestReadData request = new PackageRequestReadData("COM3", 0, port, 0, (ushort)(address >> 16), (ushort)address, length,
                null, (sender, e) => done.Set());
            Assert.True(_proxy.SendRequestReadData(request));
            // Fails the test if no reply arrives within 2 s.
            Assert.True(done.WaitOne(2000));
            return request.ReplyData;
        }

        private bool BothPortsHold(AddressMapping register, params byte[] expected)
        {
            // Because of the &&, port 1 is read only when port 0 already matches.
            return Read(0, register, expected.Length).SequenceEqual(expected) && Read(1, register, expected.Length).SequenceEqual(expected);
        }

        private void Write(byte port, AddressMapping register, params byte[] data)
        {
            uint address = (uint)register;
            ManualResetEvent done = new ManualResetEvent(false);
            // Writes straight to the card without the dialog, so a test can plant a value that the
            // dialog is expected to leave alone.
            Assert.True(_proxy.SendRequestWriteData(new PackageRequestWriteData("COM3", 0xFE, 0, 1, port, 0, (ushort)(address >> 16), (ushort)address, 0,
                TimeSpan.FromSeconds(1), "", false, data, data.Length, null, (sender, e) => done.Set())));
            Assert.True(done.WaitOne(2000));
        }

        private static int Entry(byte[] table, int index)
        {
            // Table entries are 16 bits, low byte first. Bytes 0x00 and 0x68 at an index read as
            // 0x6800, which is 26624.
            return table[2 * index] | (table[2 * index + 1] << 8);
        }

        #region 作业

        [Fact]
        public void RestoreGammaWritesTheSavedGammaToBothPorts()
        {
            // This is the saved gamma the restore button sends. WaitFor is used because the write
            // completes after the click returns.
            _card.GammaValue = 22;
            Open(0, 1);
            Click("btnRecoveryGamma");
            Assert.True(WaitFor(() => BothPortsHold(AddressMapping.ScannerGammaValueAddr, 22)));
        }

        [Theory]
        [InlineData(ChipType.Chip_LS9929, 65535)]
        [InlineData(ChipType.Chip_ICND2055, 26624)]
        [InlineData(ChipType.Chip_ICN2053, 2558)]
        public void GammaTo1FillsALinearTableAndTheTempGammaFile(ChipType chip, int peak)
        {
            // These card values feed the linear-table computation. The expected peak for each chip
            // is the top entry, at index 255.
            _card.StandardLedModuleProp.DriverChipType = chip;
            _card.GrayDepth = 14;
            _card.MaxGammaValue = 6656;
            _card.GCLKRate = 12.5f;
            _card.SubFields = 64;
            Open(0, 1);
            Click("btnGammaTo1");

            Assert.Contains("Gamma改为1成功", Messages);
            Assert.Equal(0, Entry(_card.RedGammaTable, 0));
            Assert.Equal(peak, Entry(_card.RedGammaTable, 255));
            // The middle entry must lie on the straight line within about one step of peak/255.
            // For a peak of 65535 that is 32896 ± 258, and for 2558 it is 1284 ± 11.
            Assert.InRange(Entry(_card.RedGammaTable, 128), peak * 128 / 255 - peak / 255 - 1, peak * 128 / 255 + peak / 255 + 1);
            // The red table is also written byte for byte to the temporary gamma file. The
            // TempGammaFile collection keeps these tests from running in parallel with other
            // classes in that collection.
            Assert.Equal(_card.RedGammaTable, File.ReadAllBytes(ConstValue.TEMP_GAMMA_FILE));
        }

        [Fact]
        public void FineGraySwitchIsSetOnBothPortsAndReadBack()
        {
            Open(0, 1);
            CheckBox enable = Get<CheckBox>("chkGrayCoefficientEN");
            // The set button sends the checkbox state to both ports. Clearing the box and then
            // reading back must tick it again from the card's stored 1.
            enable.Checked = true;
            Click("btnSetGrayCoefficientEN");
            Assert.True(BothPortsHold(AddressMapping.ScannerGrayCoefficientENAddr, 1));

            enable.Checked = false;
            Click("btnGetGrayCoefficientEN");
            Assert.True(WaitFor(() => enable.Checked));
            Assert.Contains("精细灰度使能：1", Messages);
        }

        [Fact]
        public void SelfTestModeAndColourReachBothPorts()
        {
            Open(0, 1);
            Get<NumericUpDown>("numTestMode").Value = 3;
            Click("btnSetSelfTestMode");
            Get<NumericUpDown>("numColorR").Value = 10;
            Get<NumericUpDown>("numColorG").Value = 20;
            Get<NumericUpDown>("numColorB").Value = 30;
            Click("btnSetScannerRGBColor");

            Assert.True(BothPortsHold(AddressMapping.ScannerSelfTestModeAddr, 3));
            // The colour occupies three consecutive bytes in R, G, B order.
            Assert.True(BothPortsHold(AddressMapping.ScannerSelfTestRGBAddr, 10, 20, 30));
        }

        [Fact]
        public void BrightnessWaitsForTheLastPortAndReachesBothPorts()
        {
            Open(0, 1);
            Get<NumericUpDown>("numBrightness").Value = 200;
            Get<NumericUpDown>("numRBrightness").Value = 100;
            Get<NumericUpDown>("numGBrightness").Value = 150;
            Get<NumericUpDown>("numBBrightness").Value = 50;
            // The global and per-channel brightnesses go to four separate registers. The log text
            // is awaited because it appears after the replies come in.
            Click("btnSetBrightness");

            Assert.True(BothPortsHold(AddressMapping.ScannerGlobalBrightnessAddr, 200));
            Assert.True(BothPortsHold(AddressMapping.ScannerRedBrightnessAddr, 100));
            Assert.True(BothPortsHold(AddressMapping.ScannerGreenBrightnessAddr, 150));
            Assert.True(BothPortsHold(AddressMapping.ScannerBlueBrightnessAddr, 50));
            Assert.True(WaitFor(() => Messages.Contains("设置亮度：200") && Messages.Contains("设置成功")));
        }

        [Fact]
        public void HardwareCorrectionSwitchReachesBothPorts()
        {
            Open(0, 1);
            Get<CheckBox>("chkHWCorrection").Checked = true;
            Click("btnSetHWCorrection");
            // The correction register holds the switch byte followed by the correction type, here
            // the _74HC595 value.
            Assert.True(WaitFor(() => BothPortsHold(AddressMapping.ScannerCorrectionOnAddr, 1, (byte)CorrectType._74HC595)));
        }

        [Fact]
        public void GrayPicturesSetOneColourOrWhiteOnBothPorts()
        {
            Open(0, 1);
            Get<ComboBox>("comboGrayColor").SelectedItem = "Green";
            Get<NumericUpDown>("numGrayValue").Value = 1000;
            Click("btnGrayScale");
            // The gray register holds three 16-bit values, low byte first, for red, green and
            // blue. Green 1000 (0x03E8) lands in bytes 2 and 3, and the other two channels are
            // zeroed.
            Assert.True(BothPortsHold(AddressMapping.ScannerTestGrayAddr, 0, 0, 0xE8, 0x03, 0, 0));

            Get<ComboBox>("comboGrayColor").SelectedItem = "White";
            Get<NumericUpDown>("numGrayValue").Value = 300;
            Click("btnGrayScale");
            // White writes the same value to all three channels: 300 is 0x012C.
            Assert.True(BothPortsHold(AddressMapping.ScannerTestGrayAddr, 0x2C, 0x01, 0x2C, 0x01, 0x2C, 0x01));
        }

        #endregion

        #region 规则

        [Fact]
        public void GrayPictureClearsOtherColoursOnlyOnAChangeAndRetriesAFailedClear()
        {
            Open(0, 1);
            ComboBox color = Get<ComboBox>("comboGrayColor");
            NumericUpDown value = Get<NumericUpDown>("numGrayValue");
            color.SelectedItem = "Red";
            value.Value = 1000;
            Click("btnGrayScale");

            // The clears fail while the port is away, so the last colour stays red.
            _proxy.Terminate();
            // Green differs from the last colour that succeeded, so the other colours are cleared
            // first. With no connection this fails and is logged.
            color.SelectedItem = "Green";
            value.Value = 500;
            Click("btnGrayScale");
            Assert.Contains("设置失败", Messages);
            _proxy.Initalize();
            _proxy.ConnectController();
            // After reconnecting, the card still holds red 1000 (0x03E8), so nothing was written
            // during the failed attempt.
            Assert.True(BothPortsHold(AddressMapping.ScannerTestGrayAddr, 0xE8, 0x03, 0, 0, 0, 0));

            // Green is still selected but the recorded colour is still red, so the clear is
            // repeated: red's bytes become zero and green gets 500 (0x01F4).
            Click("btnGrayScale");
            Assert.True(BothPortsHold(AddressMapping.ScannerTestGrayAddr, 0, 0, 0xF4, 0x01, 0, 0));

            // The same colour again writes only its own channel.
            Write(0, AddressMapping.ScannerTestGrayAddr, 7);
            // Byte 0 was planted as 7 and survives. Repeating green therefore writes only green's
            // 600 (0x0258).
            value.Value = 600;
            Click("btnGrayScale");
            Assert.Equal(new byte[] { 7, 0, 0x58, 0x02, 0, 0 }, Read(0, AddressMapping.ScannerTestGrayAddr, 6));

            // A failed channel write is reported.
            _proxy.Terminate();
            Click("btnGrayScale");
            // EndsWith makes sure the failure is the last line logged.
            Assert.EndsWith("设置失败" + Environment.NewLine, Messages);
        }

        [Theory]
        [InlineData("btnSetGrayCoefficientEN")]
        [InlineData("btnSetSelfTestMode")]
        [InlineData("btnSetScannerRGBColor")]
        public void ALaterPortWithoutAReplyFailsTheSetting(string button)
        {
            Open(0, 1);
            // Port 0's request is taken; the controller is gone before port 1's.
            _proxy.BroadcastBeginRequestEvent += (sender, e) => _proxy.Terminate();
            // Each of these buttons must report failure when any port goes without a reply, not
            // only the first port.
            Click(button);
            Assert.EndsWith("设置失败" + Environment.NewLine, Messages);
        }

        [Fact]
        public void WhiteGrayPictureSendsTheThirdByteOnlyAbove65535()
        {
            Open(0, 1);
            Get<ComboBox>("comboGrayColor").SelectedItem = "White";
            NumericUpDown value = Get<NumericUpDown>("numGrayValue");
            value.Value = 65535;
            Click("btnGrayScale");
            // 65535 fits in 16 bits, so the 22-bit register's three bytes stay 0.
            Assert.True(BothPortsHold(AddressMapping.ScannerTestGrayAddr, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF));
            Assert.True(BothPortsHold(AddressMapping.ScannerTestGray22bitAddr, 0, 0, 0));

            // 0x12345 keeps its low 16 bits, 0x2345, in the gray register. The bit above them, 1,
            // goes into each colour's byte of the 22-bit register.
            value.Value = 0x12345;
            Click("btnGrayScale");
            Assert.True(BothPortsHold(AddressMapping.ScannerTestGrayAddr, 0x45, 0x23, 0x45, 0x23, 0x45, 0x23));
            Assert.True(BothPortsHold(AddressMapping.ScannerTestGray22bitAddr, 1, 1, 1));
        }

        [Fact]
        public void AScreenWithoutPortsIsReported()
        {
            // No ports are given, so the screen's port list is empty and the brightness job must
            // log that instead of setting anything.
            Open();
            Click("btnSetBrightness");
            Assert.Contains("屏体列表为空", Messages);
        }

        [Fact]
        public void GammaTable2053IsLowByteFirstAndDropsBitsAbove15()
        {
            Open(0, 1);
            // Each entry becomes two bytes, low byte first. 0x12345 keeps only 0x2345, dropping
            // every bit from 16 up.
            Assert.Equal(new byte[] { 0x02, 0x01, 0x45, 0x23 }, _form.GetGammaTableValue2053(new[] { 0x0102, 0x12345 }));
        }

        [Theory]
        [InlineData(ChipType.MBI5036, 12.5f)]
        [InlineData(ChipType.Chip_ICN2053, 0.01f)]
        public void GammaTo1FailsForAChipWithoutASpecialPathOrARateTheCoreCannotServe(ChipType chip, float gclkRate)
        {
            // MBI5036 has no linear-table path, and ICN2053 at a GCLK rate of 0.01 is refused.
            // Both log a failure and leave the 512-byte red table (256 entries of 2 bytes) all
            // zero.
            _card.StandardLedModuleProp.DriverChipType = chip;
            _card.GCLKRate = gclkRate;
            _card.SubFields = 64;
            Open(0, 1);
            Click("btnGammaTo1");
            Assert.Contains("Gamma改为1失败", Messages);
            Assert.Equal(new byte[512], _card.RedGammaTable);
        }

        #endregion
    }
}
