/*
 * Holds a built-in alert configuration and serves it through IAlertReader as a single, lazily
 * created instance. The embedded XML string is deserialized into a QBProactive object when the
 * instance is constructed, and again on every RefreshConfiguration call. The result is kept in a
 * static field, so the instance method, the static property and any outside setter all share one
 * configuration. AlertReaderFactory falls back to this reader when AlertTemplateReader.Instance
 * throws, and from then on alert items are filled from this text.
 */
using ManagedCommon.Utils;
using ManagedCommon.Utils.Tracing;
using System;
using QBProActiveView.AlertsEngine;

namespace QBProActiveView.AlertTemplates
{
    /*
     * This serves as fall back mechanism in case we fail to read the proactive alert template stub XML file.
     *
     * The default configuration is hard coded inside this code. Hence please make sure every time
     * any change is made to AlertsConfiguration.xml file make an equivalent change to "proActiveConfiguration" string.
     */
    class AlertDefaultsReader : IAlertReader
    {
        /// <summary>
        /// Created once by Instance under the lock, and null until the first Instance call.
        /// </summary>
        private static AlertDefaultsReader _alertDefaultReader;

        #region DATA MEMBERS

        /// <summary>
        /// Static, so it is shared by the QbProActiveConfiguration property and
        /// GetProActiveConfiguration; whichever writes last decides what every caller reads.
        /// </summary>
        private static QBProactive qbProActiveConfiguration;

        public static QBProactive QbProActiveConfiguration
        {
            get { return AlertDefaultsReader.qbProActiveConfiguration; }
            // A value set here replaces the deserialized defaults for all readers until the next
            // RefreshConfiguration overwrites it.
            set { AlertDefaultsReader.qbProActiveConfiguration = value; }
        }

        public QBProactive GetProActiveConfiguration()
        {
            return QbProActiveConfiguration;
        }

