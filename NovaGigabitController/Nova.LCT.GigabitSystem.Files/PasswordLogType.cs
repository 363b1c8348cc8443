namespace Nova.LCT.GigabitSystem.Files
{
    /// <summary>
    /// The user types a password file holds an entry for.
    /// </summary>
    public enum PasswordLogType
    {
        AdvanceUser
    }
}
