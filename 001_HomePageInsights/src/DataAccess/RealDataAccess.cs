using System;
using System.Data;

namespace HomePageInsights.DataAccess
{
    /// <summary>
    /// Runs a widget query on the company file: opens a connection (once the host has given the connection string),
    /// reads all rows, releases the connection and gives the rows.
    /// </summary>
    public class RealDataAccess : IDataAccess
    {
        public IDataReader FetchData(QueryItem query)
        {
            using (var dbInterface = new InsightsDbInterface())
            {
                if (!dbInterface.InitializeDbInterface())
                {
                    throw new InvalidOperationException("RealDataAccess::FetchData : the company file cannot be opened");
                }
                var rows = new DataTable();
                using (IDataReader reader = dbInterface.QueryData(query))
                {
                    rows.Load(reader);
                }
                dbInterface.ReleaseDbInterface();
                return rows.CreateDataReader();
            }
        }
    }
}
