namespace QBSearchIndexer.DataModel
{
    /// <summary>
    /// Interface that provides the 'PrepareNameForIndex' for the indexer..
    /// </summary>
    internal interface INameData
    {
        string[] SearchData { get; set; }
        /// <summary>
        /// This returns one string per category; VendorData returns five.
        /// </summary>
        string[] PrepareNameForIndex();
    }
}
