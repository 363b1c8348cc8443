using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Threading;
using Nova.Equipment.Protocol;
using Nova.LCT.GigabitSystem.Common;
using Nova.LCT.Message.Client;
using Nova.Message.Common;

namespace ImagequalityEngine
{
    /// <summary>
    /// ImagequalityEdit: the opener's data, the controls' handlers and the helpers of the jobs.
    /// </summary>
    public partial class ImagequalityEdit
    {
        #region 字段

        private ILCTServerBaseProxy _serverProxy;
        private string _selectedPortName;
        /// <summary>
        /// The screens on the selected port.
        /// </summary>
        private List<LEDDisplayInfo> LEDDisplayInfoList;
        private int _curSelectScreenIndex = -1;
        /// <summary>
        /// The selected screen's scan-board settings as the opener had them.
        /// </summary>
        private ScanBoardGammaBackUpInfo _lastInfoList;
        /// <summary>
        /// Set when the last port's blue-brightness reply has come.
        /// </summary>
        private AutoResetEvent auBright = new AutoResetEvent(false);
        private Color _LastGrayColor = Color.Empty;
        private bool _isopen22bit;

        #endregion

        /// <summary>
        /// The ICN2053/ICN2050 IP core's calibration table: 256 entries for the refresh rate;
        /// negative when it fails.
        /// </summary>
        [DllImport("CalibrationGamma.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe int CalibrationGamma(int* output, int refreshRate);

        /// <summary>
        /// The dialog on the screens of the port selectedPortName; scanBdProp is the selected
        /// screen's scan-board settings (its gamma is restored, its table set to gamma 1).
        /// </summary>
        public ImagequalityEdit(ILCTServerBaseProxy serverProxy, string selectedPortName, List<LEDDisplayInfo> ledDisplayInfoList, ScanBoardProperty scanBdProp)
        {
            InitializeComponent();
            _serverProxy = serverProxy;
            _selectedPortName = selectedPortName;
            LEDDisplayInfoList = ledDisplayInfoList;
            _lastInfoList = new ScanBoardGammaBackUpInfo { ScanBdProp = scanBdProp };
            _isopen22bit = scanBdProp.Enable22BitModel;
            comboGrayColor.SelectedIndex = 0;
            for (int i = 0; ledDisplayInfoList != null && i < ledDisplayInfoList.Count; i++)
            {
                comboScreen.Items.Add(GetLanguageInfo("Screen", "显示屏") + (i + 1));
            }
            if (comboScreen.Items.Count > 0)
            {
                comboScreen.SelectedIndex = 0;
            }
        }

        #region 控件事件

        private void comboScreen_SelectedIndexChanged(object sender, EventArgs e)
        {
            _curSelectScreenIndex = comboScreen.SelectedIndex;
        }

        private void btnRecoveryGamma_Click(object sender, EventArgs e)
        {
            recoveryGamma();
        }

        /// <summary>
        /// Gamma 1 for the card's chip: the IP-core path for ICN2053/ICN2050, else the LS99xx or
        /// ICND2055 family's path; other chips fail.
        /// </summary>
        private void btnGammaTo1_Click(object sender, EventArgs e)
        {
            ScanBoardProperty scanBdProp = _lastInfoList.ScanBdProp;
            ChipType chip = scanBdProp.StandardLedModuleProp.DriverChipType;
            bool done = chip == ChipType.Chip_ICN2053 || chip == ChipType.Chip_ICN2050
                ? Change2053IPCoreGammaTo1(ref scanBdProp)
                : Change9929GammaTo1(ref scanBdProp, 10, string.Empty) || Change2055GammaTo1(ref scanBdProp, 10, string.Empty);
            UpdateRecv(done ? GetLanguageInfo("GammaTo1Success", "Gamma改为1成功") : GetLanguageInfo("GammaTo1Fail", "Gamma改为1失败"));
        }

        private void btnGetGrayCoefficientEN_Click(object sender, EventArgs e)
        {
            GetGrayCoefficientEN();
        }

        private void btnSetGrayCoefficientEN_Click(object sender, EventArgs e)
        {
            UpdateResult(SetGrayCoefficientEN((byte)(chkGrayCoefficientEN.Checked ? 1 : 0)));
        }

        private void btnSetSelfTestMode_Click(object sender, EventArgs e)
        {
            UpdateResult(SetSelfTestMode((TestMode)numTestMode.Value));
        }

        private void btnSetScannerRGBColor_Click(object sender, EventArgs e)
        {
            UpdateResult(SetScannerRGBColor(new byte[] { (byte)numColorR.Value, (byte)numColorG.Value, (byte)numColorB.Value }));
        }

        private void btnSetBrightness_Click(object sender, EventArgs e)
        {
            SetBrightness(new ScanBoardGammaBackUpInfo
            {
                Brightness = (byte)numBrightness.Value,
                RBrightness = (byte)numRBrightness.Value,
                GBrightness = (byte)numGBrightness.Value,
                BBrightness = (byte)numBBrightness.Value,
            });
        }

        private void btnSetHWCorrection_Click(object sender, EventArgs e)
        {
            SetHWCorrectionSwitchState(chkHWCorrection.Checked);
        }

        /// <summary>
        /// The gray-level picture in the chosen colour; white takes values up to 24 bits.
        /// </summary>
        private void btnGrayScale_Click(object sender, EventArgs e)
        {
            Color color = Color.FromName((string)comboGrayColor.SelectedItem);
            int val = (int)numGrayValue.Value;
            UpdateResult(color == Color.White ? WhiteGrayScaleCreateImage(val) : GrayScaleCreateImage(color, (ushort)val));
        }

        #endregion

        #region 辅助方法

        /// <summary>
        /// The dialog has no language file: the text given with each key is shown.
        /// </summary>
        private string GetLanguageInfo(string key, string defaultText)
        {
            return defaultText;
        }

        /// <summary>
        /// Adds a line to the dialog's message box, from any thread.
        /// </summary>
        private void UpdateRecv(string text)
        {
            RunOnUi(() => txtRecv.AppendText(text + Environment.NewLine));
        }

        private void UpdateResult(bool success)
        {
            UpdateRecv(success ? GetLanguageInfo("SetSuccess", "设置成功") : GetLanguageInfo("SetFail", "设置失败"));
        }

        private void RunOnUi(Action action)
        {
            if (InvokeRequired)
            {
                BeginInvoke(action);
            }
            else
            {
                action();
            }
        }

        /// <summary>
        /// The replies the jobs leave to the dialog: the fine-gray enable byte read, the last
        /// port's blue brightness (releasing SetBrightness) and the correction switch.
        /// </summary>
        private void CompleteRequestDealing(object sender, CompletePackageRequestEventArgs e)
        {
            bool success = e.Request.PackResult == PackageResults.Success && e.Request.CommResult == Nova.IO.Port.CommResults.Ok && e.Request.AckCode == 0;
            switch (e.Request.Tag)
            {
                case "GetGrayCoefficientEN":
                    if (!success)
                    {
                        UpdateRecv(GetLanguageInfo("GetGrayCoefficientENFail", "读取精细灰度使能失败"));
                        break;
                    }
                    byte value = ((PackageRequestReadData)e.Request).ReplyData[0];
                    RunOnUi(() => chkGrayCoefficientEN.Checked = value != 0);
                    UpdateRecv(GetLanguageInfo("GrayCoefficientEN", "精细灰度使能：") + value);
                    break;
                case "SetBrightnessBlue":
                    UpdateResult(success);
                    auBright.Set();
                    break;
                case "SetCorrectionOn":
                    UpdateResult(success);
                    break;
            }
        }

        /// <summary>
        /// The 16-bit gray level (low byte first) of one channel (0 red, 1 green, 2 blue) of the
        /// gray-level test picture.
        /// </summary>
        private bool SetGrayScaleState(int channel, byte[] value, bool waitReply)
        {
            return WriteToScreen((uint)AddressMapping.ScannerTestGrayAddr + (uint)(2 * channel), value, waitReply);
        }

        /// <summary>
        /// Bits 16 to 23 of one channel's gray level of the test picture.
        /// </summary>
        private bool Set22bitGrayScaleState(int channel, byte[] value)
        {
            return WriteToScreen((uint)AddressMapping.ScannerTestGray22bitAddr + (uint)channel, value, true);
        }

        /// <summary>
        /// Writes data at address to every scan board on each port of the selected screen. False
        /// at the first port that refuses it or, with waitReply, fails or gives no reply in 2 s.
        /// </summary>
        private bool WriteToScreen(uint address, byte[] data, bool waitReply)
        {
            List<ScreenPortAddrInfo> portList;
            LEDDisplayInfoList[_curSelectScreenIndex].GetScreenPortAddrInfo(out portList);
            if (portList.Count < 1)
            {
                UpdateRecv(GetLanguageInfo("ScreenListisNull", "屏体列表为空"));
                return false;
            }
            AutoResetEvent replied = new AutoResetEvent(false);
            bool success = false;
            foreach (ScreenPortAddrInfo port in portList)
            {
                PackageRequestWriteData request = new PackageRequestWriteData(_selectedPortName, 0xFE, port.SenderIndex, 1, port.PortIndex,
                    SystemAddress.SCANBOARD_BROADCAST_ADDRESS, (ushort)(address >> 16), (ushort)address, 0,
                    Nova.LCT.GigabitSystem.Common.CommandTimeOut.SENDER_SIMPLYCOMMAND_TIMEOUT, string.Empty, false, data, data.Length, null,
                    (sender, e) =>
                    {
                        success = e.Request.PackResult == PackageResults.Success && e.Request.CommResult == Nova.IO.Port.CommResults.Ok && e.Request.AckCode == 0;
                        replied.Set();
                    });
                if (!_serverProxy.SendRequestWriteData(request))
                {
                    return false;
                }
                if (waitReply && (!replied.WaitOne(2000, false) || !success))
                {
                    return false;
                }
            }
            return true;
        }

        #endregion
    }
}
