/*
 * Plain row describing one person offered for a CLM part choice, with their recent part dates,
 * gender, privilege and group. Its one computed member is Warning, which is true only when
 * WarningText has visible text. It raises no change notices.
 */
using static JW_Scheduler.UI_Objects.Enums;
using System;
using System.Runtime.CompilerServices;
using System.ComponentModel;

namespace JW_Scheduler.Models
{
    public class SelectCLMPersonItem
    {
        public int PersonID { get; set; }
        public string WarningText { get; set; }
        public bool Away { get; set; }
        /// <summary>
        /// True only when WarningText is non-null and has non-whitespace text; null, empty or
        /// all-space text gives false.
        /// </summary>
        public bool Warning { get => !string.IsNullOrWhiteSpace(WarningText); }
        public string DisplayName { get; set; }
        public Gender Gender { get; set; }
        public Privilege Privilege { get; set; }
        public DateTime? RecentThisPart { get; set; } = null;
        public DateTime? RecentAnySchoolPart { get; set; } = null;
        public DateTime? RecentAssistantPart { get; set; } = null;
        public string Group { get; set; }
    }
}
