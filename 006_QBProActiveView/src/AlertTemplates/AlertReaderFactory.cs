/*
 * Chooses which IAlertReader supplies alert configuration and copies one alert's entry into an
 * AlertTemplateItem for display. The reader is chosen once and cached for later calls: the
 * file-based AlertTemplateReader if it constructs, otherwise AlertDefaultsReader. AssignAlertItem
 * searches that reader's alert list by ID and uses GetAlertType to resolve the type.
 */
using ManagedCommon.Utils;
using ManagedCommon.Utils.Tracing;
using System;

namespace QBProActiveView.AlertTemplates
{ 
    public class AlertReaderFactory
    {
        #region DATA MEMBERS
        //  singleton
        private static IAlertReader _alertReader;

        #endregion

        /// <summary>
        /// Once _alertReader is set, later calls return it without retrying, so after a failed file
        /// read the embedded defaults stay in use.
        /// </summary>
        public static IAlertReader GetAlertReader()
        {
            if (_alertReader == null)
            {
                try
                {
                    _alertReader = AlertTemplateReader.Instance();
                }
                catch(Exception e)
                {
                    TraceMessage.Error(e.Message);
                    // An exception from the file reader is logged by its message only and answered
                    // with the embedded defaults.
                    _alertReader = AlertDefaultsReader.Instance();
                }   
            }

            return _alertReader;
        }

        internal static void AssignAlertItem(string alert, AlertTemplateItem alertItem)
        {
            // Linear search by exact, case-sensitive ID, and only the first matching entry is
            // copied. With no match the item is left as it was. A null alert list throws a
            // NullReferenceException, which the model constructors catch and log.
            foreach (QBProactiveAlert currAlert in GetAlertReader().GetProActiveConfiguration().QBProactiveAlerts)
            {
                if (alert.Equals(currAlert.ID))
                {
                    alertItem.ID = alert;
                    alertItem.Type = GetAlertType(currAlert);
                    alertItem.ProblemText = currAlert.Header;
                    alertItem.SolutionText = currAlert.Body;
                    alertItem.Action = currAlert.Action;
                    alertItem.ButtonText = currAlert.ActionButtonText;
                    alertItem.AdditionalContentLinkText = currAlert.AdditionalContentLinkText;
                    // Only an exact empty string hides the link; a missing element keeps the
                    // schema's default "", so it is hidden too.
                    if ("" == currAlert.AdditionalContentLinkText)
                    {
                        alertItem.AdditionalContentLinkTextVisibility = "Hidden";
                    }
                    else
                    {
                        alertItem.AdditionalContentLinkTextVisibility = "Visible";
                    }
                    alertItem.AdditionalContentLink = currAlert.AdditionalContentLink;
                    alertItem.IgnoreButtonText = currAlert.IgnoreBtnText;
                    // Only an exact empty string hides the button; null compares unequal to "" and
                    // gives Visible.
                    if ("" == currAlert.IgnoreBtnText)
                    {
                        alertItem.IgnoreButtonVisibility = "Hidden";
                    }
                    else
                    {
                        alertItem.IgnoreButtonVisibility = "Visible";
                    }
                    alertItem.RemindLaterButtonText = currAlert.RemindLaterBtnText;
                    if ("" == currAlert.RemindLaterBtnText)
                    {
                        alertItem.RemindLaterButtonVisibility = "Hidden";
                    }
                    else
                    {
                        alertItem.RemindLaterButtonVisibility = "Visible";
                    }
                    // Runs after the common fields are filled, and only for the alert ID held in
                    // AlertIDs.kstrQBIDPAlert.
                    if (alert == AlertIDs.kstrQBIDPAlert)
                    {
                        IDPAlertConfigReader.AssignOnlineBackupTexts(currAlert, alertItem);
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// Only qb_recommended_memory, matched ignoring case, takes its type from the current mode.
        /// With the defaults, multi-user mode gives Critical and single-user mode gives
        /// NonCritical, which DashboardModel turns into urgent or important. Every other alert
        /// returns its Type field.
        /// </summary>
        private static string GetAlertType(QBProactiveAlert currAlert)
        {
            if (string.Equals(currAlert.ID, "qb_recommended_memory", StringComparison.OrdinalIgnoreCase))
            {
                if(AlertsEngine.AlertsGenerator.IsMultiUserMode)
                {
                    return currAlert.MultiUserType;
                }
                else
                {
                    return currAlert.SingleUserType;
                }
            }
            else
            {
                return currAlert.Type;
            }
        }
    }
}
