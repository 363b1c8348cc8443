namespace Nova.LCT.GigabitSystem.Log
{
    /// <summary>
    /// The program's system log, written through Gamma.Log.SystemLog (SystemLog\ beside the program).
    /// </summary>
    public static class SystemLogCtrl
    {
        /// <summary>
        /// Writes an information line.
        /// </summary>
        public static void Info(string content)
        {
            Gamma.Log.SystemLog.LogInfo(content);
        }

        /// <summary>
        /// Writes an error line.
        /// </summary>
        public static void Error(string content)
        {
            Gamma.Log.SystemLog.LogError(content);
        }
    }
}
