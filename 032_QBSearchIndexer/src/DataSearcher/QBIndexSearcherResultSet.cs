/*
 * Holds the hits of one keyword search grouped by entity type and reads them back one at a time.
 * ResultTypeCount maps each entity type number to its document ids, and _typeIdPositionMap keeps a
 * separate cursor for each type. MoveNext(type) advances that type's cursor and marks the entry
 * that Current reads. Current loads the document, passes its stored search_data through
 * DataSecurity and splits the text into a table of fields. InitializeEnumerator must run before
 * each search fills the lists.
 */
using Lucene.Net.Documents;
using Lucene.Net.Index;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using QBSearchIndexer.DataModel;

namespace QBSearchIndexer.DataSearcher
{
    public class QBIndexSearcherResultSet : IGeneralResultSet, IEnumerator, IDisposable
    {
        IndexReader _reader;
        /// <summary>
        /// Filled by QBIndexSearcher.SearchKeyword, which returns this same dictionary to its
        /// caller.
        /// </summary>
        Dictionary<int, List<int>> _resultTypeCount = new Dictionary<int, List<int>>();
        public Dictionary<int, List<int>> ResultTypeCount
        {
            get { return _resultTypeCount; }
            set { _resultTypeCount = value; }
        }

        /// <summary>
        /// For each type, how many ids MoveNext(type) has handed out so far.
        /// </summary>
        Dictionary<EntityTypes, int> _typeIdPositionMap = new Dictionary<EntityTypes, int>();
        /// <summary>
        /// The type and list index that Current reads. It starts at NONE, index 0.
        /// </summary>
        KeyValuePair<EntityTypes, int> _currentTypePosition = new KeyValuePair<EntityTypes, int>(EntityTypes.NONE, 0);

        public QBIndexSearcherResultSet(IndexReader reader)
        {
            _reader = reader;
        }

        public void InitializeEnumerator()
        {
            try
            {
                // Clearing and then re-adding every EntityTypes value gives each type an empty
                // list and a cursor at zero, so later lookups by any type value find a key.
                ResultTypeCount.Clear();
                _typeIdPositionMap.Clear();
                foreach (var entityType in Enum.GetValues(typeof(EntityTypes)))
                {
                    ResultTypeCount.Add((int)entityType, new List<int>());
                    _typeIdPositionMap.Add((EntityTypes)entityType, 0);
                }
            }
            catch (Exception ex)
            {
                Logger.Log("Exception raised in InitializeEnumerator of QBIndexSearchResultSet");
                Logger.Log(ex);
                throw ex;
            }
        }

        #region IEnumerator

        public object Current
        {
            get
            {
                System.Collections.Hashtable ret = null;
                try
                {
                    ret = new System.Collections.Hashtable(5);
                    // Takes the id at the current type and index. If MoveNext(type) has not yet
                    // succeeded, this is index 0 of the NONE list, which may be empty; in that
                    // case control ends in the catch.
                    Document doc = _reader.Document(ResultTypeCount[(int)_currentTypePosition.Key][_currentTypePosition.Value]);

                    // The resulting text is comma-separated: type, id, date, amount, then the
                    // search text.
                    string[] decryptedSearchData = DataSecurity.Instance.Decrypt(doc.Get("search_data")).Split(',');
                    
                    ret["entity_id"] = decryptedSearchData[1]; //entity id;
                    ret["entity_type"] = decryptedSearchData[0];                                                                        
                    string date = decryptedSearchData[2];
                    // The date must match yyyyMMddHHmmss.fff exactly, otherwise the whole entry
                    // comes back null.
                    ret["transaction_date"] = DateTime.ParseExact(date, "yyyyMMddHHmmss.fff", CultureInfo.InvariantCulture);//transaction date
                    ret["amount_amt"] = decryptedSearchData[3]; //amount

                    // The search text can itself contain commas, which Split breaks apart. Parts
                    // from index 4 onward are joined again with commas, so seven parts give
                    // "p4,p5,p6".
                    if (decryptedSearchData.Length > 5)
                    {
                        int counter = 4;
                        string searchColumnString = string.Empty;
                        while (counter < decryptedSearchData.Length)
                        {
                            searchColumnString += decryptedSearchData[counter++] + ",";
                        }
                        // Drops the trailing comma that the loop adds.
                        ret["search_data"] = searchColumnString.Remove(searchColumnString.Length - 1);
                    }
                    else
                    {
                        ret["search_data"] = decryptedSearchData[4]; //search data
                    }


                }
                catch (Exception ex)
                {
                    Logger.Log("Exception raised in reading the current element from result set in QBIndexSearcherResultSet");
                    Logger.Log(ex);
                    // Any failure, such as fewer than five parts, yields null, so readers must
                    // check for it.
                    ret = null;
                }
                return ret;
            }
        }

        public bool MoveNext()
        {
            throw new NotImplementedException();
        }

        #endregion

        #region Custom Additions

        /// <summary>
        /// Example with two ids for a type: the first call moves the cursor to 1 and points Current
        /// at index 0. The second call moves it to 2 and index 1. The third finds 2 not below 2 and
        /// returns false, leaving Current unchanged. Each type has its own cursor, so types can be
        /// read interleaved, and an unknown type is logged and gives false.
        /// </summary>
        public bool MoveNext(EntityTypes type)
        {
            bool ret = false;
            try
            {
                if (_typeIdPositionMap[type] < _resultTypeCount[(int)type].Count)
                {
                    _typeIdPositionMap[type]++;
                    _currentTypePosition = new KeyValuePair<EntityTypes, int>(type, _typeIdPositionMap[type] - 1);
                    ret = true;
                }
            }
            catch (Exception ex)
            {
                Logger.Log("Exception raised in MoveNext(type) of QBIndexSearcherResultSet");
                Logger.Log(ex);
            }
            return ret;
        }

        #endregion

        #region empty functions

        public void Reset()
        {
            throw new NotImplementedException();
        }
        #endregion

        public int TotalResultCount()
        {
            int result = 0;
            try
            {
                // Before InitializeEnumerator or after Dispose, the first lookup fails and the sum
                // so far, 0, is returned.
                foreach (var item in Enum.GetValues(typeof(EntityTypes)))
                {
                    result += ResultTypeCount[(int)item].Count;
                }
            }
            catch (Exception ex)
            {
                Logger.Log("Exception raised in TotalResultCount of QBIndexSearcherResultSet");
                Logger.Log(ex);
            }
            return result;
        }

        /// <summary>
        /// Clears both dictionaries but keeps the objects, so InitializeEnumerator can refill them.
        /// The reader is left open for its owner.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (_resultTypeCount != null)
                {
                    _resultTypeCount.Clear();
                }
                if (_typeIdPositionMap != null)
                {
                    _typeIdPositionMap.Clear();
                }
            }
            catch (Exception ex)
            {
                Logger.Log("Exception raised in Dispose of QBIndexSearcherResultSet");
                Logger.Log(ex);
            }
        }
    }
}
