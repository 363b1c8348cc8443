namespace AutoUpgrade.Entities
{
    /// <summary>
    /// The update server's reply.
    /// </summary>
    public class WebResult
    {
        /// <summary>
        /// Whether the request succeeded.
        /// </summary>
        public bool Successed { get; set; }

        /// <summary>
        /// The reply's data: an array of SoftwareInfo, empty when there is no package.
        /// </summary>
        public object Result { get; set; }
    }
}
