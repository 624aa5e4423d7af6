/*
 * Defines a field service meeting location stored as a bindable record with a name, address and
 * link under short JSON keys, plus FieldServiceMeetingDisplay, a plain export shape for one
 * scheduled meeting. The location notifies listeners on each real change; the display class has
 * only auto-properties, no notifications and multi-letter JSON keys.
 */
using MicroMvvm;
using Newtonsoft.Json;
using System;
using System.ComponentModel;

namespace JW_Scheduler.Models
{
    [Serializable]
    public class FieldServiceLocation : ObservableObject
    {
        public int ID { get; set; } //generated

        /// <summary>
        /// Timestamp is a plain auto-property, so setting it raises no notification.
        /// </summary>
        [JsonProperty(PropertyName = "ts")]
        public long Timestamp { get; set; }

        private string _name = "";
        [DefaultValue("")]
        [JsonProperty(PropertyName = "a")]
        public string Name
        {
            get { return _name; }
            set
            {
                if (_name != value)
                {
                    _name = value;
                    RaisePropertyChanged("Name");
                }
            }
        }

        private string _address = "";
        [DefaultValue("")]
        [JsonProperty(PropertyName = "b")]
        public string Address
        {
            get { return _address; }
            set
            {
                if (_address != value)
                {
                    _address = value;
                    RaisePropertyChanged("Address");
                }
            }
        }

        private string _link = "";
        [DefaultValue("")]
        [JsonProperty(PropertyName = "c")]
        public string Link
        {
            get { return _link; }
            set
            {
                if (_link != value)
                {
                    _link = value;
                    RaisePropertyChanged("Link");
                }
            }
        }
    }

    //for export only. not for regular data storage
    [Serializable]
    public class FieldServiceMeetingDisplay
    {
        /// <summary>
        /// Only Date is exported for the moment of the meeting; Time is JsonIgnore, so a time held
        /// only in Time does not appear in the export unless it is also in Date.
        /// </summary>
        [JsonProperty(PropertyName = "d")]
        public DateTime Date { get; set; }
        [JsonIgnore]
        public DateTime Time { get; set; }

        /// <summary>
        /// DefaultValue("") does not initialize these auto-properties, so every string here starts
        /// null until assigned; the attribute only takes effect when the serializer settings use
        /// default-value handling.
        /// </summary>
        [DefaultValue("")]
        [JsonProperty(PropertyName = "ti")]
        public string Title { get; set; }

        [DefaultValue("")]
        [JsonProperty(PropertyName = "l")]
        public string Location { get; set; }

        [DefaultValue("")]
        [JsonProperty(PropertyName = "lL")]
        public string LocationLink { get; set; }

        [DefaultValue("")]
        [JsonProperty(PropertyName = "cN")]
        public string ConductorName { get; set; }

        [DefaultValue("")]
        [JsonProperty(PropertyName = "cID")]
        public string ConductorPersonID { get; set; }

        [DefaultValue("")]
        [JsonProperty(PropertyName = "tN")]
        public string TerritoryNumber { get; set; }

        /// <summary>
        /// Keys here run to several letters, such as "mDURL" and "mFN", and these exact names are
        /// what appears in the exported JSON.
        /// </summary>
        [DefaultValue("")]
        [JsonProperty(PropertyName = "mDURL")]
        public string MapDownloadURL { get; set; }

        [DefaultValue("")]
        [JsonProperty(PropertyName = "mFN")]
        public string MapFileName { get; set; }

        [DefaultValue("")]
        [JsonProperty(PropertyName = "tL")]
        public string TerritoryLink { get; set; }

        [DefaultValue("")]
        [JsonProperty(PropertyName = "cAT")]
        public string CustomAssignmentTitle { get; set; }

        [DefaultValue("")]
        [JsonProperty(PropertyName = "cAN")]
        public string CustomAssignmentName { get; set; }

        [DefaultValue("")]
        [JsonProperty(PropertyName = "cAID")]
        public string CustomAssignmentPersonID { get; set; }

        [DefaultValue("")]
        [JsonProperty(PropertyName = "o")]
        public string Other { get; set; }
    }

}
