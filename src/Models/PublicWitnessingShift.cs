/*
 * Models one recurring shift of a location: a day of the week stored as an int, nullable start and
 * end times with separate string forms, and a maximum number of persons. It is serialized through
 * Newtonsoft.Json under short mixed-case keys, and change calls come only from setters that detect
 * a real change.
 */
using MicroMvvm;
using Newtonsoft.Json;
using System;

namespace JW_Scheduler.Models
{
    public class PublicWitnessingShift : ObservableObject
    {
        /// <summary>
        /// ID has no JsonProperty, so it is written as "ID". It is a plain auto-property with no
        /// change call.
        /// </summary>
        public int ID { get; set; }

        private int _publicWitnessingLocationID;
        [JsonProperty(PropertyName = "lID")]
        public int PublicWitnessingLocationID
        {
            get { return _publicWitnessingLocationID; }
            set
            {
                if (_publicWitnessingLocationID != value)
                {
                    _publicWitnessingLocationID = value;
                    RaisePropertyChanged("PublicWitnessingLocationID");
                }
            }
        }

        /// <summary>
        /// Inside this class the simple name DayOfWeek means this int property, so System.DayOfWeek
        /// must be written in full here.
        /// </summary>
        private int _dayOfWeek;
        [JsonProperty(PropertyName = "dOW")]
        public int DayOfWeek
        {
            get { return _dayOfWeek; }
            set
            {
                if (_dayOfWeek != value)
                {
                    _dayOfWeek = value;
                    RaisePropertyChanged("DayOfWeek");
                }
            }
        }

        private DateTime? _startTime;
        [JsonProperty(PropertyName = "sT")]
        public DateTime? StartTime
        {
            get { return _startTime; }
            set
            {
                if (_startTime != value)
                {
                    _startTime = value;
                    RaisePropertyChanged("StartTime");
                }
            }
        }

        private DateTime? _endTime;
        [JsonProperty(PropertyName = "eT")]
        public DateTime? EndTime
        {
            get { return _endTime; }
            set
            {
                if (_endTime != value)
                {
                    _endTime = value;
                    RaisePropertyChanged("EndTime");
                }
            }
        }

        /// <summary>
        /// StartTimeString and EndTimeString are plain auto-properties kept apart from StartTime
        /// and EndTime. Setting one does not update the other, and neither raises a change call.
        /// </summary>
        [JsonProperty(PropertyName = "sTS")]
        public string StartTimeString { get; set; }

        [JsonProperty(PropertyName = "eTS")]
        public string EndTimeString { get; set; }

        private int _maxPersons;
        [JsonProperty(PropertyName = "mP")]
        public int MaxPersons
        {
            get { return _maxPersons; }
            set
            {
                if (_maxPersons != value)
                {
                    _maxPersons = value;
                    RaisePropertyChanged("MaxPersons");
                }
            }
        }
    }
}
