namespace Nova.DMLayer.Object.ScanBoard
{
    /// <summary>
    /// One function of a program, with whether the program has it switched on.
    /// </summary>
    public class ProgramFunction
    {
        public bool Enable { get; set; }

        public string NameEn { get; set; }
    }
}
