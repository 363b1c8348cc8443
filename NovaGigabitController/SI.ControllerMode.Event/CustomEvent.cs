using ControllerMode.Enum;

namespace SI.ControllerMode.Event
{
    /// <summary>
    /// An event of the in-process event bus.
    /// </summary>
    public class CustomEvent
    {
        public CustomEventEnum EventType { get; set; }
    }
}
