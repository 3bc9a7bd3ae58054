// Stand-in for the remote SPA migration service that 028's WebRequestFactory / WebResponseGenerator call. It listens
// on 127.0.0.1 (port given by its starter) and keeps the migration records it is given (Add). A GET must carry the
// headers authId and emailAddress (a comma list, empty entries allowed); it is answered, as JSON, with the record of
// the first listed address the service holds (status NOT_FOUND when none), or 401 without an authId.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Stubs.FileServer;

namespace SPAService
{
    public sealed class SPAMigrationService : LocalHttpServer
    {
        private readonly Dictionary<string, Dictionary<string, string>> m_records =
            new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);

        public SPAMigrationService(int port) : base("http://127.0.0.1:" + port + "/spa/migration/")
        {
            Start();
        }

        public string Url => m_prefix;

        public void Add(string emailAddress, string status, string orderId, string merchantAccountNumber)
        {
            lock (m_records)
                m_records[emailAddress] = new Dictionary<string, string>
                {
                    { "emailAddress", emailAddress }, { "status", status },
                    { "orderId", orderId }, { "merchantAccountNumber", merchantAccountNumber }
                };
        }

        protected override void Handle(HttpListenerContext context)
        {
            string authId = context.Request.Headers["authId"];
            string[] addresses = (context.Request.Headers["emailAddress"] ?? string.Empty).Split(',');
            if (string.IsNullOrEmpty(authId))
            {
                context.Response.StatusCode = 401;
                context.Response.Close();
                return;
            }
            Dictionary<string, string> record;
            lock (m_records)
                record = addresses.Where(a => m_records.ContainsKey(a.Trim())).Select(a => m_records[a.Trim()]).FirstOrDefault()
                    ?? new Dictionary<string, string> { { "emailAddress", addresses[0] }, { "status", "NOT_FOUND" } };
            record = new Dictionary<string, string>(record) { { "authId", authId } };
            byte[] body = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(record));
            context.Response.ContentType = "application/json";
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }
    }
}
