using System;

namespace JW_Scheduler.Models
{
    /// <summary>
    /// Plain holder of a date, a name and display text.
    /// </summary>
    public class DisplayGarden
    {
        public DateTime Date { get; set; }
        public string Name { get; set; }
        public string DisplayDate { get; set; } = "";
    }
}
