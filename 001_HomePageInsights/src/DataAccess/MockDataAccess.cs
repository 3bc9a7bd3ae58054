/*
 * Implements IDataAccess with a FetchData that always throws NotSupportedException.
 */
using System;

using System.Data;



namespace HomePageInsights.DataAccess
{
    public class MockDataAccess : IDataAccess
    {
        public IDataReader FetchData(QueryItem query)
        {
            throw new NotSupportedException();
        }
    }
}
