namespace Nova.Lct.Framework.Common
{
    /// <summary>
    /// The kind of system the program works with.
    /// </summary>
    public enum SystemType
    {
        /// <summary>
        /// Real controllers.
        /// </summary>
        Normal,
        OTS,
        /// <summary>
        /// Demo mode without hardware.
        /// </summary>
        Virtual,
    }
}
