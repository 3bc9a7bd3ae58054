// Stand-in for the SQL Anywhere provider (stubs/SQLAnywhere): a transaction on an SAConnection, handed on to SQLite.
using System.Data;
using System.Data.Common;
using Mono.Data.Sqlite;

#if SAP
namespace Sap.Data.SQLAnywhere
#else
namespace iAnywhere.Data.SQLAnywhere
#endif
{
    public sealed class SATransaction : DbTransaction
    {
        private readonly SAConnection m_connection;
        private readonly IsolationLevel m_isolationLevel;

        internal SATransaction(SAConnection connection, SqliteTransaction transaction, IsolationLevel isolationLevel)
        {
            m_connection = connection;
            SqliteTransaction = transaction;
            m_isolationLevel = isolationLevel;
        }

        internal SqliteTransaction SqliteTransaction { get; private set; }

        public override IsolationLevel IsolationLevel
        {
            get { return m_isolationLevel; }
        }

        protected override DbConnection DbConnection
        {
            get { return m_connection; }
        }

        public override void Commit()
        {
            try
            {
                SqliteTransaction.Commit();
            }
            catch (SqliteException ex)
            {
                throw new SAException(ex.Message, ex);
            }
        }

        public override void Rollback()
        {
            SqliteTransaction.Rollback();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                SqliteTransaction.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
