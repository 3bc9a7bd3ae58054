namespace Intuit.FenriVex.FactsEngine.Helpers.Interfaces
{
    /// <summary>
    /// This interface defines the APIs to fetch queries from and update query timings to the 
    /// database.
    /// </summary>
    public interface IMUQuery
    {
        #region Query specific methods.

        /// <summary>
        /// Gets the query timeout in seconds.
        /// </summary>
        /// <returns>Query timeout</returns>
        int GetQueryTimeout();

        /// <summary>
        /// Gets the read (Select) query from the database.
        /// </summary>
        /// <returns>DB read query</returns>        
        string GetMUDBReadQuery();

        /// <summary>
        /// Gets tThe DB update query.
        /// </summary>
        /// <returns>DB update query</returns>
        string GetMUDBUpdateQuery();

        #endregion        
    }
}
