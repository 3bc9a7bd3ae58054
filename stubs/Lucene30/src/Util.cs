// Stand-in for Lucene.Net 3.0.3 (stubs/Lucene30): the 3.0 versions and bit sets, handing on to Lucene.Net 4.8.
extern alias Lucene48;
using System;
using Lucene.Net.Search;

namespace Lucene.Net.Util
{
    /// <summary>
    /// The 3.0 versions the callers name.
    /// </summary>
    public enum Version
    {
        LUCENE_30
    }

    internal static class Versions
    {
        /// <summary>
        /// The 4.8 version of the same name, so that analyzers and parsers keep that version's behaviour.
        /// </summary>
        internal static Lucene48::Lucene.Net.Util.LuceneVersion ToLucene48(Version version)
        {
            return (Lucene48::Lucene.Net.Util.LuceneVersion)Enum.Parse(typeof(Lucene48::Lucene.Net.Util.LuceneVersion), version.ToString());
        }
    }

    /// <summary>
    /// A bit set over the documents of a reader, filled from a document id iterator.
    /// </summary>
    public class OpenBitSetDISI
    {
        private readonly Lucene48::Lucene.Net.Util.OpenBitSetDISI m_bits;

        public OpenBitSetDISI(DocIdSetIterator disi, int maxSize)
        {
            m_bits = new Lucene48::Lucene.Net.Util.OpenBitSetDISI(disi.Inner, maxSize);
        }

        /// <summary>
        /// Keeps only the documents that the iterator also gives.
        /// </summary>
        public void InPlaceAnd(DocIdSetIterator disi)
        {
            m_bits.InPlaceAnd(disi.Inner);
        }

        public DocIdSetIterator Iterator()
        {
            return new DocIdSetIterator(m_bits.GetIterator());
        }
    }
}
