// Stand-in for the usage-analytics service's message command: SendMessageBySC writes the event to
// the local events file (ShenceEventLog) instead of sending it.
using System.Collections.Generic;

namespace CloudBuryPointManager.Command
{
    /// <summary>
    /// Sends analytics events.
    /// </summary>
    public static class ShenceCommand
    {
        public static void SendMessageBySC(string eventName, List<object> models)
        {
            ShenceEventLog.Append(eventName, models);
        }
    }
}
