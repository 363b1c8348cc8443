namespace Common.Params
{
    /// <summary>
    /// Tokens of the Messenger messages.
    /// </summary>
    public static class MessengerToken
    {
        /// <summary>
        /// A double: the controller's current output frame rate.
        /// </summary>
        public const string CurrentFrameRate = "CurrentFrameRate";
    }
}
