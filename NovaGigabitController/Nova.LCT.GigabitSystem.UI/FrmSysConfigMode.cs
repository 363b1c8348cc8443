using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Xml.Linq;
using BRARARIO.MarsProxy.Mode;
using Nova.LCT.GigabitSystem.Common;
using Nova.LCT.Message.Client;
using Nova.LCT.Ncp.Manager;

namespace Nova.LCT.GigabitSystem.UI
{
    /// <summary>
    /// 系统配置: picks a port, reads its sender, screen and receiving-card configuration from the hardware and
    /// calls the main window back with the result it was closed with (OK: apply to all ports,
    /// Retry: open the screen configuration, Cancel).
    /// </summary>
    public class FrmSysConfigMode : Form
    {
        /// <summary>
        /// Where a sender keeps its screen configuration: up to SCREEN_CONFIG_LENGTH bytes of UTF-8
        /// XML, ended by a zero byte: &lt;Screens&gt;&lt;Screen Type Width Height&gt;&lt;Port Sender Port/&gt;...
        /// </summary>
        public const uint SCREEN_CONFIG_ADDRESS = 0x03000000;
        public const int SCREEN_CONFIG_LENGTH = 4096;

        /// <summary>
        /// Where the receiving card keeps its ScanBoardProperty: up to SCAN_BOARD_CONFIG_LENGTH bytes
        /// of the UTF-8 XML that XmlSerializer writes for it, ended by a zero byte.
        /// </summary>
        public const uint SCAN_BOARD_CONFIG_ADDRESS = 0x03001000;
        public const int SCAN_BOARD_CONFIG_LENGTH = 4096;

        private readonly ILCTFunctionForm _owner;
        private readonly ComboBox _portBox = new ComboBox();

        public FrmSysConfigMode(ILCTServerBaseProxy proxy, ILCTFunctionForm owner)
        {
            ServerProxy = proxy;
            _owner = owner;
            this.Text = "系统配置";
            this.Size = new System.Drawing.Size(360, 140);
            this.StartPosition = FormStartPosition.CenterParent;
            _portBox.DropDownStyle = ComboBoxStyle.DropDownList;
            _portBox.SetBounds(10, 10, 320, 24);
            _portBox.Items.AddRange(new List<string>(proxy.EquipmentTable.Keys).ToArray());
            if (_portBox.Items.Count > 0)
            {
                _portBox.SelectedIndex = 0;
            }
            Button screenButton = new Button { Name = "button_ScreenConfig", Text = "显示屏配置", DialogResult = DialogResult.Retry };
            Button allButton = new Button { Name = "button_All", Text = "应用到全部", DialogResult = DialogResult.OK };
            Button cancelButton = new Button { Name = "button_Cancel", Text = "取消", DialogResult = DialogResult.Cancel };
            screenButton.SetBounds(10, 50, 100, 28);
            allButton.SetBounds(120, 50, 100, 28);
            cancelButton.SetBounds(230, 50, 100, 28);
            this.Controls.AddRange(new Control[] { _portBox, screenButton, allButton, cancelButton });
            this.CancelButton = cancelButton;
            this.FormClosing += FrmSysConfigMode_FormClosing;
        }

        #region 读取结果
        public ILCTServerBaseProxy ServerProxy { get; private set; }
        public string SelectedPortName { get; private set; }
        public ProcessState SendSysCfgRes { get; private set; }
        public NSCardType HWCardType { get; private set; }
        public SenderProperty SenderProp { get; private set; }
        public ScanBoardProperty ScanBoardProp { get; private set; }
        public List<ScanBoardPosition> ScanBoardInfo { get; private set; }
        public List<LEDDisplayInfo> LEDDisplayInfo { get; private set; }
        public List<SenderRedundancyInfo> SenderReduInfoList { get; private set; }
        public List<SenderModulationInfo> SenderModulationInfoList { get; private set; }
        public bool IsAllCommInfoChanged { get; private set; }
        public Dictionary<string, List<LEDDisplayInfo>> AllCommPortLedDisplayDic { get; private set; }
        public Dictionary<string, Dictionary<string, SenderRedundancyInfo>> SenderReduInfoDic { get; private set; }
        #endregion

