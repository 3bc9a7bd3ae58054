/*
 * Runs single role checks against the authorization SDK for the current user and records the
 * outcome on a ResponseData object shared with the caller. It also holds static helpers for config
 * lookup, environment selection, the company GUID and logging. Each public check method first
 * builds an authenticated request header through PrepareData, then times only the SDK call and
 * writes the decision and elapsed milliseconds into the shared object. Failures in preparation or
 * in the SDK call are logged rather than thrown, so the decision keeps the value it had before the
 * call. AuthZUtil.LogMessage is the common log path, and each message goes both to the native
 * tracking call and to the trace log.
 */
using System;
using ManagedCommon.Utils.Tracing;
using Identity.AuthZ.SDK.Client;
using Identity.AuthZ.SDK.Model.RequestHeader;
using ROAHelper.Utils;
using ROAHelper.Model;

namespace DRATETIAIntegrator 
{
    /// <summary>
    /// Keeps no per-check result of its own: results travel back only through m_responseData, which
    /// is the same object the constructing handler holds.
    /// </summary>
    internal class AuthZNativeProcessor
    {
        /// <summary>
        /// Created once in the constructor and reused; each time PrepareData succeeds it receives
        /// the Authorization and intuit_tid entries that the client sends with the role query.
        /// </summary>
        private AuthZRequestHeader m_requestHeader;
        /// <summary>
        /// Rebuilt on every successful PrepareData, so each check uses a client made from the
        /// current header; it stays null until the first successful preparation.
        /// </summary>
        private AuthZClient m_authZClient;
        /// <summary>
        /// Set only when PrepareData fails, and read by the check methods to explain that failure
        /// in the log.
        /// </summary>
        private string m_dataPrepareErrorMessage;
        /// <summary>
        /// Inputs are read from here (user ID, auth ID, tracking id), and the decision and timing
        /// are written back here for the handler to return.
        /// </summary>
        private ResponseData m_responseData;

        /// <summary>
        /// Fetches an OAuth2 header for the stored user ID with the QBDT offering and copies its
        /// Authorization value plus the tracking id into the request header, then builds a fresh
        /// client from that header. Returns false with m_dataPrepareErrorMessage set when no
        /// Authorization value comes back; in that case no client is built and the caller skips the
        /// SDK call.
        /// </summary>
        private bool PrepareData()
        {
            var oauthHeaders = DRATETIAHelper.GetOAuth2Header(new DRATETIAOptions(m_responseData.m_userID) { OfferingId = OfferingID.QBDT });
            string  authorizationHeader = oauthHeaders.Get("Authorization");
           
            // A null or empty value means no token was obtained, so the request is not attempted
            // at all.
            if (string.IsNullOrEmpty(authorizationHeader))
            {
                m_dataPrepareErrorMessage = "Unable to fetch authorizationHeader";
                return false;
            }
            m_requestHeader.Add("Authorization", authorizationHeader);
            m_requestHeader.Add("intuit_tid", m_responseData.m_intuit_tid);
            m_authZClient = new OAuthAuthZClientImpl(m_requestHeader);
            return true;
        }
        
