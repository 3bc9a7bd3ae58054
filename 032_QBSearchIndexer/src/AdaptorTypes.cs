namespace QBSearchIndexer
{
    /// <summary>
    /// Represents different Data adaptor types
    /// </summary>
    public enum AdaptorTypes
    {
        /// <summary>
        /// SearchData is 0, so it is the default value of AdaptorTypes.
        /// </summary>
        SearchData,
        SecurityData,            
        NONE
    }
}
