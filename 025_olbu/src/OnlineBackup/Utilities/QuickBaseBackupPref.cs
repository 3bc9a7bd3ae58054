/*
 * Saves and restores a device's backup preferences in a remote settings store, using either REST
 * PUT/GET requests or QuickBase record lookups, with IsRestAPIEnabled deciding the transport again
 * at each step. Saving builds two FileSetPrefQuickBase objects from the caller's arrays and the
 * shared OLBUPersistedSettings singleton, serializes each to UTF-8 XML, and writes them under two
 * keys, updating a matching record or adding one. Reading tries the second key first and falls
 * back to the first, deserializes the XML, and maps paths back with OLBUSetList.ToLocalFolder only
 * when the second key was found. It then copies the times and flags into OLBUPersistedSettings and
 * writes them to disk. Both directions return early when no DBid is set, and log failures instead
 * of throwing them.
 */
namespace OnlineBackup.Utilities
{
    using System;
    using System.Text;
    using Intuit.Platform.Client.Core;
    using Biz_Logic;
    using OAuthHelper;
    using System.Net;

    /// <summary>
    /// Keeps the backup preferences in two records. "FileSetPref" holds the paths exactly as given,
    /// and "FileSetPref2" holds the same data with the FenriVex and custom paths passed through
    /// OLBUSetList.ToSpecialFolder so they can be mapped back on another machine. Reads prefer the
    /// second record.
    /// </summary>
    public class QuickBaseBackupPref
    {
        /// <summary>
        /// Saves the set of seletect file and folders to QuickBase
        /// </summary>
        /// <param name="selectedFileSet">the set of selected files and folders</param>
        public static void SaveFileSetPrefToQuickBase(string[] selectedFileSet, string[] qbFileSetList, string[] customFileSetList)
        {
            // Every exception raised while saving, including network and serialization failures,
            // is logged and swallowed, so callers get no sign that a write did not happen.
            try
            {
                OLBUPersistedSettings oLBUPersistedSettings = OLBUPersistedSettings.GetInstance();

                // Looks like there is no DBid yet.  Probably not activated.  Just return.
                if (string.IsNullOrEmpty(oLBUPersistedSettings.DBid))
                {
                    return;
                }

                // The schema is assigned only in the non-REST branch of the first write, and the
                // second write's lookup reuses that value.
                string IPP_APP_SCHEMA = string.Empty;

                // The first object receives the paths unchanged and the second receives converted
                // copies of the two path lists; the selection array and the scalar fields are the
                // same for both.
                FileSetPrefQuickBase preferences = new FileSetPrefQuickBase();
                FileSetPrefQuickBase preferences2 = new FileSetPrefQuickBase();

                // A null or empty selection leaves SelectedFileSet at the FileSetPrefQuickBase
                // default in both objects, and the same holds for the two lists below.
                if (selectedFileSet != null && selectedFileSet.Length > 0)
                {
                    preferences.SelectedFileSet = selectedFileSet;
                    preferences2.SelectedFileSet = selectedFileSet;
                }
                
                if (qbFileSetList != null && qbFileSetList.Length > 0)
                {
                    preferences.QBFileSetList = qbFileSetList;
                    
                    // A new array is filled so that the caller's array stays untouched for the
                    // first record; for example, three input paths give a three-element array
                    // converted entry by entry in the same order.
                    string[] qbFileSetStandardizedList = new string[qbFileSetList.Length];
                    for (int i = 0; i < qbFileSetList.Length; i++)
                    {
                        qbFileSetStandardizedList[i] = OLBUSetList.ToSpecialFolder(qbFileSetList[i]);
                    }

                    preferences2.QBFileSetList = qbFileSetStandardizedList;
                }

                // The setting is stored as an int, and only the exact value 1 maps to true; 0, 2
                // or any other value is stored as false.
                if (oLBUPersistedSettings.IncludeAttachDocs == 1)
                {
                    preferences.QBAttachedDoc = true;
                    preferences2.QBAttachedDoc = true;
                }
                else
                {
                    preferences.QBAttachedDoc = false;
                    preferences2.QBAttachedDoc = false;
                }

                if (customFileSetList != null && customFileSetList.Length > 0)
                {
                    preferences.CustomFileSetList = customFileSetList;

                    string[] customFileSetListStandardizedList = new string[customFileSetList.Length];
                    for (int i = 0; i < customFileSetList.Length; i++)
                    {
                        customFileSetListStandardizedList[i] = OLBUSetList.ToSpecialFolder(customFileSetList[i]);
                    }

                    preferences2.CustomFileSetList = customFileSetListStandardizedList;
                }

                // Each time is turned into its stored string form with PrepareDateTimeForStorage,
                // and GetFileSetPrefFromQuickBase turns it back with
                // OLBUPersistedSettings.ParseDateTime.
                preferences.ScheduleBackupTime = OLBUPersistedSettings.PrepareDateTimeForStorage(oLBUPersistedSettings.NextBackupTime);
                preferences2.ScheduleBackupTime = OLBUPersistedSettings.PrepareDateTimeForStorage(oLBUPersistedSettings.NextBackupTime);

                preferences.LastSuccessfulBackupTime = OLBUPersistedSettings.PrepareDateTimeForStorage(oLBUPersistedSettings.LastSuccessfulBackupTime);
                preferences2.LastSuccessfulBackupTime = OLBUPersistedSettings.PrepareDateTimeForStorage(oLBUPersistedSettings.LastSuccessfulBackupTime);

                if (oLBUPersistedSettings.SurveyOptOut == true)
                {
                    preferences.NPSOptOut = true;
                    preferences2.NPSOptOut = true;
                }
                else
                {
                    preferences.NPSOptOut = false;
                    preferences2.NPSOptOut = false;
                }

                preferences.ActivationDate = OLBUPersistedSettings.PrepareDateTimeForStorage(oLBUPersistedSettings.ActivationDate);
                preferences2.ActivationDate = OLBUPersistedSettings.PrepareDateTimeForStorage(oLBUPersistedSettings.ActivationDate);

                preferences.LastSurveyTime = OLBUPersistedSettings.PrepareDateTimeForStorage(oLBUPersistedSettings.LastSurveyTime);
                preferences2.LastSurveyTime = OLBUPersistedSettings.PrepareDateTimeForStorage(oLBUPersistedSettings.LastSurveyTime);

                // LastAttemptedRestoreDate is stored under the LastRestoreTime field, and the read
                // path maps it back to the same setting.
                preferences.LastRestoreTime = OLBUPersistedSettings.PrepareDateTimeForStorage(oLBUPersistedSettings.LastAttemptedRestoreDate);
                preferences2.LastRestoreTime = OLBUPersistedSettings.PrepareDateTimeForStorage(oLBUPersistedSettings.LastAttemptedRestoreDate);

                // The first record is written before the second, so an exception during the first
                // write skips the second write entirely through the outer catch.
                string fileSetPrefXml = SerializeObject<FileSetPrefQuickBase>(Encoding.UTF8, preferences);

                // IsRestAPIEnabled is evaluated separately for each record, so each call re-reads
                // the local property or the server expression.
                if (IsRestAPIEnabled())
                {
                    string data = string.Empty;
                    // The status code and response body are discarded, so an unsuccessful PUT is
                    // not noticed here.
                    CSUtils.SubmitRESTRequest("PUT", FILESETPREF_KEY_NAME, fileSetPrefXml, out data);
                }
                else
                {
                    var settingsTrackingRecordSet = default(RecordSet);
                    var settingsTrackingContext = default(PlatformSessionContext);
                    // The schema version depends on the OAuth environment: RTB and QA each use
                    // their own constant, and every other environment uses the default one.
                    IPP_APP_SCHEMA = OLBUDebugProperties.OAuthEnvironment == OAuthHelper.OAuthEnvironment.RTB ? IPP_APP_SCHEMA_FOR_SETTINGS_RTB :
                                            OLBUDebugProperties.OAuthEnvironment == OAuthHelper.OAuthEnvironment.QA ? IPP_APP_SCHEMA_FOR_SETTINGS_QA :
                                            IPP_APP_SCHEMA_FOR_SETTINGS;
                    // Looks up the settings records whose key field holds the key name and returns
                    // the session context used later for the update or add.
                    settingsTrackingRecordSet = QuickBaseUtils.GetQuickBaseRecordSet(SETTINGS_TABLE_ALIAS,
                        keyFieldId, FILESETPREF_KEY_NAME, recordIdFieldId, valueFieldId, out settingsTrackingContext, IPP_APP_SCHEMA);

                    // Only a lookup that returns exactly one record leads to an update; zero or
                    // several matches fall through to the add branch.
                    if (settingsTrackingRecordSet != null && settingsTrackingRecordSet.Count == 1)
                    {
                        Record deviceFileSet = settingsTrackingRecordSet[0];
                        QuickBaseFileSetPref_UpdateRecord(settingsTrackingContext, deviceFileSet, valueFieldId, fileSetPrefXml);
                    }
                    else if (settingsTrackingContext != null && oLBUPersistedSettings.DBid != null)
                    {
                        // Adding needs the session context returned by the lookup; when the lookup
                        // gives no context, nothing is written for this key.
                        QuickBaseFileSetPref_AddRecord(settingsTrackingContext, keyFieldId, FILESETPREF_KEY_NAME, valueFieldId, fileSetPrefXml);
                    }
                }
   
                // The second record holds the converted paths and is the one the read path
                // prefers.
                string fileSetPref2FormatXml = SerializeObject<FileSetPrefQuickBase>(Encoding.UTF8, preferences2);

                if (IsRestAPIEnabled())
                {
                    string data2 = string.Empty;
                    CSUtils.SubmitRESTRequest("PUT", FILESETPREF_2_KEY_NAME, fileSetPref2FormatXml, out data2);
                }
                else
                {
                    // Same lookup and update-or-add sequence as for the first key, this time for
                    // the second key.
                    var settingsTrackingRecordSet = default(RecordSet);
                    var settingsTrackingContext = default(PlatformSessionContext);
                    settingsTrackingRecordSet = QuickBaseUtils.GetQuickBaseRecordSet(SETTINGS_TABLE_ALIAS,
                        keyFieldId, FILESETPREF_2_KEY_NAME, recordIdFieldId, valueFieldId, out settingsTrackingContext, IPP_APP_SCHEMA);

                    if (settingsTrackingRecordSet != null && settingsTrackingRecordSet.Count == 1)
                    {
                        Record deviceFileSet = settingsTrackingRecordSet[0];
                        QuickBaseFileSetPref_UpdateRecord(settingsTrackingContext, deviceFileSet, valueFieldId, fileSetPref2FormatXml);
                    }
                    else if (settingsTrackingContext != null && oLBUPersistedSettings.DBid != null)
                    {
                        QuickBaseFileSetPref_AddRecord(settingsTrackingContext, keyFieldId, FILESETPREF_2_KEY_NAME, valueFieldId, fileSetPref2FormatXml);
                    }
                }

            }
            catch (Exception ex)
            {
                // Logging is the only outcome of a failed save; the method still returns normally.
                Logger.WriteToLog("Could not save FileSetPrefs to QuickBase", ex);
            }
        }

