using System;
using System.Linq;

namespace QBSearchIndexer.DataModel
{
    class VendorData : INameData
    {
        /// <summary>
        /// The SearchData field - 
        /// 0 - NAME
        /// 1 - NAME_ON_CHECK
        /// 2 - TAX_IDENTIFIER
        /// 3 - VENDOR_TYPE
        /// 4 - FIRST_NAME,
        /// 5 - MIDDLE_INITIAL,
        /// 6 - LAST_NAME,
        /// 7 - TELEPHONE_NUM1,
        /// 8 - TELEPHONE_NUM2,
        /// 9 - CELLULAR_NUM,
        /// 10 - FAX_NUM,
        /// 11 - CITY,
        /// 12 - STATE,
        /// 13 - POSTAL_CODE,
        /// 14 - COUNTRY,
        /// 15 - EMAIL,
        /// 16 - EMAIL_SPACE_SEPARATED,
        /// 17 - EMAILCC,
        /// 18 - EMAILCC_SPACE_SEPARATED,
        /// 19 - ADDRESS_LINE1
        /// 20 - ADDRESS_LINE2
        /// 21 - ADDRESS_LINE3
        /// 22 - ADDRESS_LINE4
        /// 23 - ADDRESS_LINE5
        /// 24 - CONTACT1
        /// 25 - CONTACT2
        /// 26 - COMPANY_NAME
        /// 27 - ACCOUNT_NUM
        /// 28 - TERMS
        /// </summary>
        public string[] SearchData { get; set; }

        /// <summary>
        /// Vendor Fields
        /// </summary>
        private enum Fields { NAME, NAME_ON_CHECK, TAX_IDENTIFIER, VENDOR_TYPE,
                           /// <summary>
                           /// Member order must match the SearchData index order, because each
                           /// member's value is used directly as an index into SearchData.
                           /// </summary>
                           FIRST_NAME, MIDDLE_INITIAL, LAST_NAME,
                           TELEPHONE_NUM1, TELEPHONE_NUM2, CELLULAR_NUM, FAX_NUM,
                           CITY, STATE, POSTAL_CODE, COUNTRY,
                           EMAIL, EMAIL_SPACE_SEPARATED, EMAILCC, EMAILCC_SPACE_SEPARATED,
                           ADDRESS_LINE1,
                           ADDRESS_LINE2,
                           ADDRESS_LINE3,
                           ADDRESS_LINE4,
                           ADDRESS_LINE5,
                           CONTACT1,
                           CONTACT2,
                           COMPANY_NAME,
                           ACCOUNT_NUM,
                           TERMS,
                           /// <summary>
                           /// IS_HIDDEN must stay the last member, because PrepareNameForIndex
                           /// stops one short of the member count and so never indexes it.
                           /// </summary>
                           IS_HIDDEN
                         };

       
        /// <summary>
        /// Field groups.
        /// NameFields related to the 'Name' category in SearchIndexer
        /// FullNameFields related to the 'Full Name' category in SearchIndexer
        /// PhoneFields related to the 'Phone' category in SearchIndexer
        /// EmailFields related to the 'Email' category in SearchIndexer
        /// </summary>
        private Fields[] NameFields = { Fields.NAME, Fields.NAME_ON_CHECK };
        /// <summary>
        /// A field that is in none of these groups goes into the general-text category, slot 4.
        /// </summary>
        private Fields[] FullNameFields = { Fields.FIRST_NAME, Fields.MIDDLE_INITIAL, Fields.LAST_NAME };
        private Fields[] PhoneFields = { Fields.TELEPHONE_NUM1, Fields.TELEPHONE_NUM2, Fields.CELLULAR_NUM, Fields.FAX_NUM };
        private Fields[] EmailFields = { Fields.EMAIL, Fields.EMAIL_SPACE_SEPARATED, Fields.EMAILCC, Fields.EMAILCC_SPACE_SEPARATED };

        /// <summary>
        /// This function splits the search data values into different categories..
        /// This is the logic used to split the Vendor search data data
        /// </summary>
        /// <returns></returns>
        public string[] PrepareNameForIndex()
        {
            // Slots are 0 name, 1 full name, 2 phone, 3 email and 4 everything else. Each slot
            // starts null, and += on null just yields the appended text.
            string[] returnValue = new string[5];

            // The enum has 30 names, so i runs 0 to 28 and IS_HIDDEN is skipped. SearchData needs
            // at least 29 non-null entries here, or indexing or TrimEnd throws.
            for (int i = 0; i < Enum.GetNames(typeof(Fields)).Length - 1; i++)
            {
                // Parsing a numeric string gives the member with that value, so "7" gives
                // TELEPHONE_NUM1.
                Fields enumValue = (Fields)Enum.Parse(typeof(Fields), i.ToString());

                if (NameFields.Contains(enumValue))
                {
                    // Values are trimmed only at the end and appended with no separator, so "ACME
                    // " then "ACME CO" gives "ACMEACME CO".
                    returnValue[0] += SearchData[i].TrimEnd();
                }
                else if (FullNameFields.Contains(enumValue))
                {
                    returnValue[1] += SearchData[i].TrimEnd();
                }
                else if (PhoneFields.Contains(enumValue))
                {
                    returnValue[2] += SearchData[i].TrimEnd();
                }
                else if (EmailFields.Contains(enumValue))
                {
                    returnValue[3] += SearchData[i].TrimEnd();
                }
                else
                {
                    returnValue[4] += SearchData[i].TrimEnd();
                }
            }

            return returnValue;
        }
    }
}
