/*
 * Owns the two SQL Anywhere connections the indexer uses, both created lazily through the shared
 * Instance. The server connection is opened from the connection string that ProxyToQb returns. It
 * serves admin work such as the grant statements, the security-key queries and lock cleanup. The
 * search-user connection is built on demand: a fresh password is generated, the server connection
 * grants that account login and read access to QBAdminGroup.v_search_data, and only then is the
 * connection opened under that account. Each Close method disposes its connection and nulls the
 * field, so the next request opens a new one; for the search user that also means a new password
 * and new grants.
 */
using ManagedCommon.Utils;
using Sap.Data.SQLAnywhere;
using System;

namespace QBSearchIndexer
{
    public class ConnectionManager
    {
        const string _connectionString = "UID=\"{0}\";PWD=\"{1}\";DBN={2};ENG={3};DBF=\"{4}\"";
        const string _searchUserCredentials = "UID=\"{0}\";PWD=\"{1}\"";
        /// <summary>
        /// Account name used by the grant statements and as the UserID of the search-user
        /// connection string.
        /// </summary>
        const string _searchUserId = "SearchIndexUser99fb8c997";
        /// <summary>
        /// {0} is the account name and {1} the generated password, which is placed inside double
        /// quotes.
        /// </summary>
        const string GrantConnectToSearchUserStatement = "GRANT CONNECT TO {0} IDENTIFIED BY \"{1}\"";
        const string RevokeConnectFromSearchUserStatement = "GRANT CONNECT TO " + _searchUserId;
        const string GrantSelectOnView = "GRANT SELECT ON QBAdminGroup.v_search_data TO " + _searchUserId + " FROM QBAdminGroup";
       

        /// <summary>
        /// Holds the password granted in the most recent GetSIUserConnection call; it is replaced
        /// each time a new search-user connection is built.
        /// </summary>
        string _currentSearchUserPassword = string.Empty;
        string _databaseFilename = string.Empty;
        readonly ProxyToQb _proxyToQb = new ProxyToQb();

        /// <summary>
        /// Both connections are cached in these fields; null means not yet opened or already closed
        /// through the matching Close method.
        /// </summary>
        private SAConnection _serverConnection = null;
        private SAConnection _siUserConnection = null;

