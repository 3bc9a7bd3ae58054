namespace HomePageInsights.DataAccess
{
    /// <summary>
    /// Insights PY expense compare query data structure
    /// </summary>
    public class PYExpenseCompareChartData
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public PYExpenseCompareChartData()
        {
        }
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="startDate">Query start date</param>
        /// <param name="endDate">Query end date</param>
        /// <param name="totalExpense">Query total expense</param>
        public PYExpenseCompareChartData(System.DateTime startDate, System.DateTime endDate, decimal totalExpense)
        {
            // Holds one period's total spending so it can be compared with the same period of the
            // prior year.
            this.TotalExpense = totalExpense;
            // StartDate and EndDate bound the period that TotalExpense was summed over.
            this.StartDate = startDate;
            this.EndDate = endDate;
        }
        /// <summary>
        /// Gets or sets Start Date
        /// </summary>
        public System.DateTime StartDate { get; set; }

        /// <summary>
        /// Gets or sets End Date
        /// </summary>
        public System.DateTime EndDate { get; set; }

        /// <summary>
        /// Gets or sets Total Expense
        /// </summary>
        public decimal TotalExpense { get; set; }
    }
}
