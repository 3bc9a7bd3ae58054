/*
 * Splits one customer record into five search strings. SearchData holds the record's column values
 * by position, and the Fields enum gives each position its meaning. PrepareNameForIndex walks
 * those positions and uses the four field-group arrays to put each value into the name, full-name,
 * phone, email or catch-all slot, then returns the five slots.
 */
using System;
using System.Linq;

namespace QBSearchIndexer.DataModel
{
    public class CustomerData : INameData
    {
        /// <summary>
        /// Must be set before PrepareNameForIndex and must hold at least 42 entries, from IS_JOB
        /// through SHIPTO_ADDRESS_LINE5. A null entry makes TrimEnd throw.
        /// </summary>
        public string[] SearchData { get; set; }
        /// <summary>
        /// Each member's number is the SearchData index of its column, so reordering or inserting
        /// members changes which value lands in which slot.
        /// </summary>
        enum Fields
        {
            IS_JOB,
            NAME,
            JOB_NAME,
            CUSTOMER_TYPE,
            SALES_REP,
            ITEM_NAME,
            SALES_TAX_CODE,
            PRICE_LEVEL,
            PAYMENT_METHOD,
            JOB_TYPE,
            CREDIT_LIMIT,
            JOB_DESCRIPTION,
            FIRST_NAME,
            MIDDLE_INITIAL,
            LAST_NAME,
            ACCOUNT_NUM,
            TERMS,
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
            EMAILCC,
            EMAILCC_SPACE_SEPARATED,
            ADDRESS_LINE1,
            ADDRESS_LINE2,
            ADDRESS_LINE3,
            ADDRESS_LINE4,
            ADDRESS_LINE5,
            CONTACT1,
            CONTACT2,
            COMPANY_NAME,
            SHIPTO_ADDRESS_LINE1,
            SHIPTO_ADDRESS_LINE2,
            SHIPTO_ADDRESS_LINE3,
            SHIPTO_ADDRESS_LINE4,
            SHIPTO_ADDRESS_LINE5,
            IS_HIDDEN
        }

        Fields[] NameFields = new Fields[] { Fields.NAME, Fields.JOB_NAME };
        Fields[] FullNameFields = new Fields[] { Fields.FIRST_NAME, Fields.MIDDLE_INITIAL, Fields.LAST_NAME };
        Fields[] PhoneFields = new Fields[] { Fields.TELEPHONE_NUM1, Fields.TELEPHONE_NUM2, Fields.CELLULAR_NUM, Fields.FAX_NUM };
        Fields[] EmailFields = new Fields[] { Fields.EMAIL, Fields.EMAIL_SPACE_SEPARATED, Fields.EMAILCC, Fields.EMAILCC_SPACE_SEPARATED };

        public string[] PrepareNameForIndex()
        {
            // The slots are name, full name, phone, email and everything else. A slot that
            // receives no value stays null.
            string[] returnValue = new string[5];
            // Runs from 1 to 41, so IS_JOB (0) and IS_HIDDEN (42) are never indexed.
            for (int index = 1; index < 42; index++)
            {
                // Parsing the digit string gives the member whose number equals index, e.g. 17
                // gives TELEPHONE_NUM1.
                Fields currentLoop = (Fields)Enum.Parse(typeof(Fields), index.ToString());
                if (NameFields.Contains(currentLoop))
                {
                    // Values are end-trimmed and joined with no separator: NAME "Acme  " and
                    // JOB_NAME "Job1" give "AcmeJob1".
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
