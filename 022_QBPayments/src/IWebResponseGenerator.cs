using System.Linq;
using System.Net;
using TaskQueue;

namespace QBPayments
{
    /* An interface extension point for getting the actual string from the HTTP response.
     * 
     * The only concrete implementation is made from it, but the purpose is also make it possible to
     * create other implementations (for instance for unit tests).
    */
    public interface IWebResponseGenerator
    {
        /// <summary>
        /// Returns the response body as text for the given request.
        /// </summary>
        string GetWebResponse(WebRequest webrequest);
    }    
}
