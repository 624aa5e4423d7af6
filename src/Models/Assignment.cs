/*
 * Models one scheduled assignment as an observable record that is also serialized with
 * Newtonsoft.Json. Each stored field sits behind a setter that stores the value and calls
 * RaisePropertyChanged only when it differs. JsonProperty maps each serialized property to a short
 * key, which keeps the JSON compact; those keys must stay fixed for JSON written earlier to read
 * back. SpeakerID is derived from PublicSpeakerCongregationID and PersonID and is never
 * serialized. Both of those setters also raise its change call, so listeners re-read the derived
 * value.
 */
using MicroMvvm;
using Newtonsoft.Json;
using System;
using System.ComponentModel;

namespace JW_Scheduler.Models
{
    public class Assignment : ObservableObject
    {
        /// <summary>
        /// ID has no JsonProperty, so Newtonsoft writes it under its own name "ID". It is a plain
        /// auto-property and raises no change call.
        /// </summary>
        public int ID { get; set; }
        [JsonProperty(PropertyName = "ts")]
        public long Timestamp { get; set; }

        /// <summary>
        /// Date is serialized under "dt". The setter compares full DateTime values, so a change in
        /// the time of day alone still counts as a change.
        /// </summary>
        private DateTime _date;
        [JsonProperty(PropertyName = "dt")]
        public DateTime Date
        {
            get { return _date; }
            set
            {
                if (_date != value)
                {
                    _date = value;
                    RaisePropertyChanged("Date");
                }
            }
        }

        /// <summary>
        /// Other classes also use the key "a" for different fields. Each class's keys are separate,
        /// so the short names only need to be unique within Assignment.
        /// </summary>
        private UI_Objects.Enums.AssignmentTypes _type;
        [JsonProperty(PropertyName = "a")]
        public UI_Objects.Enums.AssignmentTypes Type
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

        /// <summary>
        /// The field initializer and DefaultValue both use -2. Newtonsoft reads DefaultValue only
        /// when DefaultValueHandling is set to ignore or populate defaults; then a value of -2 can
        /// be left out on write and restored on read. Keep the two in step if the default changes.
        /// </summary>
        private int _languageGroupID = -2;
        [DefaultValue(-2)]
        [JsonProperty(PropertyName = "p")]
        public int LanguageGroupID
        {
            get { return _languageGroupID; }
            set
            {
                if (_languageGroupID != value)
                {
                    _languageGroupID = value;
                    RaisePropertyChanged("LanguageGroupID");
                }
            }
        }

        /// <summary>
        /// PersonID feeds SpeakerID, so the setter raises SpeakerID as well. Without that call,
        /// listeners would not learn that SpeakerID changed.
        /// </summary>
        private int _personID;
        [JsonProperty(PropertyName = "b")]
        public int PersonID
        {
            get { return _personID; }
            set
            {
                if (_personID != value)
                {
                    _personID = value;
                    RaisePropertyChanged("PersonID");
                    RaisePropertyChanged("SpeakerID");
                }
            }
        }

        /// <summary>
        /// String fields here start as "" with a matching DefaultValue(""), so a new Assignment
        /// returns "" for them, not null, until null is assigned.
        /// </summary>
        private string _personName = "";
        [DefaultValue("")]
        [JsonProperty(PropertyName = "m")]
        public string PersonName
        {
            get { return _personName; }
            set
            {
                if (_personName != value)
                {
                    _personName = value;
                    RaisePropertyChanged("PersonName");
                }
            }
        }

        /// <summary>
        /// Also raises SpeakerID, for the same reason as PersonID.
        /// </summary>
        private string _publicSpeakerCongregationID = "";
        [DefaultValue("")]
        [JsonProperty(PropertyName = "c")]
        public string PublicSpeakerCongregationID
        {
            get { return _publicSpeakerCongregationID; }
            set
            {
                if (_publicSpeakerCongregationID != value)
                {
                    _publicSpeakerCongregationID = value;
                    RaisePropertyChanged("PublicSpeakerCongregationID");
                    RaisePropertyChanged("SpeakerID");
                }
            }
        }

        /// <summary>
        /// Joins the congregation id and the person id with a dash. Congregation "12" and person 7
        /// give "12-7"; with the empty default congregation the result is "-7". JsonIgnore keeps it
        /// out of JSON because it can always be rebuilt from the two inputs.
        /// </summary>
        [JsonIgnore]
        public string SpeakerID
        {
            get { return PublicSpeakerCongregationID + "-" + PersonID; }
        }

