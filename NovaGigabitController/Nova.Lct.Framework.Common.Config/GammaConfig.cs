using System.Configuration;

namespace Nova.Lct.Framework.Common.Config
{
    /// <summary>
    /// The gamma start-up settings, kept in the appSettings of the program's own .config.
    /// </summary>
    public static class GammaConfig
    {
        /// <summary>
        /// Sets (or adds) the value and saves the file.
        /// </summary>
        public static void SetSetting(string key, string value)
        {
            Configuration config = ConfigurationManager.OpenExeConfiguration(typeof(GammaConfig).Assembly.Location);
            if (config.AppSettings.Settings[key] == null)
            {
                config.AppSettings.Settings.Add(key, value);
            }
            else
            {
                config.AppSettings.Settings[key].Value = value;
            }
            config.Save(ConfigurationSaveMode.Modified);
        }
    }
}
