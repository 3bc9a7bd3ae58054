namespace QBSearchIndexer{
    /// <summary>
    /// The IDataAdaptor interface.
    /// Adaptor that getthe data from Fenrivex and return the details to the Indexers.
    /// </summary>
    internal interface IDataAdaptor{        
		bool ExecuteCommand();
        /// <summary>
        /// ReadData returns an untyped object, so the adaptor and its consumer must agree on its
        /// type.
        /// </summary>
        object ReadData();
        void Close();
	}
}
