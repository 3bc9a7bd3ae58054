/*
 * Reads, writes and deletes key/value preference rows with positional '?' parameters. Each call
 * opens the connection only when it is closed and closes it again afterwards. A connection the
 * caller already opened stays open, so several calls can share it.
 */
using System;
using System.Data;
using System.Data.Common;

namespace QBPayments.DataAccess
{
    /// <summary>
    /// The company database's preference rows (abmc_pref_data: key_fld, data_fld) on an open connection, in the
    /// transaction the connection has.
    /// </summary>
    public static class PrefData
    {
        public static string Read(DbConnection connection, string key)
        {
            // The result is null when no row matches, the stored value is NULL, or it is not a
            // string.
            return Run(connection, "SELECT data_fld FROM abmc_pref_data WHERE key_fld = ?", command => command.ExecuteScalar() as string, key);
        }

        public static void Write(DbConnection connection, string key, string value)
        {
            // The update runs first and the insert only when no row was changed. The first write
            // of a key therefore inserts it, and later writes overwrite it.
            if (Run(connection, "UPDATE abmc_pref_data SET data_fld = ? WHERE key_fld = ?", command => command.ExecuteNonQuery(), value, key) == 0)
                Run(connection, "INSERT INTO abmc_pref_data (key_fld, data_fld) VALUES (?, ?)", command => command.ExecuteNonQuery(), key, value);
        }

        public static void Delete(DbConnection connection, string key)
        {
            // Deleting a key that has no row changes nothing and raises no error.
            Run(connection, "DELETE FROM abmc_pref_data WHERE key_fld = ?", command => command.ExecuteNonQuery(), key);
        }

        private static T Run<T>(DbConnection connection, string sql, Func<DbCommand, T> execute, params object[] values)
        {
            // Whether the connection was already open is recorded, so that the finally block
            // closes only a connection opened here.
            bool open = connection.State == ConnectionState.Open;
            if (!open)
                connection.Open();
            try
            {
                using (DbCommand command = connection.CreateCommand())
                {
                    command.CommandText = sql;
                    // The '?' placeholders are filled by position, so the values must follow the
                    // SQL's order: Write passes value then key for the UPDATE, and key then value
                    // for the INSERT.
                    foreach (object value in values)
                    {
                        DbParameter parameter = command.CreateParameter();
                        // A null value is sent as DBNull, which stores SQL NULL.
                        parameter.Value = value ?? DBNull.Value;
                        command.Parameters.Add(parameter);
                    }
                    return execute(command);
                }
            }
            finally
            {
                if (!open)
                    connection.Close();
            }
        }
    }
}
