/*
 * Lets the user pick a zip upgrade package, unpacks it on a background task, decrypts and
 * deserializes the package's file list, and keeps only the entries that differ from the files
 * already installed. A later upgrade command copies every installed file into a backup folder,
 * then writes each differing file's bytes from the package over the install folder, starts a
 * process there and exits. Detection fills ZipFileData, DiffFileInfo and softDir, and the upgrade
 * reads them, so the upgrade command depends on a finished detection. The Visibility properties
 * act as one group of mutually exclusive panels.
 */
using AutoUpgrade.Controls;
using AutoUpgrade.Entities;
using AutoUpgrade.Utils;
using Microsoft.Win32;
using Nova.Codec.KeyCodec;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using SysTasks = System.Threading.Tasks;

namespace AutoUpgrade.ViewModel
{
    public class UpgradeSoftZipVM : ViewModelBase
    {
        private int replaceFileCount;
        private double curFileIndex;
        private bool upgradeEnable;
        private string zipFilePath;
        private RelayCommand selectZipFileCommad;
        private Visibility showProcessVisible = Visibility.Collapsed;
        private string softDir;
        private Visibility tipsVisible = Visibility.Visible;
        private Visibility sameWithLocalVisible = Visibility.Collapsed;
        private Visibility watingVisible = Visibility.Collapsed;
        private Visibility fileInfoVisible = Visibility.Collapsed;
        private Visibility errorInfoVisible = Visibility.Collapsed;
        RelayCommand upgradeCmd;

        /// <summary>
        /// Replaced as a whole by the deserialized package file list on each detection, not
        /// appended to.
        /// </summary>
        public List<PackageFileInfo> UpgradeFileInfo = new List<PackageFileInfo>();

        /// <summary>
        /// Package entries that no installed file matches; cleared at each file selection and
        /// refilled by detection, then used as the work list for the upgrade.
        /// </summary>
        public List<PackageFileInfo> DiffFileInfo = new List<PackageFileInfo>();

        /// <summary>
        /// Unzipped package contents, looked up by package-relative paths with a leading backslash,
        /// the same form as the file list's key and each entry's FilePath.
        /// </summary>
        public Dictionary<string, byte[]> ZipFileData = new Dictionary<string, byte[]>();

        public int ReplaceFileCount
        {
            get { return replaceFileCount; }
            set { this.SetProperty(ref replaceFileCount, value); }
        }

        /// <summary>
        /// Holds a percentage from 0 to 100, not a file position; the backup and the writes both
        /// compute it from a shared counter.
        /// </summary>
        public double CurFileIndex
        {
            get { return curFileIndex; }
            set { this.SetProperty(ref curFileIndex, value); }
        }

        public Visibility ShowProcessVisible
        {
            get { return showProcessVisible; }
            set { this.SetProperty(ref showProcessVisible, value); }
        }

        public bool UpgradeEnable
        {
            get { return upgradeEnable; }
            set { this.SetProperty(ref upgradeEnable, value); }
        }

        /// <summary>
        /// Making one panel visible collapses the other four. Setting a panel to Collapsed skips
        /// the branch, so the chained setters do not recurse back into each other.
        /// </summary>
        public Visibility WatingVisible
        {
            get { return watingVisible; }
            set
            {
                this.SetProperty(ref watingVisible, value);
                if (value == Visibility.Visible)
                {
                    this.FileInfoVisible = Visibility.Collapsed;
                    this.ErrorInfoVisible = Visibility.Collapsed;
                    this.TipsVisible = Visibility.Collapsed;
                    this.SameWithLocalVisible = Visibility.Collapsed;

                }
            }
        }

        public Visibility SameWithLocalVisible
        {
            get { return sameWithLocalVisible; }
            set
            {

                this.SetProperty(ref sameWithLocalVisible, value);
                if (value == Visibility.Visible)
                {
                    this.FileInfoVisible = Visibility.Collapsed;
                    this.ErrorInfoVisible = Visibility.Collapsed;
                    this.TipsVisible = Visibility.Collapsed;
                    this.WatingVisible = Visibility.Collapsed;
                }
            }
        }

