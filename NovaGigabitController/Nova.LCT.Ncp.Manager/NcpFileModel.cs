namespace Nova.LCT.Ncp.Manager
{
    /// <summary>
    /// 接收卡页签的数据模型
    /// </summary>
    public class NcpFileModel
    {
        /// <summary>
        /// 接收卡页签状态: Done when the receiving cards of the port answered.
        /// </summary>
        public enum ScanBdShowType
        {
            None,
            Done,
        }
    }
}
