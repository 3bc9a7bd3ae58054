/*
 * Sends the given request, reads the whole response body as text, traces it when it is not empty,
 * and returns it.
 */
using System;
using System.IO;
using System.Net;
using ManagedCommon.Utils.Tracing;

namespace QBBizObjects.Utils.Payments
{
    public class WebResponseGenerator : IWebResponseGenerator
    {
        public string GetWebResponse(WebRequest webrequest)
        {
            TraceMessage.Info("SPA Migration: WebResponseGenerator::GetWebResponse Entered");
            string webresult = null;
            // GetResponse is not wrapped in a try block, so a failed call, for example an HTTP
            // error status, throws to the caller.
            using (WebResponse restResponse = webrequest.GetResponse())
            {
                using (StreamReader jsonStream = new StreamReader(restResponse.GetResponseStream()))
                {
                    // ReadToEnd gives an empty string for an empty body, and that empty string is
                    // what the method returns.
                    webresult = jsonStream.ReadToEnd();
                    if (!String.IsNullOrEmpty(webresult))
                    {
                        TraceMessage.Info("\tSPA Migration: WebResponse is " + webresult);
                    }
                }
            }
            TraceMessage.Info("SPA Migration: WebResponseGenerator::GetWebResponse Returned");
            return webresult;
        }
    }
}
