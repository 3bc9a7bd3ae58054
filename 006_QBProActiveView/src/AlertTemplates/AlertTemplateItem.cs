 /*
  * Flat, display-ready copy of one alert. AlertReaderFactory.AssignAlertItem fills it, and
  * AlertsModel and DashboardModel keep it in their collections.
  */
 using System;

namespace QBProActiveView.AlertTemplates
{
    public class AlertTemplateItem
    {
        #region PUBLIC PROPERTIES

        public string ID { get; set; }
        public string State { get; set; }
        public string Type { get; set; }
        public string ProblemText { get; set; }
        public string ButtonText { get; set; }
        public string SolutionText { get; set; }
        public string Action { get; set; }
        public string AdditionalContentLinkText { get; set; }
        /// <summary>
        /// Holds "Visible" or "Hidden", chosen by whether the matching text is an empty string. The
        /// ignore and remind-later visibility properties follow the same rule.
        /// </summary>
        public string AdditionalContentLinkTextVisibility { get; set; }
        public string AdditionalContentLink { get; set; }
        public string IgnoreButtonText { get; set; }
        public string IgnoreButtonVisibility { get; set; }
        public string RemindLaterButtonText { get; set; }
        public string RemindLaterButtonVisibility { get; set; }
        public string DialogTitle { get; set; }

        #endregion       
    }
}
