/*
 * Satisfies IAuthProvider without doing any authentication: the constructor data and Initialize
 * arguments are ignored, and every query returns a fixed answer.
 */
using Intuit.QBDT.Webconnector.BusinessModel.Core.AuthProvider;
using System.Collections.Generic;

namespace Intuit.QBDT.Webconnector.BusinessModel.Core.AuthProvider
{
    public class SimpleAuthProvider : IAuthProvider
    {

        public SimpleAuthProvider(BaseAuthData baseAuthData)
        {
        }

        public IDictionary<string, string> GetAuthHeaders()
        {
            // This is null, not an empty dictionary, so callers must check before reading headers.
            return null;
        }

        public void Initialize(string args = null)
        {
        }

        public bool IsTokenValid()
        {
            return true;
        }

        public int GetDaysUntilAutomaticSignOut()
        {
            return 0;
        }
    }
}
