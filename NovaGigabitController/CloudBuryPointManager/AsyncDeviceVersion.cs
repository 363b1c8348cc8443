namespace CloudBuryPointManager
{
    /// <summary>
    /// The SNs known of the connected asynchronous device; "" until the program sets them.
    /// </summary>
    public class AsyncDeviceVersion
    {
        private static readonly AsyncDeviceVersion _instance = new AsyncDeviceVersion();

        public static AsyncDeviceVersion Instance()
        {
            return _instance;
        }

        public string IntSn { get; set; } = "";
        public string RealSN { get; set; } = "";

        public string getIntSn()
        {
            return IntSn;
        }
    }
}
