/*
 * Prepares the data access settings from parsed connection data by taking the raw connection
 * string with pooling turned off and loading the Entity Framework metadata from this assembly's
 * embedded resources. When connData.IsValid is false, Connection and workspace are left unset.
 */
using System;
using System.Data.EntityClient;
using ManagedCommon.Utils.Tracing;
using System.Data.Metadata.Edm;
using System.Reflection;
using SRModel;

namespace ScheduledReports.Engine.DataAccess
{
    public class SRDataAccessLayer
    {
        public SREntities Context { get; set; }
        public String Connection { get; set; }
        public MetadataWorkspace workspace { get; set; }

        public SRDataAccessLayer(DbConnectionData connData)
        {
            try
            {
                if (connData.IsValid)
                {
                    string strPooling = ";Pooling=false";
                    // Example: "UID=dba;DBF=x" becomes "UID=dba;DBF=x;Pooling=false".
                    this.Connection = string.Format("{0}{1}", connData.QbConnString, strPooling);
                    string[] location = new string[] { "res://ScheduledReports.Engine/" };
                    workspace = new MetadataWorkspace(location, new Assembly[] { System.Reflection.Assembly.GetExecutingAssembly() });

                }
            }
            catch (Exception exn)
            {
                // The full exception text is logged before the exception is rethrown to the
                // caller.
                TraceMessage.Error(exn.ToString());
                throw exn;
            }
        }

    }
}
