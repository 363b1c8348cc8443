namespace SI.ControllerMode.Equipment
{
    /// <summary>
    /// One controller output the user selected.
    /// </summary>
    public class SelectedEquipment
    {
        public string IpAddress { get; set; }

        public EquipmentConnectionMode ConnectionMode { get; set; }

        public int OutputId { get; set; }
    }
}
