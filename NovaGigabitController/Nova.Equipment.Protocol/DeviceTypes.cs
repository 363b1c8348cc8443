namespace Nova.Equipment.Protocol
{
    /// <summary>
    /// The device a request goes through.
    /// </summary>
    public enum DeviceTypes
    {
        SCREEN_VIDEO_SENDER,
    }
}
