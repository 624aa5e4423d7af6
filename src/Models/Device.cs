/*
 * Stores a person ID, a display name and a token string as a bindable object. Each setter notifies
 * only on an actual change, and Newtonsoft.Json serializes the fields under the keys "ts", "a",
 * "b" and "c".
 */
using MicroMvvm;
using Newtonsoft.Json;
using System.ComponentModel;

namespace JW_Scheduler.Models
{
    public class Device : ObservableObject
    {
        /// <summary>
        /// Timestamp is a plain auto-property and raises no notification when assigned.
        /// </summary>
        [JsonProperty(PropertyName = "ts")]
        public long Timestamp { get; set; }

        private int _personID;
        [DefaultValue("")]
        [JsonProperty(PropertyName = "a")]
        public int PersonID
        {
            get { return _personID; }
            set
            {
                if (_personID != value)
                {
                    _personID = value;
                    RaisePropertyChanged("PersonID");
                }
            }
        }

        private string _name = "";
        /// <summary>
        /// Name and Token start as "" so readers see an empty string rather than null on a new
        /// instance; assigning null later is accepted and counts as a change.
        /// </summary>
        [DefaultValue("")]
        [JsonProperty(PropertyName = "b")]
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

        private string _token = "";
        [DefaultValue("")]
        [JsonProperty(PropertyName = "c")]
        public string Token
        {
            get { return _token; }
            set
            {
                if (_token != value)
                {
                    _token = value;
                    RaisePropertyChanged("Token");
                }
            }
        }

    }
}
