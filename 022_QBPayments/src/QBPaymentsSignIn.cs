/*
 * Signs the user in to the payments service and keeps the resulting OAuth2 web headers for later
 * requests, with one lazily created shared instance. SignIn first checks the static header cache,
 * then opens a database transaction that locks one preference row so that only one user signs in
 * at a time. Under that lock it reads the stored token, checks it against the payments account
 * and, if that fails and prompting is allowed, runs the interactive login workflow. The static
 * options, header object and storage provider are linked to one another, so stored tokens are
 * read, written and reset through the same header object. UpdatePaymentDBCache and
 * MigrateFromEInvoiceTokensToOAuth2 write to that same storage, and whether a token is persisted
 * depends on autoLoginStatus.
 */
using ManagedCommon;
using System;
using System.Collections.Generic;
using System.Data.EntityClient;
using System.Data;
using System.Windows.Forms;
using iAnywhere.Data.SQLAnywhere;
using ROAHelper;
using ROAHelper.Utils;
using ROAHelper.Model;
using Intuit.Jalrato.Authorization;
using ManagedCommon.Utils;
using ManagedCommon.Utils.Tracing;
using QBPayments.Properties;
using ManagedCommon.Utils.Tracking;

namespace QBPayments.Deprecated
{
    public partial class QBPaymentsSignIn
    {
        /// <summary>
        /// QB QBPaymentsSignIn object
        /// </summary>
        private static QBPaymentsSignIn _instance = null;

        /// <summary>
        /// Maximum retry count
        /// </summary>
        private const int MAX_RETRY_COUNT = 3;

        /// <summary>
        /// Shown together as one warning once SignIn has run out of lock retries while prompting.
        /// </summary>
        private const string ROW_LOCK_MSG1 = "Another user is currently signing into your payments account.";
        private const string ROW_LOCK_MSG2 = "Please try again later.";
        private const string ROW_LOCK_TITLE = "Multiple users Signing in";

        /// <summary>
        /// Shared sign-in options that are passed to the login workflow, to DRATETIAHelper and to
        /// OAuthMigration; its SecureStorageObj is the storage provider built in the constructor.
        /// </summary>
        public static DRATETIAOptions _drateTiaOptions;

        /// <summary>
        /// In-memory cache of the OAuth2 headers; any non-null value is taken as proof of sign-in,
        /// and SignIn then returns true without touching the database.
        /// </summary>
        private static System.Net.WebHeaderCollection _webHeaderCollection;

        /// <summary>
        /// Holds the token that is read from, written to or reset in the database row; the storage
        /// provider wraps this same object.
        /// </summary>
        private static QBPaymentsWebHeader _qbPaymentsWebHeader;

        private static QBPaymentsWebHeaderStorageProvider _qbPaymentsWebHeaderStorageProvider;

        /// <summary>
        /// Read once when the instance is built and copied into UserEmailID before each login
        /// prompt.
        /// </summary>
        private string companyEmailAddress;

        /// <summary>
        /// Decides whether PromptLogin and the migration write the token to the database;
        /// UpdatePaymentDBCache overwrites it.
        /// </summary>
        private bool autoLoginStatus;

        /// <summary>
        /// No Of Times We are trying to Login again to Rows as the DB has to hold only 1 row at any time
        /// </summary>
        private int noOfRetries = 0;

