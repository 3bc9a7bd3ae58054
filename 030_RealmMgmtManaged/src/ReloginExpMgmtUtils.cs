/*
 * Asks the identity helper how long remains before automatic sign-out for the current user under
 * the web connector offering, and returns that as whole days. If the lookup throws, it logs the
 * error and returns 180. The call runs on a thread-pool task and blocks on Result, so the caller
 * waits synchronously.
 */
using System;
using System.Threading.Tasks;
using ManagedCommon.Utils.Tracing;
using SetUp.QIM;
using ROAHelper.Model;
using ROAHelper.Utils;

namespace RealmMgmtManaged
{
    public static class ReLoginExpMgmtUtils
    {
        public static int GetTokenExpiryTime()
        {
            int daysRemaining = 180;
            DRATETIAOptions dratetiaOpts = new DRATETIAOptions(QBIdentityManager.Instance.GetCurrentIAMUser());
            dratetiaOpts.OfferingId = OfferingID.WEBCONNECTOR;
            try
            {
                TraceMessage.Info("ReLoginExpMgmtUtils::get OAuth Token Expiry time");
                // Result wraps a task failure in AggregateException, and the catch logs only that
                // outer message.
                var tokenExpiryTime = Task.Run(() =>
                {
                    return DRATETIAHelper.GetTimeUntilAutomaticSignOut(dratetiaOpts);
                }).Result;
                // Days truncates, so a remaining time of 2 days 23 hours returns 2.
                daysRemaining = tokenExpiryTime.Days;
                TraceMessage.Info("ReLoginExpMgmtUtils::Token expiry time: " + tokenExpiryTime.Days.ToString() + "days " + tokenExpiryTime.Hours.ToString() + "hours " + tokenExpiryTime.Minutes.ToString() + "minutes");
            }
            catch (Exception ex)
            {
                TraceMessage.Error("Exception in GetTokenExpiryTime --" + ex.Message);
            }
            return daysRemaining;
        }

        public enum ReLoginStatus
        {
            OII_RELOGIN_SUCCESSFUL,
            OII_RELOGIN_UNSUCCESSFUL,
            OII_EXCEPTION_RELOGIN_SERVER
        }
    }
}
