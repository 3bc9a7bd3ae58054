// Stand-in for the SQL Anywhere provider (stubs/SQLAnywhere): a connection to a SQL Anywhere database, handed on to
// SQLite. The database file named by DBF (DatabaseFile) is the SQLite file that holds the company data; the user,
// password, server and database names select nothing here, as a SQLite file has no server and no users.
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Reflection;
using Mono.Data.Sqlite;

#if SAP
namespace Sap.Data.SQLAnywhere
#else
namespace iAnywhere.Data.SQLAnywhere
#endif
{
    public sealed class SAConnection : DbConnection
    {
        private string m_connectionString = string.Empty;
        private SqliteConnection m_connection;

        public SAConnection()
        {
        }

        public SAConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public override string ConnectionString
        {
            get { return m_connectionString; }
            set { m_connectionString = value ?? string.Empty; }
        }

        public override string Database
        {
            get { return Path.GetFileNameWithoutExtension(DatabaseFile); }
        }

        public override string DataSource
        {
            get { return DatabaseFile; }
        }

        public override string ServerVersion
        {
            get { return m_connection != null ? m_connection.ServerVersion : string.Empty; }
        }

        /// <summary>
        /// How many seconds Open waits for a database file that another connection holds locked ("Connection
        /// Timeout", default 30).
        /// </summary>
        public override int ConnectionTimeout
        {
            get
            {
                object timeout;
                return new SAConnectionStringBuilder(m_connectionString).TryGetValue("Connection Timeout", out timeout)
                    ? Convert.ToInt32(timeout, CultureInfo.InvariantCulture) : 30;
            }
        }

        public override ConnectionState State
        {
            get { return m_connection != null ? m_connection.State : ConnectionState.Closed; }
        }

        /// <summary>
        /// The open SQLite connection that commands run on.
        /// </summary>
        internal SqliteConnection SqliteConnection
        {
            get
            {
                if (State != ConnectionState.Open)
                {
                    throw new InvalidOperationException("The connection is not open");
                }
                return m_connection;
            }
        }

        private string DatabaseFile
        {
            get
            {
                string file = new SAConnectionStringBuilder(m_connectionString).DatabaseFile;
                // A company file named by a Windows path is looked for under the same path here.
                return Path.DirectorySeparatorChar == '/' ? file.Replace('\\', '/') : file;
            }
        }

        /// <summary>
        /// Interrupts the statement running on this connection (sqlite3_interrupt, which Mono.Data.Sqlite keeps
        /// internal to its connection: it is reached by reflection).
        /// </summary>
        internal void Interrupt()
        {
            SqliteConnection connection = m_connection;
            FieldInfo engineField = typeof(SqliteConnection).GetField("_sql", BindingFlags.Instance | BindingFlags.NonPublic);
            object engine = connection != null && engineField != null ? engineField.GetValue(connection) : null;
            if (engine != null)
            {
                engine.GetType().GetMethod("Cancel", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(engine, null);
            }
        }

        public override void Open()
        {
            if (State == ConnectionState.Open)
            {
                throw new InvalidOperationException("The connection is already open");
            }
            string file = DatabaseFile;
            if (string.IsNullOrEmpty(file))
            {
                throw new SAException("Database file not specified: the connection string names no DBF", null);
            }
            var sqlite = new SqliteConnectionStringBuilder();
            sqlite.DataSource = file;
            sqlite.DefaultTimeout = ConnectionTimeout;
            m_connection = new SqliteConnection(sqlite.ToString());
            try
            {
                m_connection.Open();
            }
            catch (SqliteException ex)
            {
                m_connection.Dispose();
                m_connection = null;
                throw new SAException(ex.Message, ex);
            }
        }

        public override void Close()
        {
            if (m_connection != null)
            {
                m_connection.Close();
                m_connection.Dispose();
                m_connection = null;
            }
        }

        public override void ChangeDatabase(string databaseName)
        {
            throw new NotSupportedException("A connection reaches the one database file named by DBF");
        }

        public new SACommand CreateCommand()
        {
            return new SACommand(null, this);
        }

        protected override DbCommand CreateDbCommand()
        {
            return CreateCommand();
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            try
            {
                // SQLite knows two levels: read committed (a deferred transaction) and serializable (immediate).
                IsolationLevel level = isolationLevel == IsolationLevel.ReadCommitted || isolationLevel == IsolationLevel.ReadUncommitted
                    ? IsolationLevel.ReadCommitted : IsolationLevel.Serializable;
                return new SATransaction(this, SqliteConnection.BeginTransaction(level), isolationLevel);
            }
            catch (SqliteException ex)
            {
                throw new SAException(ex.Message, ex);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Close();
            }
            base.Dispose(disposing);
        }
    }
}
