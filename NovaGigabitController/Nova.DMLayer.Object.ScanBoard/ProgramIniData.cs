namespace Nova.DMLayer.Object.ScanBoard
{
    /// <summary>
    /// Free-text data of a program descriptor.
    /// </summary>
    public class ProgramIniData
    {
        public string dataNote { get; set; }
    }
}
