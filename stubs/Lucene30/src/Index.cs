// Stand-in for Lucene.Net 3.0.3 (stubs/Lucene30): index writer and reader, terms and their documents, handing on to
// Lucene.Net 4.8.
extern alias Lucene48;
using System;
using System.Collections.Generic;
using System.Linq;
using Lucene.Net.Analysis;
using Lucene.Net.Documents;
using L48 = Lucene48::Lucene.Net.Index;
using BytesRef = Lucene48::Lucene.Net.Util.BytesRef;
using Directory = Lucene.Net.Store.Directory;

namespace Lucene.Net.Index
{
    public sealed class Term
    {
        public Term(string field, string text)
        {
            Field = field;
            Text = text;
        }

        public string Field { get; private set; }
        public string Text { get; private set; }
    }

    public class IndexWriter : IDisposable
    {
        /// <summary>
        /// How many terms of a field are indexed; the callers index them all (4.8 has no limit of its own).
        /// </summary>
        public sealed class MaxFieldLength
        {
            public static readonly MaxFieldLength UNLIMITED = new MaxFieldLength();

            private MaxFieldLength()
            {
            }
        }

        private readonly L48.IndexWriter m_writer;

        /// <summary>
        /// A writer on the directory's index: a new, empty one when create is set, else the index that is there.
        /// </summary>
        public IndexWriter(Directory directory, Analyzer analyzer, bool create, MaxFieldLength maxFieldLength)
        {
            var config = new L48.IndexWriterConfig(Lucene48::Lucene.Net.Util.LuceneVersion.LUCENE_48, analyzer.Inner);
            config.OpenMode = create ? L48.OpenMode.CREATE : L48.OpenMode.APPEND;
            m_writer = new L48.IndexWriter(directory.Inner, config);
        }

        public void AddDocument(Document doc)
        {
            m_writer.AddDocument(doc.Inner);
        }

        /// <summary>
        /// Merges the index into one segment.
        /// </summary>
        public void Optimize()
        {
            m_writer.ForceMerge(1);
        }

        public void Commit()
        {
            m_writer.Commit();
        }

        public void Dispose()
        {
            m_writer.Dispose();
        }
    }

    public class IndexReader : IDisposable
    {
        internal readonly L48.IndexReader Inner;

        private IndexReader(L48.IndexReader inner)
        {
            Inner = inner;
        }

        /// <summary>
        /// A reader on the directory's last commit (4.8 readers delete nothing, so readOnly changes nothing).
        /// </summary>
        public static IndexReader Open(Directory directory, bool readOnly)
        {
            return new IndexReader(L48.DirectoryReader.Open(directory.Inner));
        }

        public static bool IndexExists(Directory directory)
        {
            return L48.DirectoryReader.IndexExists(directory.Inner);
        }

        public int MaxDoc
        {
            get { return Inner.MaxDoc; }
        }

        public Lucene.Net.Documents.Document Document(int n)
        {
            return new Lucene.Net.Documents.Document(Inner.Document(n));
        }

        /// <summary>
        /// The live documents that hold the term.
        /// </summary>
        public TermDocs TermDocs(Term term)
        {
            return new TermDocs(L48.MultiFields.GetTermDocsEnum(Inner, L48.MultiFields.GetLiveDocs(Inner), term.Field, new BytesRef(term.Text)));
        }

        /// <summary>
        /// The index's terms, ordered by field and then text, from the first one at or after the given term.
        /// </summary>
        public TermEnum Terms(Term term)
        {
            return new TermEnum(Inner, term);
        }

        public void Dispose()
        {
            Inner.Dispose();
        }
    }

    public sealed class TermDocs
    {
        private readonly L48.DocsEnum m_docs;

        internal TermDocs(L48.DocsEnum docs)
        {
            // null when no document holds the term
            m_docs = docs;
        }

        public bool Next()
        {
            return m_docs != null && m_docs.NextDoc() != L48.DocsEnum.NO_MORE_DOCS;
        }

        public int Doc
        {
            get { return m_docs.DocID; }
        }
    }

    /// <summary>
    /// Walks the terms of all fields as 3.0 did: the fields in order of their names, each field's terms in order.
    /// </summary>
    public sealed class TermEnum
    {
        private readonly L48.Fields m_fields;
        private readonly Queue<string> m_fieldNames;
        private string m_field;
        private L48.TermsEnum m_terms;
        private Term m_term;

        internal TermEnum(L48.IndexReader reader, Term start)
        {
            m_fields = L48.MultiFields.GetFields(reader);
            IEnumerable<string> names = m_fields ?? Enumerable.Empty<string>();
            m_fieldNames = new Queue<string>(names.Where(name => string.CompareOrdinal(name, start.Field) >= 0).OrderBy(name => name, StringComparer.Ordinal));
            if (m_fieldNames.Count > 0 && m_fieldNames.Peek() == start.Field)
            {
                m_terms = NextField();
                if (m_terms.SeekCeil(new BytesRef(start.Text)) != L48.TermsEnum.SeekStatus.END)
                {
                    SetTerm();
                    return;
                }
            }
            Next();
        }

        /// <summary>
        /// The current term; null once all are read.
        /// </summary>
        public Term Term
        {
            get { return m_term; }
        }

        public bool Next()
        {
            while (m_terms == null || !m_terms.MoveNext())
            {
                if (m_fieldNames.Count == 0)
                {
                    m_term = null;
                    return false;
                }
                m_terms = NextField();
            }
            SetTerm();
            return true;
        }

        private L48.TermsEnum NextField()
        {
            m_field = m_fieldNames.Dequeue();
            L48.Terms terms = m_fields.GetTerms(m_field);
            return terms != null ? terms.GetEnumerator() : L48.TermsEnum.EMPTY;
        }

        private void SetTerm()
        {
            m_term = new Term(m_field, m_terms.Term.Utf8ToString());
        }
    }
}
