/*
 * Describes one member offered for a part. Warning is true only when WarningText has visible
 * characters, and both dates are nullable so a member can have no recent date.
 */
using System;
using static JW_Scheduler.UI_Objects.Enums;

namespace JW_Scheduler.Models
{
    public class SelectCLMMemberItem
    {
        public int MemberID { get; set; }

        public string WarningText { get; set; }
        public bool Away { get; set; }
        public bool Warning { get { return !string.IsNullOrWhiteSpace(WarningText); } }

        public string DisplayName { get; set; }
        public Gender Gender { get; set; }
        public Privilege Privilege { get; set; }

        public DateTime? RecentThisPart { get; set; }
        public DateTime? RecentAnySchoolPart { get; set; }

        public string Group { get; set; }
    }
}
