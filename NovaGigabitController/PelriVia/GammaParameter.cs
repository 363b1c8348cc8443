namespace PelriVia
{
    /// <summary>
    /// The user's gamma settings for the tables sent to the receiving cards.
    /// </summary>
    public class GammaParameter
    {
        /// <summary>
        /// The gamma exponent, e.g. 2.2.
        /// </summary>
        public double gammaValue;
        /// <summary>
        /// Brightness scale of the table.
        /// </summary>
        public double lumratio;
        /// <summary>
        /// Low-gray slope, e.g. 0.0625.
        /// </summary>
        public double lowgray_set;
        /// <summary>
        /// The table's peak value; its low 16 bits go to the cards.
        /// </summary>
        public int gamma_max;
        /// <summary>
        /// 0 when the panel is low-active, 1 when high-active.
        /// </summary>
        public int low_effect;
    }
}
