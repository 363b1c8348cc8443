namespace Nova.LCT.GigabitSystem.Common
{
    /// <summary>
    /// Special device addresses.
    /// </summary>
    public static class SystemAddress
    {
        /// <summary>
        /// A request to this scan board reaches every board on the output port.
        /// </summary>
        public const ushort SCANBOARD_BROADCAST_ADDRESS = 0xFFFF;
    }
}
