/*
 * Builds a one-week view of meetings for display. It keeps the Monday and Saturday of the shown
 * week, and SetSchedule uses them to rebuild the midweek, weekend and field service schedules, the
 * date range label, the week's congregation events and the per-day field service text. The
 * language group chosen by SelectedLanguageGroupIndex decides whether the congregation language or
 * that group's UI texts, meetings and outlines feed the schedules. The constructor only sets the
 * two dates, so the schedule properties stay null until SetSchedule runs, either directly, through
 * a change of the group index, or through the previous and next week commands.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using JW_Scheduler.Helpers;
using JW_Scheduler.Models;
using JW_Scheduler.UI_Objects;
using JW_Scheduler.Views;
using MicroMvvm;

namespace JW_Scheduler.ViewModels
{
    class ScheduleViewModel : ObservableObject
    {
        /// <summary>
        /// Shared data source read by every getter and by SetSchedule: congregation settings,
        /// culture infos, language groups, meetings, outlines and events all come from here.
        /// </summary>
        private readonly JWSchedulerDataObject JWSchedulerDataObject;

        /// <summary>
        /// First day of the shown week. SetSchedule passes it to the midweek and field service
        /// schedules, the event lookup and the date range label, and SetFieldServiceText matches
        /// meeting dates against it plus zero to six days.
        /// </summary>
        DateTime Monday;
        /// <summary>
        /// Date handed to the weekend schedule only. The week commands move it by the same seven
        /// days as Monday, so the gap set between them in the constructor is kept.
        /// </summary>
        DateTime Saturday;

        #region public View Model properties

        int _selectedLanguageGroupIndex;
        LifeAndMinistryMeetingSchedule _lifeAndMinistryMeetingSchedule;
        WeekendMeetingSchedule _weekendMeetingSchedule;
        FieldServiceSchedule _fieldServiceSchedule;
        string _displayDate;
        string _mondayFSMeetingsText;
        string _tuesdayFSMeetingsText;
        string _wednesdayFSMeetingsText;
        string _thursdayFSMeetingsText;
        string _fridayFSMeetingsText;
        string _saturdayFSMeetingsText;
        string _sundayFSMeetingsText;
        /// <summary>
        /// Starts as an empty list so CongregationEventsThisWeekNames and
        /// HasCongregationEventsThisWeek can be read before the first SetSchedule without a null
        /// reference.
        /// </summary>
        List<CongregationEvent> _congregationEventsThisWeek = new List<CongregationEvent>();

        public ScheduleViewModel(JWSchedulerDataObject jwSchedulerDataObject)
        {
            JWSchedulerDataObject = jwSchedulerDataObject;

            // Each anchor steps back from today's date (six days for Monday, one day for Saturday)
            // before GetNextWeekday looks for the wanted day; .Date drops the time of day so later
            // date comparisons work on whole days.
            Monday = (DateTime.Now.Date).AddDays(-6).GetNextWeekday(DayOfWeek.Monday);
            Saturday = (DateTime.Now.Date).AddDays(-1).GetNextWeekday(DayOfWeek.Saturday);
        }

        /// <summary>
        /// Position in JWSchedulerDataObject.LanguageGroupsAll; SelectedLanguageGroup and
        /// IsLanguageGroupSelected are both computed from it.
        /// </summary>
        public int SelectedLanguageGroupIndex
        {
            get { return _selectedLanguageGroupIndex; }
            set
            {
                // Setting the same index does nothing, so the starting value of zero never causes
                // a rebuild by itself; SetSchedule has to be called for the first load.
                if (_selectedLanguageGroupIndex != value)
                {
                    _selectedLanguageGroupIndex = value;

                    // The two derived properties have no setters of their own, so their change
                    // notices are raised here before the rebuild.
                    RaisePropertyChanged("SelectedLanguageGroupIndex");
                    RaisePropertyChanged("SelectedLanguageGroup");
                    RaisePropertyChanged("IsLanguageGroupSelected");

                    // A new group changes the language sources and the event filter, so every
                    // schedule is built again.
                    SetSchedule();
                }
            }
        }

        public OtherGroup SelectedLanguageGroup
        {
            // ElementAtOrDefault gives null for an index outside the list instead of throwing,
            // which the null-conditional checks below rely on.
            get { return JWSchedulerDataObject.LanguageGroupsAll.ElementAtOrDefault(SelectedLanguageGroupIndex); }
        }

        public bool IsLanguageGroupSelected
        {
            get
            {
                // The comparison is lifted: with no group the ID is null and null > 0 is false, so
                // this is false both when nothing is at the index and when the group's ID is zero
                // or less.
                return (SelectedLanguageGroup?.ID > 0);
            }
        }

        public LifeAndMinistryMeetingSchedule LifeAndMinistryMeetingSchedule
        {
            get { return _lifeAndMinistryMeetingSchedule; }
            set
            {
                if (_lifeAndMinistryMeetingSchedule != value)
                {
                    _lifeAndMinistryMeetingSchedule = value;
                    RaisePropertyChanged("LifeAndMinistryMeetingSchedule");
                }
            }
        }

        public WeekendMeetingSchedule WeekendMeetingSchedule
        {
            get { return _weekendMeetingSchedule; }
            set
            {
                if (_weekendMeetingSchedule != value)
                {
                    _weekendMeetingSchedule = value;
                    RaisePropertyChanged("WeekendMeetingSchedule");
                }
            }
        }
        public FieldServiceSchedule FieldServiceSchedule
        {
            get { return _fieldServiceSchedule; }
            set
            {
                if (_fieldServiceSchedule != value)
                {
                    _fieldServiceSchedule = value;
                    RaisePropertyChanged("FieldServiceSchedule");
                }
            }
        }

        public List<CongregationEvent> CongregationEventsThisWeek
        {
            get
            {
                return _congregationEventsThisWeek;
            }
            set
            {
                // A List is compared by reference, so adding to or clearing the current list
                // raises nothing; SetSchedule assigns the list returned by the event lookup to
                // refresh the bindings.
                if (_congregationEventsThisWeek != value)
                {
                    _congregationEventsThisWeek = value;

                    // The names string and the flag are derived from this list, so they are
                    // notified together with it.
                    RaisePropertyChanged("CongregationEventsThisWeek");
                    RaisePropertyChanged("CongregationEventsThisWeekNames");
                    RaisePropertyChanged("HasCongregationEventsThisWeek");
                }
            }
        }

        /// <summary>
        /// String of congregation event names for this week.
        /// </summary>
        public string CongregationEventsThisWeekNames
        {
            get
            {
                string eventNames = "";

                // Labels come from ProgramUI.EventTypes, the program language's texts, through
                // EventTypeToIndex for each event's Type.
                foreach (CongregationEvent e in CongregationEventsThisWeek)
                {
                    eventNames += JWSchedulerDataObject.ProgramUI.EventTypes[JWSchedulerDataObject.EventTypeToIndex(e.Type)] + ", ";
                }

                // Each name is followed by ", ", and the trims remove the last one: events A and B
                // give "A, B, ", then "A, B," and then "A, B". An empty list gives an empty
                // string.
                return eventNames.TrimEnd(' ').TrimEnd(',');
            }
        }

        /// <summary>
        /// Whether or not there are any congregation events this week or not.
        /// </summary>
        public bool HasCongregationEventsThisWeek
        {
            get
            {
                return CongregationEventsThisWeek.Count > 0;
            }
        }

        public string DisplayDate
        {
            get { return _displayDate; }
            set
            {
                if (_displayDate != value)
                {
                    _displayDate = value;
                    RaisePropertyChanged("DisplayDate");
                }
            }
        }

        #region Per Meeting Duties

        /// <summary>
        /// Visible when duties are assigned per meeting
        /// </summary>
        public Visibility PerMeetingDutiesVisibility
        {
            get
            {
                // DutiesAssignBy is stored as an int, so the enum member is cast to compare.
                // SetSchedule does not re-raise this property, so a binding shows the value read
                // at first binding or at its last notice.
                if (JWSchedulerDataObject.Congregation.DutiesAssignBy == (int)Enums.DutyAssignByPeriods.Meeting)
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Visible for duty to be displayed
        /// </summary>
        public Visibility Duty1Visibility
        {
            get
            {
                // Each DutyN visibility follows the same rule: Visible when that duty's name has
                // any non-whitespace text, Collapsed otherwise. SetSchedule raises all eight after
                // each rebuild.
                if (!string.IsNullOrWhiteSpace(JWSchedulerDataObject.Congregation.Duty1Name))
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Visible for duty to be displayed
        /// </summary>
        public Visibility Duty2Visibility
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(JWSchedulerDataObject.Congregation.Duty2Name))
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Visible for duty to be displayed
        /// </summary>
        public Visibility Duty3Visibility
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(JWSchedulerDataObject.Congregation.Duty3Name))
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Visible for duty to be displayed
        /// </summary>
        public Visibility Duty4Visibility
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(JWSchedulerDataObject.Congregation.Duty4Name))
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Visible for duty to be displayed
        /// </summary>
        public Visibility Duty5Visibility
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(JWSchedulerDataObject.Congregation.Duty5Name))
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Visible for duty to be displayed
        /// </summary>
        public Visibility Duty6Visibility
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(JWSchedulerDataObject.Congregation.Duty6Name))
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Visible for duty to be displayed
        /// </summary>
        public Visibility Duty7Visibility
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(JWSchedulerDataObject.Congregation.Duty7Name))
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Visible for duty to be displayed
        /// </summary>
        public Visibility Duty8Visibility
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(JWSchedulerDataObject.Congregation.Duty8Name))
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Collapsed;
                }
            }
        }

        #endregion Per Meeting Duties

        public string MondayText
        {
            get
            {
                // DayNames starts with Sunday, which matches DayOfWeek numbering (Sunday is 0,
                // Monday is 1), so casting the enum picks the right name in the congregation
                // language's culture.
                return JWSchedulerDataObject.CongregationLanguageCultureInfo.DateTimeFormat.DayNames[(int)DayOfWeek.Monday];
            }
        }
        public string TuesdayText
        {
            get
            {
                return JWSchedulerDataObject.CongregationLanguageCultureInfo.DateTimeFormat.DayNames[(int)DayOfWeek.Tuesday];
            }
        }
        public string WednesdayText
        {
            get
            {
                return JWSchedulerDataObject.CongregationLanguageCultureInfo.DateTimeFormat.DayNames[(int)DayOfWeek.Wednesday];
            }
        }
        public string ThursdayText
        {
            get
            {
                return JWSchedulerDataObject.CongregationLanguageCultureInfo.DateTimeFormat.DayNames[(int)DayOfWeek.Thursday];
            }
        }
        public string FridayText
        {
            get
            {
                return JWSchedulerDataObject.CongregationLanguageCultureInfo.DateTimeFormat.DayNames[(int)DayOfWeek.Friday];
            }
        }
        public string SaturdayText
        {
            get
            {
                return JWSchedulerDataObject.CongregationLanguageCultureInfo.DateTimeFormat.DayNames[(int)DayOfWeek.Saturday];
            }
        }
        public string SundayText
        {
            get
            {
                return JWSchedulerDataObject.CongregationLanguageCultureInfo.DateTimeFormat.DayNames[(int)DayOfWeek.Sunday];
            }
        }

        public string MondayFSMeetingsText
        {
            get { return _mondayFSMeetingsText; }
            set
            {
                if (_mondayFSMeetingsText != value)
                {
                    _mondayFSMeetingsText = value;
                    RaisePropertyChanged("MondayFSMeetingsText");
                }
            }
        }
        public string TuesdayFSMeetingsText
        {
            get { return _tuesdayFSMeetingsText; }
            set
            {
                if (_tuesdayFSMeetingsText != value)
                {
                    _tuesdayFSMeetingsText = value;
                    RaisePropertyChanged("TuesdayFSMeetingsText");
                }
            }
        }
        public string WednesdayFSMeetingsText
        {
            get { return _wednesdayFSMeetingsText; }
            set
            {
                if (_wednesdayFSMeetingsText != value)
                {
                    _wednesdayFSMeetingsText = value;
                    RaisePropertyChanged("WednesdayFSMeetingsText");
                }
            }
        }
        public string ThursdayFSMeetingsText
        {
            get { return _thursdayFSMeetingsText; }
            set
            {
                if (_thursdayFSMeetingsText != value)
                {
                    _thursdayFSMeetingsText = value;
                    RaisePropertyChanged("ThursdayFSMeetingsText");
                }
            }
        }
        public string FridayFSMeetingsText
        {
            get { return _fridayFSMeetingsText; }
            set
            {
                if (_fridayFSMeetingsText != value)
                {
                    _fridayFSMeetingsText = value;
                    RaisePropertyChanged("FridayFSMeetingsText");
                }
            }
        }
        public string SaturdayFSMeetingsText
        {
            get { return _saturdayFSMeetingsText; }
            set
            {
                if (_saturdayFSMeetingsText != value)
                {
                    _saturdayFSMeetingsText = value;
                    RaisePropertyChanged("SaturdayFSMeetingsText");
                }
            }
        }
        public string SundayFSMeetingsText
        {
            get { return _sundayFSMeetingsText; }
            set
            {
                if (_sundayFSMeetingsText != value)
                {
                    _sundayFSMeetingsText = value;
                    RaisePropertyChanged("SundayFSMeetingsText");
                }
            }
        }

        #endregion

        /// <summary>
        /// Sets all schedules
        /// </summary>
        public void SetSchedule()
        {
            // Fresh schedule objects are made on every rebuild, so nothing from the previous week
            // or group carries over before CreateSchedule fills them.
            LifeAndMinistryMeetingSchedule = new LifeAndMinistryMeetingSchedule(JWSchedulerDataObject);
            WeekendMeetingSchedule = new WeekendMeetingSchedule(JWSchedulerDataObject);
            FieldServiceSchedule = new FieldServiceSchedule(JWSchedulerDataObject);

            // Set DisplayDate
            SetDisplayDate();

            // Sources default to the congregation language; the check below swaps in the selected
            // group's UI texts, midweek meetings and outlines, using the same ID > 0 rule as
            // IsLanguageGroupSelected.
            ProgramUI programUI = JWSchedulerDataObject.CongregationLanguageUI;
            List<Meeting> congregationLanguageMidweekMeetings = JWSchedulerDataObject.MeetingsCongregationLanguage;
            List<Outline> congregationLanguageWeekendMeetings = JWSchedulerDataObject.CongregationLanguageOutlines;

            if (SelectedLanguageGroup?.ID > 0)
            {
                programUI = SelectedLanguageGroup.LanguageUI;
                congregationLanguageMidweekMeetings = SelectedLanguageGroup.LanguageMidweekMeetings;
                congregationLanguageWeekendMeetings = SelectedLanguageGroup.LanguageOutlines;
            }

            // With no group at the index the lookup gets -2. A group whose ID is zero or less
            // passes its own ID, while the congregation-language sources above stay in use. The
            // events are set before the CreateSchedule calls because both meeting schedules take
            // them as an argument.
            CongregationEventsThisWeek = JWSchedulerDataObject.GetCongregationEventsThisWeek(Monday, SelectedLanguageGroup?.ID ?? -2);

            // Life and Ministry
            LifeAndMinistryMeetingSchedule.CreateSchedule(Monday, SelectedLanguageGroup, programUI, congregationLanguageMidweekMeetings, CongregationEventsThisWeek);

            // Weekend
            WeekendMeetingSchedule.CreateSchedule(Saturday, SelectedLanguageGroup, programUI, congregationLanguageWeekendMeetings, CongregationEventsThisWeek);

            // Field Service
            FieldServiceSchedule.CreateSchedule(Monday, false);

            // Must follow FieldServiceSchedule.CreateSchedule, since the day texts are read from
            // its FieldServiceMeetings.
            SetFieldServiceText();

            // Duty names live in the congregation settings and may change between rebuilds, so
            // every duty column's visibility is re-read here.
            RaisePropertyChanged("Duty1Visibility");
            RaisePropertyChanged("Duty2Visibility");
            RaisePropertyChanged("Duty3Visibility");
            RaisePropertyChanged("Duty4Visibility");
            RaisePropertyChanged("Duty5Visibility");
            RaisePropertyChanged("Duty6Visibility");
            RaisePropertyChanged("Duty7Visibility");
            RaisePropertyChanged("Duty8Visibility");
        }
        public void SetDisplayDate()
        {
            // The label covers Monday through Monday plus six days and is formatted with the
            // program language's culture, while the day names above use the congregation
            // language's culture.
            DisplayDate = HelperMethods.GetDateRangeString(Monday, Monday.Date.AddDays(6), JWSchedulerDataObject.Settings.DateRangeFormat, JWSchedulerDataObject.ProgramLanguageCultureInfo, false, false);
        }

        /// <summary>
        /// Sets day to day text
        /// </summary>
        void SetFieldServiceText()
        {
            // Monday
            MondayFSMeetingsText = "";
            // Tuesday
            TuesdayFSMeetingsText = "";
            // Wednesday
            WednesdayFSMeetingsText = "";
            // Thursday
            ThursdayFSMeetingsText = "";
            // Friday
            FridayFSMeetingsText = "";
            // Saturday
            SaturdayFSMeetingsText = "";
            // Sunday
            SundayFSMeetingsText = "";

            // Each day text was just reset to empty, so the += calls start fresh instead of adding
            // to the previous week. Meetings are matched on calendar date only and ordered by time
            // of day; each one becomes a block that starts with a newline, then title, location
            // and conductor lines, plus the custom assignment and Other lines when they have text.
            foreach (FieldServiceMeetingDisplay meeting in FieldServiceSchedule.FieldServiceMeetings.Where(x => x.Date.Date == Monday.Date).OrderBy(x => x.Time.TimeOfDay))
            {
                MondayFSMeetingsText += Environment.NewLine + meeting.Title + Environment.NewLine;
                MondayFSMeetingsText += meeting.Location + Environment.NewLine;
                // The conductor label always comes from the congregation language's UI, even when
                // a language group is selected.
                MondayFSMeetingsText += JWSchedulerDataObject.CongregationLanguageUI.Conductor + ": " + meeting.ConductorName + Environment.NewLine;

                if (!string.IsNullOrWhiteSpace(meeting.CustomAssignmentName))
                {
                    MondayFSMeetingsText += meeting.CustomAssignmentTitle + ": " + meeting.CustomAssignmentName + Environment.NewLine;
                }

                if (!string.IsNullOrWhiteSpace(meeting.Other))
                {
                    MondayFSMeetingsText += meeting.Other + Environment.NewLine;
                }
            }
            // Only the newline that opens the first block is removed. With two meetings the text
            // reads "T1, L1, Conductor line" then a blank line before "T2"; the newline after the
            // last block stays.
            MondayFSMeetingsText = MondayFSMeetingsText.TrimStart(new char[] { '\r', '\n' });

            // Tuesday through Sunday repeat the Monday steps with Monday plus one to six days, so
            // changing the block layout means changing all seven loops.
            foreach (FieldServiceMeetingDisplay meeting in FieldServiceSchedule.FieldServiceMeetings.Where(x => x.Date.Date == Monday.AddDays(1).Date).OrderBy(x => x.Time.TimeOfDay))
            {
                TuesdayFSMeetingsText += Environment.NewLine + meeting.Title + Environment.NewLine;
                TuesdayFSMeetingsText += meeting.Location + Environment.NewLine;
                TuesdayFSMeetingsText += JWSchedulerDataObject.CongregationLanguageUI.Conductor + ": " + meeting.ConductorName + Environment.NewLine;

                if (!string.IsNullOrWhiteSpace(meeting.CustomAssignmentName))
                {
                    TuesdayFSMeetingsText += meeting.CustomAssignmentTitle + ": " + meeting.CustomAssignmentName + Environment.NewLine;
                }

                if (!string.IsNullOrWhiteSpace(meeting.Other))
                {
                    // Unlike Monday, Other is added without a newline after it, so a later meeting
                    // on the same day starts on the next line with no blank line between the two
                    // blocks.
                    TuesdayFSMeetingsText += meeting.Other;
                }
            }
            TuesdayFSMeetingsText = TuesdayFSMeetingsText.TrimStart(new char[] { '\r', '\n' });

            foreach (FieldServiceMeetingDisplay meeting in FieldServiceSchedule.FieldServiceMeetings.Where(x => x.Date.Date == Monday.AddDays(2).Date).OrderBy(x => x.Time.TimeOfDay))
            {
                WednesdayFSMeetingsText += Environment.NewLine + meeting.Title + Environment.NewLine;
                WednesdayFSMeetingsText += meeting.Location + Environment.NewLine;
                WednesdayFSMeetingsText += JWSchedulerDataObject.CongregationLanguageUI.Conductor + ": " + meeting.ConductorName + Environment.NewLine;

                if (!string.IsNullOrWhiteSpace(meeting.CustomAssignmentName))
                {
                    WednesdayFSMeetingsText += meeting.CustomAssignmentTitle + ": " + meeting.CustomAssignmentName + Environment.NewLine;
                }

                if (!string.IsNullOrWhiteSpace(meeting.Other))
                {
                    WednesdayFSMeetingsText += meeting.Other;
                }
            }
            WednesdayFSMeetingsText = WednesdayFSMeetingsText.TrimStart(new char[] { '\r', '\n' });

            foreach (FieldServiceMeetingDisplay meeting in FieldServiceSchedule.FieldServiceMeetings.Where(x => x.Date.Date == Monday.AddDays(3).Date).OrderBy(x => x.Time.TimeOfDay))
            {
                ThursdayFSMeetingsText += Environment.NewLine + meeting.Title + Environment.NewLine;
                ThursdayFSMeetingsText += meeting.Location + Environment.NewLine;
                ThursdayFSMeetingsText += JWSchedulerDataObject.CongregationLanguageUI.Conductor + ": " + meeting.ConductorName + Environment.NewLine;

                if (!string.IsNullOrWhiteSpace(meeting.CustomAssignmentName))
                {
                    ThursdayFSMeetingsText += meeting.CustomAssignmentTitle + ": " + meeting.CustomAssignmentName + Environment.NewLine;
                }

                if (!string.IsNullOrWhiteSpace(meeting.Other))
                {
                    ThursdayFSMeetingsText += meeting.Other;
                }
            }
            ThursdayFSMeetingsText = ThursdayFSMeetingsText.TrimStart(new char[] { '\r', '\n' });

            foreach (FieldServiceMeetingDisplay meeting in FieldServiceSchedule.FieldServiceMeetings.Where(x => x.Date.Date == Monday.AddDays(4).Date).OrderBy(x => x.Time.TimeOfDay))
            {
                FridayFSMeetingsText += Environment.NewLine + meeting.Title + Environment.NewLine;
                FridayFSMeetingsText += meeting.Location + Environment.NewLine;
                FridayFSMeetingsText += JWSchedulerDataObject.CongregationLanguageUI.Conductor + ": " + meeting.ConductorName + Environment.NewLine;

                if (!string.IsNullOrWhiteSpace(meeting.CustomAssignmentName))
                {
                    FridayFSMeetingsText += meeting.CustomAssignmentTitle + ": " + meeting.CustomAssignmentName + Environment.NewLine;
                }

                if (!string.IsNullOrWhiteSpace(meeting.Other))
                {
                    FridayFSMeetingsText += meeting.Other;
                }
            }
            FridayFSMeetingsText = FridayFSMeetingsText.TrimStart(new char[] { '\r', '\n' });

            foreach (FieldServiceMeetingDisplay meeting in FieldServiceSchedule.FieldServiceMeetings.Where(x => x.Date.Date == Monday.AddDays(5).Date).OrderBy(x => x.Time.TimeOfDay))
            {
                SaturdayFSMeetingsText += Environment.NewLine + meeting.Title + Environment.NewLine;
                SaturdayFSMeetingsText += meeting.Location + Environment.NewLine;
                SaturdayFSMeetingsText += JWSchedulerDataObject.CongregationLanguageUI.Conductor + ": " + meeting.ConductorName + Environment.NewLine;

                if (!string.IsNullOrWhiteSpace(meeting.CustomAssignmentName))
                {
                    SaturdayFSMeetingsText += meeting.CustomAssignmentTitle + ": " + meeting.CustomAssignmentName + Environment.NewLine;
                }

                if (!string.IsNullOrWhiteSpace(meeting.Other))
                {
                    SaturdayFSMeetingsText += meeting.Other;
                }
            }
            SaturdayFSMeetingsText = SaturdayFSMeetingsText.TrimStart(new char[] { '\r', '\n' });

            foreach (FieldServiceMeetingDisplay meeting in FieldServiceSchedule.FieldServiceMeetings.Where(x => x.Date.Date == Monday.AddDays(6).Date).OrderBy(x => x.Time.TimeOfDay))
            {
                SundayFSMeetingsText += Environment.NewLine + meeting.Title + Environment.NewLine;
                SundayFSMeetingsText += meeting.Location + Environment.NewLine;
                SundayFSMeetingsText += JWSchedulerDataObject.CongregationLanguageUI.Conductor + ": " + meeting.ConductorName + Environment.NewLine;

                if (!string.IsNullOrWhiteSpace(meeting.CustomAssignmentName))
                {
                    SundayFSMeetingsText += meeting.CustomAssignmentTitle + ": " + meeting.CustomAssignmentName + Environment.NewLine;
                }

                if (!string.IsNullOrWhiteSpace(meeting.Other))
                {
                    SundayFSMeetingsText += meeting.Other;
                }
            }
            SundayFSMeetingsText = SundayFSMeetingsText.TrimStart(new char[] { '\r', '\n' });
        }

        #region Commands

        public ICommand WeeklyOverviewPreviousWeek
        {
            // Each read of the property returns a new RelayCommand bound to the same handler.
            get { return new RelayCommand(WeeklyOverviewPreviousWeekExecute); }
        }
        void WeeklyOverviewPreviousWeekExecute()
        {
            // Both anchors move together so the weekend date stays in the same week as Monday;
            // SetSchedule then rebuilds the schedules, events, label and day texts for the new
            // week.
            Monday = Monday.AddDays(-7);
            Saturday = Saturday.AddDays(-7);
            SetSchedule();
        }

        public ICommand WeeklyOverviewNextWeek
        {
            get { return new RelayCommand(WeeklyOverviewNextWeekExecute); }
        }
        void WeeklyOverviewNextWeekExecute()
        {
            // Same as the previous-week handler, moving seven days forward.
            Monday = Monday.AddDays(7);
            Saturday = Saturday.AddDays(7);
            SetSchedule();
        }

        #endregion Commands
    }
}
