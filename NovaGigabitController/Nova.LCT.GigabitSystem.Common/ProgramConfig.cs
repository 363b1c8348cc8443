using System;
using System.IO;
using System.Xml.Serialization;

namespace Nova.LCT.GigabitSystem.Common
{
    /// <summary>
    /// The program's saved settings, kept as plain XML in ConstValue.APPLICATION_CONFIG_FILE.
    /// </summary>
    public class ProgramConfig
    {
        private string _lastLangExtern = "";

        /// <summary>
        /// The culture name of the language last chosen ("zh-CN", "en", ...), "" when none was saved.
        /// </summary>
        public string LastLangExtern
        {
            get { return _lastLangExtern; }
            set { _lastLangExtern = value ?? ""; }
        }

        /// <summary>
        /// Puts the settings back to their defaults.
        /// </summary>
        public void SetDefaultResolution()
        {
            LastLangExtern = "";
        }

        /// <summary>
        /// Reads the settings from an XML file; false when the file cannot be read or parsed.
        /// </summary>
        public static bool LoadConfigFile(string path, out ProgramConfig cfg)
        {
            cfg = null;
            try
            {
                using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read))
                {
                    cfg = (ProgramConfig)new XmlSerializer(typeof(ProgramConfig)).Deserialize(fs);
                }
            }
            catch (Exception)
            {
                return false;
            }
            return cfg != null;
        }
    }
}
