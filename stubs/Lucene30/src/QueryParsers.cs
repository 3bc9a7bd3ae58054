// Stand-in for Lucene.Net 3.0.3 (stubs/Lucene30): the classic query parser, handing on to Lucene.Net 4.8's.
extern alias Lucene48;
using System;
using Lucene.Net.Analysis;
using Lucene.Net.Search;
using Version = Lucene.Net.Util.Version;

namespace Lucene.Net.QueryParsers
{
    public class QueryParser
    {
        private readonly Lucene48::Lucene.Net.QueryParsers.Classic.QueryParser m_parser;

        public QueryParser(Version matchVersion, string field, Analyzer analyzer)
        {
            m_parser = new Lucene48::Lucene.Net.QueryParsers.Classic.QueryParser(Lucene.Net.Util.Versions.ToLucene48(matchVersion), field, analyzer.Inner);
        }

        public bool AllowLeadingWildcard
        {
            get { return m_parser.AllowLeadingWildcard; }
            set { m_parser.AllowLeadingWildcard = value; }
        }

        /// <summary>
        /// The query that the text states, on the parser's default field; text that is no query throws ParseException.
        /// </summary>
        public Query Parse(string query)
        {
            try
            {
                return new Query(m_parser.Parse(query));
            }
            catch (Lucene48::Lucene.Net.QueryParsers.Classic.ParseException ex)
            {
                throw new ParseException(ex.Message, ex);
            }
        }
    }

    public class ParseException : Exception
    {
        public ParseException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
