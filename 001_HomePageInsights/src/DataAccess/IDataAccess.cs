using System.Data;

namespace HomePageInsights.DataAccess
{
    /// <summary>
    /// Where the widgets' queries run: the company file (real) or nothing (mock).
    /// </summary>
    public enum DataAccessType
    {
        real,
        mock
    }

    /// <summary>
    /// Runs one widget query and gives its rows.
    /// </summary>
    public interface IDataAccess
    {
        IDataReader FetchData(QueryItem query);
    }
}
