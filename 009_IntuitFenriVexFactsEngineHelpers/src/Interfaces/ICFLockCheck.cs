namespace Intuit.FenriVex.FactsEngine.Helpers.Interfaces
{
    /// <summary>
    /// Implementations tell whether another process holds the company file exclusively, which
    /// blocks OpenDBConnection.
    /// </summary>
    public interface ICFLockCheck
    {
        /// <summary>
        /// sees if the company file is locked for exclusive access
        /// </summary>
        /// <returns>true if the company file is locked</returns>
        bool IsCompanyFileLockedAndInUse();
    }
}
