/*
 * Public entry point for role checks on a realm. Initialize must run once first to create the
 * shared ResponseData, the processor that writes into it, and the environment setting. Each
 * IsUser... method then resets the shared data with a fresh user ID, auth ID and tracking id,
 * validates the realm and auth IDs, runs the matching processor check, logs the outcome with its
 * timing and returns the decision. Any failure before the check returns false without contacting
 * the service.
 */
using ManagedCommon.Utils.Tracing;
using System;
using System.Linq;

using Identity.AuthZ.SDK.Client;
namespace DRATETIAIntegrator
{
    internal class AuthZRequestHandler
    {
        /// <summary>
        /// Decimal places kept when the check time is logged.
        /// </summary>
        private static readonly int ROUND_THREE_PRECISION = 3;
        /// <summary>
        /// The same instance is handed to the processor in Initialize, so what is reset or filled
        /// here is what the processor sees.
        /// </summary>
        private ResponseData m_responseData;
        private AuthZNativeProcessor m_authzNativeProcessor;

        private void ReadAuthZConfigValues()
        {
            AuthZUtil.ReadAuthZEnvValue();
        }

        /// <summary>
        /// Requires a non-empty, all-digit realm ID and auth ID, checked in this order, and logs
        /// only the first failure. Each null or empty test must come before its digit test because
        /// All returns true on an empty string. For example, realm "12a4" fails the second test,
        /// while realm "" fails the first and the log reports the company GUID because no realm ID
        /// is there to report.
        /// </summary>
        private bool ValidationChecks(string realmId, string methodName)
        {
            string message = string.Empty;
            bool validationSuccessful = true;
            if (string.IsNullOrEmpty(realmId))
            {
                string companyGUID = AuthZUtil.GetCompanyGUID();
                message = string.Format("AuthZNativeProcessor::ValidationChecks: RealmId is null with companyGUID={0} in methodName={1}", companyGUID, methodName);
                validationSuccessful = false;
            }
            else if (!realmId.All(char.IsDigit))
            {
                message = string.Format("AuthZNativeProcessor::ValidationChecks: RealmId={0} is invalid with AuthId={1} in methodName={2}", realmId, m_responseData.m_authID, methodName);
                validationSuccessful = false;
            }
            else if (string.IsNullOrEmpty(m_responseData.m_authID))
            {
                message = string.Format("AuthZNativeProcessor::ValidationChecks: AuthId is null or empty with RealmId={0} in methodName={1}", realmId, methodName);
                validationSuccessful = false;
            }
            else if (!m_responseData.m_authID.All(char.IsDigit))
            {
                message = string.Format("AuthZNativeProcessor::ValidationChecks: AuthId={0} is invalid with RealmId={1} in methodName={2}", m_responseData.m_authID, realmId, methodName);
                validationSuccessful = false;
            }

            if (!validationSuccessful)
            {
                AuthZUtil.LogMessage(message, AuthZUtil.TraceLogLevel.Error);
            }
            return validationSuccessful;
        }

