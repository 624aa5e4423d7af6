/*
 * Describes a field service group, which can also act as a language group with its own language
 * code, midweek and weekend meeting days and times, and online meeting details. Persisted
 * properties serialize under single-letter JSON keys and notify listeners only on change. Turning
 * IsLanguageGroup from true to false runs ClearLanguageGroupInformation, which resets the language
 * and meeting settings through their own setters, so each reset also raises its notification. The
 * JsonIgnore properties at the end hold per-language data kept only in memory.
 */
using JW_Scheduler.UI_Objects;
using MicroMvvm;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;

namespace JW_Scheduler.Models
{
    [Serializable]
    public class FieldServiceGroup : ObservableObject
    {
        /// <summary>
        /// An explicit public parameterless constructor, usable by deserializers and by callers
        /// that build the group and then set properties.
        /// </summary>
        public FieldServiceGroup() { }

        public int ID { get; set; } //generated
        [JsonProperty(PropertyName = "ts")]
        public long Timestamp { get; set; } //generated

        private string _name = "";
        [DefaultValue("")]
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

        private bool _isLanguageGroup;
        [JsonProperty(PropertyName = "b")]
        public bool IsLanguageGroup
        {
            get { return _isLanguageGroup; }
            set
            {
                if (_isLanguageGroup != value)
                {
                    _isLanguageGroup = value;
                    RaisePropertyChanged("IsLanguageGroup");

                    // Clearing happens only on a change to false, inside the equality guard;
                    // setting false when already false does nothing, and deserializing a true
                    // value never clears.
                    if (!value)
                        ClearLanguageGroupInformation();
                }
            }
        }

        /// <summary>
        /// LanguageCode defaults to "E" in the field and in DefaultValue, and
        /// ClearLanguageGroupInformation restores the same value, so changing the default means
        /// changing all three places to stay consistent.
        /// </summary>
        private string _languageCode = "E";
        [DefaultValue("E")]
        [JsonProperty(PropertyName = "c")]
        public string LanguageCode
        {
            get { return _languageCode; }
            set
            {
                if (_languageCode != value)
                {
                    _languageCode = value;
                    RaisePropertyChanged("LanguageCode");
                }
            }
        }

        private bool _hasMidweekMeeting;
        [JsonProperty(PropertyName = "d")]
        public bool HasMidweekMeeting
        {
            get { return _hasMidweekMeeting; }
            set
            {
                if (_hasMidweekMeeting != value)
                {
                    _hasMidweekMeeting = value;
                    RaisePropertyChanged("HasMidweekMeeting");
                }
            }
        }

        private bool _hasWeekendMeeting;
        [JsonProperty(PropertyName = "e")]
        public bool HasWeekendMeeting
        {
            get { return _hasWeekendMeeting; }
            set
            {
                if (_hasWeekendMeeting != value)
                {
                    _hasWeekendMeeting = value;
                    RaisePropertyChanged("HasWeekendMeeting");
                }
            }
        }

        /// <summary>
        /// WeekendMeetingDay starts at zero with no DefaultValue attribute, while MidweekMeetingDay
        /// starts at 3; the clear method restores these same values.
        /// </summary>
        private int _weekendMeetingDay;
        [JsonProperty(PropertyName = "f")]
        public int WeekendMeetingDay
        {
            get { return _weekendMeetingDay; }
            set
            {
                if (_weekendMeetingDay != value)
                {
                    _weekendMeetingDay = value;
                    RaisePropertyChanged("WeekendMeetingDay");
                }
            }
        }

        /// <summary>
        /// Convert.ToDateTime on a time-only string uses the current culture and fills in the
        /// current date, so the default carries the creation day along with the time; since the
        /// setter compares whole DateTime values, the same time on another date counts as a change.
        /// </summary>
        private DateTime _weekendMeetingTime = Convert.ToDateTime("09:30:00");
        [JsonProperty(PropertyName = "g")]
        public DateTime WeekendMeetingTime
        {
            get { return _weekendMeetingTime; }
            set
            {
                if (_weekendMeetingTime != value)
                {
                    _weekendMeetingTime = value;
                    RaisePropertyChanged("WeekendMeetingTime");
                }
            }
        }

