/*
 * Exposes static logging calls that write into a Log folder beside the executable through one
 * shared instance of the daily-file logger. Each call locks that instance, takes today's path and
 * writes either a levelled line or plain text, and every exception is swallowed so logging never
 * throws to the caller.
 */
using System;




using System.Windows.Forms;

namespace Gamma.Log
{
    /// <summary>
    /// 日志类
    /// </summary>
    public class Log : BaseLog
    {
        /// <summary>
        /// Built during type initialization, so the Log folder under Application.StartupPath is
        /// created on the first use of any member of this class.
        /// </summary>
        private static Log s_instance = new Log(System.Windows.Forms.Application.StartupPath);

        public Log(string rootPath)
            : base(rootPath, "Log")
        {
        }

        public static void LogInfo(string content)
        {
            // The lock serializes writers of this class only; the other logger classes lock their
            // own instances and write to their own folders.
            lock (s_instance)
            {
                try
                {
                    s_instance.WriteLine(s_instance.GetLogPath(), "Info ", content);
                }
                catch { }
            }
        }

        public static void LogDebug(string content)
        {
            lock (s_instance)
            {
                try
                {
                    s_instance.WriteLine(s_instance.GetLogPath(), "Debug", content);
                }
                catch { }
            }
        }

        public static void LogWarning(string content)
        {
            lock (s_instance)
            {
                try
                {
                    s_instance.WriteLine(s_instance.GetLogPath(), "Warn ", content);
                }
                catch { }
            }
        }

        public static void LogError(string content)
        {
            lock (s_instance)
            {
                try
                {
                    s_instance.WriteLine(s_instance.GetLogPath(), "Error", content);
                }
                catch { }
            }
        }

        public static void LogException(Exception ex)
        {
            lock (s_instance)
            {
                try
                {
                    // The path is taken once so the message and its stack trace land in the same
                    // file even if the date changes between the two writes.
                    string file = s_instance.GetLogPath();
                    s_instance.WriteLine(file, "Excep", ex.Message);
                    s_instance.WriteText(file, ex.StackTrace);
                }
                catch { }
            }
        }

        public static void LogText(string content)
        {
            lock (s_instance)
            {
                try
                {
                    s_instance.WriteText(s_instance.GetLogPath(), content);
                }
                catch { }
            }
        }
    }
}
