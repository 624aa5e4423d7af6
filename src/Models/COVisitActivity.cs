/*
 * Holds one activity record as a bindable, JSON-serializable object. Each notifying setter stores
 * the value and raises a change event only when the new value differs from the stored one.
 * Newtonsoft.Json writes each attributed property under a short key: "ts", then single letters "a"
 * through "n". NoArrangements is the only setter with a side effect. Changing it to true calls
 * ClearData, which resets the location, publisher and four partner IDs to 0 and Notes to empty,
 * each through its own setter and notification.
 */
using static JW_Scheduler.UI_Objects.Enums;
using MicroMvvm;
using Newtonsoft.Json;
using System;
using System.ComponentModel;

namespace JW_Scheduler.Models
{
    /// <summary>
    /// RaisePropertyChanged comes from the ObservableObject base, and every setter here passes its
    /// property name as a string literal. Renaming a property therefore also means editing that
    /// literal, or bindings stop refreshing.
    /// </summary>
    public class COVisitActivity : ObservableObject
    {
        /// <summary>
        /// ID and Timestamp are plain auto-properties, so assigning them raises no change
        /// notification and bound views do not see updates to them.
        /// </summary>
        public int ID { get; set; }
        [JsonProperty(PropertyName = "ts")]
        public long Timestamp { get; set; }

        private int _eventID;
        /// <summary>
        /// Serialized keys are single letters. Changing a PropertyName changes the JSON shape, and
        /// previously written records would no longer map onto this property.
        /// </summary>
        [JsonProperty(PropertyName = "a")]
        public int EventID
        {
            get { return _eventID; }
            set
            {
                // The equality guard makes repeated assignment of the same value silent, and every
                // setter below follows the same pattern.
                if (_eventID != value)
                {
                    _eventID = value;
                    RaisePropertyChanged("EventID");
                }
            }
        }

        private DateTime _date;
        [JsonProperty(PropertyName = "b")]
        public DateTime Date
        {
            get { return _date; }
            set
            {
                // DateTime inequality compares ticks only. Assigning the same instant with a
                // different Kind raises nothing and keeps the stored value's Kind.
                if (_date != value)
                {
                    _date = value;
                    RaisePropertyChanged("Date");
                }
            }
        }

        private COVisitActivities _type;
        [JsonProperty(PropertyName = "c")]
        public COVisitActivities Type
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

        private COVisitTimeCategories _timeCategory;
        [JsonProperty(PropertyName = "d")]
        public COVisitTimeCategories TimeCategory
        {
            get { return _timeCategory; }
            set
            {
                if (_timeCategory != value)
                {
                    _timeCategory = value;
                    RaisePropertyChanged("TimeCategory");
                }
            }
        }

        private DateTime _time;
        [JsonProperty(PropertyName = "e")]
        public DateTime Time
        {
            get { return _time; }
            set
            {
                if (_time != value)
                {
                    _time = value;
                    RaisePropertyChanged("Time");
                }
            }
        }

        private string _notes = "";
        /// <summary>
        /// The field initializer keeps Notes non-null on a new instance, and the attribute declares
        /// the same empty default for serializer settings that honour DefaultValue.
        /// </summary>
        [DefaultValue("")]
        [JsonProperty(PropertyName = "f")]
        public string Notes
        {
            get { return _notes; }
            set
            {
                // String inequality compares by value, so reassigning identical text is silent,
                // while switching between null and "" counts as a change and notifies.
                if (_notes != value)
                {
                    _notes = value;
                    RaisePropertyChanged("Notes");
                }
            }
        }

        private bool _noArrangements;
        [JsonProperty(PropertyName = "g")]
        public bool NoArrangements
        {
            get { return _noArrangements; }
            set
            {
                if (_noArrangements != value)
                {
                    _noArrangements = value;
                    RaisePropertyChanged("NoArrangements");

                    // Only a change to true clears data; setting it back to false does not restore
                    // the cleared IDs or notes. The NoArrangements notification is raised before
                    // ClearData runs, so a listener reacting to it still reads the old IDs.
                    if (value)
                        ClearData();
                }
            }
        }

        private void ClearData()
        {
            // The chained assignment runs right to left, COWifePartner2ID first and LocationID
            // last, each setter receiving 0. Only fields that were non-zero notify: with
            // LocationID 5 and PublisherID 3, exactly two notifications fire. Type, Date,
            // TimeCategory, Time and MeetingType are not touched here.
            LocationID = PublisherID = COPartner1ID = COPartner2ID = COWifePartner1ID = COWifePartner2ID = 0;
            Notes = "";
        }

        private int _locationID;
        [JsonProperty(PropertyName = "h")]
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

        private int _publisherID;
        [JsonProperty(PropertyName = "i")]
        public int PublisherID
        {
            get { return _publisherID; }
            set
            {
                if (_publisherID != value)
                {
                    _publisherID = value;
                    RaisePropertyChanged("PublisherID");
                }
            }
        }

        private int _cOPartner1ID;
        [JsonProperty(PropertyName = "j")]
        public int COPartner1ID
        {
            get { return _cOPartner1ID; }
            set
            {
                if (_cOPartner1ID != value)
                {
                    _cOPartner1ID = value;
                    RaisePropertyChanged("COPartner1ID");
                }
            }
        }

        private int _cOPartner2ID;
        [JsonProperty(PropertyName = "k")]
        public int COPartner2ID
        {
            get { return _cOPartner2ID; }
            set
            {
                if (_cOPartner2ID != value)
                {
                    _cOPartner2ID = value;
                    RaisePropertyChanged("COPartner2ID");
                }
            }
        }

        private int _cOWifePartner1ID;
        [JsonProperty(PropertyName = "l")]
        public int COWifePartner1ID
        {
            get { return _cOWifePartner1ID; }
            set
            {
                if (_cOWifePartner1ID != value)
                {
                    _cOWifePartner1ID = value;
                    RaisePropertyChanged("COWifePartner1ID");
                }
            }
        }

        private int _cOWifePartner2ID;
        [JsonProperty(PropertyName = "m")]
        public int COWifePartner2ID
        {
            get { return _cOWifePartner2ID; }
            set
            {
                if (_cOWifePartner2ID != value)
                {
                    _cOWifePartner2ID = value;
                    RaisePropertyChanged("COWifePartner2ID");
                }
            }
        }
        
        private COVisitMeetingTypes _meetingType;
        [JsonProperty(PropertyName = "n")]
        public COVisitMeetingTypes MeetingType
        {
            get { return _meetingType; }
            set
            {
                if (_meetingType != value)
                {
                    _meetingType = value;
                    RaisePropertyChanged("MeetingType");
                }
            }
        }

    }
}
