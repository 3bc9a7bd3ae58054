namespace Intuit.FenriVex.FactsEngine.Helpers
{
    /// <summary>
    /// Enumeration to denote the optin status of a qb product.
    /// </summary>
    public enum TrackingStatus
    {
        /// <summary>
        /// Default.
        /// </summary>
        Invalid = 0,

        /// <summary>
        /// The user has opted in to feature tracking.
        /// </summary>
        OptedIn,

        /// <summary>
        /// The user has not opted in to feature tracking.
        /// </summary>
        NotOptedIn
    }
}
