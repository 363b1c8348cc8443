/*
 * Formats log entries and writes them to System.Diagnostics.Trace, so where they end up depends on
 * the configured trace listeners.
 */
using System;
using System.Diagnostics;

namespace Common.Log
{
    /// <summary>
    /// Writes log entries to the trace listeners.
    /// </summary>
    public static class LogHelper
    {
        public static void WriteLog(string caption, string content, ErrLevel level)
        {
            // The level is written with its ToString between brackets, after a timestamp with
            // millisecond precision and before the caption and content.
            Trace.WriteLine(string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] {2} {3}", DateTime.Now, level, caption, content));
        }

        public static void WriteLog(MsgInfo msg)
        {
            // Unpacks MsgInfo into the three-argument overload; a null msg throws
            // NullReferenceException.
            WriteLog(msg.Caption, msg.Content, msg.ErrLevel);
        }
    }
}
