/*
 * Contract for a data source that loads entity data and raises AllTransactionLoadCommand with load
 * arguments.
 */
using System;

namespace QBExpenseTracker.DataAccess
{
    public interface IQBExpenseTrackerEntityData
    {
         void LoadMoneyBarEntityData();

         event EventHandler<QBExpenseTracker.Commands.QBExpenseTrackerAllTransactionLoadCmdArgs> AllTransactionLoadCommand;
    }
}
