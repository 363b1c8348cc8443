using System;
using System.IO;
using System.Text;

namespace Nova.LCT.GigabitSystem.Log
{
    /// <summary>
    /// The program's system log: one file a day, SystemLog\yyyyMMdd.log beside the program.
    /// </summary>
    public static class SystemLogCtrl
    {
        private static readonly object _lockObj = new object();

        /// <summary>
        /// Writes an information line.
        /// </summary>
        public static void Info(string content)
        {
            WriteLine("Info ", content);
        }

        /// <summary>
        /// Writes an error line.
        /// </summary>
        public static void Error(string content)
        {
            WriteLine("Error", content);
        }

        private static void WriteLine(string level, string content)
        {
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SystemLog");
            string line = string.Format("[{0} {1:yyyy-MM-dd HH:mm:ss.fff}] {2}{3}", level, DateTime.Now, content, Environment.NewLine);
            lock (_lockObj)
            {
                Directory.CreateDirectory(folder);
                // Shared append, so a second copy of the program can write to the same day's file.
                using (FileStream fs = new FileStream(Path.Combine(folder, DateTime.Now.ToString("yyyyMMdd") + ".log"),
                    FileMode.Append, FileAccess.Write, FileShare.ReadWrite))
                {
                    byte[] bytes = Encoding.UTF8.GetBytes(line);
                    fs.Write(bytes, 0, bytes.Length);
                }
            }
        }
    }
}
