/*
 * User levels: Normal is the default value zero, AdvanceUser the other.
 */
namespace Nova.LCT.GigabitSystem.Common
{
    /// <summary>
    /// 用户类型
    /// </summary>
    public enum UserLoginType
    {
        Normal,
        AdvanceUser,
    }
}
