/*
 * Holds the weekly settings of one schedule for a language group: the lengths and themes of two
 * living parts, the attendance groups of two schools, and how many schools run that week. It is
 * serialized through Newtonsoft.Json under short keys, and each stored setter calls
 * RaisePropertyChanged only on a real change. ID is computed from Date and LanguageGroupID and is
 * not serialized, so it is rebuilt on every read.
 */
using MicroMvvm;
using Newtonsoft.Json;
using System;
using System.ComponentModel;

namespace JW_Scheduler.Models
{
    public class CLMSchedule : ObservableObject
    {
        [JsonProperty(PropertyName = "ts")]
        public long Timestamp { get; set; }
        /// <summary>
        /// Formats Date as yyyyMMdd, which drops the time of day, then appends a dash and the
        /// group. With the default LanguageGroupID of -2 the result ends in "--2": the separator
        /// followed by the minus sign. Two schedules with the same day and group share an ID. No
        /// culture is passed, so the current culture's calendar applies.
        /// </summary>
        [JsonIgnore]
        public string ID
        {
            get { return Date.ToString("yyyyMMdd") + "-" + LanguageGroupID; }
        }

        private DateTime _date;
        [JsonProperty(PropertyName = "a")]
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
        /// Starts at -2 with a matching DefaultValue. Because ID reads this value, schedules whose
        /// group was never set carry -2 in their IDs.
        /// </summary>
        private int _languageGroupID = -2;
        [DefaultValue(-2)]
        [JsonProperty(PropertyName = "i")]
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
        /// The lengths are plain ints with no range check; a zero or negative value is stored as
        /// given.
        /// </summary>
        private int _living1Length;
        [JsonProperty(PropertyName = "b")]
        public int Living1Length
        {
            get { return _living1Length; }
            set
            {
                if (_living1Length != value)
                {
                    _living1Length = value;
                    RaisePropertyChanged("Living1Length");
                }
            }
        }

        private int _living2Length;
        [JsonProperty(PropertyName = "c")]
        public int Living2Length
        {
            get { return _living2Length; }
            set
            {
                if (_living2Length != value)
                {
                    _living2Length = value;
                    RaisePropertyChanged("Living2Length");
                }
            }
        }

        private string _living1Theme = "";
        [DefaultValue("")]
        [JsonProperty(PropertyName = "d")]
        public string Living1Theme
        {
            get { return _living1Theme; }
            set
            {
                if (_living1Theme != value)
                {
                    _living1Theme = value;
                    RaisePropertyChanged("Living1Theme");
                }
            }
        }

        private string _living2Theme = "";
        [DefaultValue("")]
        [JsonProperty(PropertyName = "e")]
        public string Living2Theme
        {
            get { return _living2Theme; }
            set
            {
                if (_living2Theme != value)
                {
                    _living2Theme = value;
                    RaisePropertyChanged("Living2Theme");
                }
            }
        }

        private int _school1AttendanceGroupID;
        [JsonProperty(PropertyName = "f")]
        public int School1AttendanceGroupID
        {
            get { return _school1AttendanceGroupID; }
            set
            {
                if (_school1AttendanceGroupID != value)
                {
                    _school1AttendanceGroupID = value;
                    RaisePropertyChanged("School1AttendanceGroupID");
                }
            }
        }

        private int _school2AttendanceGroupID;
        [JsonProperty(PropertyName = "g")]
        public int School2AttendanceGroupID
        {
            get { return _school2AttendanceGroupID; }
            set
            {
                if (_school2AttendanceGroupID != value)
                {
                    _school2AttendanceGroupID = value;
                    RaisePropertyChanged("School2AttendanceGroupID");
                }
            }
        }

        /// <summary>
        /// SchoolsThisWeek is stored apart from the two attendance group fields, and nothing in
        /// this class keeps them consistent.
        /// </summary>
        private int _schoolsThisWeek;
        [JsonProperty(PropertyName = "h")]
        public int SchoolsThisWeek
        {
            get { return _schoolsThisWeek; }
            set
            {
                if (_schoolsThisWeek != value)
                {
                    _schoolsThisWeek = value;
                    RaisePropertyChanged("SchoolsThisWeek");
                }
            }
        }
    }
}
