namespace Nova.DMLayer.Common
{
    /// <summary>
    /// Makes a copy that shares no reference with the original.
    /// </summary>
    public interface IDeepCloneable<T>
    {
        T Clone();
    }
}
