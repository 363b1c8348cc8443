/*
 * Drives a WPF update dialog. It asks a server for the newest published release and compares a
 * decrypted file manifest from that release with the files under the application's root. It
 * downloads only the differing files over FTP into a temporary folder. It then backs up the
 * installed files, copies the downloads over them, restarts the software and exits.
 * DetectUpgraderInfo must run first, because it fills diff, local, softDir and SotfFTPUrl, which
 * the download and install commands read; the download command in turn fills downloadDir and
 * downloadFiles for the install command. The Visibility properties form mutually exclusive groups,
 * so the view shows one result page and one button set at a time.
 */
using AutoUpgrade.Entities;
using AutoUpgrade.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Nova.Codec.KeyCodec;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace AutoUpgrade.ViewModel
{
    /// <summary>
    /// AutoUpgrade ViewModel
    /// </summary>
    public class AutoUpgradeVM : ViewModelBase
    {
        #region private var
        /// <summary>
        /// Manifest entries decoded from the release's file list; replaced on every detection.
        /// </summary>
        private List<PackageFileInfo> packages = new List<PackageFileInfo>();
        /// <summary>
        /// Manifest entries that are neither ignored nor matched by a local entry. These are the
        /// files to download, and their count is the denominator of download progress. Cleared at
        /// the start of each detection.
        /// </summary>
        private readonly List<PackageFileInfo> diff = new List<PackageFileInfo>();
        /// <summary>
        /// Entries computed from the installed application root during detection.
        /// </summary>
        private List<PackageFileInfo> local = new List<PackageFileInfo>();
        /// <summary>
        /// After a successful download, holds the absolute paths of both newly fetched files and
        /// files already in the download folder; the install step copies from this list.
        /// </summary>
        private List<string> downloadFiles = new List<string>();
        /// <summary>
        /// Download folder: the package URL placed under SOFTWARE_TEMP.
        /// </summary>
        private string downloadDir;
        /// <summary>
        /// Running progress counter. The download step starts it at the number of files already in
        /// the download folder, and the install step resets it to zero.
        /// </summary>
        private int fileIndex = 0;
        /// <summary>
        /// Install progress denominator, equal to local plus diff counts; e.g. 40 local and 5
        /// differing files give 45, so each backed-up or copied file adds about 2.22 percent.
        /// </summary>
        private int maxCount = 0;
        /// <summary>
        /// Installed application root found during detection; it is both the backup source and the
        /// copy target for the install.
        /// </summary>
        private string softDir;
        #endregion

        #region Properties

        /// <summary>
        /// 自动更新Mode
        /// </summary>
        public UpgradeEnum Mode { get; internal set; }
        /// <summary>
        /// 软件名称
        /// </summary>
        public string SoftName { get; internal set; }
        /// <summary>
        /// 当前版本号
        /// </summary>
        public string LocalSoftVer { get; internal set; }
        /// <summary>
        /// 新版本Url地址
        /// </summary>
        public string SotfFTPUrl { get; internal set; }
        /// <summary>
        /// 发布状态
        /// </summary>
        public PublishType PublishState { get; internal set; }
        /// <summary>
        /// 服务器的最新版本
        /// </summary>
        public SoftwareInfo UpdateSoftInfo { get; set; }
        /// <summary>
        /// 标识是否存在更新
        /// </summary>
        public bool ExistUpgrade { get; internal set; } = false;

        /// <summary>
        /// Plain flag set to true before detection starts and cleared in the detection task's
        /// finally block; its setter assigns the field directly.
        /// </summary>
        private bool isDetecting;
        /// <summary>
        /// 检查中
        /// </summary>
        public bool IsDetecting
        {

            get => isDetecting;
            set => isDetecting = value;

        }

        /// <summary>
        /// 检查软件更新信息
        /// </summary>
        public void DetectUpgraderInfo()
        {
            // Clearing here keeps results of an earlier detection out of this one. The server
            // address is read on the calling thread before the background task starts.
            diff.Clear();
            local.Clear();
            string serverAddr = ConfigurationManager.AppSettings["ServerAddress"].ToString();
            IsDetecting = true;

            // The whole check runs on a thread-pool task, so the method returns at once. Results
            // appear only through the visibility properties: each failure path picks one page and
            // returns early.
            Task.Factory.StartNew(delegate
            {
                ExistUpgrade = false;
                try
                {
                    string url = serverAddr + "/SoftwareUpgrade/GetSoftwareUpgradeReqs";
                    // Request body is a JSON object holding a fixed product name and the publish
                    // state as its integer enum value.
                    string param = "{\"Name\":\"NovaLCT\""
                                    + ",\"PublishState\":" + ((int)PublishState).ToString() + "}";

                    string res = HttpHelper.Post(url, param, AppConfig.Token);
                    // A null response is shown as the no-network page, not as "no new version".
                    if (res == null)
                    {
                        NoNetVersionVisible = Visibility.Visible;
                        return;
                    }
                    WebResult resultFromServer = JsonConvert.DeserializeObject<WebResult>(res);
                    if (resultFromServer == null || !resultFromServer.Successed)
                    {
                        NoNetVersionVisible = Visibility.Visible;
                        return;
                    }
                    // Stripping the brackets leaves an empty string when the server returns an
                    // empty array, meaning no release exists. That case shows the no-new-version
                    // page instead of the network page.
                    if (string.IsNullOrEmpty(resultFromServer.Result.ToString().Trim(new char[] { '[', ']' })))
                    {
                        NoNewVesionVisible = Visibility.Visible;
                        return;
                    }
                    var softInfo = JsonConvert.DeserializeObject<SoftwareInfo[]>(resultFromServer.Result.ToString());
                    // Only the first release in the returned array is used.
                    UpdateSoftInfo = softInfo[0];
                    // Description is itself a JSON object with per-language notes under "Chinese"
                    // and "English"; a missing key leaves the notes empty.
                    var desc = JsonConvert.DeserializeObject<JObject>(UpdateSoftInfo.Description);
                    // The language check is case-insensitive through ToUpper; any language other
                    // than these two Chinese names falls back to the English notes.
                    if (ConstValue.Language.ToUpper() == "ZH-CN" || ConstValue.Language.ToUpper() == "CHINESE")
                    {
                        if (desc.TryGetValue("Chinese", out JToken chinesetoken))
                        {
                            UpgradeInfo = chinesetoken.ToString();
                        }
                        else
                        {
                            UpgradeInfo = "";
                        }
                    }
                    else
                    {
                        if (desc.TryGetValue("English", out JToken englishtoken))
                        {
                            UpgradeInfo = englishtoken.ToString();
                        }
                        else
                        {
                            UpgradeInfo = "";
                        }
                    }

                    // 判断FTPServer 是否畅
                    if (!FTPHelper.Instance.CheckFTP())
                    {
                        NoNetVersionVisible = Visibility.Visible;
                        return;
                    }
                    // IgnoreFileName is a comma-separated list, upper-cased so the later
                    // comparison with upper-cased manifest names ignores case; e.g. "a.dll,B.txt"
                    // becomes A.DLL and B.TXT. Entries are not trimmed, so a space after a comma
                    // becomes part of a name.
                    var ignorefilesName = ConfigurationManager.AppSettings["IgnoreFileName"].ToUpper().Split(new char[] { ',' }).ToList();
                    SotfFTPUrl = UpdateSoftInfo.PackageUrl;
                    // Lists the package's Bin folder. If it has no SoftFileList.xml, the release
                    // counts as having no update, not as a network failure.
                    var fileDirstrs = FTPHelper.Instance.GetFileDirectoriesList(SotfFTPUrl + "/Bin", 1);
                    //文件包2.4.1增加文件时没有时需要根据目录来确认
                    if (!fileDirstrs.Exists(r => r.ToUpper().Contains("SOFTFILELIST.XML")))
                    {
                        NoNewVesionVisible = Visibility.Visible;
                        return;
                    }
                    // The manifest is downloaded into memory, decrypted with DataFileKeyCodec and
                    // then XML-deserialized into packages. A failed download shows the no-network
                    // page, while a failed decrypt or parse shows no new version.
                    if (!FTPHelper.Instance.Download(SotfFTPUrl + "/" + "Bin" + "/SoftFileList.xml", out MemoryStream stream))
                    {
                        NoNetVersionVisible = Visibility.Visible;
                        return;
                    }
                    byte[] dats = null;
                    bool resu = DataFileKeyCodec.DecryptData(stream.ToArray(), ref dats);
                    stream.Close();
                    packages = new List<PackageFileInfo>();
                    if (!resu || !XmlHelper.DeSerializeData(dats, ref packages))
                    {
                        NoNewVesionVisible = Visibility.Visible;
                        return;
                    }
                    // BaseDirectory ends with a separator, so GetParent returns the base folder
                    // itself and Parent moves one level up; e.g. base C:\App\Bin\ gives root
                    // C:\App.
                    var appRootDir = Directory.GetParent(AppDomain.CurrentDomain.BaseDirectory).Parent.FullName;
                    softDir = appRootDir;
                    SystemLogger.WriteLog("Running Directory:" + appRootDir);
                    local = CommonMethod.CaculatorFileInfos(appRootDir);
                    // A manifest entry is added to diff unless its file name is in the ignore list
                    // or some local entry Equals it; PackageFileInfo.Equals decides what counts as
                    // a match.
                    foreach (var item in packages)
                    {
                        if (ignorefilesName.Exists(r => r == item.FileName.ToUpper()))
                        {
                            continue;
                        }
                        if (local.Exists(p => p.Equals(item)))
                        {
                            continue;
                        }
                        diff.Add(item);
                    }
                    SystemLogger.WriteLog(string.Format("差异文件数量:{0}", diff.Count));
                    // Records "True" or "False" in UpgradeInfo.txt under the roaming application
                    // data folder. Any older file is deleted first, so the file always reflects
                    // this run.
                    string filepath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"NovaLCT 2012\Config\UpgradeInfo.txt");
                    Directory.CreateDirectory(Path.GetDirectoryName(filepath));
                    if (File.Exists(filepath))
                        File.Delete(filepath);
                    // Showing Confirm and Close through their setters also hides the download and
                    // install buttons.
                    if (diff.Count > 0)
                    {
                        ExistUpgrade = true;
                        File.WriteAllText(filepath, "True");
                        HasNewVerVisible = Visibility.Visible;
                        ConfirmVisible = Visibility.Visible;
                        CloseVisible = Visibility.Visible;
                    }
                    else
                    {
                        File.WriteAllText(filepath, "False");
                        IsLatestVersion = Visibility.Visible;
                    }

                }
                catch (Exception ex)
                {
                    SystemLogger.WriteLog(ex.Message);
                    NoNetVersionVisible = Visibility.Visible;
                }
                finally
                {
                    IsDetecting = false;
                }
            });
        }

        /// <summary>
        /// TipVisible and UpgradeInfoVisible are a pair: making either one visible collapses the
        /// other.
        /// </summary>
        Visibility tipVisible = Visibility.Visible;
        /// <summary>
        /// 欢迎页面信息
        /// </summary>
        public Visibility TipVisible
        {
            get => tipVisible;
            set
            {
                SetProperty(ref tipVisible, value);
                if (value == Visibility.Visible)
                {
                    UpgradeInfoVisible = Visibility.Collapsed;
                }
            }
        }
        /// <summary>
        /// DetectingVersionVisible, NoNewVesionVisible, IsLatestVersion, HasNewVerVisible and
        /// NoNetVersionVisible form one exclusive group: setting any of them to Visible collapses
        /// the others. The chain stops because collapsing a page never collapses anything further.
        /// </summary>
        Visibility detectingVersionVisible;
        /// <summary>
        /// 检查更新界面
        /// </summary>
        public Visibility DetectingVersionVisible
        {
            get => detectingVersionVisible;
            set
            {
                SetProperty(ref detectingVersionVisible, value);
                if (value == Visibility.Visible)
                {
                    IsLatestVersion = Visibility.Collapsed;
                    NoNewVesionVisible = Visibility.Collapsed;
                    HasNewVerVisible = Visibility.Collapsed;
                    NoNetVersionVisible = Visibility.Collapsed;
                }

            }
        }

        Visibility noNewVesionVisible = Visibility.Collapsed;
        /// <summary>
        /// 无新版本
        /// </summary>
        public Visibility NoNewVesionVisible
        {
            get => noNewVesionVisible;
            set
            {
                SetProperty(ref noNewVesionVisible, value);
                if (value == Visibility.Visible)
                {
                    DetectingVersionVisible = Visibility.Collapsed;
                    IsLatestVersion = Visibility.Collapsed;
                    HasNewVerVisible = Visibility.Collapsed;
                    NoNetVersionVisible = Visibility.Collapsed;
                }

            }
        }

        Visibility isLatestVersion = Visibility.Collapsed;
        /// <summary>
        /// 已是最新版本界面
        /// </summary>
        public Visibility IsLatestVersion
        {
            get => isLatestVersion;
            set
            {
                SetProperty(ref isLatestVersion, value);
                if (value == Visibility.Visible)
                {
                    DetectingVersionVisible = Visibility.Collapsed;
                    NoNewVesionVisible = Visibility.Collapsed;
                    HasNewVerVisible = Visibility.Collapsed;
                    NoNetVersionVisible = Visibility.Collapsed;
                }
            }
        }

        Visibility hasNewVerVisible = Visibility.Collapsed;
        /// <summary>
        /// 存在更新界面
        /// </summary>
        public Visibility HasNewVerVisible
        {
            get => hasNewVerVisible;
            set
            {
                SetProperty(ref hasNewVerVisible, value);
                if (value == Visibility.Visible)
                {
                    DetectingVersionVisible = Visibility.Collapsed;
                    NoNewVesionVisible = Visibility.Collapsed;
                    IsLatestVersion = Visibility.Collapsed;
                    NoNetVersionVisible = Visibility.Collapsed;
                }
            }
        }
        Visibility noNetVersion = Visibility.Collapsed;
        /// <summary>
        /// 没有获得战版本信息
        /// </summary>
        public Visibility NoNetVersionVisible
        {
            get => noNetVersion;
            set
            {
                SetProperty(ref noNetVersion, value);
                if (value == Visibility.Visible)
                {
                    IsLatestVersion = Visibility.Collapsed;
                    NoNewVesionVisible = Visibility.Collapsed;
                    HasNewVerVisible = Visibility.Collapsed;
                    DetectingVersionVisible = Visibility.Collapsed;
                }
            }
        }

        Visibility upgradeInfoVisible = Visibility.Collapsed;
        /// <summary>
        /// 升级说明Visible
        /// </summary>
        public Visibility UpgradeInfoVisible
        {
            get => upgradeInfoVisible;
            set
            {
                SetProperty(ref upgradeInfoVisible, value);
                if (value == Visibility.Visible)
                {
                    TipVisible = Visibility.Collapsed;

                }

            }
        }

        /// <summary>
        /// Shows the running progress area during both download and install.
        /// </summary>
        Visibility processVisible = Visibility.Collapsed;

        /// <summary>
        /// 下载页面滚动提示是否可见
        /// </summary>
        public Visibility ProcessVisible
        {
            get => processVisible;
            set => SetProperty(ref processVisible, value);
        }

        private Visibility successIconVisible = Visibility.Collapsed;

        /// <summary>
        /// SuccessIconVisible
        /// </summary>
        public Visibility SuccessIconVisible
        {
            get => successIconVisible;
            set
            {
                SetProperty(ref successIconVisible, value);
            }
        }

        private Visibility failedIconVisible = Visibility.Collapsed;

        /// <summary>
        /// FailedIconVisible
        /// </summary>
        public Visibility FailedIconVisible
        {
            get => failedIconVisible;
            set => SetProperty(ref failedIconVisible, value);
        }
        /// <summary>
        /// Button row that is hidden while a download runs and restored when it ends, whether it
        /// succeeded or failed.
        /// </summary>
        Visibility btnStackPanVisible = Visibility.Visible;
        public Visibility BtnStackPanVisible
        {
            get => btnStackPanVisible;
            set => SetProperty(ref btnStackPanVisible, value);
        }
        Visibility downloadResVisible = Visibility.Collapsed;
        public Visibility DownloadResVisible
        {
            get => downloadResVisible;
            set => SetProperty(ref downloadResVisible, value);
        }
        /// <summary>
        /// ConfirmVisible and CloseVisible share a rule: making either visible hides the download
        /// and install buttons. DownloadBtnVisible and InstallBtnVisible each hide the other three,
        /// so the view shows either confirm and close or a single action button.
        /// </summary>
        Visibility confirmVisible = Visibility.Collapsed;
        public Visibility ConfirmVisible
        {
            get => confirmVisible;
            set
            {
                SetProperty(ref confirmVisible, value);
                if (value == Visibility.Visible)
                {
                    DownloadBtnVisible = Visibility.Collapsed;
                    InstallBtnVisible = Visibility.Collapsed;
                }
            }
        }
        Visibility closeVisible = Visibility.Visible;
        public Visibility CloseVisible
        {
            get => closeVisible;
            set
            {
                SetProperty(ref closeVisible, value);
                if (value == Visibility.Visible)
                {
                    DownloadBtnVisible = Visibility.Collapsed;
                    InstallBtnVisible = Visibility.Collapsed;
                }
            }
        }
        Visibility downloadBtnVisible = Visibility.Collapsed;

        public Visibility DownloadBtnVisible
        {
            get => downloadBtnVisible;
            set
            {
                SetProperty(ref downloadBtnVisible, value);
                if (value == Visibility.Visible)
                {
                    ConfirmVisible = Visibility.Collapsed;
                    CloseVisible = Visibility.Collapsed;
                    InstallBtnVisible = Visibility.Collapsed;

                }
            }
        }
        Visibility installBtnVisible = Visibility.Collapsed;
        public Visibility InstallBtnVisible
        {
            get => installBtnVisible;
            set
            {
                SetProperty(ref installBtnVisible, value);

                if (value == Visibility.Visible)
                {
                    if (value == Visibility.Visible)
                    {
                        ConfirmVisible = Visibility.Collapsed;
                        CloseVisible = Visibility.Collapsed;
                        DownloadBtnVisible = Visibility.Collapsed;
                    }
                }
            }
        }
        #endregion
        #region ICommand

        /// <summary>
        /// 是否现在检查是否更新
        /// </summary>
        private RelayCommand confirmUpgrade;
        /// <summary>
        /// ConfirmUpgrade
        /// </summary>
        public ICommand ConfirmUpgrade
        {
            // Each command is created on first access and reused afterwards.
            get
            {
                if (confirmUpgrade == null)
                {
                    confirmUpgrade = new RelayCommand(PerformConfirmUpgrade);
                }
                return confirmUpgrade;
            }
        }

        /// <summary>
        /// Moves from the welcome tip and confirm buttons to the upgrade notes with the download
        /// button. Setting UpgradeInfoVisible to Visible also collapses TipVisible.
        /// </summary>
        private void PerformConfirmUpgrade(object commandParameter)
        {
            TipVisible = Visibility.Collapsed;
            ConfirmVisible = Visibility.Collapsed;
            DownloadBtnVisible = Visibility.Visible;
            UpgradeInfoVisible = Visibility.Visible;
        }

        private RelayCommand closeCmd;
        /// <summary>
        /// CloseCmd
        /// </summary>
        public ICommand CloseCmd
        {
            get
            {
                if (closeCmd == null)
                {
                    closeCmd = new RelayCommand(PerformCloseCmd);
                }
                return closeCmd;
            }
        }

        /// <summary>
        /// Makes sure UPGRADE_TEMP1 exists. In Stratup mode it also replaces UpgradeTag.txt under
        /// UPGRADE_TEMP with the current time formatted as yyyy-MM-dd HH:mm:ss. It then exits the
        /// application with code 0.
        /// </summary>
        private void PerformCloseCmd(object commandParameter)
        {
            string filepath = Path.Combine(ConstValue.UPGRADE_TEMP, "UpgradeTag.txt");
            string updatedir1 = ConstValue.UPGRADE_TEMP1;
            if (!Directory.Exists(updatedir1)) { Directory.CreateDirectory(updatedir1); }
            if (Mode == UpgradeEnum.Stratup)
            {
                if (File.Exists(filepath))
                    File.Delete(filepath);
                File.WriteAllText(filepath, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            }
            App.Exit(0);

        }
        private string upgradeInfo = "";

        /// <summary>
        /// 升级说明
        /// </summary>
        public string UpgradeInfo
        {
            get => upgradeInfo;
            set => SetProperty(ref upgradeInfo, value);
        }

        private RelayCommand downloadCmd;
        /// <summary>
        /// DownloadCmd
        /// </summary>
        public ICommand DownloadCmd
        {
            get
            {
                if (downloadCmd == null)
                {
                    downloadCmd = new RelayCommand(PerformDownloadCmd);
                }
                return downloadCmd;
            }
        }
        /// <summary>
        /// Resets the UI, builds the download folder from the package URL, queues the download on
        /// the dispatcher and waits for it. On success it shows the install button; on failure it
        /// shows the download button again so the user can retry.
        /// </summary>
        private void PerformDownloadCmd(object commandParameter)
        {
            StepDownloadInit();
            // Leading slashes are trimmed because Path.Combine drops the first path when the
            // second is rooted; e.g. "/soft/2.0" becomes SOFTWARE_TEMP\soft\2.0 rather than
            // \soft\2.0.
            downloadDir = Path.Combine(ConstValue.SOFTWARE_TEMP, SotfFTPUrl.TrimStart(new char[] { '/', '\\' }));
            // A package URL that resolves outside SOFTWARE_TEMP, for example through ".."
            // segments, is reported as a failed download before any folder is created.
            if (!IsPathInside(ConstValue.SOFTWARE_TEMP, downloadDir))
            {
                BtnStackPanVisible = Visibility.Visible;
                DownloadBtnVisible = Visibility.Visible;
                ResultString = LanguageHelper.GetLanguageResource("DownloadError", "下载失败");
                ResultBg = Brushes.Red;
                SuccessIconVisible = Visibility.Collapsed;
                FailedIconVisible = Visibility.Visible;
                DownloadResVisible = Visibility.Visible;
                return;
            }
            if (!Directory.Exists(downloadDir))
            {
                Directory.CreateDirectory(downloadDir);
            }
            bool isComplate = false;
            bool isSuccess = false;
            // Files left in the download folder by an earlier attempt count as already done:
            // progress starts at their count, and DownloadFile skips those whose path and size
            // match the manifest.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                //1:检查本地是不是存在这个文件夹
                List<string> localDicFiles = Directory.GetFiles(downloadDir, "*.*", SearchOption.AllDirectories).ToList();
                int existCount = localDicFiles.Count;
                fileIndex = existCount;
                SetProcessValue(fileIndex);
                isComplate = DownloadFile(downloadDir, localDicFiles, existCount, ref downloadFiles, out isSuccess);
            }));
            ProcessVisible = Visibility.Visible;
            // Loops until the queued work sets isComplate. DownloadFile returns true on every
            // path, so completion and outcome are kept apart, and the outcome arrives in
            // isSuccess.
            while (!isComplate)
            {
                CommonMethod.Delay(100, 10);
            }

            BtnStackPanVisible = Visibility.Visible;

            if (isSuccess)
            {
                InstallBtnVisible = Visibility.Visible;
                ResultString = LanguageHelper.GetLanguageResource("DownloadCmoplate", "下载完成");
                ResultBg = Brushes.Green;
                SuccessIconVisible = Visibility.Visible;
                FailedIconVisible = Visibility.Collapsed;

            }
            else
            {
                DownloadBtnVisible = Visibility.Visible;
                ResultString = LanguageHelper.GetLanguageResource("DownloadError", "下载失败");
                ResultBg = Brushes.Red;
                SuccessIconVisible = Visibility.Collapsed;
                FailedIconVisible = Visibility.Visible;
            }
            ProcessVisible = Visibility.Collapsed;
            DownloadResVisible = Visibility.Visible;
        }

        /// <summary>
        /// Resets buttons, icons and colors to green before each attempt, so a previous failure's
        /// red state does not carry over.
        /// </summary>
        private void StepDownloadInit()
        {
            DownloadBtnVisible = Visibility.Collapsed;
            BtnStackPanVisible = Visibility.Collapsed;
            SuccessIconVisible = Visibility.Collapsed;
            FailedIconVisible = Visibility.Collapsed;
            DownloadResVisible = Visibility.Collapsed;
            ResultBg = Brushes.Green;
            ProcessFg = Brushes.Green;
        }

        private double processValue = 0;

        /// <summary>
        /// 进度值
        /// </summary>
        public double ProcessValue
        {
            get => processValue;
            set => SetProperty(ref processValue, value);
        }
        /// <summary>
        /// 差异文件
        /// </summary>
        /// <param name="downloadDir">差异文件要下载位置</param>
        /// <param name="exisFiles">目标文件</param>
        /// <param name="index">下载文件的进度值</param>
        /// <param name="downloadFiles">成功下载之后的文件</param>
        /// <param name="downloadResult">下载结果</param>
        public bool DownloadFile(string downloadDir, List<string> exisFiles, int index, ref List<string> downloadFiles, out bool downloadResult)
        {
            // The return value only means the call finished: it is true on every path, and
            // downloadResult holds the outcome. The first failure stops the loop and leaves files
            // already fetched on disk for a later attempt.
            downloadResult = false;
            int record = index;
            string rootTarget = downloadDir;
            downloadFiles.Clear();
            // Points the shared FTP helper at the configured FTP URI before checking the
            // connection.
            FTPHelper.Instance.FTPURI = ConstValue.FTP_URI;
            if (FTPHelper.Instance.CheckFTP())
            {
                foreach (var packageFile in diff)
                {
                    // An entry whose path still contains a backslash after its leading ones are
                    // removed lives in a subfolder; e.g. "\Bin\Plugins\a.dll" gives
                    // downloadDir\Bin\Plugins, while "\a.dll" goes straight into downloadDir. The
                    // subfolder is checked to lie inside downloadDir before it is created.
                    if (packageFile.FilePath.TrimStart(new char[] { '\\' }).IndexOf('\\') > 0)
                    {
                        rootTarget = downloadDir + "\\" + packageFile.FilePath.TrimStart(new char[] { '\\' }).Substring(0, packageFile.FilePath.TrimStart(new char[] { '\\' }).LastIndexOf('\\'));
                        if (!IsPathInside(downloadDir, rootTarget))
                        {
                            ProcessFg = Brushes.Red;
                            downloadResult = false;
                            return true;
                        }
                        if (!Directory.Exists(rootTarget))
                        {
                            Directory.CreateDirectory(rootTarget);
                        }
                    }
                    else
                    {
                        rootTarget = downloadDir;
                    }
                    // The full file path is checked as well, since a file name containing
                    // separators or ".." could still leave the download folder.
                    string file = Path.Combine(rootTarget, packageFile.FileName);
                    if (!IsPathInside(downloadDir, file))
                    {
                        ProcessFg = Brushes.Red;
                        downloadResult = false;
                        return true;
                    }
                    // Skips a file that already exists at the same full path with the manifest's
                    // size. A size mismatch marks a partial or stale file, which is deleted and
                    // fetched again. Skipped files do not advance record, because the starting
                    // index already counted them.
                    if (exisFiles.Exists(r => new FileInfo(r).FullName == new FileInfo(file).FullName && new FileInfo(r).Length == packageFile.FileSize))
                    {
                        // 文本不用覆盖
                        continue;
                    }
                    if (File.Exists(file))
                    {
                        File.Delete(file);
                    }
                    // The remote path is the package URL followed directly by the manifest's
                    // relative path.
                    if (FTPHelper.Instance.Download(SotfFTPUrl + packageFile.FilePath, file))
                    {
                        downloadFiles.Add(file);
                        record++;
                        SetProcessValue(record);
                    }
                    else
                    {
                        ProcessFg = Brushes.Red;
                        downloadResult = false;
                        return true;
                    }
                }
                // Union adds the files that were already in the folder, so the install step sees
                // every downloaded file. Paths appearing in both lists are kept once only if their
                // strings match exactly.
                downloadFiles = downloadFiles.Union(exisFiles).ToList();
                downloadResult = true;
                return true;
            }
            else
            {
                ProcessFg = Brushes.Red;
                downloadResult = false;
                return true;
            }
        }
        /// <summary>
        /// Resolves both paths to absolute form, strips trailing separators, and accepts the path
        /// if it equals the base or starts with the base plus a backslash, ignoring case. E.g. with
        /// base C:\T, path C:\T\x passes; C:\T2\x fails because the separator is required;
        /// C:\T\..\x resolves to C:\x and fails. An empty base means the current directory, and any
        /// exception from GetFullPath counts as outside.
        /// </summary>
        private static bool IsPathInside(string baseDir, string path)
        {
            try
            {
                string fullBase = Path.GetFullPath(string.IsNullOrEmpty(baseDir) ? "." : baseDir).TrimEnd('\\', '/');
                string fullPath = Path.GetFullPath(path).TrimEnd('\\', '/');
                return fullPath.Equals(fullBase, StringComparison.OrdinalIgnoreCase)
                    || fullPath.StartsWith(fullBase + "\\", StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Percent of diff done; e.g. 3 of 8 files gives 37.5 with the text "37.50". Values above
        /// 100, which occur when the folder already held more files than diff, show as "100" while
        /// ProcessValue keeps the larger number. With diff empty, the double division gives NaN at
        /// zero files and infinity otherwise.
        /// </summary>
        private void SetProcessValue(int fileIndex)
        {
            ProcessValue = fileIndex * 100.00 / diff.Count;
            ProcessValueText = ProcessValue > 100 ? "100" : ProcessValue.ToString("F2");
            CommonMethod.Delay(20, 5);
        }

        private Brush processFg = Brushes.Green;
        /// <summary>
        /// 进度值的当前状态颜色
        /// </summary>
        public Brush ProcessFg
        {
            get => processFg;
            set => SetProperty(ref processFg, value);
        }
        private RelayCommand installCmd;
        /// <summary>
        /// InstallCmd
        /// </summary>
        public ICommand InstallCmd
        {
            get
            {
                if (installCmd == null)
                {
                    installCmd = new RelayCommand(PerformInstallCmd);
                }
                return installCmd;
            }
        }

        /// <summary>
        /// Steps in order: call CommonMethod.ExitProcess; back up every file under softDir into
        /// SOFTWARE_BACKUP\SoftName\LocalSoftVer; copy the downloaded diff files over the installed
        /// tree; delete the download folder; save the upgrade record; start the software from
        /// softDir; exit. If the backup fails, nothing is overwritten and the install button
        /// returns.
        /// </summary>
        private void PerformInstallCmd(object commandParameter)
        {
            CommonMethod.ExitProcess();
            ProcessValue = 0;
            fileIndex = 0;
            ResultBg = Brushes.Green;
            maxCount = local.Count + diff.Count;
            SuccessIconVisible = Visibility.Collapsed;
            DownloadResVisible = Visibility.Collapsed;
            ProcessVisible = Visibility.Visible;
            InstallBtnVisible = Visibility.Collapsed;
            // The backup list is taken before old backups are pruned, so it holds exactly the
            // installed files at this moment.
            List<string> backFiles = Directory.GetFiles(softDir, "*.*", SearchOption.AllDirectories).ToList();
            ClearBackupDirectory();
            if (BackupSoftWare(backFiles, SoftName + "\\" + LocalSoftVer))
            {
                ProcessName = LanguageHelper.GetLanguageResource("Overwirting", "开始覆盖");
                foreach (var dfile in downloadFiles)
                {
                    // A downloaded file is copied only if some diff entry's FilePath occurs in it
                    // past position 0, after forward slashes become backslashes. Replacing the
                    // download folder prefix with softDir keeps the relative layout; e.g.
                    // downloadDir\Bin\a.dll goes to softDir\Bin\a.dll.
                    if (diff.Exists(r => dfile.Replace('/', '\\').IndexOf(r.FilePath) > 0))
                    {
                        string target = dfile.Replace(downloadDir, softDir);
                        string targetDowFir = target.Substring(0, target.LastIndexOf("\\"));
                        if (!Directory.Exists(targetDowFir))
                        {
                            Directory.CreateDirectory(targetDowFir);
                        }
                        // If the target cannot be overwritten, for instance because it is locked,
                        // the file is written beside it with a ".utmp" suffix; an exception from
                        // that second copy is not caught here.
                        try
                        {
                            File.Copy(dfile, target, true);
                        }
                        catch (Exception)
                        {
                            File.Copy(dfile, target + ".utmp", true);
                        }
                        // Shares fileIndex with the backup loop, so the backed-up and copied files
                        // together count toward maxCount.
                        ProcessValue = ++fileIndex * 100.00 / maxCount;
                        ProcessValueText = ProcessValue > 100 ? "100" : ProcessValue.ToString("F2");
                        CommonMethod.Delay(10, 10);
                    }
                }
                ProcessValue = 100;
                ProcessValueText = ProcessValue > 100 ? "100" : ProcessValue.ToString("F2");
                Directory.Delete(downloadDir, true);
                CommonMethod.SaveUpgradeInfo(UpdateType.Software, SoftName, LocalSoftVer, UpdateSoftInfo);
                CommonMethod.StartProcess(softDir);
                App.Exit(0);
            }
            else
            {
                ResultBg = Brushes.Red;
                InstallBtnVisible = Visibility.Visible;
                ProcessVisible = Visibility.Collapsed;

            }

        }
        /// <summary>
        /// Prunes the subfolders of SOFTWARE_BACKUP in two passes. Folders last written more than
        /// 90 days ago are deleted first; of the rest, only the three most recently created are
        /// kept, so five recent folders leave three. Any error is logged and ignored, so pruning
        /// never stops an install.
        /// </summary>
        private void ClearBackupDirectory()
        {
            // 删除软件升级缓存备份文件夹里面时间超过3个月的备份文件
            try
            {
                List<DirectoryInfo> directoryInfos = new List<DirectoryInfo>();
                foreach (string subdirectory in Directory.GetDirectories(ConstValue.SOFTWARE_BACKUP))
                {
                    DirectoryInfo dirInfo = new DirectoryInfo(subdirectory);
                    if (dirInfo.Exists && (DateTime.Now - dirInfo.LastWriteTime).TotalDays > 90)
                    {
                        Directory.Delete(subdirectory, true);
                    }
                    else
                    {
                        directoryInfos.Add(dirInfo);
                    }
                }
                directoryInfos = directoryInfos.OrderByDescending(r => r.CreationTime).ToList();
                var directoryInfosDelete = directoryInfos.Skip(3);

                foreach (DirectoryInfo dir in directoryInfosDelete)
                {
                    Directory.Delete(dir.FullName, true);
                }
            }
            catch (Exception ex)
            {
                SystemLogger.WriteLog(ex.Message);
            }

        }

        /// <summary>
        /// Deletes any existing backup for this name and version, then mirrors each file under
        /// softDir into it, keeping relative paths; e.g. softDir\Bin\a.dll goes to
        /// backpath\Bin\a.dll. Any exception is logged and returns false, before any installed file
        /// has been overwritten.
        /// </summary>
        private bool BackupSoftWare(List<string> backFiles, string loaclpath)
        {
            try
            {
                ProcessName = LanguageHelper.GetLanguageResource("Backingup", "开始备份");
                string backpath = Path.Combine(ConstValue.SOFTWARE_BACKUP, loaclpath);
                if (Directory.Exists(backpath))
                {
                    Directory.Delete(backpath, true);
                }
                Directory.CreateDirectory(backpath);
                foreach (var backFile in backFiles)
                {
                    // The relative path comes from removing softDir from the string, which relies
                    // on each path starting with softDir as Directory.GetFiles returns it.
                    string relaFilePath = backFile.Replace(softDir, "");
                    string backTarget = Path.Combine(backpath, relaFilePath.TrimStart(new char[] { '\\' }));
                    string backTargetDir = new FileInfo(backTarget).Directory.FullName;
                    if (!Directory.Exists(backTargetDir))
                    {
                        Directory.CreateDirectory(backTargetDir);
                    }
                    File.Copy(backFile, backTarget, true);
                    ProcessValue = ++fileIndex * 100.00 / maxCount;
                    ProcessValueText = ProcessValue > 100 ? "100" : ProcessValue.ToString("F2");
                    CommonMethod.Delay(10, 10);
                }
                return true;
            }
            catch (Exception ex)
            {
                SystemLogger.WriteLog(ex.Message);
                return false;
            }
        }
        private string processValueText;

        /// <summary>
        /// 进度值Text形式
        /// </summary>
        public string ProcessValueText
        {
            get => processValueText;
            set => SetProperty(ref processValueText, value);
        }
        private Geometry resultData;

        /// <summary>
        /// 结果Data
        /// </summary>
        public Geometry ResultData
        {
            get => resultData;
            set => SetProperty(ref resultData, value);
        }
        private string resultString;
        /// <summary>
        /// 运行结果
        /// </summary>
        public string ResultString
        {
            get => resultString;
            set => SetProperty(ref resultString, value);
        }
        private Brush resultBg;

        /// <summary>
        /// 结果Color
        /// </summary>
        public Brush ResultBg
        {
            get => resultBg;
            set => SetProperty(ref resultBg, value);
        }

        /// <summary>
        /// Starts as the localized "Downloading" text, with the fallback given inline; the install
        /// step later switches it to the backup and overwrite labels.
        /// </summary>
        private string processName = LanguageHelper.GetLanguageResource("Downloading", "正在下载");

        /// <summary>
        /// 进度值带名称的形式
        /// </summary>
        public string ProcessName
        {
            get => processName;
            set => SetProperty(ref processName, value);
        }
        #endregion

    }
}
