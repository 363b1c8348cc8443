namespace CloudBuryPointManager
{
    /// <summary>
    /// The card the program currently works with: its port, SN and module ID.
    /// </summary>
    public class CareInfo
    {
        public string _sn = "";
        public ushort _moduleID;
        public string _port_name = "";
    }
}
