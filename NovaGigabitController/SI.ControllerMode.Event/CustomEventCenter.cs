using System;

namespace SI.ControllerMode.Event
{
    /// <summary>
    /// The in-process event bus.
    /// </summary>
    public class CustomEventCenter
    {
        public event Action<CustomEvent> EventTriggered;

        /// <summary>
        /// Delivers the event to every subscriber, on the caller's thread.
        /// </summary>
        public void TriggerEvent(CustomEvent customEvent)
        {
            EventTriggered?.Invoke(customEvent);
        }
    }
}
