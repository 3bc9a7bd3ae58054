// Stand-in for the online-backup service's REST endpoint (the account's preference values and the server's
// expressions): on a 127.0.0.1 URL, a PUT stores its body under the request's path and a GET of that path answers it
// (404 when nothing was stored there). A value's path begins with the account (the DBid that activation gives): one
// with no account before the key reaches no account and is answered 404. Values are kept as files in one folder.
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using Stubs.FileServer;

namespace Stubs.OnlineBackupService
{
    public sealed class PreferenceServer : LocalHttpServer
    {
        private readonly object m_lock = new object();
        private readonly string m_folder;

        /// <param name="baseUrl">The URL the server answers under, e.g. http://127.0.0.1:8650/olbu/</param>
        /// <param name="folder">The folder the values are kept in.</param>
        public PreferenceServer(string baseUrl, string folder) : base(baseUrl)
        {
            m_folder = folder;
            Directory.CreateDirectory(folder);
            Start();
        }

        protected override void Handle(HttpListenerContext context)
        {
            string relative = context.Request.Url.AbsolutePath.Substring(new System.Uri(m_prefix).AbsolutePath.Length);
            string path = Path.Combine(m_folder, Regex.Replace(System.Uri.UnescapeDataString(relative), @"[^\w-]", "_"));
            lock (m_lock)
            {
                if (relative.StartsWith("/"))
                {
                    context.Response.StatusCode = 404;
                }
                else if (context.Request.HttpMethod == "PUT")
                {
                    using (FileStream file = File.Create(path))
                        context.Request.InputStream.CopyTo(file);
                }
                else if (context.Request.HttpMethod == "GET" && File.Exists(path))
                {
                    byte[] data = File.ReadAllBytes(path);
                    context.Response.OutputStream.Write(data, 0, data.Length);
                }
                else
                {
                    context.Response.StatusCode = context.Request.HttpMethod == "GET" ? 404 : 405;
                }
            }
            context.Response.Close();
        }
    }
}
