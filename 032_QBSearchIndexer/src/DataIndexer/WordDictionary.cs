/*
 * Walks the terms of one field of a Lucene index in sorted order through a non-generic
 * IEnumerator, where MoveNext reports whether another term exists and Current returns its text.
 */
using System;
using Lucene.Net.Index;
namespace QBSearchIndexer.DataIndexer
{

	internal class WordDictionary
	{
        internal IndexReader reader;
        internal System.String field;
        public WordDictionary(IndexReader reader, System.String field)
		{
			this.reader = reader;
			this.field = field;
		}
		
		//Word Iterator class...
        public System.Collections.IEnumerator GetWordIterator()
		{
			return new LuceneIterator(this);
		}
		
		public System.Collections.IEnumerator GetEnumerator()
		{
			return GetWordIterator();
		}
		
		internal sealed class LuceneIterator : System.Collections.IEnumerator
		{
			private TermEnum _termEnum;
			private Term _actualTerm;
            private bool _hasNextCalled = false;
			private WordDictionary enclosingInstance;

			public LuceneIterator(WordDictionary enclosingInstance)
			{
				this.enclosingInstance = enclosingInstance;
				try
				{
					// Positions the enumeration at the first term of this field, since an empty
					// text sorts before every other text of the same field.
					_termEnum = enclosingInstance.reader.Terms(new Term(enclosingInstance.field, ""));
				}
				catch (System.IO.IOException e)
				{
                    Logger.Log("IOException raised in LuceneIterator");
                    Logger.Log(e);
				}
			}
			
			// next()
			public System.Object Current
			{
				get
				{
                    // Current with no preceding MoveNext advances by itself, so repeated reads
                    // walk the terms, returning null at the end.
                    if (!_hasNextCalled)
                    {
                        MoveNext();
                    }

                    _hasNextCalled = false;

                    if (_actualTerm == null)
                        return null;
                    
                    return _actualTerm.Text;
				}
			}
			//hasNext()
            public bool MoveNext()
			{
                _hasNextCalled = true;
                _actualTerm = _termEnum.Term;
				
				if (_actualTerm == null)
					return false;
				System.String fieldname = _actualTerm.Field;
                // Terms sort by field first, so a term of another field ends this field: after
                // (cumulative_search_data, bolt) a term (name, x) returns false.
                _termEnum.Next();
                
                if (fieldname != enclosingInstance.field)
				{
					_actualTerm = null;
					return false;
				}
				return true;
			}

            public void Reset()
            {
                throw new System.NotSupportedException();
            }
		}
	}
}
