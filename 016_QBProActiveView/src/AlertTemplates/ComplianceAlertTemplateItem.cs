using System.Collections.Generic;
using QBProActiveView.Alerts.Model;

namespace QBProActiveView.AlertTemplates
{
    /// <summary>
    /// A protocol-compliance alert: the alert's template texts with the error categories that raised it.
    /// </summary>
    public class ComplianceAlertTemplateItem : AlertTemplateItem
    {
        public List<ProtocolEnforcementErrorCategory> ErrorsList { get; set; }
    }
}
