namespace QBExpenseTracker.Model
{
    /// <summary>
    /// Names of the tracker's actions, which the grid imports; none of the files uses a value of them.
    /// </summary>
    public static class QBExpenseTrackerEnvironment
    {
        public enum ExpenseTrackerAction
        {
        }

        public enum ExpenseTrackerSpecialActionType
        {
        }
    }
}
