/*
 * Part of the main window that connects to the controllers and opens the windows of its menu. The
 * constructor loads language strings and makes sure a password file exists. Load creates the
 * device proxy, subscribes to its connect-complete event, registers it as the application's server
 * proxy and starts connecting. On completion the handler lists each port's device and picks the
 * current card, whose port the image-quality entry uses to look up screens that the write-only
 * properties supply.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using CloudBuryPointManager;
using ImagequalityEngine;
using BRARARIO.MarsProxy.Mode;
using Nova.LCT.GigabitSystem.Common;
using Nova.LCT.GigabitSystem.UI;
using Nova.LCT.Message.Client;
using Nova.LCT.Message.UI.Client;
using Nova.Lct.Framework.Common;
using Nova.Resource.Language;

namespace Nova.GigabitController
{
    /// <summary>
    /// The main window's start: its fields, the connection to the controllers and the menu entries.
    /// </summary>
    public partial class FormMain
    {
        #region 字段
        /// <summary>
        /// Set only in FormMain_Load; the menu handlers and FormClosed use it, so they expect Load
        /// to have run.
        /// </summary>
        private ILCTServerBaseProxy _proxy;
        private Hashtable _hsLangTable;
        /// <summary>
        /// Busy flag of the screen-configuration entry: 0 is free, 1 is taken, changed only through
        /// Interlocked.
        /// </summary>
        private int _stripBtLockState;
        private Form _processForm;
        /// <summary>
        /// Null until CreateScreenConfigDialog runs, and null again once that window closes.
        /// </summary>
        private FrmLedScreenConfig _ledScreenConfig;
        private string _selectedPortName;
        private List<SenderRedundancyInfo> _senderReduInfoList;
        private SenderProperty _senderProp;
        private Nova.LCT.Ncp.Manager.DataFromScannerForNcp _readFromScannerForNcp;
        private Stopwatch stopwatch = new Stopwatch();
        private Nova.LCT.Ncp.Manager.NcpFileModel.ScanBdShowType _curScanBdState;
        private SystemType _curSystemType = SystemType.Normal;
        private NSCardType _hwCardType;
        private GraphicsDVIPortInfo _graphicsDVIPortInfo = new GraphicsDVIPortInfo();
        private Form _commuMessageForm = new Form();
        private bool _bShowMessageForm;
        private Dictionary<string, Dictionary<string, SenderRedundancyInfo>> _senderRedundancyDic = new Dictionary<string, Dictionary<string, SenderRedundancyInfo>>();
        private Dictionary<string, List<LEDDisplayInfo>> _allCommPortLedDisplayDic = new Dictionary<string, List<LEDDisplayInfo>>();
        private List<SenderModulationInfo> _senderModulationInfoList = new List<SenderModulationInfo>();
        private ScanBoardProperty _scanBoardProp;
        private string _moduleCabinetDB = "";
        private UserLoginInfo _userLoginInfo = new UserLoginInfo();
        private bool _saveDataToHWInfo;
        private bool _isNoHardware;
        private bool _isDemoMode;
        private Font _softwareFont;
        private string _frmMainLangFile;
        private string _protocalLangFile;
        private bool _bIsFirstDataCome = true;
        private List<string> _DeviceList = new List<string>();
        private string ADVANCED_USER_PW;
        #endregion

        public FormMain()
        {
            InitializeComponent();
            _softwareFont = this.Font;
            _frmMainLangFile = Nova.Windows.Forms.CustomMessageBox.LangFileName;
            // Fills _hsLangTable with the FormMain_String section of the message box's language
            // file.
            MultiLanguageUtils.ReadLanguageResource(_frmMainLangFile, "FormMain_String", out _hsLangTable);
            // A default file is written only when neither the XML nor the text form exists;
            // GetPassWord runs in both cases.
            if (!File.Exists(ConstValue.CONFIG_FOLDER + "PassWord.xml") && !File.Exists(ConstValue.CONFIG_FOLDER + "PassWord.txt"))
            {
                CreateDefaultPasswordFile();
            }
            GetPassWord();
        }

        #region 属性
        /// <summary>
        /// 是否为重载ping屏模式
        /// </summary>
        public bool IsPingBossReloadShow { get; set; }

        /// <summary>
        /// These setters let other windows hand data back; the form keeps it in fields and never
        /// exposes it for reading.
        /// </summary>
        public ScanBoardProperty ScanBoardProp
        {
            set { _scanBoardProp = value; }
        }

        public List<SenderRedundancyInfo> SenderReduInfoList
        {
            set { _senderReduInfoList = value; }
        }

        public List<SenderModulationInfo> SenderModulationInfoList
        {
            set { _senderModulationInfoList = value; }
        }

        public Dictionary<string, List<LEDDisplayInfo>> AllCommPortLedDisplayDic
        {
            set { _allCommPortLedDisplayDic = value; }
        }

        public Dictionary<string, Dictionary<string, SenderRedundancyInfo>> SenderReduInfoDic
        {
            set { _senderRedundancyDic = value; }
        }

        /// <summary>
        /// The displays of the screen-configuration window.
        /// </summary>
        public List<LEDDisplayInfo> LEDDisplayInfoList
        {
            // Writes straight through to the configuration window, so setting it while
            // _ledScreenConfig is null throws NullReferenceException.
            set { _ledScreenConfig.LEDDisplayInfo = value; }
        }

        public NSCardType HWCardType
        {
            set { _hwCardType = value; }
        }
        #endregion

        private void FormMain_Load(object sender, EventArgs e)
        {
            LCTServerMessageProxyAsyncDevice proxy = new LCTServerMessageProxyAsyncDevice();
            // Subscribed before Initalize and ConnectController, so a completion raised during the
            // connect is not missed.
            proxy.CompleteConnectAllController += Proxy_CompleteConnectAllController;
            _proxy = proxy;
            PD.ApplicationService.Instance().ServerProxy = _proxy;
            _proxy.Initalize();
            _proxy.ConnectController();
            UserDefinedInit();
            StartAutoUpdater();
            reportShenCeData("安装");
        }

        private void FormMain_FormClosed(object sender, FormClosedEventArgs e)
        {
            _proxy.Terminate();
        }

        /// <summary>
        /// Shows the connected controllers, takes the first as the current card, keeps the SN of an
        /// asynchronous one and reports the connection.
        /// </summary>
        private void Proxy_CompleteConnectAllController(object sender, EventArgs e)
        {
            // The event may arrive on a worker thread, so the work is queued to the UI thread
            // without blocking the raiser.
            this.BeginInvoke((Action)(() =>
            {
                // Each completion rebuilds the list instead of appending to it.
                listView_Equipment.Items.Clear();
                foreach (KeyValuePair<string, EquipmentInfo> pair in _proxy.EquipmentTable)
                {
                    NSCardType type = CustomTransform.ModelIdToNSCarType(pair.Value.ModuleID);
                    listView_Equipment.Items.Add(new ListViewItem(new string[] { pair.Key, CustomTransform.GetDeviceTypeLanguage(type), pair.Value.FirstSenderSN }));
                    // Only the first port enumerated while the current card has no port name
                    // becomes current. With COM3 then COM4, COM3 is chosen and stays current on
                    // later completions.
                    if (string.IsNullOrEmpty(CloudServerManager.CurCare._port_name))
                    {
                        CloudServerManager.CurCare = new CareInfo { _sn = pair.Value.FirstSenderSN, _moduleID = pair.Value.ModuleID, _port_name = pair.Key };
                    }
                    // Both SN fields take the first sender SN of an asynchronous module; with
                    // several such ports the last one enumerated wins.
                    if (HardwareInfo.HardwareInfoList.IsAsynchronous(pair.Value.ModuleID))
                    {
                        AsyncDeviceVersion.Instance().IntSn = AsyncDeviceVersion.Instance().RealSN = pair.Value.FirstSenderSN;
                    }
                }
                HandleShenceData("启动", null);
                reportShenCeData("连屏");
            }));
        }

        private void ToolStripMenuItem_ScreenConfig_Click(object sender, EventArgs e)
        {
            // Swaps 0 for 1 atomically; if the flag was already 1 the click does nothing, so a
            // second configuration window cannot be opened.
            if (Interlocked.CompareExchange(ref _stripBtLockState, 1, 0) != 0)
            {
                return;
            }
            HandleShenceData("显示屏配置", null);
            // The progress window is modeless and shown before the blocking ShowDialog, so it
            // stays open for CloseProcessForm to close.
            _processForm = new Form { Text = "正在读取...", Size = new Size(240, 80), StartPosition = FormStartPosition.CenterParent };
            _processForm.Show(this);
            FrmSysConfigMode frmConfig = new FrmSysConfigMode(_proxy, this);
            frmConfig.ShowDialog(this);
        }

        private void ToolStripMenuItem_ImageQuality_Click(object sender, EventArgs e)
        {
            HandleShenceData("画质引擎", null);
            string portName = CloudServerManager.CurCare._port_name;
            List<LEDDisplayInfo> displays;
            // A port with no entry gets an empty list, and a null scan board property is replaced
            // below, so the dialog never receives null for either.
            if (!_allCommPortLedDisplayDic.TryGetValue(portName, out displays))
            {
                displays = new List<LEDDisplayInfo>();
            }
            // The using block disposes the dialog, since a form shown with ShowDialog is not
            // disposed when it closes.
            using (ImagequalityEdit dlg = new ImagequalityEdit(_proxy, portName, displays, _scanBoardProp ?? new ScanBoardProperty()))
            {
                dlg.ShowDialog(this);
            }
        }

        /// <summary>
        /// 关闭进度窗体
        /// </summary>
        private void CloseProcessForm()
        {
            if (_processForm != null)
            {
                _processForm.Close();
                _processForm = null;
            }
        }

        /// <summary>
        /// 子窗体居中于父窗体显示
        /// </summary>
        private void SetChildFrmShowCenter(Form parent, Form child)
        {
            child.StartPosition = FormStartPosition.Manual;
            // Centres by half the size difference with integer division: parent Left 100, Width
            // 640 and child Width 480 give x = 100 + 160 / 2 = 180.
            child.Location = new Point(parent.Left + (parent.Width - child.Width) / 2, parent.Top + (parent.Height - child.Height) / 2);
            if (!child.Visible)
            {
                child.Show(parent);
            }
        }

        private void CreateScreenConfigDialog(List<LEDDisplayInfo> ledDisplayInfo, string portName, List<SenderRedundancyInfo> senderReduInfoList, bool isShow)
        {
            // Each call makes a new window and replaces the field, filling its properties before
            // it is shown.
            _ledScreenConfig = new FrmLedScreenConfig();
            _ledScreenConfig.SelectedPortName = portName;
            _ledScreenConfig.LEDDisplayInfo = ledDisplayInfo;
            _ledScreenConfig.SenderReduInfoList = senderReduInfoList;
            // Clearing the field on close makes LEDDisplayInfoList fail until a new window is
            // made.
            _ledScreenConfig.FormClosed += (s, e) => _ledScreenConfig = null;
            if (isShow)
            {
                SetChildFrmShowCenter(this, _ledScreenConfig);
            }
        }

        /// <summary>
        /// In ping-screen reload mode the port's screens are shown again in the screen-configuration window.
        /// </summary>
        private void CreatePingBossDialog(FrmSysConfigMode frmConfig, bool isShow)
        {
            // Takes the screens, port and redundancy list chosen in frmConfig and always shows the
            // new window centred on this one.
            CreateScreenConfigDialog(frmConfig.LEDDisplayInfo, frmConfig.SelectedPortName, frmConfig.SenderReduInfoList, true);
        }
    }
}
