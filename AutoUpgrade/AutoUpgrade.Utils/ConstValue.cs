using System;
using System.Configuration;
using System.Globalization;
using System.IO;

namespace AutoUpgrade.Utils
{
    /// <summary>
    /// The updater's settings and folders; the folders lie outside the install directory.
    /// </summary>
    public static class ConstValue
    {
        private static readonly string _root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "AutoUpgrade");

        /// <summary>
        /// The user's language, e.g. "zh-CN".
        /// </summary>
        public static string Language = CultureInfo.CurrentUICulture.Name;

        /// <summary>
        /// The update FTP server's root (appSettings "FtpAddress").
        /// </summary>
        public static string FTP_URI = ConfigurationManager.AppSettings["FtpAddress"];

        /// <summary>
        /// Where downloaded packages are kept until installed.
        /// </summary>
        public static string SOFTWARE_TEMP = Path.Combine(_root, "SoftwareTemp");

        /// <summary>
        /// Where the installed program is backed up before an upgrade.
        /// </summary>
        public static string SOFTWARE_BACKUP = Path.Combine(_root, "SoftwareBackup");

        /// <summary>
        /// The updater's own records (start-up tag, upgrade records, log).
        /// </summary>
        public static string UPGRADE_TEMP = Path.Combine(_root, "UpgradeTemp");

        /// <summary>
        /// A working folder inside UPGRADE_TEMP.
        /// </summary>
        public static string UPGRADE_TEMP1 = Path.Combine(UPGRADE_TEMP, "Temp");
    }
}