        private string _outgoingTalkCongregationID = "";
        [DefaultValue("")]
        [JsonProperty(PropertyName = "n")]
        public string OutgoingTalkCongregationID
        {
            get { return _outgoingTalkCongregationID; }
            set
            {
                if (_outgoingTalkCongregationID != value)
                {
                    _outgoingTalkCongregationID = value;
                    RaisePropertyChanged("OutgoingTalkCongregationID");
                }
            }
        }

        private string _visitingSpeakerName = "";
        [DefaultValue("")]
        [JsonProperty(PropertyName = "e")]
        public string VisitingSpeakerName
        {
            get { return _visitingSpeakerName; }
            set
            {
                if (_visitingSpeakerName != value)
                {
                    _visitingSpeakerName = value;
                    RaisePropertyChanged("VisitingSpeakerName");
                }
            }
        }

        private string _visitingCongregationName = "";
        [DefaultValue("")]
        [JsonProperty(PropertyName = "d")]
        public string VisitingCongregationName
        {
            get { return _visitingCongregationName; }
            set
            {
                if (_visitingCongregationName != value)
                {
                    _visitingCongregationName = value;
                    RaisePropertyChanged("VisitingCongregationName");
                }
            }
        }

        private int _outlineNumber;
        [JsonProperty(PropertyName = "f")]
        public int OutlineNumber
        {
            get { return _outlineNumber; }
            set
            {
                if (_outlineNumber != value)
                {
                    _outlineNumber = value;
                    RaisePropertyChanged("OutlineNumber");
                }
            }
        }

        private string _outlineName = "";
        [DefaultValue("")]
        [JsonProperty(PropertyName = "g")]
        public string OutlineName
        {
            get { return _outlineName; }
            set
            {
                if (_outlineName != value)
                {
                    _outlineName = value;
                    RaisePropertyChanged("OutlineName");
                }
            }
        }

        /// <summary>
        /// Song is nullable. The lifted != treats null and a number as different and two nulls as
        /// equal, so assigning null twice raises the change call only once.
        /// </summary>
        private int? _song;
        [JsonProperty(PropertyName = "h")]
        public int? Song
        {
            get { return _song; }
            set
            {
                if (_song != value)
                {
                    _song = value;
                    RaisePropertyChanged("Song");
                }
            }
        }

        private bool _speakerConfirmed;
        [JsonProperty(PropertyName = "i")]
        public bool SpeakerConfirmed
        {
            get { return _speakerConfirmed; }
            set
            {
                if (_speakerConfirmed != value)
                {
                    _speakerConfirmed = value;
                    RaisePropertyChanged("SpeakerConfirmed");
                }
            }
        }

        private int _fieldServiceMeetingID;
        [JsonProperty(PropertyName = "j")]
        public int FieldServiceMeetingID
        {
            get { return _fieldServiceMeetingID; }
            set
            {
                if (_fieldServiceMeetingID != value)
                {
                    _fieldServiceMeetingID = value;
                    RaisePropertyChanged("FieldServiceMeetingID");
                }
            }
        }

        private string _notes = "";
        [DefaultValue("")]
        [JsonProperty(PropertyName = "o")]
        public string Notes
        {
            get { return _notes; }
            set
            {
                if (_notes != value)
                {
                    _notes = value;
                    RaisePropertyChanged("Notes");
                }
            }
        }

        private int _shiftID;
        [JsonProperty(PropertyName = "q")]
        public int ShiftID
        {
            get { return _shiftID; }
            set
            {
                if (_shiftID != value)
                {
                    _shiftID = value;
                    RaisePropertyChanged("ShiftID");
                }
            }
        }

        private int _requestID;
        [JsonProperty(PropertyName = "k")]
        public int RequestID
        {
            get { return _requestID; }
            set
            {
                if (_requestID != value)
                {
                    _requestID = value;
                    RaisePropertyChanged("RequestID");
                }
            }
        }

        /// <summary>
        /// Status is serialized under "l" as an enum; with Newtonsoft's default settings that is
        /// its numeric value.
        /// </summary>
        private UI_Objects.Enums.PublicSpeakerRequestStatus _status;
        [JsonProperty(PropertyName = "l")]
        public UI_Objects.Enums.PublicSpeakerRequestStatus Status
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