        public Visibility TipsVisible
        {
            get { return tipsVisible; }
            set
            {
                this.SetProperty(ref tipsVisible, value);
                if (value == Visibility.Visible)
                {
                    this.FileInfoVisible = Visibility.Collapsed;
                    this.ErrorInfoVisible = Visibility.Collapsed;
                    this.SameWithLocalVisible = Visibility.Collapsed;
                    this.WatingVisible = Visibility.Collapsed;
                }
            }
        }

        public string ZipFilePath
        {
            get { return zipFilePath; }
            set { this.SetProperty(ref zipFilePath, value); }
        }

        public Visibility FileInfoVisible
        {
            get { return fileInfoVisible; }
            set
            {
                this.SetProperty(ref fileInfoVisible, value);

                if (value == Visibility.Visible)
                {
                    this.TipsVisible = Visibility.Collapsed;
                    this.ErrorInfoVisible = Visibility.Collapsed;
                    this.SameWithLocalVisible = Visibility.Collapsed;
                    this.WatingVisible = Visibility.Collapsed;
                }
            }
        }

        public Visibility ErrorInfoVisible
        {
            get { return errorInfoVisible; }
            set
            {
                this.SetProperty(ref errorInfoVisible, value);
                if (value == Visibility.Visible)
                {
                    this.FileInfoVisible = Visibility.Collapsed;
                    this.TipsVisible = Visibility.Collapsed;
                    this.SameWithLocalVisible = Visibility.Collapsed;
                    this.WatingVisible = Visibility.Collapsed;
                }
            }
        }


        public ICommand SelectZipFileCommad
        {
            get
            {
                if (selectZipFileCommad == null)
                {
                    selectZipFileCommad = new RelayCommand(PerformSelectZipFileCommad);
                }
                return selectZipFileCommad;
            }
        }

        /// <summary>
        /// Progress and the difference list are reset before the dialog opens, so a cancelled
        /// dialog still leaves them empty.
        /// </summary>
        private void PerformSelectZipFileCommad(object commandParameter)
        {
            this.ShowProcessVisible = Visibility.Collapsed;
            CurFileIndex = 0;
            this.DiffFileInfo.Clear();

            OpenFileDialog openFile = new OpenFileDialog()
            {
                Filter = LanguageHelper.GetLanguageResource("ZipFile", "zip压缩文件") + "|*.zip",
                Multiselect = false,
                Title = LanguageHelper.GetLanguageResource("SelectUpPackage", "选择升级包文件")
            };
            if (openFile.ShowDialog() == true)
            {
                string fileName = openFile.FileName;
                // The waiting panel is set before the task starts, so the task's result panel
                // replaces it.
                WatingVisible = Visibility.Visible;
                DetectingLoaclDiffence(fileName);
            }

        }

