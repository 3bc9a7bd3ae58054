/*
 * Maps an IndexerTypes value to a new indexer: SearchData gives a SearchDataIndexer,
 * SuggestionData gives a SuggestionDataIndexer, and any other value returns null.
 */
using QBSearchIndexer.DataIndexer;

namespace QBSearchIndexer
{
    internal class SearchDataFactory
    {
        internal static IDataIndexer GetIndexerType(IndexerTypes type)
        {
            IDataIndexer indexer = null;

            switch(type)
            {
                case IndexerTypes.SearchData: indexer = new SearchDataIndexer();
                    break;
                case IndexerTypes.SuggestionData: indexer = new SuggestionDataIndexer();
                    break;
                default: break;
            }
            return indexer;
        }
    }
}
