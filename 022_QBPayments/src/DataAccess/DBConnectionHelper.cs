using System.Data.EntityClient;
using ManagedCommon.Utils;
using QBPayments.DataAccess;

namespace QBPayments
{
    /// <summary>
    /// The payments module's connections to the open company file: the host's connection string as an entity
    /// connection of the payments model, over the SQL Anywhere provider (its factory registered in the program's
    /// configuration, &lt;system.data&gt;).
    /// </summary>
    public class DBConnectionHelper
    {
        public void GetEntityConnection(out EntityConnection connection)
        {
            var dataAccess = new QBPaymentsDataAccessLayer(new DbConnectionData(new ProxyToQb().GetDBConnectionString(), true));
            var builder = new EntityConnectionStringBuilder
            {
                Provider = "iAnywhere.Data.SQLAnywhere",
                ProviderConnectionString = dataAccess.Connection,
                Metadata = "res://QBPayments/"
            };
            connection = new EntityConnection(builder.ToString());
        }

        public void CloseConnections(ref EntityConnection connection)
        {
            if (connection != null)
            {
                connection.Dispose();
                connection = null;
            }
        }
    }
}
