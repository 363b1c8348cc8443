using System.Configuration;
using System.Diagnostics;
using Nova.LCT.GigabitSystem.Log;

namespace Nova.Lct.Framework.Global
{
    /// <summary>
    /// Program-wide helpers.
    /// </summary>
    public static class Global
    {
        /// <summary>
        /// True for an internal test build: the setting IsInnerTest is "true"; false when it is missing.
        /// </summary>
        public static bool IsInnerTest()
        {
            bool isInnerTest;
            return bool.TryParse(ConfigurationManager.AppSettings["IsInnerTest"], out isInnerTest) && isInnerTest;
        }

        /// <summary>
        /// Starts the program with the arguments; waits for it to end when isWaitForExit is true.
        /// </summary>
        public static void StartProcess(string exePath, string args, bool isWaitForExit)
        {
            SystemLogCtrl.Info("StartProcess: " + exePath + " " + args);
            using (Process process = Process.Start(new ProcessStartInfo(exePath, args) { UseShellExecute = false }))
            {
                if (isWaitForExit)
                {
                    process.WaitForExit();
                }
            }
        }
    }
}
