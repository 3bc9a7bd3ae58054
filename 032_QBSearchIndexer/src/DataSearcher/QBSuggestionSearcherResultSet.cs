/*
 * Reads back the words found by one suggestion search. ResultDocIdList holds the hit document ids
 * in score order, MoveNext advances a forward-only position, and Current loads the stored word of
 * the document at that position.
 */
using Lucene.Net.Index;
using Lucene.Net.Search;
using System;
using System.Collections;
using System.Collections.Generic;


namespace QBSearchIndexer.DataSearcher
{
    public class QBSuggestionSearcherResultSet : IGeneralResultSet, IEnumerator, IDisposable
    {
        IndexReader _reader;
        TopDocs _suggestionResultDocs;
        public TopDocs SuggestionResultDocs
        {
            get
            {
                return _suggestionResultDocs;
            }
            set
            {
                _suggestionResultDocs = value;
            }
        }
        /// <summary>
        /// Created on first access, so reads after Dispose see an empty list rather than null.
        /// </summary>
        List<int> _resultDocIdList;
        public List<int> ResultDocIdList
        {
            get
            {
                if (_resultDocIdList == null)
                {
                    _resultDocIdList = new List<int>();
                }
                return _resultDocIdList;
            }
        }

        /// <summary>
        /// Always throws. This result set is filled by QBSuggestionSearcher through ResultDocIdList
        /// instead.
        /// </summary>
        public void InitializeEnumerator()
        {
            throw new NotImplementedException();
        }

        public QBSuggestionSearcherResultSet(IndexReader reader)
        {
            _reader = reader;
        }

        /// <summary>
        /// A value of -1 means before the first item, so MoveNext must be called before Current.
        /// </summary>
        int position = -1;
        public object Current
        {
            get
            {
                try
                {
                    // Before any successful MoveNext, or after Dispose has dropped the reader,
                    // this fails and the empty string is returned.
                    return _reader.Document(ResultDocIdList[position]).Get("word");
                }
                catch (Exception ex)
                {
                    Logger.Log("Exception raised while reading curent element in QBSuggestionSearcherResultSet");
                    Logger.Log(ex);
                    return string.Empty;
                }
            }
        }

        public bool MoveNext()
        {
            // With three ids, MoveNext succeeds three times (positions 0, 1, 2) and then returns
            // false. With no ids, it returns false at once.
            if (position < ResultDocIdList.Count - 1)
            {
                position++;
                return true;
            }
            return false;
        }

        public void Reset()
        {
            // Always throws, so a result set can be read only once; a new search creates a new
            // one.
            throw new NotImplementedException();
        }

        public void Dispose()
        {
            try
            {
                if (_resultDocIdList != null)
                {
                    _resultDocIdList.Clear();
                    _resultDocIdList = null;
                }
                // Drops the reference without closing the reader, which QBSuggestionSearcher owns
                // and disposes.
                _reader = null;
            }
            catch (Exception ex)
            {
                Logger.Log("Exception raised in Dispose of QBSuggestionSearcherResultSet");
                Logger.Log(ex);
            }
        }
    }
}
