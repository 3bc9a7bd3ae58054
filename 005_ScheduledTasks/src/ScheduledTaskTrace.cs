using System;
using System.Reflection;


namespace ScheduledTasks
{
    /// <summary>
    /// Make scheduled task framework to be independant of any logger framework.
    /// </summary>
    public static class ScheduledTaskTrace
    {
        /// <summary>
        /// Objecct of trace/logger framwork
        /// </summary>
        public static Object Tracer { get; set; }

        /// <summary>
        /// Retrieves the method for the Tracer class through Reflection.
        /// </summary>
        /// <param name="functionName">Name of the function to retrieve.</param>
        /// <returns>Function as a MethodInfo instance if found, null otherwise.
        /// </returns>
        private static MethodInfo GetMethod(string functionName)
        {
            if ((functionName == null) || (functionName == string.Empty))
            {
                return null;
            }

            // Callers reach this only after checking Tracer is non-null.
            Type tracerType = Tracer.GetType();

            // If TracerApp type has been found.
            if (tracerType != null)
            {
                // The method is looked up by its explicit interface implementation name, namespace
                // plus ".IScheduledTaskTrace.Info" and so on, which is private, hence NonPublic |
                // Instance.
                string name = tracerType.UnderlyingSystemType.Namespace + functionName;
                return tracerType.GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance);
            }
            return null;
        }

        /// <summary>Logs the message through reflection of the tracer.
        /// </summary>
        /// <param name="methodName">The method to use to log the message.</param>
        /// <param name="message">Message to log.</param>
        private static void LogMessage(string methodName, string message)
        {
            // Empty messages are dropped on this path, while the direct interface call passes them
            // through.
            if ((methodName == null) || (methodName == string.Empty) ||
                (message == null) || (message == string.Empty)) {
                return;
                    }


            MethodInfo function = GetMethod(methodName);
            if (function != null)
            {
                // Invoke wraps any exception thrown by the tracer and rethrows it to the logging
                // caller.
                function.Invoke(Tracer, new object[] { message });
            }
        }

        /// <summary>Log the informational message if possible.</summary>
        /// <param name="message">The message to log</param>
        public static void Info(string message)
        {
            if (Tracer != null)
            {
                // A tracer implementing the interface is called directly; any other object is
                // tried by reflection, which lets a logger whose interface is a same-named type
                // from another assembly still receive messages.
                IScheduledTaskTrace tracer = Tracer as IScheduledTaskTrace;
                if (tracer != null)
                {
                    tracer.Info(message);
                    return;
                }

                LogMessage(".IScheduledTaskTrace.Info", message);
            }
        }

        /// <summary>Log the Error message if possible.</summary>
        /// <param name="message">The message to log</param>
        public static void Error(string message)
        {
            if (Tracer != null)
            {
                IScheduledTaskTrace tracer = Tracer as IScheduledTaskTrace;
                if (tracer != null)
                {
                    tracer.Error(message);
                    return;
                }

                LogMessage(".IScheduledTaskTrace.Error", message);
            }
        }

        /// <summary>Log the Debug message if possible.</summary>
        /// <param name="message">The message to log</param>
        public static void Debug(string message)
        {
            if (Tracer != null)
            {
                IScheduledTaskTrace tracer = Tracer as IScheduledTaskTrace;
                if (tracer != null)
                {
                    tracer.Debug(message);
                    return;
                }

                LogMessage(".IScheduledTaskTrace.Debug", message);
            }
        }

        /// <summary>Log the Warning message if possible.</summary>
        /// <param name="message">The message to log</param>
        public static void Warning(string message)
        {
            if (Tracer != null)
            {
                IScheduledTaskTrace tracer = Tracer as IScheduledTaskTrace;
                if (tracer != null)
                {
                    tracer.Warning(message);
                    return;
                }

                LogMessage(".IScheduledTaskTrace.Warning", message);
            }
        }
    }
}
