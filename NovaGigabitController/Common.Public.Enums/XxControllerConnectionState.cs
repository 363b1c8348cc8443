namespace Common.Public.Enums
{
    /// <summary>
    /// State of the WebSocket to the controller; Disconnected is the default.
    /// </summary>
    public enum XxControllerConnectionState
    {
        Disconnected,
        Disconnecting,
        Unknown,
        Connecting,
    }
}
