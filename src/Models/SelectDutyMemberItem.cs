/*
 * Describes one member offered for a duty. Warning is computed from WarningText, and
 * NeighborCongregationID is a string that defaults to empty rather than an integer.
 */
using System;

namespace JW_Scheduler.Models
{
    public class SelectDutyMemberItem
    {
        public int MemberID { get; set; }
        public int GroupID { get; set; }

        public string NeighborCongregationID { get; set; } = "";
        public string Name { get; set; } = "";

        public string WarningText { get; set; }
        public bool Warning { get { return !string.IsNullOrWhiteSpace(WarningText); } }
        public bool Away { get; set; }

        public DateTime? RecentThisDuty { get; set; }
    }
}
