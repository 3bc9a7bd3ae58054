using QBProActiveView.AlertsEngine;
using QBProActiveView.DashBoard.Model;

namespace QBProActiveView.AlertTemplates
{
    /// <summary>
    /// The online-backup (IDP) alert: which backup error the host's backup state amounts to, and the alert's texts for
    /// that error, taken from its Backup*Header / Backup*Body and OLBU* fields.
    /// </summary>
    public static class IDPAlertConfigReader
    {
        private const string kstrBackupFailed = "BackupFailed";
        private const string kstrBackupRetry = "BackupRetry";
        private const string kstrBackupError = "BackupError";
        private const string kstrBackupTooOld = "BackupTooOld";
        private const string kstrBackupReLogin = "BackupReLogin";
        private const string kstrBackupExpired = "BackupExpired";

        /// <summary>
        /// Empty when online backup is off or its state needs no alert; else the error, named as the prefix of the
        /// alert's Header / Body fields (e.g. "BackupFailed").
        /// </summary>
        public static string GetOnlineBackupError()
        {
            if (!FEATURESBRIDGE.IsIDPEnabled())
            {
                return string.Empty;
            }
            switch ((BackupState)FEATURESBRIDGE.GetBackupState())
            {
                case BackupState.BUS_IDP_Failed:
                case BackupState.BUS_IDP_FailedQBW:
                case BackupState.BUS_IDP_PartialSuccess:
                    return kstrBackupFailed;
                case BackupState.BUS_IDP_Failed_Retrying:
                    return kstrBackupRetry;
                case BackupState.BUS_IDP_RetriesFailed:
                    return kstrBackupError;
                case BackupState.BUS_IDP_BackupOld:
                case BackupState.BUS_IDP_Cancelled_BackupOld:
                    return kstrBackupTooOld;
                case BackupState.BUS_IDP_TokensExpired:
                    return kstrBackupReLogin;
                case BackupState.BUS_IDP_SubExpired_30Days:
                case BackupState.BUS_IDP_SubExpired_TooLong:
                    return kstrBackupExpired;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Gives the online-backup alert the header, body and action of the current backup error: sign in again for
        /// expired tokens, renew an expired subscription, else open the backup.
        /// </summary>
        internal static void AssignOnlineBackupTexts(QBProactiveAlert alert, AlertTemplateItem alertItem)
        {
            switch (GetOnlineBackupError())
            {
                case kstrBackupFailed:
                    Assign(alertItem, alert.BackupFailedHeader, alert.BackupFailedBody, alert.OLBUOpenActionButtonText, alert.OLBUOpenAction);
                    break;
                case kstrBackupRetry:
                    Assign(alertItem, alert.BackupRetryHeader, alert.BackupRetryBody, alert.OLBUOpenActionButtonText, alert.OLBUOpenAction);
                    break;
                case kstrBackupError:
                    Assign(alertItem, alert.BackupErrorHeader, alert.BackupErrorBody, alert.OLBUOpenActionButtonText, alert.OLBUOpenAction);
                    break;
                case kstrBackupTooOld:
                    Assign(alertItem, alert.BackupTooOldHeader, alert.BackupTooOldBody, alert.OLBUOpenActionButtonText, alert.OLBUOpenAction);
                    break;
                case kstrBackupReLogin:
                    Assign(alertItem, alert.BackupReLoginHeader, alert.BackupReLoginBody, alert.OLBULoginActionButtonText, alert.OLBULoginAction);
                    break;
                case kstrBackupExpired:
                    Assign(alertItem, alert.BackupExpiredHeader, alert.BackupExpiredBody, alert.OLBUSetupActionButtonText, alert.OLBUSetupAction);
                    break;
            }
        }

        private static void Assign(AlertTemplateItem alertItem, string header, string body, string buttonText, string action)
        {
            alertItem.ProblemText = header;
            alertItem.SolutionText = body;
            alertItem.ButtonText = buttonText;
            alertItem.Action = action;
        }
    }
}
