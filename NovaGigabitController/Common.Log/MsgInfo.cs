namespace Common.Log
{
    /// <summary>
    /// One log entry: caption, content and level.
    /// </summary>
    public class MsgInfo
    {
        public string Caption { get; set; }

        public string Content { get; set; }

        public ErrLevel ErrLevel { get; set; }
    }
}
