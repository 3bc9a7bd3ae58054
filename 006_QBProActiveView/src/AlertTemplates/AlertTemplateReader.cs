/*
 * Loads the alert configuration from a file whose path comes from the native FeaturesBridge
 * library, and serves it as a lazily created single instance. The file holds Base64 text that
 * decodes to the configuration XML. Any failure, from a missing path or file to bad Base64 or bad
 * XML, is logged and thrown, and AlertReaderFactory then switches to AlertDefaultsReader.
 */
using ManagedCommon.Utils.FileElementParser;

using ManagedCommon.Utils;
using System.IO;
using ManagedCommon.Utils.Tracing;
using System;
using System.Xml;
using QBProActiveView.AlertsEngine;

namespace QBProActiveView.AlertTemplates
{
    public class AlertTemplateReader : IAlertReader
    {
        #region DATA MEMBERS
        //for singleton
        private static AlertTemplateReader _alertTemplateReader;
        private static string _alertConfigurationPath;
        private XmlDocument _alertConfigXmlDoc = new XmlDocument();

        /// <summary>
        /// Static and shared with the QbProActiveConfiguration property. It is written only when
        /// deserialization succeeds, so a failing refresh leaves any earlier configuration in
        /// place.
        /// </summary>
        private static QBProactive qbProActiveConfiguration;

        public static QBProactive QbProActiveConfiguration
        {
            get { return AlertTemplateReader.qbProActiveConfiguration; }
            set { AlertTemplateReader.qbProActiveConfiguration = value; }
        }

        public QBProactive GetProActiveConfiguration()
        {
            return QbProActiveConfiguration;
        }

        private static object _syncObject = new object();
        #endregion

        private AlertTemplateReader()
        {
            RefreshConfiguration();
        }

        // singleton
        public static AlertTemplateReader Instance()
        {
            if (_alertTemplateReader == null)
            {
                lock (_syncObject)
                {
                    // A constructor failure is rethrown and leaves _alertTemplateReader null, so a
                    // later Instance call tries the file again.
                    if (_alertTemplateReader == null)
                    {
                        try
                        {
                            _alertTemplateReader = new AlertTemplateReader();
                        }
                        catch (Exception e)
                        {
                            // log exception and throw it to Alert Reader Factory in which we handle this by using default configuration
                            throw e;
                        }
                    }
                }
            }
            return _alertTemplateReader;
        }

        public void RefreshConfiguration()
        {
            // The path is fetched again on every refresh, so a changed path takes effect on the
            // next call.
            _alertConfigurationPath = FEATURESBRIDGE.GetAlertConfigPath();
            if (string.IsNullOrEmpty(_alertConfigurationPath))
            {
                string error = "Maintenance alert configuration file path is NULL or empty.";
                TraceMessage.Error(error);
                throw new Exception(error);
            }

            if (!File.Exists(_alertConfigurationPath))
            {
                string error = "Maintenance alert configuration file doesn't exist.";
                TraceMessage.Error(error);
                throw new Exception(error);
            }

            try
            {
                // Decodes the Base64 text and turns the bytes into a string with Encoding.Default,
                // so the XML must be stored in that encoding.
                byte[] bytedata = Convert.FromBase64String(File.ReadAllText(_alertConfigurationPath));
                QbProActiveConfiguration = XmlParser.GetXmlDeserializedObject<QBProactive>(System.Text.Encoding.Default.GetString(bytedata));
            }
            catch (Exception e)
            {
                TraceMessage.Error("RefreshConfiguration Error: " + e.StackTrace);
                throw e;
            }
        }
    }
}
