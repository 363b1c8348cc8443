using System.IO;

namespace Nova.LCT.GigabitSystem.Common
{
    /// <summary>
    /// Converts gamma tables between int entries and the bytes the receiving cards and the gamma
    /// files hold: two bytes an entry, low byte first.
    /// </summary>
    public static class GammaTableInfo
    {
        /// <summary>
        /// The table as bytes; bits above 15 of an entry are dropped.
        /// </summary>
        public static byte[] GetGammaTableValue(int[] gammaArray)
        {
            byte[] outputs = new byte[gammaArray.Length * 2];
            for (int i = 0; i < gammaArray.Length; i++)
            {
                outputs[2 * i] = (byte)gammaArray[i];
                outputs[2 * i + 1] = (byte)(gammaArray[i] >> 8);
            }
            return outputs;
        }

        /// <summary>
        /// Reads a gamma file back into its entries.
        /// </summary>
        public static int[] GetGammaIntArray(string gammaFile)
        {
            byte[] bytes = File.ReadAllBytes(gammaFile);
            int[] gammaArray = new int[bytes.Length / 2];
            for (int i = 0; i < gammaArray.Length; i++)
            {
                gammaArray[i] = bytes[2 * i] | (bytes[2 * i + 1] << 8);
            }
            return gammaArray;
        }
    }
}
