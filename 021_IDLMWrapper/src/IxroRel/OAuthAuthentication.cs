/*
 * Provides HTTP helpers for OAuth-signed calls. GetOAuthHeader passes its arguments unchanged to
 * OAuthBase. ExecuteGETAPI and ExecuteWriteAPI send synchronous HttpWebRequest calls carrying the
 * caller's OAuth2 headers, an originating-IP header and a user agent built from ProxyToQb, and
 * they return the raw body as a string. A null header collection returns null without a request,
 * and network or HTTP errors propagate to the caller. IxroRelException carries a status code and
 * description, while its base Message keeps the default text.
 */
using System;
using System.Net;
using System.Text;
using System.IO;
using IxroRel.Properties;
using ManagedCommon.Utils;
using ManagedCommon.Utils.Tracing;

namespace IxroRel
{
    /// <summary>
    /// Holds the consumer and token key pairs that DRATETIAUtil.GetOAuthHeader takes as separate
    /// arguments.
    /// </summary>
    public class OAuthToken
    {
        public string ConsumerKey;
        public string ConsumerSecret;
        public string AccessToken;
        public string AccessSecret;
    }

    //Custom class to wrap DRATETIA specific error details
    public class IxroRelException : Exception
    {
        public HttpStatusCode StatusCode;
        public string StatusDescription;
        public IxroRelException(HttpStatusCode code, string description)
        {
            this.StatusCode = code;
            this.StatusDescription = description;
        }
    }

    public class DRATETIAUtil
    {
        /// <summary>
        /// Added as the offering-id header only when ExecuteGETAPI gets bAppendOfferingID true.
        /// </summary>
        private const string QBDT_OFFERING_ID = "Intuit.smallbusiness.qbdtwin.oauth2";

        public static String GetOAuthHeader(Uri uri, 
            string apiType, 
            string consumerKey, 
            string consumerSecret, 
            string oauthToken, 
            string oauthSecret)
        {
            return OAuthBase.GetOAuthHeader(uri,
                                            apiType,
                                            consumerKey,
                                            consumerSecret,
                                            oauthToken,
                                            oauthSecret);
        }

        public static string ExecuteGETAPI(string apiURL, 
                                           WebHeaderCollection m_oAuth2Headers, 
                                           bool bAppendOfferingID = false,
                                           string intuit_tid = null)
        {
            // The Uri is parsed before the null-header check, so a malformed apiURL throws
            // UriFormatException even when the headers are null.
            Uri url = new Uri(apiURL);

            if (m_oAuth2Headers == null)
            { return null; }

            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            
            // 10000 ms: if no response arrives within 10 seconds, a WebException with Timeout
            // status is thrown.
            request.Timeout = 10000;
            request.ContentType = "*/*";
            request.Headers.Add(m_oAuth2Headers);
            request.Headers.Add("intuit_originatingip", 
                                        IDLMWrapper.Utils.Utils.GetLocalIPAddress());
            var proxyToQb = new ProxyToQb();
            // The three ProxyToQb values are joined with spaces, so "a", "b" and "c" give the user
            // agent "a b c".
            request.UserAgent = proxyToQb.GetVersionString() + " " + proxyToQb.GetQBLabel() + " " + proxyToQb.GetActiveSku();
            request.Method = "GET";
            if (bAppendOfferingID)
                request.Headers.Add("intuit_offeringid", QBDT_OFFERING_ID);
            // The transaction-id header is added only when intuit_tid is non-empty.
            if (!string.IsNullOrEmpty(intuit_tid))
                request.Headers.Add("intuit_tid", intuit_tid);

            // GetResponse throws WebException on a non-success status, so only successful bodies
            // reach the return.
            HttpWebResponse response = request.GetResponse() as HttpWebResponse;
            string responseJSON = new StreamReader(response.GetResponseStream()).ReadToEnd();

            if (response != null)
            { response.Close(); }

            return responseJSON;
        }

        public static string ExecuteWriteAPI(string apiURL, string put_or_post, string data, WebHeaderCollection m_oAuth2Headers)
        {
            Uri url = new Uri(apiURL);

            if (m_oAuth2Headers == null)
            { return null; }

            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);

            request.Timeout = 10000;
            request.ContentType = "application/json";
            request.Headers.Add(m_oAuth2Headers);
            // put_or_post is used unchanged as the HTTP verb.
            request.Method = put_or_post;
            request.Headers.Add("intuit_originatingip",
                                       IDLMWrapper.Utils.Utils.GetLocalIPAddress());
            var proxyToQb = new ProxyToQb();
            request.UserAgent = proxyToQb.GetVersionString() + " " + proxyToQb.GetQBLabel() + " " + proxyToQb.GetActiveSku();
            Byte[] buff = System.Text.Encoding.UTF8.GetBytes(data);
            // The length is a UTF-8 byte count, not a character count: "é" counts as 2. It must be
            // set before GetRequestStream, and the stream is closed before GetResponse.
            request.ContentLength = buff.Length;
            Stream writeStream = request.GetRequestStream();
            writeStream.Write(buff, 0, buff.Length);
            writeStream.Close();

            HttpWebResponse response = request.GetResponse() as HttpWebResponse;
            string responseJSON = new StreamReader(response.GetResponseStream()).ReadToEnd();

            if (response != null)
            { response.Close(); }

            return responseJSON;
        }
    }
}
