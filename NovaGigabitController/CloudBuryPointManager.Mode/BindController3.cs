/*
 * Holds a delayed backup-binding event with only a demo flag, the operation, a ushort model id,
 * the user, screen names, a context value and the result, on top of the base's mac, os and
 * version.
 */
namespace CloudBuryPointManager.Mode
{
    /// <summary>
    /// Screen-binding event for a delayed backup binding.
    /// </summary>
    public class BindController3 : ShenceModelBase
    {
        /// <summary>
        /// Stores each argument unchanged; context, user, screen names and result accept any object
        /// and are not checked for null.
        /// </summary>
        public BindController3(string mac, string os, string version, string isDemo, string operation, ushort modelId,
            object username, object screenNameList, object context, object result)
            : base(mac, os, version)
        {
            IsDemoVar = isDemo;
            OperationVar = operation;
            ModelId = modelId;
            UsernameVar = username;
            ScreenNameListVar = screenNameList;
            ContextVar = context;
            ResultVar = result;
        }

        public string IsDemoVar { get; set; }
        public string OperationVar { get; set; }
        public ushort ModelId { get; set; }
        public object UsernameVar { get; set; }
        public object ScreenNameListVar { get; set; }
        public object ContextVar { get; set; }
        public object ResultVar { get; set; }
    }
}