        /// <summary>
        /// The alias is used two ways: lookups receive it as given, while updates and adds prefix
        /// it with the DBid to form their URI.
        /// </summary>
        private const string SETTINGS_TABLE_ALIAS = "/(_dbid_Settings)";

        /// <summary>
        /// Builds the target for updates and adds by appending the alias to the DBid, so a DBid
        /// "abc" gives "abc/(_dbid_Settings)". The result is empty when the settings instance or
        /// its DBid is null.
        /// </summary>
        private static string QuickBaseFileSetPref_GetSettingsTableAlias()
        {
            string settingsTableAlias = string.Empty;
            OLBUPersistedSettings oLBUPersistedSettings = OLBUPersistedSettings.GetInstance();
            if (oLBUPersistedSettings != null && oLBUPersistedSettings.DBid != null)
            {
                settingsTableAlias = oLBUPersistedSettings.DBid + SETTINGS_TABLE_ALIAS;
            }
            return settingsTableAlias;
        }

        /// <summary>
        /// When the alias string is empty, returns false without calling QuickBaseUtils;
        /// SaveFileSetPrefToQuickBase ignores the result.
        /// </summary>
        private static bool QuickBaseFileSetPref_UpdateRecord(PlatformSessionContext context, Record rec, string valueFieldId, string keyFieldValue)
        {
            bool bUpdated = false;
            string uriString = QuickBaseFileSetPref_GetSettingsTableAlias();
            if (!string.IsNullOrEmpty(uriString))
            {
                bUpdated = QuickBaseUtils.UpdateQuickBaseRecord(context, uriString, rec, valueFieldId, keyFieldValue);
            }
            return bUpdated;
        }

