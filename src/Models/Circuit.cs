/*
 * Models a circuit with a string id, a name, a location id and a status, serialized by
 * Newtonsoft.Json under short keys.
 */
using MicroMvvm;
using Newtonsoft.Json;
using System.ComponentModel;

namespace JW_Scheduler.Models
{
    public class Circuit : ObservableObject
    {
        /// <summary>
        /// Unlike the int IDs of several other models, this ID is a string. It is serialized under
        /// "id", raises a change call like the other fields, and starts null.
        /// </summary>
        private string _iD;
        [JsonProperty(PropertyName = "id")]
        public string ID
        {
            get { return _iD; }
            set
            {
                if (_iD != value)
                {
                    _iD = value;
                    RaisePropertyChanged("ID");
                }
            }
        }

        /// <summary>
        /// Timestamp is a plain auto-property, so updating it raises no change call.
        /// </summary>
        [JsonProperty(PropertyName = "ts")]
        public long Timestamp { get; set; }

        /// <summary>
        /// Name starts as "" with a matching DefaultValue, so a new Circuit returns "" for it, not
        /// null.
        /// </summary>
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

        private int _locationID;
        [JsonProperty(PropertyName = "b")]
        public int LocationID
        {
            get { return _locationID; }
            set
            {
                if (_locationID != value)
                {
                    _locationID = value;
                    RaisePropertyChanged("LocationID");
                }
            }
        }

        private UI_Objects.Enums.CircuitStatus _status;
        [JsonProperty(PropertyName = "c")]
        public UI_Objects.Enums.CircuitStatus Status
        {
            get { return _status; }
            set
            {
                if (_status != value)
                {
                    _status = value;
                    RaisePropertyChanged("Status");
                }
            }
        }
    }
}
