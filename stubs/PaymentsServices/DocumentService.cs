// Stand-in for the payments platform's document service: keeps the documents it is sent (a multipart POST of the
// document's metadata, part "doc", and its file, part "file") and answers 201 with the new document's address.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace Stubs.PaymentsServices
{
    public sealed class DocumentService : PaymentsService
    {
        /// <summary>A stored document: its metadata (JSON), file name and content.</summary>
        public class Document
        {
            public string Uri;
            public string Metadata;
            public string FileName;
            public byte[] Content;
        }

        private readonly List<Document> m_documents = new List<Document>();

        public DocumentService(string baseUrl, string signInUrl) : base(baseUrl, signInUrl)
        {
            Start();
        }

        public IList<Document> Documents
        {
            get { lock (m_documents) return m_documents.ToList(); }
        }

        protected override void Serve(HttpListenerContext context, byte[] body)
        {
            Match boundary = Regex.Match(context.Request.ContentType ?? string.Empty, "boundary=(.+)$");
            if (context.Request.HttpMethod != "POST" || !boundary.Success)
            {
                context.Response.StatusCode = 400;
                return;
            }
            var parts = Parts(body, boundary.Groups[1].Value);
            if (!parts.ContainsKey("doc") || !parts.ContainsKey("file"))
            {
                context.Response.StatusCode = 400;
                return;
            }
            var document = new Document
            {
                Uri = context.Request.Url.GetLeftPart(UriPartial.Path).TrimEnd('/') + "/" + Guid.NewGuid().ToString("N"),
                Metadata = Encoding.UTF8.GetString(parts["doc"].Item2),
                FileName = parts["file"].Item1,
                Content = parts["file"].Item2
            };
            lock (m_documents)
                m_documents.Add(document);
            context.Response.StatusCode = 201;
            context.Response.Headers["Location"] = document.Uri;
        }

        /// <summary>A multipart body's parts by name: file name and content.</summary>
        private static Dictionary<string, Tuple<string, byte[]>> Parts(byte[] body, string boundary)
        {
            // ISO-8859-1 maps each byte to one character and back, so binary content survives the split.
            Encoding latin1 = Encoding.GetEncoding("ISO-8859-1");
            var parts = new Dictionary<string, Tuple<string, byte[]>>();
            foreach (string part in latin1.GetString(body).Split(new[] { "--" + boundary }, StringSplitOptions.None))
            {
                int headerEnd = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
                Match name = Regex.Match(part, "name=\"([^\"]*)\"(; filename=\"([^\"]*)\")?");
                if (headerEnd < 0 || !name.Success)
                    continue;
                string content = part.Substring(headerEnd + 4);
                if (content.EndsWith("\r\n"))
                    content = content.Substring(0, content.Length - 2);
                parts[name.Groups[1].Value] = Tuple.Create(name.Groups[3].Value, latin1.GetBytes(content));
            }
            return parts;
        }
    }
}
