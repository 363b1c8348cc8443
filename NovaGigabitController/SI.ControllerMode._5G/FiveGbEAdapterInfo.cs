namespace SI.ControllerMode._5G
{
    /// <summary>
    /// A network adapter registered as a five-gigabit adapter.
    /// </summary>
    public class FiveGbEAdapterInfo
    {
        public string AdapterName { get; set; }
    }
}
