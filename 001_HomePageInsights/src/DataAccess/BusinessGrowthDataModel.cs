using System;
using System.Data;
using System.Globalization;

namespace HomePageInsights.DataAccess
{
    /// <summary>
    /// The business growth widget's figures: total income of this and the last period (income accounts' ledger amounts,
    /// credits negative), whether each period and the company have income transactions.
    /// </summary>
    public class BusinessGrowthDataModel : BaseDataModel
    {
        private decimal _thisPeriodTotalIncome;
        private bool _hasTransactions;

        public DateTime ThisPeriodStartDate { get; set; }
        public DateTime ThisPeriodEndDate { get; set; }
        public DateTime LastPeriodStartDate { get; set; }
        public DateTime LastPeriodEndDate { get; set; }
        public decimal LastPeriodTotalIncome { get; set; }
        public bool HasTotalIncomeDataForCurrentPeriod { get; set; }
        public bool HasTotalIncomeDataForPrevPeriod { get; set; }

        /// <summary>Set last: its change makes the widget compute growth from all the figures above.</summary>
        public decimal ThisPeriodTotalIncome
        {
            get { return _thisPeriodTotalIncome; }
            set { _thisPeriodTotalIncome = value; NotifyPropertyChanged("ThisPeriodTotalIncome"); }
        }

        public bool HasTransactions
        {
            get { return _hasTransactions; }
            set { _hasTransactions = value; NotifyPropertyChanged("HasTransactions"); }
        }

        public void CleanUp()
        {
            _thisPeriodTotalIncome = 0;
            LastPeriodTotalIncome = 0;
            HasTotalIncomeDataForCurrentPeriod = false;
            HasTotalIncomeDataForPrevPeriod = false;
            _hasTransactions = false;
        }

        /// <summary>
        /// One row: this period's total, the last period's total, their transaction counts and the company's count of
        /// income transactions. The periods are the query's parameters.
        /// </summary>
        public override void InterpreteResultSet(IDataReader reader)
        {
            reader.Read();
            reader.GetValues(ResultSet);
            ThisPeriodStartDate = QueryDate(0);
            ThisPeriodEndDate = QueryDate(1);
            LastPeriodStartDate = QueryDate(2);
            LastPeriodEndDate = QueryDate(3);
            LastPeriodTotalIncome = Convert.ToDecimal(ResultSet[1], CultureInfo.InvariantCulture);
            HasTotalIncomeDataForCurrentPeriod = Convert.ToInt64(ResultSet[2]) > 0;
            HasTotalIncomeDataForPrevPeriod = Convert.ToInt64(ResultSet[3]) > 0;
            HasTransactions = Convert.ToInt64(ResultSet[4]) > 0;
            ThisPeriodTotalIncome = Convert.ToDecimal(ResultSet[0], CultureInfo.InvariantCulture);
            base.InterpreteResultSet(reader);
        }
    }
}
