/*
 * Carries one row of search data: entity type and id, transaction date, amount and search text. It
 * can also produce an independent copy of itself.
 */
using System;
namespace QBSearchIndexer
{
    public class DocumentData : ICloneable
    {
        public EntityTypes entity_type;
        public int entity_id;
        public DateTime transaction_date;
        public decimal amount_amt;

        public string search_data = string.Empty;


        public DocumentData(EntityTypes entity_type, int entity_id, DateTime transaction_date, decimal amount_amt, string search_data)
        {
            this.entity_type = entity_type;
            this.entity_id = entity_id;
            this.transaction_date = transaction_date;
            this.amount_amt = amount_amt;
            this.search_data = search_data;
        }

        /// <summary>
        /// These defaults act as the 'no previous entity' marker that SearchDataIndexer checks
        /// through EntityTypes.NONE.
        /// </summary>
        public DocumentData()
        {
            entity_type = EntityTypes.NONE;
            entity_id = -1;
        }

        /// <summary>
        /// Fills placeholder values with EntityTypes.NONE; SearchDataAdaptor returns such a record
        /// when a row cannot be read, so that reading continues.
        /// </summary>
        public void DummyData()
        {
            entity_id = 0;      
            entity_type = EntityTypes.NONE;
            transaction_date = DateTime.Now;
            amount_amt = 0.0m;
            search_data = string.Empty;
        }

        /// <summary>
        /// MemberwiseClone copies every field; all of them are value types or an immutable string,
        /// so changing the copy never affects the original.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
