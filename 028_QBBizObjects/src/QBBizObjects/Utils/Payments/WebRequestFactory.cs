/*
 * Builds an HTTP GET request from an ISPATaskModel, using the model's URL, per-call timeout, auth
 * ID and three email addresses sent as headers.
 */
using System.IO;
using System.Net;
using ManagedCommon.Utils.Tracing;

namespace QBBizObjects.Utils.Payments
{
    public class WebRequestFactory : IWebRequestFactory
    {
        public WebRequest MakeWebRequest(ISPATaskModel Model)
        {
            TraceMessage.Info("SPA Migration: WebRequestFactory::MakeWebRequest: Entered");
            WebRequest webReq = WebRequest.Create(Model.URL);
            webReq.Method = "GET";
            // Timeout is in milliseconds, taken from the model for each request it builds.
            webReq.Timeout = Model.GetTimeOutPerCall();

            //build the email list string
            string emaillist = Model.IPNEmail;
            emaillist += "," + Model.IPPEmail;
            emaillist += "," + Model.CompanyEmail;

            //set the auth header
            webReq.Headers.Add("authId", Model.AuthId);
            webReq.Headers.Add("emailAddress", emaillist);

            TraceMessage.Info("SPA Migration: WebRequestFactory::MakeWebRequest Returned");
            return webReq;
        }
    }
}
