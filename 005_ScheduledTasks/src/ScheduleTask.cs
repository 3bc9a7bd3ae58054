namespace ScheduledTasks
{
    /// <summary>
    /// A piece of work run when its schedule is due; a schedule holds its tasks in Schedule.Tasks.
    /// </summary>
    public class ScheduleTask
    {
        /// <summary>The schedule that runs this task.</summary>
        public Schedule schedule;
    }
}
