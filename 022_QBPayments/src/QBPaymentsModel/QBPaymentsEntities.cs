using System;
using System.Data.Common;
using System.Data.EntityClient;

namespace QBPaymentsModel
{
    /// <summary>
    /// The payments model's context over the company database (container QBPaymentsEntities): store commands on the
    /// entity connection's store connection, which is all its callers use. It is not the framework's ObjectContext:
    /// Mono's Entity Framework cannot load a model (README).
    /// </summary>
    public class QBPaymentsEntities : IDisposable
    {
        private readonly EntityConnection m_connection;

        public QBPaymentsEntities(EntityConnection connection)
        {
            m_connection = connection;
        }

        /// <summary>The store connection; a transaction begun on it holds what the commands lock.</summary>
        public DbConnection Connection
        {
            get { return m_connection.StoreConnection; }
        }

        public int ExecuteStoreCommand(string commandText)
        {
            using (DbCommand command = Connection.CreateCommand())
            {
                command.CommandText = commandText;
                return command.ExecuteNonQuery();
            }
        }

        public void Dispose()
        {
        }
    }
}
