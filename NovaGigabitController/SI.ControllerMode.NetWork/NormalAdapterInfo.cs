namespace SI.ControllerMode.NetWork
{
    /// <summary>
    /// A network adapter: name, description and whether it is up.
    /// </summary>
    public class NormalAdapterInfo
    {
        public NormalAdapterInfo(string adapterName, string adapterDescription, bool isUp)
        {
            AdapterName = adapterName;
            AdapterDescription = adapterDescription;
            IsUp = isUp;
        }

        public string AdapterName { get; }

        public string AdapterDescription { get; }

        public bool IsUp { get; }
    }
}
