namespace SI.ControllerMode
{
    /// <summary>
    /// How a controller is reached.
    /// </summary>
    public enum EquipmentConnectionMode
    {
        MX_Ethernet,
        CX_Ethernet,
    }
}
