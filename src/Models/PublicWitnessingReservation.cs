/*
 * Holds one person's booking of a public witnessing shift on a given day, raising change
 * notifications only when a setter receives a different value. The day is carried twice, as Date
 * and as DateString. CreateSchedule always fills DateString but leaves Date at its default for app
 * output. ID derives a composite key from the date, shift and person, and it is not serialized.
 */
using JW_Scheduler.Helpers;
using MicroMvvm;
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace JW_Scheduler.Models
{
    public class PublicWitnessingReservation : ObservableObject
    {
        /// <summary>
        /// Plain auto-property serialized as "ts"; setting it raises no change notification.
        /// </summary>
        [JsonProperty(PropertyName = "ts")]
        public long Timestamp { get; set; }

        [JsonProperty(PropertyName = "d")]
        public DateTime Date 
        {
            get
            {
                return _date;
            }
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
        /// CreateSchedule fills this with the date formatted as dd-MM-yyyy. Unlike PersonName, its
        /// backing field starts as null.
        /// </summary>
        [JsonProperty(PropertyName = "dS"), DefaultValue("")]
        public string DateString 
        { 
            get
            {
                return _dateString;
            }
            set
            {
                if (_dateString != value)
                {
                    _dateString = value;
                    RaisePropertyChanged("DateString");
                }
            }
        }

        [JsonProperty(PropertyName = "sID")]
        public int ShiftID
        {
            get
            {
                return _shiftID;
            }
            set
            {
                if (_shiftID != value)
                {
                    _shiftID = value;
                    RaisePropertyChanged("ShiftID");
                }
            }
        }

        [JsonProperty(PropertyName = "pID")]
        public int PersonID
        {
            get
            {
                return _personID;
            }
            set
            {
                if (_personID != value)
                {
                    _personID = value;
                    RaisePropertyChanged("PersonID");
                }
            }
        }

        [JsonProperty(PropertyName = "pN"), DefaultValue("")]
        public string PersonName 
        { 
            get
            {
                return _personName;
            }
            set
            {
                if (_personName != value)
                {
                    _personName = value;
                    RaisePropertyChanged("PersonName");
                }
            }
        }

        private DateTime _date;
        private string _dateString;
        private int _shiftID;
        private int _personID;
        private string _personName = "";
        /// <summary>
        /// Rebuilt on every read: the date as yyyyMMdd, then the shift and person numbers. For
        /// example, shift 12 and person 34 give the date digits followed by "-12-34". Two
        /// reservations with the same day, shift and person therefore share an ID. JsonIgnore keeps
        /// it out of JSON.
        /// </summary>
        [JsonIgnore]
        public string ID
        {
            get
            {
                return Date.ToString("yyyyMMdd") + "-" + ShiftID.ToString() + "-" + PersonID.ToString();
            }
        }
    }
}
