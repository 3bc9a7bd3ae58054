/*
 * Wraps one RequestProcessor3 so that a connection, a session ticket and requests all go through
 * the same processor. Callers open a connection, get a ticket from BeginSession, send requests
 * with that ticket, and then end the session and close the connection. Each method catches every
 * exception, traces its message and returns normally.
 */
using System;
using Interop.QBXMLRP2;
using ManagedCommon.Utils.Tracing;

namespace QBBizObjects.BizInterOps
{
    public class QBSDKBizLogic
    {
        /// <summary>
        /// Shared by every method, so the session's ticket is only valid on this same processor
        /// instance.
        /// </summary>
        RequestProcessor3 obj = new RequestProcessor3();

        public void OpenConnection(string appId, string appName)
        {
            try
            {
                obj.OpenConnection(appId, appName);
            }
            catch (Exception ex)
            {
                TraceMessage.Error("Error while openning SDK connection: " + ex.Message);
            }
        }

        public string BeginSession(string qbFileName, QBFileMode mode)
        {
            // Stays empty if BeginSession throws, so an empty ticket is how callers see a failure.
            string ticket = string.Empty;
            try
            {
                ticket = obj.BeginSession(qbFileName, mode);
            }
            catch (Exception ex)
            {
                TraceMessage.Error("Error while beginning SDK session: " + ex.Message);
            }
            return ticket;
        }

        public string ProcessRequest(string ticket, string inputRequest)
        {
            // Stays empty if the call throws, so callers get an empty string and no exception.
            string response = string.Empty;
            try
            {
                response = obj.ProcessRequest(ticket, inputRequest);
            }
            catch (Exception ex)
            {
                TraceMessage.Error("Error while processing SDK request" + ex.Message);
            }
            return response;
        }

        public void CloseConnection()
        {
            try
            {
                obj.CloseConnection();
            }
            catch (Exception ex)
            {
                TraceMessage.Error("Error while closing SDK connection" + ex.Message);
            }
        }

        /// <summary>
        /// Exceptions are traced and not rethrown, so CloseConnection can still run after a failed
        /// EndSession.
        /// </summary>
        public void EndSession(string ticket)
        {
            try
            {
                obj.EndSession(ticket);
            }
            catch (Exception ex)
            {
                TraceMessage.Error("Error while ending SDK session: " + ex.Message);
            }
        }
    }
}
