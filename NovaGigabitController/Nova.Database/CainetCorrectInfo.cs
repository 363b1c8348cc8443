namespace Nova.Database
{
    /// <summary>
    /// A calibrated cabinet of the catalog: its name and pixel size.
    /// </summary>
    public class CainetCorrectInfo
    {
        public string CabinetName { get; set; }

        public int Cols { get; set; }

        public int Rows { get; set; }
    }
}
