namespace Nova.DMLayer.Common
{
    /// <summary>
    /// Copies every value of an object into another object of the same type.
    /// </summary>
    public interface IDeepCopyReferenceType<T>
    {
        /// <summary>
        /// Copies into the target; false when there is nothing to copy into.
        /// </summary>
        bool CopyTo(T obj);
    }
}
