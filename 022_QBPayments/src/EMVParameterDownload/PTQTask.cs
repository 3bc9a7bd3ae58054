/*
 * Schedules the EMV parameter download as a queued task and performs that task's work.
 * AddEMVParameterFileDownloadTask makes sure one unexpired, machine-specific EMV_DOWNLOAD task
 * exists in the task-queue database, and records success in a static flag so later calls in the
 * same process skip the database. DownloadAndApplyUpdates is the task body. It passes the task's
 * data as the last-update time to FileDownloader, and only on DOWNLOAD_SUCCEEDED hands the saved
 * file path to ParameterUpdater. The downloader, updater and logger are settable properties
 * created by the constructor, so they can be replaced.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.IO;

using TaskQueue.PTQTaskFactory;
using TaskQueue;
using QBPayments.EmvLog;

namespace QBPayments.EMVParameterDownload
{
    public class PTQTask
    {
        /// <summary>
        /// Static, so it is shared by every PTQTask instance; once true, the add method returns
        /// true immediately without querying or adding.
        /// </summary>
        private static bool TaskAdded = false;
        public virtual bool AddEMVParameterFileDownloadTask()
        {
            if (TaskAdded == true)
            {
                return true;
            }

            string task_Owner_Type = TaskQueue.PTQTaskFactory.TaskHelper.GetTaskOwnerTypeAsString(TaskQueue.TASK_OWNER_TYPE.TASK_OWNER_MACHINE_SPECIFIC);
            string task_Owner_Value = TaskQueue.AddTask.GetMachineID();
            string taskString = TaskQueue.PTQTaskFactory.TaskHelper.GetTaskTypeString(TaskQueue.TASK_TYPE.EMV_DOWNLOAD);

            TaskQueue.DataAccess.TQDataAccessLayer dal = new TaskQueue.DataAccess.TQDataAccessLayer(new TaskQueue.DataAccess.DbConnectionData(TaskQueue.QBProxy.Instance.DBConnectionString, true));
            using (var SA_CONN = new Sap.Data.SQLAnywhere.SAConnection(dal.Connection))
            using (var ENTITY_CONN = new System.Data.EntityClient.EntityConnection(dal.workspace, SA_CONN))
            {
                PTQModel.TQEntities _TQEntities = new PTQModel.TQEntities(ENTITY_CONN);

                // Only tasks whose expiry is still in the future are counted, so after the
                // existing task expires a later call adds a new one.
                long tq_task_count = _TQEntities.tq_task_queue.Where(e => e.task_owner_type == task_Owner_Type && e.task_owner_value == task_Owner_Value && e.task_type == taskString && e.expiry_date > DateTime.UtcNow).
                                                                Select(e => e.task_id).LongCount();

                if (tq_task_count > 0 )
                {
                    TaskAdded = true;
                    return TaskAdded;
                }
            }

            // Both times are UTC: the start is delayed by START_DELAY_MINS and the expiry is
            // VALIDITY_DAYS ahead, formatted in 24-hour "yyyy-MM-dd HH:mm:ss".
            DateTime dtTaskStartTime = DateTime.UtcNow.AddMinutes(EMVDownloadTaskGeneric.START_DELAY_MINS);
            DateTime dtTaskExpdTime = DateTime.UtcNow.AddDays(EMVDownloadTaskGeneric.VALIDITY_DAYS);

            // Cleared before the attempt, so if AddMachineSpecificTask throws, the method returns
            // false and a later call tries again.
            TaskAdded = false;
            // this should add always
            try
            {
                TaskAdded = TaskQueue.AddTask.AddMachineSpecificTask(TaskQueue.TASK_TYPE.EMV_DOWNLOAD, // Task Type
                                                                    EMVDownloadTaskGeneric.DUMMY_TQ_DATA,  // Task Data
                                                                    TaskQueue.LINKED_ENTITY_TYPE.NONE,                                                        // Entity Type
                                                                    task_Owner_Value,  // Task Owner verification value
                                                                    EMVDownloadTaskGeneric.RETRY_CNT, // Default retries count
                                                                    dtTaskStartTime.ToString("yyyy-MM-dd HH:mm:ss"), // Task start time
                                                                    dtTaskExpdTime.ToString("yyyy-MM-dd HH:mm:ss")  // Task expiry time
                                                                    );

            }
            catch(Exception ex)
            {
                ManagedCommon.Utils.Tracing.TraceMessage.Error(ex.Message);
            }

            return TaskAdded;
        }



        // Parameter updation instance
        public ParameterUpdater EmvParameterUpdater
        {
            get;
            set;
        }

        // The params file downloader
        public FileDownloader Downloader
        {
            get;
            set;
        }

        // Logger instance
        public IEmvLogger Logger
        {
            get;
            set;
        }

        public PTQTask()
        {
            EmvParameterUpdater = new ParameterUpdater();
            Downloader = new FileDownloader();
            Logger = new EmvLogger();
        }

        /// <summary>
        /// First download updates then applies it to EMV device.
        /// </summary>
        /// <returns></returns>
        public UpdateStatus DownloadAndApplyUpdates(ITask taskObj)
        {
            // emv param down load updates from server
            // server provides update result and this param file
            // is applied to emv device
            // emv device must be connected for this update to be performed


            UpdateStatus rc = Downloader.DownloadAndSaveParameterFile(taskObj.tqTaskObject.task_data);

            // On these two results the device is never contacted and there is no file to remove.
            if ((rc == UpdateStatus.DOWNLOAD_FAILED || rc == UpdateStatus.FILE_NOT_MODIFIED))
            {
                return rc;
            }
            else if (rc == UpdateStatus.DOWNLOAD_SUCCEEDED)
            {
                rc = EmvParameterUpdater.UpdateDevice(Downloader.FilePath);
                if (rc == UpdateStatus.UPDATE_SUCCEEDED)
                {
                    Logger.Info("Successfully applied updates to EMV device.");
                }

                // The downloaded file is deleted whatever status UpdateDevice returns.
                File.Delete(Downloader.FilePath);
            }

            // A status other than the three handled above is returned unchanged.
            return rc;
        }
    }
}
