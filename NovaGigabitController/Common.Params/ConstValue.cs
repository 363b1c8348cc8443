namespace Common.Params
{
    /// <summary>
    /// Values the whole program shares while it runs.
    /// </summary>
    public class ConstValue
    {
        public static ConstValue Instance { get; } = new ConstValue();

        /// <summary>
        /// The controller's current output frame rate.
        /// </summary>
        public double CurrentFrame { get; set; }
    }
}