        /// <summary>
        /// Sets a new tracking id for each check, so log lines from one call can be matched
        /// together. The DRATETIA variant is the same id with "dratetia" appended.
        /// </summary>
        private bool IntializeFieldsForRoleCheckProcessing(string realmID, string methodName)
        {
            try
            {
                // Get the UserID and AuthID and intuit_tid's

                m_responseData.Initialize();
                // An empty user ID ends the check with false; the auth ID fetched next is not
                // checked here and is left to ValidationChecks.
                m_responseData.m_userID = ROAHelper.Utils.ProxyToQb.GetIAMUserId();
                if (string.IsNullOrEmpty(m_responseData.m_userID))
                {
                    AuthZUtil.LogMessage("AuthZRequestHandler::" + methodName + ": QBDTAuthZDataErrorLog - UserID is null for realmID=" + realmID, AuthZUtil.TraceLogLevel.Error);
                    return false;
                }
              
                m_responseData.m_authID = ROAHelper.Utils.DRATETIAHelper.GetAuthID(m_responseData.m_userID);
                m_responseData.m_intuit_tid = Guid.NewGuid().ToString();
                m_responseData.m_intuit_tid_dratetia = m_responseData.m_intuit_tid + "dratetia";
            }
            catch (Exception ex)
            {
                AuthZUtil.LogMessage("AuthZRequestHandler::" + methodName + ": QBDTAuthZExceptionLog - Generic Error occured while intialization of fields for given realmID=" + realmID + ", errorMessage=" + ex.Message, AuthZUtil.TraceLogLevel.Error);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Writes one Info line per completed check with the decision and the time rounded to three
        /// decimals, so 12.34567 ms is logged as 12.346.
        /// </summary>
        private void LogMessageToSplunk(string realmID, string className, string methodName)
        {
            AuthZUtil.LogMessage("QBDTAuthZLog - Response for " + className + "::"
                + methodName + ", realmID=" + realmID + ", authID=" + m_responseData.m_authID + ", intuit_tid=" + m_responseData.m_intuit_tid
                 + ", AuthZNativeResponse=" + m_responseData.m_authZDecision + " , AuthZNativeTime=" + Math.Round(m_responseData.m_authZNativeTime, ROUND_THREE_PRECISION), AuthZUtil.TraceLogLevel.Info);
        }

        /// <summary>
        /// Must be called before any IsUser... method; the processor captures the ResponseData
        /// created here, so calling Initialize again replaces both together.
        /// </summary>
        public void Initialize()
        {
            m_responseData = new ResponseData();
            m_responseData.Initialize();
            m_authzNativeProcessor = new AuthZNativeProcessor(ref m_responseData);
            ReadAuthZConfigValues();
        }

        /// <summary>
        /// Fields are initialised before validation because ValidationChecks reads the auth ID set
        /// during initialisation; each early return gives false without calling the service.
        /// </summary>
        public bool IsUserMasterAdminOfRealm(string realmID)
        {
            if (!IntializeFieldsForRoleCheckProcessing(realmID, "IsUserMasterAdminOfRealm"))
            {
                return false;
            }

            if (!ValidationChecks(realmID, "IsUserMasterAdminOfRealm"))
            {
                return false;
            }

            m_authzNativeProcessor.CheckUserMasterAdminOfRealm(realmID);
            LogMessageToSplunk(realmID, "AuthZRequestHandler", "IsUserMasterAdminOfRealm");
            // The response data is reset at the start of each check, so this reflects only this
            // check.
            return m_responseData.GetResponse();
        }

        public bool IsUserAdminOfRealm(string realmID)
        {
            if (!IntializeFieldsForRoleCheckProcessing(realmID, "IsUserAdminOfRealm"))
            {
                return false;
            }

            if (!ValidationChecks(realmID, "IsUserAdminOfRealm"))
            {
                return false;
            }

            m_authzNativeProcessor.CheckUserAdminOfRealm(realmID);
            LogMessageToSplunk(realmID, "AuthZRequestHandler", "IsUserAdminOfRealm");
            return m_responseData.GetResponse();
        }

        public bool IsUserCompanyAdminOfRealm(string realmID)
        {
            if (!IntializeFieldsForRoleCheckProcessing(realmID, "IsUserCompanyAdminOfRealm"))
            {
                return false;
            }

            if (!ValidationChecks(realmID, "IsUserCompanyAdminOfRealm"))
            {
                return false;
            }

            m_authzNativeProcessor.CheckUserCompanyAdminOfRealm(realmID);
            LogMessageToSplunk(realmID, "AuthZRequestHandler", "IsUserCompanyAdminOfRealm");
            return m_responseData.GetResponse();
        }

        public bool IsUserEmployeeOfRealm(string realmID)
        {
            if (!IntializeFieldsForRoleCheckProcessing(realmID, "IsUserEmployeeOfRealm"))
            {
                return false;
            }

            if (!ValidationChecks(realmID, "IsUserEmployeeOfRealm"))
            {
                return false;
            }

            m_authzNativeProcessor.CheckUserEmployeeOfRealm(realmID);
            LogMessageToSplunk(realmID, "AuthZRequestHandler", "IsUserEmployeeOfRealm");
            return m_responseData.GetResponse();
        }

        /// <summary>
        /// Same sequence as the other checks; only the processor method differs, testing realm
        /// membership.
        /// </summary>
        public bool IsUserPartOfRealm(string realmID)
        {
            if (!IntializeFieldsForRoleCheckProcessing(realmID, "IsUserPartOfRealm"))
            {
                return false;
            }

            if (!ValidationChecks(realmID, "IsUserPartOfRealm"))
            {
                return false;
            }

            m_authzNativeProcessor.CheckUserPartOfRealm(realmID);
            LogMessageToSplunk(realmID, "AuthZRequestHandler", "IsUserPartOfRealm");
            return m_responseData.GetResponse();
        }
    }
}
