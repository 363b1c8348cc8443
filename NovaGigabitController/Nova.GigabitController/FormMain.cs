/*
 * Applies the outcome of the system configuration dialog, opening or refreshing the screen
 * configuration dialog for the selected port. It also builds the user-defined command menu from
 * files on disk and launches the auto-updater. ReadRxCfgxAndInitFrm moves itself onto the UI
 * thread, branches on the dialog result and copies settings from the dialog into this form's
 * fields. Each return path except the ping-reload one resets _stripBtLockState to 0 before closing
 * the process form. UserDefinedInit fills a menu whose items send clicks to UserDefineClick, and
 * StartAutoUpdater restores pending .utmp files before starting the updater process on a
 * background task.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Threading.Tasks;
using System.Reflection;
using BRARARIO.MarsProxy.Mode;

using Nova.LCT.Message.Client;
using Nova.LCT.GigabitSystem.Common;
using Nova.LCT.GigabitSystem.Log;
using Nova.LCT.GigabitSystem.UI;

namespace Nova.GigabitController
{
    public partial class FormMain : Form, ILCTFunctionForm
    {
        #region 控制新建、设置发送卡

        /// <summary>
        /// 用户使用设置其他属性页面，点击调用函数
        /// </summary>
        public void ReadRxCfgxAndInitFrm(FrmSysConfigMode frmConfig, DialogResult res)
        {
            // When called off the UI thread, the method re-queues itself with BeginInvoke and
            // returns at once, so the caller does not wait and all the work below runs on the UI
            // thread.
            if (this.InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(() => ReadRxCfgxAndInitFrm(frmConfig, res)));
                return;
            }

            // _stripBtLockState is reset with Interlocked.Exchange so the write is atomic for any
            // other thread that reads the flag.
            if (res == DialogResult.Cancel)
            {
                Interlocked.Exchange(ref _stripBtLockState, 0);
                CloseProcessForm();
                return;
            }

            // An OK result only applies the returned settings when SendSysCfgRes is OK, and it
            // always returns here. Only results other than OK and Cancel reach the full setup that
            // starts further down.
            if (res == DialogResult.OK)
            {
                if (frmConfig.SendSysCfgRes == ProcessState.OK)
                {
                    //重载ping屏
                    if (!IsPingBossReloadShow)
                    {
                        //更新扫描板属性对话框
                        if (frmConfig.ScanBoardProp != null)
                        {
                            ScanBoardProp = frmConfig.ScanBoardProp;
                        }

                        #region 修改作为公共广播值(WIKI Id:4963)

                        // The two lists are always copied, but the port display and redundancy
                        // dictionaries are replaced only when the dialog reports
                        // IsAllCommInfoChanged.
                        SenderReduInfoList = frmConfig.SenderReduInfoList;
                        SenderModulationInfoList = frmConfig.SenderModulationInfoList;

                        if (frmConfig.IsAllCommInfoChanged)
                        {
                            AllCommPortLedDisplayDic = frmConfig.AllCommPortLedDisplayDic;
                            SenderReduInfoDic = frmConfig.SenderReduInfoDic;
                        }

                        #endregion

                        //初始化设置界面对象
                        if (_ledScreenConfig == null)
                        {
                            // The dialog is created only when it does not exist yet, because
                            // _ledScreenConfig is dereferenced right after this block.
                            CreateScreenConfigDialog(frmConfig.LEDDisplayInfo, frmConfig.SelectedPortName,
                                frmConfig.SenderReduInfoList, false);
                        }

                        LEDDisplayInfoList = frmConfig.LEDDisplayInfo;

                        _ledScreenConfig.IsSentReduInfo = true;
                        _ledScreenConfig.IsSendScreenInfo = true;
                    }
                    else
                    {
                        // This branch closes the process form and returns before the lock reset
                        // that ends the OK branch.
                        CreatePingBossDialog(frmConfig, false);
                        CloseProcessForm();
                        return;
                    }

                }

                Interlocked.Exchange(ref _stripBtLockState, 0);
                CloseProcessForm();
                return;
            }

            // This is the path for any result other than OK or Cancel: card type, port and sender
            // settings are taken from the dialog, and a scan-board reader is built on _proxy for
            // the selected port.
            HWCardType = frmConfig.HWCardType;
            _selectedPortName = frmConfig.SelectedPortName;
            _senderReduInfoList = frmConfig.SenderReduInfoList;
            _senderProp = frmConfig.SenderProp;
            _readFromScannerForNcp = new Nova.LCT.Ncp.Manager.DataFromScannerForNcp(_proxy, _selectedPortName);
            #region 屏线状态
            // The stopwatch is restarted, so each logged time is that step's alone.
            stopwatch.Restart();
            _curScanBdState = _readFromScannerForNcp.GetScanBdState(_selectedPortName);
            stopwatch.Stop();
            SystemLogCtrl.Info(string.Format("FormMain>>_readFromScannerForNcp.GetScanBdState>>{0}", stopwatch.ElapsedMilliseconds));

            // On the OTS system type, whatever state was read is replaced with Done.
            if (_curSystemType == Nova.Lct.Framework.Common.SystemType.OTS)
            {
                _curScanBdState = Nova.LCT.Ncp.Manager.NcpFileModel.ScanBdShowType.Done;
            }
            SystemLogCtrl.Info("接收卡页签状态" + _curScanBdState.ToString());
            #endregion

            // 因为型号ID 0x3101 大于 1000 导致 SenderProp.FieldRate 值为0.
            if (_hwCardType == NSCardType.MCTRL_660_8)
            {
                _senderProp.FieldRate = 60.0F;

                _graphicsDVIPortInfo.GraphicsWidth = 0xFFFF;
                _graphicsDVIPortInfo.GraphicsHeight = 0xFFFF;
            }

            //如果消息窗体已经显示，应该先隐藏
            if (_commuMessageForm.Visible)
            {
                // _bShowMessageForm records that the message form was visible before it was
                // hidden.
                _bShowMessageForm = true;
                _commuMessageForm.Hide();
            }

            // If the dialog is already shown for the same port, it is only restored from
            // minimized, and none of its properties are pushed again.
            if (_ledScreenConfig != null && _ledScreenConfig.Visible && _ledScreenConfig.SelectedPortName == frmConfig.SelectedPortName)
            {
                if (_ledScreenConfig.WindowState == FormWindowState.Minimized)
                {
                    _ledScreenConfig.WindowState = FormWindowState.Normal;
                }
            }
            else
            {
                // ModalID takes the numeric value of the card type enum.
                _senderProp.ModalID = (int)_hwCardType;

                //初始化设置界面对象
			   if (_ledScreenConfig == null)
				{
                    stopwatch.Restart();
					CreateScreenConfigDialog(frmConfig.LEDDisplayInfo, frmConfig.SelectedPortName, frmConfig.SenderReduInfoList, false);
                    stopwatch.Stop();
                    SystemLogCtrl.Info(string.Format("FormMain>>CreateScreenConfigDialog>>{0}", stopwatch.ElapsedMilliseconds));
					_ledScreenConfig.SenderProp = _senderProp;
                    _ledScreenConfig.ScanBoardInfo = frmConfig.ScanBoardInfo;
                    _ledScreenConfig.CurSenderRedundancyDic = _senderRedundancyDic;

                    // Stored display info for this port takes precedence over the dialog's own
                    // LEDDisplayInfo, which is used only when the port has no entry.
                    if (_allCommPortLedDisplayDic.ContainsKey(frmConfig.SelectedPortName))
                    {
                        _ledScreenConfig.LEDDisplayInfo = _allCommPortLedDisplayDic[frmConfig.SelectedPortName];
                    }
                    else
                    {
                        _ledScreenConfig.LEDDisplayInfo = frmConfig.LEDDisplayInfo;
                    }

                    _ledScreenConfig.ScanBdShow = _curScanBdState;

				}
                else if (!_ledScreenConfig.Visible || _ledScreenConfig.SelectedPortName != frmConfig.SelectedPortName)
                {
                    // An existing dialog that is hidden or bound to another port gets the full
                    // property set again, including the new port name, card type, DVI info, user
                    // login type and hardware-save info.
                    _ledScreenConfig.SenderProp = _senderProp;
                    _ledScreenConfig.SelectedPortName = frmConfig.SelectedPortName;
                    _ledScreenConfig.SenderModulationInfoList = _senderModulationInfoList;
                    _ledScreenConfig.CurSenderRedundancyDic = _senderRedundancyDic;
                    _ledScreenConfig.ScanBoardInfo = frmConfig.ScanBoardInfo;
                    if (_allCommPortLedDisplayDic.ContainsKey(frmConfig.SelectedPortName))
                    {
                        _ledScreenConfig.LEDDisplayInfo = _allCommPortLedDisplayDic[frmConfig.SelectedPortName];
                    }
                    else
                    {
                        _ledScreenConfig.LEDDisplayInfo = frmConfig.LEDDisplayInfo;
                    }
                    _ledScreenConfig.HWCardType = frmConfig.HWCardType;
                    _ledScreenConfig.SenderReduInfoList = _senderReduInfoList;
                    _ledScreenConfig.ScanBoardProp = _scanBoardProp;
                    _ledScreenConfig.ModuleCabinetDB = _moduleCabinetDB;

                    _ledScreenConfig.GraphicsDVIInfo = _graphicsDVIPortInfo;
                    _ledScreenConfig.CurUserLoginType = _userLoginInfo.UserLoginType;

                    _ledScreenConfig.SaveDataToHW = _saveDataToHWInfo;
                    _ledScreenConfig.IsDemoMode = _isNoHardware;

                    _ledScreenConfig.ScanBdShow = _curScanBdState;
                }


                // IsTestMode comes from _isDemoMode, while IsDemoMode above is set from
                // _isNoHardware.
                _ledScreenConfig.IsTestMode = _isDemoMode;

                // The short-circuit order checks the port name, the table and the key before
                // indexing EquipmentTable. If any of them is missing, or the module ID is not
                // classed as asynchronous, the flag is false.
                if (!string.IsNullOrEmpty(frmConfig.SelectedPortName)
                    && frmConfig.ServerProxy.EquipmentTable != null
                    && frmConfig.ServerProxy.EquipmentTable.ContainsKey(frmConfig.SelectedPortName)
                    && Nova.LCT.GigabitSystem.Common.HardwareInfo.HardwareInfoList.IsAsynchronous(frmConfig.ServerProxy.EquipmentTable[frmConfig.SelectedPortName].ModuleID))
                {
                    _ledScreenConfig.isTheAsynchronous = true;/*判断是否是异步控制卡*/
                }
                else
                {
                    _ledScreenConfig.isTheAsynchronous = false;
                }
                SetChildFrmShowCenter(this, _ledScreenConfig);
                _ledScreenConfig.isRefreshForm = true;//接收卡渐亮起来
            }
            // This runs on every path that gets here, including the restore-from-minimized case.
            // DoEvents pumps pending messages before the lock flag is reset.
            _ledScreenConfig.SetQuickConfigButtonVisible(false);
            Application.DoEvents();
            Interlocked.Exchange(ref _stripBtLockState, 0);
            CloseProcessForm();
        }
        #endregion

        /// <summary>
        /// 自定义指令显示项初始化
        /// </summary>
        private void UserDefinedInit()
        {
            // Invoke runs the menu rebuild on the UI thread, and the caller blocks until it
            // finishes.
            this.Invoke((Action)(() =>
            {
                // The folder is created when it is missing so that the file scan has a folder to
                // search.
                if (!Directory.Exists(ConstValue.User_Defined))
                {
                    Directory.CreateDirectory(ConstValue.User_Defined);
                }
                List<string> searchFiles = new List<string>();
                Nova.Lct.Framework.Common.Helper.FileHelper.GetPathFiles(ConstValue.User_Defined, ref searchFiles);
                if (searchFiles != null && searchFiles.Count > 0)
                {
                    if (this.ToolStripMenuItem_Information != null)
                    {
                        this.ToolStripMenuItem_Information.Visible = true;
                        this.ToolStripMenuItem_Information.DropDownItems.Clear();
                        int itemcount = -1;
                        try
                        {
                            // A missing or non-numeric UserDefinedMaxCount setting makes int.Parse
                            // throw, and the limit falls back to 10.
                            itemcount = int.Parse(Nova.Lct.Framework.Common.Config.Config.GetSetting("UserDefinedMaxCount"));
                        }
                        catch
                        {
                            itemcount = 10;
                        }
                        // The items were just cleared, so this check fails only for a limit of 0
                        // or less. The loop adds at most itemcount items; for example, 15 files
                        // with a limit of 10 give the first 10 in the order GetPathFiles returned
                        // them.
                        if (ToolStripMenuItem_Information.DropDownItems.Count < itemcount)
                        {
                            foreach (var item in searchFiles)
                            {
                                if (ToolStripMenuItem_Information.DropDownItems.Count >= itemcount)
                                {
                                    break;
                                }
                                string filename = Path.GetFileNameWithoutExtension(item);
                                ToolStripMenuItem tp = new ToolStripMenuItem();
                                tp.Name = tp.Text = filename;
                                // Tag keeps the full file path that UserDefineClick later reads,
                                // while Name and Text show only the file name without its
                                // extension.
                                tp.Tag = item;
                                tp.Width = 120;
                                tp.Click += new EventHandler(UserDefineClick);
                                this.ToolStripMenuItem_Information.DropDownItems.Add(tp);
                            }
                        }
                    }
                    else
                    {
                        System.Windows.Forms.MessageBox.Show("自定义指令菜单【ToolStripMenuItem_Information】不存在！");
                    }
                }
                else
                {
                    // When no files are found, the menu is hidden and its old items are dropped.
                    this.ToolStripMenuItem_Information.Visible = false;
                    this.ToolStripMenuItem_Information.DropDownItems.Clear();
                }
            }));
        }

        /// <summary>
        /// 自定义指令响应
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserDefineClick(object sender, EventArgs e)
        {
            if (sender != null)
            {
                // Tag holds the file path set in UserDefinedInit.
                ToolStripMenuItem me = (ToolStripMenuItem)sender;
                if (me != null && me.Tag != null && !string.IsNullOrEmpty(me.Tag.ToString()))
                {
                    // The file is checked again at click time, because it can disappear after the
                    // menu was built.
                    if (File.Exists(me.Tag.ToString()))
                    {
                        // Each click builds a new SelfTest with an empty string argument, applies
                        // the font and language, then runs the commands in the file.
                        SelfTest dlg = new SelfTest(_proxy, "", _isDemoMode);
                        dlg.UpdateFont(_softwareFont);
                        dlg.UpdateLanguage(_frmMainLangFile, _protocalLangFile);
                        dlg.ExecuteUserDefineCommand(me.Tag.ToString());
                    }
                    else
                    {
                        string langTip = string.Empty;
                        // The "NoSuchFile" text is looked up in _hsLangTable, and the Chinese
                        // literal below is used when the lookup fails.
                        if (!CustomTransform.GetLanguageString("NoSuchFile", this._hsLangTable, out langTip))
                        {
                            langTip = "不存在该文档!";
                        }
                        Nova.Windows.Forms.CustomMessageBox.ShowCustomMessageBox(this, langTip, "", MessageBoxButtons.OK, Nova.Windows.Forms.MessageBoxIconType.Information);
                    }
                }
            }
        }

        #region 自动更新
        private static void RecoverUpdateTmpFile()
        {
            try
            {
                // The startup folder and all its subfolders are searched for *.utmp files. Each
                // one is copied over the file of the same path without ".utmp", then deleted.
                string[] tmpFiles = Directory.GetFiles(Application.StartupPath, "*.utmp", SearchOption.AllDirectories);
                foreach (string tmpFile in tmpFiles)
                {
                    // Replace removes every occurrence of ".utmp" in the full path, so
                    // "x\\a.dll.utmp" becomes "x\\a.dll".
                    string orginalFile = tmpFile.Replace(".utmp", "");
                    File.Copy(tmpFile, orginalFile, true);
                    File.Delete(tmpFile);
                }
            }
            catch (Exception)
            {
            }
        }

        private bool GetRemindState()
        {
            // AutoStartState is read from the app config of AutoUpgrade.exe. A missing key gives
            // false, and a value that is not a boolean makes bool.Parse throw to the caller.
            string assemblyLocation = Path.Combine(Application.StartupPath, "AutoUpgrade\\AutoUpgrade.exe");
            var exeConfigFile = System.Configuration.ConfigurationManager.OpenExeConfiguration(assemblyLocation);
            var settingsSection = exeConfigFile.AppSettings.Settings["AutoStartState"];
            if (settingsSection == null)
            {
                return false;
            }
           return bool.Parse(settingsSection.Value);
        }
        private void StartAutoUpdater()
        {
            // A true state skips both the .utmp recovery and the updater launch.
            if (GetRemindState())
                return;
            string updaterPath = null;
            RecoverUpdateTmpFile();
            // The updater is started on a background task, so the caller returns without waiting
            // for the process to launch.
            Task.Factory.StartNew(() =>
            {
                // needConfirm is 1 for an inner test build and 2 otherwise, and it is passed as
                // the last argument in the string "4 {product name} {product version}
                // {needConfirm}".
                var needConfirm = Nova.Lct.Framework.Global.Global.IsInnerTest() ? 1 : 2; // 弹窗由类型决定
                updaterPath = Path.Combine(Application.StartupPath, "AutoUpgrade\\AutoUpgrade.exe");
                string args = string.Format("4 {0} {1} {2}", ConstValue._productName, ConstValue._productVersion, needConfirm);
                Nova.Lct.Framework.Global.Global.StartProcess(updaterPath, args, false);
            });
        }
        #endregion
    }
}
