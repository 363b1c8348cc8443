namespace BRARARIO.MarsProxy.Mode
{
    /// <summary>
    /// One controller device of the connection server, known by the port it is reached on.
    /// </summary>
    public class Equipment
    {
        public string PortName { get; set; }
    }
}
