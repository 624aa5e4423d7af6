/*
 * Holds one scheduled duty as a bindable record: a date, the user it is given to, a duty type and
 * assignment target, an optional neighbor congregation and maintenance task, and a completion
 * flag. Each property setter stores the value and raises a change notification only when the value
 * differs, so bound views refresh without redundant events. JSON names are short keys set by
 * JsonProperty, so the serialized form depends on those keys rather than on the property names,
 * and changing a key stops previously written JSON from filling that property.
 */
using static JW_Scheduler.UI_Objects.Enums;
using MicroMvvm;
using Newtonsoft.Json;
using System;
using System.ComponentModel;

namespace JW_Scheduler.Models
{
    public class Duty : ObservableObject
    {
        //generated
        public int ID { get; set; }
        /// <summary>
        /// Timestamp is a plain auto-property, so setting it raises no change notification, unlike
        /// the properties below.
        /// </summary>
        [JsonProperty(PropertyName = "ts")]
        public long Timestamp { get; set; }

        //properties
        private DateTime _date;
        [JsonProperty(PropertyName = "a")]
        public DateTime Date
        {
            get { return _date; }
            set
            {
                // The equality guard skips the notification when the same date is assigned again;
                // the string passed to RaisePropertyChanged must match the property name for
                // bindings to pick it up.
                if (_date != value)
                {
                    _date = value;
                    RaisePropertyChanged("Date");
                }
            }
        }

        private int _userID;
        [JsonProperty(PropertyName = "b")]
        public int UserID
        {
            get { return _userID; }
            set
            {
                if (_userID != value)
                {
                    _userID = value;
                    RaisePropertyChanged("UserID");
                }
            }
        }

        private string _neighborCongregationID = "";
        /// <summary>
        /// The field starts as an empty string; the DefaultValue attribute only matters where the
        /// serializer settings use default-value handling, and it names that same empty string as
        /// the default.
        /// </summary>
        [DefaultValue("")]
        [JsonProperty(PropertyName = "e")]
        public string NeighborCongregationID
        {
            get { return _neighborCongregationID; }
            set
            {
                if (_neighborCongregationID != value)
                {

                    _neighborCongregationID = value;
                    RaisePropertyChanged("NeighborCongregationID");
                }
            }
        }

        private DutyTypes _type;
        [JsonProperty(PropertyName = "c")]
        public DutyTypes Type
        {
            get { return _type; }
            set
            {
                if (_type != value)
                {
                    _type = value;
                    RaisePropertyChanged("Type");
                }
            }
        }

        private DutyAssignedToTypes _assignTo;
        [JsonProperty(PropertyName = "d")]
        public DutyAssignedToTypes AssignTo
        {
            get { return _assignTo; }
            set
            {
                if (_assignTo != value)
                {
                    _assignTo = value;
                    RaisePropertyChanged("AssignTo");
                }
            }
        }

        private int _maintenanceTaskID;
        [JsonProperty(PropertyName = "f")]
        public int MaintenanceTaskID
        {
            get { return _maintenanceTaskID; }
            set
            {
                if (_maintenanceTaskID != value)
                {
                    _maintenanceTaskID = value;
                    RaisePropertyChanged("MaintenanceTaskID");
                }
            }
        }

        private bool _completed;
        [JsonProperty(PropertyName = "g")]
        public bool Completed
        {
            get { return _completed; }
            set
            {
                if (_completed != value)
                {
                    _completed = value;
                    RaisePropertyChanged("Completed");
                }
            }
        }
    }
}
