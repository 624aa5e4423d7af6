/*
 * Models a named maintenance task category with an int id and a timestamp; only Name raises a
 * change call.
 */
using MicroMvvm;
using Newtonsoft.Json;

namespace JW_Scheduler.Models
{
    public class MaintenanceTaskCategory : ObservableObject
    {
        public int ID { get; set; }
        [JsonProperty(PropertyName = "ts")]
        public long Timestamp { get; set; }

        /// <summary>
        /// Name is serialized under "a" and starts as an empty string.
        /// </summary>
        private string _name = "";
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
    }
}
