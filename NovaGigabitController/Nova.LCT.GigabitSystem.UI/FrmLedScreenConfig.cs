/*
 * Window that lists one port's screens with a status line for its receiving cards and a
 * quick-configuration button. Setting LEDDisplayInfo rebuilds the table, one numbered row per
 * screen with its type, width and height. Setting ScanBdShow rewrites the status line using
 * SelectedPortName, so the port name should be set first. The other properties only carry values
 * from the caller; within this class only SelectedPortName is read.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BRARARIO.MarsProxy.Mode;
using Nova.LCT.GigabitSystem.Common;
using Nova.LCT.Ncp.Manager;

namespace Nova.LCT.GigabitSystem.UI
{
    /// <summary>
    /// 显示屏配置: the screens of one port and the state of its receiving cards.
    /// </summary>
    public class FrmLedScreenConfig : Form
    {
        private readonly ListView _screenList = new ListView();
        private readonly Label _stateLabel = new Label();
        private readonly Button _quickConfigButton = new Button();
        private List<LEDDisplayInfo> _ledDisplayInfo = new List<LEDDisplayInfo>();
        /// <summary>
        /// Holds the enum's default value until ScanBdShow is set; the label stays empty until
        /// then.
        /// </summary>
        private NcpFileModel.ScanBdShowType _scanBdShow;

        public FrmLedScreenConfig()
        {
            this.Text = "显示屏配置";
            this.Size = new Size(480, 320);
            _screenList.View = View.Details;
            _screenList.Columns.Add("屏", 60);
            _screenList.Columns.Add("类型", 120);
            _screenList.Columns.Add("宽", 80);
            _screenList.Columns.Add("高", 80);
            _screenList.Dock = DockStyle.Fill;
            _stateLabel.Dock = DockStyle.Bottom;
            _quickConfigButton.Text = "快速配置";
            _quickConfigButton.Dock = DockStyle.Top;
            // The Fill list is added first, so it is docked last and takes only the space the top
            // button and bottom label leave.
            this.Controls.AddRange(new Control[] { _screenList, _stateLabel, _quickConfigButton });
        }

        public string SelectedPortName { get; set; }
        public bool IsSentReduInfo { get; set; }
        public bool IsSendScreenInfo { get; set; }
        public SenderProperty SenderProp { get; set; }
        public List<ScanBoardPosition> ScanBoardInfo { get; set; }
        public Dictionary<string, Dictionary<string, SenderRedundancyInfo>> CurSenderRedundancyDic { get; set; }
        public List<SenderModulationInfo> SenderModulationInfoList { get; set; }
        public NSCardType HWCardType { get; set; }
        public List<SenderRedundancyInfo> SenderReduInfoList { get; set; }
        public ScanBoardProperty ScanBoardProp { get; set; }
        public string ModuleCabinetDB { get; set; }
        public GraphicsDVIPortInfo GraphicsDVIInfo { get; set; }
        public UserLoginType CurUserLoginType { get; set; }
        public bool SaveDataToHW { get; set; }
        public bool IsDemoMode { get; set; }
        public bool IsTestMode { get; set; }
        public bool isTheAsynchronous { get; set; }
        public bool isRefreshForm { get; set; }

        /// <summary>
        /// The port's screens, shown one a row.
        /// </summary>
        public List<LEDDisplayInfo> LEDDisplayInfo
        {
            get { return _ledDisplayInfo; }
            set
            {
                // Null is stored as an empty list, so the getter never returns null and the table
                // is simply cleared.
                _ledDisplayInfo = value ?? new List<LEDDisplayInfo>();
                _screenList.Items.Clear();
                for (int i = 0; i < _ledDisplayInfo.Count; i++)
                {
                    Size size = _ledDisplayInfo[i].GetScreenSize();
                    // Rows are numbered from 1: the third screen in the list shows as 3.
                    _screenList.Items.Add(new ListViewItem(new string[] { (i + 1).ToString(), _ledDisplayInfo[i].Type.ToString(), size.Width.ToString(), size.Height.ToString() }));
                }
            }
        }

        /// <summary>
        /// 接收卡状态
        /// </summary>
        public NcpFileModel.ScanBdShowType ScanBdShow
        {
            get { return _scanBdShow; }
            set
            {
                _scanBdShow = value;
                // Port COM3 gives "COM3 接收卡: " followed by the state's enum name; a null port name
                // leaves only the fixed text and the state.
                _stateLabel.Text = SelectedPortName + " 接收卡: " + value.ToString();
            }
        }

        public void SetQuickConfigButtonVisible(bool visible)
        {
            // When the button is hidden, the docked list takes over its space, and gives it back
            // when the button is shown.
            _quickConfigButton.Visible = visible;
        }
    }
}
