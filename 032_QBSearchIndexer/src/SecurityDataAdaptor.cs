/*
 * Reads the index encryption key and IV from the company-file preference tables over the server
 * connection. ExecuteCommand opens one reader per preference, ReadData reads the first row of each
 * into a SecurityDataDoc, and Close disposes both readers. DataSecurity drives these calls in that
 * order.
 */
using QBSearchIndexer;
using Sap.Data.SQLAnywhere;
using System;
using System.Data;

namespace QBSearchIndexer
{
    internal class SecurityDataAdaptor : IDataAdaptor
    {        
        IDataReader _keyReader = null;
        IDataReader _IVReader = null;

        /// <summary>
        /// Joins preference names with their values and selects the value of the key preference;
        /// IVQuery differs only in the preference name.
        /// </summary>
        const string keyQuery = "Select preference_value from cf_pref_attribute, cf_pref_attribute_value "+
                                   "where cf_pref_attribute.preference_id = cf_pref_attribute_value.preference_id "+
                                   "and cf_pref_attribute.preference_name = 'QBSEARCH.INDEXSECURITYKEY'";

        const string IVQuery = "Select preference_value from cf_pref_attribute, cf_pref_attribute_value "+
                                "where cf_pref_attribute.preference_id = cf_pref_attribute_value.preference_id "+
                                "and cf_pref_attribute.preference_name = 'QBSEARCH.INDEXSECURITYIV'";

        /// <summary>
        /// Both readers stay open at the same time on the one server connection. It returns true or
        /// throws.
        /// </summary>
        public bool ExecuteCommand()
        {
            try
            {
                SACommand cmdKey = ConnectionManager.Instance.GetServerConnectionCommand();
                SACommand cmdIV = ConnectionManager.Instance.GetServerConnectionCommand();
                cmdKey.CommandText = keyQuery;
                _keyReader = cmdKey.ExecuteReader(CommandBehavior.SingleResult);
                cmdIV.CommandText = IVQuery;
                _IVReader = cmdIV.ExecuteReader(CommandBehavior.SingleResult);
            }
             catch (Exception ex)
            {
                Logger.Log("Exception raised in ExecuteCommand of SecurityDataAdaptor");
                Logger.Log(ex);
                throw ex;
            }            
            return true;
        }

        public object ReadData()
        {
            SecurityDataDoc securityDataDoc = null;
            try
            {
                securityDataDoc = new SecurityDataDoc(GetKey(), GetIV());
            }
            catch(Exception ex)
            {
                Logger.Log("Exception raised in ReadData of SecurityDataAdaptor");
                Logger.Log(ex);
                throw ex;
            }
            return securityDataDoc;
        }

        /// <summary>
        /// Reads only the first row. If the query returned no row, or the value is not a string,
        /// the access throws and ReadData logs and rethrows.
        /// </summary>
        string GetKey()
        {
            _keyReader.Read();
            return (string)_keyReader[0];
        }

        string GetIV()
        {
            _IVReader.Read();
            return (string)_IVReader[0];
        }

        /// <summary>
        /// Errors, including those from readers that were never opened, are logged and swallowed.
        /// </summary>
        public void Close()
        {
            try
            {
                _keyReader.Close();
                _keyReader.Dispose();
                _keyReader = null;
                _IVReader.Close();
                _IVReader.Dispose();
                _IVReader = null;
            }
            catch (Exception ex)
            {
                Logger.Log("Exception raised in Close of securityDataAdaptor");
                Logger.Log(ex);
            }
        }
    }
}
