namespace Nova.LCT.GigabitSystem.Common
{
    /// <summary>
    /// One output port of a screen: the sender card and its port.
    /// </summary>
    public class ScreenPortAddrInfo
    {
        public byte SenderIndex { get; set; }
        public byte PortIndex { get; set; }
    }
}