        /// <summary>
        /// Like the update helper, returns false without a remote call when the alias string is
        /// empty, and its result is also ignored by the caller.
        /// </summary>
        private static bool QuickBaseFileSetPref_AddRecord(PlatformSessionContext context, string keyFieldId, string keyFieldName, string valueFieldId, string keyFieldValue)
        {
            bool bAdded = false;
            string uriString = QuickBaseFileSetPref_GetSettingsTableAlias();
            if (!string.IsNullOrEmpty(uriString))
            {
                bAdded = QuickBaseUtils.AddQuickBaseRecord(context, uriString, keyFieldId, keyFieldName, valueFieldId, keyFieldValue);
            }
            return bAdded;
        }

        /// <summary>
        /// These two key names identify the records, both as the key field value in QuickBase and
        /// as the resource name in REST requests.
        /// </summary>
        private const string FILESETPREF_KEY_NAME = "FileSetPref";
        private const string FILESETPREF_2_KEY_NAME = "FileSetPref2";
        /// <summary>
        /// These field ids are passed as the key, value and record-id columns of the settings table
        /// in every lookup, update and add.
        /// </summary>
        private const string keyFieldId = "6";
        private const string valueFieldId = "7";
        private const string recordIdFieldId = "3";
        private const string IPP_APP_SCHEMA_FOR_SETTINGS = "1.38";
        private const string IPP_APP_SCHEMA_FOR_SETTINGS_RTB = "1.33";
        private const string IPP_APP_SCHEMA_FOR_SETTINGS_QA = "1.33";
        /// <summary>
        /// Name of the server-side expression that is read when no local IsRestAPIEnabled property
        /// is set.
        /// </summary>
        public const string REST_API_ENABLED = "REST_API_ENABLED";
        /// <summary>
        /// The one-day span is passed by ref to GetExpressionFromServer, so the callee can change
        /// this shared static value for all later calls.
        /// </summary>
        private static TimeSpan? REST_API_ENABLED_CACHED_TIME_SPAN = new TimeSpan(1, 0, 0, 0);

