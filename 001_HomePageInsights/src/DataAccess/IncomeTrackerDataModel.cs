/*
 * Holds a count and an amount taken from the first row of a query result, and raises a change
 * notification each time either is set. InterpreteResultSet reads one row, keeps its first two
 * columns in ResultSet, parses them into Count and Amount, and then passes the reader to the base
 * class.
 */
using System;
using System.Data;

namespace HomePageInsights.DataAccess
{
    public class IncomeTrackerDataModel : BaseDataModel
    {
        #region PropertySet

        private Decimal _amount;
        public Decimal Amount 
        {
            get { return _amount; }
            set { _amount = value; NotifyPropertyChanged("Amount"); }
        }

        private int _count;
        public int Count 
        { 
            get { return _count; } 
            set { _count = value; NotifyPropertyChanged("Count"); }
        }

        public void CleanUp()
        {
            this.Amount = 0;
            this.Count = 0;
        }

        #endregion PropertySet

        public IncomeTrackerDataModel()
            : base()
        {
            this.Count = 0;
            this.Amount = 0;
        }

        public override void InterpreteResultSet(System.Data.IDataReader reader)
        {
            reader.Read();

            this.ResultSet[0] = reader[0];
            this.ResultSet[1] = reader[1];

            int count;
            // A value that fails to parse, such as a database null that becomes an empty string,
            // leaves TryParse's 0, so Count or Amount falls back to zero instead of throwing.
            int.TryParse((this.ResultSet[0]).ToString(), out count);
            Decimal amount;
            Decimal.TryParse((this.ResultSet[1]).ToString(), out amount);

            this.Count = count;
            this.Amount = amount;

            base.InterpreteResultSet(reader);
        }
    }
}
