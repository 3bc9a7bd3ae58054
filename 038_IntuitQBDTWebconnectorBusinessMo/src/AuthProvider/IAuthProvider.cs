using System.Collections.Generic;

namespace Intuit.QBDT.Webconnector.BusinessModel.Core.AuthProvider
{
    /// <summary>
    /// This determines what tyoe of authprovider to utilize- typically will use the DRATETIA auth provider 
    /// </summary>
    public interface IAuthProvider
    {
        /// <summary>
        /// Initialize the authorization provider. Optionally arguments may be specified.
        /// </summary>
        void Initialize(string args = null);
        /// <summary>
        /// Get the necessary HTTP request headers for authentication.
        /// </summary>
        IDictionary<string, string> GetAuthHeaders();
        /// <summary>
        /// Checks with the authorization provider whether the authentication slot set by the
        /// app is a valid token.
        /// </summary>
        bool IsTokenValid();

        /// <summary>
        /// Gets the number of days after which the current sign in session will automatically be idle out and require 
        /// re-authentication.
        /// </summary>
        int GetDaysUntilAutomaticSignOut();
    }
}