        /// <summary>
        /// Reads the local IsRestAPIEnabled property and asks the server only when it is null or
        /// empty, then evaluates the text with ExpressionEvaluator. A missing expression, a
        /// non-boolean result or a FormatException all give false; other exception types are not
        /// caught here.
        /// </summary>
        public static bool IsRestAPIEnabled()
        {
            bool restAPIEnabled = false;
            string restpathStr = string.Empty;

            restpathStr = OLBUDebugProperties.GetOLBUProperty("IsRestAPIEnabled");

            if (string.IsNullOrEmpty(restpathStr))
            {
                // A local property takes precedence, so setting it locally to an expression that
                // evaluates to false overrides whatever the server returns.
                restpathStr = CSUtils.GetExpressionFromServer(REST_API_ENABLED, ref REST_API_ENABLED_CACHED_TIME_SPAN);
            }

            if (!string.IsNullOrEmpty(restpathStr))
            {
                try
                {
                    // The "as bool?" cast turns a null or non-boolean result, such as a string,
                    // into null, which the ?? operator then turns into false.
                    restAPIEnabled = (ExpressionEvaluator.GetInstance().EvaluateExpression(restpathStr) as bool?) ?? false;
                }
                catch (FormatException fe)
                {
                    Logger.WriteToLog(string.Format("Incorrect bool formatting for  property: {0}, '{1}'", REST_API_ENABLED, restpathStr), fe);
                }
            }

            return restAPIEnabled;
        }

