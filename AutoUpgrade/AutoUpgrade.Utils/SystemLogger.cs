/*
 * Appends timestamped lines to AutoUpgrade.log under ConstValue.UPGRADE_TEMP. A static lock
 * serializes writers within the process, and an IOException is swallowed so it never reaches the
 * caller.
 */
using System;
using System.IO;

namespace AutoUpgrade.Utils
{
    /// <summary>
    /// The updater's log, UPGRADE_TEMP\AutoUpgrade.log.
    /// </summary>
    public static class SystemLogger
    {
        private static readonly object _lock = new object();

        /// <summary>
        /// Appends the lines with the time.
        /// </summary>
        public static void WriteLog(params string[] lines)
        {
            try
            {
                lock (_lock)
                {
                    // Runs on every call so the folder exists before the first append; it does
                    // nothing when the folder is already there.
                    Directory.CreateDirectory(ConstValue.UPGRADE_TEMP);
                    // Taken once per call, so every line passed in one call carries the same
                    // timestamp.
                    string time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    foreach (string line in lines)
                    {
                        File.AppendAllText(Path.Combine(ConstValue.UPGRADE_TEMP, "AutoUpgrade.log"), time + " " + line + Environment.NewLine);
                    }
                }
            }
            catch (IOException)
            {
            }
        }
    }
}
