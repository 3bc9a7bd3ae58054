using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Host
{
    /// <summary>
    /// Marks a static method <c>int M(string[] args)</c> of the Host as one command: a job of a part, run with the
    /// input given on the command line. Each part keeps its commands in its own file under Commands/.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class HostCommandAttribute : Attribute
    {
        public HostCommandAttribute(string name, string usage, string job)
        {
            Name = name;
            Usage = usage;
            Job = job;
        }

        public string Name { get; }
        public string Usage { get; }
        public string Job { get; }
    }

    /// <summary>
    /// The start program: plays the native host's part for each job.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            var commands = typeof(Program).Assembly.GetTypes()
                .SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                .Select(m => new { Method = m, Command = m.GetCustomAttribute<HostCommandAttribute>() })
                .Where(c => c.Command != null)
                .OrderBy(c => c.Command.Name, StringComparer.Ordinal)
                .ToList();
            var chosen = args.Length == 0 ? null : commands.FirstOrDefault(c => string.Equals(c.Command.Name, args[0], StringComparison.OrdinalIgnoreCase));
            if (chosen == null)
            {
                Console.WriteLine("Usage: Host <command> [args]");
                Console.WriteLine("Commands:");
                foreach (var c in commands)
                    Console.WriteLine("  {0,-60} {1}", c.Command.Usage, c.Command.Job);
                return args.Length == 0 ? 0 : 1;
            }
            try
            {
                return (int)chosen.Method.Invoke(null, new object[] { args.Skip(1).ToArray() });
            }
            catch (TargetInvocationException ex)
            {
                Console.Error.WriteLine(ex.InnerException.GetType().FullName + ": " + ex.InnerException.Message);
                return 2;
            }
        }
    }
}
