/*
 * Describes a group: its name, the member IDs it contains, a captain ID, and optional
 * language-group settings such as a language code, meeting days and times, and online meeting
 * details. Serialized fields use short Newtonsoft.Json keys, and setters notify only on a real
 * change. Switching IsLanguageGroup from true to false calls ClearLanguageGroupInformation, which
 * pushes the language fields back to their starting values through their own setters. AddPerson
 * and RemovePerson change membership, skip IDs already present or absent, and announce the change.
 * The JsonIgnore properties hold runtime-only language resources that are never persisted.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Newtonsoft.Json;

using JW_Scheduler.UI_Objects;
using System.Globalization;

namespace JW_Scheduler.Models
{
    public class OtherGroup : MicroMvvm.ObservableObject
    {
        /// <summary>
        /// Plain auto-property without notification; it has no JsonProperty, so it is written under
        /// the name ID.
        /// </summary>
        public int ID { get; set; }

        [JsonProperty(PropertyName = "ts")]
        public long Timestamp { get; set; }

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
        /// The setter compares references. Assigning a new collection with the same items still
        /// raises a notification, while editing items in place raises only the collection's own
        /// CollectionChanged.
        /// </summary>
        [JsonProperty(PropertyName = "b")]
        public ObservableCollection<string> PersonsInGroup
        {
            get => _personsInGroup;
            set
            {
                if (_personsInGroup != value)
                {
                    _personsInGroup = value;
                    RaisePropertyChanged(nameof(PersonsInGroup));
                }
            }
        }
        private ObservableCollection<string> _personsInGroup = new ObservableCollection<string>();

        /// <summary>
        /// The captain is stored as a string ID, like the entries of PersonsInGroup; nothing here
        /// checks that it appears in that list.
        /// </summary>
        [DefaultValue("")]
        [JsonProperty(PropertyName = "c")]
        public string CaptainID
        {
            get => _captainID;
            set
            {
                if (_captainID != value)
                {
                    _captainID = value;
                    RaisePropertyChanged(nameof(CaptainID));
                }
            }
        }
        private string _captainID = "";

        [JsonProperty(PropertyName = "d")]
        public bool IsLanguageGroup
        {
            get => _isLanguageGroup;
            set
            {
                if (_isLanguageGroup != value)
                {
                    _isLanguageGroup = value;
                    RaisePropertyChanged(nameof(IsLanguageGroup));

                    // Clearing runs only on a change to false and only after the IsLanguageGroup
                    // notification. The field starts false, so deserializing false into a new
                    // object never triggers it.
                    if (!value)
                    {
                        ClearLanguageGroupInformation();
                    }
                }
            }
        }
        private bool _isLanguageGroup;

        /// <summary>
        /// The DefaultValue attribute and the field initializer both use "E", and
        /// ClearLanguageGroupInformation restores the same value; keep all three in step.
        /// </summary>
        [DefaultValue("E")]
        [JsonProperty(PropertyName = "e")]
        public string LanguageCode
        {
            get => _languageCode;
            set
            {
                if (_languageCode != value)
                {
                    _languageCode = value;
                    RaisePropertyChanged(nameof(LanguageCode));
                }
            }
        }
        private string _languageCode = "E";

        [JsonProperty(PropertyName = "f")]
        public bool HasMidweekMeeting
        {
            get => _hasMidweekMeeting;
            set
            {
                if (_hasMidweekMeeting != value)
                {
                    _hasMidweekMeeting = value;
                    RaisePropertyChanged(nameof(HasMidweekMeeting));
                }
            }
        }
        private bool _hasMidweekMeeting;

        [JsonProperty(PropertyName = "g")]
        public bool HasWeekendMeeting
        {
            get => _hasWeekendMeeting;
            set
            {
                if (_hasWeekendMeeting != value)
                {
                    _hasWeekendMeeting = value;
                    RaisePropertyChanged(nameof(HasWeekendMeeting));
                }
            }
        }
        private bool _hasWeekendMeeting;

        [JsonProperty(PropertyName = "h")]
        public int WeekendMeetingDay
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
        /// <summary>
        /// Starts at 0, which ClearLanguageGroupInformation also restores.
        /// </summary>
        private int _weekendMeetingDay;

        [JsonProperty(PropertyName = "i")]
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
        /// Convert.ToDateTime on a time-only string uses the current culture and fills in today's
        /// date. Objects created on different days therefore differ in the date part, and the
        /// setter's comparison includes that date.
        /// </summary>
        private DateTime _weekendMeetingTime = Convert.ToDateTime("09:30:00");

        [DefaultValue(3)]
        [JsonProperty(PropertyName = "j")]
        public int MidweekMeetingDay
        {
            get => _midweekMeetingDay;
            set
            {
                if (_midweekMeetingDay != value)
                {
                    _midweekMeetingDay = value;
                    RaisePropertyChanged(nameof(MidweekMeetingDay));
                }
            }
        }
        /// <summary>
        /// Starts at 3, matching DefaultValue(3) and the value ClearLanguageGroupInformation
        /// restores.
        /// </summary>
        private int _midweekMeetingDay = 3;

        [JsonProperty(PropertyName = "k")]
        public DateTime MidweekMeetingTime
        {
            get => _midweekMeetingTime;
            set
            {
                if (_midweekMeetingTime != value)
                {
                    _midweekMeetingTime = value;
                    RaisePropertyChanged(nameof(MidweekMeetingTime));
                }
            }
        }
        private DateTime _midweekMeetingTime = Convert.ToDateTime("19:30:00");

        [DefaultValue("")]
        [JsonProperty(PropertyName = "l")]
        public string ZoomMeetingID
        {
            get => _zoomMeetingID;
            set
            {
                if (_zoomMeetingID != value)
                {
                    _zoomMeetingID = value;
                    RaisePropertyChanged(nameof(ZoomMeetingID));
                }
            }
        }
        /// <summary>
        /// The Zoom and dial-in fields are plain strings with no format checks; each starts empty
        /// and is cleared again when the group stops being a language group.
        /// </summary>
        private string _zoomMeetingID = "";

        [DefaultValue("")]
        [JsonProperty(PropertyName = "m")]
        public string ZoomMeetingPassword
        {
            get => _zoomMeetingPassword;
            set
            {
                if (_zoomMeetingPassword != value)
                {
                    _zoomMeetingPassword = value;
                    RaisePropertyChanged(nameof(ZoomMeetingPassword));
                }
            }
        }
        private string _zoomMeetingPassword = "";

        [DefaultValue("")]
        [JsonProperty(PropertyName = "n")]
        public string ZoomMeetingLink
        {
            get => _zoomMeetingLink;
            set
            {
                if (_zoomMeetingLink != value)
                {
                    _zoomMeetingLink = value;
                    RaisePropertyChanged(nameof(ZoomMeetingLink));
                }
            }
        }
        private string _zoomMeetingLink = "";

        [DefaultValue("")]
        [JsonProperty(PropertyName = "o")]
        public string DialInNumber
        {
            get => _dialInNumber;
            set
            {
                if (_dialInNumber != value)
                {
                    _dialInNumber = value;
                    RaisePropertyChanged(nameof(DialInNumber));
                }
            }
        }
        private string _dialInNumber = "";

        //Ignore Properties
        [JsonIgnore]
        public ProgramUI LanguageUI { get; set; }

        [JsonIgnore]
        public CultureInfo LanguageCultureInfo { get; set; }

        [JsonIgnore]
        public List<Meeting> LanguageMidweekMeetings { get; set; }

        [JsonIgnore]
        public List<StudyNumber> LanguageStudyNumbers { get; set; }

        [JsonIgnore]
        public List<Outline> LanguageOutlines { get; set; }




        #region Methods

        #region ViewModel

        /// <summary>
        /// Each assignment goes through its property setter, so only fields that actually change
        /// raise notifications. The meeting times and IsLanguageGroup itself are not touched here.
        /// </summary>
        private void ClearLanguageGroupInformation()
        {
            LanguageCode = "E";
            HasMidweekMeeting = HasWeekendMeeting = false;
            WeekendMeetingDay = 0;
            MidweekMeetingDay = 3;
            ZoomMeetingID = ZoomMeetingPassword = ZoomMeetingLink = DialInNumber = "";
        }


        /// <summary>
        /// Contains uses ordinal, case-sensitive string equality: adding "7" twice leaves one "7",
        /// and the second call raises nothing. The extra RaisePropertyChanged refreshes bindings on
        /// the property itself, in addition to CollectionChanged.
        /// </summary>
        public void AddPerson(string personID)
        {
            if (!PersonsInGroup.Contains(personID))
            {
                PersonsInGroup.Add(personID);
                RaisePropertyChanged(nameof(PersonsInGroup));
            }
        }

        /// <summary>
        /// Remove deletes only the first match, so a list loaded from JSON with a repeated ID keeps
        /// one copy after a single call.
        /// </summary>
        public void RemovePerson(string personID)
        {
            if (PersonsInGroup.Contains(personID))
            {
                PersonsInGroup.Remove(personID);
                RaisePropertyChanged(nameof(PersonsInGroup));
            }
        }


        #endregion

        #endregion
    }
}
