using System.Text;

namespace Nova.LCT.Common.Gamma
{
    /// <summary>
    /// The gamma library's parameters: Gamma.DataConfig field for field, in the same order.
    /// </summary>
    public struct GammaParameter
    {
        public double gamma;
        public int input_source_bit;
        public int data_path_bit_depth;
        public int panel_bit_depth;
        public double lumratio;
        public double lowgray_set;
        public int gamma_max;
        public int low_effect;
        public int precision_gray;
        public int new_data_path_process;

        /// <summary>
        /// One line with the ten fields (no braces, as it is used as a format string).
        /// </summary>
        public override string ToString()
        {
            return string.Format("gamma={0} input_source_bit={1} data_path_bit_depth={2} panel_bit_depth={3} lumratio={4} lowgray_set={5} gamma_max={6} low_effect={7} precision_gray={8} new_data_path_process={9}",
                                 gamma, input_source_bit, data_path_bit_depth, panel_bit_depth, lumratio, lowgray_set, gamma_max, low_effect, precision_gray, new_data_path_process);
        }

        /// <summary>
        /// The table as text, 16 values a row; empty for a null or empty table.
        /// </summary>
        public string PrintGammaTable(int[] gammaTable)
        {
            if (gammaTable == null || gammaTable.Length == 0)
            {
                return string.Empty;
            }
            return global::Gamma.GainGammaTable.IntArrayToString(gammaTable, 16);
        }
    }
}
