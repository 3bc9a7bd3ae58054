/*
 * Searches a Lucene index kept beside a company file and groups the matching documents by entity
 * type. InitializeComponents opens a read-only reader, the query parser and one shared result set,
 * and records each document's entity type. SearchKeyword combines the keyword query with optional
 * date and amount ranges into one bit set and files each hit under its type in that result set.
 * Callers read hits through GetEnumerator after InitializeDataSecurity has set up decryption, and
 * ReleaseComponents closes the reader and searcher.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Lucene.Net.Analysis.Standard;
using Lucene.Net.Index;
using Lucene.Net.QueryParsers;
using Lucene.Net.Search;
using Lucene.Net.Store;
using Lucene.Net.Util;
using QBSearchIndexer.DataModel;



namespace QBSearchIndexer.DataSearcher
{
    public class QBIndexSearcher : IIndexSearcher, IEnumerable
    {
        string _indexDirectory = string.Empty;

        IndexReader _reader = null;
        IndexSearcher _searcher = null;
        QueryParser _parser = null;
        /// <summary>
        /// Maps document id to entity type number. It is filled once per InitializeComponents and
        /// used to sort every search hit.
        /// </summary>
        Dictionary<int, int> _docIdEntityTypeDict = null;
        /// <summary>
        /// Created once per InitializeComponents and refilled by each SearchKeyword. GetEnumerator
        /// returns this same object.
        /// </summary>
        QBIndexSearcherResultSet _resultSetIterator = null;

        public QBIndexSearcher(string companyFileLocation)
        {
            // A path "X" becomes "X.SearchIndex".
            _indexDirectory = companyFileLocation + ".SearchIndex";
        }

        /// <summary>
        /// Returns false both when no index exists and when opening the directory fails, because
        /// exceptions are only logged. The directory is closed in either case.
        /// </summary>
        public bool IsIndexValid()
        {
            bool ret = false;
            Lucene.Net.Store.Directory dir = null;
            try
            {
                dir = FSDirectory.Open(_indexDirectory);
                ret = IndexReader.IndexExists(dir);
            }
            catch (Exception ex)
            {
                Logger.Log("Exception raised in IsIndexValid of QBIndexSearcher");
                Logger.Log(ex);
            }
            finally
            {
                if (dir != null)
                {
                    try
                    {
                        dir.Dispose();
                    }
                    catch (Exception ex)
                    {
                        Logger.Log("Exception raised in IsIndexValid of QBIndexSearcher in finally block");
                        Logger.Log(ex);
                    }
                }
            }
            return ret;
        }

        public void InitializeComponents()
        {
            try
            {
                DirectoryInfo directoryInfo = new DirectoryInfo(_indexDirectory);
                Lucene.Net.Store.Directory dir = FSDirectory.Open(directoryInfo);
                // Opened read-only. The searcher, the result set and the type lookup all share
                // this reader, so they all see the same document ids.
                _reader = IndexReader.Open(dir, true);
                _searcher = new IndexSearcher(_reader);
                // Query terms without a field name search cumulative_search_data.
                _parser = new QueryParser(Lucene.Net.Util.Version.LUCENE_30, "cumulative_search_data", new StandardAnalyzer(Lucene.Net.Util.Version.LUCENE_30));
                _resultSetIterator = new QBIndexSearcherResultSet(_reader);
                // Allows patterns such as "*son", which QueryParser rejects by default.
                _parser.AllowLeadingWildcard = true;
                _docIdEntityTypeDict = new Dictionary<int, int>();
                // Must run last, because it reads through _reader and fills the dictionary created
                // just above.
                LoadInitialData();
            }
            catch (Exception ex)
            {
                Logger.Log("Exception raised in InitializeComponents of QBIndexSearcher");
                Logger.Log(ex);
                throw ex;
            }
        }

        public void InitializeDataSecurity(string key, string IV)
        {
            try
            {
                // Sets up the shared DataSecurity instance that the result set's Current uses on
                // each stored search_data value. This call must come before results are read.
                DataSecurity.Instance.InitializeDataSecurity(key, IV);
            }
            catch (Exception ex)
            {
                Logger.Log("Exception raised in InitializeDataSecurity of QBIndexSearcher with key, iv");
                Logger.Log(ex);
                throw ex;
            }
        }

        private void LoadInitialData()
        {
            try
            {
                // Covers every EntityTypes value, NONE included. A document whose entity_type term
                // matches no value gets no entry.
                foreach (var item in Enum.GetValues(typeof(EntityTypes)))
                {
                    int current = (int)(EntityTypes)item;
                    //add all docid with specific type to the dictionary.
                    TermDocs termDocs = _reader.TermDocs(new Term("entity_type", current.ToString()));
                    while (termDocs.Next())
                    {
                        // Add throws if a document carries two entity_type values. That aborts
                        // InitializeComponents through the rethrow below.
                        _docIdEntityTypeDict.Add(termDocs.Doc, current);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Log("Exception raised in LoadInitialData in QBIndexSearcher");
                Logger.Log(ex);
                throw ex;
            }
        }

        public Dictionary<int, List<int>> SearchKeyword(string keyword, FilterData filter = null)
        {
            try
            {
                NumericRangeFilter<int> dateFilter = null;
                NumericRangeFilter<float> amountFilter = null;
                Lucene.Net.Search.DocIdSet dateDocSet = null;
                Lucene.Net.Search.DocIdSet amountDocSet = null;
                // Empties every per-type list and cursor, so the previous search's results are
                // gone, including from the dictionary the caller received last time.
                _resultSetIterator.InitializeEnumerator();

                // A syntax error in the keyword throws ParseException, which is logged and
                // rethrown below.
                Lucene.Net.Search.Filter keywordFilter = new QueryWrapperFilter(_parser.Parse(keyword));

                // Dates arrive as digit strings and are compared as integers on transaction_date.
                // int.Parse throws FormatException on anything else.
                if (filter != null && (!string.IsNullOrEmpty(filter.FromDate) || !string.IsNullOrEmpty(filter.ToDate)))
                {
                    //date filter present
                    if (!string.IsNullOrEmpty(filter.FromDate) && string.IsNullOrEmpty(filter.ToDate))
                    {
                        // With only a start, the range is open above: FromDate "5" keeps values of
                        // 5 and up.
                        dateFilter = NumericRangeFilter.NewIntRange("transaction_date", int.Parse(filter.FromDate), null, true, false);
                    }
                    else if (!string.IsNullOrEmpty(filter.ToDate) && string.IsNullOrEmpty(filter.FromDate))
                    {
                        // With only an end, the range is open below and includes ToDate itself.
                        dateFilter = NumericRangeFilter.NewIntRange("transaction_date", null, int.Parse(filter.ToDate), false, true);
                    }
                    else
                    {
                        // Both bounds are inclusive.
                        dateFilter = NumericRangeFilter.NewIntRange("transaction_date", int.Parse(filter.FromDate), int.Parse(filter.ToDate), true, true);
                    }
                }

                //process amount filter

                if (filter != null && filter.FilterType != FilterType.None)
                {
                    // Amount2 is the bound for the one-sided and equality cases; Amount1 is read
                    // only for InBetween. Precision step 4 must match the step used when
                    // amount_amt was indexed.
                    if (filter.FilterType == FilterType.LesserThan)
                    {
                        // Strictly below Amount2: with Amount2 10, a value of 9.99 passes but 10
                        // does not.
                        amountFilter = NumericRangeFilter.NewFloatRange("amount_amt", 4, null, filter.Amount2, true, false);
                    }
                    else if (filter.FilterType == FilterType.GreaterThan)
                    {
                        // Strictly above Amount2.
                        amountFilter = NumericRangeFilter.NewFloatRange("amount_amt", 4, filter.Amount2, null, false, true);
                    }
                    else if (filter.FilterType == FilterType.EqualTo)
                    {
                        // Exactly Amount2.
                        amountFilter = NumericRangeFilter.NewFloatRange("amount_amt", 4, filter.Amount2, filter.Amount2, true, true);
                    }
                    else if (filter.FilterType == FilterType.InBetween)
                    {
                        // From Amount1 to Amount2, with both ends included.
                        amountFilter = NumericRangeFilter.NewFloatRange("amount_amt", 4, filter.Amount1, filter.Amount2, true, true);
                    }
                    else
                    {
                        // Any other FilterType aborts the search. The outer catch logs the
                        // exception and rethrows it.
                        throw new InvalidOperationException("wrong parameter in amount filter");
                    }
                }


                // Starts from every document that matches the keyword. The bits are sized to
                // MaxDoc so that any document id fits.
                OpenBitSetDISI searchResults = new OpenBitSetDISI(keywordFilter.GetDocIdSet(_reader).Iterator(), _reader.MaxDoc);
                //fully qualify the docid in the bitset with date filter.
                if (dateFilter != null)
                {
                    dateDocSet = dateFilter.GetDocIdSet(_reader);
                    // The in-place intersection keeps only ids that also fall inside the date
                    // range.
                    searchResults.InPlaceAnd(dateDocSet.Iterator());
                }

                //fully qualify the docid in the bitset with amount filter.
                if (amountFilter != null)
                {
                    amountDocSet = amountFilter.GetDocIdSet(_reader);
                    searchResults.InPlaceAnd(amountDocSet.Iterator());
                }

                Lucene.Net.Search.DocIdSetIterator iterator = searchResults.Iterator();
                int docId = 0;

                // A bit set iterates in ascending id order, so each per-type list ends up sorted.
                while (iterator.NextDoc() != DocIdSetIterator.NO_MORE_DOCS)
                {
                    try
                    {
                        docId = iterator.DocID();
                        // Appends the id to its type's list; for example, doc 7 of type 2 goes to
                        // ResultTypeCount[2].
                        _resultSetIterator.ResultTypeCount[_docIdEntityTypeDict[docId]].Add(docId);
                    }
                    catch (KeyNotFoundException ex)
                    {
                        // An id missing from the type map is logged and skipped rather than
                        // failing the whole search.
                        Logger.Log("KeyNotFoundException raised in SearchKeyword of QBIndexSearcher");
                        Logger.Log(ex);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Log("Exception raised in SearchKeyword of QBIndexSearcher");
                Logger.Log(ex);
                throw ex;
            }

            // Returns the result set's own dictionary, not a copy, so the next search clears it.
            return _resultSetIterator.ResultTypeCount;
        }

        public string GetLastIndexRefreshTime()
        {
            string ret = string.Empty;
            try
            {
                //get score docs
                QueryParser parser = new QueryParser(Lucene.Net.Util.Version.LUCENE_30, "SearchDataRefreshTime", new StandardAnalyzer(Lucene.Net.Util.Version.LUCENE_30));
                // The fixed term goes through StandardAnalyzer before it is matched against
                // SearchDataRefreshTime. Only the top hit is used.
                Lucene.Net.Search.Query query = parser.Parse("LastIndexTime");
                Lucene.Net.Search.ScoreDoc[] hits = _searcher.Search(query, 1).ScoreDocs;

                if (hits.Length > 0)
                {
                    // Keeps the text between the first and second '=', e.g. "a=b" gives "b". A
                    // value without '=' throws, and that is rethrown below. With no hits, the
                    // empty string is returned.
                    ret = _searcher.Doc(hits[0].Doc).Get("SearchDataRefreshTime").Split('=').ElementAt(1);
                }
            }
            catch (Exception ex)
            {
                Logger.Log("Exception raised in GetLastIndexRefreshTime of QBIndexSearcher");
                Logger.Log(ex);
                throw ex;
            }
            return ret;
        }

        public IEnumerator GetEnumerator()
        {
            // Returns the shared result set. Its parameterless MoveNext throws
            // NotImplementedException, so readers call MoveNext(EntityTypes) on it instead of
            // using foreach.
            return _resultSetIterator;
        }

        public void ReleaseComponents()
        {
            // Exceptions are logged, not rethrown. After this, InitializeComponents must run again
            // before any search.
            try
            {
                if (_resultSetIterator != null)
                {
                    _resultSetIterator.Dispose();
                }
                if (_docIdEntityTypeDict != null)
                {
                    _docIdEntityTypeDict.Clear();
                    _docIdEntityTypeDict = null;
                }
                _parser = null;
                if (_searcher != null)
                {
                    // A searcher built on an existing reader does not close that reader, so the
                    // reader is disposed separately below.
                    _searcher.Dispose();
                    _searcher = null;
                }
                if (_reader != null)
                {
                    _reader.Dispose();
                    _reader = null;
                }
            }
            catch (Exception ex)
            {
                Logger.Log("Exception raised in ReleaseComponents of QBIndexSearcher");
                Logger.Log(ex);
            }
        }
    }
}
