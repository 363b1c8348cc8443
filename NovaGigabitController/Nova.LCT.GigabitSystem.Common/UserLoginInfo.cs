/*
 * Holds the current user's login type, which is Normal until set.
 */
namespace Nova.LCT.GigabitSystem.Common
{
    /// <summary>
    /// 当前登录用户
    /// </summary>
    public class UserLoginInfo
    {
        public UserLoginType UserLoginType { get; set; }
    }
}
