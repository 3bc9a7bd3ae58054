// Stand-in for the SQL Anywhere provider (stubs/SQLAnywhere): the connection string of a SQL Anywhere database
// (UID, PWD, ENG/ServerName, DBN, DBF ...). Each setting may be written under its short or its long name.
using System;
using System.Data.Common;

#if SAP
namespace Sap.Data.SQLAnywhere
#else
namespace iAnywhere.Data.SQLAnywhere
#endif
{
    public sealed class SAConnectionStringBuilder : DbConnectionStringBuilder
    {
        private static readonly string[] UserIdNames = { "UID", "UserID" };
        private static readonly string[] PasswordNames = { "PWD", "Password" };
        private static readonly string[] DatabaseFileNames = { "DBF", "DatabaseFile" };
        private static readonly string[] PoolingNames = { "Pooling" };

        public SAConnectionStringBuilder()
        {
        }

        public SAConnectionStringBuilder(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public string UserID
        {
            get { return GetSetting(UserIdNames); }
            set { SetSetting(UserIdNames, value); }
        }

        public string Password
        {
            get { return GetSetting(PasswordNames); }
            set { SetSetting(PasswordNames, value); }
        }

        /// <summary>
        /// The database file; here it is the SQLite file that holds the company data.
        /// </summary>
        internal string DatabaseFile
        {
            get { return GetSetting(DatabaseFileNames); }
            set { SetSetting(DatabaseFileNames, value); }
        }

        public bool Pooling
        {
            get
            {
                string pooling = GetSetting(PoolingNames);
                return string.IsNullOrEmpty(pooling) || pooling.Equals("true", StringComparison.OrdinalIgnoreCase)
                    || pooling.Equals("yes", StringComparison.OrdinalIgnoreCase) || pooling == "1";
            }
            set { SetSetting(PoolingNames, value ? "true" : "false"); }
        }

        private string GetSetting(string[] names)
        {
            foreach (string name in names)
            {
                object value;
                if (TryGetValue(name, out value))
                {
                    return Convert.ToString(value);
                }
            }
            return string.Empty;
        }

        private void SetSetting(string[] names, string value)
        {
            // The other spellings go, so the setting is held once, under its short name.
            foreach (string name in names)
            {
                Remove(name);
            }
            this[names[0]] = value;
        }
    }
}
