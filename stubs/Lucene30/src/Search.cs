// Stand-in for Lucene.Net 3.0.3 (stubs/Lucene30): queries, searching and filters, handing on to Lucene.Net 4.8.
// 4.8 filters work per index segment; a 3.0 filter gives the documents of the whole reader, so the segments' sets are
// joined at their document bases.
extern alias Lucene48;
using System;
using Lucene.Net.Documents;
using Lucene.Net.Index;
using L48 = Lucene48::Lucene.Net.Search;

namespace Lucene.Net.Search
{
    /// <summary>
    /// The 3.0 search types wrap their Lucene.Net 4.8 counterparts, pass calls through, and turn
    /// 4.8 results back into 3.0 hit lists and document sets.
    /// </summary>
    public class Query
    {
        internal readonly L48.Query Inner;

        internal Query(L48.Query inner)
        {
            Inner = inner;
        }
    }

    public class IndexSearcher : IDisposable
    {
        private readonly IndexReader m_reader;
        private readonly L48.IndexSearcher m_searcher;

        public IndexSearcher(IndexReader reader)
        {
            m_reader = reader;
            m_searcher = new L48.IndexSearcher(reader.Inner);
        }

        /// <summary>
        /// The n best matches of the query.
        /// </summary>
        public TopDocs Search(Query query, int n)
        {
            return new TopDocs(m_searcher.Search(query.Inner, n));
        }

        public Document Doc(int i)
        {
            return m_reader.Document(i);
        }

        /// <summary>
        /// The reader stays open: it was handed in, and its owner closes it.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class TopDocs
    {
        internal TopDocs(L48.TopDocs inner)
        {
            TotalHits = inner.TotalHits;
            // Only each hit's document number is carried over; Lucene.Net 3.0.3 also gives
            // ScoreDoc a Score and TopDocs a MaxScore, which this stub drops.
            ScoreDocs = Array.ConvertAll(inner.ScoreDocs, scoreDoc => new ScoreDoc(scoreDoc.Doc));
        }

        public int TotalHits { get; private set; }
        public ScoreDoc[] ScoreDocs { get; private set; }
    }

    public class ScoreDoc
    {
        internal ScoreDoc(int doc)
        {
            Doc = doc;
        }

        public int Doc { get; private set; }
    }

    /// <summary>
    /// Lucene.Net 3.0.3 lets callers subclass Filter through its abstract GetDocIdSet; here the
    /// internal abstract Inner means only this file's filters can derive from it.
    /// </summary>
    public abstract class Filter
    {
        internal abstract L48.Filter Inner { get; }

        /// <summary>
        /// The reader's live documents that pass the filter.
        /// </summary>
        public DocIdSet GetDocIdSet(IndexReader reader)
        {
            var bits = new Lucene48::Lucene.Net.Util.FixedBitSet(reader.MaxDoc);
            foreach (Lucene48::Lucene.Net.Index.AtomicReaderContext leaf in reader.Inner.Leaves)
            {
                L48.DocIdSet set = Inner.GetDocIdSet(leaf, leaf.AtomicReader.LiveDocs);
                L48.DocIdSetIterator docs = set != null ? set.GetIterator() : null;
                if (docs == null)
                {
                    continue;
                }
                for (int doc = docs.NextDoc(); doc != DocIdSetIterator.NO_MORE_DOCS; doc = docs.NextDoc())
                {
                    bits.Set(leaf.DocBase + doc);
                }
            }
            return new DocIdSet(bits);
        }
    }

    /// <summary>
    /// The documents that match a query.
    /// </summary>
    public class QueryWrapperFilter : Filter
    {
        private readonly L48.Filter m_filter;

        public QueryWrapperFilter(Query query)
        {
            m_filter = new L48.QueryWrapperFilter(query.Inner);
        }

        internal override L48.Filter Inner
        {
            get { return m_filter; }
        }
    }

    /// <summary>
    /// The documents whose numeric field lies in a range; an open bound is null.
    /// </summary>
    public sealed class NumericRangeFilter<T> : Filter where T : struct, IComparable<T>
    {
        private readonly L48.Filter m_filter;

        internal NumericRangeFilter(L48.Filter filter)
        {
            m_filter = filter;
        }

        internal override L48.Filter Inner
        {
            get { return m_filter; }
        }
    }

    public static class NumericRangeFilter
    {
        public static NumericRangeFilter<int> NewIntRange(string field, int? min, int? max, bool minInclusive, bool maxInclusive)
        {
            return new NumericRangeFilter<int>(L48.NumericRangeFilter.NewInt32Range(field, NumericField.DefaultPrecisionStep, min, max, minInclusive, maxInclusive));
        }

        public static NumericRangeFilter<float> NewFloatRange(string field, int precisionStep, float? min, float? max, bool minInclusive, bool maxInclusive)
        {
            return new NumericRangeFilter<float>(L48.NumericRangeFilter.NewSingleRange(field, precisionStep, min, max, minInclusive, maxInclusive));
        }
    }

    public class DocIdSet
    {
        private readonly L48.DocIdSet m_set;

        internal DocIdSet(L48.DocIdSet set)
        {
            m_set = set;
        }

        public DocIdSetIterator Iterator()
        {
            return new DocIdSetIterator(m_set.GetIterator());
        }
    }

    public class DocIdSetIterator
    {
        public const int NO_MORE_DOCS = int.MaxValue;

        internal readonly L48.DocIdSetIterator Inner;

        internal DocIdSetIterator(L48.DocIdSetIterator inner)
        {
            Inner = inner;
        }

        public int NextDoc()
        {
            return Inner.NextDoc();
        }

        public int DocID()
        {
            return Inner.DocID;
        }
    }
}
