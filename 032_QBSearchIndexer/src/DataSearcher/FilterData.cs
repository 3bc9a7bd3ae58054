/*
 * Holds immutable filter settings for a search: date bounds kept as the strings passed in, a
 * filter type and two amounts. Amount1 is kept only when the type is InBetween and otherwise stays
 * 0, while Amount2 is always kept.
 */
namespace QBSearchIndexer.DataSearcher
{
    public class FilterData
    {
        public string FromDate { get; private set; }
        public string ToDate { get; private set; }
        public FilterType FilterType { get; private set; }
        public float Amount1 { get; private set; }
        public float Amount2 { get; private set; }

        public FilterData(string fromDateStr, string toDateStr, FilterType filterType, float amount1, float amount2)
        {
            FromDate = fromDateStr;
            ToDate = toDateStr;
            FilterType = filterType;
            if (filterType == global::QBSearchIndexer.DataSearcher.FilterType.InBetween)
            {
                Amount1 = amount1;
            }
            Amount2 = amount2;
        }
    }
}
