/*
 * Sorts grid rows of income transactions by their Num text. Compare casts both items and applies
 * the sort direction, CompareNatural walks the two strings side by side, and DigitRun consumes a
 * whole digit run while advancing the caller's index.
 */
using System;
using System.Collections;
using System.ComponentModel;
using QBExpenseTracker.Model;

namespace QBExpenseTracker.Controls
{
    /// <summary>
    /// Orders transactions by their number (Num) as people read it: runs of digits compare as numbers, the rest as
    /// text ignoring case, so "INV2" comes before "INV10" and "9" before "10".
    /// </summary>
    public class NaturalComparison : IComparer
    {
        private readonly ListSortDirection _direction;

        public NaturalComparison(ListSortDirection direction)
        {
            _direction = direction;
        }

        public int Compare(object x, object y)
        {
            // Both items must be QBAllIncomeTransactionEntity; any other object throws
            // InvalidCastException.
            int result = CompareNatural(((QBAllIncomeTransactionEntity)x).Num, ((QBAllIncomeTransactionEntity)y).Num);
            return _direction == ListSortDirection.Ascending ? result : -result;
        }

        private static int CompareNatural(string a, string b)
        {
            // A null Num sorts like an empty one, so it comes before any non-empty number.
            a = a ?? string.Empty;
            b = b ?? string.Empty;
            int i = 0, j = 0;
            while (i < a.Length && j < b.Length)
            {
                int result;
                if (char.IsDigit(a[i]) && char.IsDigit(b[j]))
                {
                    // After the zeros are trimmed, "007" equals "7". A longer run is the bigger
                    // number, and runs of equal length compare digit by digit, so long runs never
                    // need parsing and cannot overflow.
                    string runA = DigitRun(a, ref i).TrimStart('0');
                    string runB = DigitRun(b, ref j).TrimStart('0');
                    result = runA.Length != runB.Length ? runA.Length.CompareTo(runB.Length) : string.CompareOrdinal(runA, runB);
                }
                else
                {
                    result = char.ToUpperInvariant(a[i]).CompareTo(char.ToUpperInvariant(b[j]));
                    i++;
                    j++;
                }
                if (result != 0)
                    return result;
            }
            // When one string runs out, the one with characters left is larger: "INV" comes before
            // "INV2" (0 against 1 left).
            return (a.Length - i).CompareTo(b.Length - j);
        }

        private static string DigitRun(string text, ref int index)
        {
            int start = index;
            while (index < text.Length && char.IsDigit(text[index]))
                index++;
            return text.Substring(start, index - start);
        }
    }
}
