/*
 * Prints the text that Utilities.Strings returns for the key given as the only argument.
 */
using System;

namespace Host.Commands
{
    internal static class UtilitiesCommands
    {
        [HostCommand("message", "message <key>", "018 diagnostic message catalogue: the message for a key")]
        private static int Message(string[] args)
        {
            Console.WriteLine(new Utilities.Strings().GetString(args[0]));
            return 0;
        }
    }
}
