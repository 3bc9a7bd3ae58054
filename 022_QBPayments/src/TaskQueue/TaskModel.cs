using System;
using System.Data.EntityClient;
using System.Data.Objects;

namespace TaskQueue
{
    /// <summary>The model of an SPA migration task, from which IWebRequestFactory builds its request.</summary>
    public interface ISPATaskModel
    {
    }

    public enum TASK_TYPE
    {
        EMV_DOWNLOAD
    }

    /// <summary>Who runs a task: a machine-specific task runs on the machine that queued it.</summary>
    public enum TASK_OWNER_TYPE
    {
        TASK_OWNER_MACHINE_SPECIFIC
    }

    /// <summary>The company record a task is about.</summary>
    public enum LINKED_ENTITY_TYPE
    {
        NONE
    }

    /// <summary>A queued task as it runs: its row of the queue.</summary>
    public interface ITask
    {
        PTQModel.tq_task_queue tqTaskObject { get; }
    }
}

namespace TaskQueue.PTQTaskFactory
{
    public static class TaskHelper
    {
        public static string GetTaskOwnerTypeAsString(TASK_OWNER_TYPE ownerType)
        {
            return ownerType.ToString();
        }

        public static string GetTaskTypeString(TASK_TYPE taskType)
        {
            return taskType.ToString();
        }
    }
}

namespace PTQModel
{
    /// <summary>A row of the task queue (tq_task_queue).</summary>
    public class tq_task_queue
    {
        public long task_id { get; set; }
        public string task_type { get; set; }
        public string task_data { get; set; }
        public string linked_entity_type { get; set; }
        public string task_owner_type { get; set; }
        public string task_owner_value { get; set; }
        public int retries_left { get; set; }
        public DateTime start_date { get; set; }
        public DateTime expiry_date { get; set; }
    }

    /// <summary>
    /// The framework's object context over the task queue (container TQEntities). Mono's Entity Framework cannot load
    /// a model, so it is not created there (README); the queue's own code reads and writes the rows with SQL.
    /// </summary>
    public class TQEntities : ObjectContext
    {
        public TQEntities(EntityConnection connection)
            : base(connection, "TQEntities")
        {
        }

        public ObjectSet<tq_task_queue> tq_task_queue
        {
            get { return CreateObjectSet<tq_task_queue>("tq_task_queue"); }
        }
    }
}