        /// <summary>
        /// The text has two call drivers and three alert entries. One driver is on and lists three
        /// alert IDs; the other is off and lists none. The three entries carry the IDs the first
        /// driver lists. The trigger interval of 720 minutes is 12 hours. One entry has
        /// MultiUserType/SingleUserType and two thresholds instead of Type and Threshold, and
        /// GetAlertType in AlertReaderFactory reads those fields. Empty AdditionalContentLinkText
        /// or RemindLaterBtnText elements make AssignAlertItem mark the matching link or button
        /// Hidden.
        /// </summary>
        private static readonly string proActiveConfiguration = @"<?xml version=""1.0""?>
<QBProactive><QBProActiveState>on</QBProActiveState>
<!-- Trigger Interval is in Minutes -->
<QBProActiveTriggerInterval>720</QBProActiveTriggerInterval>
<!-- Call Driver Details -->
  <QBProActiveCallDrivers>
    <QBProActiveCallDriver>
      <ID>performance</ID>
      <CallDriverState>on</CallDriverState>      
      <Alerts>
        <Alert>qb_memory_usage</Alert>
        <Alert>qb_recommended_memory</Alert>
		<Alert>low_install_disk_space</Alert>
	 </Alerts>
    </QBProActiveCallDriver>
    <QBProActiveCallDriver>
      <ID>hosting</ID>
      <CallDriverState>off</CallDriverState>
      <Alerts>
      </Alerts>
    </QBProActiveCallDriver>
  </QBProActiveCallDrivers>
  <!-- Alerts Description -->
  <QBProactiveAlerts>
	<Alert>
      <ID>qb_memory_usage</ID>
      <AlertState>on</AlertState>
      <Header>Want FenriVex to work faster? Try restarting.</Header>
      <Body>FenriVex is running slowly and needs to be restarted. Click 'Restart FenriVex' to restart now.</Body>
      <Type>Critical</Type>
      <ActionButtonText>Restart FenriVex</ActionButtonText>
      <Action>qbw:qb_memory_usage</Action>
	  <AdditionalContentLinkText>Learn more</AdditionalContentLinkText>
	  <AdditionalContentLink>http://kb.example/Articles/INF22947</AdditionalContentLink>
	  <!-- The threshold is in MB. If usage is more than the below threshold, the alert will be triggered -->
      <Threshold>900000</Threshold>
	  <IgnoreBtnText>Ignore</IgnoreBtnText>
	  <RemindLaterBtnText>Remind me later</RemindLaterBtnText>
	  <DialogMinHeight>185</DialogMinHeight>
	  <RemindMeLaterInterval>12</RemindMeLaterInterval>
	  <DialogTitle>Please Restart FenriVex</DialogTitle>
    </Alert>
	<Alert>
      <ID>qb_recommended_memory</ID>
      <AlertState>on</AlertState>
      <Header>Want FenriVex to work faster? Install more memory.</Header>
      <Body>FenriVex doesn't have enough memory to work effectively. Click 'Learn More' to find out what you can do.</Body>
	  <AdditionalContentLinkText></AdditionalContentLinkText>
	  <AdditionalContentLink></AdditionalContentLink>
      <MultiUserType>Critical</MultiUserType>
	  <SingleUserType>NonCritical</SingleUserType>
      <ActionButtonText>Learn More</ActionButtonText>
      <Action>http://kb.example/Articles/HOW20420</Action>
	  <DialogMinHeight>165</DialogMinHeight>
	  <!-- The threshold is in MB. If installed memory is less than the below threshold, the alert will be triggered -->
      <MultiUserThreshold>2000</MultiUserThreshold>
	  <SingleUserThreshold>1000</SingleUserThreshold>
	  <IgnoreBtnText>Cancel</IgnoreBtnText>
	  <RemindLaterBtnText></RemindLaterBtnText>
	  <RemindMeLaterInterval>12</RemindMeLaterInterval>
	  <DialogTitle>Maintenance Alert</DialogTitle>
    </Alert>
	<Alert>
      <ID>low_install_disk_space</ID>
      <AlertState>on</AlertState>
      <Header>Want FenriVex to work faster? Free some hard drive space.</Header>
      <Body>FenriVex is running slowly because your hard drive doesn't have enough free space. Click 'Learn More' to find out what you can do.</Body>
      <Type>Critical</Type>
      <ActionButtonText>Learn More</ActionButtonText>
	  <AdditionalContentLinkText></AdditionalContentLinkText>
	  <AdditionalContentLink></AdditionalContentLink>
      <Action>http://kb.example/Articles/HOW20421</Action>
	  <!-- The threshold is in % percentage. If the available system drive space is less than the below threshold, the alert will be triggered -->
      <Threshold>15</Threshold>
	  <IgnoreBtnText>Ignore</IgnoreBtnText>
	  <RemindLaterBtnText>Remind me later</RemindLaterBtnText>
	  <DialogMinHeight>165</DialogMinHeight>
	  <RemindMeLaterInterval>12</RemindMeLaterInterval>
	  <DialogTitle>Maintenance Alert</DialogTitle>
    </Alert>
  </QBProactiveAlerts>
</QBProactive>";
        
        #endregion

        /// <summary>
        /// Private, so instances come only from Instance. The configuration is loaded here, so it
        /// is ready before the instance is returned.
        /// </summary>
        private AlertDefaultsReader()
        {
            RefreshConfiguration();
        }

        /// <summary>
        /// Parses the constant string on each call, so a repeated call rebuilds an equal object and
        /// undoes any value assigned through the QbProActiveConfiguration setter.
        /// </summary>
        public void RefreshConfiguration()
        {
            //Deserialize the ProActive config info.
            qbProActiveConfiguration = XmlParser.GetXmlDeserializedObject<QBProactive>(proActiveConfiguration);
        }
        
        /// <summary>
        /// Lock object for the double-checked creation in Instance.
        /// </summary>
        static object _syncObject = new object();

        // singleton
        public static AlertDefaultsReader Instance()
        {
            // The outer check skips the lock once the instance exists. The inner check, inside the
            // lock, stops two threads that both saw null from each building an instance.
            if (_alertDefaultReader == null)
            {
                lock (_syncObject)
                {
                    if (_alertDefaultReader == null)
                    {
                        _alertDefaultReader = new AlertDefaultsReader();
                    }
                }
            }
            return _alertDefaultReader;
        }
    }
}
