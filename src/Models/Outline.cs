/*
 * Describes a numbered outline with title, notes, and the date and name it was last given; nothing
 * raises notifications.
 */
using MicroMvvm;
using System;

namespace JW_Scheduler.Models
{
    public class Outline : ObservableObject
    {
        public int Number { get; set; }
        public string Title { get; set; } = "";
        public string Notes { get; set; } = "";
        public string DisplayName {
            get
            {
                // Number 12 with title X gives "12 - X".
                return Number.ToString() + " - " + Title;
            }
        }
        public DateTime? LastGiven { get; set; }
        public string LastGivenName { get; set; } = "";
    }
}
