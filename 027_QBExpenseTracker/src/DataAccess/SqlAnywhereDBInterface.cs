/*
 * Wraps a SqlAnywhereDBInterface connection so that callers can fetch a summary count and amount
 * for a chosen income view. InitializeDBInterface connects using a string taken from a native
 * library with pooling turned off, GetAmountAndCount runs one summary query per call, and
 * ReleaseDBInterface disconnects. Calls must follow that order. The file also holds a factory that
 * lazily creates a shared estimate entity instance.
 */
using System;
using System.Collections;
using ManagedCommon.Utils.Tracing;
using QBExpenseTracker.Model;

namespace QBExpenseTracker.DataAccess
{
    // This class wrapper exposes the necessary methods to make any database 
    // calls.
    internal class ExpenseTrackerDBInterface
    {
        // private member variables instance
        private SqlAnywhereDBInterface _dbConnection;

        // P/Invoke methods
        #region P/Invoke Methods
        [System.Runtime.InteropServices.DllImport("FeaturesBridge.DLL", EntryPoint = "GetDBConnectionString")]
        public static extern String GetDBConnectionString();
        #endregion



        // private methods
        private bool CreateDBConnection()
        {
            bool connectionEstablished = true;
            string connectionSring = String.Empty;
            // A new connection object is created on every call, even when the connection attempt
            // then fails.
            _dbConnection = new SqlAnywhereDBInterface();

            connectionSring = GetDBConnectionString();
            // Appending the option turns off connection pooling, so disconnecting ends the session
            // instead of returning it to a pool.
            connectionSring += ";Pooling=false";
            connectionEstablished = _dbConnection.Connect(connectionSring);
            return connectionEstablished;
        }

        // public methods
        // Initialize and establish the connection to the DB
        public bool InitializeDBInterface()
        {
            bool connectionEstablished = CreateDBConnection();
            return connectionEstablished;
        }

        // Release and disconect the DB connection
        public void ReleaseDBInterface()
        {
            // Needs a prior InitializeDBInterface; without one, _dbConnection is null and this
            // call throws.
            _dbConnection.Disconnect();
            _dbConnection.Dispose();
            _dbConnection = null;
        }

        /// <summary>
        /// Each query must return the count in column 0 and the amount in column 1. A value that
        /// does not parse sets its output to 0, as TryParse does, and any exception while querying
        /// sets both outputs to 0. An unknown view throws before the try block, so that exception
        /// reaches the caller.
        /// </summary>
        public void GetAmountAndCount(ExpenseTrackerView viewType, ref decimal amount, ref int count)
        {
            String dataLookupQuery = String.Empty;
            switch (viewType)
            {
                case ExpenseTrackerView.ExpenseTracker_Estimate:

                    dataLookupQuery = SqlQueries.EstimateDataQuery;

                    break;
                case ExpenseTrackerView.ExpenseTracker_SalesOrder:

                    // The first branch sums open_balance_amt over unpaid, unreceived, active,
                    // non-memorized source lines that have an open balance. The second sums
                    // amount_amt over the same kind of lines with no open balance. The outer query
                    // adds the two counts and the two amounts together.
                    dataLookupQuery = @"Select sum(count), sum(amount) FROM
    (  
    SELECT COUNT(*) AS COUNT,
               sum(open_balance_amt) AS amount
   FROM abmc_purchase_order_lineitem,
        abmc_purchase_order_header
   WHERE (abmc_purchase_order_lineitem.is_paid_bool = 0)
     AND (abmc_purchase_order_lineitem.open_balance_amt IS NOT NULL)
     AND (abmc_purchase_order_lineitem.is_source_bool = 1)
     AND (abmc_purchase_order_header.transaction_id = abmc_purchase_order_lineitem.transaction_id)
     AND (abmc_purchase_order_lineitem.is_memorized_transaction_bool = '0')
     AND (abmc_purchase_order_lineitem.is_inactive_bool = 0)
     AND (abmc_purchase_order_lineitem.is_received_bool = 0)
   
   UNION ALL 

   SELECT COUNT(*) AS COUNT,
                         sum(amount_amt) AS amount
   FROM abmc_purchase_order_lineitem,
        abmc_purchase_order_header
   WHERE (abmc_purchase_order_lineitem.open_balance_amt IS NULL)
     AND (abmc_purchase_order_lineitem.is_paid_bool = 0)
     AND (abmc_purchase_order_lineitem.is_source_bool = 1)
     AND (abmc_purchase_order_header.transaction_id = abmc_purchase_order_lineitem.transaction_id)
     AND (abmc_purchase_order_lineitem.is_memorized_transaction_bool = '0')
     AND (abmc_purchase_order_lineitem.is_inactive_bool = 0) 
     AND (abmc_purchase_order_lineitem.is_received_bool = 0)
    )  SalesOrderTable";


                    break;

                case ExpenseTrackerView.ExpenseTracker_Invoice:


                    dataLookupQuery = SqlQueries.InvoiceDataQuery;

                    break;
                case ExpenseTrackerView.ExpenseTracker_Overdueinvoice:

                    dataLookupQuery = SqlQueries.InvoiceOverDueDataQuery;

                    break;
                case ExpenseTrackerView.ExpenseTracker_Paid:

                    dataLookupQuery = SqlQueries.PaidDataQuery;

                    break;
                default:
                    throw new InvalidOperationException("Invalid MoneyBarView type passed to GetAmountAndCount");
            }

            try
            {
                Hashtable returnedData = _dbConnection.ExecuteQuery(dataLookupQuery);
                int.TryParse(returnedData[0].ToString(), out count);
                decimal.TryParse(returnedData[1].ToString(), out amount);
            }
            catch (Exception ex)
            {
                TraceMessage.Error("Exception occured during execute query");
                TraceMessage.Error(ex.StackTrace);
                amount = new decimal(0);
                count = 0;
            }



        }
    }

    /// <summary>
    /// This is the Factory class that helps you get hold of all the unique instances 
    /// for the different Entities exposed
    /// </summary>
    public class QBExpenseTrackerEntityFactory
    {
        /// <summary>
        /// NON-SINGLETON Variables
        /// </summary>
        public IntPtr QbParent { get; set; }
        /// <summary>
        /// SINGLETON Variables
        /// </summary>
        static QBExpenseTrackerEstimateEntityData _QBExpenseTrackerEstimateEntityData;
        /// <summary>
        /// Creates the instance on first read and then returns the same one. Setting null makes the
        /// next read create a fresh instance.
        /// </summary>
        public static QBExpenseTrackerEstimateEntityData QBExpenseTrackerEstimateEntityData
        {
            get
            {
                if (_QBExpenseTrackerEstimateEntityData == null)
                    _QBExpenseTrackerEstimateEntityData = new QBExpenseTrackerEstimateEntityData();
                return _QBExpenseTrackerEstimateEntityData;
            }
            set
            {
                _QBExpenseTrackerEstimateEntityData = value;
            }
        }
    }
}
