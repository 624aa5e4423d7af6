/*
 * Backs a monthly meeting-attendance screen: it picks one attendance record from the shared data
 * object by language group, year and month, and derives up to five midweek and five weekend
 * meeting dates for that month. None of the derived values is stored; each getter recomputes from
 * the three selections and the shared settings. So every setter raises change notifications for
 * the dependent properties and then calls RefreshDates, so bound date labels are read again.
 * Setting ShowMeetingDates writes straight into the shared settings object rather than a local
 * field.
 */
using JW_Scheduler.Helpers;
using JW_Scheduler.Models;
using MicroMvvm;
using System;
using System.Collections.Generic;
using System.Linq;

namespace JW_Scheduler.ViewModels
{
    internal class CongregationMeetingAttendanceViewModel : ObservableObject
    {
        private readonly JWSchedulerDataObject JWSchedulerDataObject;
        private int _selectedLanguageGroupIndex;
        /// <summary>
        /// Year and month start at the current date, so the screen opens on this month's record if
        /// one exists.
        /// </summary>
        private int _selectedYear = DateTime.Now.Year;
        private int _selectedMonth = DateTime.Now.Month;

        public CongregationMeetingAttendanceViewModel(JWSchedulerDataObject jwSchedulerDataObject)
        {
            JWSchedulerDataObject = jwSchedulerDataObject;

            // Maps 1 to 12 to month names in the congregation's culture; the year 2000 and day 1
            // only serve to build a valid date for each month.
            MonthNames = Enumerable.Range(1, 12)
                .Select(i => new KeyValuePair<int, string>(i,
                new DateTime(2000, i, 1).ToString("MMMM", JWSchedulerDataObject.CongregationLanguageCultureInfo)))
                .ToDictionary(x => x.Key, x => x.Value);
        }

        public int SelectedLanguageGroupIndex
        {
            get => _selectedLanguageGroupIndex;
            set
            {
                if (_selectedLanguageGroupIndex != value)
                {
                    _selectedLanguageGroupIndex = value;
                    RaisePropertyChanged(nameof(SelectedLanguageGroupIndex));
                    // The record and its flag depend on the group, so bindings to them must
                    // refresh too; the week dates follow the record notification.
                    RaisePropertyChanged(nameof(SelectedLanguageGroup));
                    RaisePropertyChanged(nameof(SelectedMeetingAttendanceRecord));
                    RaisePropertyChanged(nameof(IsMeetingAttendanceRecordSelected));
                    RefreshDates();
                }
            }
        }

        /// <summary>
        /// An index past the end of LanguageGroupsAll yields the default value instead of throwing,
        /// and SelectedMeetingAttendanceRecord then compares against a null ID through the ?.
        /// operator.
        /// </summary>
        public OtherGroup SelectedLanguageGroup => JWSchedulerDataObject.LanguageGroupsAll.ElementAtOrDefault(SelectedLanguageGroupIndex);

        public int SelectedYear
        {
            get => _selectedYear;
            set
            {
                if (_selectedYear != value)
                {
                    _selectedYear = value;
                    RaisePropertyChanged(nameof(SelectedYear));
                    RaisePropertyChanged(nameof(SelectedMeetingAttendanceRecord));
                    RaisePropertyChanged(nameof(IsMeetingAttendanceRecordSelected));
                    RefreshDates();
                }
            }
        }

        public int SelectedMonth
        {
            get => _selectedMonth;
            set
            {
                if (_selectedMonth != value)
                {
                    _selectedMonth = value;
                    RaisePropertyChanged(nameof(SelectedMonth));
                    RaisePropertyChanged(nameof(SelectedMeetingAttendanceRecord));
                    RaisePropertyChanged(nameof(IsMeetingAttendanceRecordSelected));
                    RefreshDates();
                }
            }
        }

