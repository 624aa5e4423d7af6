/*
 * Drives a week-grid editor for the activities of one circuit overseer visit. It picks the first
 * CircuitOverseer congregation event for the chosen language group whose start is no more than
 * seven days in the past. It shows six days from that start as the Tuesday to Sunday columns, each
 * split into five time slots. Cell text and highlight flags are computed on read from
 * JWSchedulerDataObject and four selection fields: event, date, time category and activity. After
 * each change, RefreshView only raises PropertyChanged for the derived names. A cell is chosen
 * through a Select…Execute command, which sets the time category, then the date, then picks that
 * slot's first activity; new, no-arrangements and deleted activities go straight to the data
 * object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using JW_Scheduler.Helpers;
using JW_Scheduler.Models;
using static JW_Scheduler.UI_Objects.Enums;
using JW_Scheduler.Views.OtherViews;
using MicroMvvm;

namespace JW_Scheduler.ViewModels
{
    /// <summary>
    /// Every bound string and flag here is a computed property with no backing field. Keeping the
    /// view current therefore depends on raising PropertyChanged for the right names after each
    /// change, mostly through RefreshView.
    /// </summary>
    class COVisitScheduleViewModel : ObservableObject
    {
        /// <summary>
        /// The data object must be stored before SetCOEvent, because SetCOEvent and every property
        /// it notifies read from it. The group index is still at its default 0 here, so the first
        /// entry of LanguageGroupsAnyMeeting, or no group if that list is empty, decides which
        /// event is picked.
        /// </summary>
        public COVisitScheduleViewModel(JWSchedulerDataObject jwSchedulerDataObject)
        {
            JWSchedulerDataObject = jwSchedulerDataObject;
            SetCOEvent();
        }

        public JWSchedulerDataObject JWSchedulerDataObject { get; }

        /// <summary>
        /// Position in JWSchedulerDataObject.LanguageGroupsAnyMeeting. It is not checked against
        /// the list length; an out-of-range value simply yields no group through
        /// ElementAtOrDefault.
        /// </summary>
        private int _selectedLanguageGroupIndex;
        public int SelectedLanguageGroupIndex
        {
            get { return _selectedLanguageGroupIndex; }
            set
            {
                // The two dependent group properties are re-announced and the event is searched
                // again, because SetCOEvent filters events by the selected group's ID.
                if (_selectedLanguageGroupIndex != value)
                {
                    _selectedLanguageGroupIndex = value;
                    RaisePropertyChanged("SelectedLanguageGroupIndex");
                    RaisePropertyChanged("SelectedLanguageGroup");
                    RaisePropertyChanged("IsLanguageGroupSelected");
                    SetCOEvent();
                }
            }
        }

        /// <summary>
        /// ElementAtOrDefault returns null instead of throwing for an index outside the list,
        /// including a negative one.
        /// </summary>
        public OtherGroup SelectedLanguageGroup =>
            JWSchedulerDataObject.LanguageGroupsAnyMeeting.ElementAtOrDefault(SelectedLanguageGroupIndex);

        /// <summary>
        /// With no group the null-conditional yields a null ID, and the lifted comparison null &gt;
        /// 0 is false. A group whose ID is 0 also counts as not selected.
        /// </summary>
        public bool IsLanguageGroupSelected => SelectedLanguageGroup?.ID > 0;

        /// <summary>
        /// Covers the start day plus five, which is six calendar days. For an event starting on a
        /// Tuesday, this is the Tuesday to Sunday range that the grid's columns show. It uses the
        /// program language culture and reads StartDate.Value, which is always present on events
        /// picked by SetCOEvent.
        /// </summary>
        public string DisplayDate => SelectedCOEvent == null
            ? ""
            : HelperMethods.GetDateRangeString(SelectedCOEvent.StartDate.Value.Date,
                SelectedCOEvent.StartDate.Value.Date.AddDays(5), JWSchedulerDataObject.Settings.DateRangeFormat,
                JWSchedulerDataObject.ProgramLanguageCultureInfo, false, false);

        private CongregationEvent _selectedCOEvent;
        /// <summary>
        /// The setter only announces itself and IsCOEventSelected. Callers that change the event
        /// must call RefreshView for the grid text, as SetCOEvent does.
        /// </summary>
        public CongregationEvent SelectedCOEvent
        {
            get { return _selectedCOEvent; }
            set
            {
                if (_selectedCOEvent != value)
                {
                    _selectedCOEvent = value;
                    RaisePropertyChanged("SelectedCOEvent");
                    RaisePropertyChanged("IsCOEventSelected");
                }
            }
        }

        public bool IsCOEventSelected => SelectedCOEvent != null;

        /// <summary>
        /// A new list is built on every read. Index 0 holds a placeholder Person with PersonID 0
        /// and the localized None text as its last name, and the active persons follow. ID 0 is the
        /// same "not set" value that ClearActivity writes into the person fields.
        /// </summary>
        public List<Person> Hosts
        {
            get
            {
                return JWSchedulerDataObject.PersonsListActive
                    .Prepend(new Person {PersonID = 0, LastName = JWSchedulerDataObject.ProgramUI.None}).ToList();
            }
        }

        private DateTime _selectedDate;
        /// <summary>
        /// This is DateTime.MinValue until a cell is chosen, and CanNewActivityExecute relies on
        /// that default. Setting the same value again does nothing, so no refresh runs.
        /// </summary>
        public DateTime SelectedDate
        {
            get { return _selectedDate; }
            set
            {
                if (_selectedDate != value)
                {
                    _selectedDate = value;
                    RaisePropertyChanged("SelectedDate");
                    RefreshView();
                }
            }
        }

        private COVisitTimeCategories _selectedTimeCategory;
        /// <summary>
        /// Together with SelectedDate and SelectedCOEvent, this identifies the slot that
        /// CurrentActivities, SetDefaultActivity and ProcessNoArrangements all filter on.
        /// </summary>
        public COVisitTimeCategories SelectedTimeCategory
        {
            get { return _selectedTimeCategory; }
            set
            {
                if (_selectedTimeCategory != value)
                {
                    _selectedTimeCategory = value;
                    RaisePropertyChanged("SelectedTimeCategory");
                    RefreshView();
                }
            }
        }

        private COVisitActivity _selectedActivity;
        /// <summary>
        /// Besides itself, the setter re-announces the four properties whose getters read from the
        /// selected activity. The editor fields then show the new activity's values, or their
        /// defaults when the value is null.
        /// </summary>
        public COVisitActivity SelectedActivity
        {
            get { return _selectedActivity; }
            set
            {
                if (_selectedActivity != value)
                {
                    _selectedActivity = value;
                    RaisePropertyChanged("SelectedActivity");
                    RaisePropertyChanged("IsActivitySelected");
                    RaisePropertyChanged("SelectedActivityTypeIndex");
                    RaisePropertyChanged("SelectedActivityType");
                    RaisePropertyChanged("SelectedActivityMeetingType");
                    RaisePropertyChanged("SelectedPeriodNoArrangements");
                    RefreshView();
                }
            }
        }

        /// <summary>
        /// Only the time of day is used for ordering, so the date part that GetDefaultTime stamps
        /// into Time does not matter. For example, entries at 13:30 and 09:30 come out with 09:30
        /// first.
        /// </summary>
        public List<COVisitActivity> CurrentActivities
        {
            get
            {
                return JWSchedulerDataObject.COVisitActivities.Where(x =>
                        x.EventID == SelectedCOEvent?.ID && x.Date.Date == SelectedDate.Date &&
                        x.TimeCategory == SelectedTimeCategory)
                    .OrderBy(x => x.Time.TimeOfDay).ToList();
            }
        }

        public bool IsActivitySelected => SelectedActivity != null;

        /// <summary>
        /// Both bounds are inclusive and compare dates only, so day 0 through day 5 of the event
        /// pass and day 6 fails. Before any cell is chosen, SelectedDate is MinValue, which lies
        /// below any start date, so the result is false. It is also false when there is no event.
        /// </summary>
        public bool CanCheckNoArrangements
        {
            get
            {
                return SelectedCOEvent != null && SelectedDate.Date >= SelectedCOEvent?.StartDate?.Date &&
                       SelectedDate.Date <= SelectedCOEvent?.StartDate?.AddDays(5).Date;
            }
        }

        /// <summary>
        /// Exposes the activity type as an int for an index-based selector, and returns 0 when
        /// nothing is selected. The setter writes straight into the selected activity object and
        /// does nothing when no activity is selected. The refresh then lets the cell text show the
        /// new type name.
        /// </summary>
        public int SelectedActivityTypeIndex
        {
            get
            {
                if (SelectedActivity != null) return (int) SelectedActivity.Type;
                return 0;
            }
            set
            {
                if (SelectedActivity != null && SelectedActivity.Type != (COVisitActivities) value)
                {
                    SelectedActivity.Type = (COVisitActivities) value;
                    RaisePropertyChanged("SelectedActivityTypeIndex");
                    RaisePropertyChanged("SelectedActivityType");
                    RefreshView();
                }
            }
        }

        /// <summary>
        /// Works like SelectedActivityTypeIndex, but for the meeting type. GetActivitiesDisplay
        /// shows the meeting type only for activities of type Meeting.
        /// </summary>
        public int SelectedActivityMeetingType
        {
            get
            {
                if (SelectedActivity != null) return (int) SelectedActivity.MeetingType;
                return 0;
            }
            set
            {
                if (SelectedActivity != null && SelectedActivity.MeetingType != (COVisitMeetingTypes) value)
                {
                    SelectedActivity.MeetingType = (COVisitMeetingTypes) value;
                    RaisePropertyChanged("SelectedActivityMeetingType");
                    RefreshView();
                }
            }
        }

        /// <summary>
        /// The getter is false when no activity is selected. The setter asks for confirmation
        /// before doing anything, passing this view model as the dialog's DataContext. If the user
        /// cancels, the store and selection stay untouched and no refresh runs.
        /// </summary>
        public bool SelectedPeriodNoArrangements
        {
            get => SelectedActivity != null && SelectedActivity.NoArrangements;
            set
            {
                var dlg = new CustomAreYouSure
                {
                    Owner = System.Windows.Application.Current.MainWindow,
                    DataContext = this
                };
                
                if (dlg.ShowDialog() == true)
                {
                    // ProcessNoArrangements runs only when the flag really changes, or when no
                    // activity is selected and there is no flag to compare. For example, in an
                    // empty slot, checking the box and confirming creates the placeholder entry
                    // through ProcessNoArrangements(true).
                    if (SelectedActivity != null && SelectedActivity.NoArrangements != value)
                    {
                        ProcessNoArrangements(value);  
                    }
                    else if (SelectedActivity == null)
                    {
                        ProcessNoArrangements(value);  
                    }
                   
                    // The refresh runs after ProcessNoArrangements so that the grid reflects both
                    // the store changes and the replaced selection.
                    RefreshView();
                }
            }
        }

        /// <summary>
        /// Casts the index back to the enum. With no activity selected, this is the enum value for
        /// 0.
        /// </summary>
        public COVisitActivities SelectedActivityType => (COVisitActivities) SelectedActivityTypeIndex;

        /// <summary>
        /// DateTimeFormat.DayNames starts with Sunday, so index 1 is Monday through index 6
        /// Saturday. Sunday alone reads index 0. These labels use the congregation language
        /// culture, while DisplayDate uses the program language culture.
        /// </summary>
        public string Monday =>
            JWSchedulerDataObject.CongregationLanguageCultureInfo.DateTimeFormat.DayNames.ElementAtOrDefault(1);

        public string Tuesday =>
            JWSchedulerDataObject.CongregationLanguageCultureInfo.DateTimeFormat.DayNames.ElementAtOrDefault(2);

        public string Wednesday =>
            JWSchedulerDataObject.CongregationLanguageCultureInfo.DateTimeFormat.DayNames.ElementAtOrDefault(3);

        public string Thursday =>
            JWSchedulerDataObject.CongregationLanguageCultureInfo.DateTimeFormat.DayNames.ElementAtOrDefault(4);

        public string Friday =>
            JWSchedulerDataObject.CongregationLanguageCultureInfo.DateTimeFormat.DayNames.ElementAtOrDefault(5);

        public string Saturday =>
            JWSchedulerDataObject.CongregationLanguageCultureInfo.DateTimeFormat.DayNames.ElementAtOrDefault(6);

        public string Sunday =>
            JWSchedulerDataObject.CongregationLanguageCultureInfo.DateTimeFormat.DayNames.ElementAtOrDefault(0);

        /// <summary>
        /// Picks the first matching event in collection order, not the earliest by date. The cutoff
        /// is the date seven days before today. For example, an event that started six days ago is
        /// still picked, while one that started eight days ago is skipped. Events without a
        /// StartDate are never chosen, which is what lets the day properties read StartDate.Value.
        /// </summary>
        public void SetCOEvent()
        {
            SelectedCOEvent = JWSchedulerDataObject.CongregationEvents.FirstOrDefault(x =>
                x.StartDate.HasValue &&
                x.StartDate.Value.Date >= DateTime.Now.AddDays(-7).Date && x.Type == EventTypes.CircuitOverseer &&
                x.LanguageGroupID == SelectedLanguageGroup?.ID);
            // The refresh redraws the grid for the new event before the selection is cleared.
            RefreshView();
            // Clearing the activity drops any selection that belonged to the previous event or
            // group. The setter refreshes again only if an activity was actually selected.
            SelectedActivity = null;
        }

        /// <summary>
        /// Selects the first activity of the current slot in collection order. This is not sorted
        /// by time, so it can differ from the first row of CurrentActivities. An empty slot yields
        /// null and clears the editor. It must run after both SelectedTimeCategory and SelectedDate
        /// are set, because it filters on both.
        /// </summary>
        private void SetDefaultActivity()
        {
            SelectedActivity = JWSchedulerDataObject.COVisitActivities.FirstOrDefault(x =>
                x.EventID == SelectedCOEvent?.ID &&
                x.Date.Date == SelectedDate.Date && x.TimeCategory == SelectedTimeCategory);
        }

        /// <summary>
        /// Does nothing when there is no event. Both branches change the selection, which triggers
        /// the activity setter's refresh before the store is updated. For that reason, the caller
        /// refreshes again afterwards.
        /// </summary>
        private void ProcessNoArrangements(bool noArrangements)
        {
            if (SelectedCOEvent != null)
            {
                if (noArrangements == true)
                {
                    // The placeholder has type None, the slot's default time and NoArrangements
                    // set. Its ID is taken from COVisitActivitiesNextID before the existing
                    // entries are removed.
                    SelectedActivity = new COVisitActivity
                    {
                        ID = JWSchedulerDataObject.COVisitActivitiesNextID(),
                        EventID = SelectedCOEvent.ID,
                        Date = SelectedDate,
                        TimeCategory = SelectedTimeCategory,
                        Time = GetDefaultTime(SelectedTimeCategory),
                        Type = COVisitActivities.None,
                        NoArrangements = true,
                    };

                    // ToList takes a snapshot, so removing items does not alter the sequence being
                    // looped over. Every entry of the slot is removed, ordinary activities and
                    // earlier placeholders alike, so the slot then holds the new placeholder
                    // alone.
                    foreach (var item in JWSchedulerDataObject.COVisitActivities.Where(x =>
                        x.EventID == SelectedCOEvent.ID && x.Date.Date == SelectedDate.Date &&
                        x.TimeCategory == SelectedTimeCategory).ToList())
                    {
                        JWSchedulerDataObject.RemoveCOVisitActivity(item.ID, false);
                    }

                    // The placeholder is added only after the loop, so the removal filter cannot
                    // catch it.
                    JWSchedulerDataObject.AddUpdateCOVisitActivity(SelectedActivity, false);
                }
                else
                {
                    // Unchecking removes only the placeholder entries of the slot; ordinary
                    // activities are kept. The selection is cleared first because it may point at
                    // a placeholder that is about to be removed.
                    SelectedActivity = null;
                    foreach (var item in JWSchedulerDataObject.COVisitActivities.Where(x =>
                        x.EventID == SelectedCOEvent.ID && x.Date.Date == SelectedDate.Date &&
                        x.TimeCategory == SelectedTimeCategory && x.NoArrangements).ToList())
                    {
                        JWSchedulerDataObject.RemoveCOVisitActivity(item.ID, false);
                    }
                }
            }
        }

        /// <summary>
        /// Raises the names of every derived property that depends on event, date, category or
        /// activity: the no-arrangements flag, the date range, the slot list, and the 30 cell flags
        /// and 30 cell texts. Their values are recomputed when the view reads them.
        /// </summary>
        private void RefreshView()
        {
            RaisePropertyChanged("CanCheckNoArrangements");
            RaisePropertyChanged("DisplayDate");
            RaisePropertyChanged("CurrentActivities");
            UpdateSelectedFieldServiceMeetingData();
            UpdateWeekDisplay();
        }

        /// <summary>
        /// Builds the multi-line text for one grid cell from all activities of the selected event
        /// on that date and in that slot. No matching activities gives an empty string. With no
        /// event, the day properties return an empty string and never call this method.
        /// </summary>
        private string GetActivitiesDisplay(DateTime date, COVisitTimeCategories timeCategory)
        {
            var output = "";

            // These are ordered by time of day, like CurrentActivities, so the cell lists entries
            // in the same order as the slot list.
            var activities = JWSchedulerDataObject.COVisitActivities.Where(x =>
                    x.EventID == SelectedCOEvent?.ID && x.Date.Date == date.Date && x.TimeCategory == timeCategory)
                .OrderBy(x => x.Time.TimeOfDay).ToList();

            foreach (var item in activities)
            {
                // A placeholder entry shows only the localized no-arrangements label, with no time
                // or detail line.
                if (item.NoArrangements)
                {
                    output += JWSchedulerDataObject.ProgramUI.NoArrangements + Environment.NewLine;
                }
                else
                {
                    // The time uses the user's TimeFormat setting. The type name is looked up by
                    // the enum's integer value in the localized list; past the end of that list it
                    // is null and adds nothing to the string.
                    var time = item.Time.ToString(JWSchedulerDataObject.Settings.TimeFormat) + " ";
                    var type = JWSchedulerDataObject.ProgramUI.COVisitActivities.ElementAtOrDefault((int) item.Type);

                    // A meeting shows its time on one line and the localized meeting type on the
                    // next. Other types put the type name on the time line, after the trailing
                    // space of time plus one more space.
                    if (item.Type == COVisitActivities.Meeting)
                    {
                        output += time + Environment.NewLine +
                                  JWSchedulerDataObject.ProgramUI.COVisitMeetingTypes.ElementAtOrDefault((int) item
                                      .MeetingType) + Environment.NewLine;
                    }
                    else
                    {
                        output += time + " " + type + Environment.NewLine;
                    }

                    // At most one detail line is added, and zero means unset. A location wins over
                    // everything. Without one, a Shepherding activity shows its first partner, and
                    // any other type shows its publisher. An activity with none of these gets no
                    // detail line.
                    if (item.LocationID != 0)
                    {
                        output += this.JWSchedulerDataObject.GetLocationName(item.LocationID, false) + Environment.NewLine;
                    }
                    else if (item.Type == COVisitActivities.Shepherding)
                    {
                        output += this.JWSchedulerDataObject.GetPersonDisplayName(item.COPartner1ID, false) + Environment.NewLine;
                    }
                    else if (item.PublisherID != 0)
                    {
                        output += this.JWSchedulerDataObject.GetPersonDisplayName(item.PublisherID, false) + Environment.NewLine;
                    }
                }

                // Entries are separated by a blank line, with none after the last. For example,
                // two entries without details give "t1 name", newline, blank line, "t2 name",
                // newline.
                if (item != activities.Last())
                {
                    output += Environment.NewLine;
                }
            }

            return output;
        }

        /// <summary>
        /// The date part is today, not the slot's date; the slot's day is stored separately in the
        /// activity's Date. Morning, and any category not listed below, defaults to 09:30. Lunch is
        /// 12:30, Afternoon 13:30, EveningMeal 17:30 and Evening 19:30.
        /// </summary>
        private DateTime GetDefaultTime(COVisitTimeCategories timeCategory)
        {
            var defaultTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 9, 30, 0);

            if (timeCategory == COVisitTimeCategories.Lunch)
            {
                defaultTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 12, 30, 0);
            }
            else if (timeCategory == COVisitTimeCategories.Afternoon)
            {
                defaultTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 13, 30, 0);
            }
            else if (timeCategory == COVisitTimeCategories.EveningMeal)
            {
                defaultTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 17, 30, 0);
            }
            else if (timeCategory == COVisitTimeCategories.Evening)
            {
                defaultTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 19, 30, 0);
            }

            return defaultTime;
        }

        /// <summary>
        /// Announces the 30 highlight flags: five slots for each of the six days from Tuesday to
        /// Sunday. Each flag is recomputed from SelectedDate and SelectedTimeCategory.
        /// </summary>
        private void UpdateSelectedFieldServiceMeetingData()
        {
            RaisePropertyChanged("TuesdayLunchSelected");
            RaisePropertyChanged("TuesdayMorningSelected");
            RaisePropertyChanged("TuesdayAfternoonSelected");
            RaisePropertyChanged("TuesdayEveningMealSelected");
            RaisePropertyChanged("TuesdayEveningSelected");

            RaisePropertyChanged("WednesdayLunchSelected");
            RaisePropertyChanged("WednesdayMorningSelected");
            RaisePropertyChanged("WednesdayAfternoonSelected");
            RaisePropertyChanged("WednesdayEveningMealSelected");
            RaisePropertyChanged("WednesdayEveningSelected");

            RaisePropertyChanged("ThursdayLunchSelected");
            RaisePropertyChanged("ThursdayMorningSelected");
            RaisePropertyChanged("ThursdayAfternoonSelected");
            RaisePropertyChanged("ThursdayEveningMealSelected");
            RaisePropertyChanged("ThursdayEveningSelected");

            RaisePropertyChanged("FridayLunchSelected");
            RaisePropertyChanged("FridayMorningSelected");
            RaisePropertyChanged("FridayAfternoonSelected");
            RaisePropertyChanged("FridayEveningMealSelected");
            RaisePropertyChanged("FridayEveningSelected");

            RaisePropertyChanged("SaturdayLunchSelected");
            RaisePropertyChanged("SaturdayMorningSelected");
            RaisePropertyChanged("SaturdayAfternoonSelected");
            RaisePropertyChanged("SaturdayEveningMealSelected");
            RaisePropertyChanged("SaturdayEveningSelected");

            RaisePropertyChanged("SundayLunchSelected");
            RaisePropertyChanged("SundayMorningSelected");
            RaisePropertyChanged("SundayAfternoonSelected");
            RaisePropertyChanged("SundayEveningMealSelected");
            RaisePropertyChanged("SundayEveningSelected");

        }

        /// <summary>
        /// Announces the 30 cell text properties in the same day-by-slot layout. Each one calls
        /// GetActivitiesDisplay again when read.
        /// </summary>
        private void UpdateWeekDisplay()
        {
            RaisePropertyChanged("TuesdayLunch");
            RaisePropertyChanged("TuesdayMorning");
            RaisePropertyChanged("TuesdayAfternoon");
            RaisePropertyChanged("TuesdayEveningMeal");
            RaisePropertyChanged("TuesdayEvening");

            RaisePropertyChanged("WednesdayLunch");
            RaisePropertyChanged("WednesdayMorning");
            RaisePropertyChanged("WednesdayAfternoon");
            RaisePropertyChanged("WednesdayEveningMeal");
            RaisePropertyChanged("WednesdayEvening");

            RaisePropertyChanged("ThursdayLunch");
            RaisePropertyChanged("ThursdayMorning");
            RaisePropertyChanged("ThursdayAfternoon");
            RaisePropertyChanged("ThursdayEveningMeal");
            RaisePropertyChanged("ThursdayEvening");

            RaisePropertyChanged("FridayLunch");
            RaisePropertyChanged("FridayMorning");
            RaisePropertyChanged("FridayAfternoon");
            RaisePropertyChanged("FridayEveningMeal");
            RaisePropertyChanged("FridayEvening");

            RaisePropertyChanged("SaturdayLunch");
            RaisePropertyChanged("SaturdayMorning");
            RaisePropertyChanged("SaturdayAfternoon");
            RaisePropertyChanged("SaturdayEveningMeal");
            RaisePropertyChanged("SaturdayEvening");

            RaisePropertyChanged("SundayLunch");
            RaisePropertyChanged("SundayMorning");
            RaisePropertyChanged("SundayAfternoon");
            RaisePropertyChanged("SundayEveningMeal");
            RaisePropertyChanged("SundayEvening");
        }

        #region New Activity

        /// <summary>
        /// A new RelayCommand is built on every read of the property.
        /// </summary>
        public ICommand NewActivity
        {
            get { return new RelayCommand(NewActivityExecute, CanNewActivityExecute); }
        }

        private bool CanNewActivityExecute()
        {
            // SelectedDate still equals MinValue until a Select…Execute command has set it, so
            // this blocks adding an activity before any cell is chosen.
            return SelectedCOEvent != null && SelectedDate != DateTime.MinValue;
        }

        /// <summary>
        /// The new activity's type comes from the slot. Lunch and EveningMeal get Meal, Evening
        /// gets Meeting, and Morning and Afternoon keep the enum default. The time always comes
        /// from GetDefaultTime.
        /// </summary>
        private void NewActivityExecute()
        {
            if (SelectedTimeCategory == COVisitTimeCategories.Lunch ||
                SelectedTimeCategory == COVisitTimeCategories.EveningMeal)
            {
                SelectedActivity = new COVisitActivity
                {
                    ID = JWSchedulerDataObject.COVisitActivitiesNextID(),
                    Date = SelectedDate,
                    TimeCategory = SelectedTimeCategory,
                    Type = COVisitActivities.Meal,
                    Time = GetDefaultTime(SelectedTimeCategory),
                    EventID = SelectedCOEvent.ID
                };
            }
            else if (SelectedTimeCategory == COVisitTimeCategories.Evening)
            {
                SelectedActivity = new COVisitActivity
                {
                    ID = JWSchedulerDataObject.COVisitActivitiesNextID(),
                    Date = SelectedDate,
                    TimeCategory = SelectedTimeCategory,
                    Type = COVisitActivities.Meeting,
                    Time = GetDefaultTime(SelectedTimeCategory),
                    EventID = SelectedCOEvent.ID
                };
            }
            else
            {
                // Type is not set here, so it stays at the enum's default value.
                SelectedActivity = new COVisitActivity
                {
                    ID = JWSchedulerDataObject.COVisitActivitiesNextID(),
                    Date = SelectedDate,
                    TimeCategory = SelectedTimeCategory,
                    Time = GetDefaultTime(SelectedTimeCategory),
                    EventID = SelectedCOEvent.ID
                };
            }

            // The activity is added right away and stays selected for editing. Assigning
            // SelectedActivity already refreshed the view, but that ran before the store held the
            // new entry. The explicit refresh afterwards lets the cell text and the slot list
            // include it.
            JWSchedulerDataObject.AddUpdateCOVisitActivity(SelectedActivity, false);
            RefreshView();

        }

        #endregion

        #region Delete Activity

        public ICommand DeleteActivity
        {
            get { return new RelayCommand(DeleteActivityExecute, CanDeleteActivityExecute); }
        }

        private bool CanDeleteActivityExecute()
        {
            // Requires a selected activity, and also an event.
            return SelectedCOEvent != null && SelectedActivity != null;
        }

        /// <summary>
        /// Asks for confirmation, then removes the selected activity from the store by its ID. The
        /// selection itself is not changed here. The refresh runs whether or not the user
        /// confirmed.
        /// </summary>
        private void DeleteActivityExecute()
        {
            var dlg = new CustomAreYouSure
            {
                Owner = System.Windows.Application.Current.MainWindow,
                DataContext = this
            };

            if (dlg.ShowDialog() == true)
            {
                JWSchedulerDataObject.RemoveCOVisitActivity(SelectedActivity.ID, false);
            }

            RefreshView();
        }

        #endregion

        #region Clear Activity

        public ICommand ClearActivity
        {
            get { return new RelayCommand(ClearActivityExecute, CanClearActivityExecute); }
        }

        private bool CanClearActivityExecute()
        {
            // Unlike delete, this does not check for an event.
            return SelectedActivity != null;
        }

        /// <summary>
        /// Asks for confirmation, then resets the people, location and notes of the selected
        /// activity object. Type, time, date, slot and NoArrangements stay as they are. This method
        /// makes no call to the data object's add or update method.
        /// </summary>
        private void ClearActivityExecute()
        {
            var dlg = new CustomAreYouSure
            {
                Owner = System.Windows.Application.Current.MainWindow,
                DataContext = this
            };

            if (dlg.ShowDialog() == true)
            {
                SelectedActivity.PublisherID = 0;
                SelectedActivity.COPartner1ID = 0;
                SelectedActivity.COPartner2ID = 0;
                SelectedActivity.COWifePartner1ID = 0;
                SelectedActivity.COWifePartner2ID = 0;
                SelectedActivity.LocationID = 0;
                SelectedActivity.Notes = "";
            }

            RefreshView();
        }

        #endregion

        #region Tuesday

        /// <summary>
        /// Day columns are offsets from the event start: Tuesday is day 0, Wednesday +1, up to
        /// Sunday +5. Time is not compared, because GetActivitiesDisplay compares date parts only.
        /// </summary>
        public string TuesdayMorning => SelectedCOEvent == null
            ? ""
            : GetActivitiesDisplay(SelectedCOEvent.StartDate.Value.Date, COVisitTimeCategories.Morning);

        public string TuesdayLunch => SelectedCOEvent == null
            ? ""
            : GetActivitiesDisplay(SelectedCOEvent.StartDate.Value.Date, COVisitTimeCategories.Lunch);

        public string TuesdayAfternoon => SelectedCOEvent == null
            ? ""
            : GetActivitiesDisplay(SelectedCOEvent.StartDate.Value.Date, COVisitTimeCategories.Afternoon);

        public string TuesdayEveningMeal => SelectedCOEvent == null
            ? ""
            : GetActivitiesDisplay(SelectedCOEvent.StartDate.Value.Date, COVisitTimeCategories.EveningMeal);

        public string TuesdayEvening => SelectedCOEvent == null
            ? ""
            : GetActivitiesDisplay(SelectedCOEvent.StartDate.Value.Date, COVisitTimeCategories.Evening);

        /// <summary>
        /// Highlight flags test the weekday of SelectedDate, not its offset from the event start.
        /// They match the cell text properties when StartDate falls on a Tuesday. These flags do
        /// not check for an event.
        /// </summary>
        public bool TuesdayMorningSelected => SelectedDate.DayOfWeek == DayOfWeek.Tuesday &&
                                              SelectedTimeCategory == COVisitTimeCategories.Morning;

        public bool TuesdayLunchSelected => SelectedDate.DayOfWeek == DayOfWeek.Tuesday &&
                                            SelectedTimeCategory == COVisitTimeCategories.Lunch;

        public bool TuesdayAfternoonSelected => SelectedDate.DayOfWeek == DayOfWeek.Tuesday &&
                                                SelectedTimeCategory == COVisitTimeCategories.Afternoon;

        public bool TuesdayEveningMealSelected => SelectedDate.DayOfWeek == DayOfWeek.Tuesday &&
                                                  SelectedTimeCategory == COVisitTimeCategories.EveningMeal;

        public bool TuesdayEveningSelected => SelectedDate.DayOfWeek == DayOfWeek.Tuesday &&
                                              SelectedTimeCategory == COVisitTimeCategories.Evening;

        #endregion

        #region Wednesday

        /// <summary>
        /// Wednesday cells show activities on the event start plus one day, one property per time
        /// slot.
        /// </summary>
        public string WednesdayMorning => SelectedCOEvent == null
            ? ""
            : GetActivitiesDisplay(SelectedCOEvent.StartDate.Value.Date.AddDays(1), COVisitTimeCategories.Morning);

        public string WednesdayLunch => SelectedCOEvent == null
            ? ""
            : GetActivitiesDisplay(SelectedCOEvent.StartDate.Value.Date.AddDays(1), COVisitTimeCategories.Lunch);

        public string WednesdayAfternoon => SelectedCOEvent == null
            ? ""
            : GetActivitiesDisplay(SelectedCOEvent.StartDate.Value.Date.AddDays(1), COVisitTimeCategories.Afternoon);

        public string WednesdayEveningMeal => SelectedCOEvent == null
            ? ""
            : GetActivitiesDisplay(SelectedCOEvent.StartDate.Value.Date.AddDays(1), COVisitTimeCategories.EveningMeal);

        public string WednesdayEvening => SelectedCOEvent == null
            ? ""
            : GetActivitiesDisplay(SelectedCOEvent.StartDate.Value.Date.AddDays(1), COVisitTimeCategories.Evening);

        /// <summary>
        /// True when the selected date is a Wednesday and the slot matches. With no cell chosen,
        /// MinValue's weekday decides.
        /// </summary>
        public bool WednesdayMorningSelected => SelectedDate.DayOfWeek == DayOfWeek.Wednesday &&
                                                SelectedTimeCategory == COVisitTimeCategories.Morning;

        public bool WednesdayLunchSelected => SelectedDate.DayOfWeek == DayOfWeek.Wednesday &&
                                              SelectedTimeCategory == COVisitTimeCategories.Lunch;

        public bool WednesdayAfternoonSelected => SelectedDate.DayOfWeek == DayOfWeek.Wednesday &&
                                                  SelectedTimeCategory == COVisitTimeCategories.Afternoon;

        public bool WednesdayEveningMealSelected => SelectedDate.DayOfWeek == DayOfWeek.Wednesday &&
                                                    SelectedTimeCategory == COVisitTimeCategories.EveningMeal;

        public bool WednesdayEveningSelected => SelectedDate.DayOfWeek == DayOfWeek.Wednesday &&
                                                SelectedTimeCategory == COVisitTimeCategories.Evening;

        #endregion

        #region Thursday

        /// <summary>
        /// Thursday cells use the event start plus two days.
        /// </summary>
        public string ThursdayMorning => SelectedCOEvent == null
            ? ""
            : GetActivitiesDisplay(SelectedCOEvent.StartDate.Value.Date.AddDays(2), COVisitTimeCategories.Morning);

        public string ThursdayLunch => SelectedCOEvent == null
            ? ""
            : GetActivitiesDisplay(SelectedCOEvent.StartDate.Value.Date.AddDays(2), COVisitTimeCategories.Lunch);

        public string ThursdayAfternoon => SelectedCOEvent == null
            ? ""
            : GetActivitiesDisplay(SelectedCOEvent.StartDate.Value.Date.AddDays(2), COVisitTimeCategories.Afternoon);

        public string ThursdayEveningMeal => SelectedCOEvent == null
            ? ""
            : GetActivitiesDisplay(SelectedCOEvent.StartDate.Value.Date.AddDays(2), COVisitTimeCategories.EveningMeal);

        public string ThursdayEvening => SelectedCOEvent == null
            ? ""
            : GetActivitiesDisplay(SelectedCOEvent.StartDate.Value.Date.AddDays(2), COVisitTimeCategories.Evening);

        /// <summary>
        /// The Thursday flags follow the same weekday-and-slot test as Tuesday.
        /// </summary>
        public bool ThursdayMorningSelected => SelectedDate.DayOfWeek == DayOfWeek.Thursday &&
                                               SelectedTimeCategory == COVisitTimeCategories.Morning;

        public bool ThursdayLunchSelected => SelectedDate.DayOfWeek == DayOfWeek.Thursday &&
                                             SelectedTimeCategory == COVisitTimeCategories.Lunch;

        public bool ThursdayAfternoonSelected => SelectedDate.DayOfWeek == DayOfWeek.Thursday &&
                                                 SelectedTimeCategory == COVisitTimeCategories.Afternoon;

        public bool ThursdayEveningMealSelected => SelectedDate.DayOfWeek == DayOfWeek.Thursday &&
                                                   SelectedTimeCategory == COVisitTimeCategories.EveningMeal;

        public bool ThursdayEveningSelected => SelectedDate.DayOfWeek == DayOfWeek.Thursday &&
                                               SelectedTimeCategory == COVisitTimeCategories.Evening;

        #endregion

        #region Friday

        /// <summary>
        /// Friday cells use the event start plus three days.
        /// </summary>
        public string FridayMorning => SelectedCOEvent == null
            ? ""
            : GetActivitiesDisplay(SelectedCOEvent.StartDate.Value.Date.AddDays(3), COVisitTimeCategories.Morning);

        public string FridayLunch => SelectedCOEvent == null
            ? ""
            : GetActivitiesDisplay(SelectedCOEvent.StartDate.Value.Date.AddDays(3), COVisitTimeCategories.Lunch);

        public string FridayAfternoon => SelectedCOEvent == null
            ? ""
            : GetActivitiesDisplay(SelectedCOEvent.StartDate.Value.Date.AddDays(3), COVisitTimeCategories.Afternoon);

        public string FridayEveningMeal => SelectedCOEvent == null
            ? ""
            : GetActivitiesDisplay(SelectedCOEvent.StartDate.Value.Date.AddDays(3), COVisitTimeCategories.EveningMeal);

        public string FridayEvening => SelectedCOEvent == null
            ? ""
            : GetActivitiesDisplay(SelectedCOEvent.StartDate.Value.Date.AddDays(3), COVisitTimeCategories.Evening);

        /// <summary>
        /// The Friday flags follow the same weekday-and-slot test.
        /// </summary>
        public bool FridayMorningSelected => SelectedDate.DayOfWeek == DayOfWeek.Friday &&
                                             SelectedTimeCategory == COVisitTimeCategories.Morning;

        public bool FridayLunchSelected => SelectedDate.DayOfWeek == DayOfWeek.Friday &&
                                           SelectedTimeCategory == COVisitTimeCategories.Lunch;

        public bool FridayAfternoonSelected => SelectedDate.DayOfWeek == DayOfWeek.Friday &&
                                               SelectedTimeCategory == COVisitTimeCategories.Afternoon;

        public bool FridayEveningMealSelected => SelectedDate.DayOfWeek == DayOfWeek.Friday &&
                                                 SelectedTimeCategory == COVisitTimeCategories.EveningMeal;

        public bool FridayEveningSelected => SelectedDate.DayOfWeek == DayOfWeek.Friday &&
                                             SelectedTimeCategory == COVisitTimeCategories.Evening;

        #endregion

        #region Saturday

        /// <summary>
        /// Saturday cells use the event start plus four days.
        /// </summary>
        public string SaturdayMorning => SelectedCOEvent == null
            ? ""
            : GetActivitiesDisplay(SelectedCOEvent.StartDate.Value.Date.AddDays(4), COVisitTimeCategories.Morning);

        public string SaturdayLunch => SelectedCOEvent == null
            ? ""
            : GetActivitiesDisplay(SelectedCOEvent.StartDate.Value.Date.AddDays(4), COVisitTimeCategories.Lunch);

        public string SaturdayAfternoon => SelectedCOEvent == null
            ? ""
            : GetActivitiesDisplay(SelectedCOEvent.StartDate.Value.Date.AddDays(4), COVisitTimeCategories.Afternoon);

        public string SaturdayEveningMeal => SelectedCOEvent == null
            ? ""
            : GetActivitiesDisplay(SelectedCOEvent.StartDate.Value.Date.AddDays(4), COVisitTimeCategories.EveningMeal);

        public string SaturdayEvening => SelectedCOEvent == null
            ? ""
            : GetActivitiesDisplay(SelectedCOEvent.StartDate.Value.Date.AddDays(4), COVisitTimeCategories.Evening);

        /// <summary>
        /// The Saturday flags follow the same weekday-and-slot test.
        /// </summary>
        public bool SaturdayMorningSelected => SelectedDate.DayOfWeek == DayOfWeek.Saturday &&
                                               SelectedTimeCategory == COVisitTimeCategories.Morning;

        public bool SaturdayLunchSelected => SelectedDate.DayOfWeek == DayOfWeek.Saturday &&
                                             SelectedTimeCategory == COVisitTimeCategories.Lunch;

        public bool SaturdayAfternoonSelected => SelectedDate.DayOfWeek == DayOfWeek.Saturday &&
                                                 SelectedTimeCategory == COVisitTimeCategories.Afternoon;

        public bool SaturdayEveningMealSelected => SelectedDate.DayOfWeek == DayOfWeek.Saturday &&
                                                   SelectedTimeCategory == COVisitTimeCategories.EveningMeal;

        public bool SaturdayEveningSelected => SelectedDate.DayOfWeek == DayOfWeek.Saturday &&
                                               SelectedTimeCategory == COVisitTimeCategories.Evening;

        #endregion

        #region Sunday

        /// <summary>
        /// Sunday cells use the event start plus five days, which is the last day covered by
        /// DisplayDate and CanCheckNoArrangements.
        /// </summary>
        public string SundayMorning => SelectedCOEvent == null
            ? ""
            : GetActivitiesDisplay(SelectedCOEvent.StartDate.Value.Date.AddDays(5), COVisitTimeCategories.Morning);

        public string SundayLunch => SelectedCOEvent == null
            ? ""
            : GetActivitiesDisplay(SelectedCOEvent.StartDate.Value.Date.AddDays(5), COVisitTimeCategories.Lunch);

        public string SundayAfternoon => SelectedCOEvent == null
            ? ""
            : GetActivitiesDisplay(SelectedCOEvent.StartDate.Value.Date.AddDays(5), COVisitTimeCategories.Afternoon);

        public string SundayEveningMeal => SelectedCOEvent == null
            ? ""
            : GetActivitiesDisplay(SelectedCOEvent.StartDate.Value.Date.AddDays(5), COVisitTimeCategories.EveningMeal);

        public string SundayEvening => SelectedCOEvent == null
            ? ""
            : GetActivitiesDisplay(SelectedCOEvent.StartDate.Value.Date.AddDays(5), COVisitTimeCategories.Evening);

        /// <summary>
        /// The Sunday flags follow the same weekday-and-slot test.
        /// </summary>
        public bool SundayMorningSelected => SelectedDate.DayOfWeek == DayOfWeek.Sunday &&
                                             SelectedTimeCategory == COVisitTimeCategories.Morning;

        public bool SundayLunchSelected => SelectedDate.DayOfWeek == DayOfWeek.Sunday &&
                                           SelectedTimeCategory == COVisitTimeCategories.Lunch;

        public bool SundayAfternoonSelected => SelectedDate.DayOfWeek == DayOfWeek.Sunday &&
                                               SelectedTimeCategory == COVisitTimeCategories.Afternoon;

        public bool SundayEveningMealSelected => SelectedDate.DayOfWeek == DayOfWeek.Sunday &&
                                                 SelectedTimeCategory == COVisitTimeCategories.EveningMeal;

        public bool SundayEveningSelected => SelectedDate.DayOfWeek == DayOfWeek.Sunday &&
                                             SelectedTimeCategory == COVisitTimeCategories.Evening;

        #endregion

        #region Select Tuesday Morning

        /// <summary>
        /// Like the other cell-selection commands, this builds a new RelayCommand on each read. It
        /// can run only while an event is selected, because the execute method reads
        /// StartDate.Value.
        /// </summary>
        public ICommand SelectTuesdayMorning
        {
            get { return new RelayCommand(SelectTuesdayMorningExecute, CanSelectTuesdayMorningExecute); }
        }

        private bool CanSelectTuesdayMorningExecute()
        {
            return SelectedCOEvent != null;
        }

        /// <summary>
        /// The category is set before the date, and each setter refreshes only if its value
        /// changed. SetDefaultActivity comes last because it filters on both. The date keeps
        /// StartDate's time of day, which is harmless since every filter compares date parts.
        /// </summary>
        private void SelectTuesdayMorningExecute()
        {
            SelectedTimeCategory = COVisitTimeCategories.Morning;
            SelectedDate = SelectedCOEvent.StartDate.Value;
            SetDefaultActivity();
        }

        #endregion

        #region Select Tuesday Lunch

        /// <summary>
        /// Selects the Tuesday lunch cell, which is day 0 of the event.
        /// </summary>
        public ICommand SelectTuesdayLunch
        {
            get { return new RelayCommand(SelectTuesdayLunchExecute, CanSelectTuesdayLunchExecute); }
        }

        private bool CanSelectTuesdayLunchExecute()
        {
            return SelectedCOEvent != null;
        }

        /// <summary>
        /// If Tuesday is already the selected date, only the category setter refreshes before the
        /// slot's first activity is picked.
        /// </summary>
        private void SelectTuesdayLunchExecute()
        {
            SelectedTimeCategory = COVisitTimeCategories.Lunch;
            SelectedDate = SelectedCOEvent.StartDate.Value;
            SetDefaultActivity();
        }

        #endregion

        #region Select Tuesday Afternoon

        /// <summary>
        /// Selects the Tuesday afternoon cell.
        /// </summary>
        public ICommand SelectTuesdayAfternoon
        {
            get { return new RelayCommand(SelectTuesdayAfternoonExecute, CanSelectTuesdayAfternoonExecute); }
        }

        private bool CanSelectTuesdayAfternoonExecute()
        {
            return SelectedCOEvent != null;
        }

        /// <summary>
        /// The same three steps in the same order: slot, date, then the default activity.
        /// </summary>
        private void SelectTuesdayAfternoonExecute()
        {
            SelectedTimeCategory = COVisitTimeCategories.Afternoon;
            SelectedDate = SelectedCOEvent.StartDate.Value;
            SetDefaultActivity();
        }

        #endregion

        #region Select Tuesday Evening Meal

        /// <summary>
        /// Selects the Tuesday evening meal cell.
        /// </summary>
        public ICommand SelectTuesdayEveningMeal
        {
            get { return new RelayCommand(SelectTuesdayEveningMealExecute, CanSelectTuesdayEveningMealExecute); }
        }

        private bool CanSelectTuesdayEveningMealExecute()
        {
            return SelectedCOEvent != null;
        }

        /// <summary>
        /// New activities created here later default to Meal at 17:30.
        /// </summary>
        private void SelectTuesdayEveningMealExecute()
        {
            SelectedTimeCategory = COVisitTimeCategories.EveningMeal;
            SelectedDate = SelectedCOEvent.StartDate.Value;
            SetDefaultActivity();
        }

        #endregion

        #region Select Tuesday Evening

        /// <summary>
        /// Selects the Tuesday evening cell.
        /// </summary>
        public ICommand SelectTuesdayEvening
        {
            get { return new RelayCommand(SelectTuesdayEveningExecute, CanSelectTuesdayEveningExecute); }
        }

        private bool CanSelectTuesdayEveningExecute()
        {
            return SelectedCOEvent != null;
        }

        /// <summary>
        /// New activities created here later default to Meeting at 19:30.
        /// </summary>
        private void SelectTuesdayEveningExecute()
        {
            SelectedTimeCategory = COVisitTimeCategories.Evening;
            SelectedDate = SelectedCOEvent.StartDate.Value;
            SetDefaultActivity();
        }

        #endregion

        #region Select Wednesday Morning

        /// <summary>
        /// Selects the Wednesday morning cell, which is the event start plus one day.
        /// </summary>
        public ICommand SelectWednesdayMorning
        {
            get { return new RelayCommand(SelectWednesdayMorningExecute, CanSelectWednesdayMorningExecute); }
        }

        private bool CanSelectWednesdayMorningExecute()
        {
            return SelectedCOEvent != null;
        }

        /// <summary>
        /// The offset of one day matches the one used by the Wednesday text properties, so the
        /// selected cell and its text refer to the same date.
        /// </summary>
        private void SelectWednesdayMorningExecute()
        {
            SelectedTimeCategory = COVisitTimeCategories.Morning;
            SelectedDate = SelectedCOEvent.StartDate.Value.AddDays(1);
            SetDefaultActivity();
        }

        #endregion

        #region Select Wednesday Lunch

        /// <summary>
        /// Selects the Wednesday lunch cell.
        /// </summary>
        public ICommand SelectWednesdayLunch
        {
            get { return new RelayCommand(SelectWednesdayLunchExecute, CanSelectWednesdayLunchExecute); }
        }

        private bool CanSelectWednesdayLunchExecute()
        {
            return SelectedCOEvent != null;
        }

        /// <summary>
        /// Sets the category, then the day at offset one, then picks the slot's first activity,
        /// which may be null.
        /// </summary>
        private void SelectWednesdayLunchExecute()
        {
            SelectedTimeCategory = COVisitTimeCategories.Lunch;
            SelectedDate = SelectedCOEvent.StartDate.Value.AddDays(1);
            SetDefaultActivity();
        }

        #endregion

        #region Select Wednesday Afternoon

        /// <summary>
        /// Selects the Wednesday afternoon cell.
        /// </summary>
        public ICommand SelectWednesdayAfternoon
        {
            get { return new RelayCommand(SelectWednesdayAfternoonExecute, CanSelectWednesdayAfternoonExecute); }
        }

        private bool CanSelectWednesdayAfternoonExecute()
        {
            return SelectedCOEvent != null;
        }

        private void SelectWednesdayAfternoonExecute()
        {
            SelectedTimeCategory = COVisitTimeCategories.Afternoon;
            SelectedDate = SelectedCOEvent.StartDate.Value.AddDays(1);
            SetDefaultActivity();
        }

        #endregion

        #region Select Wednesday Evening Meal

        /// <summary>
        /// Selects the Wednesday evening meal cell.
        /// </summary>
        public ICommand SelectWednesdayEveningMeal
        {
            get { return new RelayCommand(SelectWednesdayEveningMealExecute, CanSelectWednesdayEveningMealExecute); }
        }

        private bool CanSelectWednesdayEveningMealExecute()
        {
            return SelectedCOEvent != null;
        }

        private void SelectWednesdayEveningMealExecute()
        {
            SelectedTimeCategory = COVisitTimeCategories.EveningMeal;
            SelectedDate = SelectedCOEvent.StartDate.Value.AddDays(1);
            SetDefaultActivity();
        }

        #endregion

        #region Select Wednesday Evening

        /// <summary>
        /// Selects the Wednesday evening cell.
        /// </summary>
        public ICommand SelectWednesdayEvening
        {
            get { return new RelayCommand(SelectWednesdayEveningExecute, CanSelectWednesdayEveningExecute); }
        }

        private bool CanSelectWednesdayEveningExecute()
        {
            return SelectedCOEvent != null;
        }

        /// <summary>
        /// SetDefaultActivity picks by collection order, so with several evening entries the chosen
        /// one need not be the earliest.
        /// </summary>
        private void SelectWednesdayEveningExecute()
        {
            SelectedTimeCategory = COVisitTimeCategories.Evening;
            SelectedDate = SelectedCOEvent.StartDate.Value.AddDays(1);
            SetDefaultActivity();
        }

        #endregion

        #region Select Thursday Morning

        /// <summary>
        /// Selects the Thursday morning cell, which is the event start plus two days.
        /// </summary>
        public ICommand SelectThursdayMorning
        {
            get { return new RelayCommand(SelectThursdayMorningExecute, CanSelectThursdayMorningExecute); }
        }

        private bool CanSelectThursdayMorningExecute()
        {
            return SelectedCOEvent != null;
        }

        /// <summary>
        /// The two-day offset matches the Thursday text properties.
        /// </summary>
        private void SelectThursdayMorningExecute()
        {
            SelectedTimeCategory = COVisitTimeCategories.Morning;
            SelectedDate = SelectedCOEvent.StartDate.Value.AddDays(2);
            SetDefaultActivity();
        }

        #endregion

        #region Select Thursday Lunch

        /// <summary>
        /// Selects the Thursday lunch cell.
        /// </summary>
        public ICommand SelectThursdayLunch
        {
            get { return new RelayCommand(SelectThursdayLunchExecute, CanSelectThursdayLunchExecute); }
        }

        private bool CanSelectThursdayLunchExecute()
        {
            return SelectedCOEvent != null;
        }

        private void SelectThursdayLunchExecute()
        {
            SelectedTimeCategory = COVisitTimeCategories.Lunch;
            SelectedDate = SelectedCOEvent.StartDate.Value.AddDays(2);
            SetDefaultActivity();
        }

        #endregion

        #region Select Thursday Afternoon

        /// <summary>
        /// Selects the Thursday afternoon cell.
        /// </summary>
        public ICommand SelectThursdayAfternoon
        {
            get { return new RelayCommand(SelectThursdayAfternoonExecute, CanSelectThursdayAfternoonExecute); }
        }

        private bool CanSelectThursdayAfternoonExecute()
        {
            return SelectedCOEvent != null;
        }

        private void SelectThursdayAfternoonExecute()
        {
            SelectedTimeCategory = COVisitTimeCategories.Afternoon;
            SelectedDate = SelectedCOEvent.StartDate.Value.AddDays(2);
            SetDefaultActivity();
        }

        #endregion

        #region Select Thursday Evening Meal

        /// <summary>
        /// Selects the Thursday evening meal cell.
        /// </summary>
        public ICommand SelectThursdayEveningMeal
        {
            get { return new RelayCommand(SelectThursdayEveningMealExecute, CanSelectThursdayEveningMealExecute); }
        }

        private bool CanSelectThursdayEveningMealExecute()
        {
            return SelectedCOEvent != null;
        }

        private void SelectThursdayEveningMealExecute()
        {
            SelectedTimeCategory = COVisitTimeCategories.EveningMeal;
            SelectedDate = SelectedCOEvent.StartDate.Value.AddDays(2);
            SetDefaultActivity();
        }

        #endregion

        #region Select Thursday Evening

        /// <summary>
        /// Selects the Thursday evening cell.
        /// </summary>
        public ICommand SelectThursdayEvening
        {
            get { return new RelayCommand(SelectThursdayEveningExecute, CanSelectThursdayEveningExecute); }
        }

        private bool CanSelectThursdayEveningExecute()
        {
            return SelectedCOEvent != null;
        }

        private void SelectThursdayEveningExecute()
        {
            SelectedTimeCategory = COVisitTimeCategories.Evening;
            SelectedDate = SelectedCOEvent.StartDate.Value.AddDays(2);
            SetDefaultActivity();
        }

        #endregion

        #region Select Friday Morning

        /// <summary>
        /// Selects the Friday morning cell, which is the event start plus three days.
        /// </summary>
        public ICommand SelectFridayMorning
        {
            get { return new RelayCommand(SelectFridayMorningExecute, CanSelectFridayMorningExecute); }
        }

        private bool CanSelectFridayMorningExecute()
        {
            return SelectedCOEvent != null;
        }

        /// <summary>
        /// The three-day offset matches the Friday text properties.
        /// </summary>
        private void SelectFridayMorningExecute()
        {
            SelectedTimeCategory = COVisitTimeCategories.Morning;
            SelectedDate = SelectedCOEvent.StartDate.Value.AddDays(3);
            SetDefaultActivity();
        }

        #endregion

        #region Select Friday Lunch

        /// <summary>
        /// Selects the Friday lunch cell.
        /// </summary>
        public ICommand SelectFridayLunch
        {
            get { return new RelayCommand(SelectFridayLunchExecute, CanSelectFridayLunchExecute); }
        }

        private bool CanSelectFridayLunchExecute()
        {
            return SelectedCOEvent != null;
        }

        private void SelectFridayLunchExecute()
        {
            SelectedTimeCategory = COVisitTimeCategories.Lunch;
            SelectedDate = SelectedCOEvent.StartDate.Value.AddDays(3);
            SetDefaultActivity();
        }

        #endregion

        #region Select Friday Afternoon

        /// <summary>
        /// Selects the Friday afternoon cell.
        /// </summary>
        public ICommand SelectFridayAfternoon
        {
            get { return new RelayCommand(SelectFridayAfternoonExecute, CanSelectFridayAfternoonExecute); }
        }

        private bool CanSelectFridayAfternoonExecute()
        {
            return SelectedCOEvent != null;
        }

        private void SelectFridayAfternoonExecute()
        {
            SelectedTimeCategory = COVisitTimeCategories.Afternoon;
            SelectedDate = SelectedCOEvent.StartDate.Value.AddDays(3);
            SetDefaultActivity();
        }

        #endregion

        #region Select Friday Evening Meal

        /// <summary>
        /// Selects the Friday evening meal cell.
        /// </summary>
        public ICommand SelectFridayEveningMeal
        {
            get { return new RelayCommand(SelectFridayEveningMealExecute, CanSelectFridayEveningMealExecute); }
        }

        private bool CanSelectFridayEveningMealExecute()
        {
            return SelectedCOEvent != null;
        }

        private void SelectFridayEveningMealExecute()
        {
            SelectedTimeCategory = COVisitTimeCategories.EveningMeal;
            SelectedDate = SelectedCOEvent.StartDate.Value.AddDays(3);
            SetDefaultActivity();
        }

        #endregion

        #region Select Friday Evening

        /// <summary>
        /// Selects the Friday evening cell.
        /// </summary>
        public ICommand SelectFridayEvening
        {
            get { return new RelayCommand(SelectFridayEveningExecute, CanSelectFridayEveningExecute); }
        }

        private bool CanSelectFridayEveningExecute()
        {
            return SelectedCOEvent != null;
        }

        private void SelectFridayEveningExecute()
        {
            SelectedTimeCategory = COVisitTimeCategories.Evening;
            SelectedDate = SelectedCOEvent.StartDate.Value.AddDays(3);
            SetDefaultActivity();
        }

        #endregion

        #region Select Saturday Morning

        /// <summary>
        /// Selects the Saturday morning cell, which is the event start plus four days.
        /// </summary>
        public ICommand SelectSaturdayMorning
        {
            get { return new RelayCommand(SelectSaturdayMorningExecute, CanSelectSaturdayMorningExecute); }
        }

        private bool CanSelectSaturdayMorningExecute()
        {
            return SelectedCOEvent != null;
        }

        /// <summary>
        /// The four-day offset matches the Saturday text properties.
        /// </summary>
        private void SelectSaturdayMorningExecute()
        {
            SelectedTimeCategory = COVisitTimeCategories.Morning;
            SelectedDate = SelectedCOEvent.StartDate.Value.AddDays(4);
            SetDefaultActivity();
        }

        #endregion

        #region Select Saturday Lunch

        /// <summary>
        /// Selects the Saturday lunch cell.
        /// </summary>
        public ICommand SelectSaturdayLunch
        {
            get { return new RelayCommand(SelectSaturdayLunchExecute, CanSelectSaturdayLunchExecute); }
        }

        private bool CanSelectSaturdayLunchExecute()
        {
            return SelectedCOEvent != null;
        }

        private void SelectSaturdayLunchExecute()
        {
            SelectedTimeCategory = COVisitTimeCategories.Lunch;
            SelectedDate = SelectedCOEvent.StartDate.Value.AddDays(4);
            SetDefaultActivity();
        }

        #endregion

        #region Select Saturday Afternoon

        /// <summary>
        /// Selects the Saturday afternoon cell.
        /// </summary>
        public ICommand SelectSaturdayAfternoon
        {
            get { return new RelayCommand(SelectSaturdayAfternoonExecute, CanSelectSaturdayAfternoonExecute); }
        }

        private bool CanSelectSaturdayAfternoonExecute()
        {
            return SelectedCOEvent != null;
        }

        private void SelectSaturdayAfternoonExecute()
        {
            SelectedTimeCategory = COVisitTimeCategories.Afternoon;
            SelectedDate = SelectedCOEvent.StartDate.Value.AddDays(4);
            SetDefaultActivity();
        }

        #endregion

        #region Select Saturday Evening Meal

        /// <summary>
        /// Selects the Saturday evening meal cell.
        /// </summary>
        public ICommand SelectSaturdayEveningMeal
        {
            get { return new RelayCommand(SelectSaturdayEveningMealExecute, CanSelectSaturdayEveningMealExecute); }
        }

        private bool CanSelectSaturdayEveningMealExecute()
        {
            return SelectedCOEvent != null;
        }

        private void SelectSaturdayEveningMealExecute()
        {
            SelectedTimeCategory = COVisitTimeCategories.EveningMeal;
            SelectedDate = SelectedCOEvent.StartDate.Value.AddDays(4);
            SetDefaultActivity();
        }

        #endregion

        #region Select Saturday Evening

        /// <summary>
        /// Selects the Saturday evening cell.
        /// </summary>
        public ICommand SelectSaturdayEvening
        {
            get { return new RelayCommand(SelectSaturdayEveningExecute, CanSelectSaturdayEveningExecute); }
        }

        private bool CanSelectSaturdayEveningExecute()
        {
            return SelectedCOEvent != null;
        }

        private void SelectSaturdayEveningExecute()
        {
            SelectedTimeCategory = COVisitTimeCategories.Evening;
            SelectedDate = SelectedCOEvent.StartDate.Value.AddDays(4);
            SetDefaultActivity();
        }

        #endregion

        #region Select Sunday Morning

        /// <summary>
        /// Selects the Sunday morning cell, which is the event start plus five days and the last
        /// selectable day.
        /// </summary>
        public ICommand SelectSundayMorning
        {
            get { return new RelayCommand(SelectSundayMorningExecute, CanSelectSundayMorningExecute); }
        }

        private bool CanSelectSundayMorningExecute()
        {
            return SelectedCOEvent != null;
        }

        /// <summary>
        /// Day five is still inside CanCheckNoArrangements' inclusive range, so the no-arrangements
        /// option stays available here.
        /// </summary>
        private void SelectSundayMorningExecute()
        {
            SelectedTimeCategory = COVisitTimeCategories.Morning;
            SelectedDate = SelectedCOEvent.StartDate.Value.AddDays(5);
            SetDefaultActivity();
        }

        #endregion

        #region Select Sunday Lunch

        /// <summary>
        /// Selects the Sunday lunch cell.
        /// </summary>
        public ICommand SelectSundayLunch
        {
            get { return new RelayCommand(SelectSundayLunchExecute, CanSelectSundayLunchExecute); }
        }

        private bool CanSelectSundayLunchExecute()
        {
            return SelectedCOEvent != null;
        }

        private void SelectSundayLunchExecute()
        {
            SelectedTimeCategory = COVisitTimeCategories.Lunch;
            SelectedDate = SelectedCOEvent.StartDate.Value.AddDays(5);
            SetDefaultActivity();
        }

        #endregion

        #region Select Sunday Afternoon

        /// <summary>
        /// Selects the Sunday afternoon cell.
        /// </summary>
        public ICommand SelectSundayAfternoon
        {
            get { return new RelayCommand(SelectSundayAfternoonExecute, CanSelectSundayAfternoonExecute); }
        }

        private bool CanSelectSundayAfternoonExecute()
        {
            return SelectedCOEvent != null;
        }

        private void SelectSundayAfternoonExecute()
        {
            SelectedTimeCategory = COVisitTimeCategories.Afternoon;
            SelectedDate = SelectedCOEvent.StartDate.Value.AddDays(5);
            SetDefaultActivity();
        }

        #endregion

        #region Select Sunday Evening Meal

        /// <summary>
        /// Selects the Sunday evening meal cell.
        /// </summary>
        public ICommand SelectSundayEveningMeal
        {
            get { return new RelayCommand(SelectSundayEveningMealExecute, CanSelectSundayEveningMealExecute); }
        }

        private bool CanSelectSundayEveningMealExecute()
        {
            return SelectedCOEvent != null;
        }

        private void SelectSundayEveningMealExecute()
        {
            SelectedTimeCategory = COVisitTimeCategories.EveningMeal;
            SelectedDate = SelectedCOEvent.StartDate.Value.AddDays(5);
            SetDefaultActivity();
        }

        #endregion

        #region Select Sunday Evening

        /// <summary>
        /// Selects the Sunday evening cell, the last cell of the grid.
        /// </summary>
        public ICommand SelectSundayEvening
        {
            get { return new RelayCommand(SelectSundayEveningExecute, CanSelectSundayEveningExecute); }
        }

        private bool CanSelectSundayEveningExecute()
        {
            return SelectedCOEvent != null;
        }

        /// <summary>
        /// Like every Select…Execute method, this leaves SelectedActivity null when the slot is
        /// empty, so NewActivity or the no-arrangements option is then the way to fill it.
        /// </summary>
        private void SelectSundayEveningExecute()
        {
            SelectedTimeCategory = COVisitTimeCategories.Evening;
            SelectedDate = SelectedCOEvent.StartDate.Value.AddDays(5);
            SetDefaultActivity();
        }

        #endregion
    }
}
