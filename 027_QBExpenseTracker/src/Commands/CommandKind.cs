/*
 * Lists command kinds, and ExecuteQBCommand is the only member it defines.
 */
using System.Diagnostics.CodeAnalysis;

using QBExpenseTracker.DataAccess;
using QBExpenseTracker.Model;
using QBExpenseTracker.ViewModel;

namespace QBExpenseTracker.Commands
{
    public enum CommandKind { ExecuteQBCommand}
}
