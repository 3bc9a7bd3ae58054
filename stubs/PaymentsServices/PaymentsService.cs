// Stand-in plumbing for the payments platform's remote services (document service, EMV parameter service): an HTTP
// server on 127.0.0.1 that serves only callers signed in with the sign-in service (stubs/IdentityService): a request's
// bearer ticket must be one that the sign-in service issued and has not ended.
using System.Net;
using Stubs.FileServer;

namespace Stubs.PaymentsServices
{
    public abstract class PaymentsService : LocalHttpServer
    {
        private readonly string m_signInUrl;

        /// <param name="baseUrl">The URL the service answers under.</param>
        /// <param name="signInUrl">The sign-in service's base URL (the environment's SIGNIN).</param>
        protected PaymentsService(string baseUrl, string signInUrl) : base(baseUrl)
        {
            m_signInUrl = signInUrl.TrimEnd('/');
        }

        /// <summary>Answers a signed-in caller's request (the response is closed by the caller of this).</summary>
        protected abstract void Serve(HttpListenerContext context, byte[] body);

        protected override void Handle(HttpListenerContext context)
        {
            byte[] body;
            using (var buffer = new System.IO.MemoryStream())
            {
                context.Request.InputStream.CopyTo(buffer);
                body = buffer.ToArray();
            }
            if (IsSignedIn(context.Request.Headers["Authorization"]))
                Serve(context, body);
            else
                context.Response.StatusCode = 401;
            context.Response.Close();
        }

        private bool IsSignedIn(string authorization)
        {
            if (authorization == null || !authorization.StartsWith("Bearer "))
                return false;
            try
            {
                using (var client = new WebClient())
                    client.DownloadString(m_signInUrl + "/signin/v1/tickets/" + authorization.Substring(7));
                return true;
            }
            catch (WebException)
            {
                return false;
            }
        }
    }
}
