/*
 * Holds a registration-binding event. Where BindController takes one card's serials as strings,
 * this class takes serial numbers, screen names and sizes as caller-supplied list values,
 * alongside device, serial and screen types, the operation, the user and the result.
 */
namespace CloudBuryPointManager.Mode
{
    /// <summary>
    /// Screen-binding event for a registration binding: the screens come from the caller's lists.
    /// </summary>
    public class BindController2 : ShenceModelBase
    {
        /// <summary>
        /// Forwards mac, os and version to the base and stores every other argument unchanged;
        /// unlike BindController it has no model, model id or file name.
        /// </summary>
        public BindController2(string mac, string os, string version, string isDemo, object snList, object lctSnList, string deviceTypeList, string snTypeList,
            string operation, object username, object screenNameList, object result, object widthList, object heightList, string screenTypeList)
            : base(mac, os, version)
        {
            IsDemoVar = isDemo;
            // Serial lists, screen names, result, width and height are object-typed and kept by
            // reference, so if a mutable collection is passed, later changes to it show through
            // this object.
            SnListVar = snList;
            LctSnListVar = lctSnList;
            DeviceTypeListVar = deviceTypeList;
            SnTypeListVar = snTypeList;
            OperationVar = operation;
            UsernameVar = username;
            ScreenNameListVar = screenNameList;
            ResultVar = result;
            WidthListVar = widthList;
            HeightListVar = heightList;
            ScreenTypeListVar = screenTypeList;
        }

        public string IsDemoVar { get; set; }
        public object SnListVar { get; set; }
        public object LctSnListVar { get; set; }
        /// <summary>
        /// Device types, serial types and screen types are plain strings, set once by the
        /// constructor.
        /// </summary>
        public string DeviceTypeListVar { get; set; }
        public string SnTypeListVar { get; set; }
        public string OperationVar { get; set; }
        public object UsernameVar { get; set; }
        public object ScreenNameListVar { get; set; }
        public object ResultVar { get; set; }
        public object WidthListVar { get; set; }
        public object HeightListVar { get; set; }
        public string ScreenTypeListVar { get; set; }
    }
}
