using System;
using System.Collections;
using System.IO;
using System.Resources;

namespace AutoUpgrade.Utils
{
    /// <summary>
    /// Texts of the current language, read from Lang\&lt;culture&gt;\AutoUpgrade.resources beside the updater.
    /// </summary>
    public static class LanguageHelper
    {
        private static Hashtable _table;

        /// <summary>
        /// The current language's text for the key, or the given text when there is none.
        /// </summary>
        public static string GetLanguageResource(string key, string text)
        {
            if (_table == null)
            {
                _table = ReadTable();
            }
            return _table[key] as string ?? text;
        }

        private static Hashtable ReadTable()
        {
            Hashtable table = new Hashtable();
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Lang", ConstValue.Language, "AutoUpgrade.resources");
            if (!File.Exists(file))
            {
                return table;
            }
            using (ResourceReader reader = new ResourceReader(file))
            {
                foreach (DictionaryEntry entry in reader)
                {
                    table[entry.Key] = entry.Value;
                }
            }
            return table;
        }
    }
}
