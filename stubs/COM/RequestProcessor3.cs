// Stand-in for the native core's COM server Interop.QBXMLRP2.RequestProcessor3 (the SDK request processor). Under
// Mono there is no COM: this plain class is created where the code creates the COM object, and is compiled into the
// assembly that embeds QBFileMode (028). It keeps the connection and session state, records every request
// (stubs/native), and answers each QBXML request XxxRq with the company data the host's settings hold for its
// response (key "QBXML.XxxRs", the response's inner XML); with none, the response says nothing matched. It runs no
// queries of its own.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Linq;
using QBHostStandIn;

namespace Interop.QBXMLRP2
{
    public class RequestProcessor3
    {
        private string m_appName;
        private readonly HashSet<string> m_tickets = new HashSet<string>();

        public void OpenConnection(string appID, string appName)
        {
            HostSettings.Record("QBXMLRP2 OpenConnection " + appID + " " + appName);
            m_appName = appName;
        }

        public string BeginSession(string qbFileName, QBFileMode reqFileMode)
        {
            if (m_appName == null)
                throw new COMException("BeginSession: the connection is not open");
            string ticket = Guid.NewGuid().ToString("B");
            m_tickets.Add(ticket);
            HostSettings.Record("QBXMLRP2 BeginSession " + ticket + " " + qbFileName + " " + reqFileMode);
            return ticket;
        }

        public string ProcessRequest(string ticket, string inputRequest)
        {
            CheckTicket(ticket);
            HostSettings.Record("QBXMLRP2 ProcessRequest " + ticket + " " + inputRequest.Replace('\n', ' '));
            XElement requests = XDocument.Parse(inputRequest).Root.Element("QBXMLMsgsRq");
            var responses = requests.Elements().Where(rq => rq.Name.LocalName.EndsWith("Rq")).Select(rq =>
            {
                string name = rq.Name.LocalName.Substring(0, rq.Name.LocalName.Length - 2) + "Rs";
                string data = HostSettings.Value("QBXML." + name);
                var rs = new XElement(name, data == null ? null : XElement.Parse("<r>" + data + "</r>").Nodes());
                if (rq.Attribute("requestID") != null)
                    rs.SetAttributeValue("requestID", rq.Attribute("requestID").Value);
                rs.SetAttributeValue("statusCode", data == null ? "1" : "0");
                rs.SetAttributeValue("statusSeverity", "Info");
                rs.SetAttributeValue("statusMessage", data == null ? "A query request did not find a matching object" : "Status OK");
                return rs;
            });
            return "<?xml version=\"1.0\"?>\n" + new XElement("QBXML", new XElement("QBXMLMsgsRs", responses));
        }

        public void EndSession(string ticket)
        {
            CheckTicket(ticket);
            m_tickets.Remove(ticket);
            HostSettings.Record("QBXMLRP2 EndSession " + ticket);
        }

        public void CloseConnection()
        {
            HostSettings.Record("QBXMLRP2 CloseConnection " + m_appName);
            m_appName = null;
            m_tickets.Clear();
        }

        private void CheckTicket(string ticket)
        {
            if (!m_tickets.Contains(ticket))
                throw new COMException("Invalid ticket: no session begun with " + ticket);
        }
    }
}
