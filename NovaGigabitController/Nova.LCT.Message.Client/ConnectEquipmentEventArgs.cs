/*
 * Carries the port name for the connect-equipment events; the name is fixed at construction and
 * read-only afterwards.
 */
namespace Nova.LCT.Message.Client
{
    public class ConnectEquipmentEventArgs
    {
        private string _portName = "";
        public string PortName
        {
            get { return _portName; }
        }
        public ConnectEquipmentEventArgs(string portName)
        {
            _portName = portName;
        }
    }
}
