using AutoUpgrade.Entities;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography;
using System.Threading;
using System.Windows.Threading;

namespace AutoUpgrade.Utils
{
    /// <summary>
    /// The updater's shared steps: file lists, waiting, and stopping and starting the main program.
    /// </summary>
    public static class CommonMethod
    {
        /// <summary>
        /// The main program's process name; its exe lies in the install directory.
        /// </summary>
        private const string MainProgram = "NovaGigabitController";

        /// <summary>
        /// One entry per file below rootDir, with its path below rootDir, size and MD5.
        /// </summary>
        public static List<PackageFileInfo> CaculatorFileInfos(string rootDir)
        {
            List<PackageFileInfo> infos = new List<PackageFileInfo>();
            string root = Path.GetFullPath(rootDir).TrimEnd('\\', '/');
            using (MD5 md5 = MD5.Create())
            {
                foreach (string file in Directory.GetFiles(root, "*.*", SearchOption.AllDirectories))
                {
                    FileInfo fileInfo = new FileInfo(file);
                    using (FileStream stream = File.OpenRead(file))
                    {
                        infos.Add(new PackageFileInfo
                        {
                            FileName = fileInfo.Name,
                            FilePath = file.Substring(root.Length).Replace('/', '\\'),
                            FileSize = fileInfo.Length,
                            FileMD5 = BitConverter.ToString(md5.ComputeHash(stream)).Replace("-", ""),
                        });
                    }
                }
            }
            return infos;
        }

        /// <summary>
        /// Waits the given milliseconds, letting the window's queued work run every step.
        /// </summary>
        public static void Delay(int milliseconds, int step)
        {
            Stopwatch watch = Stopwatch.StartNew();
            do
            {
                DispatcherFrame frame = new DispatcherFrame();
                Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => frame.Continue = false));
                Dispatcher.PushFrame(frame);
                Thread.Sleep(step);
            }
            while (watch.ElapsedMilliseconds < milliseconds);
        }

        /// <summary>
        /// Ends the running main program so its files can be written.
        /// </summary>
        public static void ExitProcess()
        {
            foreach (Process process in Process.GetProcessesByName(MainProgram))
            {
                process.Kill();
                process.WaitForExit(5000);
            }
        }

        /// <summary>
        /// Starts the main program in the install directory.
        /// </summary>
        public static void StartProcess(string installDir)
        {
            ProcessStartInfo info = new ProcessStartInfo(Path.Combine(installDir, MainProgram + ".exe"))
            {
                WorkingDirectory = installDir,
            };
            Process.Start(info);
        }

        /// <summary>
        /// Appends a record of the upgrade to UPGRADE_TEMP\UpgradeRecord.txt.
        /// </summary>
        public static void SaveUpgradeInfo(UpdateType type, string softName, string oldVersion, SoftwareInfo newInfo)
        {
            Directory.CreateDirectory(ConstValue.UPGRADE_TEMP);
            string line = string.Format("{0:yyyy-MM-dd HH:mm:ss}\t{1}\t{2}\t{3}\t{4}", DateTime.Now, type, softName, oldVersion, newInfo?.Version);
            File.AppendAllText(Path.Combine(ConstValue.UPGRADE_TEMP, "UpgradeRecord.txt"), line + Environment.NewLine);
        }

        /// <summary>
        /// Frees memory no longer used.
        /// </summary>
        public static void GCMemary()
        {
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }
    }
}
