using System;

namespace QBSearchIndexer
{
    /// <summary>
    /// Indexer Types Enum..
    /// </summary>
    public enum IndexerTypes
    {
        /// <summary>
        /// SearchData is 0, so it is the default value of IndexerTypes.
        /// </summary>
        SearchData,
        SuggestionData,
        NONE
    }
}
