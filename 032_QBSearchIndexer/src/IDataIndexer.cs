using Lucene.Net.Analysis;
using Lucene.Net.Documents;
using Lucene.Net.Index;
using System;

namespace QBSearchIndexer
{

    /// <summary>
    /// Base interface for all Indexer.
    /// This interface has declarations specific to the Lucene indexer.
    /// </summary>
    public interface IDataIndexer
    {
        Analyzer Analyzer { get; set; }
        /// <summary>
        /// SuggestionDataIndexer creates Writer lazily from the directory that InitializeIndexer
        /// sets up, so InitializeIndexer must be called before the first use of Writer.
        /// </summary>
        IndexWriter Writer { get; set; }

	    /// <summary>
	    /// Initialize the Indexer
	    /// </summary>
	    /// <param name="companyFileLocation">Index location for the company file</param>
        void InitializeIndexer(System.String companyFileLocation);
	

        /// <summary>
        /// Starts the indexing operation
        /// </summary>
        void IndexData(object obj);
	

        /// <summary>
        /// Ending the indexing...
        /// </summary>
        void FinishIndexing();
    }
}
