/*
 * Reads and writes named string values as preference rows of the company database, each key built
 * by putting a fixed identity prefix before the name. Every read or write opens its own entity
 * connection through DBConnectionHelper, runs on that connection's store connection, and closes it
 * in a finally block, so no connection is held between calls.
 */
using System;
using System.Data.Common;
using System.Data.EntityClient;
using QBPayments.DataAccess;

namespace QBPayments.PaymentsIdentity
{
    /// <summary>The payments identity's values in the company database (preference rows Intuit:Payments:Identity:&lt;name&gt;).</summary>
    public class PaymentsIdentityStorage
    {
        private const string KEY_PREFIX = "Intuit:Payments:Identity:";

        private static readonly PaymentsIdentityStorage s_instance = new PaymentsIdentityStorage();

        public static PaymentsIdentityStorage Instance
        {
            get { return s_instance; }
        }

        /// <summary>A value; empty when the company has none.</summary>
        public string Read(string name)
        {
            // A null from PrefData.Read becomes an empty string, so a missing row and a stored
            // empty value look the same to callers.
            return OnCompanyDatabase(connection => PrefData.Read(connection, KEY_PREFIX + name)) ?? string.Empty;
        }

        public void Write(string name, string value)
        {
            OnCompanyDatabase(connection =>
            {
                PrefData.Write(connection, KEY_PREFIX + name, value);
                // The returned value only fits OnCompanyDatabase's Func signature; Write discards
                // it.
                return value;
            });
        }

        private static T OnCompanyDatabase<T>(Func<DbConnection, T> use)
        {
            EntityConnection connection;
            var helper = new DBConnectionHelper();
            helper.GetEntityConnection(out connection);
            try
            {
                return use(connection.StoreConnection);
            }
            finally
            {
                // Runs even when use throws, so a failed read or write still closes the connection
                // while the exception goes on to the caller.
                helper.CloseConnections(ref connection);
            }
        }

        public string ReadMMACompletedSetupFromDB()
        {
            return Read("MMACompletedSetup");
        }

        public void WriteMMACompletedSetupToDB(string value)
        {
            Write("MMACompletedSetup", value);
        }
    }
}
