/*
 * Builds an OAuth 1.0a header in four steps. It collects the oauth_* values, merges them with the
 * URL's query parameters into a sorted, percent-encoded list, and signs method, normalized URL and
 * that list. The last step adds the signature to the oauth values and writes them as quoted pairs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Web;

namespace IxroRel
{
    /// <summary>
    /// OAuth 1.0a request signing (HMAC-SHA1): the Authorization header for one request.
    /// </summary>
    public static class OAuthBase
    {
        private const string Unreserved = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789-_.~";

        /// <summary>
        /// Percent-encodes each UTF-8 byte not in the unreserved set as %XX in upper-case hex, e.g.
        /// "a b" gives "a%20b" and "é" gives "%C3%A9"; null encodes as empty.
        /// </summary>
        private static string Encode(string value)
        {
            var result = new StringBuilder();
            foreach (byte b in Encoding.UTF8.GetBytes(value ?? string.Empty))
                result.Append(Unreserved.IndexOf((char)b) >= 0 ? ((char)b).ToString() : "%" + b.ToString("X2"));
            return result.ToString();
        }

        /// <param name="apiType">The HTTP method of the request.</param>
        public static string GetOAuthHeader(Uri uri, string apiType, string consumerKey, string consumerSecret, string oauthToken, string oauthSecret)
        {
            // Kept in ordinal key order so the header lists its pairs sorted. The timestamp is
            // whole seconds since 1970-01-01 UTC, and the nonce is a fresh GUID without dashes.
            var oauth = new SortedDictionary<string, string>(StringComparer.Ordinal)
            {
                { "oauth_consumer_key", consumerKey },
                { "oauth_nonce", Guid.NewGuid().ToString("N") },
                { "oauth_signature_method", "HMAC-SHA1" },
                { "oauth_timestamp", ((long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds).ToString() },
                { "oauth_token", oauthToken },
                { "oauth_version", "1.0" }
            };
            var query = HttpUtility.ParseQueryString(uri.Query);
            // Each pair is encoded as key=value before the whole strings are sorted ordinally. A
            // query key with several values yields one pair per value.
            var parameters = oauth.Select(p => Encode(p.Key) + "=" + Encode(p.Value))
                .Concat(query.AllKeys.Where(k => k != null).SelectMany(k => query.GetValues(k).Select(v => Encode(k) + "=" + Encode(v))))
                .OrderBy(p => p, StringComparer.Ordinal);
            // Query and fragment are left out, and Uri.Authority omits a default port.
            string normalizedUrl = uri.Scheme + "://" + uri.Authority + uri.AbsolutePath;
            string signatureBase = apiType.ToUpperInvariant() + "&" + Encode(normalizedUrl) + "&" + Encode(string.Join("&", parameters));
            // The key is the encoded consumer secret and the encoded token secret joined by '&';
            // the '&' stays even when the token secret is empty.
            using (var hmac = new HMACSHA1(Encoding.ASCII.GetBytes(Encode(consumerSecret) + "&" + Encode(oauthSecret))))
            {
                // The signature is added only after hashing, so it is not part of the signed base
                // string.
                oauth.Add("oauth_signature", Convert.ToBase64String(hmac.ComputeHash(Encoding.ASCII.GetBytes(signatureBase))));
            }
            return "OAuth " + string.Join(",", oauth.Select(p => Encode(p.Key) + "=\"" + Encode(p.Value) + "\""));
        }
    }
}
