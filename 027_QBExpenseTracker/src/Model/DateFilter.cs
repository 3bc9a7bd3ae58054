/*
 * Date-range choices for filtering, stored as short. No member has an explicit value, so each
 * number is its position: Filter_By_All is 0, Filter_By_thisFiscalYear is 1, and the remaining
 * range members follow from 2.
 */
using System.Diagnostics.CodeAnalysis ;

namespace QBExpenseTracker.Model
{
    public enum DateFilter : short
    {
        //All      
        [SuppressMessage("Microsoft.Naming", "CA109:NoWarn")]
        Filter_By_All,
        Filter_By_thisFiscalYear,
        
        //smart Filtes

        Filter_By_90days,
        Filter_By_Today,
        Filter_By_ThisWeek,
        Filter_By_ThisMonth,
        Filter_By_ThisWeektodate,
        Filter_By_ThisMonthtodate,
        Filter_By_ThisQuater,
        Filter_By_ThisQuatertodate,
        Filter_By_ThisFiscalyeartodate,
        Filter_By_Yesterday,
        Filter_By_LastWeek,
        Filter_By_LastWeektodate,
        Filter_By_LastMonth,
        Filter_By_LastMonthtodate,
        Filter_By_LastFiscalQuater,
        Filter_By_LastFiscalQuatertodate,
        Filter_By_LastFiscalYear,
        Filter_By_LastFiscalYeartodate,
        Filter_By_NextWeek,
        Filter_By_Next4Week,
        Filter_By_NextMonth,
        Filter_By_NextFiscalQuater,
        Filter_By_NextFiscalYear,
        /// <summary>
        /// Listed last, so its value is 25; inserting members anywhere above it shifts that number.
        /// </summary>
        Filter_By_30days
        

    }
}
