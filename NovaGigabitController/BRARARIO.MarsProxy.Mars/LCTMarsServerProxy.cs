namespace BRARARIO.MarsProxy.Mars
{
    /// <summary>
    /// The process-wide proxy to the connection server.
    /// </summary>
    public class LCTMarsServerProxy
    {
        public static LCTMarsServerProxy Instance { get; } = new LCTMarsServerProxy();

        /// <summary>
        /// True while the connected equipment list is being walked.
        /// </summary>
        public bool IsEquipsForeach { get; set; }
    }
}
