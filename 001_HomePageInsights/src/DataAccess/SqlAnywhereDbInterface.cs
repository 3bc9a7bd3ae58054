/*
 * Holds one SAConnection to a database, opened by Connect, and runs SQL text or stored procedures
 * on it, giving back a reader. Connect must succeed before either Execute method is called,
 * because both build their commands on _connection; a failed open returns false and leaves no
 * connection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using iAnywhere.Data.SQLAnywhere;
using ManagedCommon.Utils.Tracing;

namespace HomePageInsights.DataAccess
{
    /// <summary>
    /// One connection to the company file's database through the SQL Anywhere provider, and the queries and stored
    /// procedures run on it.
    /// </summary>
    class SqlAnywhereDbInterface : IDisposable
    {
        private SAConnection _connection;

        public bool Connect(string connectionString)
        {
            try
            {
                _connection = new SAConnection(connectionString);
                _connection.Open();
                return true;
            }
            catch (SAException e)
            {
                TraceMessage.Error("SqlAnywhereDbInterface::Connect : cannot open the company file: " + e.Message);
                // Dispose nulls _connection, so Disconnect and a later Dispose do nothing after a
                // failed open.
                Dispose();
                return false;
            }
        }

        public void Disconnect()
        {
            _connection?.Close();
        }

        public IDataReader ExecuteQuery(string query)
        {
            return new SACommand(query, _connection).ExecuteReader();
        }

        public IDataReader ExecuteStoredProcedure(string procedureName, List<QueryParam> parameters)
        {
            var command = new SACommand(procedureName, _connection) { CommandType = CommandType.StoredProcedure };
            // A null list runs the procedure with no parameters.
            foreach (QueryParam parameter in parameters ?? new List<QueryParam>())
            {
                // Each parameter goes as text in list order, dates included (yyyy-MM-dd, Length
                // 10).
                command.Parameters.Add(new SAParameter { DbType = DbType.String, Value = parameter.Val, Size = parameter.Length });
            }
            return command.ExecuteReader();
        }

        public void Dispose()
        {
            // The null check lets Dispose run more than once.
            _connection?.Dispose();
            _connection = null;
        }
    }
}
