namespace QBSearchIndexer.DataSearcher
{
    /// <summary>
    /// Represents the different filters used to search.
    /// The default value is 'None'
    /// </summary>
    public enum FilterType{ None, EqualTo, GreaterThan, LesserThan, InBetween }
}