        private static ConnectionManager _instance = null;
        /// <summary>
        /// Created on first access; every caller shares the same instance and therefore the same
        /// two connections.
        /// </summary>
        public static ConnectionManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ConnectionManager();
                }
                return _instance;
            }
        }

        public void SetFileName(string dbFileName)
        {
            _databaseFilename = dbFileName;
        }

        /// <summary>
        /// Opens the server connection on first use and reuses it afterwards. Pooling=false is
        /// appended so that closing the connection ends the session instead of returning it to a
        /// connection pool.
        /// </summary>
        SAConnection GetServerConnection()
        {
            if (_serverConnection == null)
            {                
                string connStr = _proxyToQb.GetDbConnectionString();
                connStr += ";Pooling=false";
                SAConnection conn = new SAConnection(connStr);
                conn.Open();
                _serverConnection = conn;
            }
            return _serverConnection;
        }


        /// <summary>
        /// Builds the search-user connection on first use. The grants run on the server connection,
        /// so that connection must be obtainable first. A failure in a grant or in Open leaves
        /// _siUserConnection null, and the exception reaches the caller after logging.
        /// </summary>
        SAConnection GetSIUserConnection()     
        {
            if (_siUserConnection == null)
            {
                // New password for each connection 
                _currentSearchUserPassword = Guid.NewGuid().ToString("N");
                // The command is disposed when this block ends, while the server connection it
                // came from stays open.
                using (SACommand dbCommand = GetServerConnectionCommand())
                {
                    try
                    {
                        // Grant connect to SI user
                        dbCommand.CommandText = string.Format(GrantConnectToSearchUserStatement, _searchUserId, _currentSearchUserPassword);
                        dbCommand.ExecuteNonQuery();
                        // grant select on qbadmingroup only now as login is granted
                        dbCommand.CommandText = GrantSelectOnView;
                        dbCommand.ExecuteNonQuery();
                        // Create connection string
                        string connString = BuildSearchIndexUserConnectionString(_currentSearchUserPassword);
                        _siUserConnection = new SAConnection(connString);
                        _siUserConnection.Open();
                    }
                    catch (Exception ex)
                    {
                        Logger.Log("Exception raised in GetSIUserConnection of Connection manager");
                        Logger.Log(ex);
                        _siUserConnection = null;
                        throw ex;
                    }
                }
            }
            return _siUserConnection;
        }

        /// <summary>
        /// Starts from the same connection string as the server connection and overrides only the
        /// user, password and pooling, so server, database and file settings are identical for both
        /// connections.
        /// </summary>
        private string BuildSearchIndexUserConnectionString(string password)
        {
            SAConnectionStringBuilder connBuilder = new SAConnectionStringBuilder(_proxyToQb.GetDbConnectionString());
            connBuilder.UserID = _searchUserId;
            connBuilder.Password = password;
            connBuilder.Pooling = false;
           
            return connBuilder.ToString();
        }

        /// <summary>
        /// Each call returns a new command on the shared server connection; the caller owns the
        /// command, while closing the connection is left to CloseSearchIndexDBConnection.
        /// </summary>
        public SACommand GetServerConnectionCommand()
        {
            try
            {
                return GetServerConnection().CreateCommand();
            }
            catch (Exception ex)
            {
                Logger.Log("Exception raised in GetServerConnectionCommand");
                Logger.Log(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Returns a command on the search-user connection, creating that connection and its grants
        /// on the first call. If creating the command fails after a connection was obtained, that
        /// connection is closed and disposed. Errors from that close are logged and swallowed so
        /// that the original exception is the one rethrown.
        /// </summary>
        public SACommand GetSearchUserConnectionCommand()
        {
            SACommand cmd = null;
            SAConnection conn = null;
            try
            {
                conn = GetSIUserConnection();
                if (conn != null)
                {
                    cmd = conn.CreateCommand();
                    
                }
            }
            catch (Exception ex)
            {
                Logger.Log("Exception raised in GetSearchUserConnectionCommand of ConnectionManager");
                Logger.Log(ex);
                if (conn != null)
                {
                    try
                    {
                        conn.Close();
                        conn.Dispose();
                    }
                    catch(Exception exception)
                    {
                        Logger.Log("Exception raised in GetSearchUserConnectionCommand exception handler while closing connection");
                        Logger.Log(exception);
                    }
                }
                throw ex;
            }
            return cmd;
        }

        /// <summary>
        /// Errors while closing are logged, not thrown, and the field is cleared only when both
        /// Close and Dispose succeed.
        /// </summary>
        public void CloseSearchIndexUserConnection()
        {
            try
            {
                if (_siUserConnection != null)
                {
                    _siUserConnection.Close();
                    _siUserConnection.Dispose();
                    _siUserConnection = null;
                }
            }
            catch (Exception ex)
            {
                Logger.Log("Exception raised in CloseSearchIndexUserConnection of ConnectionManager");
                Logger.Log(ex);
            }
        }

        /// <summary>
        /// Called by QBSearchIndexer once indexing completes; clearing _serverConnection makes a
        /// later request open a fresh connection.
        /// </summary>
        public void CloseSearchIndexDBConnection()
        {
            try
            {
                if (_serverConnection != null)
                {
                    _serverConnection.Close();
                    _serverConnection.Dispose();
                    _serverConnection = null;
                }
            }
            catch (Exception ex)
            {
                Logger.Log("Exception raised in CloseSearchIndexDBConnection of ConnectionManager");
                Logger.Log(ex);
            }
        }
    }
}
