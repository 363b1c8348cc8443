using Lx.CSharp.Common.Other.Enum;

namespace Lx.CSharp.Common.Database
{
    /// <summary>
    /// Gives the database helper for a kind of database file.
    /// </summary>
    public static class DbHelperFactory
    {
        public static DbHelper GetDb(DbType dbType)
        {
            return new DbHelper(dbType);
        }
    }
}
