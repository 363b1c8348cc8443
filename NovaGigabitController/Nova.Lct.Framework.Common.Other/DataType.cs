namespace Nova.Lct.Framework.Common.Other
{
    /// <summary>
    /// How the data of a device request is read.
    /// </summary>
    public enum DataType
    {
        Integer,
    }
}