        /// <summary>
        /// Asks the SDK whether the user named by the stored auth ID holds the master admin role in
        /// realmID. No path rethrows, so a caller that reset the shared data first sees false and a
        /// time of 0 whenever preparation or the call fails.
        /// </summary>
        public void CheckUserMasterAdminOfRealm(string realmID)
        {
            System.Diagnostics.Stopwatch authzTimer = new System.Diagnostics.Stopwatch();
            try
            {
                if (PrepareData())
                {
                    // The stopwatch covers only the SDK call, not the token fetch in PrepareData,
                    // so m_authZNativeTime measures the role query alone.
                    authzTimer.Start();
                    m_responseData.m_authZDecision = m_authZClient.HasMasterAdminRole(realmID, m_responseData.m_authID, m_responseData.m_intuit_tid);
                    authzTimer.Stop();
                    // Written only after the call returns; if the call throws, both the timing and
                    // the decision keep their earlier values.
                    m_responseData.m_authZNativeTime = authzTimer.Elapsed.TotalMilliseconds;
                }
                else
                {
                    AuthZUtil.LogMessage("AuthZNativeProcessor::CheckUserMasterAdminOfRealm: QBDTAuthZDataErrorLog - Unable to prepare Data for realmID=" + realmID + ", authID=" + m_responseData.m_authID + ", intuit_tid=" + m_responseData.m_intuit_tid + ", errorMessage=" + m_dataPrepareErrorMessage, AuthZUtil.TraceLogLevel.Error);
                }
            }
            catch (Identity.AuthZ.SDK.exception.AuthZException authzException)
            {
                // AuthZException is caught ahead of the general handler so SDK failures are tagged
                // separately in the log; neither handler rethrows.
                AuthZUtil.LogMessage("AuthZNativeProcessor::CheckUserMasterAdminOfRealm: QBDTAuthZExceptionLog - AuthZException - Unable to check role for given realmID=" + realmID + ", authID=" + m_responseData.m_authID + ", intuit_tid=" + m_responseData.m_intuit_tid + ", errorMessage=" + authzException.ToString(), AuthZUtil.TraceLogLevel.Error);
            }
            catch (Exception ex)
            {
                AuthZUtil.LogMessage("AuthZNativeProcessor::CheckUserMasterAdminOfRealm: QBDTAuthZExceptionLog - Generic Error occured while role check for given realmID=" + realmID + ", authID=" + m_responseData.m_authID + ", intuit_tid=" + m_responseData.m_intuit_tid + ", errorMessage=" + ex.ToString(), AuthZUtil.TraceLogLevel.Error);
            }
        }
        
        /// <summary>
        /// Same flow as CheckUserMasterAdminOfRealm, but the decision comes from HasAdminRole.
        /// </summary>
        public void CheckUserAdminOfRealm(string realmID)
        {
            System.Diagnostics.Stopwatch authzTimer = new System.Diagnostics.Stopwatch();
            try
            {
                if (PrepareData())
                {
                    authzTimer.Start();
                    m_responseData.m_authZDecision = m_authZClient.HasAdminRole(realmID, m_responseData.m_authID, m_responseData.m_intuit_tid);
                    authzTimer.Stop();
                    m_responseData.m_authZNativeTime = authzTimer.Elapsed.TotalMilliseconds;
                }
                else
                {
                    AuthZUtil.LogMessage("AuthZNativeProcessor::CheckUserAdminOfRealm: QBDTAuthZDataErrorLog - Unable to prepare Data for realmID=" + realmID + ", authID=" + m_responseData.m_authID + ", intuit_tid=" + m_responseData.m_intuit_tid + ", errorMessage=" + m_dataPrepareErrorMessage, AuthZUtil.TraceLogLevel.Error);
                }
            }
            catch (Identity.AuthZ.SDK.exception.AuthZException authzException)
            {
                AuthZUtil.LogMessage("AuthZNativeProcessor::CheckUserAdminOfRealm: QBDTAuthZExceptionLog - AuthZException - Unable to check role for given realmID=" + realmID + ", authID=" + m_responseData.m_authID + ", intuit_tid=" + m_responseData.m_intuit_tid + ", errorMessage=" + authzException.ToString(), AuthZUtil.TraceLogLevel.Error);
            }
            catch (Exception ex)
            {
                AuthZUtil.LogMessage("AuthZNativeProcessor::CheckUserAdminOfRealm: QBDTAuthZExceptionLog - Generic Error occurred while role check for given realmID=" + realmID + ", authID=" + m_responseData.m_authID + ", intuit_tid=" + m_responseData.m_intuit_tid + ",  errorMessage=" + ex.ToString(), AuthZUtil.TraceLogLevel.Error);
            }
        }
        
