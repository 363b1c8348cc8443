namespace Nova.LCT.GigabitSystem.Common
{
    /// <summary>
    /// Copies an object's settings into another object of the same kind.
    /// </summary>
    public interface ICopy
    {
        /// <summary>
        /// Copies into the target; false when the target is null or of another type.
        /// </summary>
        bool CopyTo(object obj);
    }
}
