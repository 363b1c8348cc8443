namespace Nova.LCT.GigabitSystem.Common
{
    /// <summary>
    /// The redundant (slave) sender and port that back up an output port.
    /// </summary>
    public class SenderRedundancyInfo
    {
        public byte SlaveSenderIndex { get; set; }
        public byte SlavePortIndex { get; set; }
    }
}
