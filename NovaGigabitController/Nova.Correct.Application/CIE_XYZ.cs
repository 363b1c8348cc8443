namespace Nova.Correct.Application
{
    /// <summary>
    /// A measured colour: chromaticity Cx, Cy and luminance Lum. A struct, so each copy holds its
    /// own values.
    /// </summary>
    public struct CIE_XYZ
    {
        public double Cx { get; set; }

        public double Cy { get; set; }

        public double Lum { get; set; }
    }
}
