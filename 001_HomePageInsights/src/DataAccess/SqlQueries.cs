namespace HomePageInsights.DataAccess
{
    /// <summary>
    /// The widgets' SQL: the stored procedures of the company file that they call (their bodies ship in CompanyFile.sql)
    /// and the look-up of a procedure in the catalog.
    /// </summary>
    public static class SqlQueries
    {
        /// <summary>How many procedures of the name (StoredProcName) the company file has.</summary>
        public const string checkStoredProcQuery = "SELECT CAST(COUNT(*) AS VARCHAR(10)) FROM SYSPROCEDURE WHERE proc_name = 'StoredProcName'";

        public const string BusinessGrowthProc = "insights_business_growth";
        public const string ExpenseTrackerProc = "insights_expense_tracker";
        public const string OpenInvoicesProc = "insights_open_invoices";
        public const string OverdueInvoicesProc = "insights_overdue_invoices";
        public const string PaidInvoicesProc = "insights_paid_invoices";
        public const string TopCustomersBySalesProc = "insights_top_customers_by_sales";
    }
}
