/*
 * Splits one record of the other-names kind into five search strings, using its own column layout.
 * Each SearchData entry is matched by position to a Fields member and appended, end-trimmed, to
 * the name, full-name, phone, email or catch-all slot.
 */
using System;
using System.Linq;

namespace QBSearchIndexer.DataModel
{
    class OtherNameData : INameData
    {
        /// <summary>
        /// Needs at least 23 entries, NAME through COMPANY_NAME. Null entries make TrimEnd throw.
        /// </summary>
        public string[] SearchData { get; set; }

        /// <summary>
        /// Member numbers are SearchData indices. The trailing comma after IS_HIDDEN has no effect
        /// on the values.
        /// </summary>
        enum Fields
        {
            NAME,
            FIRST_NAME,
            MIDDLE_INITIAL,
            LAST_NAME,
            TELEPHONE_NUM1,
            TELEPHONE_NUM2,
            CELLULAR_NUM,
            FAX_NUM,
            CITY,
            STATE,
            POSTAL_CODE,
            COUNTRY,
            EMAIL,
            EMAIL_SPACE_SEPARATED,
            CONTACT1,
            CONTACT2,
            ACCOUNT_NUM,
            ADDRESS_LINE1,
            ADDRESS_LINE2,
            ADDRESS_LINE3,
            ADDRESS_LINE4,
            ADDRESS_LINE5,
            COMPANY_NAME,
            IS_HIDDEN,
        }

        Fields[] NameFields = new Fields[] { Fields.NAME };
        Fields[] FullNameFields = new Fields[] { Fields.FIRST_NAME, Fields.MIDDLE_INITIAL, Fields.LAST_NAME };
        Fields[] PhoneFields = new Fields[] { Fields.TELEPHONE_NUM1, Fields.TELEPHONE_NUM2, Fields.CELLULAR_NUM, Fields.FAX_NUM };
        /// <summary>
        /// This layout has no CC addresses, so only two fields feed the email slot.
        /// </summary>
        Fields[] EmailFields = new Fields[] { Fields.EMAIL, Fields.EMAIL_SPACE_SEPARATED };

        public string[] PrepareNameForIndex()
        {
            string[] returnValue = new string[5];
            // Covers 0 to 22 and leaves IS_HIDDEN (23) out. Contacts, account number and address
            // lines fall to slot 4.
            for (int index = 0; index < 23; index++)
            {
                Fields currentLoop = (Fields)Enum.Parse(typeof(Fields), index.ToString());
                if (NameFields.Contains(currentLoop))
                {
                    returnValue[0] += SearchData[index].TrimEnd();
                }
                else if (FullNameFields.Contains(currentLoop))
                {
                    returnValue[1] += SearchData[index].TrimEnd();
                }
                else if (PhoneFields.Contains(currentLoop))
                {
                    returnValue[2] += SearchData[index].TrimEnd();
                }
                else if (EmailFields.Contains(currentLoop))
                {
                    returnValue[3] += SearchData[index].TrimEnd();
                }
                else
                {
                    returnValue[4] += SearchData[index].TrimEnd();
                }
            }
            return returnValue;
        }
    }
}
