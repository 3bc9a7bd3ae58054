namespace TaskQueue.DataAccess
{
    /// <summary>A company-file connection string, parsed as the payments module's (QBPayments.DataAccess).</summary>
    public class DbConnectionData : QBPayments.DataAccess.DbConnectionData
    {
        public DbConnectionData(string dbConnectionString, bool callFromQb)
            : base(dbConnectionString, callFromQb)
        {
        }
    }

    /// <summary>The task queue's connection to the company file, built as the payments module's.</summary>
    public class TQDataAccessLayer : QBPayments.DataAccess.QBPaymentsDataAccessLayer
    {
        public TQDataAccessLayer(DbConnectionData connData)
            : base(connData)
        {
        }
    }
}