        /// <summary>
        /// Retrieves the FileSetPref record from QuickBase
        /// </summary>
        public static void GetFileSetPrefFromQuickBase(out string[] selectedFileSet,
            out string[] qbFileSetList, out string[] customFileSetList)
        {
            // All three outputs start as null, so each early return before deserialization leaves
            // them null.
            selectedFileSet = null;
            qbFileSetList = null;
            customFileSetList = null;
            bool isPresent = false;
            bool isPresent2 = false;

            string response = string.Empty;

            try
            {
                // The schema is computed before the lookups because both key lookups below use it.
                string IPP_APP_SCHEMA = OLBUDebugProperties.OAuthEnvironment == OAuthHelper.OAuthEnvironment.RTB ? IPP_APP_SCHEMA_FOR_SETTINGS_RTB :
                                        OLBUDebugProperties.OAuthEnvironment == OAuthHelper.OAuthEnvironment.QA ? IPP_APP_SCHEMA_FOR_SETTINGS_QA :
                                        IPP_APP_SCHEMA_FOR_SETTINGS;
                RecordSet fileSetPrefRecordSet = null;
                OLBUPersistedSettings oLBUPersistedSettings = OLBUPersistedSettings.GetInstance();
                var fileSetPrefContext = default(PlatformSessionContext);

                if (string.IsNullOrEmpty(oLBUPersistedSettings.DBid))
                {
                    return;
                }

                // This inner try covers only the read of the second key; a failure there is logged
                // and the code falls back to the first key.
                try
                {
                    if (IsRestAPIEnabled())
                    {
                        response = string.Empty;
                        var code = CSUtils.SubmitRESTRequest("GET", FILESETPREF_2_KEY_NAME, string.Empty, out response);
                        // A REST read counts as present only with status 200 and a non-empty body;
                        // any other status is treated as a missing record.
                        if (code == HttpStatusCode.OK && !string.IsNullOrEmpty(response))
                        {
                            isPresent2 = true;
                        }
                    }
                    else
                    {
                        fileSetPrefRecordSet = QuickBaseUtils.GetQuickBaseRecordSet(SETTINGS_TABLE_ALIAS,
                            keyFieldId, FILESETPREF_2_KEY_NAME, recordIdFieldId, valueFieldId, out fileSetPrefContext, IPP_APP_SCHEMA);

                        if (fileSetPrefRecordSet != null && fileSetPrefRecordSet.Count == 1)
                        {
                            isPresent2 = true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.WriteToLog("Could not read FileSetPrefs 2 from QuickBase", ex);
                }

                // The fallback read of the first key is outside the inner try, so its exceptions
                // go to the outer catch and nothing is applied.
                if (!isPresent2)
                {
                    if (IsRestAPIEnabled())
                    {
                        response = string.Empty;
                        var code = CSUtils.SubmitRESTRequest("GET", FILESETPREF_KEY_NAME, string.Empty, out response);
                        if (code == HttpStatusCode.OK && !string.IsNullOrEmpty(response))
                        {
                            isPresent = true;
                        }
                    }
                    else
                    {
                        // The record set is cleared so that a result from the second-key lookup
                        // cannot stand in for the first key.
                        fileSetPrefRecordSet = null;
                        fileSetPrefRecordSet = QuickBaseUtils.GetQuickBaseRecordSet(SETTINGS_TABLE_ALIAS,
                            keyFieldId, FILESETPREF_KEY_NAME, recordIdFieldId, valueFieldId, out fileSetPrefContext, IPP_APP_SCHEMA);

                        if (fileSetPrefRecordSet != null && fileSetPrefRecordSet.Count == 1)
                        {
                            isPresent = true;
                        }
                    }
                }

                if (isPresent || isPresent2)
                {
                    // In QuickBase mode the XML is taken from the value field of the record set
                    // fetched last; in REST mode the response already holds it.
                    if (!IsRestAPIEnabled())
                    {
                        Record fileSetPrefRecord = fileSetPrefRecordSet[0];
                        response = fileSetPrefRecord.GetFieldValueById(valueFieldId);
                    }

                    if (response != null && response.Length > 0)
                    {
                        // DeserializeObject returns the default value of the type, null for a
                        // class, when the bytes are empty or parsing fails.
                        FileSetPrefQuickBase savedfileSetPref =
                            DeserializeObject<FileSetPrefQuickBase>(Encoding.UTF8, response);

                        selectedFileSet = savedfileSetPref.SelectedFileSet;

                        // Only the second record's paths were converted with ToSpecialFolder when
                        // they were saved, so only they are mapped back with ToLocalFolder; the
                        // first record's paths are used as stored.
                        if (isPresent2)
                        {
                            if (savedfileSetPref.QBFileSetList != null && savedfileSetPref.QBFileSetList.Length > 0)
                            {
                                qbFileSetList = new string[savedfileSetPref.QBFileSetList.Length];
                                for (int i = 0; i < savedfileSetPref.QBFileSetList.Length; i++)
                                {
                                    qbFileSetList[i] = OLBUSetList.ToLocalFolder(savedfileSetPref.QBFileSetList[i]);
                                }
                            }

                            if (savedfileSetPref.CustomFileSetList != null && savedfileSetPref.CustomFileSetList.Length > 0)
                            {
                                customFileSetList = new string[savedfileSetPref.CustomFileSetList.Length];
                                for (int i = 0; i < savedfileSetPref.CustomFileSetList.Length; i++)
                                {
                                    customFileSetList[i] = OLBUSetList.ToLocalFolder(savedfileSetPref.CustomFileSetList[i]);
                                }
                            }
                        }
                        else
                        {
                            qbFileSetList = savedfileSetPref.QBFileSetList;

                            customFileSetList = savedfileSetPref.CustomFileSetList;
                        }

                        if (!string.IsNullOrEmpty(savedfileSetPref.LastSuccessfulBackupTime))
                        {
                            // Remote time fields overwrite local ones only when they are
                            // non-empty; an empty field leaves the local setting as it is.
                            oLBUPersistedSettings.LastSuccessfulBackupTime = OLBUPersistedSettings.ParseDateTime(
                                savedfileSetPref.LastSuccessfulBackupTime, "savedFileSetPref.LastSuccessfulBackupTime");

                            if (oLBUPersistedSettings.LastBackupTime == DateTime.MinValue &&
                                oLBUPersistedSettings.LastSuccessfulBackupTime != DateTime.MinValue)
                            {
                                // LastBackupTime is seeded only while it is still
                                // DateTime.MinValue, at one second after the last success; a
                                // success at 10:00:00 gives 10:00:01.
                                oLBUPersistedSettings.LastBackupTime =
                                    oLBUPersistedSettings.LastSuccessfulBackupTime.Add(new TimeSpan(0, 0, 1));
                            }
                        }

                        if (!string.IsNullOrEmpty(savedfileSetPref.ScheduleBackupTime))
                        {
                            DateTime fileLastScheduled = OLBUPersistedSettings.ParseDateTime(
                                    savedfileSetPref.ScheduleBackupTime, "savedFileSetPref.ScheduleBackupTime");

                            // Move a schedule that lies in the past forward day by day until it is in the future.
                            while (fileLastScheduled.CompareTo(DateTime.Now) < 0)
                            {
                                // Example: a stored time of 09:00 three days ago, read at 12:00
                                // today, moves through two days ago, yesterday and today 09:00,
                                // which is still past, and ends at 09:00 tomorrow.
                                fileLastScheduled += new TimeSpan(1, 0, 0, 0);
                            }
                            // The stored schedule is applied only when the scheduler reports no
                            // next backup (DateTime.MinValue), so an existing local schedule is
                            // kept.
                            IDPSchedulerConfiguration schedulingConfig = IDPSchedulerConfiguration.Instance;
                            DateTime lastScheduled2 = DateTime.MinValue;
                            schedulingConfig.GetNextScheduledBackup(out lastScheduled2);
                            if (lastScheduled2 == DateTime.MinValue)
                            {
                                schedulingConfig.ScheduleNextBackup(fileLastScheduled);
                            }
                        }

                        // Unlike the time fields, the flags always overwrite the local settings,
                        // and a missing or false remote value clears them.
                        if (savedfileSetPref.QBAttachedDoc == true)
                        {
                            oLBUPersistedSettings.IncludeAttachDocs = 1;
                        }
                        else
                        {
                            oLBUPersistedSettings.IncludeAttachDocs = 0;
                        }

                        if (savedfileSetPref.NPSOptOut == true)
                        {
                            oLBUPersistedSettings.SurveyOptOut = true;
                        }
                        else
                        {
                            oLBUPersistedSettings.SurveyOptOut = false;
                        }

                        if (!string.IsNullOrEmpty(savedfileSetPref.ActivationDate))
                        {
                            oLBUPersistedSettings.ActivationDate = OLBUPersistedSettings.ParseDateTime(
                                savedfileSetPref.ActivationDate, "savedFileSetPref.ActivationDate");
                        }

                        if (!string.IsNullOrEmpty(savedfileSetPref.LastSurveyTime))
                        {
                            oLBUPersistedSettings.LastSurveyTime = OLBUPersistedSettings.ParseDateTime(
                                savedfileSetPref.LastSurveyTime, "savedFileSetPref.LastSurveyTime");
                        }

                        if (!string.IsNullOrEmpty(savedfileSetPref.LastRestoreTime))
                        {
                            oLBUPersistedSettings.LastAttemptedRestoreDate = OLBUPersistedSettings.ParseDateTime(
                                savedfileSetPref.LastRestoreTime, "savedFileSetPref.LastRestoreTime");
                        }

                        // Persists every setting copied from the remote record above in a single
                        // write; it is skipped when the response was empty.
                        oLBUPersistedSettings.WriteDataToDisk();
                    }

                }
            }
            catch (Exception ex)
            {
                Logger.WriteToLog("Could not read FileSetPrefs from QuickBase", ex);
            }
        }

        /// <summary>
        /// DeSerializes the xml to a gives obj
        /// </summary>
        /// <param name="encoding"></param>
        /// <param name="xml"></param>
        private static T DeserializeObject<T>(Encoding encoding, string xml)
        {
            // Encodes the XML text with the given encoding, copies the bytes into a memory stream
            // and lets XmlSerializer read it. Empty input or any exception gives default(T), and
            // exceptions are logged.
            try
            {
                byte[] byteArray = StringToByteArray(encoding, xml);
                if (byteArray != null && byteArray.Length > 0)
                {
                    System.IO.MemoryStream stream = new System.IO.MemoryStream();
                    stream.Write(byteArray, 0, byteArray.Length);
                    // The position is reset to zero because writing left it at the end, where the
                    // deserializer would find no data.
                    stream.Position = 0;
                    if (stream != null && stream.Length > 0)
                    {
                        using (System.Xml.XmlTextWriter writer = new System.Xml.XmlTextWriter(stream, encoding))
                        {
                            System.Xml.Serialization.XmlSerializer x = new System.Xml.Serialization.XmlSerializer(typeof(T));
                            return (T)x.Deserialize(stream);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteToLog("Failed to De-serialize", ex);
            }

            return default(T);
        }

        /// <summary>
        /// Seralizes the given object to string
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        private static string SerializeObject<T>(Encoding encoding, T obj)
        {
            // Serializes through an XmlTextWriter that uses the given encoding into a memory
            // stream, then decodes the bytes with the same encoding. Any failure is logged and
            // gives an empty string.
            try
            {
                System.IO.MemoryStream oMs = new System.IO.MemoryStream();
                using (System.Xml.XmlTextWriter writer = new System.Xml.XmlTextWriter(oMs, encoding))
                {
                    System.Xml.Serialization.XmlSerializer x = new System.Xml.Serialization.XmlSerializer(typeof(T));
                    x.Serialize(writer, obj);
                    oMs = (System.IO.MemoryStream)writer.BaseStream;
                }
                // MemoryStream.ToArray still returns the buffer after the writer's disposal has
                // closed the stream, so reading it outside the using block works.
                return ByteArrayToString(encoding, oMs.ToArray());
            }
            catch (Exception ex)
            {
                Logger.WriteToLog("Failed to De-serialize", ex);
                return string.Empty;
            }
        }

        /// <summary>
        /// Convert a string to byte array
        /// </summary>
        /// <param name="xml"></param>
        /// <returns></returns>
        private static Byte[] StringToByteArray(Encoding encoding, string xml)
        {
            // The same encoding must be used here and in ByteArrayToString so that the XML text
            // round-trips unchanged.
            return encoding.GetBytes(xml);
        }

        /// <summary>
        /// Convert a byte array to string
        /// </summary>
        /// <param name="byteArray"></param>
        /// <returns></returns>
        private static string ByteArrayToString(Encoding encoding, Byte[] byteArray)
        {
            // Decodes the bytes produced by the XmlTextWriter using the encoding the writer was
            // given.
            return encoding.GetString(byteArray);
        }
    }
}