        /// <summary>
        /// Runs the detection without awaiting it. An early return is not a fault, so the
        /// continuation only runs when an exception escapes, and the early return just shows the
        /// error panel.
        /// </summary>
        private void DetectingLoaclDiffence(string fileName)
        {
            SysTasks.Task.Factory.StartNew(() =>
            {
                using (Stream zipFileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                {
                    ZipFileData = ZipHelper.UnZip(zipFileStream);
                }
                // A package that unzips to null or to no entries is rejected before any lookup.
                if (ZipFileData == null || ZipFileData.Count <= 0)
                {
                    ErrorInfoVisible = Visibility.Visible;
                    return;
                }
                byte[] encryptedFileList;
                // The file list must be stored under exactly this key; a package without it shows
                // the error panel.
                if (!ZipFileData.TryGetValue(@"\Bin\SoftFileList.xml", out encryptedFileList))
                {
                    this.ErrorInfoVisible = Visibility.Visible;
                    return;
                }

                byte[] data = null;
                if (!DataFileKeyCodec.DecryptData(encryptedFileList, ref data))
                {
                    ErrorInfoVisible = Visibility.Visible;
                    return;
                }
                // Deserializing through a ref argument replaces UpgradeFileInfo with the package's
                // list.
                if (!XmlHelper.DeSerializeData<List<PackageFileInfo>>(data, ref UpgradeFileInfo))
                {
                    ErrorInfoVisible = Visibility.Visible;
                    return;
                }
                //获取全局配置忽略的文件名
                List<String> IgnoreFileName = ConfigurationManager.AppSettings["IgnoreFileName"].ToUpper().Split(',').ToList();

                // When BaseDirectory ends with a separator, as it usually does, GetParent only
                // drops that separator and Parent goes one level up. For example, a base of
                // C:\Soft\Upgrade\ gives C:\Soft, the folder one level above this program's
                // folder.
                this.softDir = Directory.GetParent(AppDomain.CurrentDomain.BaseDirectory).Parent.FullName;
                SystemLogger.WriteLog("Running Directory:" + softDir);
                var localFileInfos = CommonMethod.CaculatorFileInfos(softDir);
                // Ignored names come from the IgnoreFileName setting, uppercased and split on
                // commas. They are compared with the uppercased FileName, so matching ignores
                // case, but entries are not trimmed and a space after a comma becomes part of the
                // name.
                foreach (var item in UpgradeFileInfo)
                {
                    //如果是全局忽略文件则直接跳过 否则走正常逻辑
                    if (IgnoreFileName.Exists(r=>r == item.FileName.ToUpper())) continue;

                    // An entry counts as changed only when no local entry equals it under
                    // PackageFileInfo's Equals.
                    if (!localFileInfos.Exists(p => p.Equals(item)))
                    {
                        DiffFileInfo.Add(item);
                    }
                }
                SystemLogger.WriteLog(string.Format("差异文件数量:{0}", DiffFileInfo.Count));
                // Only this branch stores the path, sets the count and enables the upgrade button.
                // A package identical to the install shows the same-as-local panel instead.
                if (DiffFileInfo.Count > 0)
                {
                    SystemLogger.WriteLog(string.Format("绿色升级，升级文件{0}个", DiffFileInfo.Count));
                    this.ZipFilePath = fileName;

                    FileInfoVisible = Visibility.Visible;
                    this.ShowProcessVisible = Visibility.Visible;
                    this.ReplaceFileCount = DiffFileInfo.Count;
                    UpgradeEnable = true;
                }
                else
                {
                    this.SameWithLocalVisible = Visibility.Visible;
                }

            }).ContinueWith(t =>
            {
                // An unreadable package or a missing setting shows the error panel.
                SystemLogger.WriteLog(t.Exception.InnerException.Message);
                ErrorInfoVisible = Visibility.Visible;
            }, SysTasks.TaskContinuationOptions.OnlyOnFaulted);
        }

        public ICommand UpgradeCmd
        {
            get
            {
                if (upgradeCmd == null)
                {
                    upgradeCmd = new RelayCommand(this.PerformUpgradeCmd);
                }
                return upgradeCmd;
            }
        }

        /// <summary>
        /// Relies on softDir, DiffFileInfo and ZipFileData from the last detection. The local files
        /// are listed after CommonMethod.ExitProcess runs, and the total counts backups plus writes
        /// so the progress bar spans both phases.
        /// </summary>
        private void PerformUpgradeCmd(object commandParameter)
        {
            this.ProcessBg = Brushes.Green;
            this.GridEnable = false;
            CommonMethod.ExitProcess();
            var localSoftFiles = Directory.GetFiles(softDir, "*.*", SearchOption.AllDirectories).ToList();
            var totalCount = localSoftFiles.Count + this.DiffFileInfo.Count;
            int index = 0;

            // No package file is written unless every installed file was backed up first. The
            // counter is passed by ref so write progress continues from where backup progress
            // stopped.
            if (BackupSoftWare(localSoftFiles, "", ref index, totalCount))
            {
                foreach (var item in this.DiffFileInfo)
                {
                    try
                    {
                        SystemLogger.WriteLog(new string[]{"准备替换文件:"+item.FilePath });
                        byte[] content;
                        // A listed path with no bytes in the package is skipped without logging a
                        // replacement or advancing progress.
                        if (this.ZipFileData.TryGetValue(item.FilePath, out content))
                        {
                            SystemLogger.WriteLog(new string[] { "替换文件:" + item.FilePath });
                            // FilePath begins with a backslash, so plain concatenation gives a
                            // full path under softDir.
                            var localPath = softDir + item.FilePath;
                            // Entries whose paths resolve outside softDir are skipped, for example
                            // a FilePath of \..\Other\a.dll with softDir C:\Soft.
                            if (!IsInsideSoftDir(localPath))
                            {
                                SystemLogger.WriteLog(new string[] { "跳过目录外文件:" + item.FilePath });
                                continue;
                            }
                            var localFileInfo = new FileInfo(localPath);
                            var dirInfo = localFileInfo.Directory;
                            // New files may live in folders the install does not have yet, so the
                            // folder is created before writing.
                            if (!dirInfo.Exists)
                            {
                                Directory.CreateDirectory(dirInfo.FullName);
                            }
                            try
                            {
                                File.WriteAllBytes(localPath, content);
                            }
                            catch (Exception)
                            {
                                // A locked or in-use target still receives the new content beside
                                // it as "<name>.utmp", which the main program applies at its next
                                // start, so the upgrade continues instead of failing on that file.
                                File.WriteAllBytes(localPath + ".utmp", content);
                            }
                        }

                    }
                    catch (Exception ex)
                    {
                        SystemLogger.WriteLog(new string[] { ex.Message });
                        continue;
                    }
                    // Progress after each replaced file counts backed-up files plus written files.
                    // With 90 local files and 10 changed files (total 100), the first write gives
                    // 91 * 100 / 100 = 91. A file that is skipped or throws does not advance the
                    // index.
                    this.CurFileIndex = (++index)*100.0 / totalCount;
                    CommonMethod.Delay(20, 10);
                }
                // Reached even if some files were skipped or failed; each failure is only logged.
                CommonMethod.StartProcess(softDir);
                CommonMethod.GCMemary();
                App.Exit(0);

            }
            else
            {
                // On backup failure the bar turns red and nothing is overwritten.
                this.ProcessBg = Brushes.Red;
                CustomerMessageBox.ShowDialog(LanguageHelper.GetLanguageResource("BackupFailed", "备份文件失败!"));
            }

        }
        /// <summary>
        /// Compares full, normalized paths against softDir with one separator appended. For softDir
        /// C:\Soft, the path C:\Soft\..\Other\a.dll becomes C:\Other\a.dll and fails. C:\Soft2\x
        /// also fails, because the prefix is C:\Soft\ rather than C:\Soft. The comparison ignores
        /// case.
        /// </summary>
        private bool IsInsideSoftDir(string path)
        {
            var baseDir = Path.GetFullPath(softDir).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return Path.GetFullPath(path).StartsWith(baseDir, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// 备份软件
        /// </summary>
        /// <returns></returns>
        private bool BackupSoftWare(List<string> backFiles, string loaclpath, ref int index, int totalCount)
        {
            try
            {
                // With an empty loaclpath, as the upgrade passes, the destination is the backup
                // root itself.
                var destinationPath = Path.Combine(ConstValue.SOFTWARE_BACKUP, loaclpath);
                if (Directory.Exists(destinationPath))
                {
                    // Any earlier backup is deleted first, so the folder holds only this run's
                    // copy.
                    Directory.Delete(destinationPath, true);
                }
                Directory.CreateDirectory(destinationPath);

                foreach (var file in backFiles)
                {
                    // Removing the softDir prefix leaves a relative path with a leading backslash,
                    // such as \Bin\a.dll.
                    var relationPath = file.Replace(softDir, "");
                    // The leading backslash is trimmed because Path.Combine would otherwise treat
                    // the second part as rooted and discard the backup root.
                    var destFile = Path.Combine(destinationPath, relationPath.TrimStart('\\'));
                    var dir = new FileInfo(destFile).Directory.FullName;
                    if (!Directory.Exists(dir))
                    {
                        Directory.CreateDirectory(dir);
                    }
                    File.Copy(file, destFile, true);
                    // With 40 installed files and 10 changed files (total 50), the 20th copy gives
                    // 20 * 100 / 50 = 40.
                    this.CurFileIndex = (++index)*100.0 / totalCount;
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


        private Brush processBg = Brushes.Green;
        /// <summary>
        /// Set green when the upgrade starts and red when the backup fails.
        /// </summary>
        public Brush ProcessBg
        {
            get { return processBg; }
            set { this.SetProperty(ref processBg, value); }
        }

        private bool gridEnable = true;
        /// <summary>
        /// Cleared when the upgrade starts.
        /// </summary>
        public bool GridEnable
        {
            get { return gridEnable; }
            set { this.SetProperty(ref gridEnable, value); }
        }


    }
}
