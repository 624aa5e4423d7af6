/*
 * Row model for choosing a person for an assignment. Warning is true exactly when WarningText
 * holds non-whitespace text, so setting WarningText alone switches the warning on.
 */
using static JW_Scheduler.UI_Objects.Enums;
using System;

namespace JW_Scheduler.Models
{
    class SelectAssignmentPersonItem
    {
        public int PersonID { get; set; }
        public bool Warning { get { return !String.IsNullOrWhiteSpace(WarningText); } }
        public string WarningText { get; set; } //to set a custom text
        public bool Away { get; set; }
        public string Name { get; set; }
        public Privilege Privilege { get; set; }
        public DateTime? RecentThisAssignment { get; set; }
        public string PublicTalksCanGive { get; set; }
    }
}
