using System.Configuration;

namespace CloudBuryPointManager.Helper
{
    /// <summary>
    /// Writes the analytics settings kept in the program's .config file.
    /// </summary>
    public static class ShenceDataHelper
    {
        /// <summary>
        /// Sets (or adds) an appSettings value of the main exe's .config and reloads the section
        /// (Mono's ConfigurationManager.AppSettings still shows the old value until a restart).
        /// </summary>
        public static void SetConfigValue(string key, string value)
        {
            Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            if (config.AppSettings.Settings[key] == null)
            {
                config.AppSettings.Settings.Add(key, value);
            }
            else
            {
                config.AppSettings.Settings[key].Value = value;
            }
            config.Save(ConfigurationSaveMode.Modified);
            ConfigurationManager.RefreshSection("appSettings");
        }
    }
}
