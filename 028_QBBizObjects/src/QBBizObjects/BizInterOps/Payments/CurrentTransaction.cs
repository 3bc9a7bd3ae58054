using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;

namespace QBBizObjects.BizInterOps.Payments
{
    /// <summary>
    ///     This class is used by qbJavaScriptBridge (required by the Windows version).
    ///     The qbJavaScriptBridge object exposes the following methods to the web code:
    ///     qbJavaScriptBridge.prepare(accessURL, 0)
    ///     qbJavaScriptBridge.getQBDTData(0)
    ///     qbJavaScriptBridge.putQBDTData(0)
    ///     The caller Initially calls prepare to setup the accessURL to reach the AccessCredentialsManager, using
    ///     AuthLib to authenticate.
    /// 
    ///     This class has some methods to retrieve and set the current transaction.
    /// </summary>    
    [ComVisible(true)]
    [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
    public class CurrentTransaction
    {
        // These are all implemented in merchantcard.dll

        [DllImport("merchantcard.DLL")]
        public static extern int Txn_GetNameOnCard([MarshalAs(UnmanagedType.BStr)] ref string nameOnCard);

        /// <summary>
        /// The amount is split into whole dollars and cents, for example 12.34 arrives as 12 and
        /// 34.
        /// </summary>
        [DllImport("merchantcard.DLL")]
        public static extern int Txn_GetAmountDollars();

        [DllImport("merchantcard.DLL")]
        public static extern int Txn_GetAmountCents();

        [DllImport("merchantcard.DLL")]
        public static extern int Txn_SetTransactionSucceeded(bool flag);

        [DllImport("merchantcard.DLL")]
        public static extern int Txn_SetTransactionClosed(bool flag);

        [DllImport("merchantcard.DLL")]
        public static extern int Txn_SetTransactionType(int type);

        /// <summary>
        /// String arguments use CharSet.Auto, so on Windows they are marshalled as Unicode.
        /// </summary>
        [DllImport("merchantcard.DLL", CharSet = CharSet.Auto)]
        public static extern int Txn_SetTransactionID(string idToSet);

        [DllImport("merchantcard.DLL", CharSet = CharSet.Auto)]
        public static extern int Txn_SetTransactionOriginalID(string idToSet);

        [DllImport("merchantcard.DLL", CharSet = CharSet.Auto)]
        public static extern int Txn_SetTransactionStatusCode(string idToSet);

        [DllImport("merchantcard.DLL", CharSet = CharSet.Auto)]
        public static extern int Txn_SetTransactionStatusMessage(string idToSet);

        /// <summary>
        /// The DLL reports success with 1; anything else is treated as failure.
        /// </summary>
        public string getNameOnCard()
        {
            string name = string.Empty;

            // Any return other than 1 discards whatever the DLL wrote, so callers get either a
            // valid name or an empty string.
            if (1 != Txn_GetNameOnCard(ref name))
            {
                name = string.Empty; // Just in case the DLL failed and put some garbage in here, return as empty
            }

            return name;
        }

        public int getDollars()
        {
            return Txn_GetAmountDollars();
        }

        public int getCents()
        {
            return Txn_GetAmountCents();
        }

        /// <summary>
        /// Only one institution is supported, so index is ignored and each call reads the current
        /// transaction afresh.
        /// </summary>
        public string getCurrentTransaction(int index)
        {
            // We currently only support one index institution, so
            // ignore the index parameter

            Dictionary<string, string> currentTransaction = new Dictionary<string, string>();

            string cardName = string.Empty;
            currentTransaction.Add("objectversion", "1.0");
            // Same rule as getNameOnCard: a result other than 1 means the name is not used.
            if (1 != Txn_GetNameOnCard(ref cardName))
            {
                cardName = string.Empty;
            }
            currentTransaction.Add("NameOnCard", cardName);
            // Dollars and cents are sent as separate strings, for example "12" and "34", and the
            // page puts them back together.
            currentTransaction.Add("Dollars", "" + Txn_GetAmountDollars());
            currentTransaction.Add("Cents", "" + Txn_GetAmountCents());

            return currentTransaction.ToJsonString();
        }


        /// <summary>
        /// The setters pass the native return code back to the page unchanged, so the page has to
        /// interpret it.
        /// </summary>
        public int setTransactionSucceeded(bool flag)
        {
            return Txn_SetTransactionSucceeded(flag);
        }

        public int setTransactionClosed(bool flag)
        {
            return Txn_SetTransactionClosed(flag);
        }

        /// <summary>
        /// The type number is passed to the DLL as given; its meaning is defined by
        /// merchantcard.dll.
        /// </summary>
        public int setTransactionType(int type)
        {
            return Txn_SetTransactionType(type);
        }

        public int setTransactionID(string idToSet)
        {
            return Txn_SetTransactionID(idToSet);
        }

        public int setTransactionOriginalID(string idToSet)
        {
            return Txn_SetTransactionOriginalID(idToSet);
        }

        public int setTransactionStatusCode(string idToSet)
        {
            return Txn_SetTransactionStatusCode(idToSet);
        }

        public int setTransactionStatusMessage(string idToSet)
        {
            return Txn_SetTransactionStatusMessage(idToSet);
        }
    }
}
