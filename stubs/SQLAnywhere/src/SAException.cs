// Stand-in for the SQL Anywhere provider (stubs/SQLAnywhere): the error a database call reports; it carries the
// SQLite error that caused it.
using System;
using System.Data.Common;

#if SAP
namespace Sap.Data.SQLAnywhere
#else
namespace iAnywhere.Data.SQLAnywhere
#endif
{
    [Serializable]
    public sealed class SAException : DbException
    {
        public SAException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
