/*
 * Builds a one-document Lucene index of search suggestions next to the company file.
 * InitializeIndexer derives the folder from the company file path and opens it. IndexData ignores
 * its argument and writes a single document holding the suggestions CSV taken from the web
 * application state. FinishIndexing then optimizes, commits and releases the writer, analyzer and
 * directory. Calls must come in that order, since the writer is created lazily from the directory
 * set in InitializeIndexer.
 */
using Lucene.Net.Analysis;
using Lucene.Net.Analysis.Standard;
using Lucene.Net.Documents;
using Lucene.Net.Index;
using Lucene.Net.QueryParsers;
using Lucene.Net.Store;
using System;
using System.IO;
using System.Web;

namespace QBSearchIndexer.DataIndexer
{
    public class SuggestionDataIndexer : IDataIndexer
    {
        const string _suggestionsFolderName = "SearchSuggestions";
        /// <summary>
        /// Template for the folder path: directory, company file name and folder name, so file
        /// Shop.qbw in folder D yields D\Shop.qbw.SearchSuggestions. The formatted result
        /// overwrites this template, so only the first InitializeIndexer call on an instance sets
        /// the path.
        /// </summary>
        string _suggestionsDirectoryLocation = @"{0}\{1}.{2}";

        Analyzer _analyzer = null;
        public Analyzer Analyzer
        {
            get
            {
                if (_analyzer == null)
                {
                    _analyzer = new StandardAnalyzer(Lucene.Net.Util.Version.LUCENE_30);
                }
                return _analyzer;
            }
            set
            {
                _analyzer = value;
            }
        }

        IndexWriter _indexWriter = null;
        public IndexWriter Writer
        {
            get
            {
                if (_indexWriter == null)
                {
                    // create is true, so opening the writer replaces any index already stored in
                    // the folder.
                    _indexWriter = new IndexWriter(_indexDirectory, Analyzer, true, IndexWriter.MaxFieldLength.UNLIMITED);
                }
                return _indexWriter;
            }
            set
            {
                _indexWriter = value;
            }
        }

        Lucene.Net.Store.Directory _indexDirectory = null;

        public void InitializeIndexer(String companyFileLocation)
        {
            FileInfo f = new FileInfo(companyFileLocation);
           
            _suggestionsDirectoryLocation = string.Format(_suggestionsDirectoryLocation, f.DirectoryName, f.Name, _suggestionsFolderName);

            DirectoryInfo indexDirectoryInfo = new DirectoryInfo(_suggestionsDirectoryLocation);
            _indexDirectory = FSDirectory.Open(indexDirectoryInfo);
        }

        public void IndexData(object obj)
        {
            Singleton.GetSuggestionData();
            WriteIndex();
        }

        /// <summary>
        /// If HttpContext.Current or the suggestionsCSV entry is missing, the exception is logged
        /// and no document is added. Otherwise the whole CSV is stored and indexed as one
        /// untokenized term.
        /// </summary>
        void WriteIndex()
        {
            Document doc = new Document();            
            try
            {
                doc.Add(new Field("SuggestionsCSV", HttpContext.Current.Application["suggestionsCSV"].ToString(), Field.Store.YES, Field.Index.NOT_ANALYZED));
            }
            catch(Exception ex)
            {
                Logger.Log("Exception raised WriteIndex " + ex.Message + ex.StackTrace);
                return;
            }
            Writer.AddDocument(doc);
        }

        /// <summary>
        /// Failures are logged and swallowed, so the caller is not told when the commit failed.
        /// </summary>
        public void FinishIndexing()
        {
            try
            {
                Writer.Optimize();
                Writer.Commit();
                // release all held resources
                Writer.Dispose();
                Writer = null;
                Analyzer.Close();
                _indexDirectory.Dispose();
            }
            catch (Exception ex)
            {
                Logger.Log("Exception raised in FinishIndexing " + ex.Message + ex.StackTrace);
            }
        }

    }
}
