namespace Intuit.FenriVex.FactsEngine.Helpers
{
    /// <summary>
    /// This interface defines the basic method of Fact Engine Host
    /// </summary>
    internal interface IEngineHost
    {
        /// <summary>
        /// Initializes the engine with QBDataFile and the QBRunMode.
        /// </summary>
        /// <param name="qbContext">An instance of QBContext.</param>
        void Initialize(QBContext qbContext);

        /// <summary>
        /// Runs the Engine
        /// </summary>
        void Run();

        /// <summary>
        /// Aborts the Engine
        /// </summary>
        void Abort();
    }
}