        /// <summary>
        /// Same flow, with the decision taken from HasCompanyAdminRole.
        /// </summary>
        public void CheckUserCompanyAdminOfRealm(string realmID)
        {
            System.Diagnostics.Stopwatch authzTimer = new System.Diagnostics.Stopwatch();
            try
            {
                if (PrepareData())
                {
                    authzTimer.Start();
                    m_responseData.m_authZDecision = m_authZClient.HasCompanyAdminRole(realmID, m_responseData.m_authID, m_responseData.m_intuit_tid);
                    authzTimer.Stop();
                    m_responseData.m_authZNativeTime = authzTimer.Elapsed.TotalMilliseconds;
                }
                else
                {
                    AuthZUtil.LogMessage("AuthZNativeProcessor::CheckUserCompanyAdminOfRealm: QBDTAuthZDataErrorLog - Unable to prepare Data for realmID=" + realmID + ", authID=" + m_responseData.m_authID + ", intuit_tid=" + m_responseData.m_intuit_tid + ", errorMessage=" + m_dataPrepareErrorMessage, AuthZUtil.TraceLogLevel.Error);
                }
            }
            catch (Identity.AuthZ.SDK.exception.AuthZException authzException)
            {
                AuthZUtil.LogMessage("AuthZNativeProcessor::CheckUserCompanyAdminOfRealm: QBDTAuthZExceptionLog - AuthZException - Unable to check role for given realmID=" + realmID + ", authID=" + m_responseData.m_authID + ", intuit_tid=" + m_responseData.m_intuit_tid + ", errorMessage=" + authzException.ToString(), AuthZUtil.TraceLogLevel.Error);
            }
            catch (Exception ex)
            {
                AuthZUtil.LogMessage("AuthZNativeProcessor::CheckUserCompanyAdminOfRealm: QBDTAuthZExceptionLog - Generic Error occurred while role check for given realmID=" + realmID + ", authID=" + m_responseData.m_authID + ", intuit_tid=" + m_responseData.m_intuit_tid + ",  errorMessage=" + ex.ToString(), AuthZUtil.TraceLogLevel.Error);
            }
        }
        
        /// <summary>
        /// Same flow, with the decision taken from HasEmployeeRole.
        /// </summary>
        public void CheckUserEmployeeOfRealm(string realmID)
        {
            System.Diagnostics.Stopwatch authzTimer = new System.Diagnostics.Stopwatch();
            try
            {
                if (PrepareData())
                {
                    authzTimer.Start();
                    m_responseData.m_authZDecision = m_authZClient.HasEmployeeRole(realmID, m_responseData.m_authID, m_responseData.m_intuit_tid);
                    authzTimer.Stop();
                    m_responseData.m_authZNativeTime = authzTimer.Elapsed.TotalMilliseconds;
                }
                else
                {
                    AuthZUtil.LogMessage("AuthZNativeProcessor::CheckUserEmployeeOfRealm: QBDTAuthZDataErrorLog - Unable to prepare Data for realmID=" + realmID + ", authID=" + m_responseData.m_authID + ", intuit_tid=" + m_responseData.m_intuit_tid + ", errorMessage=" + m_dataPrepareErrorMessage, AuthZUtil.TraceLogLevel.Error);
                }
            }
            catch (Identity.AuthZ.SDK.exception.AuthZException authzException)
            {
                AuthZUtil.LogMessage("AuthZNativeProcessor::CheckUserEmployeeOfRealm: QBDTAuthZExceptionLog - AuthZException - Unable to check role for given realmID=" + realmID + ", authID=" + m_responseData.m_authID + ", intuit_tid=" + m_responseData.m_intuit_tid + ", errorMessage=" + authzException.ToString(), AuthZUtil.TraceLogLevel.Error);
            }
            catch (Exception ex)
            {
                AuthZUtil.LogMessage("AuthZNativeProcessor::CheckUserEmployeeOfRealm: QBDTAuthZExceptionLog - Generic Error occurred while role check for given realmID=" + realmID + ", authID=" + m_responseData.m_authID + ", intuit_tid=" + m_responseData.m_intuit_tid + ",  errorMessage=" + ex.ToString(), AuthZUtil.TraceLogLevel.Error);
            }
        }

