using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using Lx.CSharp.Common.Other.Enum;
using Mono.Data.Sqlite;
using DbType = Lx.CSharp.Common.Other.Enum.DbType;

namespace Lx.CSharp.Common.Database
{
    /// <summary>
    /// Runs text commands on a SQLite file (Mono.Data.Sqlite over the system libsqlite3) or an
    /// Access file (System.Data.OleDb, Jet provider).
    /// </summary>
    public class DbHelper
    {
        private readonly DbType _dbType;

        public DbHelper(DbType dbType)
        {
            _dbType = dbType;
        }

        /// <summary>
        /// Runs the command and returns an open reader that closes its connection when closed.
        /// Access gives the OleDbDataReader itself.
        /// </summary>
        public DbDataReader ExecuteReader(string connectionString, CommandType cmdType, string cmdText)
        {
            DbConnection connection = CreateConnection(connectionString);
            try
            {
                connection.Open();
                DbCommand command = connection.CreateCommand();
                command.CommandType = cmdType;
                command.CommandText = cmdText;
                DbDataReader reader = command.ExecuteReader(CommandBehavior.CloseConnection);
                return _dbType == DbType.ACCESS ? reader : new EnumerableDataReader(reader);
            }
            catch
            {
                connection.Dispose();
                throw;
            }
        }

        /// <summary>
        /// Runs the query and returns all its rows.
        /// </summary>
        public DataTable GetDataTable(string connectionString, string cmdText)
        {
            DataTable table = new DataTable();
            using (DbDataReader reader = ExecuteReader(connectionString, CommandType.Text, cmdText))
            {
                table.Load(reader);
            }
            return table;
        }

        /// <summary>
        /// Returns the provider's schema collection, e.g. "TABLES".
        /// </summary>
        public DataTable GetSchema(string connectionString, string collectionName)
        {
            using (DbConnection connection = CreateConnection(connectionString))
            {
                connection.Open();
                return connection.GetSchema(collectionName);
            }
        }

        /// <summary>
        /// Mono.Data.Sqlite refuses "Password =" without a value, so that part is left out; a
        /// non-empty password is passed on.
        /// </summary>
        private DbConnection CreateConnection(string connectionString)
        {
            if (_dbType == DbType.ACCESS)
            {
                return new OleDbConnection(connectionString);
            }
            List<string> parts = new List<string>();
            foreach (string part in connectionString.Split(';'))
            {
                string[] pair = part.Split(new char[] { '=' }, 2);
                if (!pair[0].Trim().Equals("Password", StringComparison.OrdinalIgnoreCase) || (pair.Length == 2 && pair[1].Trim() != string.Empty))
                {
                    parts.Add(part);
                }
            }
            return new SqliteConnection(string.Join(";", parts));
        }
    }
}
