/*
 * Holds one dated schedule entry as a bindable model: two living sections, each with a length and
 * a theme, and attendance group IDs for two schools. Each settable property raises a change
 * notification under its own name only when the incoming value differs from the stored one. Every
 * property carries a short JSON key ("t", "d", "l1l" and so on), so stored data must match those
 * keys, not the C# names.
 */
using MicroMvvm;
using Newtonsoft.Json;
using System;

namespace JW_Scheduler.Models
{
    public class CLMScheduleOLD : ObservableObject
    {
        /// <summary>
        /// Auto-property with no change notification; only its JSON key "t" ties it to stored data.
        /// </summary>
        [JsonProperty(PropertyName = "t")]
        public long Timestamp { get; set; }

        private DateTime _date;
        [JsonProperty(PropertyName = "d")]
        public DateTime Date
        {
            get { return _date; }
            set
            {
                // Checking for a change first means re-setting the same date raises no
                // notification.
                if (_date != value)
                {
                    _date = value;
                    RaisePropertyChanged("Date");
                }
            }
        }

        /// <summary>
        /// Holds 0 until set, because int fields default to 0.
        /// </summary>
        private int _living1Length;
        [JsonProperty(PropertyName = "l1l")]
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
        [JsonProperty(PropertyName = "l2l")]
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
        /// <summary>
        /// Starts as "" so a new schedule exposes an empty theme rather than null. A null assigned
        /// later is stored as given, and it still counts as a change from "".
        /// </summary>
        private string _living1Theme = "";
        [JsonProperty(PropertyName = "l1t")]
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
        [JsonProperty(PropertyName = "l2t")]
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

        /// <summary>
        /// Holds 0 until set. The JSON keys "s1g" and "s2g" distinguish the two schools' groups in
        /// saved data.
        /// </summary>
        private int _school1AttendanceGroupID;
        [JsonProperty(PropertyName = "s1g")]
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
        [JsonProperty(PropertyName = "s2g")]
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
    }
}
