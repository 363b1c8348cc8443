using System.Configuration;

namespace Nova.Lct.Framework.Common.Config
{
    /// <summary>
    /// The program's settings (appSettings of its .config).
    /// </summary>
    public static class Config
    {
        /// <summary>
        /// The setting's value, null when it is not set.
        /// </summary>
        public static string GetSetting(string key)
        {
            return ConfigurationManager.AppSettings[key];
        }
    }
}
