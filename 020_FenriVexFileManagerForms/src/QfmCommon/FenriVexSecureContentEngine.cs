using System;
using System.Security.Cryptography;
using System.Text;

namespace QfmCommon.Utilities
{
    /// <summary>
    /// One-way hash of a company-file login.
    /// </summary>
    public static class FenriVexSecureContentEngine
    {
        /// <summary>
        /// The lower-case hex of SHA-1 (hashVersion 27) or SHA-256 (28 and above) over the UTF-8 bytes of the user name
        /// followed by the password.
        /// </summary>
        public static string HashFenriVexCompanyFilePassword(string userName, string password, int hashVersion)
        {
            using (HashAlgorithm algorithm = hashVersion >= 28 ? (HashAlgorithm)SHA256.Create() : SHA1.Create())
            {
                var hash = algorithm.ComputeHash(Encoding.UTF8.GetBytes(userName + password));
                return BitConverter.ToString(hash).Replace("-", string.Empty).ToLowerInvariant();
            }
        }
    }
}
