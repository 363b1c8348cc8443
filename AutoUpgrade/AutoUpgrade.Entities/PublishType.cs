namespace AutoUpgrade.Entities
{
    /// <summary>
    /// Which packages the server offers (the fourth argument).
    /// </summary>
    public enum PublishType
    {
        /// <summary>
        /// Inner-test packages.
        /// </summary>
        InnerTest = 1,

        /// <summary>
        /// Released packages.
        /// </summary>
        Release = 2,
    }
}
