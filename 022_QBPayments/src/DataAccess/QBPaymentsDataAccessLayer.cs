using System;
using System.Data.Metadata.Edm;
using System.Reflection;
using ManagedCommon.Utils.Tracing;
using QBPaymentsModel;

namespace QBPayments.DataAccess
{
    public class QBPaymentsDataAccessLayer
    {
        public QBPaymentsEntities Context
        {
            get;
            set;
        }

        // Entity SqlConnection
        public string Connection
        {
            get;
            set;
        }

        public MetadataWorkspace workspace
        {
            get;
            set;
        }

        /// <summary>
        /// Creates a connection string and establis a connection
        /// </summary>
        /// <param name="conn_data">Connection string params</param>
        public QBPaymentsDataAccessLayer(DbConnectionData connData)
        {
            // Initialize Entity SqlConnection
            try
            {
                // If the data is not valid, Connection and workspace stay null instead of
                // throwing.
                if (connData.IsValid)
                {
                    // PTQQ-1843 - Ensure that the connection pooling is turned off for all the connections to DB
                    String connectionParamsReqToDisablePooling = ";Pooling=false";
                    // The connection string is appended as is. If it already ends with ';', the
                    // result has ";;Pooling=false".
                    Connection = String.Format("{0}{1}", connData.QbConnString, connectionParamsReqToDisablePooling);
                    workspace = new MetadataWorkspace(new string[] { "res://QBPayments/" }, new Assembly[] { Assembly.GetExecutingAssembly() });
                }
            }
            catch (Exception ex)
            {
                TraceMessage.Error(ex.ToString());
                // Rethrowing with "throw ex" replaces the original stack trace with this one.
                throw ex;
            }
        }
    }
}
