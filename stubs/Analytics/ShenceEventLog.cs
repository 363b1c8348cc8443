// Stand-in for the usage-analytics service (shared by ShenceDataReport and ShenceCommand): each
// event is appended as one JSON line to ShenceEvents.log beside the program instead of being sent.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace CloudBuryPointManager
{
    /// <summary>
    /// Appends events to the local events file; safe to call from several threads.
    /// </summary>
    internal static class ShenceEventLog
    {
        private static readonly object _lock = new object();

        public static void Append(string eventName, List<object> models)
        {
            string line = JsonConvert.SerializeObject(new { @event = eventName, models = models });
            lock (_lock)
            {
                File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ShenceEvents.log"), line + Environment.NewLine);
            }
        }
    }
}
