using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace QBProActiveView.AlertTemplates
{
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true)]
    [XmlRoot(Namespace = "", IsNullable = false)]
    [GeneratedCode("xsd", "2.0.50727.1432")]
    public class QBProactive
    {
        private string qBProActiveStateField;
        private ushort qBProActiveTriggerIntervalField;
        private QBProactiveQBProActiveCallDriver[] qBProActiveCallDriversField;
        private QBProactiveAlert[] qBProactiveAlertsField;

        public string QBProActiveState
        {
            get { return qBProActiveStateField; }
            set { qBProActiveStateField = value; }
        }

        public ushort QBProActiveTriggerInterval
        {
            get { return qBProActiveTriggerIntervalField; }
            set { qBProActiveTriggerIntervalField = value; }
        }

        [XmlArrayItem("QBProActiveCallDriver", IsNullable = false)]
        public QBProactiveQBProActiveCallDriver[] QBProActiveCallDrivers
        {
            get { return qBProActiveCallDriversField; }
            set { qBProActiveCallDriversField = value; }
        }

        [XmlArrayItem("Alert", IsNullable = false)]
        public QBProactiveAlert[] QBProactiveAlerts
        {
            get { return qBProactiveAlertsField; }
            set { qBProactiveAlertsField = value; }
        }
    }

    [Serializable]
    [DesignerCategory("code")]
    [GeneratedCode("xsd", "2.0.50727.1432")]
    [XmlType(AnonymousType = true)]
    [DebuggerStepThrough]
    public class QBProactiveQBProActiveCallDriver
    {
        private string idField;
        private string callDriverStateField;
        private QBProactiveQBProActiveCallDriverAlerts alertsField;

        public string ID
        {
            get { return idField; }
            set { idField = value; }
        }

        public string CallDriverState
        {
            get { return callDriverStateField; }
            set { callDriverStateField = value; }
        }

        public QBProactiveQBProActiveCallDriverAlerts Alerts
        {
            get { return alertsField; }
            set { alertsField = value; }
        }
    }

    [Serializable]
    [GeneratedCode("xsd", "2.0.50727.1432")]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true)]
    [DebuggerStepThrough]
    public class QBProactiveQBProActiveCallDriverAlerts
    {
        private string[] alertField;
        private string[] textField;

        [XmlElement("Alert")]
        public string[] Alert
        {
            get { return alertField; }
            set { alertField = value; }
        }

        [XmlText]
        public string[] Text
        {
            get { return textField; }
            set { textField = value; }
        }
    }

#if QBPROACTIVE_V1_ALERT // the old alert schema; the build uses QBProactiveAlert.cs of 016_QBProActiveView
    [Serializable]
    [DesignerCategory("code")]
    [GeneratedCode("xsd", "2.0.50727.1432")]
    [DebuggerStepThrough]
    [XmlType(AnonymousType = true)]
    public class QBProactiveAlert
    {
        private string idField;
        private string alertStateField;
        private string problemField;
        private string solutionField;
        private string typeField;
        private string additionalContentLinkTextField;
        private string additionalContentLinkField;
        private string multiUserTypeField;
        private string singleUserTypeField;
        private string msgButtonTextField;
        private string actionField;
        private string minHeightField;
        private string thresholdField;
        private string multiUserThresholdField;
        private string singleUserThresholdField;
        private string ignoreBtnTextField;
        private string remindLaterBtnTextField;
        private string remindMeLaterField;
        private string dialogTitleField;

        public string ID
        {
            get { return idField; }
            set { idField = value; }
        }

        public string AlertState
        {
            get { return alertStateField; }
            set { alertStateField = value; }
        }

        public string Problem
        {
            get { return problemField; }
            set { problemField = value; }
        }

        public string Solution
        {
            get { return solutionField; }
            set { solutionField = value; }
        }

        public string Type
        {
            get { return typeField; }
            set { typeField = value; }
        }

        public string AdditionalContentLinkText
        {
            get { return additionalContentLinkTextField; }
            set { additionalContentLinkTextField = value; }
        }

        public string AdditionalContentLink
        {
            get { return additionalContentLinkField; }
            set { additionalContentLinkField = value; }
        }

        public string MultiUserType
        {
            get { return multiUserTypeField; }
            set { multiUserTypeField = value; }
        }

        public string SingleUserType
        {
            get { return singleUserTypeField; }
            set { singleUserTypeField = value; }
        }

        public string MsgButtonText
        {
            get { return msgButtonTextField; }
            set { msgButtonTextField = value; }
        }

        public string Action
        {
            get { return actionField; }
            set { actionField = value; }
        }

        public string MinHeight
        {
            get { return minHeightField; }
            set { minHeightField = value; }
        }

        public string Threshold
        {
            get { return thresholdField; }
            set { thresholdField = value; }
        }

        public string MultiUserThreshold
        {
            get { return multiUserThresholdField; }
            set { multiUserThresholdField = value; }
        }

        public string SingleUserThreshold
        {
            get { return singleUserThresholdField; }
            set { singleUserThresholdField = value; }
        }

        public string IgnoreBtnText
        {
            get { return ignoreBtnTextField; }
            set { ignoreBtnTextField = value; }
        }

        public string RemindLaterBtnText
        {
            get { return remindLaterBtnTextField; }
            set { remindLaterBtnTextField = value; }
        }

        public string RemindMeLater
        {
            get { return remindMeLaterField; }
            set { remindMeLaterField = value; }
        }

        public string DialogTitle
        {
            get { return dialogTitleField; }
            set { dialogTitleField = value; }
        }
    }
#endif
}
