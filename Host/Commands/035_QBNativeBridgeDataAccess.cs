/*
 * Calls any public CompanyFileInfoReader method by name on a new reader and prints what it
 * returns.
 */
using System;
using System.Linq;
using QBNativeBridge.DataAccess;

namespace Host.Commands
{
    internal static class QBNativeBridgeDataAccessCommands
    {
        [HostCommand("company-file-info", "company-file-info <CompanyFileInfoReader method> [argument]",
            "035 CompanyFileInfoReader: company file info / BOI JSON, EIN, its validity, realm ID, company GUID, PPP / loan / funding JSON")]
        private static int CompanyFileInfo(string[] args)
        {
            var reader = new CompanyFileInfoReader();
            // The name must match exactly, and the remaining arguments are passed as strings. They
            // must fit the parameter count and types, and an overloaded name throws
            // AmbiguousMatchException.
            Console.WriteLine(typeof(CompanyFileInfoReader).GetMethod(args[0]).Invoke(reader, args.Skip(1).Cast<object>().ToArray()));
            return 0;
        }
    }
}
