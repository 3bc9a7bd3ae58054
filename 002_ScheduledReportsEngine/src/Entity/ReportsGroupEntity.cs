/*
 * A named group of selected reports. A group whose name is the empty string counts as global.
 */
using System.Collections.Generic;

namespace ScheduledReports.Engine.Entity
{
    public class ReportsGroupEntity
    {
        public List<ReportsSelectedEntity> ReportList = new List<ReportsSelectedEntity>();
        /// <summary>
        /// The list is assigned by reference, so the copy and the source share one list of reports.
        /// </summary>
        public ReportsGroupEntity(ReportsGroupEntity group)
        {
            ReportsGroupName = group.ReportsGroupName;
            ReportList = group.ReportList;
        }

        public ReportsGroupEntity()
        {
            // These assignments override the field initializer, so a default-constructed group has
            // a null ReportList.
            ReportsGroupName = null;
            ReportList = null;
        }

        public bool IsGlobal
        {
            get
            {
                // Only the empty string counts as global, so a null name, as set by the default
                // constructor, gives false.
                if (ReportsGroupName == string.Empty)
                {
                    return true;
                }
                return false;
            }
        }

        public string ReportsGroupName { set; get; }
    }
}
