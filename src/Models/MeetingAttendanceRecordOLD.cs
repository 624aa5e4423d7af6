/*
 * Holds one month's attendance counts: a midweek and a weekend figure for each of up to five
 * weeks, plus the record's date. Each of the ten week setters raises its own change notification
 * and also those of the matching total and average, so bound summaries refresh when a count
 * changes. Totals, averages and counts of meetings are computed on every read from the five values
 * of one kind. A count of 0 is left out when averaging and counting.
 */
using MicroMvvm;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace JW_Scheduler.Models
{
    public class MeetingAttendanceRecordOLD : ObservableObject
    {
        /// <summary>
        /// Changing Date raises only "Date"; DisplayName, which is derived from it, gets no
        /// notification here.
        /// </summary>
        private DateTime _date;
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
        [JsonIgnore]
        public string DisplayName
        {
            // Formats as a four-digit year, a space and a two-digit month, dropping day and time
            // and using the current culture's calendar. DisplayName is excluded from JSON.
            get { return Date.ToString("yyyy MM"); }
        }
        private int _week1Midweek;
        public int Week1Midweek
        {
            get { return _week1Midweek; }
            set
            {
                if (_week1Midweek != value)
                {
                    _week1Midweek = value;
                    RaisePropertyChanged("Week1Midweek");
                    // A midweek change announces only the midweek total and average, leaving the
                    // weekend figures untouched.
                    RaisePropertyChanged("TotalMidweek");
                    RaisePropertyChanged("AverageMidweek");
                }
            }
        }
        private int _week1Weekend;
        public int Week1Weekend
        {
            get { return _week1Weekend; }
            set
            {
                if (_week1Weekend != value)
                {
                    _week1Weekend = value;
                    RaisePropertyChanged("Week1Weekend");
                    // A weekend change announces TotalWeekend and AverageWeekend in the same way.
                    RaisePropertyChanged("TotalWeekend");
                    RaisePropertyChanged("AverageWeekend");
                }
            }
        }
        private int _week2Midweek;
        public int Week2Midweek
        {
            get { return _week2Midweek; }
            set
            {
                if (_week2Midweek != value)
                {
                    _week2Midweek = value;
                    RaisePropertyChanged("Week2Midweek");
                    RaisePropertyChanged("TotalMidweek");
                    RaisePropertyChanged("AverageMidweek");
                }
            }
        }
        private int _week2Weekend;
        public int Week2Weekend
        {
            get { return _week2Weekend; }
            set
            {
                if (_week2Weekend != value)
                {
                    _week2Weekend = value;
                    RaisePropertyChanged("Week2Weekend");
                    RaisePropertyChanged("TotalWeekend");
                    RaisePropertyChanged("AverageWeekend");
                }
            }
        }
        private int _week3Midweek;
        public int Week3Midweek
        {
            get { return _week3Midweek; }
            set
            {
                if (_week3Midweek != value)
                {
                    _week3Midweek = value;
                    RaisePropertyChanged("Week3Midweek");
                    RaisePropertyChanged("TotalMidweek");
                    RaisePropertyChanged("AverageMidweek");
                }
            }
        }
        private int _week3Weekend;
        public int Week3Weekend
        {
            get { return _week3Weekend; }
            set
            {
                if (_week3Weekend != value)
                {
                    _week3Weekend = value;
                    RaisePropertyChanged("Week3Weekend");
                    RaisePropertyChanged("TotalWeekend");
                    RaisePropertyChanged("AverageWeekend");
                }
            }
        }
        private int _week4Midweek;
        public int Week4Midweek
        {
            get { return _week4Midweek; }
            set
            {
                if (_week4Midweek != value)
                {
                    _week4Midweek = value;
                    RaisePropertyChanged("Week4Midweek");
                    RaisePropertyChanged("TotalMidweek");
                    RaisePropertyChanged("AverageMidweek");
                }
            }
        }
        private int _week4Weekend;
        public int Week4Weekend
        {
            get { return _week4Weekend; }
            set
            {
                if (_week4Weekend != value)
                {
                    _week4Weekend = value;
                    RaisePropertyChanged("Week4Weekend");
                    RaisePropertyChanged("TotalWeekend");
                    RaisePropertyChanged("AverageWeekend");
                }
            }
        }
        private int _week5Midweek;
        public int Week5Midweek
        {
            get { return _week5Midweek; }
            set
            {
                if (_week5Midweek != value)
                {
                    _week5Midweek = value;
                    RaisePropertyChanged("Week5Midweek");
                    RaisePropertyChanged("TotalMidweek");
                    RaisePropertyChanged("AverageMidweek");
                }
            }
        }
        private int _week5Weekend;
        public int Week5Weekend
        {
            get { return _week5Weekend; }
            set
            {
                if (_week5Weekend != value)
                {
                    _week5Weekend = value;
                    RaisePropertyChanged("Week5Weekend");
                    RaisePropertyChanged("TotalWeekend");
                    RaisePropertyChanged("AverageWeekend");
                }
            }
        }
        /// <summary>
        /// Builds a fresh five-item list on every read, so each derived property sees current
        /// values and nothing is cached.
        /// </summary>
        private List<int> MidweekMeetings
        {
            get { return new List<int> { Week1Midweek, Week2Midweek, Week3Midweek, Week4Midweek, Week5Midweek }; }
        }
        private List<int> WeekendMeetings
        {
            get { return new List<int> { Week1Weekend, Week2Weekend, Week3Weekend, Week4Weekend, Week5Weekend }; }
        }
        public int TotalMidweek
        {
            // Zeros add nothing to the total; for example, 40, 35, 0, 42, 0 gives 117.
            // Enumerable.Sum on ints is checked, so a total beyond int.MaxValue throws
            // OverflowException.
            get { return MidweekMeetings.Sum(); }
        }
        public int TotalWeekend
        {
            get { return WeekendMeetings.Sum(); }
        }
        public double AverageMidweek
        {
            // Zeros are dropped before averaging, so 40, 35, 0, 42, 0 gives (40+35+42)/3 = 39.0.
            // If all five are 0, the filter leaves nothing, DefaultIfEmpty supplies a single 0,
            // and the result is 0.0 rather than an exception from Average on an empty sequence.
            get { return MidweekMeetings.Where(x => x != 0).DefaultIfEmpty(0).Average(); }
        }
        public double AverageWeekend
        {
            // Uses the same rule for weekends, so five zeros give 0.0.
            get { return WeekendMeetings.Where(x => x != 0).DefaultIfEmpty(0).Average(); }
        }
        public int NumberMidweek
        {
            // Counts only the non-zero weeks, so 40, 35, 0, 42, 0 gives 3. Only an exact 0 is
            // excluded, so negative values are counted too.
            get { return MidweekMeetings.Where(x => x != 0).Count(); }
        }
        public int NumberWeekend
        {
            get { return WeekendMeetings.Where(x => x != 0).Count(); }
        }
    }
}
