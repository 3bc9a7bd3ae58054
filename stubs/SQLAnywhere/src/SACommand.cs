// Stand-in for the SQL Anywhere provider (stubs/SQLAnywhere): a SQL statement on an SAConnection, run by SQLite on
// the company file. Parameters bind in order to the ? placeholders, or by name. A stored procedure's body is kept in the
// company file's catalog table SYSPROCEDURE (proc_name, proc_defn) as SQLite SQL, and runs with the command's parameters.
using System;
using System.Data;
using System.Data.Common;
using Mono.Data.Sqlite;

#if SAP
namespace Sap.Data.SQLAnywhere
#else
namespace iAnywhere.Data.SQLAnywhere
#endif
{
    public sealed class SACommand : DbCommand
    {
        private readonly SAParameterCollection m_parameters = new SAParameterCollection();
        private SAConnection m_connection;
        private SATransaction m_transaction;
        private volatile SqliteCommand m_running;

        public SACommand()
        {
            CommandType = CommandType.Text;
            CommandTimeout = 30;
            UpdatedRowSource = UpdateRowSource.Both;
        }

        public SACommand(string commandText, SAConnection connection)
            : this()
        {
            CommandText = commandText;
            m_connection = connection;
        }

        public override string CommandText { get; set; }
        public override int CommandTimeout { get; set; }
        public override CommandType CommandType { get; set; }
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }

        public new SAConnection Connection
        {
            get { return m_connection; }
            set { m_connection = value; }
        }

        public new SAParameterCollection Parameters
        {
            get { return m_parameters; }
        }

        protected override DbConnection DbConnection
        {
            get { return m_connection; }
            set { m_connection = (SAConnection)value; }
        }

        protected override DbParameterCollection DbParameterCollection
        {
            get { return m_parameters; }
        }

        protected override DbTransaction DbTransaction
        {
            get { return m_transaction; }
            set { m_transaction = (SATransaction)value; }
        }

        /// <summary>
        /// Stops the statement that is running, if any; SQLite interrupts it and its caller gets an SAException.
        /// </summary>
        public override void Cancel()
        {
            SqliteCommand running = m_running;
            if (running != null)
            {
                running.Cancel();
                m_connection.Interrupt();
            }
        }

        public override int ExecuteNonQuery()
        {
            using (SqliteCommand command = CreateSqliteCommand())
            {
                try
                {
                    return command.ExecuteNonQuery();
                }
                catch (SqliteException ex)
                {
                    throw new SAException(ex.Message, ex);
                }
                finally
                {
                    m_running = null;
                }
            }
        }

        public override object ExecuteScalar()
        {
            using (SqliteCommand command = CreateSqliteCommand())
            {
                try
                {
                    return command.ExecuteScalar();
                }
                catch (SqliteException ex)
                {
                    throw new SAException(ex.Message, ex);
                }
                finally
                {
                    m_running = null;
                }
            }
        }

        public new SADataReader ExecuteReader()
        {
            return ExecuteReader(CommandBehavior.Default);
        }

        public new SADataReader ExecuteReader(CommandBehavior behavior)
        {
            SqliteCommand command = CreateSqliteCommand();
            try
            {
                return new SADataReader(this, command, command.ExecuteReader(behavior));
            }
            catch (SqliteException ex)
            {
                Finished(command);
                throw new SAException(ex.Message, ex);
            }
        }

        public override void Prepare()
        {
        }

        protected override DbParameter CreateDbParameter()
        {
            return new SAParameter();
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            return ExecuteReader(behavior);
        }

        /// <summary>
        /// A reader's statement is running until the reader closes; then it is disposed and can no longer be cancelled.
        /// </summary>
        internal void Finished(SqliteCommand command)
        {
            if (m_running == command)
            {
                m_running = null;
            }
            command.Dispose();
        }

        /// <summary>
        /// The same statement with copies of its parameters as they are now (for a batch of the data adapter).
        /// </summary>
        internal SACommand Clone()
        {
            var clone = new SACommand(CommandText, m_connection);
            clone.CommandTimeout = CommandTimeout;
            clone.m_transaction = m_transaction;
            foreach (SAParameter parameter in m_parameters)
            {
                var copy = new SAParameter();
                if (parameter.HasDbType)
                {
                    copy.DbType = parameter.DbType;
                }
                copy.ParameterName = parameter.ParameterName;
                copy.Value = parameter.Value;
                clone.m_parameters.Add(copy);
            }
            return clone;
        }

        /// <summary>
        /// The body of the procedure that CommandText names, from the catalog table SYSPROCEDURE.
        /// </summary>
        private string ProcedureBody()
        {
            using (SqliteCommand lookup = m_connection.SqliteConnection.CreateCommand())
            {
                lookup.CommandText = "SELECT proc_defn FROM SYSPROCEDURE WHERE proc_name = @name";
                lookup.Parameters.Add(new SqliteParameter("@name", CommandText));
                string body;
                try
                {
                    body = lookup.ExecuteScalar() as string;
                }
                catch (SqliteException ex)
                {
                    throw new SAException(ex.Message, ex);
                }
                if (body == null)
                {
                    throw new SAException("Procedure '" + CommandText + "' not found", null);
                }
                return body;
            }
        }

        private SqliteCommand CreateSqliteCommand()
        {
            if (m_connection == null)
            {
                throw new InvalidOperationException("The command has no connection");
            }
            if (CommandType != CommandType.Text && CommandType != CommandType.StoredProcedure)
            {
                throw new NotSupportedException("A SQLite company file runs SQL text and stored procedures only, CommandType " + CommandType);
            }
            string text = CommandType == CommandType.StoredProcedure ? ProcedureBody() : SqlAnywhereDialect.ToSqlite(CommandText, m_connection.SqliteConnection);
            SqliteCommand command = m_connection.SqliteConnection.CreateCommand();
            command.CommandText = text;
            command.CommandTimeout = CommandTimeout;
            if (m_transaction != null)
            {
                command.Transaction = m_transaction.SqliteTransaction;
            }
            foreach (SAParameter parameter in m_parameters)
            {
                var sqliteParameter = new SqliteParameter(parameter.ParameterName, parameter.Value ?? DBNull.Value);
                if (parameter.HasDbType)
                {
                    sqliteParameter.DbType = parameter.DbType;
                }
                command.Parameters.Add(sqliteParameter);
            }
            m_running = command;
            return command;
        }
    }
}
