using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Threading.Tasks;
using ManagedCommon.BusienssObjects;
using ManagedCommon.Utils.Tracing;

namespace HomePageInsights.DataAccess
{
    /// <summary>
    /// Base of the widgets' data models: holds the query a model waits for, reads its rows when it has succeeded
    /// (GetData) and then raises FinishedLoading.
    /// </summary>
    public class BaseDataModel : BusinessBase
    {
        private QueryItem _query;
        private Task<IDataReader> _task;

        /// <summary>The current row's values, one per column.</summary>
        protected object[] ResultSet = new object[0];

        public void SetTask(KeyValuePair<QueryItem, Task<IDataReader>> queryKeyValuePair)
        {
            _query = queryKeyValuePair.Key;
            _task = queryKeyValuePair.Value;
        }

        /// <summary>Reads the result of the query that has succeeded.</summary>
        public void GetData()
        {
            try
            {
                using (IDataReader reader = _task.Result)
                {
                    ResultSet = new object[reader.FieldCount];
                    InterpreteResultSet(reader);
                }
            }
            catch (Exception e)
            {
                TraceMessage.Error("BaseDataModel::GetData : cannot read the result of " + _query.SpName + ": " + e);
            }
        }

        public virtual void InterpreteResultSet(IDataReader reader)
        {
            NotifyPropertyChanged("FinishedLoading");
        }

        /// <summary>A date parameter of the query (yyyy-MM-dd).</summary>
        protected DateTime QueryDate(int index)
        {
            return DateTime.ParseExact(_query.QueryParams[index].Val, "yyyy-MM-dd", CultureInfo.InvariantCulture);
        }
    }
}
