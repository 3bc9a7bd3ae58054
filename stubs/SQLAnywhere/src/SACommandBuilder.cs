// Stand-in for the SQL Anywhere provider (stubs/SQLAnywhere): writes the insert / update / delete statements of an
// SADataAdapter from its select statement, which must return the table's key columns.
using System.Data;
using System.Data.Common;

#if SAP
namespace Sap.Data.SQLAnywhere
#else
namespace iAnywhere.Data.SQLAnywhere
#endif
{
    public sealed class SACommandBuilder : DbCommandBuilder
    {
        public SACommandBuilder(SADataAdapter adapter)
        {
            QuotePrefix = "\"";
            QuoteSuffix = "\"";
            DataAdapter = adapter;
        }

        public new SACommand GetInsertCommand()
        {
            return (SACommand)base.GetInsertCommand();
        }

        public new SACommand GetUpdateCommand()
        {
            return (SACommand)base.GetUpdateCommand();
        }

        protected override void ApplyParameterInfo(DbParameter parameter, DataRow row, StatementType statementType, bool whereClause)
        {
            // SQLite keeps each value under its own type: the parameter (which may be reused from another
            // statement) is bound as its value.
            parameter.ResetDbType();
        }

        protected override string GetParameterName(int parameterOrdinal)
        {
            return "@p" + parameterOrdinal;
        }

        protected override string GetParameterName(string parameterName)
        {
            return "@" + parameterName;
        }

        protected override string GetParameterPlaceholder(int parameterOrdinal)
        {
            return GetParameterName(parameterOrdinal);
        }

        protected override void SetRowUpdatingHandler(DbDataAdapter adapter)
        {
            // Called with the adapter when it is set and again when it is replaced.
            if (adapter == DataAdapter)
            {
                ((SADataAdapter)adapter).RowUpdating -= OnRowUpdating;
            }
            else
            {
                ((SADataAdapter)adapter).RowUpdating += OnRowUpdating;
            }
        }

        private void OnRowUpdating(object sender, RowUpdatingEventArgs e)
        {
            RowUpdatingHandler(e);
        }
    }
}
