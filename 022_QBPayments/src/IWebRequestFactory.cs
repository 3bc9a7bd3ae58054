using System.Net;
using TaskQueue;

namespace QBPayments
{
    /* An interface extension point providing a factory for HttpWebRequest.
     * The main purpose is make it possible to create fake WebRequest implementations 
     * for unit tests.
     * 
     * NB. For unit tests, it's the same procedure we use everywhere, so we didn't create 
     * a new (unnecessary) project.
    */
    public interface IWebRequestFactory
    {
        /// <summary>
        /// Builds the request from a task model, so tests can supply a fake.
        /// </summary>
        WebRequest MakeWebRequest(ISPATaskModel model);
    }
}
