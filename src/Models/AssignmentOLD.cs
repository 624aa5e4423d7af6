/*
 * Holds one scheduled assignment as a bindable model. Every property except Timestamp keeps its
 * value in a private field and calls RaisePropertyChanged with its own name only when the new
 * value differs from the stored one. Json.NET writes Timestamp and SpeakerConfirmed under the
 * short keys "t" and "sc", and the other public properties under their own names. The string
 * fields start as "", so a new instance reports "" rather than null for them until null is
 * assigned.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using JW_Scheduler.UI_Objects;
using static JW_Scheduler.UI_Objects.Enums;
using MicroMvvm;

namespace JW_Scheduler.Models
{
    /// <summary>
    /// Inherits RaisePropertyChanged from ObservableObject. The empty constructor leaves each field
    /// at its initializer or type default, so ID is 0, Song is null and Status is the enum's zero
    /// value.
    /// </summary>
    public class AssignmentOLD : ObservableObject
    {
        public AssignmentOLD()
        {
        }

        private int _id;
        /// <summary>
        /// Because of the != guard, assigning the current value raises nothing. The name string
        /// must match the property name exactly or bound views will not refresh. Every setter below
        /// follows this same pattern.
        /// </summary>
        public int ID
        {
            get { return _id; }
            set
            {
                if (_id != value)
                {
                    _id = value;
                    RaisePropertyChanged("ID");
                }
            }
        }
        /// <summary>
        /// An auto-property with no change notification, so views bound to it are not told when it
        /// changes. Json.NET reads and writes it under the key "t".
        /// </summary>
        [JsonProperty(PropertyName = "t")]
        public long Timestamp { get; set; }


        private DateTime _date;
        /// <summary>
        /// DateTime equality compares ticks only. Assigning the same instant with a different
        /// DateTimeKind therefore raises nothing and keeps the old Kind.
        /// </summary>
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

        private AssignmentTypes _type;
        public AssignmentTypes Type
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

        private int _personID;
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

        /// <summary>
        /// Json.NET consults [DefaultValue("")] only under a DefaultValueHandling setting that uses
        /// it; the field initializer is what gives a new instance "". String != is ordinal, so a
        /// change in letter case alone still counts as a change.
        /// </summary>
        private string _publicSpeakerCongregationID = "";
        [DefaultValue("")]
        public string PublicSpeakerCongregationID
        {
            get { return _publicSpeakerCongregationID; }
            set
            {
                if (_publicSpeakerCongregationID != value)
                {
                    _publicSpeakerCongregationID = value;
                    RaisePropertyChanged("PublicSpeakerCongregationID");
                }
            }
        }

        private string _visitingCongregationName = "";
        [DefaultValue("")]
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

        private string _visitingSpeakerName = "";
        [DefaultValue("")]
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


        private int _outlineNumber;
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
        /// Uses the lifted int? comparison. Going from null to null raises nothing, while null to 0
        /// or 0 to null counts as a change and raises "Song".
        /// </summary>
        private int? _song;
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
        /// <summary>
        /// Stored under the key "sc" in JSON. A new instance starts with false, the field default.
        /// </summary>
        [JsonProperty(PropertyName = "sc")]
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

        private int _requestID;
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
        /// The explicit default is the enum's zero-valued member, the same value the field would
        /// have without an initializer.
        /// </summary>
        private PublicSpeakerRequestStatus _status = default;
        public PublicSpeakerRequestStatus Status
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