        public bool ShowMeetingDates
        {
            get => JWSchedulerDataObject.Settings.ShowMeetingDates;
            set
            {
                if (JWSchedulerDataObject.Settings.ShowMeetingDates != value)
                {
                    // Writes through to the shared settings object, so the choice is kept there
                    // and not in this view model.
                    JWSchedulerDataObject.Settings.ShowMeetingDates = value;
                    RaisePropertyChanged(nameof(ShowMeetingDates));
                    RefreshDates();
                }
            }
        }

        public Dictionary<int, string> MonthNames { get; set; }

        /// <summary>
        /// Scans all records on each read and returns the first match, so a second record for the
        /// same group and month is never shown; null when none matches.
        /// </summary>
        public MeetingAttendanceRecord SelectedMeetingAttendanceRecord => JWSchedulerDataObject.MeetingAttendanceRecords.FirstOrDefault(x => x.Date.Year == SelectedYear && x.Date.Month == SelectedMonth && x.LanguageGroupID == SelectedLanguageGroup?.ID);

        /// <summary>
        /// Distinct years in the order the records appear, not sorted.
        /// </summary>
        public List<int> Years => JWSchedulerDataObject.MeetingAttendanceRecords.Select(x => x.Date.Year).Distinct().ToList();

        public bool IsMeetingAttendanceRecordSelected => SelectedMeetingAttendanceRecord != null;

        public string Week1MidweekDate => GetMeetingDate(1, true);

        public string Week2MidweekDate => GetMeetingDate(2, true);

        public string Week3MidweekDate => GetMeetingDate(3, true);

        public string Week4MidweekDate => GetMeetingDate(4, true);

        public string Week5MidweekDate => GetMeetingDate(5, true);

        public string Week1WeekendDate => GetMeetingDate(1, false);

        public string Week2WeekendDate => GetMeetingDate(2, false);

        public string Week3WeekendDate => GetMeetingDate(3, false);

        public string Week4WeekendDate => GetMeetingDate(4, false);

        public string Week5WeekendDate => GetMeetingDate(5, false);

        private string GetMeetingDate(int week, bool midweekMeeting)
        {
            // Dates are only shown when the setting is on and a record exists; otherwise every
            // week label is empty.
            if (JWSchedulerDataObject.Settings.ShowMeetingDates && SelectedMeetingAttendanceRecord != null)
            {
                // Week n starts (n-1)*7 days after the record date, e.g. week 3 from a record
                // dated the 1st starts on the 15th, and the helper then picks the configured
                // meeting weekday from there.
                var weekdate = midweekMeeting
                    ? HelperMethods.GetNextWeekday(SelectedMeetingAttendanceRecord.Date.AddDays((week - 1) * 7), JWSchedulerDataObject.Congregation.MidweekMeetingDay)
                    : HelperMethods.GetNextWeekday(SelectedMeetingAttendanceRecord.Date.AddDays((week - 1) * 7), JWSchedulerDataObject.Congregation.WeekendMeetingDay);

                // A default date, or one that spills into the next month, gives an empty string;
                // e.g. week 5 starting on the 29th often finds a meeting day in the following
                // month, so that label stays blank.
                if (weekdate != default(DateTime) && weekdate.Month == SelectedMeetingAttendanceRecord.Date.Month)
                    return weekdate.ToString(JWSchedulerDataObject.Settings.ShortDateFormat);
            }
            return "";
        }

        /// <summary>
        /// Notifies all ten week-date getters, since they have no backing fields and views only
        /// read them again on notification.
        /// </summary>
        private void RefreshDates()
        {
            RaisePropertyChanged(nameof(Week1MidweekDate));
            RaisePropertyChanged(nameof(Week2MidweekDate));
            RaisePropertyChanged(nameof(Week3MidweekDate));
            RaisePropertyChanged(nameof(Week4MidweekDate));
            RaisePropertyChanged(nameof(Week5MidweekDate));
            RaisePropertyChanged(nameof(Week1WeekendDate));
            RaisePropertyChanged(nameof(Week2WeekendDate));
            RaisePropertyChanged(nameof(Week3WeekendDate));
            RaisePropertyChanged(nameof(Week4WeekendDate));
            RaisePropertyChanged(nameof(Week5WeekendDate));
        }

    }

}