        /// <summary>
        /// Constructor
        /// </summary>
        private QBPaymentsSignIn()
        {
            // These fields are static, so constructing a new instance drops any cached headers and
            // replaces the shared header and storage objects.
            _webHeaderCollection = null;

            _qbPaymentsWebHeader = new QBPaymentsWebHeader();

            _qbPaymentsWebHeaderStorageProvider = new QBPaymentsWebHeaderStorageProvider(_qbPaymentsWebHeader);

            // The storage provider passed here becomes SecureStorageObj, which
            // ClearQBPaymentsInstance and PostValidateOAuthToken later cast back to delete stored
            // data.
            _drateTiaOptions = new DRATETIAOptions(string.Empty, false, (IDependencies)null, _qbPaymentsWebHeaderStorageProvider);

            _drateTiaOptions.OfferingId = OfferingID.PAYMENTS_QBW;

            _drateTiaOptions.ShowSignupLink = false;
            // Company email and auto-login status are fetched once per instance, so later changes
            // reach this object only through UpdatePaymentDBCache or a new instance.
            ProxyToQB qbProxy = new ProxyToQB();
            companyEmailAddress = qbProxy.GetCompanyEmailID();
            autoLoginStatus = qbProxy.GetAutoLoginStatus();
        }

        /// <summary>
        /// QBPaymentsSignIn object.
        /// </summary>
        public static QBPaymentsSignIn Instance
        {
            get
            {
                // Built on first access and again after ClearQBPaymentsInstance has set _instance
                // to null.
                if (_instance == null)
                {
                    _instance = new QBPaymentsSignIn();
                }

                return _instance;
            }
        }

        /// <summary>
        /// Destroys the QBPayment object.
        /// </summary>
        public void ClearQBPaymentsInstance()
        {
            // When the options are already null, the remaining static fields are still cleared
            // below.
            if (_drateTiaOptions != null)
            {
                _drateTiaOptions.APPID = string.Empty;
                _drateTiaOptions.FlowString = string.Empty;
                _drateTiaOptions.UserEmailID = string.Empty;
                _drateTiaOptions.IppOAuth = string.Empty;
                _drateTiaOptions.DRATETIA_URL = string.Empty;
                _drateTiaOptions.OAUTH_CUSTOM_URL = string.Empty;
                // Deletes the stored token data through the provider before the options are
                // dropped, so a later sign-in finds nothing to restore.
                QBPaymentsWebHeaderStorageProvider qbWebStorageProvider = (QBPaymentsWebHeaderStorageProvider)_drateTiaOptions.SecureStorageObj;
                if (qbWebStorageProvider != null)
                {
                    qbWebStorageProvider.DeleteData();
                }

                _drateTiaOptions.SecureStorageObj = null;
                _drateTiaOptions = null;
            }

            _webHeaderCollection = null;
            _qbPaymentsWebHeader = null;
            _qbPaymentsWebHeaderStorageProvider = null;
            // The next Instance access runs the constructor again and builds fresh options, header
            // and storage objects.
            _instance = null;
        }

