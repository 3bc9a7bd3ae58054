/*
 * Looks up word suggestions in a second Lucene index, stored in a SuggestionIndex folder under the
 * main search index. InitializeComponents opens a read-only reader, a parser on the word field and
 * an empty result set. Each SearchSuggestions call replaces that result set with the top hits for
 * the given text, and GetEnumerator hands it out so callers can foreach over the suggested words.
 * ReleaseComponents closes everything.
 */
using Lucene.Net.Analysis.Standard;
using Lucene.Net.Index;
using Lucene.Net.QueryParsers;
using Lucene.Net.Store;
using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;

namespace QBSearchIndexer.DataSearcher
{
    public class QBSuggestionSearcher : IIndexSearcher, IEnumerable
    {
        string _indexDirectory = string.Empty;

        IndexReader _reader = null;
        Lucene.Net.Search.IndexSearcher _searcher = null;
        QueryParser _parser = null;
        QBSuggestionSearcherResultSet _resultSetIterator = null;

        public QBSuggestionSearcher(string companyFileLocation)
        {
            // A path "X" becomes "X.SearchIndex\SuggestionIndex", a folder inside the main index
            // folder.
            _indexDirectory = companyFileLocation + @".SearchIndex\SuggestionIndex";
        }

        /// <summary>
        /// Returns false when the index is missing or the directory cannot be opened, because
        /// errors are only logged. The directory is closed in both cases.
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
                Logger.Log("Exception raised in IsIndexValid of QBSuggestionSearcher");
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
                        Logger.Log("Exception raised in IsIndexValid of QBSuggestionSearcher in finally block");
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
                _reader = IndexReader.Open(dir, true);
                _searcher = new Lucene.Net.Search.IndexSearcher(_reader);
                // Query terms without a field name search the word field. Leading wildcards stay
                // disallowed here, so text starting with '*' or '?' throws ParseException.
                _parser = new QueryParser(Lucene.Net.Util.Version.LUCENE_30, "word", new StandardAnalyzer(Lucene.Net.Util.Version.LUCENE_30));
                // Gives GetEnumerator an empty, non-null result before the first search.
                _resultSetIterator = new QBSuggestionSearcherResultSet(_reader);
            }
            catch (Exception ex)
            {
                Logger.Log("Exception raised in InitializeComponents of QBSuggestionSearcher");
                Logger.Log(ex);
                throw ex;
            }
        }

        public bool SearchSuggestions(string text, int count)
        {
            bool isValid = true;
            try
            {
                // Empty text returns false and keeps the previous result set. Null text throws,
                // and that is logged and rethrown below.
                if (text.Length > 0)
                {
                    Lucene.Net.Search.Query query = _parser.Parse(text);

                    _resultSetIterator = new QBSuggestionSearcherResultSet(_reader);
                    // count caps the number of hits kept, and the ids are copied in score order,
                    // best first. True is returned even when nothing matches.
                    _resultSetIterator.SuggestionResultDocs = _searcher.Search(query, count);
                    if (_resultSetIterator.SuggestionResultDocs.TotalHits > 0)
                    {
                        // Each search fills a new result set, so neither the doc ids nor the read
                        // position of earlier calls on the same instance carry over.
                        foreach (var scoreDoc in _resultSetIterator.SuggestionResultDocs.ScoreDocs)
                        {
                            _resultSetIterator.ResultDocIdList.Add(scoreDoc.Doc);
                        }
                    }
                }
                else
                {
                    isValid = false;
                }
            }
            catch (Exception ex)
            {
                Logger.Log("Exception raised in SearchSuggestions of QBSuggestionSearcher");
                Logger.Log(ex);
                throw ex;
            }
            return isValid;
        }

        public IEnumerator GetEnumerator()
        {
            // Returns the same object on every call and does not reset its position, so a second
            // foreach without a new search yields nothing.
            return _resultSetIterator;
        }

        public void ReleaseComponents()
        {
            // Errors are logged, not rethrown. After this, GetEnumerator returns null until
            // InitializeComponents runs again.
            try
            {
                if (_resultSetIterator != null)
                {
                    _resultSetIterator.Dispose();
                    _resultSetIterator = null;
                }
                _parser = null;
                if (_searcher != null)
                {
                    // The searcher was built on _reader and does not close it, so the reader is
                    // disposed next.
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
                Logger.Log("Exception raised in SearchSuggestions of QBSuggestionSearcher");
                Logger.Log(ex);
            }
        }
    }
}
