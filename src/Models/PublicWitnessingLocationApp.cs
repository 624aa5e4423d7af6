/*
 * Shape of a public witnessing location as exported for the app, serialized with short JSON keys.
 * CreateSchedule in PublicWitnessingSchedule fills it, writing DisabledDates as dd-MM-yyyy strings
 * and using empty strings for Location and LocationLink when the field service location lacks
 * them.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.ComponentModel;

namespace JW_Scheduler.Models
{
    public class PublicWitnessingLocationApp
    {
        [JsonProperty(PropertyName = "ID")]
        public int ID { get; set; }

        [JsonProperty(PropertyName = "n")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "lA"), DefaultValue("")]
        public string Location { get; set; }

        [JsonProperty(PropertyName = "lL"), DefaultValue("")]
        public string LocationLink { get; set; }

        [JsonProperty(PropertyName = "no"), DefaultValue("")]
        public string Notes { get; set; }

        [JsonProperty(PropertyName = "dD")]
        public List<string> DisabledDates { get; set; }

    }
}
