namespace ControllerMode.Enum
{
    /// <summary>
    /// Kinds of CustomEvent.
    /// </summary>
    public enum CustomEventEnum
    {
        ControllerDiscovered,
        AddController,
    }
}
