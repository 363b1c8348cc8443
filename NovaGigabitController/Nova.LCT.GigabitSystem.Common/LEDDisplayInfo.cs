using System.Collections.Generic;
using System.Drawing;

namespace Nova.LCT.GigabitSystem.Common
{
    /// <summary>
    /// A screen on a controller: its kind, its size in pixels and the sender output ports that
    /// drive it.
    /// </summary>
    public class LEDDisplayInfo
    {
        private readonly Size _screenSize;
        private readonly List<ScreenPortAddrInfo> _portAddrInfoList;

        public LEDDisplayInfo(LEDDisplyType type, Size screenSize, List<ScreenPortAddrInfo> portAddrInfoList)
        {
            Type = type;
            _screenSize = screenSize;
            _portAddrInfoList = portAddrInfoList;
        }

        public LEDDisplyType Type { get; }

        /// <summary>
        /// Width and height in pixels.
        /// </summary>
        public Size GetScreenSize()
        {
            return _screenSize;
        }

        /// <summary>
        /// A copy of the list of the sender output ports driving the screen.
        /// </summary>
        public void GetScreenPortAddrInfo(out List<ScreenPortAddrInfo> portAddrInfoList)
        {
            portAddrInfoList = new List<ScreenPortAddrInfo>(_portAddrInfoList);
        }
    }
}
