/*
 * Masks the payroll item segment inside a search string with zeros.
 */
using QBSearchIndexer;
using System;

namespace QBSearchIndexer
{
    class PayrollItemStringParser
    {
        /// <summary>
        /// Finds the last two '^' characters, skips one character after the first, and takes the
        /// text up to the second. For "A^xPAY^B" the hats sit at 1 and 6, so the length is 6-1-2=3
        /// and "PAY" is taken. Every occurrence of it is replaced, giving "A^x000^B". Fewer than
        /// two hats, a length of 0 or less, or any exception all return the input unchanged.
        /// </summary>
        public static string GetPayrollItemSearchString(string inputString)
        {
            string outputString = inputString;
            try
            {
                int lastOccurenceOfHat = inputString.LastIndexOf("^");
                if (lastOccurenceOfHat != -1)
                {
                    int firstOccurenceOfHat = inputString.Substring(0, lastOccurenceOfHat).LastIndexOf("^");
                    if (firstOccurenceOfHat != -1)
                    {
                        int payrollItemStrLen = (lastOccurenceOfHat - firstOccurenceOfHat) - 2;
                        if (payrollItemStrLen > 0)
                        {
                            string payrollItemStr = inputString.Substring(firstOccurenceOfHat + 2, payrollItemStrLen);
                            string payrollItemPadding = new string('0', payrollItemStrLen);
                            outputString = inputString.Replace(payrollItemStr, payrollItemPadding);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                outputString = inputString; // if anything goes wrong then send back input string
            }

            return outputString;
        }
    }
}
