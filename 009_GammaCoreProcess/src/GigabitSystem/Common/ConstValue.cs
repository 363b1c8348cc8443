using System.IO;

namespace Nova.LCT.GigabitSystem.Common
{
    /// <summary>
    /// Fixed names and paths of the program.
    /// </summary>
    public static class ConstValue
    {
        /// <summary>
        /// The temporary gamma file the chip library writes, in the user's temp folder.
        /// </summary>
        public static readonly string TEMP_GAMMA_FILE = Path.Combine(Path.GetTempPath(), "TempGamma.dat");
    }
}
