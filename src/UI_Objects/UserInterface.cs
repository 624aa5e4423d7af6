/*
 * Holds the choice lists a user interface binds to: day and month names, regions, countries, time
 * zones, date formats, font sizes and year ranges. The four instance collections notify listeners
 * through RaisePropertyChanged whenever they are assigned. The static lists are built on each
 * read, except AwayFrequencyPeriods, which is built once. The two year lists follow the clock, so
 * their contents shift as the current year changes.
 */
using MicroMvvm;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;

namespace JW_Scheduler.UI_Objects
{
    public class UserInterface : ObservableObject
    {
        /// <summary>
        /// The setter compares references only and raises the change notification even when the
        /// same array is assigned again, so listeners are told to re-read after the array is edited
        /// in place. MonthNames, Regions and Countries follow the same pattern.
        /// </summary>
        public string[] DayNames
        {
            get
            {
                return _dayNames;
            }
            set
            {
                if (_dayNames != value)
                {
                    _dayNames = value;
                }
                RaisePropertyChanged("DayNames");
            }
        }

        public Dictionary<int, string> MonthNames
        {
            get
            {
                return _monthNames;
            }
            set
            {
                if (_monthNames != value)
                {
                    _monthNames = value;
                }
                RaisePropertyChanged("MonthNames");
            }
        }

        public List<Models.Region> Regions
        {
            get
            {
                return _regions;
            }
            set
            {
                if (_regions != value)
                {
                    _regions = value;
                }
                RaisePropertyChanged("Regions");
            }
        }

        public Dictionary<string, string> Countries
        {
            get
            {
                return _countries;
            }
            set
            {
                if (_countries != value)
                {
                    _countries = value;
                }
                RaisePropertyChanged("Countries");
            }
        }

        /// <summary>
        /// Read once, when the instance is created; time zones added to the system later do not
        /// appear until a new instance exists.
        /// </summary>
        public ReadOnlyCollection<TimeZoneInfo> TimeZones { get; } = TimeZoneInfo
                                                                    .GetSystemTimeZones();

        /// <summary>
        /// Each read returns a new list, so a caller can change its copy without affecting any
        /// other caller. The other computed lists below behave the same way.
        /// </summary>
        public static List<string> DateFormats { get
            {
                return new List<string>()
                {
                    "yyyy/MM/dd",
                    "dd/MM/yyyy",
                    "dd.MM.yyyy",
                    "dd-MM-yyyy",
                    "MM/dd/yyyy",
                    "yyyy MMMM dd",
                    "dd MMMM yyyy",
                    "dd MMM yyyy",
                    "dd MMMM",
                    "dd MMM",
                    "MMMM dd, yyyy",
                    "MMM dd, yyyy",
                    "MMMM dd",
                    "MMM dd"
                };
            }
        }

        public static List<string> ShortDateFormats { get
            {
                return new List<string>()
                {
                    "yyyy/MM/dd",
                    "dd/MM/yyyy",
                    "MM/dd/yyyy",
                    "yyyy.MM.dd",
                    "dd.MM.yyyy",
                    "MM.dd.yyyy",
                    "yyyy-MM-dd",
                    "dd-MM-yyyy",
                    "MM-dd-yyyy"
                };
            }
        }

        public static List<string> DateRangeFormats { get
            {
                return new List<string>()
                {
                    "dd MMMM",
                    "MMMM dd",
                    "dd. MMMM"
                };
            }
        }

        public static List<int> SlipFontSizes { get
            {
                return new List<int> { 10, 12, 14, 16 };
            }
        }

        /// <summary>
        /// Unlike the computed lists, this one list is created once and shared by every reader, so
        /// a change made through it persists. Range(1, 12) yields 1 through 12.
        /// </summary>
        public static List<int> AwayFrequencyPeriods { get; } = Enumerable.Range(1, 12).ToList();

        public static List<int> BackupReminderWeeks { get
            {
                return Enumerable.Range(1, 12).ToList();
            }
        }

        /// <summary>
        /// Range(start, count) gives four years ending at the current one: for current year Y, the
        /// list is Y-3, Y-2, Y-1, Y.
        /// </summary>
        public static List<int> ServiceYears { get
            {
                return Enumerable.Range(DateTime.Now.Year - 3, 4).ToList();
            }
        }
        
        /// <summary>
        /// Five years ending at the current one: for current year Y, the list runs from Y-4 through
        /// Y.
        /// </summary>
        public static List<int> PastPublicTalkHistoryYears { get
            {
                return Enumerable.Range(DateTime.Now.Year - 4, 5).ToList();
            }
        }

        /// <summary>
        /// Starts as seven null entries until DayNames is assigned.
        /// </summary>
        private string[] _dayNames = new string[7];
        private Dictionary<int, string> _monthNames = new Dictionary<int, string>();
        private List<Models.Region> _regions = new List<Models.Region> ();
        private Dictionary<string, string> _countries = new Dictionary<string, string>();
    }
}
