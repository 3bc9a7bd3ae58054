// Stand-in for Lucene.Net 3.0.3 (stubs/Lucene30): the 3.0 analyzers, handing on to the Lucene.Net 4.8 ones.
extern alias Lucene48;
using Version = Lucene.Net.Util.Version;

namespace Lucene.Net.Analysis
{
    /// <summary>
    /// A 3.0 analyzer: holds the 4.8 analyzer that does the work.
    /// </summary>
    public abstract class Analyzer
    {
        internal readonly Lucene48::Lucene.Net.Analysis.Analyzer Inner;

        internal Analyzer(Lucene48::Lucene.Net.Analysis.Analyzer inner)
        {
            Inner = inner;
        }

        public void Close()
        {
            Inner.Dispose();
        }
    }
}

namespace Lucene.Net.Analysis.Standard
{
    /// <summary>
    /// The standard analyzer of the given version (tokenizer, lower case and English stop words).
    /// </summary>
    public class StandardAnalyzer : Analyzer
    {
        public StandardAnalyzer(Version matchVersion)
            : base(new Lucene48::Lucene.Net.Analysis.Standard.StandardAnalyzer(Lucene.Net.Util.Versions.ToLucene48(matchVersion)))
        {
        }
    }
}
