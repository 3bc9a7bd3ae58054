using System.Collections.Generic;
using HomePageInsights.DataAccess;

namespace HomePageInsights.Model
{
    // The profit and loss, net profit margin and previous-year income widgets: their data loading is not in this part;
    // the repository holds their state, as far as their views and tooltip converters read or set it.

    public class PAndLModel : BaseModel
    {
        public PAndLDataModel PAndLDataModel { get; } = new PAndLDataModel();

        /// <summary>The data points clicked on the chart (KeyValuePair of week label and amount).</summary>
        public object SelectedIncomeBarKey { get; set; }

        public object SelectedExpenseBarKey { get; set; }

        public object SelectedTrendLineKey { get; set; }
    }

    public class NetProfitMarginModel : BaseModel
    {
        public string CurrentPeriodText { get; set; }

        public string PrevPeriodText { get; set; }

        public string DisplayThisPeriodTotalIncome { get; set; }

        public string DisplayThisPeriodNetIncome { get; set; }

        public string DisplayLastPeriodTotalIncome { get; set; }

        public string DisplayLastPeriodNetIncome { get; set; }
    }

    public class PYIncomeCompareModel : BaseModel
    {
        public object SelectedPreYearIncomeBarKey { get; set; }

        public object SelectedThisYearIncomeBarKey { get; set; }
    }
}

namespace HomePageInsights.DataAccess
{
    public class PAndLDataModel : BaseDataModel
    {
        /// <summary>Expense per week (label, amount), beside the income of the same weeks.</summary>
        public List<KeyValuePair<string, decimal>> WeeklyExpenseAmount { get; } = new List<KeyValuePair<string, decimal>>();
    }
}
