namespace Nova.LCT.GigabitSystem.Common
{
    /// <summary>
    /// 发送卡属性
    /// </summary>
    public class SenderProperty
    {
        /// <summary>
        /// 帧频
        /// </summary>
        public float FieldRate { get; set; }

        /// <summary>
        /// 型号ID
        /// </summary>
        public int ModalID { get; set; }
    }
}
