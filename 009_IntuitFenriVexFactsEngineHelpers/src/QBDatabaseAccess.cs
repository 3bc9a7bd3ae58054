namespace Intuit.FenriVex.FactsEngine.Helpers
{
    using System;
    using System.Data;
    using Intuit.FenriVex.FactsEngine.Helpers.Interfaces;
    using Intuit.FenriVex.FactsEngine.Interfaces;
    using iAnywhere.Data.SQLAnywhere;

    /// <summary>
    /// This class Implements all the API used to access FenriVex Database
    /// </summary>
    class QBDatabaseAccess
    {
        /// <summary>
        /// Log Source Name
        /// </summary>
        private static readonly string LogSourceName = "QBDatabaseAccess";

        /// <summary>
        /// Logger instance.
        /// </summary>
        private ILogger logger = null;

        /// <summary>
        /// Pointer to DbConnectionString
        /// </summary>
        private string connectionString = null;

        /// <summary>
        /// connection to the database
        /// </summary>
        private SAConnection saConnection = null;

        /// <summary>
        /// SQL command
        /// </summary>
        private SACommand saCommand = null;
        /// <summary>
        /// Created by FillDataSource and reused by UpdateDataSource, so a dataset must be filled
        /// before it can be saved; CloseDataAdapter releases it.
        /// </summary>
        private SADataAdapter adapter = null;
        /// <summary>
        /// An interface to check if the company file is locked or not
        /// </summary>
        private ICFLockCheck cfLockCheck;

        /// <summary>
        /// A Constructor define to initalize the connection String and logger Instance
        /// </summary>
        /// <param name="dbConnString">Databse Connection String</param>
        /// <param name="cfLockCheck">An instance of ICFLockCheck</param>
        /// <param name="logger">An instance of ILogger</param>
        public QBDatabaseAccess(
            string dbConnString,
            ICFLockCheck cfLockCheck,
            ILogger logger)
        {
            // Only the lock checker is validated; a null logger is accepted here and only fails
            // later when a warning or info message is written.
            if (cfLockCheck == null)
            {
                throw new ArgumentNullException("cfLockCheck", "An instance of ICFLockCheck is required");
            }

            this.connectionString = dbConnString;
            // Appended unconditionally, so every SAConnection opened by this class bypasses
            // pooling and a Close really ends the database session.
            this.connectionString += ";Pooling=false";

            this.cfLockCheck = cfLockCheck;
            this.logger = logger;
        }
                
        /// <summary>
        /// Api to open the connection
        /// </summary>
        /// <returns>void</returns>
        /// <exception cref="System.Exception" />
        public void OpenDBConnection()
        {
            // The lock is checked before opening so the engine never connects while the company
            // file is held for exclusive access.
            if (this.IsCompanyFileLockedAndInUse())
            {
                throw new Exception("Company file is locked for exclusive access");
            }
            this.saConnection = new SAConnection(this.connectionString);
            this.saConnection.Open();
        }
        
        /// <summary>
        /// Api to close the connection
        /// </summary>
        /// <returns>void</returns>
        public void CloseDBConnection()
        {
            // Cancels any command still running before the connection is torn down, so a long
            // query does not keep Close waiting.
            this.AbortOnGoingCommand();

            if (this.saConnection != null)
            {
                this.saConnection.Close();
                this.saConnection.Dispose();
                this.saConnection = null;
            }
        }

        /// <summary>
        /// Api to execute the SQL query
        /// </summary>
        /// <returns>The first column of the first row, or an empty string</returns>
        /// <exception cref="System.Exception" />
        public string ExecuteSQLQuery(string sqlQuery)
        {
            // Null or empty input is logged and yields an empty string instead of throwing, unlike
            // the parameterised overload.
            if (string.IsNullOrEmpty(sqlQuery))
            {
                this.logger.LogWarning(LogSourceName, "SQL query is Null:{0}", new object[] { sqlQuery });
                return string.Empty;
            }

            string returnValue = string.Empty;
            SADataReader reader = null;
            try
            {
                // The running command is kept in a field so AbortOnGoingCommand can cancel it from
                // CloseDBConnection while it executes.
                using (this.saCommand = this.saConnection.CreateCommand())
                {
                    this.saCommand.CommandText = sqlQuery;

                    using (reader = this.saCommand.ExecuteReader())
                    {
                        if (reader != null)
                        {
                            if (reader.Read())
                            {
                                if (reader.FieldCount > 0)
                                {
                                    // A database NULL comes back as DBNull, which is not null; its
                                    // ToString gives an empty string, so NULL and "no row" both
                                    // return empty.
                                    if (reader[0] != null)
                                    {
                                        returnValue = reader[0].ToString();
                                    }
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                // Cleared even when execution throws, so a later cancel never targets a disposed
                // command.
                this.saCommand = null;
            }

            return returnValue;
        }

        /// <summary>
        /// Api to execute the SQL query
        /// </summary>
        /// <returns>The number of affected rows</returns>
        /// <exception cref="System.Exception" />
        public string ExecuteSQLQuery(string sqlQuery, params string[] QueryParameters)
        {
            if (string.IsNullOrEmpty(sqlQuery))
            {
                throw new ArgumentNullException(sqlQuery);
            }

            if (QueryParameters == null || QueryParameters.Length == 0)
            {
                // Without parameters the call falls through to the reader overload and returns the
                // first value, not an affected-row count.
                return ExecuteSQLQuery(sqlQuery);
            }

            string returnValue = string.Empty;
            SAParameter saParameter = null;

            try
            {
                using (this.saCommand = this.saConnection.CreateCommand())
                {
                    this.saCommand.CommandText = sqlQuery;

                    // Parameters are added positionally in array order and must match the order of
                    // the placeholders in the query text.
                    foreach (string queryParam in QueryParameters)
                    {
                        saParameter = new SAParameter();
                        saParameter.SADbType = SADbType.LongVarchar;
                        saParameter.Value = queryParam;
                        this.saCommand.Parameters.Add(saParameter);
                    }

                    // The affected-row count is returned as a string, for example "3" when three
                    // rows change.
                    returnValue = this.saCommand.ExecuteNonQuery().ToString();
                }
            }
            finally
            {
                saParameter = null;
                this.saCommand = null;
            }

            return returnValue;
        }

        /// <summary>
        /// Is the company file locked?
        /// </summary>
        private bool IsCompanyFileLockedAndInUse()
        {
            return this.cfLockCheck.IsCompanyFileLockedAndInUse();
        }

        /// <summary>
        /// Abort the currently running command.
        /// </summary>
        private void AbortOnGoingCommand()
        {
            // best effort is fine, no issues if this command has already finished
            try
            {
                if (this.saCommand != null)
                {
                    this.logger.LogInfo(LogSourceName, "FactEngine : Cancelling SQL Command");
                    this.saCommand.Cancel();
                }
            }
            catch (Exception ex)
            {
                this.logger.LogWarning(
                    QBDatabaseAccess.LogSourceName,
                    "FactEngine : An error occurred while cancelling a SQL command; Error:{0}",
                    ex.ToString());
            }
        }
        /// <summary>
        /// Errors are logged and swallowed, so a failed read returns an empty DataSet rather than
        /// throwing.
        /// </summary>
        public DataSet FillDataSource(string query)
        {
            DataSet dSet = new DataSet();
            try
            {
                // The adapter is replaced on every call; an earlier adapter that was not closed is
                // left to the garbage collector.
                adapter = new SADataAdapter();
                adapter.SelectCommand = new SACommand(query, this.saConnection);
                adapter.Fill(dSet);

            }
            catch (Exception ex)
            {
                this.logger.LogWarning(
                    QBDatabaseAccess.LogSourceName,
                    "FactEngine : An error occurred while reading facts table; Error:{0}",
                    ex.ToString());
            }
            return dSet;
        }
        public void CloseDataAdapter()
        {
            try
            {
                if ((adapter != null))
                {
                    adapter.Dispose();
                    adapter = null;
                }
            }
            catch (Exception ex)
            {
                this.logger.LogWarning(
                    QBDatabaseAccess.LogSourceName,
                    "FactEngine : An error occurred while closing data adapter; Error:{0}",
                    ex.ToString());
            }            
        }

        public bool UpdateDataSource(DataSet dataSet)
        {
            if (dataSet == null)
                throw new ArgumentNullException("FactsDataSet is null");
            if (adapter == null)
                throw new Exception("Adapter is null");
            try
            {
                using (SACommandBuilder cmdbuilder = new SACommandBuilder(adapter))
                {                    
                    // Insert and update commands are generated from the SelectCommand of the last
                    // fill, so that query must return the table's key columns.
                    adapter.InsertCommand = cmdbuilder.GetInsertCommand();
                    adapter.UpdateCommand = cmdbuilder.GetUpdateCommand();
                    // A batch size of zero lets the provider send as many changed rows per batch
                    // as it can handle.
                    adapter.UpdateBatchSize = 0;
                    adapter.Update(dataSet);
                }
            }
            catch (Exception ex)
            {
                this.logger.LogWarning(
                    QBDatabaseAccess.LogSourceName,
                    "FactEngine : An error occurred while updating facts table; Error:{0}",
                    ex.ToString());
                return false;
            }
            // True only when the save completed; a failed save is logged and returns false.
            return true;
        }
    }
}
