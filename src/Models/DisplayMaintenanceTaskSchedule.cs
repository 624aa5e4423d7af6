/*
 * Holds display-ready text for one maintenance date: a completion flag, a formatted date and up to
 * four user names.
 */
using System;

namespace JW_Scheduler.Models
{
    public class DisplayMaintenanceTaskSchedule
    {
        public DateTime Date { get; set; }
        public bool Completed { get; set; }
        public string DisplayDate { get; set; } = "";
        public string User1Name { get; set; } = "";
        public string User2Name { get; set; } = "";
        public string User3Name { get; set; } = "";
        public string User4Name { get; set; } = "";
    }
}