        /// <summary>
        /// Same flow, but asks IsUserPartOfRealm, a membership test rather than a specific role.
        /// </summary>
        public void CheckUserPartOfRealm(string realmID)
        {
            System.Diagnostics.Stopwatch authzTimer = new System.Diagnostics.Stopwatch();
            try
            {
                if (PrepareData())
                {
                    authzTimer.Start();
                    m_responseData.m_authZDecision = m_authZClient.IsUserPartOfRealm(realmID, m_responseData.m_authID, m_responseData.m_intuit_tid);
                    authzTimer.Stop();
                    m_responseData.m_authZNativeTime = authzTimer.Elapsed.TotalMilliseconds;
                }
                else
                {
                    AuthZUtil.LogMessage("AuthZNativeProcessor::CheckUserPartOfRealm: QBDTAuthZDataErrorLog - Unable to prepare Data for realmID=" + realmID + ", authID=" + m_responseData.m_authID + ", intuit_tid=" + m_responseData.m_intuit_tid + ", errorMessage=" + m_dataPrepareErrorMessage, AuthZUtil.TraceLogLevel.Error);
                }
            }
            catch (Identity.AuthZ.SDK.exception.AuthZException authzException)
            {
                AuthZUtil.LogMessage("AuthZNativeProcessor::CheckUserPartOfRealm: QBDTAuthZExceptionLog - AuthZException - Unable to check role for given realmID=" + realmID + ", authID=" + m_responseData.m_authID + ", intuit_tid=" + m_responseData.m_intuit_tid + ", errorMessage=" + authzException.ToString(), AuthZUtil.TraceLogLevel.Error);
            }
            catch (Exception ex)
            {
                AuthZUtil.LogMessage("AuthZNativeProcessor::CheckUserPartOfRealm: QBDTAuthZExceptionLog - Generic Error occurred while role check for given realmID=" + realmID + ", authID=" + m_responseData.m_authID + ", intuit_tid=" + m_responseData.m_intuit_tid + ",  errorMessage=" + ex.ToString(), AuthZUtil.TraceLogLevel.Error);
            }
        }

        /// <summary>
        /// Keeps the caller's ResponseData instance; ResponseData is a class, so this processor and
        /// the caller share one object, and fields the handler resets or fills before a check are
        /// the ones read here.
        /// </summary>
        public AuthZNativeProcessor(ref ResponseData responseData)
        {
            m_responseData = responseData;
            m_requestHeader = new AuthZRequestHeader();
        }
    }

    /// <summary>
    /// Static helpers used by both the processor and the handler: configuration lookup, environment
    /// selection, company GUID retrieval and logging to two targets.
    /// </summary>
    internal class AuthZUtil
    {
        /// <summary>
        /// Chooses which TraceMessage method LogMessage uses; any value outside these three falls
        /// back to Info.
        /// </summary>
        public enum TraceLogLevel
        {
            Info,
            Warning,
            Error
        };

        #region Config Related 

        /// <summary>
        /// Reads a key from qbw.ini in the data folder returned by the native bridge, using a
        /// 255-character buffer. GetPrivateProfileString returns the number of characters copied,
        /// so a missing key (which yields the empty default) gives 0 and the method returns an
        /// empty string; longer values come back truncated to the buffer.
        /// </summary>
        private static string GetValueFromINI(string section, string key)
        {
            const int BUFFER_SIZE = 255;
            string retVal = string.Empty;
            System.Text.StringBuilder returnSB = new System.Text.StringBuilder(BUFFER_SIZE);
            // The folder lookup runs outside the try block, so an exception from it reaches the
            // caller, where GetDCEValue catches it. The file name is appended directly, so the
            // folder string must already end with a path separator.
            string qbwPath = ProxyToQB.GetQBDataFolder();
            qbwPath += "qbw.ini";
            try
            {
                int status = ProxyToQB.GetPrivateProfileString(section, key, "", returnSB, BUFFER_SIZE, qbwPath);
                if (status > 0)
                {
                    retVal = returnSB.ToString();
                }
            }
            catch (Exception ex)
            {
                TraceMessage.Error("AuthZUtil::GetValueFromINI: Generic error occurred, errorMessage = " + ex.ToString());
            }
            return retVal;
        }

