// Stand-in for the vendor's HTTP download server (the DCE configuration files): serves the files of one folder over
// HTTP on 127.0.0.1, a GET of <prefix>/a/b.json answering <folder>/a/b.json, 404 when there is no such file.
using System;
using System.IO;
using System.Net;

namespace Stubs.FileServer
{
    public sealed class FileServer : LocalHttpServer
    {
        private readonly string m_root;

        /// <param name="baseUrl">The URL the server answers under, e.g. http://127.0.0.1:8631/dce/</param>
        /// <param name="root">The folder whose files it serves.</param>
        public FileServer(string baseUrl, string root) : base(baseUrl)
        {
            m_root = Path.GetFullPath(root);
            Start();
        }

        protected override void Handle(HttpListenerContext context)
        {
            string relative = Uri.UnescapeDataString(context.Request.Url.AbsolutePath.Substring(new Uri(m_prefix).AbsolutePath.Length));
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
}
