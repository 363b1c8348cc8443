using System.Collections.Generic;

namespace SI.ControllerMode.Equipment
{
    /// <summary>
    /// The selected controllers; the first is the one listened to.
    /// </summary>
    public class SelectedEquipmentManager
    {
        public List<SelectedEquipment> SelectedEquipmentList { get; } = new List<SelectedEquipment>();

        /// <summary>
        /// IP of the device that gets the full hardware query.
        /// </summary>
        public string ConnectionDevice { get; set; }

        /// <summary>
        /// IP of the device connected last time.
        /// </summary>
        public string LastSelectConnectionDevice { get; set; }
    }
}
