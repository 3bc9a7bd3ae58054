using System;
using System.Collections;
using iAnywhere.Data.SQLAnywhere;
using ManagedCommon.Utils.Tracing;

namespace QBExpenseTracker.DataAccess
{
    /// <summary>
    /// One connection to the company database: opens it, runs a query and returns its first row.
    /// </summary>
    internal class SqlAnywhereDBInterface : IDisposable
    {
        private SAConnection _connection;

        /// <summary>Opens the company database; false (and logged) when it cannot be opened.</summary>
        public bool Connect(string connectionString)
        {
            try
            {
                _connection = new SAConnection(connectionString);
                _connection.Open();
                return true;
            }
            catch (Exception ex)
            {
                TraceMessage.Error("SqlAnywhereDBInterface::Connect failed: " + ex.Message);
                return false;
            }
        }

        /// <summary>The first row of the query's result, column index to value; empty when it has no row.</summary>
        public Hashtable ExecuteQuery(string query)
        {
            var row = new Hashtable();
            using (SACommand command = new SACommand(query, _connection))
            using (SADataReader reader = command.ExecuteReader())
            {
                if (reader.Read())
                {
                    for (int i = 0; i < reader.FieldCount; i++)
                        row[i] = reader.GetValue(i);
                }
            }
            return row;
        }

        public void Disconnect()
        {
            if (_connection != null)
                _connection.Close();
        }

        public void Dispose()
        {
            if (_connection != null)
            {
                _connection.Dispose();
                _connection = null;
            }
        }
    }
}
