/*
 * Relays string-based calls to payments helpers. Key lookups go to a PaymentsOnboarding instance,
 * and every other method sends a fixed method name and its arguments to
 * QBPaymentsModule.call_PaymentIdentityManagerMethod. Both helpers are created once per instance
 * by field initializers and shared by all calls on it. Each method catches any exception and logs
 * it through TraceMessage instead of rethrowing, so on failure callers get an empty string or
 * simply no effect.
 */
using ManagedCommon.Utils.Tracing;
using System;
using System.Security;
using System.Security.Permissions;
using QBBizObjects.Utils.Payments;

namespace QBBizObjects.BizInterOps.Payments
{
    /// <summary>
    /// External class, wrapping functions exposed via ExternalInterface
    /// </summary>
    public class ActiveXWindowExternal
    {
        /// <summary>
        /// Serves GetValueByKey only.
        /// </summary>
        private PaymentsOnboarding obj = new PaymentsOnboarding();
        /// <summary>
        /// Dispatcher used by every method except GetValueByKey, which calls the payments identity
        /// manager by method name.
        /// </summary>
        QBPaymentsModule qbp = new QBPaymentsModule();

        public ActiveXWindowExternal()
        {
        }

        public string GetValueByKey(string key)
        {
            // Starts empty so that a failed lookup returns an empty string rather than propagating
            // the exception.
            String str = string.Empty;
            try
            {
                str = obj.getValueByKey(key);
            }
            catch (System.Exception e)
            {
                // Only this method logs at Error level. The others log their exceptions as
                // warnings.
                TraceMessage.Error(String.Format("Exception in ActiveXWindowExternal::getValueByKey: exception: {0}", e));
            }
            return str;
        }

        public void SetMMAStatus(string status)
        {
            try
            {
                // The single string argument is packed into an object array because the dispatcher
                // takes its arguments in that form.
                object[] param = new object[] { status };
                qbp.call_PaymentIdentityManagerMethod("SetMMAStatus", param);
            }
            catch (System.Exception e)
            {
                TraceMessage.Warning(String.Format("Exception in ActiveXWindowExternal::SetMMAStatus: with status: {0}  and exception: {1}", status, e));
            }
        }
        
        public void SetPaymentsIdentitySetupStatus(string status)
        {
            try
            {
                object[] param = new object[] { status };
                // The dispatched name is "SetStatus", not the name of this wrapper.
                qbp.call_PaymentIdentityManagerMethod("SetStatus", param);
            }
            catch (System.Exception e)
            {
                TraceMessage.Warning(String.Format("Exception in SetPaymentsIdentitySetupStatus: with status: {0}  and exception: {1}", status, e));
            }
        }

		public void RefreshPaymentsLinkingPICStatus(string status)
        {
            try
            {
                object[] param = new object[] { status };
                qbp.call_PaymentIdentityManagerMethod("RefreshPaymentsLinkingPICStatus", param);
            }
            catch (System.Exception e)
            {
                TraceMessage.Warning(String.Format("Exception in ActiveXWindowExternal::RefreshPaymentsLinkingPICStatus: with status: {0}  and exception: {1}", status, e));
            }
        }

        public void WriteOAuthEnabledPaymentsActivation(string value)
        {
            try
            {
                object[] param = new object[] { value };
                // The target name adds a "ToDB" suffix to this wrapper's name.
                qbp.call_PaymentIdentityManagerMethod("WriteOAuthEnabledPaymentsActivationToDB", param);
            }
            catch (System.Exception e)
            {
                TraceMessage.Warning(String.Format("Exception in ActiveXWindowExternal::SetPaymentsIdentitySetupStatus: exception: {0}", e));
            }
        }

        public void WriteMMACompletedSetup(string value)
        {
            try
            {
                object[] param = new object[] { value };
                qbp.call_PaymentIdentityManagerMethod("WriteMMACompletedSetupToDB", param);
            }
            catch (System.Exception e)
            {
                TraceMessage.Warning(String.Format("Exception in ActiveXWindowExternal::SetPaymentsIdentitySetupStatus: exception: {0}", e));
            }
        }

        public void ClearPaymentsIdentityForRetrySignIn()
        {
            try
            {
                // This call takes no arguments, so null is passed in place of an argument array.
                qbp.call_PaymentIdentityManagerMethod("ClearPaymentsIdentityForRetrySignIn", null);
            }
            catch (System.Exception e)
            {
                TraceMessage.Warning(String.Format("Exception in ActiveXWindowExternal::ClearPaymentsIdentityForRetrySignIn: exception: {0}", e));
            }
        }

        public void UpdateCoreRealmandAuth(string status)
        {
            try
            {
                object[] param = new object[] { status };
                // The target method is "UpdateCoreRealmWithPaymentsRealm", which does not match
                // this wrapper's name.
                qbp.call_PaymentIdentityManagerMethod("UpdateCoreRealmWithPaymentsRealm", param);
            }
            catch (System.Exception e)
            {
                TraceMessage.Warning(String.Format("Exception in ActiveXWindowExternal::UpdateCoreRealmandAuth: exception: {0}", e));
            }
        }
    }
}
