/*
 * Holds one publisher report row with CSV-oriented fields. The count, hour, credit and pioneer
 * fields are nullable, so an absent value can stay null instead of becoming zero or false. The
 * text fields start as empty strings.
 */
using static JW_Scheduler.UI_Objects.Enums;
using System.ComponentModel.DataAnnotations;

namespace JW_Scheduler.Models
{
    class PublisherRecordCSV
    {
        public string FirstName { get; set; } = "";
        public string LastName { get; set; } = "";
        public string Name { get; set; } = "";
        public int? Placements { get; set; }
        public int? Videos { get; set; }
        public float? Hours { get; set; }
        public int? ReturnVisits { get; set; }
        public int? BibleStudies { get; set; }
        public int? Credit { get; set; }
        public bool? AP { get; set; }
        public string Remarks { get; set; } = "";
    }
}
