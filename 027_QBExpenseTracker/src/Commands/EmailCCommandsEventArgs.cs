using System;

namespace QBExpenseTracker.Commands
{
    /// <summary>
    /// A command of the batch e-mail window to the host; the sender is the item it is about.
    /// </summary>
    public class EmailCCommandsEventArgs : EventArgs
    {
        public EmailCCommandsEventArgs(CommandKind command)
        {
            Command = command;
        }

        public CommandKind Command { get; private set; }
    }
}
