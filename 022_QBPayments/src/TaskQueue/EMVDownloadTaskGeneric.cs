using PTQModel;
using QBPayments.EMVParameterDownload;

namespace TaskQueue.PTQTaskFactory
{
    /// <summary>
    /// The EMV parameter download task: queued when a reader is first connected, it downloads the reader's parameter
    /// file and applies it (PTQTask).
    /// </summary>
    public class EMVDownloadTaskGeneric : ITask
    {
        /// <summary>Minutes after queuing that the task starts.</summary>
        public const int START_DELAY_MINS = 2;
        public const int VALIDITY_DAYS = 7;
        public const int RETRY_CNT = 3;

        /// <summary>The task's data: the parameter file's version the reader has, none yet.</summary>
        public const string DUMMY_TQ_DATA = "12345678";

        public EMVDownloadTaskGeneric(tq_task_queue task)
        {
            tqTaskObject = task;
        }

        public tq_task_queue tqTaskObject { get; private set; }

        /// <summary>True when the reader has the current parameters (updated, or nothing new to apply).</summary>
        public bool Execute()
        {
            UpdateStatus status = new PTQTask().DownloadAndApplyUpdates(this);
            return status == UpdateStatus.UPDATE_SUCCEEDED || status == UpdateStatus.FILE_NOT_MODIFIED;
        }
    }
}
