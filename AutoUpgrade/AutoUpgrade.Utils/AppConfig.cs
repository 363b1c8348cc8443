using System.Configuration;

namespace AutoUpgrade.Utils
{
    /// <summary>
    /// Settings of the updater's config file.
    /// </summary>
    public static class AppConfig
    {
        /// <summary>
        /// The token sent with requests to the update server (appSettings "Token").
        /// </summary>
        public static string Token
        {
            get { return ConfigurationManager.AppSettings["Token"]; }
        }
    }
}
