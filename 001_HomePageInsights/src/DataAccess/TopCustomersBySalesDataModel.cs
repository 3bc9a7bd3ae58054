using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;

namespace HomePageInsights.DataAccess
{
    /// <summary>
    /// One bar of a chart: its label (Key), its value and the record number of what it stands for (a customer).
    /// </summary>
    public class ChartData
    {
        public string Key { get; set; }

        public decimal Value { get; set; }

        public int RecNum { get; set; }
    }

    /// <summary>
    /// The customers with the most sales (income) in the widget's date range, most first.
    /// </summary>
    public class TopCustomersBySalesDataModel : BaseDataModel
    {
        public ObservableCollection<ChartData> TopCustomers { get; } = new ObservableCollection<ChartData>();

        public DateTime StartDate { get; set; }

        public DateTime EndDate { get; set; }

        public void CleanUp()
        {
            TopCustomers.Clear();
            StartDate = DateTime.MinValue;
            EndDate = DateTime.MinValue;
        }

        /// <summary>Rows of customer record number, name and sales.</summary>
        public override void InterpreteResultSet(IDataReader reader)
        {
            StartDate = QueryDate(0);
            EndDate = QueryDate(1);
            TopCustomers.Clear();
            while (reader.Read())
            {
                reader.GetValues(ResultSet);
                TopCustomers.Add(new ChartData { RecNum = Convert.ToInt32(ResultSet[0]), Key = Convert.ToString(ResultSet[1]), Value = Convert.ToDecimal(ResultSet[2], CultureInfo.InvariantCulture) });
            }
            NotifyPropertyChanged("TopCustomers");
            base.InterpreteResultSet(reader);
        }
    }
}
