using System.IO;

namespace Nova.LCT.GigabitSystem.Files
{
    /// <summary>
    /// Writes gamma files.
    /// </summary>
    public static class GammaFileCreator
    {
        /// <summary>
        /// Writes the table's bytes to path; false when the file exists and overwrite is off.
        /// </summary>
        public static bool WriteGammaTable(string path, byte[] gammaTable, bool overwrite)
        {
            if (!overwrite && File.Exists(path))
            {
                return false;
            }
            File.WriteAllBytes(path, gammaTable);
            return true;
        }
    }
}
