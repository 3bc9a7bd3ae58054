/*
 * Splits one employee record into the same five search strings as the other record classes: name,
 * full name, phone, email and everything else. Each SearchData value is matched by position to a
 * Fields member, trimmed at the end and appended to its slot.
 */
using System;
using System.Linq;

namespace QBSearchIndexer.DataModel
{
    class EmployeeData : INameData
    {
        /// <summary>
        /// Needs at least 29 entries, NAME through COMPANY_NAME. A null entry makes TrimEnd throw.
        /// </summary>
        public string[] SearchData { get; set; }
        /// <summary>
        /// Member numbers are SearchData indices, so this order must match the order of the
        /// record's columns.
        /// </summary>
        enum Fields
        {
            NAME,
            FIRST_NAME,
            MIDDLE_INITIAL,
            LAST_NAME,
            JOB_DESCRIPTION,
            DEPARTMENT,
            JOB_TITLE,
            BIRTH_DATE,
            ACCOUNT_NUM,
            TELEPHONE_NUM1,
            TELEPHONE_NUM2,
            FAX_NUM,
            PAGER_NUM,
            PAGER_PIN,
            CELLULAR_NUM,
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
            COMPANY_NAME,
            IS_HIDDEN
        }

        /// <summary>
        /// Only NAME fills slot 0 here, since this layout has no job name.
        /// </summary>
        Fields[] NameFields = new Fields[] { Fields.NAME };
        Fields[] FullNameFields = new Fields[] { Fields.FIRST_NAME, Fields.MIDDLE_INITIAL, Fields.LAST_NAME };
        Fields[] PhoneFields = new Fields[] { Fields.TELEPHONE_NUM1, Fields.TELEPHONE_NUM2, Fields.CELLULAR_NUM, Fields.FAX_NUM };
        Fields[] EmailFields = new Fields[] { Fields.EMAIL, Fields.EMAIL_SPACE_SEPARATED, Fields.EMAILCC, Fields.EMAILCC_SPACE_SEPARATED };

        public string[] PrepareNameForIndex()
        {
            string[] returnValue = new string[5];
            // Stops at 28, so IS_HIDDEN (29) is left out. BIRTH_DATE, PAGER_NUM, PAGER_PIN and the
            // address lines all fall to slot 4.
            for (int index = 0; index < 29; index++)
            {
                // For example, index 9 parses to TELEPHONE_NUM1, so SearchData[9] goes to the
                // phone slot.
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
