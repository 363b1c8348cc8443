using System;
using System.Collections;
using System.Resources;

namespace Nova.Resource.Language
{
    /// <summary>
    /// Reads the program's language texts from .resources files.
    /// </summary>
    public static class MultiLanguageUtils
    {
        /// <summary>
        /// Gives the text table (key to text) stored in the file under tableName; true when found.
        /// A missing or unreadable file, or one without that table, gives an empty table.
        /// </summary>
        public static bool ReadLanguageResource(string resourcesFile, string tableName, out Hashtable table)
        {
            table = new Hashtable();
            try
            {
                using (ResourceReader reader = new ResourceReader(resourcesFile))
                {
                    foreach (DictionaryEntry entry in reader)
                    {
                        if ((string)entry.Key == tableName && entry.Value is Hashtable stored)
                        {
                            table = stored;
                            return true;
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Missing or not a .resources file: the callers fall back to their built-in texts.
            }
            return false;
        }
    }
}
