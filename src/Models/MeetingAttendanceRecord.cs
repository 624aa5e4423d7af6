/*
 * Holds one month's meeting attendance for a congregation or a language group, with up to five
 * midweek and five weekend counts. Each count setter raises change notices for itself and for the
 * totals and averages of its kind. Those values are computed on every read and have no backing
 * fields. Short JSON names keep the serialized form compact, and computed members are excluded
 * from it.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.ComponentModel;

namespace JW_Scheduler.Models
{
    public class MeetingAttendanceRecord : MicroMvvm.ObservableObject
    {

        #region Properties

        /// <summary>
        /// Composite key of the date as yyyyMMdd, a hyphen, then LanguageGroupID. With the default
        /// group this gives a double hyphen, as in "yyyyMMdd--2".
        /// </summary>
        public string ID
        {
            get => Date.ToString("yyyyMMdd") + "-" + LanguageGroupID.ToString();
        }

        /// <summary>
        /// Serialized as "ts" but raises no change notice when set.
        /// </summary>
        [JsonProperty(PropertyName = "ts")]
        public long Timestamp { get; set; }

        private DateTime _date;
        [JsonProperty(PropertyName = "dt")]
        public DateTime Date
        {
            get => _date;
            set
            {
                if (_date != value)
                {
                    _date = value;
                    // ID is derived from Date, so bindings to it are refreshed as well.
                    RaisePropertyChanged("Date");
                    RaisePropertyChanged("ID");
                }
            }
        }

        [JsonIgnore]
        public string DisplayName
        {
            // Shows only year and month, so records on different days of one month share a display
            // name.
            get => Date.ToString("yyyy MM");
        }

        /// <summary>
        /// Starts at -2, matching the DefaultValue attribute, so a record with no group gets the
        /// regular-meeting value.
        /// </summary>
        private int _languageGroupID = -2;
        /// <summary>
        /// For regular meeting attendance. If not part of a language group, just leave as is and it will take the default value of -2.
        /// </summary>
        [DefaultValue(-2)]
        [JsonProperty(PropertyName = "k")]
        public int LanguageGroupID
        {
            get => _languageGroupID;
            set
            {
                if (_languageGroupID != value)
                {
                    _languageGroupID = value;
                    RaisePropertyChanged("LanguageGroupID");
                    // ID also depends on the group, so it is notified here too.
                    RaisePropertyChanged("ID");
                }
            }
        }

        private int? _week1Midweek;
        [JsonProperty(PropertyName = "a")]
        public int? Week1Midweek
        {
            get => _week1Midweek;
            set
            {
                if (_week1Midweek != value)
                {
                    // Each week setter notifies the total and average of its own kind only, since
                    // the other kind's values do not depend on it.
                    _week1Midweek = value;
                    RaisePropertyChanged("Week1Midweek");
                    RaisePropertyChanged("TotalMidweek");
                    RaisePropertyChanged("AverageMidweek");
                }
            }
        }

        private int? _week1Weekend;
        [JsonProperty(PropertyName = "b")]
        public int? Week1Weekend
        {
            get => _week1Weekend;
            set
            {
                if (_week1Weekend != value)
                {
                    _week1Weekend = value;
                    RaisePropertyChanged("Week1Weekend");
                    RaisePropertyChanged("TotalWeekend");
                    RaisePropertyChanged("AverageWeekend");
                }
            }
        }

        private int? _week2Midweek;
        [JsonProperty(PropertyName = "c")]
        public int? Week2Midweek
        {
            get => _week2Midweek;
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

        private int? _week2Weekend;
        [JsonProperty(PropertyName = "d")]
        public int? Week2Weekend
        {
            get => _week2Weekend;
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

        private int? _week3Midweek;
        [JsonProperty(PropertyName = "e")]
        public int? Week3Midweek
        {
            get => _week3Midweek;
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

        private int? _week3Weekend;
        [JsonProperty(PropertyName = "f")]
        public int? Week3Weekend
        {
            get => _week3Weekend;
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

        private int? _week4Midweek;
        [JsonProperty(PropertyName = "g")]
        public int? Week4Midweek
        {
            get => _week4Midweek;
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

        private int? _week4Weekend;
        [JsonProperty(PropertyName = "h")]
        public int? Week4Weekend
        {
            get => _week4Weekend;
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

        private int? _week5Midweek;
        [JsonProperty(PropertyName = "i")]
        public int? Week5Midweek
        {
            get => _week5Midweek;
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

        private int? _week5Weekend;
        [JsonProperty(PropertyName = "j")]
        public int? Week5Weekend
        {
            get => _week5Weekend;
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

        [JsonIgnore]
        private List<int?> MidweekMeetings
        {
            // A new list of all five midweek counts is built on every read. Missing weeks stay in
            // it as null.
            get => new List<int?>() { Week1Midweek, Week2Midweek, Week3Midweek, Week4Midweek, Week5Midweek };
        }

        [JsonIgnore]
        private List<int?> WeekendMeetings
        {
            // Same as the midweek list, but for the five weekend counts.
            get => new List<int?>() { Week1Weekend, Week2Weekend, Week3Weekend, Week4Weekend, Week5Weekend };
        }

        [JsonIgnore]
        public int TotalMidweek
        {
            // Null weeks count as zero, so a month with no entries totals 0.
            get => MidweekMeetings.Sum(i => i ?? 0);
        }

        [JsonIgnore]
        public int TotalWeekend
        {
            get => WeekendMeetings.Sum(i => i ?? 0);
        }

        [JsonIgnore]
        public double? AverageMidweek
        {
            // Returns 0 unless at least one week is above zero, which also keeps Average from
            // yielding null. Average skips nulls but includes zeros. For example, 100, 90, 0,
            // null, null averages (100+90+0)/3 = 63.33 and rounds to 63. A value of 62.5 rounds
            // away from zero to 63.
            get => MidweekMeetings.Any(x => x.HasValue && x.Value > 0) ? Math.Round(MidweekMeetings.Average().Value, 0, MidpointRounding.AwayFromZero) : 0;
        }

        [JsonIgnore]
        public double? AverageWeekend
        {
            // Same rule as the midweek average, applied to the weekend counts.
            get => WeekendMeetings.Any(x => x.HasValue && x.Value > 0) ? Math.Round(WeekendMeetings.Average().Value, 0, MidpointRounding.AwayFromZero) : 0;
        }

        [JsonIgnore]
        public int NumberMidweek
        {
            // Counts only weeks with a value above zero; for 100, 90, 0, null, null this is 2.
            get => MidweekMeetings.Where(x => x.HasValue && x > 0).Count();
        }

        [JsonIgnore]
        public int NumberWeekend
        {
            // Same count as the midweek one, applied to the weekend counts.
            get => WeekendMeetings.Where(x => x.HasValue && x > 0).Count();
        }

        #endregion Properties

    }
}
