using System.Collections.Generic;

namespace HomePageInsights.DataAccess
{
    public enum QueryType
    {
        SQLSTRING,
        STOREDPROC
    }

    /// <summary>
    /// A parameter's type; the company file keeps dates as yyyy-MM-dd text, so both travel as text.
    /// </summary>
    public enum ParamType
    {
        STRING,
        DATE
    }

    /// <summary>
    /// The widget query that a result answers, so that a widget model hands it to the right data model.
    /// </summary>
    public enum InsightsQueryView
    {
        InsightsBusinessHealthBusinessGrowthStoredProc,
        InsightsExpenseTracker,
        InsightsOpenInvoice,
        InsightsOverdueinvoice,
        InsightsPaid,
        InsightsTopCustomersBySales
    }

    /// <summary>
    /// One widget query: SQL text, or a stored procedure of the company file with its parameters.
    /// </summary>
    public class QueryItem
    {
        public QueryType QueryType { get; set; }

        public string QueryString { get; set; }

        public string SpName { get; set; }

        public List<QueryParam> QueryParams { get; set; } = new List<QueryParam>();

        public InsightsQueryView QueryView { get; set; }
    }
}
