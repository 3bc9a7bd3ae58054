// Stand-in for the SQL Anywhere provider (stubs/SQLAnywhere): fills data sets from SQLite and writes their changes
// back through the insert / update / delete commands. An UpdateBatchSize other than 1 (0: no limit) sends the
// changed rows in batches.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

#if SAP
namespace Sap.Data.SQLAnywhere
#else
namespace iAnywhere.Data.SQLAnywhere
#endif
{
    public sealed class SADataAdapter : DbDataAdapter
    {
        private int m_updateBatchSize = 1;
        private List<SACommand> m_batch;
        private List<int> m_batchRecordsAffected;

        /// <summary>
        /// Raised before each row is written; a command builder fills in the commands there.
        /// </summary>
        internal event EventHandler<RowUpdatingEventArgs> RowUpdating;

        public new SACommand SelectCommand
        {
            get { return (SACommand)base.SelectCommand; }
            set { base.SelectCommand = value; }
        }

        public new SACommand InsertCommand
        {
            get { return (SACommand)base.InsertCommand; }
            set { base.InsertCommand = value; }
        }

        public new SACommand UpdateCommand
        {
            get { return (SACommand)base.UpdateCommand; }
            set { base.UpdateCommand = value; }
        }

        public new SACommand DeleteCommand
        {
            get { return (SACommand)base.DeleteCommand; }
            set { base.DeleteCommand = value; }
        }

        public override int UpdateBatchSize
        {
            get { return m_updateBatchSize; }
            set
            {
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("value", "UpdateBatchSize cannot be negative");
                }
                m_updateBatchSize = value;
            }
        }

        protected override void OnRowUpdating(RowUpdatingEventArgs value)
        {
            RowUpdating?.Invoke(this, value);
        }

        protected override void InitializeBatching()
        {
            m_batch = new List<SACommand>();
            m_batchRecordsAffected = new List<int>();
        }

        protected override int AddToBatch(IDbCommand command)
        {
            m_batch.Add(((SACommand)command).Clone());
            return m_batch.Count - 1;
        }

        protected override int ExecuteBatch()
        {
            int total = 0;
            m_batchRecordsAffected.Clear();
            foreach (SACommand command in m_batch)
            {
                int affected = command.ExecuteNonQuery();
                m_batchRecordsAffected.Add(affected);
                total += affected;
            }
            return total;
        }

        protected override IDataParameter GetBatchedParameter(int commandIdentifier, int parameterIndex)
        {
            return m_batch[commandIdentifier].Parameters[parameterIndex];
        }

        protected override bool GetBatchedRecordsAffected(int commandIdentifier, out int recordsAffected, out Exception error)
        {
            recordsAffected = m_batchRecordsAffected[commandIdentifier];
            error = null;
            return true;
        }

        protected override void ClearBatch()
        {
            m_batch.Clear();
        }

        protected override void TerminateBatching()
        {
            m_batch = null;
            m_batchRecordsAffected = null;
        }
    }
}
