namespace Nova.Lct.Framework.Common.Log
{
    /// <summary>
    /// The program's error log: hands on to Gamma.Log.Log's daily log (Log/yyyyMMdd.log beside the program).
    /// </summary>
    public static class Log
    {
        /// <summary>
        /// Writes an error line.
        /// </summary>
        public static void LogError(string content)
        {
            Gamma.Log.Log.LogError(content);
        }
    }
}
