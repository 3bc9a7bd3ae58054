/*
 * Records in a per-account preferences store which machines use the backup account and which
 * machine last started a backup, so another machine can detect a backup running elsewhere. Each
 * public operation takes one of two paths. When QuickBaseBackupPref.IsRestAPIEnabled() is true it
 * sends REST GET and PUT requests through CSUtils. Otherwise a record lookup returns a session
 * context and record, and the code then updates that record or adds a new one. Identity is the
 * machine name plus the registry MachineGuid, joined by '|'. Errors are logged, not thrown, and a
 * debug property shows results in message boxes.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Text;
using System.Threading;

using Intuit.Platform.Client.Core;

using OAuthHelper;

using OnlineBackup.DataProtect;
using OnlineBackup.DataProtect.Properties;

namespace OnlineBackup.Utilities
{
    /// <summary>
    /// All members are static and hold no state between calls, so each operation reads or writes
    /// the remote store afresh.
    /// </summary>
    class QuickBaseDBPref
    {
        #region Constants

        /// <summary>
        /// Entry names, field ids and tracking event names shared by the read and write paths; the
        /// key names choose which preference entry a request or record lookup targets.
        /// </summary>
        public class QuickBaseDBPrefConsts
        {
            /// <summary>
            /// Suffix appended to the account DBid by QuickBaseDBPref_GetPreferencesTableAlias.
            /// </summary>
            public const string PREFRENCES_TABLE_ALIAS = "/(_dbid_Preferences)";
            /// <summary>
            /// Field ids of the preferences table: the key column matched against the entry name,
            /// the value column holding the stored string, and the record id column requested with
            /// them.
            /// </summary>
            public const string prefEntryKeyFieldId = "6";
            public const string prefEntryValueFieldId = "7";
            public const string prefEntryRecordIdFieldId = "3";

            /// <summary>
            /// Entry holding the ':'-separated list of machine identities, for example A|g1:B|g2.
            /// </summary>
            public const string MACHINES_KEY_NAME = "machines_2";
            public const string MACHINES_OMNITURE_EVENT = "MACHINECOUNT2";

            /// <summary>
            /// Entry holding NAME|GUID|time for the machine that last marked a backup as active.
            /// </summary>
            public const string CURRENTBACKUPCOMPUTER_KEY_NAME = "currentBackupComputer";
            public const string CURRENTBACKUPCOMPUTER_OMNITURE_EVENT = "CURRENTBACKUPCOMPUTER";
        }

        /// <summary>
        /// Schema version passed to the record lookup; QuickBaseDBPref_GetRecordValue picks one of
        /// these three by OAuth environment.
        /// </summary>
        private const string IPP_APP_SCHEMA_FOR_PREFERENCES = "1.28";

        private const string IPP_APP_SCHEMA_FOR_PREFERENCES_RTB = "1.28";

        private const string IPP_APP_SCHEMA_FOR_PREFERENCES_QA = "1.28"; 


        #endregion

        #region OfflineUtilities

        /// <summary>
        /// Win32 registry imports called by MachineCount_GetMachineGuid; each returns 0 on success.
        /// </summary>
        [DllImport("advapi32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern int RegOpenKeyEx(
            UIntPtr hKey,
            string subKey,
            int ulOptions,
            int samDesired,
            out UIntPtr hkResult);

        /// <summary>
        /// lpcbData carries the buffer size in bytes on input and the number of bytes written on
        /// output.
        /// </summary>
        [DllImport("advapi32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern int RegQueryValueEx(
            UIntPtr hKey,
            string lpValueName,
            int lpReserved,
            out uint lpType,
            StringBuilder lpData,
            ref uint lpcbData);

        [DllImport("advapi32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern int RegCloseKey(UIntPtr hKey);

        #endregion

        #region QuickBaseUtility


        /// <summary>
        /// Builds DBid plus the table suffix. It returns an empty string when the settings instance
        /// or DBid is null, and the add and update helpers then skip their call and return false.
        /// </summary>
        private static string QuickBaseDBPref_GetPreferencesTableAlias()
        {
            string tableAlias = string.Empty;
            OLBUPersistedSettings olbuPrefs = OLBUPersistedSettings.GetInstance();
            if (olbuPrefs != null && olbuPrefs.DBid != null)
            {
                tableAlias = olbuPrefs.DBid + QuickBaseDBPrefConsts.PREFRENCES_TABLE_ALIAS;
            }
            return tableAlias;
        }
       
        /// <summary>
        /// Looks up the preferences entry whose key field equals keyFieldName and returns its value
        /// field, or an empty string when nothing comes back. GetQuickBaseRecordSet sets context,
        /// and rec gets the first record or null. Callers test context != null to decide whether
        /// they can write at all, and test rec to choose between updating it and adding a new
        /// record.
        /// </summary>
        private static string QuickBaseDBPref_GetRecordValue(out PlatformSessionContext context, out Record rec,
                                                string keyFieldId, string keyFieldName, 
                                                string recordIdFieldId,
                                                string valueFieldId)
        {
            string recordValue = string.Empty;
            // rec is cleared first so it stays null whenever the set is null or empty.
            rec = null;

            // QuickBase_Prod uses the main constant, Think_Prod the RTB one, and every other
            // environment the QA one.
            string apiVersion = OLBUDebugProperties.OAuthEnvironment == OAuthEnvironment.QuickBase_Prod
                ? IPP_APP_SCHEMA_FOR_PREFERENCES
                : OLBUDebugProperties.OAuthEnvironment == OAuthEnvironment.Think_Prod
                    ? IPP_APP_SCHEMA_FOR_PREFERENCES_RTB
                    : IPP_APP_SCHEMA_FOR_PREFERENCES_QA;

            RecordSet recordSet = null;
            recordSet = QuickBaseUtils.GetQuickBaseRecordSet(
                QuickBaseDBPrefConsts.PREFRENCES_TABLE_ALIAS,
                keyFieldId,
                keyFieldName,
                recordIdFieldId, valueFieldId, out context, 
                apiVersion);

            // A null or empty set leaves rec null and the value empty, which callers treat as no
            // entry.
            if ((recordSet != null) && ((recordSet.Count) >= 1))
            {
                //for some weird reason, if we got the recordset back, then we know there will be 
                //      the correctly ordered record(s) in it, so just use the first one.
                rec = recordSet[0];
                recordValue = rec.GetFieldValueById(valueFieldId);
            }

            return recordValue;
        }

        
        /// <summary>
        /// Adds a new preferences record through the session context from an earlier lookup;
        /// callers pass the entry name for the key field and the new string for the value field.
        /// Returns false without any call when the table alias is empty.
        /// </summary>
        private static bool QuickBaseDBPref_AddRecord(PlatformSessionContext context, 
                                            string keyFieldId,
                                            string keyFieldName,
                                            string valueFieldId,
                                            string keyFieldValue)
        {
            bool bAdded = false;

            string prefTable = QuickBaseDBPref_GetPreferencesTableAlias();
            if (!string.IsNullOrEmpty(prefTable))
            {
               bAdded = QuickBaseUtils.AddQuickBaseRecord(context, prefTable, keyFieldId,
                                        keyFieldName, valueFieldId, keyFieldValue);
            }

            return bAdded;
        }


        /// <summary>
        /// Writes keyFieldValue into the value field of rec, a record returned by
        /// QuickBaseDBPref_GetRecordValue together with this context. Returns false when the alias
        /// is empty or the update reports failure.
        /// </summary>
        private static bool QuickBaseDBPref_UpdateRecord(PlatformSessionContext context,
                                           Record rec,
                                            string valueFieldId,
                                            string keyFieldValue)
        {
            bool bUpdated = false;

            string prefTable = QuickBaseDBPref_GetPreferencesTableAlias();
            if (!string.IsNullOrEmpty(prefTable))
            {
                bUpdated = QuickBaseUtils.UpdateQuickBaseRecord(context, prefTable, rec,
                    valueFieldId, keyFieldValue);
            }

            return bUpdated;
        }

        #endregion

        #region ActiveBackupCheck 

        /// <summary>
        /// Reports whether another machine marked a backup active within the last hour, without
        /// writing anything. The stored value NAME|GUID|time must split into exactly three parts.
        /// The first two are compared case-insensitively with this machine's identity, and only a
        /// different machine with a parsed time no more than one hour before now counts as a
        /// conflict. Example: PC-A|g1 stored 30 minutes ago and checked from PC-B gives true; the
        /// same entry 90 minutes old, or one written by this machine, gives false.
        /// </summary>
        public static bool CheckForPossibleActiveBackup()
        {
            bool bActiveBackupDetected = false;

            string[] parsedValue = null;
            DateTime backupTime = DateTime.MinValue;
            string thisMachineId = null;


            string keyValue = string.Empty;

            try
            {
                //temporary till the time we remove the QB DBid dependency
                if (string.IsNullOrEmpty(OLBUPersistedSettings.GetInstance().DBid))
                {
                    // With no DBid the method returns false at once and skips the lookup, the
                    // logging and the debug message box.
                    return bActiveBackupDetected;
                }

                // REST path: the GET result is the raw entry value; an empty value, or one without
                // exactly three parts, leaves the result false.
                if (QuickBaseBackupPref.IsRestAPIEnabled())
                {
                    CSUtils.SubmitRESTRequest("GET", QuickBaseDBPrefConsts.CURRENTBACKUPCOMPUTER_KEY_NAME, string.Empty, out keyValue);
                    if (!string.IsNullOrEmpty(keyValue))
                    {
                        parsedValue = keyValue.Split('|');
                        if (parsedValue.Length == 3)
                        {
                            thisMachineId = MachineCount_GetMachineId();
                            // Compare with ignoreCase true, so identities that differ only in
                            // letter case count as the same machine.
                            if (string.Compare(thisMachineId, (parsedValue[0] + "|" + parsedValue[1]), true) != 0)
                            {
                                //we need to check time also - if its very old, we can consider this to not be an active backup
                                backupTime = OLBUPersistedSettings.ParseDateTime(parsedValue[2], "MultiMachine_Active_Backup");
                                TimeSpan oneHr = new TimeSpan(1, 0, 0);
                                // A DateTime.MinValue from ParseDateTime is never a conflict. A
                                // time later than now gives a negative span, which also passes the
                                // one-hour test.
                                if ((backupTime != DateTime.MinValue)
                                    && ((DateTime.Now - backupTime) <= oneHr)
                                   )
                                {
                                    bActiveBackupDetected = true;
                                    OmnitureTracking.trackEvent(QuickBaseDBPrefConsts.CURRENTBACKUPCOMPUTER_OMNITURE_EVENT, "MultiMachine Backup Conflict detected", "");
                                    Logger.WriteToLog("MultiMachine Backup Conflict detected.", Logger.OLBULogLevel.INFO);
                                 }
                                else
                                {
                                    bActiveBackupDetected = false;
                                    Logger.WriteToLog("NO MultiMachine Backup detected.", Logger.OLBULogLevel.INFO);
                                }

                            }
                            else
                            {
                                bActiveBackupDetected = false;
                                Logger.WriteToLog("NO MultiMachine Backup detected.", Logger.OLBULogLevel.INFO);
                            }


                        }

                    }
                }
                else
                {
                    PlatformSessionContext context = null;
                    Record rec = null;

                    // Record path: the same test as the REST branch, but it also needs a session
                    // context and a found record before parsing.
                    keyValue = QuickBaseDBPref_GetRecordValue(out context, out rec,
                                   QuickBaseDBPrefConsts.prefEntryKeyFieldId,
                                   QuickBaseDBPrefConsts.CURRENTBACKUPCOMPUTER_KEY_NAME,
                                   QuickBaseDBPrefConsts.prefEntryRecordIdFieldId,
                                   QuickBaseDBPrefConsts.prefEntryValueFieldId);

                    if (context != null && rec != null && !string.IsNullOrEmpty(keyValue))
                    {
                        //keyValue has the value as - MachineName|MachineGuid|Time
                        parsedValue = keyValue.Split('|');
                        if (parsedValue.Length == 3)
                        {
                            thisMachineId = MachineCount_GetMachineId();
                            if (string.Compare(thisMachineId, (parsedValue[0] + "|" + parsedValue[1]), true) != 0)
                            {
                                //we need to check time also - if its very old, we can consider this to not be an active backup
                                backupTime = OLBUPersistedSettings.ParseDateTime(parsedValue[2], "MultiMachine_Active_Backup");
                                TimeSpan oneHr = new TimeSpan(1, 0, 0);
                                if ((backupTime != DateTime.MinValue)
                                    && ((DateTime.Now - backupTime) <= oneHr)
                                   )
                                {
                                    bActiveBackupDetected = true;
                                    OmnitureTracking.trackEvent(QuickBaseDBPrefConsts.CURRENTBACKUPCOMPUTER_OMNITURE_EVENT, "MultiMachine Backup Conflict detected", "");
                                    Logger.WriteToLog("MultiMachine Backup Conflict detected.", Logger.OLBULogLevel.INFO);
                                }
                                else
                                {
                                    bActiveBackupDetected = false;
                                    Logger.WriteToLog("NO MultiMachine Backup detected.", Logger.OLBULogLevel.INFO);
                                }

                            }
                            else
                            {
                                bActiveBackupDetected = false;
                                Logger.WriteToLog("NO MultiMachine Backup detected.", Logger.OLBULogLevel.INFO);
                            }

                        }

                    }
                }
            }
            catch (Exception e)
            {
                Logger.WriteToLog("CheckForPossibleActiveBackup failed", e);
            }

            // Debug-only display, placed outside the try so it also runs after a caught failure.
            // The details are blank when nothing was read, and backupTime stays MinValue when the
            // identities matched.
            if (OLBUDebugProperties.GetOLBUPropertyBool("BackUpConflictFromQuickBase", false))
            {

                if (bActiveBackupDetected)
                {
                    string lastBackupInfo = (parsedValue != null && parsedValue.Length == 3)
                        ? "Last Backup was with Machine ID: " + parsedValue[0] + "|" + parsedValue[1] + " at: " + backupTime.ToString() + "\n" + 
                          "RESCHEDULING the Backup on Machine ID is: " + thisMachineId + ".\n"
                       : "";
                    System.Windows.Forms.MessageBox.Show("MultiMachine Backup Conflict detected!\n" + lastBackupInfo, "CheckForPossibleActiveBackup",
                         System.Windows.Forms.MessageBoxButtons.OK);
            
                }
                else
                {
                    string thisMachineInfo = (parsedValue != null && parsedValue.Length == 3)
                        ? "Last Backup was with Machine ID: " + parsedValue[0] + "|" + parsedValue[1] + " at: " + backupTime.ToString() + "\n" +
                          "This Machine ID is: " + thisMachineId + ".\n"
                       : "";

                    System.Windows.Forms.MessageBox.Show("NO MultiMachine Backup Conflict detected\n" + thisMachineInfo, "CheckForPossibleActiveBackup",
                         System.Windows.Forms.MessageBoxButtons.OK);
                }
            }
                return bActiveBackupDetected;
        }


        #endregion
        #region ActiveBackupUpdate


        /// <summary>
        /// Runs UpdateActiveBackupEntry on a thread-pool thread and returns at once; zTime travels
        /// boxed as the work item state.
        /// </summary>
        public static void UpdateActiveBackupEntryAsync(DateTime zTime)
        {
            //trigger the thread pool event
            ThreadPool.QueueUserWorkItem(new WaitCallback(QuickBaseDBPref.UpdateActiveBackupEntryCallback), zTime);

            return;
        }

        /// <summary>
        /// Casts the state back to the DateTime queued by UpdateActiveBackupEntryAsync.
        /// </summary>
        private static void UpdateActiveBackupEntryCallback(object state)
        {
            //force the update
            UpdateActiveBackupEntry((DateTime)state);

            return;
        }

        /// <summary>
        /// Marks this machine as the active backup machine at zTime and overwrites any other
        /// machine's entry without a conflict check. The value is this machine's NAME|GUID, then
        /// '|' and zTime as formatted by PrepareDateTimeForStorage, the same three-part form the
        /// checks split.
        /// </summary>
        public static void UpdateActiveBackupEntry(DateTime zTime)
        {
            string newValue = null;

            try
            {
                if (QuickBaseBackupPref.IsRestAPIEnabled())
                {
                    string view = string.Empty;
                    newValue = MachineCount_GetMachineId();
                    newValue = newValue + "|" + OLBUPersistedSettings.PrepareDateTimeForStorage(zTime);

                    CSUtils.SubmitRESTRequest("PUT", QuickBaseDBPrefConsts.CURRENTBACKUPCOMPUTER_KEY_NAME, newValue, out view);
                    OmnitureTracking.trackEvent(QuickBaseDBPrefConsts.CURRENTBACKUPCOMPUTER_OMNITURE_EVENT, "Updated Backup machineID and Time", "");
                    Logger.WriteToLog("Updated Backup machineID and Time to  {0}", newValue, Logger.OLBULogLevel.INFO);
                }
                else
                {
                    PlatformSessionContext context = null;
                    Record rec = null;

                    string keyValue = QuickBaseDBPref_GetRecordValue(out context, out rec,
                                        QuickBaseDBPrefConsts.prefEntryKeyFieldId,
                                        QuickBaseDBPrefConsts.CURRENTBACKUPCOMPUTER_KEY_NAME,
                                        QuickBaseDBPrefConsts.prefEntryRecordIdFieldId,
                                        QuickBaseDBPrefConsts.prefEntryValueFieldId);

                    // Built after the lookup, so if the lookup throws, newValue stays null and the
                    // debug box shows an empty entry.
                    newValue = MachineCount_GetMachineId();
                    newValue = newValue + "|" + OLBUPersistedSettings.PrepareDateTimeForStorage(zTime);

                    // With no context nothing is written or logged.
                    if (context != null)
                    {
                        // An existing record with a non-empty value is updated in place; a missing
                        // record, or one with an empty value, leads to adding a new record
                        // instead.
                        if ((rec != null) && (!string.IsNullOrEmpty(keyValue)))
                        {
                            //update the record with Machine ID and Time
                            if (QuickBaseDBPref_UpdateRecord(context, rec,
                                                             QuickBaseDBPrefConsts.prefEntryValueFieldId,
                                                             newValue))
                            {
                                OmnitureTracking.trackEvent(QuickBaseDBPrefConsts.CURRENTBACKUPCOMPUTER_OMNITURE_EVENT, "Updated Backup machineID and Time", "");
                            }

                        }
                        else
                        {
                            //create the current backup entry in quickbase preferences
                            if (QuickBaseDBPref_AddRecord(context,
                                                          QuickBaseDBPrefConsts.prefEntryKeyFieldId,
                                                          QuickBaseDBPrefConsts.CURRENTBACKUPCOMPUTER_KEY_NAME,
                                                          QuickBaseDBPrefConsts.prefEntryValueFieldId,
                                                          newValue
                                                          )
                                 )
                            {
                                OmnitureTracking.trackEvent(QuickBaseDBPrefConsts.CURRENTBACKUPCOMPUTER_OMNITURE_EVENT, "Updated Backup machineID and Time", "");
                            }

                        }

                        // Logged whenever a context existed, whether or not the update or add
                        // returned true.
                        Logger.WriteToLog("Updated Backup machineID and Time to  {0}", newValue, Logger.OLBULogLevel.INFO);
                    }
                }                
            }
            catch (Exception e)
            {
                Logger.WriteToLog("UpdateActiveBackupEntry failed", e);
            }

            // Debug display of the value that was to be written, shown whether or not the write
            // succeeded.
            if (OLBUDebugProperties.GetOLBUPropertyBool("BackUpConflictFromQuickBase", false))
            {
                string newEntry = "The new entry will be : " + newValue;

                System.Windows.Forms.MessageBox.Show("Updating ActiveBackup QuickBase Entry\n" + newEntry, "UpdateActiveBackupEntry",
                         System.Windows.Forms.MessageBoxButtons.OK);
            }

            return;
        }


        /// <summary>
        /// Check and claim with a single read. It reads the current-backup entry and applies the
        /// same identity and one-hour test as CheckForPossibleActiveBackup. It then writes this
        /// machine's NAME|GUID|zTime when no conflict was found or forceUpdate is true. The return
        /// value is whether a conflict was detected, so with forceUpdate the entry is overwritten
        /// even when true is returned. Unlike CheckForPossibleActiveBackup, it does not return
        /// early on an empty DBid.
        /// </summary>
        public static bool CheckAndUpdateActiveBackup(bool forceUpdate, DateTime zTime)
        {
            bool bActiveBackupDetected = false;

            string[] parsedValue = null;
            DateTime backupTime = DateTime.MinValue;
            string thisMachineId = null;


            string keyValue = string.Empty;
            // Kept at method scope so the write step below reuses the context and record from the
            // read instead of looking them up again.
            PlatformSessionContext context = null;
            Record rec = null;

            
            try
            {
                // The REST read has no context or record; its write below is a PUT.
                if (QuickBaseBackupPref.IsRestAPIEnabled())
                {
                    CSUtils.SubmitRESTRequest("GET", QuickBaseDBPrefConsts.CURRENTBACKUPCOMPUTER_KEY_NAME, string.Empty, out keyValue);
                    if (!string.IsNullOrEmpty(keyValue))
                    {
                        parsedValue = keyValue.Split('|');
                    }
                }
                else
                {
                    keyValue = QuickBaseDBPref_GetRecordValue(out context, out rec,
                                        QuickBaseDBPrefConsts.prefEntryKeyFieldId,
                                        QuickBaseDBPrefConsts.CURRENTBACKUPCOMPUTER_KEY_NAME,
                                        QuickBaseDBPrefConsts.prefEntryRecordIdFieldId,
                                        QuickBaseDBPrefConsts.prefEntryValueFieldId);

                    if (context != null && rec != null && !string.IsNullOrEmpty(keyValue))
                    {
                        parsedValue = keyValue.Split('|');
                    }
                }

                // An entry that is missing, or that does not split into exactly three parts,
                // leaves the result false, so the write below replaces it.
                if (parsedValue != null)
                {
                    if (parsedValue.Length == 3)
                    {
                        thisMachineId = MachineCount_GetMachineId();
                        if (string.Compare(thisMachineId, (parsedValue[0] + "|" + parsedValue[1]), true) != 0)
                        {
                            //we need to check time also - if its very old, we can consider this to not be an active backup
                            backupTime = OLBUPersistedSettings.ParseDateTime(parsedValue[2], "MultiMachine_Active_Backup");
                            TimeSpan oneHr = new TimeSpan(1, 0, 0);
                            // There is no MinValue check here, but DateTime.Now minus
                            // DateTime.MinValue is a span of about two thousand years, so such an
                            // entry is still not a conflict.
                            if ((DateTime.Now - backupTime) <= oneHr)
                            {
                                bActiveBackupDetected = true;
                                OmnitureTracking.trackEvent(QuickBaseDBPrefConsts.CURRENTBACKUPCOMPUTER_OMNITURE_EVENT, "MultiMachine Backup Conflict detected", "");
                                Logger.WriteToLog("MultiMachine Backup Conflict detected.", Logger.OLBULogLevel.INFO);
                            }
                            else
                            {
                                bActiveBackupDetected = false;
                                Logger.WriteToLog("NO MultiMachine Backup detected.", Logger.OLBULogLevel.INFO);
                            }
                        }
                        else
                        {
                            //If we are passing the same PC name and MachineGUID
                            //this means that we are overwriting the act entry

                            bActiveBackupDetected = false;
                            Logger.WriteToLog("NO MultiMachine Backup detected.", Logger.OLBULogLevel.INFO);
                        }
                    }
                }

                // Writes when the slot is free, stale or held by this machine, or when forced; a
                // detected conflict without forceUpdate leaves the other machine's entry intact.
                if (!bActiveBackupDetected || forceUpdate)
                {
                    string newValue = MachineCount_GetMachineId();
                    newValue = newValue + "|" + OLBUPersistedSettings.PrepareDateTimeForStorage(zTime);

                    if (QuickBaseBackupPref.IsRestAPIEnabled())
                    {
                        string view = string.Empty;
                        CSUtils.SubmitRESTRequest("PUT", QuickBaseDBPrefConsts.CURRENTBACKUPCOMPUTER_KEY_NAME, newValue, out view);
                        OmnitureTracking.trackEvent(QuickBaseDBPrefConsts.CURRENTBACKUPCOMPUTER_OMNITURE_EVENT, "Updated Backup machineID and Time", "");
                     
                    }
                    else
                    {
                        // In record mode a null context from the read skips the write. An empty
                        // value or a missing record leads to adding a record rather than updating
                        // one.
                        if (context != null)
                        {
                            if ((rec != null) && (!string.IsNullOrEmpty(keyValue)))
                            {
                                //update the record with Machine ID and Time
                                if (QuickBaseDBPref_UpdateRecord(context, rec,
                                                                 QuickBaseDBPrefConsts.prefEntryValueFieldId,
                                                                 newValue))
                                {
                                    OmnitureTracking.trackEvent(QuickBaseDBPrefConsts.CURRENTBACKUPCOMPUTER_OMNITURE_EVENT, "Updated Backup machineID and Time", "");
                                }

                            }
                            else
                            {
                                //create the current backup entry in quickbase preferences
                                if (QuickBaseDBPref_AddRecord(context,
                                                              QuickBaseDBPrefConsts.prefEntryKeyFieldId,
                                                              QuickBaseDBPrefConsts.CURRENTBACKUPCOMPUTER_KEY_NAME,
                                                              QuickBaseDBPrefConsts.prefEntryValueFieldId,
                                                              newValue
                                                              )
                                     )
                                {
                                    OmnitureTracking.trackEvent(QuickBaseDBPrefConsts.CURRENTBACKUPCOMPUTER_OMNITURE_EVENT, "Updated Backup machineID and Time", "");
                                }

                            }

                            // Logged whenever a context existed, whether or not the update or add
                            // returned true.
                            Logger.WriteToLog("Updated Backup machineID and Time to  {0}", newValue, Logger.OLBULogLevel.INFO);
                        }

                    }
                }
            }
            catch (Exception e)
            {
                Logger.WriteToLog("CheckAndUpdateActiveBackup failed", e);
            }

            // Same debug display as CheckForPossibleActiveBackup; the text reflects the read, not
            // whether the write happened.
            if (OLBUDebugProperties.GetOLBUPropertyBool("BackUpConflictFromQuickBase", false))
            {

                if (bActiveBackupDetected)
                {
                    string lastBackupInfo = (parsedValue != null && parsedValue.Length == 3)
                        ? "Last Backup was with Machine ID: " + parsedValue[0] + "|" + parsedValue[1] + " at: " + backupTime.ToString() + "\n" +
                          "RESCHEDULING the Backup on Machine ID is: " + thisMachineId + ".\n"
                       : "";
                    System.Windows.Forms.MessageBox.Show("MultiMachine Backup Conflict detected!\n" + lastBackupInfo, "CheckAndUpdateActiveBackup",
                         System.Windows.Forms.MessageBoxButtons.OK);

                }
                else
                {
                    string thisMachineInfo = (parsedValue != null && parsedValue.Length == 3)
                        ? "Last Backup was with Machine ID: " + parsedValue[0] + "|" + parsedValue[1] + " at: " + backupTime.ToString() + "\n" +
                          "This Machine ID is: " + thisMachineId + ".\n"
                       : "";

                    System.Windows.Forms.MessageBox.Show("NO MultiMachine Backup Conflict detected\n" + thisMachineInfo, "CheckAndUpdateActiveBackup",
                         System.Windows.Forms.MessageBoxButtons.OK);
                }
            }
                return bActiveBackupDetected;
        }

        #endregion

        #region MultiMachineHandling


        /// <summary>
        /// Registers this machine in the account's machines list and publishes the machine count as
        /// the TotalMachines global parameter. The list holds NAME|GUID entries joined by ':'. The
        /// count is the number of ':'-separated parts, plus one when this machine's identity is not
        /// found and gets appended. Example: A|g1:B|g2 read from machine C with GUID g3 becomes
        /// A|g1:B|g2:C|g3 with a count of 3; read from A, it stays unchanged with a count of 2.
        /// </summary>
        public static void HandleMultiPCUse()
        {
            try
            {

                PlatformSessionContext context = null;
                Record rec = null;

                //temporary till the time we remove the QB DBid dependency
                if (string.IsNullOrEmpty(OLBUPersistedSettings.GetInstance().DBid))
                {
                    // Returns before TotalMachines is touched when there is no DBid.
                    return;
                }

                // Reset to 0 first so that a failure later in the method leaves 0 rather than an
                // earlier count.
                ExpressionEvaluator.GetInstance().AddGlobalParam("TotalMachines", "0");

                if (QuickBaseBackupPref.IsRestAPIEnabled())
                {
                    string keyValue = string.Empty;
                    string view = string.Empty;

                    HttpStatusCode res = CSUtils.SubmitRESTRequest("GET", QuickBaseDBPrefConsts.MACHINES_KEY_NAME, string.Empty, out keyValue);
                    string newValue = MachineCount_GetMachineId();
                    //keyValue: NAME1|GUID1:NAME2|GUID2:NAME3|GUID3
                    int totalMachines = 0;
                    // A non-OK status or an empty body replaces the list with just this machine,
                    // giving a count of 1.
                    if ((res == HttpStatusCode.OK) && (!string.IsNullOrEmpty(keyValue)))
                    {
                        totalMachines = (keyValue.Split(':')).Length;
                        //check if this is the first time access from this machine,
                        //then update the master account record with this machine id and GUID                        
                        if (keyValue.IndexOf(newValue) == -1)
                        {
                            // Reached only when IndexOf, a case-sensitive substring search, finds
                            // this identity nowhere in the list.
                            keyValue = keyValue + ":" + newValue;
                            totalMachines++;
                        }
                    }
                    else
                    {
                        //create the machines2 entry in quickbase preferences
                        keyValue = newValue;
                        totalMachines = 1;
                    }

                    // The PUT is sent on every run, whether or not the list changed, and the
                    // tracking event carries the count.
                    CSUtils.SubmitRESTRequest("PUT", QuickBaseDBPrefConsts.MACHINES_KEY_NAME, keyValue, out view);

                    OmnitureTracking.trackEvent(QuickBaseDBPrefConsts.MACHINES_OMNITURE_EVENT, totalMachines.ToString(), "");

                    ExpressionEvaluator.GetInstance().AddGlobalParam("TotalMachines", totalMachines.ToString());
                    Logger.WriteToLog("Total machines on this account: {0}", totalMachines, Logger.OLBULogLevel.INFO);

                }
                else
                {
                    string keyValue = QuickBaseDBPref_GetRecordValue(out context, out rec,
                                        QuickBaseDBPrefConsts.prefEntryKeyFieldId,
                                        QuickBaseDBPrefConsts.MACHINES_KEY_NAME,
                                        QuickBaseDBPrefConsts.prefEntryRecordIdFieldId,
                                        QuickBaseDBPrefConsts.prefEntryValueFieldId);


                    // Record path: when the lookup gave no context, nothing is written, and
                    // TotalMachines keeps the 0 set above.
                    if (context != null)
                    {
                        string newValue = MachineCount_GetMachineId();
                        int totalMachines = 0;

                        //keyValue: NAME1|GUID1:NAME2|GUID2:NAME3|GUID3

                        if ((rec != null) && (!string.IsNullOrEmpty(keyValue)))
                        {
                            totalMachines = (keyValue.Split(':')).Length;
                            //check if this is the first time access from this machine,
                            //then update the master account record with this machine id and GUID                        
                            if (keyValue.IndexOf(newValue) == -1)
                            {
                                keyValue = keyValue + ":" + newValue;
                                totalMachines++;
                                // The count and tracking event do not depend on the update's
                                // return value; an already-listed machine causes no write and no
                                // event.
                                QuickBaseDBPref_UpdateRecord(context, rec,
                                                             QuickBaseDBPrefConsts.prefEntryValueFieldId,
                                                             keyValue);
                                OmnitureTracking.trackEvent(QuickBaseDBPrefConsts.MACHINES_OMNITURE_EVENT, totalMachines.ToString(), "");
                            }
                        }
                        else
                        {
                            //create the machines2 entry in quickbase preferences
                            if (QuickBaseDBPref_AddRecord(context,
                                                          QuickBaseDBPrefConsts.prefEntryKeyFieldId,
                                                          QuickBaseDBPrefConsts.MACHINES_KEY_NAME,
                                                          QuickBaseDBPrefConsts.prefEntryValueFieldId,
                                                          newValue
                                                          )
                                )
                            {
                                OmnitureTracking.trackEvent(QuickBaseDBPrefConsts.MACHINES_OMNITURE_EVENT, "1", "");
                                // Set only when the add returned true; otherwise the published
                                // count stays 0.
                                totalMachines = 1;
                            }

                        }

                        ExpressionEvaluator.GetInstance().AddGlobalParam("TotalMachines", totalMachines.ToString());
                        Logger.WriteToLog("Total machines on this account: {0}", totalMachines, Logger.OLBULogLevel.INFO);
                    }
                }


            }
            catch (Exception e)
            {
                Logger.WriteToLog("HandleMultiPCUse failed", e);
            }

            return;
        }



        /// <summary>
        /// Removes the first occurrence of this machine's NAME|GUID entry, together with one
        /// adjacent ':' separator, from the machines list and writes the shortened list back.
        /// Nothing is written when the entry is absent, the list is empty, or the GET status is not
        /// OK.
        /// </summary>
        public static void RemovePCFromAppList()
        {
            try
            {

                PlatformSessionContext context = null;
                Record rec = null;

                if (QuickBaseBackupPref.IsRestAPIEnabled())
                {
                    string keyValue = string.Empty;

                    //update machines_2 in quickbase preferences
                    HttpStatusCode res = CSUtils.SubmitRESTRequest("GET", QuickBaseDBPrefConsts.MACHINES_KEY_NAME, string.Empty, out keyValue);
                    if ((res == HttpStatusCode.OK) && (!string.IsNullOrEmpty(keyValue)))
                    {
                        string newValue = MachineCount_GetMachineId();

                        //keyValue: NAME1|GUID1:NAME2|GUID2:NAME3|GUID3

                        int index = keyValue.IndexOf(newValue);
                        if (index >= 0)
                        {
                            int newValLen = newValue.Length;
                            // When the entry is not first in the list, the ':' before it is
                            // removed too. Example: removing "B|g2" from "A|g1:B|g2" starts one
                            // character earlier and leaves "A|g1". When the entry is first, the
                            // ':' after it goes, so "A|g1:B|g2" becomes "B|g2".
                            if (index > 0)
                            {
                                index--;
                                newValLen++;
                            }
                            else if (newValLen < keyValue.Length)
                            {
                                newValLen++;
                            }
                            // When the entry is the whole list, neither branch widens the range,
                            // and an empty string is written back.
                            keyValue = keyValue.Remove(index, newValLen);
                            string view = string.Empty;
                            res = CSUtils.SubmitRESTRequest("PUT", QuickBaseDBPrefConsts.MACHINES_KEY_NAME, keyValue, out view);
                        }
                    }
                }
                else
                {
                    //update machines_2 in quickbase preferences
                    string keyValue = QuickBaseDBPref_GetRecordValue(out context, out rec,
                                        QuickBaseDBPrefConsts.prefEntryKeyFieldId,
                                        QuickBaseDBPrefConsts.MACHINES_KEY_NAME,
                                        QuickBaseDBPrefConsts.prefEntryRecordIdFieldId,
                                        QuickBaseDBPrefConsts.prefEntryValueFieldId);


                    // Record path: a null context, a missing record or an empty value leaves the
                    // list untouched.
                    if (context != null)
                    {
                        if ((rec != null) && (!string.IsNullOrEmpty(keyValue)))
                        {
                            string newValue = MachineCount_GetMachineId();

                            //keyValue: NAME1|GUID1:NAME2|GUID2:NAME3|GUID3

                            int index = keyValue.IndexOf(newValue);
                            // Same range adjustment as the REST branch: step back over the
                            // preceding ':' when the entry is not first, otherwise take the
                            // following ':' if the entry is not alone.
                            if (index >= 0)
                            {
                                int newValLen = newValue.Length;
                                if (index > 0)
                                {
                                    index--;
                                    newValLen++;
                                }
                                else if (newValLen < keyValue.Length)
                                {
                                    newValLen++;
                                }
                                keyValue = keyValue.Remove(index, newValLen);
                                QuickBaseDBPref_UpdateRecord(context, rec,
                                                             QuickBaseDBPrefConsts.prefEntryValueFieldId,
                                                             keyValue);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Logger.WriteToLog("RemovePCFromAppList failed", e);
            }

            return;
        }


        /// <summary>
        /// Reads MachineGuid from HKLM\SOFTWARE\Microsoft\Cryptography and returns it, or an empty
        /// string when the key cannot be opened or the value read fails.
        /// </summary>
        private static string MachineCount_GetMachineGuid()
        {
            string guidAsStr = string.Empty;

            UIntPtr HKEY_LOCAL_MACHINE = (UIntPtr)0x80000002;
            // KEY_WOW64_64KEY requests the 64-bit registry view, so a 32-bit process is not
            // redirected to the 32-bit view of SOFTWARE.
            int KEY_WOW64_64KEY = 0x0100;
            int STANDARD_RIGHTS_READ = 0x20000;
            int KEY_QUERY_VALUE = 0x0001;
            int KEY_ENUMERATE_SUB_KEYS = 0x0008;
            int KEY_NOTIFY = 0x0010;
            int flags = KEY_WOW64_64KEY | STANDARD_RIGHTS_READ | KEY_QUERY_VALUE | KEY_ENUMERATE_SUB_KEYS | KEY_NOTIFY;
            //131353;
            UIntPtr hKey = UIntPtr.Zero;

            if (RegOpenKeyEx(HKEY_LOCAL_MACHINE, @"SOFTWARE\Microsoft\Cryptography", 0, flags, out hKey) == 0)
            {
                // ldata carries the buffer size in and the written byte count out.
                uint ldata = 1024;
                uint type;
                StringBuilder data = new StringBuilder(1024);
                if (QuickBaseDBPref.RegQueryValueEx(hKey, "MachineGuid", 0, out type, data, ref ldata) == 0)
                {
                    guidAsStr = data.ToString();
                }

                // Closed after any successful open, whether or not the value read worked.
                RegCloseKey(hKey);
            }

            return guidAsStr;
        }

        /// <summary>
        /// Returns MachineName|MachineGuid, the identity stored in the machines list and as the
        /// first two parts of the current-backup value. With no GUID it becomes the machine name
        /// followed by a bare '|'.
        /// </summary>
        private static string MachineCount_GetMachineId()
        {
            string machineGuid = MachineCount_GetMachineGuid();
            string machineId = System.Environment.MachineName + "|" + machineGuid;

            //Foe prod Central: Each machine is distinct and identified by it machine guid. We are appending it with 
            //machine name so revisit this during support so that Support can find the machine easily from the Quickbase table.
            
            return machineId;
        }

        #endregion
    }
}
