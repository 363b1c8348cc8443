using System;

namespace Nova.LCT.GigabitSystem.Common
{
    /// <summary>
    /// How long the server waits for a device's reply.
    /// </summary>
    public static class CommandTimeOut
    {
        /// <summary>
        /// For a single read or write at a sender or receiving card.
        /// </summary>
        public static readonly TimeSpan SENDER_SIMPLYCOMMAND_TIMEOUT = TimeSpan.FromSeconds(2);
    }
}
