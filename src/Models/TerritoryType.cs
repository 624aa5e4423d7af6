/*
 * Defines a territory type with a Name and a Code, and derives a DisplayName from the two for
 * display. DisplayName has no storage of its own. The setters for Name and Code therefore raise a
 * change for DisplayName as well as for themselves, so bound views refresh the combined text.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel;

namespace JW_Scheduler.Models {
    public class TerritoryType : MicroMvvm.ObservableObject {
        public int ID { get; set; }
        private string _name = "";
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
                    // Without this second notification, a view bound to DisplayName would keep
                    // showing the old text after a rename.
                    RaisePropertyChanged("Name");
                    RaisePropertyChanged("DisplayName");
                }
            }
        }
        private string _code = "";
        [DefaultValueAttribute("")]
        [JsonPropertyAttribute(PropertyName = "b")]
        public string Code {
            get {
                return _code;
            }
            set {
                if (_code != value) {
                    _code = value;
                    RaisePropertyChanged("Code");
                    RaisePropertyChanged("DisplayName");
                }
            }
        }
        [JsonIgnore]
        public string DisplayName {
            // Worked example: Code "N1" with Name "North" gives "N1 - North". Code "N1" with an
            // empty Name gives "N1". An empty Code with Name "North" gives "North". Null or empty
            // in both gives "".
            get {
                if (!String.IsNullOrEmpty(Code) && !String.IsNullOrEmpty(Name)) {
                    return Code + " - " + Name;
                }
                else if (!String.IsNullOrEmpty(Code)) {
                    return Code;
                }
                else if (!String.IsNullOrEmpty(Name)) {
                    return Name;
                }
                else {
                    return "";
                }
            }
        }
    }
}
