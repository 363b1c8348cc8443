namespace Nova.LCT.GigabitSystem.Common
{
    /// <summary>
    /// 发送卡调制信息
    /// </summary>
    public class SenderModulationInfo
    {
    }
}
