// Stand-in for the usage-analytics service's report client: DataReport writes the event to the
// local events file (ShenceEventLog) instead of sending it.
using System.Collections.Generic;

namespace CloudBuryPointManager
{
    /// <summary>
    /// Reports analytics events.
    /// </summary>
    public class ShenceDataReport
    {
        private static readonly ShenceDataReport _instance = new ShenceDataReport();

        public static ShenceDataReport GetInstance()
        {
            return _instance;
        }

        public void DataReport(string eventName, List<object> models)
        {
            ShenceEventLog.Append(eventName, models);
        }
    }
}
