/*
 * Holds one candidate row for choosing a member for an assignment. Warning is derived from
 * WarningText, so null, empty or whitespace-only text means no warning.
 */
using MicroMvvm;
using System;
using static JW_Scheduler.UI_Objects.Enums;

namespace JW_Scheduler.Models
{
    class SelectAssignmentMemberItem
    {
        public int MemberID { get; set; }

        public string WarningText { get; set; }
        public bool Warning { get { return !string.IsNullOrWhiteSpace(WarningText); } }
        public bool Away { get; set; }

        public string Name { get; set; }
        public JW_Scheduler.UI_Objects.Enums.Privilege Privilege { get; set; }

        public DateTime? RecentThisAssignment { get; set; }

        public string PublicTalksCanGive { get; set; }
    }
}
