/*
 * Sends one HTTP request described by a RESTRequestModel and returns its status and body as a
 * RESTResponseModel. GetRequestModel makes a GET model with an empty header collection, and the
 * caller fills in the URI, Accept, body and any extra headers. When the request is sent,
 * AUTH_MSO_SDK adds the payments sign-in's current headers from QBPaymentsSignInAdapter after the
 * caller's own. Error statuses come back as responses, not exceptions.
 */
using System.IO;
using System.Net;
using System.Text;
using QBPayments;

namespace TaskQueue
{
    /// <summary>Whose credentials a request carries.</summary>
    public enum SERVICE_AUTHORIZATION
    {
        /// <summary>The payments sign-in's (QBPaymentsSignInAdapter), added when the request is sent.</summary>
        AUTH_MSO_SDK
    }

    public class RESTRequestModel
    {
        public SERVICE_AUTHORIZATION Authorization { get; private set; }
        public string BaseURI { get; set; }
        public string Method { get; set; }
        public string Accept { get; set; }
        public string Body { get; set; }
        public WebHeaderCollection RequestHeaders { get; private set; }

        public static RESTRequestModel GetRequestModel(SERVICE_AUTHORIZATION authorization)
        {
            // Accept, BaseURI and Body stay null until the caller sets them.
            return new RESTRequestModel { Authorization = authorization, Method = "GET", RequestHeaders = new WebHeaderCollection() };
        }
    }

    public class RESTResponseModel
    {
        /// <summary>The HTTP status; 0 when no answer came.</summary>
        public int StatusCode { get; set; }
        public string Body { get; set; }
    }

    public class RESTApiWrapper
    {
        /// <summary>Sends the request (JSON body) with the current credentials and returns the answer, whatever its status.</summary>
        public RESTResponseModel GetRESTResponse(ref RESTRequestModel config)
        {
            var request = (HttpWebRequest)WebRequest.Create(config.BaseURI);
            request.Method = config.Method;
            request.Accept = config.Accept;
            request.Headers.Add(config.RequestHeaders);
            WebHeaderCollection credentials;
            // When nobody is signed in, GetWebRequestHeaders returns false and the request goes
            // out without credentials instead of failing here.
            if (config.Authorization == SERVICE_AUTHORIZATION.AUTH_MSO_SDK && QBPaymentsSignInAdapter.Instance.GetWebRequestHeaders(out credentials))
                request.Headers.Add(credentials);
            try
            {
                // A null body sends no content; any other body, even an empty one, goes out as
                // UTF-8 JSON and must be written before GetResponse.
                if (config.Body != null)
                {
                    request.ContentType = "application/json";
                    byte[] body = Encoding.UTF8.GetBytes(config.Body);
                    using (Stream stream = request.GetRequestStream())
                        stream.Write(body, 0, body.Length);
                }
                using (var response = (HttpWebResponse)request.GetResponse())
                    return Read(response);
            }
            catch (WebException ex)
            {
                var response = ex.Response as HttpWebResponse;
                // No response came, for example because the connection failed, so status 0 with
                // the exception's message as the body stands for no answer.
                if (response == null)
                    return new RESTResponseModel { StatusCode = 0, Body = ex.Message };
                // A 404 or 500 answer arrives here and is read the same way as a success, so
                // callers must check StatusCode.
                using (response)
                    return Read(response);
            }
        }

        private static RESTResponseModel Read(HttpWebResponse response)
        {
            // Disposing the reader closes the response stream; the callers' using blocks dispose
            // the response itself.
            using (var reader = new StreamReader(response.GetResponseStream()))
                return new RESTResponseModel { StatusCode = (int)response.StatusCode, Body = reader.ReadToEnd() };
        }
    }
}
