/*
 * Sends HTTP requests to the REST endpoint named by the RestAPIURL property and caches the
 * server's expressions. SubmitRESTRequest and GetExpressionFromServer both build a relative path
 * and pass it to Submit. Submit reads the base URL again on every call, writes any non-GET body as
 * UTF-8, and returns the status code along with the response text. The expression cache is one
 * static dictionary shared by all threads under its own lock; each entry is stamped with the time
 * it was fetched.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

namespace OnlineBackup.Utilities
{
    /// <summary>
    /// Calls to the online-backup service's REST endpoint (property RestAPIURL): the account's preference values under
    /// &lt;RestAPIURL&gt;/&lt;DBid&gt;/&lt;key&gt;, the server's expressions under &lt;RestAPIURL&gt;/expressions/&lt;name&gt;.
    /// </summary>
    public static class CSUtils
    {
        /// <summary>
        /// Keyed by "&lt;baseUrl&gt;|&lt;name&gt;" so that a changed RestAPIURL never serves an
        /// expression fetched from another endpoint; each value pairs the fetch time with the
        /// expression text.
        /// </summary>
        private static readonly Dictionary<string, KeyValuePair<DateTime, string>> s_expressions = new Dictionary<string, KeyValuePair<DateTime, string>>();

        /// <summary>Sends a request for one of the account's values; the response's text when it succeeded, else empty.</summary>
        public static HttpStatusCode SubmitRESTRequest(string method, string key, string body, out string response)
        {
            // Both segments are escaped so that a key holding '/' or spaces stays one segment; a
            // null DBid becomes an empty string. Unlike GetExpressionFromServer, nothing here
            // catches Submit's exceptions, so a missing endpoint or a network failure reaches the
            // caller.
            return Submit(method, Uri.EscapeDataString(OLBUPersistedSettings.GetInstance().DBid ?? "") + "/" + Uri.EscapeDataString(key), body, out response);
        }

        /// <summary>
        /// The server's expression of the name, asked again once the cache span has passed; empty when there is no
        /// server, or it has none or cannot be reached.
        /// </summary>
        public static string GetExpressionFromServer(string name, ref TimeSpan? cacheSpan)
        {
            string baseUrl = OLBUDebugProperties.GetOLBUProperty("RestAPIURL");
            // Checked here, before Submit, so that a missing endpoint gives an empty result
            // instead of Submit's InvalidOperationException.
            if (string.IsNullOrEmpty(baseUrl))
            {
                return string.Empty;
            }
            string cacheKey = baseUrl + "|" + name;
            KeyValuePair<DateTime, string> cached;
            lock (s_expressions)
            {
                // The cache is used only when the caller passes a span; null always asks the
                // server. With a 5-minute span and a fetch at 10:00, a call at 10:04 gets the
                // cached text and a call at 10:05 fetches again.
                if (s_expressions.TryGetValue(cacheKey, out cached) && cacheSpan.HasValue && DateTime.Now - cached.Key < cacheSpan.Value)
                {
                    return cached.Value;
                }
            }
            // The lock is not held during the request, so two threads can fetch the same name at
            // once; the last write wins.
            string expression;
            try
            {
                // A non-OK status, for example a 404 that Submit logs, returns empty and is not
                // cached, so the next call asks again.
                if (Submit("GET", "expressions/" + Uri.EscapeDataString(name), string.Empty, out expression) != HttpStatusCode.OK)
                {
                    return string.Empty;
                }
            }
            catch (Exception e)
            {
                // Catches Submit's InvalidOperationException and network failures; these are not
                // cached either.
                Logger.WriteToLog("Could not get the expression " + name + " from the server", e);
                return string.Empty;
            }
            lock (s_expressions)
            {
                s_expressions[cacheKey] = new KeyValuePair<DateTime, string>(DateTime.Now, expression);
            }
            return expression;
        }

        private static HttpStatusCode Submit(string method, string path, string body, out string response)
        {
            response = string.Empty;
            string baseUrl = OLBUDebugProperties.GetOLBUProperty("RestAPIURL");
            if (string.IsNullOrEmpty(baseUrl))
            {
                throw new InvalidOperationException("The online backup's REST endpoint (property RestAPIURL) is not set.");
            }
            // Trimming the trailing '/' keeps a single slash between the base URL and the path.
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(baseUrl.TrimEnd('/') + "/" + path);
            request.Method = method;
            // GET sends no body; any other method always sends one, empty when body is null.
            // ContentLength is set before the request stream is opened.
            if (method != "GET")
            {
                byte[] data = Encoding.UTF8.GetBytes(body ?? string.Empty);
                request.ContentLength = data.Length;
                using (Stream stream = request.GetRequestStream())
                    stream.Write(data, 0, data.Length);
            }
            try
            {
                // HttpWebRequest throws WebException for error statuses, so only success statuses
                // come back here.
                using (HttpWebResponse reply = (HttpWebResponse)request.GetResponse())
                using (StreamReader reader = new StreamReader(reply.GetResponseStream(), Encoding.UTF8))
                {
                    response = reader.ReadToEnd();
                    return reply.StatusCode;
                }
            }
            catch (WebException e) when (e.Response is HttpWebResponse)
            {
                // Only WebExceptions that carry an HTTP response become a status code, and
                // response stays empty; timeouts and name-resolution failures propagate. Closing
                // the response releases its connection.
                HttpStatusCode status = ((HttpWebResponse)e.Response).StatusCode;
                e.Response.Close();
                Logger.WriteToLog("REST request answered {0}", method + " " + path + ": " + (int)status, Logger.OLBULogLevel.INFO);
                return status;
            }
        }
    }
}
