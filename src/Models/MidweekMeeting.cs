/*
 * Plain holder for one midweek meeting's date, name, display text and event flag, with no
 * notifications.
 */
using Newtonsoft.Json;
using System;

namespace JW_Scheduler.Models
{
    public class MidweekMeeting
    {
        public DateTime Date { get; set; }
        public string Name { get; set; }
        public string DisplayDate { get; set; } = "";
        public bool HasEvent { get; set; }
    }
}
