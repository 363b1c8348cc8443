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
        /// </summary>
        public static bool PingBossPrivatizationSwitch
        {
            get
            {
                bool value;
                bool.TryParse(ConfigurationManager.AppSettings["PingBossPrivatizationSwitch"], out value);
                return value;
            }
        }
    }
}
