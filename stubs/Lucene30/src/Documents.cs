// Stand-in for Lucene.Net 3.0.3 (stubs/Lucene30): documents and their fields, handing on to Lucene.Net 4.8.
extern alias Lucene48;
using L48 = Lucene48::Lucene.Net.Documents;

namespace Lucene.Net.Documents
{
    public sealed class Document
    {
        internal readonly L48.Document Inner;

        public Document()
            : this(new L48.Document())
        {
        }

        internal Document(L48.Document inner)
        {
            Inner = inner;
        }

        public void Add(AbstractField field)
        {
            Inner.Add(field.Inner);
        }

        /// <summary>
        /// The stored value of the field; null when the document stores none.
        /// </summary>
        public string Get(string name)
        {
            return Inner.Get(name);
        }
    }

    public abstract class AbstractField
    {
        internal abstract L48.Field Inner { get; }
    }

    /// <summary>
    /// A text field: stored or not; not indexed, indexed as one term, or analyzed into terms.
    /// </summary>
    public sealed class Field : AbstractField
    {
        public enum Store { YES, NO }

        public enum Index { NO, ANALYZED, NOT_ANALYZED }

        private readonly L48.Field m_field;

        public Field(string name, string value, Store store, Index index)
        {
            var type = new L48.FieldType();
            type.IsStored = store == Store.YES;
            type.IsIndexed = index != Index.NO;
            type.IsTokenized = index == Index.ANALYZED;
            m_field = new L48.Field(name, value, type);
        }

        internal override L48.Field Inner
        {
            get { return m_field; }
        }
    }

    /// <summary>
    /// A number indexed for range filters (trie terms, precision step 4); its value is set after it is made.
    /// </summary>
    public sealed class NumericField : AbstractField
    {
        /// <summary>3.0's default precision step, which range filters without their own step use too.</summary>
        internal const int DefaultPrecisionStep = 4;

        private readonly string m_name;
        private readonly Field.Store m_store;
        private readonly bool m_index;
        private L48.Field m_field;

        public NumericField(string name, Field.Store store, bool index)
        {
            m_name = name;
            m_store = store;
            m_index = index;
        }

        internal override L48.Field Inner
        {
            get { return m_field; }
        }

        public NumericField SetIntValue(int value)
        {
            m_field = new L48.Int32Field(m_name, value, CreateType(L48.NumericType.INT32));
            return this;
        }

        public NumericField SetFloatValue(float value)
        {
            m_field = new L48.SingleField(m_name, value, CreateType(L48.NumericType.SINGLE));
            return this;
        }

        private L48.FieldType CreateType(L48.NumericType numericType)
        {
            var type = new L48.FieldType();
            type.IsStored = m_store == Field.Store.YES;
            type.IsIndexed = m_index;
            type.IsTokenized = true;
            type.OmitNorms = true;
            type.IndexOptions = Lucene48::Lucene.Net.Index.IndexOptions.DOCS_ONLY;
            type.NumericType = numericType;
            type.NumericPrecisionStep = DefaultPrecisionStep;
            return type;
        }
    }
}
