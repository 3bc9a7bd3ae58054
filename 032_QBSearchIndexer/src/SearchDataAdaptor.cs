/*
 * Reads search rows from QBAdminGroup.v_search_data through the search-user connection and hands
 * them out one DocumentData at a time. The query orders rows by entity type and id, which
 * SearchDataIndexer relies on to merge consecutive rows of one entity into one document.
 * ExecuteCommand must run before ReadData, and Close releases the reader.
 */
using Sap.Data.SQLAnywhere;
using System;
using System.Data;

namespace QBSearchIndexer
{
    internal class SearchDataAdaptor : IDataAdaptor
    {
        IDataReader _dataReader = null;
        const string SearchDataQuery = "Select entity_type, entity_id, amount_amt, transaction_date, search_data from QBAdminGroup.v_search_data order by entity_type, entity_id";
        

        /// <summary>
        /// Requesting the command opens the search-user connection, which runs the grants on first
        /// use. It returns true or throws.
        /// </summary>
        public bool ExecuteCommand()
        {
            try
            {
                SACommand cmd = ConnectionManager.Instance.GetSearchUserConnectionCommand();
                cmd.CommandText = SearchDataQuery;
                _dataReader = cmd.ExecuteReader();
            }
            catch (Exception ex)
            {
                Logger.Log("Exception raised in ExecuteCommand of SearchDataAdaptor");
                Logger.Log(ex);
                throw ex;
            }
            return true;
        }

        /// <summary>
        /// Column indexes follow the order in SearchDataQuery. Returns null at the end of the rows,
        /// and also after a NullReferenceException; either ends the caller's loop. Any other
        /// failure, such as an unexpected column type, produces a placeholder record instead, so
        /// the caller keeps reading.
        /// </summary>
        public object ReadData()
        {
            DocumentData documentData = null;

            try
            {
                bool notEOF = _dataReader.Read();
                if (notEOF)
                {
                     
                    int entity_id = (int)_dataReader[1];
                    short entity_type = (short)_dataReader[0];
                    // A NULL amount is read as 0.
                    decimal amount = 0.0m;
                    if (!_dataReader[2].Equals(DBNull.Value))
                    {
                        amount = (decimal)_dataReader[2];
                    }

                    DateTime transaction_date = (DateTime)_dataReader[3];
                    string search_data = (string)_dataReader[4];

                    // For payroll items, the segment between the last two '^' characters is masked
                    // with zeros before indexing.
                    if ((EntityTypes)Enum.Parse(typeof(EntityTypes), entity_type.ToString()) == EntityTypes.PAYROLL_ITEM)
                    {
                        //to addpadding between ^ ^
                        search_data = PayrollItemStringParser.GetPayrollItemSearchString(search_data);
                    }

                    documentData = new DocumentData((EntityTypes)Enum.Parse(typeof(EntityTypes), entity_type.ToString()),
                                                entity_id,
                                                transaction_date,
                                                amount,
                                                search_data);                  
                    
                  
                }
            }
            catch (NullReferenceException ex)
            {
                Logger.Log("Null reference exception raised in ReadData of SearchDataAdaptor");
                Logger.Log(ex);               
            }
            catch (Exception ex)
            {
                Logger.Log("Exception raised in ReadData of SearchDataAdaptor");
                Logger.Log(ex);
                documentData = new DocumentData();
                documentData.DummyData(); // let it do end to end search for values on next iteration.
            }
            return documentData;
        }

        /// <summary>
        /// Errors are logged and swallowed; if closing fails, the reader field is not cleared.
        /// </summary>
        public void Close()
        {
            try
            {
                _dataReader.Close();
                _dataReader.Dispose();
                _dataReader = null;
            }
            catch (Exception ex)
            {
                Logger.Log("Exception raised in Close of SearchDataAdaptor");
                Logger.Log(ex);
            }
        }
    }
}
