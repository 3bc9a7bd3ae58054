/*
 * Builds a Lucene index of suggestion words beside a company file. InitializeIndexer turns the
 * file path into the index folder and opens it. IndexData copies each term of the
 * cumulative_search_data field, read from the index one folder up, into its own document.
 * FinishIndexing optimizes and commits, then releases the writer, reader and directory. The writer
 * and reader are created lazily and both depend on the path set by InitializeIndexer, so it must
 * run first, and again after FinishIndexing disposes the directory.
 */
using System.IO;
using Lucene.Net.Analysis;
using Lucene.Net.Analysis.Standard;
using Lucene.Net.Documents;
using Lucene.Net.Index;
using Lucene.Net.Store;
using Version = Lucene.Net.Util.Version;

namespace QBSearchIndexer.DataIndexer
{
    /// <summary>
    /// Indexer class for Suggestion data.
    /// This class inherits from IDataIndexer interface
    /// </summary>
    public class SuggestionDataIndexer : IDataIndexer
    {
        /// <summary>
        /// Format template filled by InitializeIndexer; for C:\Data\Books.qbw it becomes
        /// C:\Data\Books.qbw.SearchIndex\SuggestionIndex.
        /// </summary>
        private string _indexDirectoryLocation = @"{0}\{1}.SearchIndex\SuggestionIndex";
        private Analyzer _analyzer;
        private IndexWriter _indexWriter;
        private Lucene.Net.Store.Directory _indexDirectory;
        private IndexReader _indexReader;
        public Analyzer Analyzer
        {
            get
            {
                if (_analyzer == null)
                {
                    _analyzer = new StandardAnalyzer(Version.LUCENE_30);
                }
                return _analyzer;
            }
            set { _analyzer = value; }
        }

        public IndexWriter Writer
        {
            get 
            {
                if(_indexWriter == null)
                {
                    // Passing true for create starts an empty index, replacing any existing one in
                    // the suggestion folder, so each run rebuilds it.
                    _indexWriter = new IndexWriter(_indexDirectory, Analyzer, true, IndexWriter.MaxFieldLength.UNLIMITED);
                }
                return _indexWriter; 
            }
            set { _indexWriter = value; }
        }

        public IndexReader Reader
        {
            get 
            {
                if(_indexReader == null)
                {
                    var dirInfo = new DirectoryInfo(_indexDirectoryLocation);
                    // Opens the parent folder, the .SearchIndex one in the example above,
                    // read-write; that index is the source IndexData reads terms from.
                    _indexReader = IndexReader.Open(FSDirectory.Open(dirInfo.Parent), false);
                }

                return _indexReader; 
            }
            set { _indexReader = value; }
        }

        public void InitializeIndexer(string companyFileLocation)
        {
            try
            {
                var fileInfo = new FileInfo(companyFileLocation);
                // The template is overwritten with the result, so its placeholders are filled only
                // by the first call on this instance.
                _indexDirectoryLocation = string.Format(_indexDirectoryLocation, fileInfo.DirectoryName, fileInfo.Name);

                var dirInfo = new DirectoryInfo(_indexDirectoryLocation);
                _indexDirectory = FSDirectory.Open(dirInfo);
            }
            catch (System.Exception e)
            {
                Logger.Log("Exception raised in InitializeIndexer of SuggestionDataIndexer");
                Logger.Log(e);
                throw e;
            }
        }

        public void IndexData(object obj)
        {
            try
            {
                //Add Search Suggestion data

                WordDictionary wordDictionary = new WordDictionary(Reader, "cumulative_search_data");
            
                Analyzer analyzer = new StandardAnalyzer(Version.LUCENE_30);
                var enumerator = wordDictionary.GetWordIterator();
                while(enumerator.MoveNext())
            	{
            		string word = enumerator.Current.ToString();
                    Document doc = new Document();
                    doc.Add(new Field("word", word, Field.Store.YES, Field.Index.ANALYZED));
                    Writer.AddDocument(doc);
            	}
            }
            catch (System.Exception e)
            {
                Logger.Log("Excpetion raised in IndexData of SuggestionDataIndexer");
                Logger.Log(e);
                throw e;
            }
        }

        public void FinishIndexing()
        {
            try
            {
                // Optimize merges segments before Commit persists them; nulling through the setter
                // lets a later Writer access create a fresh writer.
                Writer.Optimize();
                Writer.Commit();
                Writer.Dispose();
                Writer = null;

                Reader.Dispose();
                Reader = null;

                _indexDirectory.Dispose();
                _indexDirectory = null;
            }
            catch (System.Exception e)
            {
                Logger.Log("Excpetion raised in FinishIndexing of SuggestionDataIndexer");
                // Failures here are only logged, not rethrown.
                Logger.Log(e);
            }
        }
    }
}
