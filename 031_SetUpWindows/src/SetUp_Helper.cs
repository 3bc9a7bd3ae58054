/*
 * Two immutable holders for setup data: an industry made of four strings and an account with a
 * numeric ID plus name, type and group strings. Each sets its fields only in its constructor,
 * exposes them through read-only properties and returns its name from ToString.
 */
using System;
namespace SetUp.Windows
{
    /// <summary>
    /// No setters exist, so changing any value means building a new instance.
    /// </summary>
    public class Industry
    {
        private string industryName;
        private string isSubIndustry;
        private string chartAcName;
        private string indType;

        /// <summary>
        /// Arguments are stored as given, with no null or empty checks, so any property may return
        /// null.
        /// </summary>
        public Industry(string indName, string isSubInd, string chartAccName, string indtype)
        {
            industryName = indName;
            isSubIndustry = isSubInd;
            chartAcName = chartAccName;
            indType = indtype;
        }

        #region Accessors
        public string IndustryName
        {
            get
            {
                return industryName;
            }
        }

        /// <summary>
        /// This is a string rather than a bool, so callers must compare its text.
        /// </summary>
        public string IsSubIndustry
        {
            get
            {
                return isSubIndustry;
            }
        }

        public string ChartAcName
        {
            get
            {
                return chartAcName;
            }
        }
        public string Type
        {
            get
            {
                return indType;
            }
        }
        #endregion

        /// <summary>
        /// WPF item controls fall back to ToString, so a bound Industry shows its name.
        /// </summary>
        public override string ToString()
        {
            return industryName;
        }
    }

    public class IndustryAccount
    {
        private int id;
        private string accountName;
        private string accountType;
        private string group;

        #region Accessors
        public int ID
        {
            get
            {
                return id;
            }
        }

        public string AccountName
        {
            get
            {
                return accountName;
            }
        }

        public string Type
        {
            get
            {
                return accountType;
            }
        }

        public string Group
        {
            get
            {
                return group;
            }
        }
        #endregion

        public IndustryAccount(int accID, string accName, string accType, string accGroup)
        {
            id = accID;
            accountName = accName;
            accountType = accType;
            group = accGroup;
        }

        /// <summary>
        /// As with Industry, list controls display the account name.
        /// </summary>
        public override string ToString()
        {
            return accountName;
        }
    }
}
