using System;
using System.Linq;

namespace QBPayments.DataAccess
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

        /// <summary>
        /// IsValid is set true after any parse that does not throw. It does not check that any key
        /// was found.
        /// </summary>
        public DbConnectionData(string dbConnectionString, bool callFromQb)
        {
            IsValid = false;
            DataEngine = Password = Uid = FileName = string.Empty;
            QbConnString = dbConnectionString;
            ProcessConnection(dbConnectionString, callFromQb);
        }

        /// <summary>
        /// Parses the connection string and populate the class variables
        /// </summary>
        /// <param name="Con">Connection string to be parsed</param>
        private void ProcessConnection(string con, bool callFromQb)
        {
            // A part is matched by a substring anywhere in it, case-insensitively. All the text
            // after the first '=' is kept, so a value may itself contain '='.
            // A key with no '=' throws an index error.
            string[] parts = con.Split(';');
            string strQuote = '\"'.ToString();

            foreach (string part in parts)
            {
                if (part.ToUpper().Contains("UID="))
                {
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

            // When called from QB, the database file is left out, so the server's already-loaded
            // database is used.
            if (callFromQb)
            {
                SybaseConnection = string.Format("UserID={0};Password={1};servername={2}",
                        Uid, Password, DataEngine);
            }
            else
            {
                SybaseConnection = string.Format("UserID={0};Password={1};servername={2};DatabaseFile={3};",
                        Uid, Password, DataEngine, FileName);
            }

            IsValid = true;
        }
    }
}
