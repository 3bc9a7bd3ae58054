using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using PTQModel;
using Sap.Data.SQLAnywhere;
using TaskQueue.DataAccess;
using TaskQueue.PTQTaskFactory;

namespace TaskQueue
{
    /// <summary>Queues tasks in the company file's task queue (tq_task_queue).</summary>
    public static class AddTask
    {
        /// <summary>The machine a machine-specific task belongs to.</summary>
        public static string GetMachineID()
        {
            return Environment.MachineName;
        }

        /// <summary>Queues a task of this machine, to run from the start time (UTC, yyyy-MM-dd HH:mm:ss) until expiry.</summary>
        public static bool AddMachineSpecificTask(TASK_TYPE taskType, string taskData, LINKED_ENTITY_TYPE linkedEntityType, string taskOwnerValue,
            int retryCount, string startTime, string expiryTime)
        {
            using (SAConnection connection = TaskQueueDb.Open())
            using (SACommand command = connection.CreateCommand())
            {
                command.CommandText = "INSERT INTO tq_task_queue (task_type, task_data, linked_entity_type, task_owner_type, task_owner_value, retries_left, start_date, expiry_date) VALUES (?, ?, ?, ?, ?, ?, ?, ?)";
                foreach (object value in new object[] { TaskHelper.GetTaskTypeString(taskType), taskData, linkedEntityType.ToString(),
                    TaskHelper.GetTaskOwnerTypeAsString(TASK_OWNER_TYPE.TASK_OWNER_MACHINE_SPECIFIC), taskOwnerValue, retryCount, startTime, expiryTime })
                {
                    command.Parameters.Add(new SAParameter { Value = value });
                }
                return command.ExecuteNonQuery() == 1;
            }
        }
    }

    /// <summary>
    /// Runs the queue: each of this machine's tasks that is due (started, not expired) once. A task that completes
    /// leaves the queue; one that does not stays for its next retry until it has none left.
    /// </summary>
    public static class TaskProcessor
    {
        private const string TimeFormat = "yyyy-MM-dd HH:mm:ss";

        public static int RunDueTasks(DateTime utcNow)
        {
            var due = new List<tq_task_queue>();
            using (SAConnection connection = TaskQueueDb.Open())
            {
                using (SACommand command = connection.CreateCommand())
                {
                    command.CommandText = "SELECT task_id, task_type, task_data, retries_left FROM tq_task_queue WHERE task_owner_type = ? AND task_owner_value = ? AND start_date <= ? AND expiry_date > ? AND retries_left > 0 ORDER BY task_id";
                    string now = utcNow.ToString(TimeFormat, CultureInfo.InvariantCulture);
                    foreach (string value in new[] { TaskHelper.GetTaskOwnerTypeAsString(TASK_OWNER_TYPE.TASK_OWNER_MACHINE_SPECIFIC), AddTask.GetMachineID(), now, now })
                        command.Parameters.Add(new SAParameter { Value = value });
                    using (IDataReader reader = command.ExecuteReader())
                        while (reader.Read())
                            due.Add(new tq_task_queue { task_id = Convert.ToInt64(reader[0]), task_type = (string)reader[1], task_data = reader[2] as string, retries_left = Convert.ToInt32(reader[3]) });
                }
                foreach (tq_task_queue task in due)
                {
                    bool done = task.task_type == TaskHelper.GetTaskTypeString(TASK_TYPE.EMV_DOWNLOAD) && new EMVDownloadTaskGeneric(task).Execute();
                    using (SACommand command = connection.CreateCommand())
                    {
                        command.CommandText = done || task.retries_left <= 1 ? "DELETE FROM tq_task_queue WHERE task_id = ?" : "UPDATE tq_task_queue SET retries_left = retries_left - 1 WHERE task_id = ?";
                        command.Parameters.Add(new SAParameter { Value = task.task_id });
                        command.ExecuteNonQuery();
                    }
                }
            }
            return due.Count;
        }
    }

    /// <summary>The company file's task queue, opened with the host's connection string.</summary>
    internal static class TaskQueueDb
    {
        public static SAConnection Open()
        {
            var connection = new SAConnection(new TQDataAccessLayer(new DbConnectionData(QBProxy.Instance.DBConnectionString, true)).Connection);
            connection.Open();
            return connection;
        }
    }
}
