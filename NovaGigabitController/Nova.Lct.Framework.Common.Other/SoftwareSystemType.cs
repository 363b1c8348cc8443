namespace Nova.Lct.Framework.Common.Other
{
    /// <summary>
    /// The software a device request comes from.
    /// </summary>
    public enum SoftwareSystemType
    {
        LCT,
    }
}
