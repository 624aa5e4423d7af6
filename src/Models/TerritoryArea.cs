/*
 * Defines a territory area, a named record whose Name is serialized as "a" and raises a change
 * event on real edits.
 */
using Newtonsoft.Json;
using System.ComponentModel;

namespace JW_Scheduler.Models {
    public class TerritoryArea : MicroMvvm.ObservableObject {
        public int ID { get; set; }
        private string _name = "";
        /// <summary>
        /// Timestamp, serialized as "ts", is a plain auto-property and raises no change event.
        /// </summary>
        [JsonPropertyAttribute(PropertyName = "ts")]
        public long Timestamp { get; set; }
        [DefaultValueAttribute("")]
        [JsonPropertyAttribute(PropertyName = "a")]
        public string Name {
            get {
                return _name;
            }
            set {
                if (_name != value) {
                    _name = value;
                    RaisePropertyChanged("Name");
                }
            }
        }
    }
}
