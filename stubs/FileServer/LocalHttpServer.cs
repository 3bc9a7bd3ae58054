// Base of the HTTP stand-ins of remote servers (this folder's file server, stubs/IdentityService, EISCommerce,
// OnlineBackupService, PaymentsServices, SPAService): an HttpListener on a
// 127.0.0.1 URL answering each request on a background thread until disposed.
using System;
using System.Net;
using System.Threading;

namespace Stubs.FileServer
{
    public abstract class LocalHttpServer : IDisposable
    {
        private readonly HttpListener m_listener = new HttpListener();

        /// <summary>The URL the server answers under, ending with '/'.</summary>
        protected readonly string m_prefix;

        protected LocalHttpServer(string baseUrl)
        {
            m_prefix = baseUrl.EndsWith("/") ? baseUrl : baseUrl + "/";
            m_listener.Prefixes.Add(m_prefix);
        }

        /// <summary>Starts answering (called by the derived constructor once it is set up).</summary>
        protected void Start()
        {
            m_listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        /// <summary>Answers one request and closes its response.</summary>
        protected abstract void Handle(HttpListenerContext context);

        private void Serve()
        {
            while (m_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = m_listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                Handle(context);
            }
        }

        public void Dispose()
        {
            m_listener.Close();
        }
    }
}
