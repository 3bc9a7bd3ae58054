/*
 * Wraps a SqlAnywhereDbInterface connection to run insight queries and hand back an open
 * IDataReader to the caller. InitializeDbInterface must run before QueryData, because it creates
 * the connection that QueryData uses, and ReleaseDbInterface disconnects and clears it. A query
 * item runs either as a plain SQL string or as a stored procedure, which is first looked up with a
 * check query built from its name.
 */
using HomePageInsights.Model;
using System;
using System.Data;
using HomePageInsights.ViewModel;
using ManagedCommon.Utils.Tracing;

namespace HomePageInsights.DataAccess
{
    class InsightsDbInterface : IDisposable
    {
        private bool CreateDbConnection()
        {
            this._dbConnection = new SqlAnywhereDbInterface();

            string dbConnectionStr = InsightsRepository.Instance.DbConnectionString;

            // Re-reads the repository's connection string until it is non-empty, logging an error
            // on each empty read, so this method does not return until one is available.
            while (string.IsNullOrEmpty(dbConnectionStr))
            {
                TraceMessage.Error("InsightDBInterface::CreateDbConnection Waiting to get connection string...");
                dbConnectionStr = InsightsRepository.Instance.DbConnectionString;
            }

            // Disables connection pooling for the connection this interface opens.
            dbConnectionStr += ";Pooling=false";

            bool connected = this._dbConnection.Connect(dbConnectionStr);
            return connected;
        }

        /// <summary>
        /// Initialise db connection
        /// </summary>
        public bool InitializeDbInterface()
        {
            bool connected = CreateDbConnection();

            return connected;
        }

        public void ReleaseDbInterface()
        {
            this._dbConnection.Disconnect();
            this._dbConnection.Dispose();
            this._dbConnection = null;
        }

        public IDataReader QueryData(QueryItem queryItem)
        {
            IDataReader dataReader;

            try
            {
                if (queryItem.QueryType == QueryType.SQLSTRING)
                {
                    dataReader = this._dbConnection.ExecuteQuery(queryItem.QueryString);
                }
                else
                {
                    string storedProcQuery = SqlQueries.checkStoredProcQuery;
                    // Single quotes in the procedure name are doubled before substitution, so a'b
                    // becomes a''b inside a SQL literal; a null name becomes an empty string.
                    storedProcQuery = storedProcQuery.Replace("StoredProcName", (queryItem.SpName ?? string.Empty).Replace("'", "''"));

                    dataReader = this._dbConnection.ExecuteQuery(storedProcQuery);

                    int rowsCount = 0;
                    if (dataReader != null)
                    {
                        while (dataReader.Read())
                        {
                            if (!dataReader.IsDBNull(0))
                            {
                                string rowsCountStr = dataReader.GetString(0);
                                int.TryParse(rowsCountStr, out rowsCount);
                            }
                        }
                        // The check query's reader is closed before the procedure runs on the same
                        // connection.
                        dataReader.Close();
                    }

                    dataReader = this._dbConnection.ExecuteStoredProcedure(queryItem.SpName, queryItem.QueryParams);
                }
            }
            catch (Exception e)
            {
                TraceMessage.Error("InsightsDbInterface::QueryData : Exception occurred during execute query " + e);
                // Rethrows after logging, keeping the original stack trace for callers.
                throw;
            }

            return dataReader;
        }

        public void Dispose()
        {
            // Does nothing when the connection was never created or ReleaseDbInterface already
            // cleared it.
            _dbConnection?.Dispose();
        }

        SqlAnywhereDbInterface _dbConnection;
    }
}
