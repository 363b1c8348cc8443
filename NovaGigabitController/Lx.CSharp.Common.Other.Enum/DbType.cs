namespace Lx.CSharp.Common.Other.Enum
{
    /// <summary>
    /// Kinds of database file a helper from DbHelperFactory can open.
    /// </summary>
    public enum DbType
    {
        SQLite,
        ACCESS,
    }
}
