/*
 * Plain data holders for choosing people for public talks and duties and for picking weeks and
 * years; they carry no logic apart from the derived warning flag of a duty candidate.
 */
using static JW_Scheduler.UI_Objects.Enums;
using System;

namespace JW_Scheduler.Models
{
    public class SelectPublicTalkPersonItem
    {
        public int PersonID { get; set; }
        public bool Warning { get; set; }
        public string DisplayName { get; set; }
        public Privilege Privilege { get; set; }
        public DateTime? RecentPublicTalkLocal { get; set; }
        public string PublicTalksCanGive { get; set; }
    }
    public class SelectDutyPersonItem
    {
        public int PersonID { get; set; }
        public int GroupID { get; set; }
        /// <summary>
        /// Defaults to an empty string rather than null, as Name does.
        /// </summary>
        public string NeighborCongregationID { get; set; } = "";
        public string Name { get; set; } = "";
        public string WarningText { get; set; } // to display why this person is not assignable
        /// <summary>
        /// Computed on each read, so a WarningText that is null, empty or only spaces gives false,
        /// and any visible text gives true.
        /// </summary>
        public bool Warning => !String.IsNullOrWhiteSpace(WarningText);
        public bool Away { get; set; }
        public DateTime? RecentThisDuty { get; set; }
    }
    public class ViewAccessToken : MicroMvvm.ObservableObject
    {
    }
    class Week
    {
        public DateTime Date { get; set; }
        public string DisplayDate { get; set; }
        public bool IsSelected { get; set; }
    }
    class Year
    {
        public int Number { get; set; }
        public bool IsSelected { get; set; }
    }
}
