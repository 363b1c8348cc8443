using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Resources;

namespace PDLayer.LibManage
{
    /// <summary>
    /// Texts of the current language, read from Lang\&lt;culture&gt;\ModeBase.resources beside the program.
    /// </summary>
    public static class LangStrResource
    {
        public static class ModeBase
        {
            private static Hashtable _table;

            /// <summary>
            /// The current language's text for the key, or the given text when there is none.
            /// </summary>
            public static string GetLangStrEx(string text, string key)
            {
                if (_table == null)
                {
                    _table = ReadTable(CultureInfo.CurrentUICulture.Name);
                }
                return _table[key] as string ?? text;
            }

            private static Hashtable ReadTable(string culture)
            {
                Hashtable table = new Hashtable();
                string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Lang", culture, "ModeBase.resources");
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
}
