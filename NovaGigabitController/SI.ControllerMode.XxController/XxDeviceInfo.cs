namespace SI.ControllerMode.XxController
{
    /// <summary>
    /// A controller device running the xcenter service, by its IP.
    /// </summary>
    public class XxDeviceInfo
    {
        public string Ip { get; set; }
    }
}