        /// <summary>
        /// Reads the chosen port's configuration, then hands the result to the main window.
        /// </summary>
        private void FrmSysConfigMode_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (this.DialogResult != DialogResult.Cancel)
            {
                SendSysCfgRes = ReadPortConfig(_portBox.SelectedItem as string) ? ProcessState.OK : ProcessState.Failed;
            }
            _owner.ReadRxCfgxAndInitFrm(this, this.DialogResult);
        }

        /// <summary>
        /// Reads the port's sender type and its screens from the hardware; false when the port does not answer.
        /// </summary>
        private bool ReadPortConfig(string portName)
        {
            if (string.IsNullOrEmpty(portName) || !ServerProxy.EquipmentTable.ContainsKey(portName))
            {
                return false;
            }
            EquipmentInfo equipment = ServerProxy.EquipmentTable[portName];
            SelectedPortName = portName;
            HWCardType = CustomTransform.ModelIdToNSCarType(equipment.ModuleID);
            SenderProp = new SenderProperty { ModalID = equipment.ModuleID };
            SenderReduInfoList = new List<SenderRedundancyInfo>();
            SenderModulationInfoList = new List<SenderModulationInfo>();
            SenderReduInfoDic = new Dictionary<string, Dictionary<string, SenderRedundancyInfo>>();
            ScanBoardInfo = new List<ScanBoardPosition>();

            DataFromScannerForNcp reader = new DataFromScannerForNcp(ServerProxy, portName);
            byte[] data = reader.ReadData(SCREEN_CONFIG_ADDRESS, SCREEN_CONFIG_LENGTH);
            if (data == null)
            {
                return false;
            }
            LEDDisplayInfo = ParseScreens(Encoding.UTF8.GetString(data).Split('\0')[0]);
            // Nothing stored or unreadable leaves it null, so the main window keeps the card it had.
            byte[] card = reader.ReadData(SCAN_BOARD_CONFIG_ADDRESS, SCAN_BOARD_CONFIG_LENGTH);
            ScanBoardProp = card == null ? null : CommonMethed.DeserializeXml<ScanBoardProperty>(Encoding.UTF8.GetString(card).Split('\0')[0]);
            AllCommPortLedDisplayDic = new Dictionary<string, List<LEDDisplayInfo>> { { portName, LEDDisplayInfo } };
            IsAllCommInfoChanged = true;
            return true;
        }

        /// <summary>
        /// The screens of a screen-configuration text; none for an empty or unreadable one.
        /// </summary>
        private static List<LEDDisplayInfo> ParseScreens(string xml)
        {
            List<LEDDisplayInfo> screens = new List<LEDDisplayInfo>();
            if (string.IsNullOrWhiteSpace(xml))
            {
                return screens;
            }
            try
            {
                foreach (XElement screen in XDocument.Parse(xml).Root.Elements("Screen"))
                {
                    List<ScreenPortAddrInfo> ports = new List<ScreenPortAddrInfo>();
                    foreach (XElement port in screen.Elements("Port"))
                    {
                        ports.Add(new ScreenPortAddrInfo { SenderIndex = (byte)(int)port.Attribute("Sender"), PortIndex = (byte)(int)port.Attribute("Port") });
                    }
                    screens.Add(new LEDDisplayInfo((LEDDisplyType)Enum.Parse(typeof(LEDDisplyType), (string)screen.Attribute("Type")),
                        new System.Drawing.Size((int)screen.Attribute("Width"), (int)screen.Attribute("Height")), ports));
                }
            }
            catch (Exception ex)
            {
                Nova.LCT.GigabitSystem.Log.SystemLogCtrl.Error("FrmSysConfigMode>>" + ex.Message);
                screens.Clear();
            }
            return screens;
        }
    }
}