        private int _midweekMeetingDay = 3;
        [DefaultValue(3)]
        [JsonProperty(PropertyName = "h")]
        public int MidweekMeetingDay
        {
            get { return _midweekMeetingDay; }
            set
            {
                if (_midweekMeetingDay != value)
                {
                    _midweekMeetingDay = value;
                    RaisePropertyChanged("MidweekMeetingDay");
                }
            }
        }

        private DateTime _midweekMeetingTime = Convert.ToDateTime("19:30:00");
        [JsonProperty(PropertyName = "i")]
        public DateTime MidweekMeetingTime
        {
            get { return _midweekMeetingTime; }
            set
            {
                if (_midweekMeetingTime != value)
                {
                    _midweekMeetingTime = value;
                    RaisePropertyChanged("MidweekMeetingTime");
                }
            }
        }

        /// <summary>
        /// The four online meeting strings default to empty and are all emptied together when the
        /// group stops being a language group.
        /// </summary>
        private string _zoomMeetingID = "";
        [DefaultValue("")]
        [JsonProperty(PropertyName = "j")]
        public string ZoomMeetingID
        {
            get { return _zoomMeetingID; }
            set
            {
                if (_zoomMeetingID != value)
                {
                    _zoomMeetingID = value;
                    RaisePropertyChanged("ZoomMeetingID");
                }
            }
        }

        private string _zoomMeetingPassword = "";
        [DefaultValue("")]
        [JsonProperty(PropertyName = "k")]
        public string ZoomMeetingPassword
        {
            get { return _zoomMeetingPassword; }
            set
            {
                if (_zoomMeetingPassword != value)
                {
                    _zoomMeetingPassword = value;
                    RaisePropertyChanged("ZoomMeetingPassword");
                }
            }
        }

        private string _zoomMeetingLink = "";
        [DefaultValue("")]
        [JsonProperty(PropertyName = "l")]
        public string ZoomMeetingLink
        {
            get { return _zoomMeetingLink; }
            set
            {
                if (_zoomMeetingLink != value)
                {
                    _zoomMeetingLink = value;
                    RaisePropertyChanged("ZoomMeetingLink");
                }
            }
        }

        private string _dialInNumber = "";
        [DefaultValue("")]
        [JsonProperty(PropertyName = "m")]
        public string DialInNumber
        {
            get { return _dialInNumber; }
            set
            {
                if (_dialInNumber != value)
                {
                    _dialInNumber = value;
                    RaisePropertyChanged("DialInNumber");
                }
            }
        }

        /// <summary>
        /// These JsonIgnore properties are never written to or read from JSON, start null, and
        /// raise no change notification when assigned.
        /// </summary>
        [JsonIgnore]
        public ProgramUI LanguageUI { get; set; } //generated
        [JsonIgnore]
        public CultureInfo LanguageCultureInfo { get; set; } //generated
        [JsonIgnore]
        public List<Meeting> LanguageMidweekMeetings { get; set; } //generated
        [JsonIgnore]
        public List<StudyNumber> LanguageStudyNumbers { get; set; } //generated
        [JsonIgnore]
        public List<Outline> LanguageOutlines { get; set; } //generated

        /// <summary>
        /// Resets language settings to their defaults: code "E", both meeting flags off, weekend
        /// day 0, midweek day 3 and all online meeting strings empty, while WeekendMeetingTime and
        /// MidweekMeetingTime keep their current values. Chained assignments set each property in
        /// turn through its setter.
        /// </summary>
        private void ClearLanguageGroupInformation()
        {
            LanguageCode = "E";
            HasMidweekMeeting = HasWeekendMeeting = false;
            WeekendMeetingDay = 0;
            MidweekMeetingDay = 3;
            ZoomMeetingID = ZoomMeetingPassword = ZoomMeetingLink = DialInNumber = "";
        }
    }
}
