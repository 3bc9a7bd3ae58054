/*
 * Parses a semicolon-separated connection string into a user id, password, engine name and
 * database file name, and keeps the raw string in QbConnString for later use. The constructor
 * clears the parsed fields and stores the raw text before ProcessConnection fills them and sets
 * IsValid.
 */
using System;
using System.Linq;
using ManagedCommon.Utils.Tracing;

namespace ScheduledReports.Engine.DataAccess
{
    public class DbConnectionData
    {
        public string Uid { get; set; }
        public string Password { get; set; }
        public string FileName { get; set; }
        public string DataEngine { get; set; }
        public string SybaseConnection { get; set; }
        public string QbConnString { get; set; }
        public bool IsValid { get; set; }

        public DbConnectionData(string dbConnectionString, bool callFromQb)
        {
            IsValid = false;
            // Each parsed field starts empty, so a key that is absent from the string leaves its
            // field as an empty string rather than null.
            Uid = Password = FileName = DataEngine = string.Empty;
            QbConnString = dbConnectionString;
            ProcessConnection(dbConnectionString, callFromQb);
        }

        private void ProcessConnection(string con, bool callFromQb)
        {
            // Empty parts, such as the one after a trailing ';', match none of the tests below and
            // are ignored.
            string[] parts = con.Split(';');
            string strQuote = '\"'.ToString();
            foreach (var part in parts)
            {
                // Matching is by substring, not by key, so order matters: a part is claimed by the
                // first test it passes. All the text after the first '=' is kept, so a value may
                // itself contain '='.
                if (part.ToUpper().Contains("UID="))
                {
                    // Example: the part UID="dba" splits into UID and "dba", and removing the
                    // quote characters leaves dba.
                    Uid = part.Split(new[] { '=' }, 2)[1].Replace(strQuote, "");
                }
                else if (part.ToUpper().Contains("PWD="))
                {
                    Password = part.Split(new[] { '=' }, 2)[1].Replace(strQuote, "");
                }
                else if (part.ToUpper().Contains("ENG=") || part.ToUpper().Contains("SERVERNAME"))
                {
                    DataEngine = part.Split(new[] { '=' }, 2)[1].Replace(strQuote, "");
                }
                else if (part.ToUpper().Contains("DBF="))
                {
                    FileName = part.Split(new[] { '=' }, 2)[1].Replace(strQuote, "");
                }
            }
            // IsValid becomes true once the loop finishes, whichever keys were found.
            IsValid = true;
        }
    }
}
