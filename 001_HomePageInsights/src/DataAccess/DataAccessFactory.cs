namespace HomePageInsights.DataAccess
{
    /// <summary>
    /// Class that will generate a <see cref="IDataAccess" /> accessor object with factory pattern.
    /// </summary>
    public class DataAccessFactory
    {
        /// <summary>
        /// Returns a new data access object of <see cref="DataAccessType" />.
        /// </summary>
        /// <param name="type">The dataaccess type.</param>
        /// <returns><see cref="IDataAccess" /> object.</returns>
        public static IDataAccess GetDataAccessObj(DataAccessType type)
        {
            // Any value other than real or mock falls through to a real data access object.
            switch (type)
            {
                case DataAccessType.real:
                    return new RealDataAccess();

                case DataAccessType.mock:
                    return new MockDataAccess();
            }

            // Each call creates a new instance; nothing is cached or shared between callers.
            return new RealDataAccess();
        }
    }
}
