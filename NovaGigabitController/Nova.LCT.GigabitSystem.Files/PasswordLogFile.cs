using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Nova.LCT.GigabitSystem.Files
{
    /// <summary>
    /// Password files: an XML file with one Password entry per user type, or a TXT file holding one password.
    /// </summary>
    public static class PasswordLogFile
    {
        /// <summary>
        /// Creates the folder and the XML file with the password for the type, unless the file exists.
        /// </summary>
        public static void CreateDefaultPasswordFile(string path, string pwType, string password)
        {
            if (File.Exists(path))
            {
                return;
            }
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            new XElement("Passwords", new XElement("Password", new XAttribute("Type", pwType), password)).Save(path);
        }

        /// <summary>
        /// Reads the password of the type; false when the file or the entry is absent or unreadable.
        /// </summary>
        public static bool ReadPasswordFromXMLFile(string path, string pwType, out string pw)
        {
            pw = null;
            try
            {
                XElement entry = XElement.Load(path).Elements("Password").FirstOrDefault(e => (string)e.Attribute("Type") == pwType);
                if (entry == null)
                {
                    return false;
                }
                pw = entry.Value;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Reads the password the TXT file holds (surrounding blanks dropped); false when absent or unreadable.
        /// </summary>
        public static bool ReadPasswordFromTxTFile(string path, out string pw)
        {
            pw = null;
            try
            {
                pw = File.ReadAllText(path).Trim();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
