using System;
using Gamma.Log;

namespace Nova.Lct.Framework.Common.Log
{
    /// <summary>
    /// The gamma log: one file per day in LctLog beside the program, kept 30 days. The folder is
    /// made on first use, so the gamma table dumps written there find it.
    /// </summary>
    public class GammaLog : BaseLog
    {
        private static GammaLog s_instance = new GammaLog(AppDomain.CurrentDomain.BaseDirectory);

        public GammaLog(string rootPath)
            : base(rootPath, "LctLog")
        {
        }

        public static void LogInfo(string content)
        {
            lock (s_instance)
            {
                try
                {
                    s_instance.WriteLine(s_instance.GetLogPath(), "Info ", content);
                }
                catch { }
            }
        }
    }
}
