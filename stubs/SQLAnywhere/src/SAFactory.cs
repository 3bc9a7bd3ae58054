// Stand-in for the SQL Anywhere provider (stubs/SQLAnywhere): the provider's factory, as the framework's provider
// registry (DbProviderFactories, <system.data> in the program's configuration) names it: an entity connection string
// that names this provider gets its store connection from here.
using System.Data.Common;

#if SAP
namespace Sap.Data.SQLAnywhere
#else
namespace iAnywhere.Data.SQLAnywhere
#endif
{
    public sealed class SAFactory : DbProviderFactory
    {
        public static readonly SAFactory Instance = new SAFactory();

        private SAFactory()
        {
        }

        public override DbConnection CreateConnection()
        {
            return new SAConnection();
        }
    }
}
