namespace CloudBuryPointManager
{
    /// <summary>
    /// Holds the current card; the program sets it from the connected equipment.
    /// </summary>
    public static class CloudServerManager
    {
        public static CareInfo CurCare { get; set; } = new CareInfo();
    }
}
