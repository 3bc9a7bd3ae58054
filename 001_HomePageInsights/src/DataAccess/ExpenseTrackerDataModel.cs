using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;

namespace HomePageInsights.DataAccess
{
    /// <summary>
    /// One part of the expense donut: an expense account and what was spent on it.
    /// </summary>
    public class DonutPart
    {
        public string AccountName { get; set; }

        public decimal Amount { get; set; }
    }

    /// <summary>
    /// The expense tracker's figures for its date range: the spending per expense account, largest first, and the net
    /// expense (their sum; refunds count negative).
    /// </summary>
    public class ExpenseTrackerDataModel : BaseDataModel
    {
        private decimal _netExpense;

        public ObservableCollection<DonutPart> DonutParts { get; } = new ObservableCollection<DonutPart>();

        public DateTime StartDate { get; set; }

        public DateTime EndDate { get; set; }

        public decimal NetExpense
        {
            get { return _netExpense; }
            set { _netExpense = value; NotifyPropertyChanged("NetExpense"); }
        }

        public void CleanUp()
        {
            DonutParts.Clear();
            NetExpense = 0;
            StartDate = DateTime.MinValue;
            EndDate = DateTime.MinValue;
        }

        public override void InterpreteResultSet(IDataReader reader)
        {
            StartDate = QueryDate(0);
            EndDate = QueryDate(1);
            DonutParts.Clear();
            decimal netExpense = 0;
            while (reader.Read())
            {
                reader.GetValues(ResultSet);
                var part = new DonutPart { AccountName = Convert.ToString(ResultSet[0]), Amount = Convert.ToDecimal(ResultSet[1], CultureInfo.InvariantCulture) };
                DonutParts.Add(part);
                netExpense += part.Amount;
            }
            NetExpense = netExpense;
            NotifyPropertyChanged("DonutParts");
            base.InterpreteResultSet(reader);
        }
    }
}
