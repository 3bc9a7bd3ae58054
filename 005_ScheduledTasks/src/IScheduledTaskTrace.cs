namespace ScheduledTasks
{
    /// <summary>
    /// A logger that receives the scheduler's messages; ScheduledTaskTrace.Tracer holds one.
    /// </summary>
    public interface IScheduledTaskTrace
    {
        void Info(string message);
        void Error(string message);
        void Debug(string message);
        void Warning(string message);
    }
}
