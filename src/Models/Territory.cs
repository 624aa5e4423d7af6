/*
 * Defines the territory record and its map points, both written to and read from JSON with
 * Newtonsoft. Each JSON property uses a short key such as "a" or "p" in place of its C# name. Most
 * properties keep a private backing field. Their setters call RaisePropertyChanged with the
 * property's name, and only when the new value differs from the stored one, so bound views see
 * actual changes. IsSelected and DisplayName are left out of JSON. Timestamp, MapID and
 * DisplayName are plain auto-properties that announce nothing when set.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace JW_Scheduler.Models {
    public class Territory : MicroMvvm.ObservableObject {
        /// <summary>
        /// ID has no JsonProperty attribute, so Newtonsoft writes it under its own name "ID", and
        /// setting it raises no change event.
        /// </summary>
        public int ID { get; set; }
        private bool _isSelected;
        /// <summary>
        /// Serialized as "ts". As an auto-property it stores a new value without notifying
        /// listeners.
        /// </summary>
        [JsonPropertyAttribute(PropertyName = "ts")]
        public long Timestamp { get; set; }
        
        /// <summary>
        /// Kept out of JSON, so selection exists only in memory and is false on a freshly
        /// deserialized instance.
        /// </summary>
        [JsonIgnore]
        public bool IsSelected {
            get {
                return _isSelected;
            }
            set {
                // The comparison means that assigning the value already held raises no
                // PropertyChanged. Every backed setter in these models follows this pattern.
                if (_isSelected != value) {
                    _isSelected = value;
                    RaisePropertyChanged("IsSelected");
                }
            }
        }
        /// <summary>
        /// Starts as "" so the getter returns an empty string rather than null. That holds until a
        /// caller or deserialized JSON assigns null.
        /// </summary>
        private string _oldNumber = "";
        [DefaultValueAttribute("")]
        [JsonPropertyAttribute(PropertyName = "a")]
        public string OldNumber {
            get {
                return _oldNumber;
            }
            set {
                if (_oldNumber != value) {
                    _oldNumber = value;
                    RaisePropertyChanged("OldNumber");
                }
            }
        }
        private int _number;
        /// <summary>
        /// Serialized as "p".
        /// </summary>
        [DefaultValueAttribute("")]
        [JsonPropertyAttribute(PropertyName = "p")]
        public int Number {
            get {
                return _number;
            }
            set {
                if (_number != value) {
                    _number = value;
                    RaisePropertyChanged("Number");
                }
            }
        }
        private int _areaID;
        [JsonPropertyAttribute(PropertyName = "b")]
        public int AreaID {
            get {
                return _areaID;
            }
            set {
                if (_areaID != value) {
                    _areaID = value;
                    RaisePropertyChanged("AreaID");
                }
            }
        }
        private int _typeID;
        [JsonPropertyAttribute(PropertyName = "n")]
        public int TypeID {
            get {
                return _typeID;
            }
            set {
                if (_typeID != value) {
                    _typeID = value;
                    RaisePropertyChanged("TypeID");
                }
            }
        }
        private int _publisherID;
        [JsonPropertyAttribute(PropertyName = "c")]
        public int PublisherID {
            get {
                return _publisherID;
            }
            set {
                if (_publisherID != value) {
                    _publisherID = value;
                    RaisePropertyChanged("PublisherID");
                }
            }
        }
        /// <summary>
        /// Null means no date. The lifted != gives false for two nulls, so clearing a date that is
        /// already null raises nothing.
        /// </summary>
        private DateTime? _dateAssigned;
        [JsonPropertyAttribute(PropertyName = "d")]
        public DateTime? DateAssigned {
            get {
                return _dateAssigned;
            }
            set {
                if (_dateAssigned != value) {
                    _dateAssigned = value;
                    RaisePropertyChanged("DateAssigned");
                }
            }
        }
        private DateTime? _dateCompleted;
        [JsonPropertyAttribute(PropertyName = "e")]
        public DateTime? DateCompleted {
            get {
                return _dateCompleted;
            }
            set {
                if (_dateCompleted != value) {
                    _dateCompleted = value;
                    RaisePropertyChanged("DateCompleted");
                }
            }
        }
        private bool _campaign;
        [JsonPropertyAttribute(PropertyName = "k")]
        public bool Campaign {
            get {
                return _campaign;
            }
            set {
                if (_campaign != value) {
                    _campaign = value;
                    RaisePropertyChanged("Campaign");
                }
            }
        }
        private string _customNotes1 = "";
        [DefaultValueAttribute("")]
        [JsonPropertyAttribute(PropertyName = "f")]
        public string CustomNotes1 {
            get {
                return _customNotes1;
            }
            set {
                if (_customNotes1 != value) {
                    _customNotes1 = value;
                    RaisePropertyChanged("CustomNotes1");
                }
            }
        }
        private string _customNotes2 = "";
        [DefaultValueAttribute("")]
        [JsonPropertyAttribute(PropertyName = "l")]
        public string CustomNotes2 {
            get {
                return _customNotes2;
            }
            set {
                if (_customNotes2 != value) {
                    _customNotes2 = value;
                    RaisePropertyChanged("CustomNotes2");
                }
            }
        }
        private string _notesFromPublisher = "";
        [DefaultValueAttribute("")]
        [JsonPropertyAttribute(PropertyName = "m")]
        public string NotesFromPublisher {
            get {
                return _notesFromPublisher;
            }
            set {
                if (_notesFromPublisher != value) {
                    _notesFromPublisher = value;
                    RaisePropertyChanged("NotesFromPublisher");
                }
            }
        }
        private string _link = "";
        [DefaultValueAttribute("")]
        [JsonPropertyAttribute(PropertyName = "i")]
        public string Link {
            get {
                return _link;
            }
            set {
                if (_link != value) {
                    _link = value;
                    RaisePropertyChanged("Link");
                }
            }
        }
        /// <summary>
        /// Serialized as "mID". Unlike its neighbours it has no backing field, so changes are not
        /// announced.
        /// </summary>
        [JsonPropertyAttribute(PropertyName = "mID")]
        public int MapID { get; set; }
        private string _mapFileName = "";
        [DefaultValueAttribute("")]
        [JsonPropertyAttribute(PropertyName = "g")]
        public string MapFileName {
            get {
                return _mapFileName;
            }
            set {
                if (_mapFileName != value) {
                    _mapFileName = value;
                    RaisePropertyChanged("MapFileName");
                }
            }
        }
        private string _mapDownloadURL = "";
        [DefaultValueAttribute("")]
        [JsonPropertyAttribute(PropertyName = "h")]
        public string MapDownloadURL {
            get {
                return _mapDownloadURL;
            }
            set {
                if (_mapDownloadURL != value) {
                    _mapDownloadURL = value;
                    RaisePropertyChanged("MapDownloadURL");
                }
            }
        }
        /// <summary>
        /// Starts as an empty list. The setter compares list references, so adding or removing
        /// items in the current list raises no MapCoordinates event. Only assigning a different
        /// list instance does.
        /// </summary>
        private List<Coordinates> _mapCoordinates = new List<Coordinates>();
        [JsonPropertyAttribute(PropertyName = "o")]
        public List<Coordinates> MapCoordinates {
            get {
                return _mapCoordinates;
            }
            set {
                if (_mapCoordinates != value) {
                    _mapCoordinates = value;
                    RaisePropertyChanged("MapCoordinates");
                }
            }
        }
        /// <summary>
        /// Not serialized, and not announced on change because it is an auto-property. Any value
        /// must be assigned in code after loading.
        /// </summary>
        [JsonIgnore]
        public string DisplayName { get; set; }
    }

    /// <summary>
    /// A plain X/Y pair of doubles with no change notification. Lacking JsonProperty attributes,
    /// its members serialize as "X" and "Y".
    /// </summary>
    public class Coordinates {
        public double X { get; set; }
        public double Y { get; set; }
    }
}
