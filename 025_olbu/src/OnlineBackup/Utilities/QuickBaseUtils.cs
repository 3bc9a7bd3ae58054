using Intuit.Platform.Client.Core;

namespace OnlineBackup.Utilities
{
    /// <summary>
    /// The account's tables in the online-backup service's record store (property QuickBaseStore names the store):
    /// records of key / value fields, found by their key.
    /// </summary>
    public static class QuickBaseUtils
    {
        /// <summary>
        /// The records of the account's table (the DBid followed by the table's alias) whose key field holds the key,
        /// with their record ID and value fields; null, with no session, when no store is set.
        /// </summary>
        public static RecordSet GetQuickBaseRecordSet(string tableAlias, string keyFieldId, string keyFieldName,
            string recordIdFieldId, string valueFieldId, out PlatformSessionContext context, string schemaVersion)
        {
            context = null;
            string store = OLBUDebugProperties.GetOLBUProperty("QuickBaseStore");
            if (string.IsNullOrEmpty(store))
            {
                Logger.WriteToLog("No record store (property QuickBaseStore) for schema {0}", schemaVersion, Logger.OLBULogLevel.ERROR);
                return null;
            }
            context = new PlatformSessionContext(store);
            return context.Query(OLBUPersistedSettings.GetInstance().DBid + tableAlias, keyFieldId, keyFieldName, recordIdFieldId, valueFieldId);
        }

        /// <summary>Stores a new value in a record that a query returned.</summary>
        public static bool UpdateQuickBaseRecord(PlatformSessionContext context, string table, Record rec, string valueFieldId, string value)
        {
            rec.SetFieldValueById(valueFieldId, value);
            return context.Edit(table, rec);
        }

        /// <summary>Adds a record of the key and its value to the table.</summary>
        public static bool AddQuickBaseRecord(PlatformSessionContext context, string table, string keyFieldId, string keyFieldName, string valueFieldId, string value)
        {
            Record rec = new Record();
            rec.SetFieldValueById(keyFieldId, keyFieldName);
            rec.SetFieldValueById(valueFieldId, value);
            return context.Add(table, rec);
        }
    }
}
