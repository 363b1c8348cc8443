using System;
using System.IO;

namespace Nova.Lct.Framework.Common.Log
{
    /// <summary>
    /// The program's error log: one file per day, Log/yyyyMMdd.log beside the program.
    /// </summary>
    public static class Log
    {
        private static readonly object s_lock = new object();

        /// <summary>
        /// Appends one timestamped error line to today's file. A failed write is dropped.
        /// </summary>
        public static void LogError(string content)
        {
            lock (s_lock)
            {
                try
                {
                    string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log");
                    Directory.CreateDirectory(folder);
                    File.AppendAllText(Path.Combine(folder, DateTime.Now.ToString("yyyyMMdd") + ".log"),
                        DateTime.Now.ToString("HH:mm:ss.fff") + " Error " + content + Environment.NewLine);
                }
                catch { }
            }
        }
    }
}
