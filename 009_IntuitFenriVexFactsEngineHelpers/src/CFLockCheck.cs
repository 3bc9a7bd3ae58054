namespace Intuit.FenriVex.FactsEngine.Helpers
{
    using iAnywhere.Data.SQLAnywhere;
    using Intuit.FenriVex.FactsEngine.Helpers.Interfaces;

    /// <summary>
    /// The company file is locked when another process holds it for exclusive access: the database then refuses
    /// even a read, after a short wait.
    /// </summary>
    public class CFLockCheck : ICFLockCheck
    {
        private readonly string connectionString;

        public CFLockCheck(string dbConnString)
        {
            this.connectionString = dbConnString + ";Pooling=false;Connection Timeout=1";
        }

        public bool IsCompanyFileLockedAndInUse()
        {
            try
            {
                using (var connection = new SAConnection(this.connectionString))
                {
                    connection.Open();
                    using (SACommand command = connection.CreateCommand())
                    {
                        command.CommandText = "SELECT COUNT(*) FROM abmc_cf_facts";
                        command.CommandTimeout = 1;
                        command.ExecuteScalar();
                    }
                }
                return false;
            }
            catch (SAException ex)
            {
                // Other failures (no such file or table) are not a lock: opening the database reports them.
                return ex.Message.Contains("locked");
            }
        }
    }
}
