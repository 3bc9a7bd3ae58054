/*
 * Converts between a Schedule object and its abmc_scheduled_report_schedule database entity, in
 * both directions. Serialize copies the schedule fields and the email settings into the entity,
 * takes the recurrence from the schedule subtype, and appends one task row for each report in
 * every ScheduleReportTask. DeSerialize works the other way. If it receives no schedule, it builds
 * one whose subtype depends on the stored frequency, then creates a single ScheduleReportTask that
 * holds a report entry for each stored task row. Both methods trace any exception and return false
 * instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ScheduledTasks;
using SRModel;
using ManagedCommon.Utils.Tracing;

namespace ScheduledReports.Engine
{
    public class SybaseEntityHelper
    {
        /// <summary>
        /// Task rows are added to the entity's existing collection and never cleared first, so
        /// calling this twice on the same entity adds the rows twice.
        /// </summary>
        public bool Serialize(Schedule schedule, ref abmc_scheduled_report_schedule SybaseSchedule)
        {
            try
            {
                SybaseSchedule.schedule_frequency = 0;

                // The frequency is stored as the numeric value of the schedule type, and
                // DeSerialize compares it with Schedule.Type.DAILY and WEEKLY to choose the
                // subclass.
                SybaseSchedule.schedule_frequency = (short)schedule.GetScheduleType();
                SybaseSchedule.schedule_is_active_bool = schedule.IsActive;
                SybaseSchedule.last_attempted_datetime = schedule.LastAttemptActual;
                SybaseSchedule.schedule_last_attempt_status = (short)schedule.LastScheduleSuccess;
                SybaseSchedule.schedule_name = schedule.Name;
                SybaseSchedule.start_datetime = schedule.StartDateTime;
                SybaseSchedule.retry_count = (short)schedule.RetryCount;
                SybaseSchedule.email_notify_before_send_required_bool = schedule.ShowReminder;

                if (schedule is MonthlySchedule)
                {
                    SybaseSchedule.schedule_recurrence = (short)((MonthlySchedule)schedule).MonthRecurrence;
                }
                else if (schedule is WeeklySchedule)
                {
                    SybaseSchedule.schedule_recurrence = (short)((WeeklySchedule)schedule).WeekRecurrence;
                }
                else
                {
                    // A schedule that is neither monthly nor weekly is stored with a recurrence of
                    // 1.
                    SybaseSchedule.schedule_recurrence = (short)1;
                }
                

                // The email fields are overwritten for each ScheduleReportTask, so the last one's
                // settings are kept, while report rows from every task are appended.
                foreach (ScheduleTask mTask in schedule.Tasks)
                {
                    ScheduleReportTask reportTask = mTask as ScheduleReportTask;

                    if (reportTask != null)
                    {

                        SybaseSchedule.email_password = reportTask.PdfPassword;
                        SybaseSchedule.email_subject = reportTask.EmailSubject;
                        SybaseSchedule.email_body = reportTask.EmailBody;
                        // Example: recipients ["first", "second"] are stored as "first;second",
                        // which DeSerialize splits back into two entries.
                        SybaseSchedule.email_ids = string.Join(";", reportTask.EmailRecipients);
                        
                        foreach (ReportsExecutionEntity rTask in reportTask.ReportTasks)
                        {
                            abmc_scheduled_report_task SybaseTask = new abmc_scheduled_report_task();

                            // An Id of -1 marks a task that has not been stored yet. Such a row
                            // keeps its default task id and gets no last attempted time.
                            if (rTask.Id != -1)
                            {
                                SybaseTask.scheduled_report_task_id = rTask.Id;
                                if (rTask.LastAttemptedTime.HasValue)
                                {
                                    SybaseTask.last_attempted_time = rTask.LastAttemptedTime;
                                }
                            }
                            
                            // The status and error enums are stored as their numeric values, cast
                            // to short.
                            SybaseTask.last_status_code = (short)rTask.Status;
                            SybaseTask.last_error_code = (short)rTask.Error;
                            SybaseTask.report_name = rTask.MemorizedReportName;
                            SybaseSchedule.abmc_scheduled_report_task.Add(SybaseTask);

                        }

                    }
                    else
                    {
                        // Tasks of any other type are logged and not written to the entity.
                        TraceMessage.Error("SR: Unknown Task came for serialization. Task details - " + schedule.ToString());
                    }
                }
            }
            catch (Exception exn)
            {
                TraceMessage.Error("Failed at SybaseEntityHelper::Serialize" + exn.Message);
                // The entity may already be partly filled when this failure is returned.
                return false;
            }

            return true;
        }
        
        /// <summary>
        /// When a schedule is passed in, its object and subtype are kept and only the common fields
        /// are overwritten. Its recurrence is left unchanged.
        /// </summary>
        public bool DeSerialize(abmc_scheduled_report_schedule SybaseSchedule, ref Schedule schedule)
        {
            try
            {

                if (schedule == null)
                {
                    if (SybaseSchedule.schedule_frequency == (int)Schedule.Type.DAILY)
                    {
                        schedule = new DailySchedule();
                    }
                    else if (SybaseSchedule.schedule_frequency == (int)Schedule.Type.WEEKLY)
                    {
                        WeeklySchedule wSchedule = new WeeklySchedule();
                        wSchedule.WeekRecurrence = (int)SybaseSchedule.schedule_recurrence;
                        schedule = wSchedule;
                    }
                    else
                    {
                        // Any stored frequency that is neither the daily nor the weekly value,
                        // including unknown ones, produces a MonthlySchedule.
                        MonthlySchedule mSchedule = new MonthlySchedule();
                        mSchedule.MonthRecurrence = (int)SybaseSchedule.schedule_recurrence;
                        schedule = mSchedule;
                    }                    
                }

                schedule.ID = SybaseSchedule.schedule_id;
                schedule.IsActive = SybaseSchedule.schedule_is_active_bool;
                schedule.LastAttemptActual = SybaseSchedule.last_attempted_datetime;
                schedule.LastScheduleSuccess = (Schedule.LastStatus)SybaseSchedule.schedule_last_attempt_status;
                schedule.Name = SybaseSchedule.schedule_name;
                schedule.StartDateTime = SybaseSchedule.start_datetime;
                schedule.RetryCount = (int)SybaseSchedule.retry_count;
                schedule.ShowReminder = SybaseSchedule.email_notify_before_send_required_bool;
                // Any previous tasks are discarded, and exactly one ScheduleReportTask is added
                // below.
                schedule.Tasks = new List<ScheduleTask>();

                ScheduleReportTask reportTask = new ScheduleReportTask();
                reportTask.schedule = schedule;
                // When email_ids is null, EmailRecipients keeps whatever value the new task starts
                // with. An empty string would split into one empty entry.
                if (SybaseSchedule.email_ids != null)
                {
                    reportTask.EmailRecipients = SybaseSchedule.email_ids.Split(';').ToList();
                }
                reportTask.EmailBody = SybaseSchedule.email_body;
                reportTask.EmailSubject = SybaseSchedule.email_subject;
                reportTask.PdfPassword = SybaseSchedule.email_password;

                // The loop runs over a ToList copy of the entity's task rows.
                foreach (abmc_scheduled_report_task mTask in SybaseSchedule.abmc_scheduled_report_task.ToList())
                {
                    ReportsExecutionEntity rTask = new ReportsExecutionEntity();

                    // The test checks the row's schedule_id, not its own task id. Rows with a
                    // negative value are logged and left out.
                    if (mTask.schedule_id < 0)
                    {
                        TraceMessage.Error("SR: A report entity without a valid id is found. Skipping it");
                        continue;
                    }

                    rTask.Id = mTask.scheduled_report_task_id;
                    rTask.MemorizedReportName = mTask.report_name;
                    rTask.Status = (ReportsExecutionEntity.StatusCode)mTask.last_status_code;
                    rTask.Error = (ReportsExecutionEntity.ErrorCode)mTask.last_error_code;
                    if (mTask.last_attempted_time.HasValue)
                    {
                        rTask.LastAttemptedTime = mTask.last_attempted_time;
                    }
                    reportTask.ReportTasks.Add(rTask);
                }

                schedule.Tasks.Add(reportTask);

                
            }
            catch (Exception e)
            {
                TraceMessage.Error("Failed at SybaseEntityHelper::Serialize" + e.Message);
                // On failure the ref argument is set to null, even if the caller passed in an
                // existing schedule.
                schedule = null;    
                return false;
            }
            return true;
        }
    }    
    
}
