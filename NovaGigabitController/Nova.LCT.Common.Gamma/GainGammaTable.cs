namespace Nova.LCT.Common.Gamma
{
    /// <summary>
    /// Builds a gamma table through Gamma.GainGammaTable (the one native binding).
    /// </summary>
    public class GainGammaTable
    {
        /// <summary>
        /// True and the table on success; false and null when the library refuses the parameters.
        /// </summary>
        public bool GetGammaTable(out int[] gammaArray, ref GammaParameter gammaParameter)
        {
            global::Gamma.DataConfig config = new global::Gamma.DataConfig
            {
                gamma = gammaParameter.gamma,
                input_source_bit = gammaParameter.input_source_bit,
                data_path_bit_depth = gammaParameter.data_path_bit_depth,
                panel_bit_depth = gammaParameter.panel_bit_depth,
                lumratio = gammaParameter.lumratio,
                lowgray_set = gammaParameter.lowgray_set,
                gamma_max = gammaParameter.gamma_max,
                low_effect = gammaParameter.low_effect,
                precision_gray = gammaParameter.precision_gray,
                new_data_path_process = gammaParameter.new_data_path_process,
            };
            return new global::Gamma.GainGammaTable().GetGammaTable(out gammaArray, config);
        }
    }
}
