using System.Configuration;

namespace Nova.LCT.GigabitSystem.SystemConfig
{
    /// <summary>
    /// System settings read from the program's appSettings.
    /// </summary>
    public static class SystemConfigHelper
    {
        /// <summary>
        /// Privacy switch: true turns the usage analytics off. False when the setting is missing.
        /// Read from the .config file each time, since Mono keeps ConfigurationManager.AppSettings
        /// as first read even after ConfigurationManager.RefreshSection.
        /// </summary>
        public static bool PingBossPrivatizationSwitch
        {
            get
            {
                KeyValueConfigurationElement setting = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).AppSettings.Settings["PingBossPrivatizationSwitch"];
                bool value;
                bool.TryParse(setting?.Value, out value);
                return value;
            }
        }
    }
}