        /// <summary>
        /// Looks up a setting in three steps: the qbw.ini value, then the config engine when that
        /// is empty, then defaultValue when both are empty or anything throws. For example, with no
        /// INI entry and the config engine returning "5", the result is "5"; with neither,
        /// defaultValue is returned.
        /// </summary>
        public static string GetDCEValue(string section, string key, string defaultValue)
        {
            string rtnData = null;
            try
            {
                rtnData = GetValueFromINI(section, key);
                if (string.IsNullOrEmpty(rtnData))
                {
                    rtnData = ManagedConfigEngine.ConfigEngine.Instance.GetValue(section, key);
                }
                if (!String.IsNullOrEmpty(rtnData))
                {
                    return rtnData;
                }
            }
            catch (Exception ex)
            {
                TraceMessage.Error("AuthZUtil::GetDCEValue: Unable to read value from DCE for section= " + section + " key=" + key + " message=" + ex.Message);
            }
            return defaultValue;
        }
        #endregion
        
        /// <summary>
        /// Switches the shared AuthZOptions to the INT environment when the AUTHZ_ENV base-URL
        /// entry, uppercased, equals the enum name INT, so "int" also matches. Any other or empty
        /// value, or a missing environment or options object, leaves the options unchanged; errors
        /// are only logged.
        /// </summary>
        public static void ReadAuthZEnvValue()
        {
            try
            {
                ManagedCommon.QBEnvironment.QBEnvironment qbEnv = ManagedCommon.QBEnvironment.QBEnvironment.CreateQBEnvironment();
                AuthZOptions options = AuthZOptions.GetInstance();
                if ((qbEnv == null) || (options == null))
                {
                    return;
                }

                string authZEnv = qbEnv.ReadBaseURLForKey("AUTHZ_ENV");
                if (!string.IsNullOrEmpty(authZEnv))
                {
                    if (authZEnv.ToUpper() == AuthZConstants.AuthZEnv.INT.ToString())
                    {
                        options.m_env = AuthZConstants.AuthZEnv.INT;
                    }
                }
            }
            catch (Exception ex)
            {
                TraceMessage.Error("AuthZUtil::ReadAuthZEnvValue: Unable to read env value, error message=" + ex.Message);
            }
        }

        /// <summary>
        /// Asks the native bridge for the company GUID as an ANSI string pointer, copies it into a
        /// managed string and frees the native buffer through DeleteString. Returns an empty string
        /// when the pointer stays zero or the call throws.
        /// </summary>
        public static string GetCompanyGUID()
        {
            string companyGUID = string.Empty;

            try
            {
                IntPtr companyGUIDIntPtr = IntPtr.Zero;
                ProxyToQB.GetCompanyGuid(ref companyGUIDIntPtr);
                if (companyGUIDIntPtr != IntPtr.Zero)
                {
                    companyGUID = System.Runtime.InteropServices.Marshal.PtrToStringAnsi(companyGUIDIntPtr);
                    // The managed copy must be made before this release, since the pointer is not
                    // valid afterwards.
                    ProxyToQB.DeleteString(companyGUIDIntPtr);
                }
            }
            catch (Exception ex)
            {
                TraceMessage.Error("AuthZUtil::GetCompanyGUID: Error in fetching CompanyGUID with exception:" + ex.Message);
            }

            return companyGUID;
        }

        /// <summary>
        /// Every message goes to the native TrackLoginSync call before the trace log, whatever the
        /// level; only the trace call depends on level. An exception from the native call is not
        /// caught here and reaches the caller.
        /// </summary>
        public static void LogMessage(string message, TraceLogLevel level = TraceLogLevel.Info)
        {           
            ProxyToQB.TrackLoginSync(message);
            switch (level)
            {
                case TraceLogLevel.Info:
                    TraceMessage.Info(message);
                    break;
                case TraceLogLevel.Warning:
                    TraceMessage.Warning(message);
                    break;
                case TraceLogLevel.Error:
                    TraceMessage.Error(message);
                    break;
                default:
                    TraceMessage.Info(message);
                    break;
            }

        }
    }
}
