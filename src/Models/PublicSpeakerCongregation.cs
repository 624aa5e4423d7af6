/*
 * Stores one congregation's details: name, circuit ID and name, weekend meeting day and time for
 * the current and next year, hall address, COBE and PTC contacts, notes, a circuit status with who
 * last changed it, a last-updated time and a shared flag. Most properties notify on a real change
 * and are written by Newtonsoft.Json under short keys. ID, Timestamp and NextYear are plain
 * auto-properties. IsLocalCongregation exists only in memory.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel;

namespace JW_Scheduler.Models
{
    public class PublicSpeakerCongregation : MicroMvvm.ObservableObject
    {
        #region Properties

        /// <summary>
        /// A string ID, unlike the int IDs of the other models here; with no JsonProperty it is
        /// written under the name ID.
        /// </summary>
        public string ID { get; set; }

        /// <summary>
        /// No notification; written under ts like the other models' timestamps.
        /// </summary>
        [JsonProperty(PropertyName = "ts")]
        public long Timestamp { get; set; }

        /// <summary>
        /// Has both DefaultValue("") and an empty initializer; the setter compares strings by
        /// value, so reassigning identical text raises nothing.
        /// </summary>
        [DefaultValue("")]
        [JsonProperty(PropertyName = "a")]
        public string Name
        {
            get => _name;
            set
            {
                if (_name != value)
                {
                    _name = value;
                    RaisePropertyChanged(nameof(Name));
                }
            }
        }
        private string _name = "";

        /// <summary>
        /// Starts as "0000-0000" in both the DefaultValue attribute and the field, so an unset
        /// circuit ID is that text rather than empty.
        /// </summary>
        [DefaultValue("0000-0000")]
        [JsonProperty(PropertyName = "b")]
        public string CircuitID
        {
            get => _circuitID;
            set
            {
                if (_circuitID != value)
                {
                    _circuitID = value;
                    RaisePropertyChanged(nameof(CircuitID));
                }
            }
        }
        private string _circuitID = "0000-0000";

        [DefaultValue("")]
        [JsonProperty(PropertyName = "c")]
        public string CircuitName
        {
            get => _circuitName;
            set
            {
                if (_circuitName != value)
                {
                    _circuitName = value;
                    RaisePropertyChanged(nameof(CircuitName));
                }
            }
        }
        private string _circuitName = "";

        /// <summary>
        /// DayOfWeek defaults to Sunday, the enum's zero value, when nothing is assigned.
        /// </summary>
        [JsonProperty(PropertyName = "v")]
        public DayOfWeek WeekendMeetingDay
        {
            get => _weekendMeetingDay;
            set
            {
                if (_weekendMeetingDay != value)
                {
                    _weekendMeetingDay = value;
                    RaisePropertyChanged(nameof(WeekendMeetingDay));
                }
            }
        }
        private DayOfWeek _weekendMeetingDay;

        [JsonProperty(PropertyName = "e")]
        public DateTime WeekendMeetingTime
        {
            get => _weekendMeetingTime;
            set
            {
                if (_weekendMeetingTime != value)
                {
                    _weekendMeetingTime = value;
                    RaisePropertyChanged(nameof(WeekendMeetingTime));
                }
            }
        }
        /// <summary>
        /// Convert.ToDateTime of a time-only string adds today's date, so the default carries the
        /// creation date along with 09:30. The setter compares the full DateTime, so the same time
        /// on a different date counts as a change.
        /// </summary>
        private DateTime _weekendMeetingTime = Convert.ToDateTime("09:30:00");

        /// <summary>
        /// Plain int with no notification; nothing in this class ties it to the next-year day and
        /// time or switches between the two sets.
        /// </summary>
        [JsonProperty(PropertyName = "f")]
        public int NextYear { get; set; }

        /// <summary>
        /// Written under key w; its setter notifies only for itself, not for WeekendMeetingDay.
        /// </summary>
        [JsonProperty(PropertyName = "w")]
        public DayOfWeek WeekendMeetingDayNextYear
        {
            get => _weekendMeetingDayNextYear;
            set
            {
                if (_weekendMeetingDayNextYear != value)
                {
                    _weekendMeetingDayNextYear = value;
                    RaisePropertyChanged(nameof(WeekendMeetingDayNextYear));
                }
            }
        }
        private DayOfWeek _weekendMeetingDayNextYear;

        /// <summary>
        /// Same default as WeekendMeetingTime, parsed separately, so it also carries the date of
        /// creation.
        /// </summary>
        [JsonProperty(PropertyName = "h")]
        public DateTime WeekendMeetingTimeNextYear
        {
            get => _weekendMeetingTimeNextYear;
            set
            {
                if (_weekendMeetingTimeNextYear != value)
                {
                    _weekendMeetingTimeNextYear = value;
                    RaisePropertyChanged(nameof(WeekendMeetingTimeNextYear));
                }
            }
        }
        private DateTime _weekendMeetingTimeNextYear = Convert.ToDateTime("09:30:00");

        [DefaultValue("")]
        [JsonProperty(PropertyName = "i")]
        public string KingdomHallAddress
        {
            get => _kingdomHallAddress;
            set
            {
                if (_kingdomHallAddress != value)
                {
                    _kingdomHallAddress = value;
                    RaisePropertyChanged(nameof(KingdomHallAddress));
                }
            }
        }
        private string _kingdomHallAddress = "";

        /// <summary>
        /// The COBE and PTC contact fields are free strings, each starting empty; phone and email
        /// formats are not checked.
        /// </summary>
        [DefaultValue("")]
        [JsonProperty(PropertyName = "j")]
        public string COBEName
        {
            get => _cobeName;
            set
            {
                if (_cobeName != value)
                {
                    _cobeName = value;
                    RaisePropertyChanged(nameof(COBEName));
                }
            }
        }
        private string _cobeName = "";

        [DefaultValue("")]
        [JsonProperty(PropertyName = "k")]
        public string COBEPhone
        {
            get => _cobePhone;
            set
            {
                if (_cobePhone != value)
                {
                    _cobePhone = value;
                    RaisePropertyChanged(nameof(COBEPhone));
                }
            }
        }
        private string _cobePhone = "";

        [DefaultValue("")]
        [JsonProperty(PropertyName = "l")]
        public string COBEEmail
        {
            get => _cobeEmail;
            set
            {
                if (_cobeEmail != value)
                {
                    _cobeEmail = value;
                    RaisePropertyChanged(nameof(COBEEmail));
                }
            }
        }
        private string _cobeEmail = "";

        [DefaultValue("")]
        [JsonProperty(PropertyName = "m")]
        public string PTCName
        {
            get => _ptcName;
            set
            {
                if (_ptcName != value)
                {
                    _ptcName = value;
                    RaisePropertyChanged(nameof(PTCName));
                }
            }
        }
        private string _ptcName = "";

        [DefaultValue("")]
        [JsonProperty(PropertyName = "n")]
        public string PTCPhone
        {
            get => _ptcPhone;
            set
            {
                if (_ptcPhone != value)
                {
                    _ptcPhone = value;
                    RaisePropertyChanged(nameof(PTCPhone));
                }
            }
        }
        private string _ptcPhone = "";

        [DefaultValue("")]
        [JsonProperty(PropertyName = "o")]
        public string PTCEmail
        {
            get => _ptcEmail;
            set
            {
                if (_ptcEmail != value)
                {
                    _ptcEmail = value;
                    RaisePropertyChanged(nameof(PTCEmail));
                }
            }
        }
        private string _ptcEmail = "";

        [DefaultValue("")]
        [JsonProperty(PropertyName = "p")]
        public string Notes
        {
            get => _notes;
            set
            {
                if (_notes != value)
                {
                    _notes = value;
                    RaisePropertyChanged(nameof(Notes));
                }
            }
        }
        private string _notes = "";

        /// <summary>
        /// The attribute default and the field initializer are written differently, as the number 2
        /// and as CircuitStatus.Guest; changing one does not change the other.
        /// </summary>
        [DefaultValue(2)]
        [JsonProperty(PropertyName = "q")]
        public UI_Objects.Enums.CircuitStatus Status
        {
            get => _status;
            set
            {
                if (_status != value)
                {
                    _status = value;
                    RaisePropertyChanged(nameof(Status));
                }
            }
        }
        private UI_Objects.Enums.CircuitStatus _status = UI_Objects.Enums.CircuitStatus.Guest;

        /// <summary>
        /// Free text that starts empty; the class does not fill it in when Status changes.
        /// </summary>
        [DefaultValue("")]
        [JsonProperty(PropertyName = "r")]
        public string StatusUpdatedBy
        {
            get => _statusUpdatedBy;
            set
            {
                if (_statusUpdatedBy != value)
                {
                    _statusUpdatedBy = value;
                    RaisePropertyChanged(nameof(StatusUpdatedBy));
                }
            }
        }
        private string _statusUpdatedBy = "";

        /// <summary>
        /// Has no initializer, so it holds DateTime.MinValue until assigned; no setter here updates
        /// it when other fields change.
        /// </summary>
        [JsonProperty(PropertyName = "s")]
        public DateTime LastUpdated
        {
            get => _lastUpdated;
            set
            {
                if (_lastUpdated != value)
                {
                    _lastUpdated = value;
                    RaisePropertyChanged(nameof(LastUpdated));
                }
            }
        }
        private DateTime _lastUpdated;

        /// <summary>
        /// Starts false; a plain notifying flag with no side effects.
        /// </summary>
        [JsonProperty(PropertyName = "t")]
        public bool Shared
        {
            get => _shared;
            set
            {
                if (_shared != value)
                {
                    _shared = value;
                    RaisePropertyChanged(nameof(Shared));
                }
            }
        }
        private bool _shared;

        //Properties for internal use only
        [JsonIgnore] public bool IsLocalCongregation { get; set; } = false;

        #endregion
    }
}
