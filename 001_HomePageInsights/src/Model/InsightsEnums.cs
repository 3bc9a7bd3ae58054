namespace HomePageInsights.Model
{
    /// <summary>
    /// The home page's widgets, numbered as the host and MarkWidgetDirty know them.
    /// </summary>
    public enum InsightsWidgetId
    {
        IncomeTracker = 1002,
        ExpenseTracker = 1003,
        TopCustomersBySales = 1006,
        BusinessGrowth = 1008
    }

    /// <summary>
    /// The date ranges of the expense tracker and top customers widgets; the values are the host's report date macros.
    /// </summary>
    public enum DateFilterEnum
    {
        _01Today = 1,
        _02ThisMonth = 4,
        _03LastMonth = 10,
        _04ThisQuarter = 5,
        _05LastQuarter = 11,
        _06ThisYear = 6,
        _07LastYear = 12
    }

    /// <summary>
    /// The period pairs that the business growth widget compares.
    /// </summary>
    public enum BizHealthDateComparisonFilterEnum
    {
        Compared_To_Last_Fiscal_Year,
        Compared_To_Last_Fiscal_Year_To_Date,
        Compared_To_Last_Fiscal_Year_To_Last_Month,
        Compared_To_Last_Fiscal_Quarter,
        Compared_To_Last_Fiscal_Quarter_To_Date,
        Compared_To_This_Fiscal_Quarter_Last_Year,
        Compared_To_Last_Month,
        Compared_To_Last_Month_To_Date,
        Compared_To_This_Month_Last_Year
    }

    /// <summary>
    /// The usage events that the widgets report.
    /// </summary>
    public enum EventType
    {
        AllQueryTime,
        CarouselFilterChanged,
        ExpenseFilterChanged,
        GraphBarClicked,
        GraphGlobalClicked
    }
}
