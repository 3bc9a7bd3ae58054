// Stand-in for the vendor's HTTP download server (the DCE configuration files): serves the files of one folder over
// HTTP on 127.0.0.1, a GET of <prefix>/a/b.json answering <folder>/a/b.json, 404 when there is no such file.
using System;
using System.IO;
using System.Net;
using System.Threading;

namespace Stubs.FileServer
{
    public sealed class FileServer : IDisposable
    {
        private readonly HttpListener m_listener = new HttpListener();
        private readonly string m_root;
        private readonly string m_path;

        /// <param name="baseUrl">The URL the server answers under, e.g. http://127.0.0.1:8631/dce/</param>
        /// <param name="root">The folder whose files it serves.</param>
        public FileServer(string baseUrl, string root)
        {
            m_root = Path.GetFullPath(root);
            string prefix = baseUrl.EndsWith("/") ? baseUrl : baseUrl + "/";
            m_path = new Uri(prefix).AbsolutePath;
            m_listener.Prefixes.Add(prefix);
            m_listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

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
                string relative = Uri.UnescapeDataString(context.Request.Url.AbsolutePath.Substring(m_path.Length));
                string path = Path.GetFullPath(Path.Combine(m_root, relative));
                if (path.StartsWith(m_root) && File.Exists(path))
                {
                    byte[] data = File.ReadAllBytes(path);
                    context.Response.ContentLength64 = data.Length;
                    context.Response.OutputStream.Write(data, 0, data.Length);
                }
                else
                {
                    context.Response.StatusCode = 404;
                }
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            m_listener.Close();
        }
    }
}
