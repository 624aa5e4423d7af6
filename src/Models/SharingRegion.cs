/*
 * Describes a sharing region: a display name plus server, API, storage and cloud function values.
 */
namespace JW_Scheduler.Models
{
    public class SharingRegion
    {
        public int ID { get; set; }
        public string DisplayName { get; set; }
        public string ServerName { get; set; }
        public string API { get; set; }
        public string Storage { get; set; }
        public string CloudFunction { get; set; }
    }
}
