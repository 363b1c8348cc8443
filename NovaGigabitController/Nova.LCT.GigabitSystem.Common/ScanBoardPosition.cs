namespace Nova.LCT.GigabitSystem.Common
{
    /// <summary>
    /// Where a receiving card (scan board) sits: sender, output port and its index on the port.
    /// </summary>
    public class ScanBoardPosition
    {
        public int SenderIndex { get; set; }
        public int PortIndex { get; set; }
        public int ScanBdIndex { get; set; }
    }
}
