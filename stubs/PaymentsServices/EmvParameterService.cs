// Stand-in for the payments platform's EMV parameter service: for a card reader type, the parameter file (the
// readers' fallback rules and certificate authority keys, JSON) that it is given; a caller that already has the
// file's version (its "lastUpdated" sent in the request) gets 304.
using System.IO;
using System.Net;
using System.Text;
using Newtonsoft.Json.Linq;

namespace Stubs.PaymentsServices
{
    public sealed class EmvParameterService : PaymentsService
    {
        private readonly string m_file;

        /// <param name="file">The parameter file it serves; its "lastUpdated" is its version.</param>
        public EmvParameterService(string baseUrl, string signInUrl, string file) : base(baseUrl, signInUrl)
        {
            m_file = file;
            Start();
        }

        protected override void Serve(HttpListenerContext context, byte[] body)
        {
            JObject request = JObject.Parse(Encoding.UTF8.GetString(body));
            string content = File.ReadAllText(m_file);
            if ((string)request["lastUpdated"] == (string)JObject.Parse(content)["lastUpdated"])
            {
                context.Response.StatusCode = 304;
                return;
            }
            byte[] data = Encoding.UTF8.GetBytes(content);
            context.Response.ContentType = "application/json";
            context.Response.OutputStream.Write(data, 0, data.Length);
        }
    }
}