        /// <summary>
        /// Code to Sign in to the Payment Server API.
        /// </summary>
        /// <param name="showLoginPrompt">Whether to Prompt Login or not</param>
        /// <returns>true - if user sign in successful or false</returns>
        public bool SignIn(bool showLoginPrompt)
        {
            bool bRetVal = false;
            QBPaymentsModel.QBPaymentsEntities qbPaymentsEntities = null;
            EntityConnection conn = null;
            DBConnectionHelper dbHelper = new DBConnectionHelper();
            try
            {
                // A cached header skips the database and the row lock entirely.
                if (IsPaymentTokenCached())
                {
                    bRetVal = true;
                    return bRetVal;
                }
                dbHelper.GetEntityConnection(out conn);
                qbPaymentsEntities = new QBPaymentsModel.QBPaymentsEntities(conn);
                qbPaymentsEntities.Connection.Open();
                
                // An interactive sign-in waits longer for the row lock (500 instead of 10) because
                // the user is going to wait for the prompt anyway.
                int retryTimeOut = 10;
                if(showLoginPrompt)
                    retryTimeOut = 500;
                // We need to lock the ROWS and hence using Blocking_Timeout = 10.
                // Now we use only 1 row in DB, so we shouldn't lock more than 10ms.
                qbPaymentsEntities.ExecuteStoreCommand("set temporary option blocking_timeout=" + retryTimeOut);
                // The serializable transaction keeps the row lock taken below until Commit or
                // disposal, covering the token check and any login prompt.
                using (System.Data.Common.DbTransaction t = qbPaymentsEntities.Connection.BeginTransaction(IsolationLevel.Serializable))
                {
                    string strSelectSQL;
                    // The exclusive lock on this one key row serialises sign-ins between users; a
                    // second user blocks here until blocking_timeout runs out, and the provider
                    // then throws SAException.
                    strSelectSQL = string.Format("SELECT * FROM abmc_pref_data WITH(XLOCK) WHERE key_fld='{0}' FOR UPDATE", "Intuit:NetworkAdapter:PaymentsWebHeaderData");
                    int iRet = qbPaymentsEntities.ExecuteStoreCommand(strSelectSQL);
                    // Under the lock, a token that another user or an earlier session already
                    // stored is reused instead of prompting.
                    if (IsUserSignedInToPayments(conn))
                    {
                        t.Commit();
                        bRetVal = true;
                        return bRetVal;
                    }
                    // When showLoginPrompt is false and no valid stored token exists, the result
                    // stays false.
                    if (showLoginPrompt)
                    {
                        bRetVal = PromptLogin(conn);
                    }
                    noOfRetries = 0;
                    t.Commit();
                }
            }
            catch (SAException eRowLocked)
            {
                // A lock timeout lands here; the connection is closed before a recursive retry so
                // that the new attempt opens its own.
                bRetVal = false;
                TraceMessage.Info("SignIn: DB row is already locked, error - " + eRowLocked.Message);
                if (qbPaymentsEntities != null) qbPaymentsEntities.Dispose();
                dbHelper.CloseConnections(ref conn);
                // Each failure adds one before the check: with three lock failures in a row the
                // counter goes 1, 2, 3, so the third call skips the retry and, when prompting,
                // shows the warning before its finally resets the counter.
                noOfRetries++;
                if (noOfRetries < MAX_RETRY_COUNT)
                    bRetVal = SignIn(showLoginPrompt);
                if (noOfRetries == MAX_RETRY_COUNT && showLoginPrompt)
                {
                    MessageBox.Show(ROW_LOCK_MSG1 + System.Environment.NewLine + ROW_LOCK_MSG2, ROW_LOCK_TITLE,
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            catch (Exception exception)
            {
                bRetVal = false;
                TraceMessage.Error("SignIn Exception" + exception.Message);
            }
            finally
            {
                // Runs on every path, including after a recursive retry, so each call closes its
                // own connection.
                if (qbPaymentsEntities != null) qbPaymentsEntities.Dispose();
                dbHelper.CloseConnections(ref conn);
                noOfRetries = 0;
            }            
            return bRetVal;
        }

        /// <summary>
        /// Check if OAuth token is populated from storage.
        /// If not, read from API.
        /// </summary>
        /// <returns></returns>
        private bool IsUserSignedInToPayments(System.Data.EntityClient.EntityConnection entityConnection)
        {
            bool bRetVal = true;

            // check easy/simple steps first
            try
            {
                // The cached header counts as signed in without reading storage.
                if (_webHeaderCollection != null)
                    return bRetVal;
                // read from storage
                _qbPaymentsWebHeader.ReadWebTokenFromStorage(entityConnection);
                // Builds the header from the token just read into the shared header object through
                // the options' storage provider; null means no usable stored token.
                _webHeaderCollection = DRATETIAHelper.GetOAuth2Header(_drateTiaOptions);

                if (null != _webHeaderCollection)
                {
                    //    Verify header is same as OAuth config.
                    //    (Restored database or users of same endpoint QB/Payments environment...)
                    QBPaymentsSignInHelper qbPaymentsSignInHelper = new QBPaymentsSignInHelper();
                    // A stored token can belong to a different payments account, so it is checked
                    // against the current company before it is trusted.
                    if (!qbPaymentsSignInHelper.IsOAuthAssociatedWithPaymentsAccount(_webHeaderCollection))
                    {
                        _webHeaderCollection = null;
                        bRetVal = false;
                        // Clears the mismatched token from the database so that the next sign-in
                        // does not find it again.
                        _qbPaymentsWebHeader.ResetWebTokenToStorage(entityConnection);

                        return bRetVal;
                    }

                    // Writes the validated token back to storage.
                    _qbPaymentsWebHeader.WriteWebTokenToStorage(entityConnection);
                    TraceMessage.Info("IsUserSignedInToPayments: Reading webheaders from API");
                }
                else
                {
                    // Storage is reset so that a token which could not be turned into a header
                    // does not stay in the row.
                    _qbPaymentsWebHeader.ResetWebTokenToStorage(entityConnection);
                    bRetVal = false;
                }
            }
            catch (Exception ex)
            {
                bRetVal = false;
                TraceMessage.Error("IsUserSignedInToPayments Exception: " + ex.Message);
            }
            return bRetVal;
        }

        /// <summary>
        /// Returns true if the payment token is already cached in memory
        /// </summary>
        /// <returns>true if already cached. false if not</returns>
        public bool IsPaymentTokenCached()
        {
            bool bRetVal = false;
            // Only checks memory; a token stored in the database but not yet loaded returns false.
            if (null != _webHeaderCollection)
                bRetVal = true;

            return bRetVal;
        }

        /// <summary>
        /// Callback given to the login workflow, which continues only on ValidationSuccess; any
        /// exception leaves the result at ValidationFailed.
        /// </summary>
        private static DRATETIAStatusCode PostValidateOAuthToken(object sender, OAuthCredentials creds)
        {
            DRATETIAStatusCode retVal = DRATETIAStatusCode.ValidationFailed;

            try
            {
                // In beta scenario, user can collect same email ID from multiple FenriVex companies.
                // Verify if current company is associated with Payment account.
                QBPaymentsSignInHelper qbPaymentsSignInHelper = new QBPaymentsSignInHelper();
                // Checks that the company is linked to the payments account the user just signed
                // in with.
                if (qbPaymentsSignInHelper.IsOAuthAssociatedWithPaymentsAccount())
                {
                    retVal = DRATETIAStatusCode.ValidationSuccess;
                }
                else
                {
                    // When the check fails, the token stored by the workflow is deleted and the
                    // user is told that a different user ID was used.
                    QBPaymentsWebHeaderStorageProvider qbWebStorageProvider = (QBPaymentsWebHeaderStorageProvider)_drateTiaOptions.SecureStorageObj;
                    if (qbWebStorageProvider != null)
                        qbWebStorageProvider.DeleteData();

                    MessageBox.Show(QBPaymentsResources.DifferentUserIDErrMsg, QBPaymentsResources.Caption,
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
            catch (Exception ex)
            {
                TraceMessage.Error("PostValidateOAuthToken Exception: " + ex.Message);
            }
            return retVal;
        }

        /// <summary>
        /// Prompt for Login if user token is not in file.
        /// </summary>
        /// <returns></returns>
        public bool PromptLogin(System.Data.EntityClient.EntityConnection entityConnection)
        {
            bool bRetVal = false;

            // The tracking map starts as Failed and changes only on full success, so every early
            // exit or exception is recorded as a failure.
            Dictionary<string, string> loginMap = new Dictionary<string, string>();
            loginMap["Login"] = "Failed";
            try
            {
                // part of DX bug 196167. Purge stale passwords!
                _qbPaymentsWebHeader.ResetWebTokenToStorage(entityConnection);

                ProxyToQB qbProxy = new ProxyToQB();
                string authId = qbProxy.GetAuthId();
                loginMap["CompanyAuthId"] = authId;

                // Prefills the login form with the company email read in the constructor.
                _drateTiaOptions.UserEmailID = companyEmailAddress;

                // The workflow shows the login window and calls PostValidateOAuthToken; only
                // Success leads to reading the new header.
                if (DRATETIAStatusCode.Success == IUSWPFWidgetAPI.ExecuteDRATETIAWorkflowWindow(_drateTiaOptions, PostValidateOAuthToken))
                {
                    // OAuth2 tokens are obtained as a part of Async operation.
                    _webHeaderCollection = DRATETIAHelper.GetOAuth2Header(_drateTiaOptions);
                    // A null header after a reported Success leaves the result false and the
                    // tracked status Failed.
                    if (_webHeaderCollection != null)
                    {
                        // With auto-login off, the header is kept only in memory and is lost when
                        // the cache is cleared or the instance is rebuilt.
                        if (autoLoginStatus) _qbPaymentsWebHeader.WriteWebTokenToStorage(entityConnection);
                        qbProxy.HideLoginIconOnSuccessfulSignin();
                        loginMap["Login"] = "Success";
                        bRetVal = true;
                    }
                }
            }
            catch (Exception ex)
            {
                bRetVal = false;
                TraceMessage.Error("PromptLogin Exception: " + ex.Message);
                loginMap["Error_Details"] = ex.Message;
            }
            // Called after the try and catch, so every attempt, whether it succeeded, failed or
            // threw, is tracked.
            TrinityTracker.AddTrackingTask("PaymentsOAuth2", "Login", loginMap);
            return bRetVal;
        }

        /// <summary>
        /// To purge the static cache - webheaders.
        /// To be called during the end of request processing, to cleanup the static memory.
        /// </summary>
        public void InitalizePaymentCache()
        {
            // Only the memory cache is cleared; the next SignIn goes back to the database and may
            // restore the stored token.
            _webHeaderCollection = null;
        }

        /// <summary>
        /// Gets the webheaders cached in memory
        /// </summary>
        /// <param name="webHeaders">out parameters</param>
        /// <returns>True if the headers are available. False otherwise.</returns>
        public bool GetWebRequestHeaders(out System.Net.WebHeaderCollection webHeaders)
        {
            bool bRetVal = false;
            // The out value is the cached collection itself and is null when nobody is signed in.
            webHeaders = _webHeaderCollection;
            if (null != webHeaders)
                bRetVal = true;
            return bRetVal;
        }

        /// <summary>
        /// Saves or Resets the webtoken information in the DB Table.
        /// </summary>
        public void UpdatePaymentDBCache(bool bSaveToDB)
        {
            QBPaymentsModel.QBPaymentsEntities qbPaymentsEntities = null;
            EntityConnection conn = null;
            DBConnectionHelper dbHelper = new DBConnectionHelper();
            // Set before the database work, so the new auto-login choice applies to later logins
            // even if the write below fails.
            autoLoginStatus = bSaveToDB;

            try
            {
                dbHelper.GetEntityConnection(out conn);

                using (qbPaymentsEntities = new QBPaymentsModel.QBPaymentsEntities(conn))
                {
                    qbPaymentsEntities.Connection.Open();

                    // This longer wait (3000) lets a change of preference wait out another user's
                    // sign-in instead of failing almost at once.
                    qbPaymentsEntities.ExecuteStoreCommand("set temporary option blocking_timeout=3000");

                    // Lock the row.
                    using (System.Data.Common.DbTransaction t = qbPaymentsEntities.Connection.BeginTransaction(IsolationLevel.Serializable))
                    {
                        string strSelectSQL;
                        // Takes the same row lock as SignIn, so saving or resetting cannot
                        // interleave with a sign-in in progress.
                        strSelectSQL = string.Format("SELECT * FROM abmc_pref_data WITH(XLOCK) WHERE key_fld='{0}' FOR UPDATE", "Intuit:NetworkAdapter:PaymentsWebHeaderData");
                        qbPaymentsEntities.ExecuteStoreCommand(strSelectSQL);
                        // True persists whatever token the shared header object holds now; false
                        // clears the stored token.
                        if (bSaveToDB)
                        {
                            _qbPaymentsWebHeader.WriteWebTokenToStorage(conn);
                        }
                        else
                        {
                            _qbPaymentsWebHeader.ResetWebTokenToStorage(conn);
                        }

                        t.Commit();
                    }
                }  

            }
            catch (Exception ex)
            {
                TraceMessage.Error("UpdatePaymentDBCache Exception: " + ex.Message);
                if (qbPaymentsEntities != null) qbPaymentsEntities.Dispose();
                dbHelper.CloseConnections(ref conn);
            }
            finally
            {
                if (qbPaymentsEntities != null) qbPaymentsEntities.Dispose();
                dbHelper.CloseConnections(ref conn);
            }
        }

        /// <summary>
        /// Do the migration from OAuth1 to OAuth2
        /// </summary>
        /// <returns>bool</returns>
        public bool MigrateFromEInvoiceTokensToOAuth2()
        {
            bool bRetVal = false;
            Dictionary<string, string> migrationMap = new Dictionary<string, string>();
            migrationMap["MigrationStatus"] = "Failed";
            try
            {
                ProxyToQB qbProxy = new ProxyToQB();
                string authId = qbProxy.GetAuthId();
                migrationMap["CompanyAuthId"] = authId;

                string accessKey = string.Empty;
                string accessKeySecret = string.Empty;
                string consumerKey = string.Empty;
                string consumerKeySecret = string.Empty;

                // Fills the four OAuth1 values by reference; each starts empty, so a value the
                // proxy does not set stays empty.
                qbProxy.GetPaymentAuthDetails(ref accessKey, ref accessKeySecret, ref consumerKey, ref consumerKeySecret);
                // All four OAuth1 values are needed to migrate; if any one is missing the method
                // returns false before building credentials.
                if (string.IsNullOrEmpty(accessKey)
                    || string.IsNullOrEmpty(accessKeySecret)
                    || string.IsNullOrEmpty(consumerKey)
                    || string.IsNullOrEmpty(consumerKeySecret))
                {
                    bRetVal = false;
                    TraceMessage.Info("We don't have enough data to migrate the token to latest version");
                    migrationMap["Error_Details"] = "Insufficient OAuth1 Data";
                    return bRetVal;
                }

                OAuthCredentials creds = new OAuthCredentials();
                creds.AccessKey = accessKey;
                creds.AccessKeySecret = accessKeySecret;
                creds.ConsumerKey = consumerKey;
                creds.ConsumerKeySecret = consumerKeySecret;

                // The token is stored, and the method returns true, only when the migration
                // succeeds and auto-login is enabled; in every other case the map records Service
                // Error.
                if (OAuthMigration.MigrateFromOAuth1ToOAuth2(creds, _drateTiaOptions) && autoLoginStatus)
                {
                    EntityConnection entityConnection = null;
                    DBConnectionHelper dbHelper = new DBConnectionHelper();
                    // A separate connection is opened only for this write and is closed straight
                    // after it.
                    dbHelper.GetEntityConnection(out entityConnection);
                    _qbPaymentsWebHeader.WriteWebTokenToStorage(entityConnection);
                    migrationMap["MigrationStatus"] = "Success";
                    dbHelper.CloseConnections(ref entityConnection);
                    bRetVal = true;
                    TraceMessage.Info("Migrating einvoicing tokens to latest version is SUCCESSFUL");
                }
                else
                {
                    migrationMap["Error_Details"] = "Service Error";
                    TraceMessage.Info("Migrating einvoicing tokens to latest version FAILED");
                }
                // Records the migration result once it is known; the catch block records exception
                // details in the same way.
                TrinityTracker.AddTrackingTask("PaymentsOAuth2", "OAuth2Migration", migrationMap);
            }
            catch (Exception ex)
            {
                migrationMap["Error_Details"] = ex.Message;
                TraceMessage.Error("MigrateFromEInvoiceTokensToOAuth2 Exception: " + ex.Message);
                TrinityTracker.AddTrackingTask("PaymentsOAuth2", "OAuth2Migration", migrationMap);
            }

            return bRetVal;
        }
    }
}
