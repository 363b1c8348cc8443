namespace ControllerMode.XxController.UServer
{
    /// <summary>
    /// A controller reached through the UServer, by its IP.
    /// </summary>
    public class ControllerUServer
    {
        public string ip { get; set; }
    }
}
