/*
 * Decides at startup whether this copy becomes the running program, restarts itself with
 * administrator rights, or hands control to a copy that is already open. Main first checks for the
 * Administrator role, then calls ReadConfigFile, which loads the settings and the language table
 * that later message boxes rely on. RunningInstance then looks for another process started from
 * the same executable file. An elevated first copy installs the UI exception handler, adds its own
 * executable to the Windows Firewall authorized applications and runs FormMain. A non-elevated
 * first copy relaunches itself through the "runas" verb, and a duplicate copy shows an error box
 * and brings the existing window to the front.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Nova.Diagnostics.ExceptionHandle;
using Nova.LCT.GigabitSystem.Common;
using Nova.LCT.GigabitSystem.Log;
using Nova.Resource.Language;
using Nova.Windows.Forms;
using System.Security.Principal;

namespace Nova.GigabitController
{
    static class Program
    {
        /// <summary>
        /// The standard Win32 show command passed to ShowWindowAsync, which restores a minimized or
        /// hidden window to its normal size and position.
        /// </summary>
        private const int SW_SHOWNORMAL = 1;
        
        /// <summary>
        /// Win32 imports used only by HandleRunningInstance to reach and raise the window of
        /// another process.
        /// </summary>
        [DllImport("User32.dll")]
        private static extern bool ShowWindowAsync(IntPtr hWnd, int cmdShow);

        [DllImport("User32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("User32.dll")]
        private static extern bool AttachThreadInput(uint idAttach, uint idAttachTo, bool fAttach);

        [DllImport("User32.dll")]
        private static extern uint GetWindowThreadProcessId(int hwnd, ref uint procID);

        [DllImport("kernel32.dll")]
        private static extern uint GetCurrentThreadId();

        [DllImport("User32.dll")]
        private static extern bool FlashWindow(int hwnd, bool bInvert);

        [STAThread]
        static void Main()
        {
            // The token of the user running this process, used for the role check below.
            WindowsIdentity id = WindowsIdentity.GetCurrent();
            Application.EnableVisualStyles();
            // Both branches call ReadConfigFile and RunningInstance first; only the handling of a
            // first copy differs.
            if (new WindowsPrincipal(id).IsInRole(WindowsBuiltInRole.Administrator)) // Administrator group has permssion to start.
            {
                CustomMessageBox.IsShowTopMost = true; //在主程序上的提示框，全部设置为显示在最上面
                // Must run before any message box, because it fills _hsLangTable and sets
                // CustomMessageBox.LangFileName.
                ReadConfigFile();

                //检查程序是否已经启动，如果已启动，则终止本次进程
                Process current = Process.GetCurrentProcess();
                // Null means no other process was started from this executable file, so this copy
                // becomes the program.
                Process process = RunningInstance(current);
                if (process == null)
                {
                    //表示还未有当前进程，则当前进程即为主程序
                    ExceptionHandle.InitializeUIThreadExceptionHandler();
                    // The null-conditional operator yields null when MainModule is null, and that
                    // null is passed on as the firewall image path.
                    string ProcessFileName = current.MainModule?.FileName;
                    // Adds the program to the firewall before the main form opens.
                    NetFwAddApps("SyveTra", ProcessFileName);
                    Application.EnableVisualStyles();
                    Application.SetCompatibleTextRenderingDefault(false);
                    // Blocks until FormMain closes; Main then returns and the process ends.
                    Application.Run(new FormMain());
                }
                else
                {
                    string str = "";
                    // GetLanguageString returns false when the key is not in the table, and the
                    // built-in Chinese text is used instead.
                    if (!CustomTransform.GetLanguageString("ProgramHasStart", _hsLangTable, out str))
                    {
                        str = "程序已经启动！";
                    }

                    using (CustomMessageBox msg = new CustomMessageBox())
                    {
                        // Only this branch sets an explicit font on the box.
                        msg.Font = new System.Drawing.Font("Arial", 8.5F);
                        msg.Message = str;
                        msg.MessageType = Nova.Windows.Forms.MessageBoxIconType.Error;
                        msg.Buttons = MessageBoxButtons.OK;
                        msg.StartPosition = FormStartPosition.CenterScreen;
                        msg.ShowDialog();
                    }

                    // Runs after the user closes the box; Main then returns, so this copy exits
                    // and only the earlier one stays.
                    HandleRunningInstance(process, current);
                }
            }
            else
            {
                //如果是在非管理员权限下打开程序，则以管理员身份启动
                CustomMessageBox.IsShowTopMost = true; //在主程序上的提示框，全部设置为显示在最上面
                ReadConfigFile();

                //检查程序是否已经启动，如果已启动，则终止本次进程
                Process current = Process.GetCurrentProcess();
                Process process = RunningInstance(current);
                // Not elevated and no other copy running: start a new copy through the "runas"
                // verb, which asks Windows for administrator rights, then leave so that only the
                // elevated copy stays. If the prompt is refused, Process.Start throws and this copy
                // just leaves.
                if (process == null)
                {
                    try
                    {
                        Process.Start(new ProcessStartInfo()
                        {
                            FileName = Application.ExecutablePath,
                            Verb = "runas"
                        });
                    }
                    catch (System.ComponentModel.Win32Exception)
                    {
                    }
                    // No message loop is running here, and Main returns right after, which ends
                    // this copy.
                    Application.Exit();
                    return;
                }
                else
                {
                    string str = "";
                    if (!CustomTransform.GetLanguageString("ProgramHasStart", _hsLangTable, out str))
                    {
                        str = "程序已经启动！";
                    }

                    using (CustomMessageBox msg = new CustomMessageBox())
                    {
                        msg.Message = str;
                        msg.MessageType = Nova.Windows.Forms.MessageBoxIconType.Error;
                        msg.Buttons = MessageBoxButtons.OK;
                        msg.StartPosition = FormStartPosition.CenterScreen;
                        msg.ShowDialog();
                    }

                    HandleRunningInstance(process, current);
                }
            }
        }

        /// <summary>
        /// 运行中的实例
        /// </summary>
        public static Process RunningInstance(Process current)
        {
            // The candidate list returned by GetProcessesByName includes the current process, so
            // the loop skips it by Id.
            SystemLogCtrl.Info("LW---当前线程ID:" + current.Id);
            Process[] processes = Process.GetProcessesByName(current.ProcessName);

            //遍历正在有相同名字运行的例程 
            foreach (Process process in processes)
            {
                SystemLogCtrl.Info("LW---找到进程名相同的ID:" + process.Id);
                //忽略现有的实例
                if (process.Id != current.Id)
                {
                    // The executing assembly path, with forward slashes turned into backslashes,
                    // must match the other process's main module path exactly. A process with the
                    // same name that was started from another folder is therefore not treated as a
                    // running instance.
                    SystemLogCtrl.Info("LW---找到进程名相同但不是本进程的ID:" + process.Id);
                    //确保例程从EXE文件运行
                    if (Assembly.GetExecutingAssembly().Location.Replace("/", "\\") ==
                    process.MainModule.FileName)
                    {
                        SystemLogCtrl.Info("LW---找到同一文件启动进程的ID:" + process.Id);
                        //返回another instance.
                        return process;
                    }
                }
            }

            SystemLogCtrl.Info("LW---找不到同进程名且同一文件启动的ID");
            // Also reached when no process shares the name, or when every match is this process
            // itself.
            return null;  //! There isn't another instance. 
        }

        /// <summary>
        /// 处理运行的实例
        /// </summary>
        /// <param name="instance"></param>
        public static void HandleRunningInstance(Process instance, Process current)
        {
            SystemLogCtrl.Info("LW---将进行远程操作");
            // The calling thread's ID is the first argument to both AttachThreadInput calls.
            uint curThreadID = GetCurrentThreadId();
            SystemLogCtrl.Info("LW---获取当前进程主线程ID" + curThreadID);
            uint instanceProcessID = 0;
            // The return value is the thread that owns the window; instanceProcessID receives the
            // process ID through the ref argument. If the instance has no main window yet, the
            // handle is zero and the attach and show calls that follow report failure, which is
            // only logged.
            uint remoteThreadID = GetWindowThreadProcessId((int)instance.MainWindowHandle, ref instanceProcessID);
            SystemLogCtrl.Info("LW---获取已经存在进程主线程ID" + remoteThreadID);
            // Attaching this thread's input to the window's thread lets the SetForegroundWindow
            // call below take effect even though this process does not own the foreground.
            bool res = AttachThreadInput(curThreadID, remoteThreadID, true);
            SystemLogCtrl.Info("LW---连接远程窗口线程输入，窗口Handle:" + instance.MainWindowHandle + ",res:" + res);

            //显示
            ShowWindowAsync(instance.MainWindowHandle, SW_SHOWNORMAL);
            //置顶
            res = SetForegroundWindow(instance.MainWindowHandle);
            SystemLogCtrl.Info("LW---设置远程窗口，窗口Handle:" + instance.MainWindowHandle + ",res:" + res);

            // Detaches again once focus has changed; this result is not logged.
            res = AttachThreadInput(curThreadID, remoteThreadID, false);
            // With bInvert true the caption of the existing window flashes once, drawing the
            // user's eye to it.
            FlashWindow((int)instance.MainWindowHandle, true);
        }

        /// <summary>
        /// Stays null until ReadConfigFile runs, and never null afterwards.
        /// </summary>
        private static ProgramConfig _programConfig = null;
        private static readonly string STR_LANG_ZHCN = "zh-CN";
        /// <summary>
        /// Built once from the startup folder, so language files are always looked up under its
        /// Lang subfolder.
        /// </summary>
        private static string APPLICATION_LANG_PATH = Application.StartupPath + @"\Lang\";
        private static string STR_FORMMAIN = "FormMain";
        private static Hashtable _hsLangTable = null;

        /// <summary>
        /// 读取文件并设置参数
        /// </summary>
        public static void ReadConfigFile()
        {
            //加载程序配置参数
            if (!System.IO.File.Exists(ConstValue.APPLICATION_CONFIG_FILE))
            {
                //创建默认配置
                _programConfig = new ProgramConfig();
                // A missing config file gives default settings rather than an error.
                _programConfig.SetDefaultResolution();
            }
            else
            {
                // A file that exists but fails to load also falls back to defaults, so later code
                // can read _programConfig without a null check.
                if (!ProgramConfig.LoadConfigFile(ConstValue.APPLICATION_CONFIG_FILE, out _programConfig))
                {
                    //创建默认配置
                    _programConfig = new ProgramConfig();
                    _programConfig.SetDefaultResolution();
                }
            }

            //获取上次保存语言
            string str_LangType = STR_LANG_ZHCN;
            // An empty saved language means zh-CN is used.
            if (_programConfig.LastLangExtern != "")
            {
                str_LangType = _programConfig.LastLangExtern;
            }

            //获取的语言文本字符串
            string language_resources_file_path = APPLICATION_LANG_PATH + str_LangType +
                                                    "\\";
            // For example, with LastLangExtern "en" the result is
            // StartupPath\Lang\en\FormMain.en.resources.
            string language_resources_file_name = language_resources_file_path + STR_FORMMAIN + "." +
                                                    str_LangType + ".resources";

            // Reads the FormMain_String entries into _hsLangTable, which Main searches for the
            // "ProgramHasStart" text.
            MultiLanguageUtils.ReadLanguageResource(language_resources_file_name, STR_FORMMAIN + "_String",
                        out _hsLangTable);
            // Message boxes shown later load their own texts from this same file.
            CustomMessageBox.LangFileName = language_resources_file_name;
        }

        /// <summary>
        /// Registers an executable as an authorized application in the current firewall profile
        /// through the HNetCfg COM objects.
        /// </summary>
        public static void NetFwAddApps(string name, string executablePath)
        {
            // Create a new authorized application.

            // First create the Type with the Program ID
            Type tNetFwMgr = NetFwTypeLib.ProgIdTypes.GetTypeFromProgID("HNetCfg.FwMgr");
            // Activator.CreateInstance builds the COM firewall manager from the type resolved by
            // its ProgID.
            NetFwTypeLib.INetFwMgr netFwMgr = (NetFwTypeLib.INetFwMgr)Activator.CreateInstance(tNetFwMgr);

            // Add Application to the authorized application collection
            Type tNetFwAuthApp = NetFwTypeLib.ProgIdTypes.GetTypeFromProgID("HNetCfg.FwAuthorizedApplication");
            // A separate COM object describes the application entry before it is added.
            NetFwTypeLib.INetFwAuthorizedApplication netFwAuthApp = (NetFwTypeLib.INetFwAuthorizedApplication)Activator.CreateInstance(tNetFwAuthApp);

            // The display name shown for the entry in the firewall list.
            netFwAuthApp.Name = name;
            netFwAuthApp.ProcessImageFileName = executablePath;
            netFwAuthApp.Enabled = true;
            // Scope ALL and IP version ANY let the program accept traffic from any address over
            // IPv4 and IPv6.
            netFwAuthApp.Scope = NetFwTypeLib.NET_FW_SCOPE_.NET_FW_SCOPE_ALL;
            netFwAuthApp.IpVersion = NetFwTypeLib.NET_FW_IP_VERSION_.NET_FW_IP_VERSION_ANY;

            // Add the Authorized Application to the collection
            netFwMgr.LocalPolicy.CurrentProfile.AuthorizedApplications.Add(netFwAuthApp);

            // Set when any entry in the collection has a ToString result equal to that of the new
            // object.
            bool haveExist = false;
            foreach (NetFwTypeLib.INetFwAuthorizedApplication app in netFwMgr.LocalPolicy.CurrentProfile.AuthorizedApplications)
            {
                if (netFwAuthApp.ToString() == app.ToString())
                {
                    haveExist = true;
                    break;
                }
            }
            // A second Add runs only when no entry matched.
            if (!haveExist)
            {
                netFwMgr.LocalPolicy.CurrentProfile.AuthorizedApplications.Add(netFwAuthApp);
            }
        }

    }
}
