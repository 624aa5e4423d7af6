/*
 * Simple record of a region: an ID, a country code and a name.
 */
namespace JW_Scheduler.Models
{
    public class Region
    {
        public int ID { get; set; }
        public string CountryCode { get; set; }
        public string Name { get; set; }
    }
}
