/*
 * Models one recurring shift: a weekday, optional start and end times, and a head count. Each
 * setter raises a change notification only on a real change.
 */
using MicroMvvm;
using Newtonsoft.Json;
using System;

namespace JW_Scheduler.Models
{
    public class CartShift : ObservableObject
    {
        /// <summary>
        /// The default is DayOfWeek.Sunday, its zero value.
        /// </summary>
        private DayOfWeek _day;
        /// <summary>
        /// Null until set, so a shift can exist without times.
        /// </summary>
        private DateTime? _startTime;
        private DateTime? _endTime;
        private int _persons = 0;

        public int ID { get; set; }

        [JsonProperty("a")]
        public DayOfWeek Day
        {
            get { return _day; }
            set { if (_day != value) { _day = value; RaisePropertyChanged("Day"); } }
        }

        [JsonProperty("b")]
        public DateTime? StartTime
        {
            get { return _startTime; }
            set { if (_startTime != value) { _startTime = value; RaisePropertyChanged("StartTime"); } }
        }

        [JsonProperty("c")]
        public DateTime? EndTime
        {
            get { return _endTime; }
            set { if (_endTime != value) { _endTime = value; RaisePropertyChanged("EndTime"); } }
        }

        [JsonProperty("d")]
        public int Persons
        {
            get { return _persons; }
            set { if (_persons != value) { _persons = value; RaisePropertyChanged("Persons"); } }
        }


    }

}
