/*
 * Int-backed sort keys for lists: Name is 0, Balance 1, Date 2 and DocNumber 3.
 */
namespace QBExpenseTracker.Compare
{
    public enum ListSortCriteria :int { Name,Balance,Date,DocNumber};
}
