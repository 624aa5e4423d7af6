/*
 * Backs a weekly field service schedule screen: a list of Monday week starts around the current
 * month, a seven-day by AM/PM grid of text summaries, and an editor for the meetings of one chosen
 * day and half-day. Meeting data is read from and written to the shared JWSchedulerDataObject;
 * this view model filters it, resolves IDs to people, places and territories, and writes edits
 * straight onto the selected FieldServiceMeeting. Selection flows downward: SelectedWeek drives
 * the grid, SelectedDate together with SelectedTimeCategory rebuild FieldServiceMeetings, and
 * SelectedFieldServiceMeeting drives the detail properties and the group selection. The fourteen
 * slot strings are computed on every read and raise nothing themselves, so any edit that changes
 * what a slot shows must be followed by UpdateWeekDisplay. Templates store one week's timed
 * meetings and can later be stamped onto one to eight consecutive weeks.
 */
using JW_Scheduler.Helpers;
using JW_Scheduler.Models;
using static JW_Scheduler.UI_Objects.Enums;
using JW_Scheduler.Views.OtherViews;
using MicroMvvm;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace JW_Scheduler.ViewModels
{
    class FieldServiceScheduleViewModel : ObservableObject
    {
        #region Constructor
        /// <summary>
        /// Builds the week list and picks the current week before wiring the group-selection
        /// handler, so the setters that run here only refresh lists and raise notifications.
        /// </summary>
        public FieldServiceScheduleViewModel(JWSchedulerDataObject jwSchedulerDataObject)
        {
            this.JWSchedulerDataObject = jwSchedulerDataObject;

            // VALUES
            DateTime firstWeek = DateTime.UtcNow.Date.AddMonths(-1);
            DateTime lastWeek = DateTime.UtcNow.Date.AddMonths(3);

            // Weeks start at the Monday the helper returns for the first day of the earlier month,
            // so every entry in WeeksList is a Monday and the grid offsets of 0 to 6 days map to
            // Monday through Sunday.
            DateTime nextMonday = HelperMethods.GetNextWeekday(new DateTime(firstWeek.Year, firstWeek.Month, 1), DayOfWeek.Monday);
            // The bound is exclusive and uses the first day of the later month, so with the
            // current month M the list covers Mondays in months M-1, M, M+1 and M+2, about
            // seventeen weeks.
            while (nextMonday < new DateTime(lastWeek.Year, lastWeek.Month, 1))
            {
                this.WeeksList.Add(nextMonday);
                nextMonday = nextMonday.AddDays(7);
            }

            // Picks the week whose seven days contain today's local date; if none matches,
            // FirstOrDefault gives DateTime.MinValue, which equals the field's starting value, so
            // the setter does nothing and the week stays unset.
            this.SelectedWeek = this.WeeksList.FirstOrDefault(x => DateTime.Now.Date >= x.Date && DateTime.Now.Date < x.Date.AddDays(7));

            // EVENTS
            this.SelectedFieldServiceGroups.CollectionChanged += OnCollectionChanged;
        }
        #endregion

        #region Private Fields
        private DateTime _selectedWeek;
        private DateTime _selectedDate;
        private TimeCategories _selectedTimeCategory;
        /// <summary>
        /// Ascending Mondays seven days apart; its first and last entries bound the previous/next
        /// commands and the last entry also caps how far a template is applied.
        /// </summary>
        private List<DateTime> _weeksList = new List<DateTime>();
        private FieldServiceTemplate _selectedTemplate;
        /// <summary>
        /// Number of consecutive weeks a template load clears and fills, starting at the selected
        /// week; the view offers 1 to 8.
        /// </summary>
        private int _loadTemplateWeeks = 1;
        private string _newTemplateName = "";
        private ObservableCollection<FieldServiceMeeting> _fieldServiceMeetings;

        private FieldServiceMeeting _selectedFieldServiceMeeting;
        /// <summary>
        /// Starts as an empty collection so the constructor can attach the change handler before
        /// any meeting is selected.
        /// </summary>
        private ObservableCollection<FieldServiceGroup> _selectedFieldServiceGroups = new ObservableCollection<FieldServiceGroup>();
        #endregion

        #region Public Properties
        #region Variables
        public JWSchedulerDataObject JWSchedulerDataObject { get; }

        public List<DateTime> WeeksList
        {
            get => _weeksList;
            set
            {
                if (_weeksList != value)
                {
                    _weeksList = value;
                    RaisePropertyChanged(nameof(WeeksList));
                }
            }
        }

        /// <summary>
        /// The Monday that starts the displayed week; DateTime.MinValue means no week is selected
        /// and every slot string reads empty.
        /// </summary>
        public DateTime SelectedWeek
        {
            get => _selectedWeek;
            set
            {
                if (_selectedWeek != value)
                {
                    _selectedWeek = value;
                    RaisePropertyChanged(nameof(SelectedWeek));
                    RaisePropertyChanged(nameof(DisplayDate));

                    // The grid is refreshed before the meeting list; the list still filters on the
                    // unchanged SelectedDate, so callers that move the week also move SelectedDate
                    // themselves.
                    UpdateWeekDisplay();
                    UpdateFieldServiceMeetings();
                }
            }
        }

        /// <summary>
        /// The day whose meetings are listed for editing; DateTime.MinValue means no slot has been
        /// chosen and disables adding meetings.
        /// </summary>
        public DateTime SelectedDate
        {
            get => _selectedDate;
            set
            {
                if (_selectedDate != value)
                {
                    _selectedDate = value;
                    RaisePropertyChanged(nameof(SelectedDate));
                    RaisePropertyChanged(nameof(DisplaySelectedDate));

                    UpdateFieldServiceMeetings();

                    // After the rebuild the first meeting of the new day/half-day becomes the
                    // selection, or null when the list is empty, which also refreshes the detail
                    // properties.
                    SelectedFieldServiceMeeting = FieldServiceMeetings.FirstOrDefault();
                }
            }
        }

        /// <summary>
        /// Monday through Sunday of the selected week: a week starting on Monday X is shown as the
        /// range X to X+6, formatted with the settings' range format and the program culture.
        /// </summary>
        public string DisplayDate => HelperMethods.GetDateRangeString(this.SelectedWeek, this.SelectedWeek.Date.AddDays(6), this.JWSchedulerDataObject.Settings.DateRangeFormat, this.JWSchedulerDataObject.ProgramLanguageCultureInfo);

        public string DisplaySelectedDate
        {
            get
            {
                // No slot chosen yet, so nothing is shown rather than a day name for
                // DateTime.MinValue.
                if(this.SelectedDate == DateTime.MinValue)
                {
                    return "";
                }

                // Day name in the program culture, then the time category label found at the
                // enum's integer position in the UI list (ElementAtOrDefault gives null past the
                // end, which concatenates as nothing), then the date in the range format.
                return this.JWSchedulerDataObject.ProgramLanguageCultureInfo.DateTimeFormat.GetDayName(this.SelectedDate.DayOfWeek) 
                    + " " 
                    + JWSchedulerDataObject.ProgramUI.TimeCategories.ElementAtOrDefault((int)this.SelectedTimeCategory) 
                    + ", " 
                    + this.SelectedDate.ToString(this.JWSchedulerDataObject.Settings.DateRangeFormat);
            }
        }

        /// <summary>
        /// Chooses the AM or PM half of SelectedDate; any value other than AM is filtered as PM.
        /// </summary>
        public TimeCategories SelectedTimeCategory
        {
            get => _selectedTimeCategory;
            set
            {
                if (_selectedTimeCategory != value)
                {
                    _selectedTimeCategory = value;
                    RaisePropertyChanged(nameof(SelectedTimeCategory));
                    RaisePropertyChanged(nameof(DisplaySelectedDate));

                    UpdateFieldServiceMeetings();

                    // Same selection rule as in SelectedDate: first meeting of the rebuilt list,
                    // or null when it is empty.
                    SelectedFieldServiceMeeting = FieldServiceMeetings.FirstOrDefault();
                }
            }
        }

        // TEMPLATE CONTROLS
        public List<int> LoadTemplateWeeksList => Enumerable.Range(1, 8).ToList();

        /// <summary>
        /// Only stored here; LoadTemplateExecute reads it to size both the removal range and the
        /// fill loop.
        /// </summary>
        public int LoadTemplateWeeks
        {
            get => _loadTemplateWeeks;
            set
            {
                if (_loadTemplateWeeks != value)
                {
                    _loadTemplateWeeks = value;
                    RaisePropertyChanged(nameof(LoadTemplateWeeks));
                }
            }
        }

        /// <summary>
        /// Holding a template changes no meetings; only the LoadTemplate command copies its
        /// meetings into weeks.
        /// </summary>
        public FieldServiceTemplate SelectedTemplate
        {
            get => _selectedTemplate;
            set
            {
                if (_selectedTemplate != value)
                {
                    _selectedTemplate = value;
                    RaisePropertyChanged(nameof(SelectedTemplate));
                }
            }
        }

        public string NewTemplateName
        {
            get => _newTemplateName;
            set
            {
                //Allow value to be empty to if statement allows change
                if (_newTemplateName != value)
                {
                    _newTemplateName = value;
                    RaisePropertyChanged(nameof(NewTemplateName));
                }
            }
        }

        // FIELD SERVICE MEETINGS DATA
        public ObservableCollection<FieldServiceMeeting> FieldServiceMeetings
        {
            get => _fieldServiceMeetings;
            set
            {
                if (_fieldServiceMeetings != value)
                {
                    // UpdateFieldServiceMeetings always assigns a new collection instead of
                    // editing this one, so bindings see a fresh list on each rebuild.
                    _fieldServiceMeetings = value;
                    RaisePropertyChanged(nameof(FieldServiceMeetings));
                }
            }
        }

        /// <summary>
        /// The meeting being edited; its detail properties below read and write through it, and
        /// null turns all of them to empty values.
        /// </summary>
        public FieldServiceMeeting SelectedFieldServiceMeeting
        {
            get => _selectedFieldServiceMeeting;
            set
            {
                if (_selectedFieldServiceMeeting != value)
                {
                    _selectedFieldServiceMeeting = value;
                    RaisePropertyChanged(nameof(SelectedFieldServiceMeeting));
                    // IsFieldServiceMeetingSelected is derived from this property, so it must be
                    // raised here for the view to re-evaluate it.
                    RaisePropertyChanged(nameof(IsFieldServiceMeetingSelected));

                    // Pushes the new meeting's groups into SelectedFieldServiceGroups and raises
                    // every detail property.
                    UpdateSelectedFieldServiceMeetingData();
                }
            }
        }

        public bool IsFieldServiceMeetingSelected => SelectedFieldServiceMeeting != null;

        public DateTime? SelectedFieldServiceMeetingTime
        {
            // Passes the meeting's own nullable Time through, giving null both when no meeting is
            // selected and when the meeting has no time.
            get => SelectedFieldServiceMeeting != null && SelectedFieldServiceMeeting.Time != null ? SelectedFieldServiceMeeting.Time.Value : (DateTime?)null;
            set
            {
                if (SelectedFieldServiceMeeting != null && SelectedFieldServiceMeeting.Time != value)
                {
                    SelectedFieldServiceMeeting.Time = value;
                    RaisePropertyChanged(nameof(SelectedFieldServiceMeetingTime));
                    // Only the week grid is refreshed; FieldServiceMeetings is not rebuilt here,
                    // so a time moved across noon shows in the grid at once while the current list
                    // keeps the meeting until its next rebuild.
                    UpdateWeekDisplay();
                }
            }
        }

        public ObservableCollection<FieldServiceGroup> SelectedFieldServiceGroups
        {
            get => _selectedFieldServiceGroups;
            set
            {
                if(_selectedFieldServiceGroups != value)
                {
                    _selectedFieldServiceGroups = value;
                    RaisePropertyChanged(nameof(SelectedFieldServiceGroups));
                }
            }
        }

        /// <summary>
        /// Whenever the group selection changes, the selected meeting gets a new copy of it, so
        /// each change is raised by the meeting and saved.
        /// </summary>
        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // With no meeting selected, a change to the group selection is not stored anywhere and
            // only the grid is refreshed.
            if(SelectedFieldServiceMeeting != null)
            {
                SelectedFieldServiceMeeting.FieldServiceGroups = new ObservableCollection<FieldServiceGroup>(SelectedFieldServiceGroups);
            }

            UpdateWeekDisplay();
        }

        public FieldServiceLocation SelectedFieldServiceMeetingLocation
        {
            // Resolves the stored LocationID against the shared location list; an ID with no
            // matching location, such as 0 after clearing, yields null.
            get => SelectedFieldServiceMeeting == null ? null : this.JWSchedulerDataObject.FieldServiceLocations.FirstOrDefault(x => x.ID == SelectedFieldServiceMeeting.LocationID);
            set
            {
                // Choosing the location already stored changes nothing and raises nothing.
                if (SelectedFieldServiceMeeting != null && SelectedFieldServiceMeeting.LocationID != value.ID)
                {
                    SelectedFieldServiceMeeting.LocationID = value.ID;
                    RaisePropertyChanged(nameof(SelectedFieldServiceMeetingLocation));
                    UpdateWeekDisplay();
                }
            }
        }

        public Person SelectedFieldServiceMeetingConductor
        {
            // Only people in the conductor list can resolve here, so a ConductorID outside that
            // list reads as null.
            get => SelectedFieldServiceMeeting == null ? null : this.JWSchedulerDataObject.PersonListFieldServiceConductors.FirstOrDefault(x => x.PersonID == SelectedFieldServiceMeeting.ConductorID);
            set
            {
                if (SelectedFieldServiceMeeting != null && SelectedFieldServiceMeeting.ConductorID != value.PersonID)
                {
                    SelectedFieldServiceMeeting.ConductorID = value.PersonID;
                    RaisePropertyChanged(nameof(SelectedFieldServiceMeetingConductor));
                    UpdateWeekDisplay();

                    // The away check runs after the conductor has been stored and uses a key of
                    // congregation ID, a hyphen and person ID, plus the meeting's date; the
                    // warning dialog informs only and does not undo the assignment.
                    if (JWSchedulerDataObject.IsAway(JWSchedulerDataObject.Congregation.ID + "-" + value.PersonID.ToString(), SelectedFieldServiceMeeting.Date))
                    {
                        CustomWarningInformationView view = new CustomWarningInformationView(JWSchedulerDataObject.ProgramUI.WarningPersonHasPartsWhileAway)
                        {
                            Owner = Application.Current.MainWindow,
                            DataContext = this
                        };

                        view.ShowDialog();
                    }
                }
            }
        }

        public Person SelectedFieldServiceMeetingCustomAssignment
        {
            // Resolved against PersonsListHere, a different person list from the one conductors
            // come from.
            get => SelectedFieldServiceMeeting == null ? null : this.JWSchedulerDataObject.PersonsListHere.FirstOrDefault(x => x.PersonID == SelectedFieldServiceMeeting.CustomAssignmentPersonID);
            set
            {
                if (SelectedFieldServiceMeeting != null && SelectedFieldServiceMeeting.CustomAssignmentPersonID != value.PersonID)
                {
                    SelectedFieldServiceMeeting.CustomAssignmentPersonID = value.PersonID;
                    RaisePropertyChanged(nameof(SelectedFieldServiceMeetingCustomAssignment));
                    UpdateWeekDisplay();

                    // Same after-the-fact away warning as for the conductor, with the same key
                    // format.
                    if (JWSchedulerDataObject.IsAway(JWSchedulerDataObject.Congregation.ID + "-" + value.PersonID.ToString(), SelectedFieldServiceMeeting.Date))
                    {
                        CustomWarningInformationView view = new CustomWarningInformationView(JWSchedulerDataObject.ProgramUI.WarningPersonHasPartsWhileAway)
                        {
                            Owner = Application.Current.MainWindow,
                            DataContext = this
                        };

                        view.ShowDialog();
                    }
                }
            }
        }

        public Territory SelectedFieldServiceMeetingTerritory
        {
            // Resolves TerritoryID against TerritoriesList; an unmatched ID reads as null.
            get => SelectedFieldServiceMeeting == null ? null : this.JWSchedulerDataObject.TerritoriesList.FirstOrDefault(x => x.ID == SelectedFieldServiceMeeting.TerritoryID);
            set
            {
                if (SelectedFieldServiceMeeting != null && SelectedFieldServiceMeeting.TerritoryID != value.ID)
                {
                    SelectedFieldServiceMeeting.TerritoryID = value.ID;
                    RaisePropertyChanged(nameof(SelectedFieldServiceMeetingTerritory));
                    UpdateWeekDisplay();
                }
            }
        }

        public string SelectedFieldServiceMeetingOther
        {
            // Reads the meeting's Notes, giving an empty string when no meeting is selected.
            get => SelectedFieldServiceMeeting == null ? "" : SelectedFieldServiceMeeting.Notes;
            set
            {
                if (SelectedFieldServiceMeeting != null && SelectedFieldServiceMeeting.Notes != value)
                {
                    SelectedFieldServiceMeeting.Notes = value;
                    RaisePropertyChanged(nameof(SelectedFieldServiceMeetingOther));
                    UpdateWeekDisplay();
                }
            }
        }


        /// <summary>
        /// DateTimeFormat.DayNames starts with Sunday at index 0, so Monday is index 1 and Sunday
        /// is taken from index 0; these headers use the congregation culture, while
        /// DisplaySelectedDate uses the program culture.
        /// </summary>
        public string Monday => JWSchedulerDataObject.CongregationLanguageCultureInfo.DateTimeFormat.DayNames.ElementAtOrDefault(1);
        public string Tuesday => JWSchedulerDataObject.CongregationLanguageCultureInfo.DateTimeFormat.DayNames.ElementAtOrDefault(2);
        public string Wednesday => JWSchedulerDataObject.CongregationLanguageCultureInfo.DateTimeFormat.DayNames.ElementAtOrDefault(3);
        public string Thursday => JWSchedulerDataObject.CongregationLanguageCultureInfo.DateTimeFormat.DayNames.ElementAtOrDefault(4);
        public string Friday => JWSchedulerDataObject.CongregationLanguageCultureInfo.DateTimeFormat.DayNames.ElementAtOrDefault(5);
        public string Saturday => JWSchedulerDataObject.CongregationLanguageCultureInfo.DateTimeFormat.DayNames.ElementAtOrDefault(6);
        public string Sunday => JWSchedulerDataObject.CongregationLanguageCultureInfo.DateTimeFormat.DayNames.ElementAtOrDefault(0);


        /// <summary>
        /// Each slot adds its day offset to the Monday in SelectedWeek (Monday +0 through Sunday
        /// +6) and returns an empty string while no week is selected.
        /// </summary>
        public string MondayAM => this.SelectedWeek != DateTime.MinValue ? GetFieldServiceMeetingDisplay(this.SelectedWeek.Date, TimeCategories.AM) : "";
        public string MondayPM => this.SelectedWeek != DateTime.MinValue ? GetFieldServiceMeetingDisplay(this.SelectedWeek.Date, TimeCategories.PM) : "";
        public string TuesdayAM => this.SelectedWeek != DateTime.MinValue ? GetFieldServiceMeetingDisplay(this.SelectedWeek.Date.AddDays(1), TimeCategories.AM) : "";
        public string TuesdayPM => this.SelectedWeek != DateTime.MinValue ? GetFieldServiceMeetingDisplay(this.SelectedWeek.Date.AddDays(1), TimeCategories.PM) : "";
        public string WednesdayAM => this.SelectedWeek != DateTime.MinValue ? GetFieldServiceMeetingDisplay(this.SelectedWeek.Date.AddDays(2), TimeCategories.AM) : "";
        public string WednesdayPM => this.SelectedWeek != DateTime.MinValue ? GetFieldServiceMeetingDisplay(this.SelectedWeek.Date.AddDays(2), TimeCategories.PM) : "";
        public string ThursdayAM => this.SelectedWeek != DateTime.MinValue ? GetFieldServiceMeetingDisplay(this.SelectedWeek.Date.AddDays(3), TimeCategories.AM) : "";
        public string ThursdayPM => this.SelectedWeek != DateTime.MinValue ? GetFieldServiceMeetingDisplay(this.SelectedWeek.Date.AddDays(3), TimeCategories.PM) : "";
        public string FridayAM => this.SelectedWeek != DateTime.MinValue ? GetFieldServiceMeetingDisplay(this.SelectedWeek.Date.AddDays(4), TimeCategories.AM) : "";
        public string FridayPM => this.SelectedWeek != DateTime.MinValue ? GetFieldServiceMeetingDisplay(this.SelectedWeek.Date.AddDays(4), TimeCategories.PM) : "";
        public string SaturdayAM => this.SelectedWeek != DateTime.MinValue ? GetFieldServiceMeetingDisplay(this.SelectedWeek.Date.AddDays(5), TimeCategories.AM) : "";
        public string SaturdayPM => this.SelectedWeek != DateTime.MinValue ? GetFieldServiceMeetingDisplay(this.SelectedWeek.Date.AddDays(5), TimeCategories.PM) : "";
        public string SundayAM => this.SelectedWeek != DateTime.MinValue ? GetFieldServiceMeetingDisplay(this.SelectedWeek.Date.AddDays(6), TimeCategories.AM) : "";
        public string SundayPM => this.SelectedWeek != DateTime.MinValue ? GetFieldServiceMeetingDisplay(this.SelectedWeek.Date.AddDays(6), TimeCategories.PM) : "";
        #endregion

        #region Commands IMPLEMENTS MicroMVVM
        // NAVIGATION CONTROLS
        public ICommand PreviousWeek => new RelayCommand(PreviousWeekExecute, CanPreviousWeekExecute);
        /// <summary>
        /// Disabled once the selected week is the first entry of WeeksList, so navigation cannot
        /// leave the list.
        /// </summary>
        private bool CanPreviousWeekExecute()
        {
            return this.SelectedWeek != WeeksList.First();
        }

        private void PreviousWeekExecute()
        {
            // The week moves first so the grid refreshes, then SelectedDate moves by the same
            // seven days so the same weekday and half-day stay selected in the new week.
            this.SelectedWeek = this.SelectedWeek.AddDays(-7);

            if (this.SelectedDate != DateTime.MinValue)
            {
                this.SelectedDate = this.SelectedDate.AddDays(-7);
            }

            // Cleared last, overriding the first-meeting selection that the SelectedDate setter
            // just made, so navigating never leaves a meeting open for editing.
            SelectedFieldServiceMeeting = null;
        }


        public ICommand NextWeek => new RelayCommand(NextWeekExecute, CanNextWeekExecute);
        /// <summary>
        /// Disabled on the last entry of WeeksList, mirroring the previous-week bound.
        /// </summary>
        private bool CanNextWeekExecute()
        {
            return this.SelectedWeek != WeeksList.Last();
        }

        private void NextWeekExecute()
        {
            // Same order as the previous-week command: week, then the selected day, then the
            // editor is emptied.
            this.SelectedWeek = this.SelectedWeek.AddDays(7);

            if (this.SelectedDate != DateTime.MinValue)
            {
                this.SelectedDate = this.SelectedDate.AddDays(7);
            }

            SelectedFieldServiceMeeting = null;
        }


        // TEMPLATE CONTROLS
        public ICommand LoadTemplate => new RelayCommand(LoadTemplateExecute, CanLoadTemplateExecute);
        /// <summary>
        /// Requires a template to be chosen; the DateTime comparison on its own never blocks the
        /// command.
        /// </summary>
        private bool CanLoadTemplateExecute()
        {
            return this.SelectedWeek != null && this.SelectedTemplate != null;
        }

        /// <summary>
        /// After confirmation, first deletes every meeting in the target weeks, then writes the
        /// template's meetings into each of those weeks.
        /// </summary>
        private void LoadTemplateExecute()
        {
            CustomAreYouSure view = new CustomAreYouSure()
            {
                Owner = Application.Current.MainWindow,
                DataContext = this
            };

            bool? result = view.ShowDialog();
            if (result == true)
            {
                // Removal covers the half-open range SelectedWeek to SelectedWeek + 7 ×
                // LoadTemplateWeeks days; with 3 weeks from Monday W, meetings dated W through
                // W+20 are removed. ToList takes a snapshot so the store can be changed while
                // iterating.
                foreach (FieldServiceMeeting toRemove in JWSchedulerDataObject.FieldServiceMeetings.Where(x => x.Date.Date >= this.SelectedWeek.Date && x.Date.Date < this.SelectedWeek.Date.AddDays(7 * this.LoadTemplateWeeks)).ToList())
                {
                    JWSchedulerDataObject.RemoveFieldServiceMeeting(toRemove.ID);
                }

                DateTime weekCheck = this.SelectedWeek.Date;
                // Filling also stops after the last week in WeeksList, so near the end of the list
                // fewer weeks are filled than were cleared.
                while (weekCheck <= this.WeeksList.Last())
                {
                    foreach (FieldServiceMeeting fieldServiceMeeting in this.SelectedTemplate.FieldServiceMeetings)
                    {
                        int daysToAdd = 0;
                        // Converts the template meeting's weekday into an offset from Monday:
                        // Sunday gives 6, and any other day gives its DayOfWeek value minus 1, so
                        // Thursday (4) lands on Monday + 3.
                        if (fieldServiceMeeting.Date.DayOfWeek == DayOfWeek.Sunday)
                        {
                            daysToAdd = 6; // All fs days are treated to start the week on monday
                        }
                        else
                        {
                            daysToAdd = (int)fieldServiceMeeting.Date.DayOfWeek - 1;
                        }

                        // The template's own meeting object receives the new ID and date before a
                        // copy is stored, so after the load it holds the values of the last week
                        // filled; because the new date keeps the same weekday, the offset for the
                        // next week comes out the same.
                        fieldServiceMeeting.ID = this.JWSchedulerDataObject.FieldServiceMeetingsNextID();
                        fieldServiceMeeting.Date = weekCheck.AddDays(daysToAdd);
                        // A new FieldServiceMeeting is built from the template entry for each
                        // week, so every week gets its own stored meeting under the ID just
                        // assigned.
                        this.JWSchedulerDataObject.AddUpdateFieldServiceMeeting(new FieldServiceMeeting(fieldServiceMeeting));
                    }

                    weekCheck = weekCheck.AddDays(7);

                    // With 3 weeks from W, weeks W, W+7 and W+14 are filled; after W+14 the next
                    // value W+21 reaches the limit and the loop ends.
                    if (weekCheck >= this.SelectedWeek.Date.AddDays(7 * this.LoadTemplateWeeks))
                    {
                        break;
                    }
                }

                // Rebuilds the editor list for the current slot, selects its first meeting and
                // refreshes all fourteen slots so the loaded weeks show at once.
                UpdateFieldServiceMeetings();
                SelectedFieldServiceMeeting = FieldServiceMeetings.FirstOrDefault();
                UpdateWeekDisplay();
            }
        }


        public ICommand SaveAsTemplate => new RelayCommand(SaveAsTemplateExecute, CanSaveAsTemplateExecute);
        private bool CanSaveAsTemplateExecute()
        {
            // Enabled only when the selected week has at least one meeting with a time and a
            // template name has been typed; untimed meetings are never saved into templates.
            return this.JWSchedulerDataObject.FieldServiceMeetings.Any(x => x.Date.Date >= this.SelectedWeek.Date && x.Date.Date < this.SelectedWeek.Date.AddDays(7) && x.Time != null) && this.NewTemplateName != "";
        }

        private void SaveAsTemplateExecute()
        {
            // Saving under an existing name replaces that template: the old one is removed before
            // the new one is built.
            FieldServiceTemplate existingTemplate = JWSchedulerDataObject.FieldServiceTemplates.FirstOrDefault(x => x.Name == this.NewTemplateName);
            if (existingTemplate != null)
            {
                this.JWSchedulerDataObject.RemoveFieldServiceTemplate(existingTemplate.ID);
            }

            // The ID is requested after any removal, so it reflects the store's state once the old
            // template is gone.
            FieldServiceTemplate newTemplate = new FieldServiceTemplate()
            {
                ID = this.JWSchedulerDataObject.FieldServiceTemplatesNextID(),
                Name = this.NewTemplateName
            };

            // Copies each timed meeting of the selected week; dates are kept as they are and only
            // their weekday is used when the template is loaded later.
            foreach (FieldServiceMeeting fieldServiceMeeting in this.JWSchedulerDataObject.FieldServiceMeetings.Where(x => x.Date.Date >= this.SelectedWeek.Date && x.Date.Date < this.SelectedWeek.Date.AddDays(7) && x.Time != null))
            {
                newTemplate.FieldServiceMeetings.Add(new FieldServiceMeeting(fieldServiceMeeting));
            }

            //Add
            this.JWSchedulerDataObject.AddUpdateFieldServiceTemplate(newTemplate);

            //INFORM USER OF SAVE
            CustomMessageInformationSmallView view = new CustomMessageInformationSmallView(NewTemplateName + JWSchedulerDataObject.ProgramUI.SPACECHAR + JWSchedulerDataObject.ProgramUI.Saved)
            {
                Owner = Application.Current.MainWindow,
                DataContext = this
            };

            // Modal confirmation that the template was saved, showing its name followed by the
            // localized saved text.
            view.ShowDialog();

            // The new template becomes the selection, and clearing the name disables this command
            // until a new name is typed.
            this.SelectedTemplate = newTemplate;
            this.NewTemplateName = "";
        }


        public ICommand DeleteTemplate => new RelayCommand(DeleteTemplateExecute, CanDeleteTemplateExecute);
        private bool CanDeleteTemplateExecute()
        {
            return this.SelectedTemplate != null;
        }

        private void DeleteTemplateExecute()
        {
            CustomWarningView view = new CustomWarningView(JWSchedulerDataObject.ProgramUI.WarningPermanentlyDeleteData, JWSchedulerDataObject.ProgramUI.AreYouAbsolutelySure)
            {
                Owner = Application.Current.MainWindow,
                DataContext = this
            };

            bool? result = view.ShowDialog();
            if (result == true)
            {
                // Only the store is changed; SelectedTemplate still refers to the removed template
                // object until another one is chosen.
                this.JWSchedulerDataObject.RemoveFieldServiceTemplate(this.SelectedTemplate.ID);
            }
        }


        // FIELD SERVICE MEETING CONTROLS
        public ICommand AddFieldServiceMeeting => new RelayCommand(AddFieldServiceMeetingExecute, CanAddFieldServiceMeetingExecute);
        private bool CanAddFieldServiceMeetingExecute()
        {
            // A slot must have been chosen, since DateTime's default is MinValue, the value
            // meaning no slot.
            return this.SelectedDate != default;
        }

        private void AddFieldServiceMeetingExecute()
        {
            // Only the hour and time of day of this value are read by the filters: 9:30 has hour
            // 9, below 12, so it is listed under AM, while the PM default of 13:30 has hour 13 and
            // is listed under PM, matching the slot the user chose.
            DateTime defaultTime = new DateTime(2000, 1, 1, 9, 30, 0);
            if (this.SelectedTimeCategory == TimeCategories.PM)
            {
                defaultTime = new DateTime(2000, 1, 1, 13, 30, 0);
            }

            // Selecting the new meeting first refreshes the detail properties and group selection,
            // so the editor shows it as soon as it is stored.
            this.SelectedFieldServiceMeeting = new FieldServiceMeeting()
            {
                ID = this.JWSchedulerDataObject.FieldServiceMeetingsNextID(),
                Date = this.SelectedDate,
                Time = defaultTime,
            };

            this.JWSchedulerDataObject.AddUpdateFieldServiceMeeting(this.SelectedFieldServiceMeeting);

            // The list and grid are rebuilt after storing so the new meeting appears in both.
            UpdateFieldServiceMeetings();
            UpdateWeekDisplay();
        }


        public ICommand RemoveFieldServiceMeeting => new RelayCommand(RemoveFieldServiceMeetingExecute, CanRemoveFieldServiceMeetingExecute);
        private bool CanRemoveFieldServiceMeetingExecute()
        {
            return this.SelectedFieldServiceMeeting != null;
        }

        private void RemoveFieldServiceMeetingExecute()
        {
            CustomWarningView view = new CustomWarningView(JWSchedulerDataObject.ProgramUI.WarningPermanentlyDeleteData, JWSchedulerDataObject.ProgramUI.AreYouAbsolutelySure)
            {
                Owner = Application.Current.MainWindow,
                DataContext = this
            };

            bool? result = view.ShowDialog();
            if (result == true)
            {
                // After confirmation the meeting is removed by ID, the list rebuilt, and the first
                // remaining meeting selected, or null if the slot is now empty.
                this.JWSchedulerDataObject.RemoveFieldServiceMeeting(this.SelectedFieldServiceMeeting.ID);

                UpdateFieldServiceMeetings();
                SelectedFieldServiceMeeting = FieldServiceMeetings.FirstOrDefault();
                UpdateWeekDisplay();
            }
        }


        public ICommand ClearLocation => new RelayCommand(ClearLocationExecute, CanClearLocationExecute);
        private bool CanClearLocationExecute()
        {
            return this.SelectedFieldServiceMeeting != null;
        }

        private void ClearLocationExecute()
        {
            CustomAreYouSure view = new CustomAreYouSure()
            {
                Owner = Application.Current.MainWindow,
                DataContext = this
            };

            bool? result = view.ShowDialog();
            if (result == true)
            {
                // ID 0 is used as no location; the getter then finds nothing unless a location has
                // ID 0.
                this.SelectedFieldServiceMeeting.LocationID = 0;

                // The detail refresh raises the location property so the view shows it as cleared;
                // it also rebuilds the group selection from the meeting.
                UpdateSelectedFieldServiceMeetingData();
                UpdateWeekDisplay();
            }
        }


        public ICommand ClearConductor => new RelayCommand(ClearConductorExecute, CanClearConductorExecute);
        private bool CanClearConductorExecute()
        {
            return this.SelectedFieldServiceMeeting != null;
        }

        private void ClearConductorExecute()
        {
            CustomAreYouSure view = new CustomAreYouSure()
            {
                Owner = Application.Current.MainWindow,
                DataContext = this
            };

            bool? result = view.ShowDialog();
            if (result == true)
            {
                // Same clearing pattern: 0 stands for no conductor, then details and grid are
                // refreshed.
                this.SelectedFieldServiceMeeting.ConductorID = 0;

                UpdateSelectedFieldServiceMeetingData();
                UpdateWeekDisplay();
            }
        }


        public ICommand ClearCustomFieldServiceAssignment => new RelayCommand(ClearCustomFieldServiceAssignmentExecute, CanClearCustomFieldServiceAssignmentExecute);
        private bool CanClearCustomFieldServiceAssignmentExecute()
        {
            return this.SelectedFieldServiceMeeting != null;
        }

        private void ClearCustomFieldServiceAssignmentExecute()
        {
            CustomAreYouSure view = new CustomAreYouSure()
            {
                Owner = Application.Current.MainWindow,
                DataContext = this
            };

            bool? result = view.ShowDialog();
            if (result == true)
            {
                // Same clearing pattern for the custom assignment person.
                this.SelectedFieldServiceMeeting.CustomAssignmentPersonID = 0;

                UpdateSelectedFieldServiceMeetingData();
                UpdateWeekDisplay();
            }
        }


        public ICommand ClearTerritory => new RelayCommand(ClearTerritoryExecute, CanClearTerritoryExecute);
        private bool CanClearTerritoryExecute()
        {
            return this.SelectedFieldServiceMeeting != null;
        }

        private void ClearTerritoryExecute()
        {
            CustomAreYouSure view = new CustomAreYouSure()
            {
                Owner = Application.Current.MainWindow,
                DataContext = this
            };

            bool? result = view.ShowDialog();
            if (result == true)
            {
                // Same clearing pattern for the territory.
                this.SelectedFieldServiceMeeting.TerritoryID = 0;

                UpdateSelectedFieldServiceMeetingData();
                UpdateWeekDisplay();
            }
        }

        public ICommand SelectMondayAM => new RelayCommand(SelectMondayAMExecute);
        private void SelectMondayAMExecute()
        {
            // Date is set before category: if the date changes, its setter rebuilds the list with
            // the old category, and the category setter then rebuilds it again if the category
            // differs. Choosing the already-selected slot changes nothing.
            this.SelectedDate = this.SelectedWeek;
            this.SelectedTimeCategory = TimeCategories.AM;
        }
        public ICommand SelectMondayPM => new RelayCommand(SelectMondayPMExecute);
        private void SelectMondayPMExecute()
        {
            this.SelectedDate = this.SelectedWeek;
            this.SelectedTimeCategory = TimeCategories.PM;
        }

        public ICommand SelectTuesdayAM => new RelayCommand(SelectTuesdayAMExecute);
        private void SelectTuesdayAMExecute()
        {
            this.SelectedDate = this.SelectedWeek.AddDays(1);
            this.SelectedTimeCategory = TimeCategories.AM;
        }
        public ICommand SelectTuesdayPM => new RelayCommand(SelectTuesdayPMExecute);
        private void SelectTuesdayPMExecute()
        {
            this.SelectedDate = this.SelectedWeek.AddDays(1);
            this.SelectedTimeCategory = TimeCategories.PM;
        }

        public ICommand SelectWednesdayAM => new RelayCommand(SelectWednesdayAMExecute);
        private void SelectWednesdayAMExecute()
        {
            this.SelectedDate = this.SelectedWeek.AddDays(2);
            this.SelectedTimeCategory = TimeCategories.AM;
        }
        public ICommand SelectWednesdayPM => new RelayCommand(SelectWednesdayPMExecute);
        private void SelectWednesdayPMExecute()
        {
            this.SelectedDate = this.SelectedWeek.AddDays(2);
            this.SelectedTimeCategory = TimeCategories.PM;
        }

        public ICommand SelectThursdayAM => new RelayCommand(SelectThursdayAMExecute);
        private void SelectThursdayAMExecute()
        {
            this.SelectedDate = this.SelectedWeek.AddDays(3);
            this.SelectedTimeCategory = TimeCategories.AM;
        }
        public ICommand SelectThursdayPM => new RelayCommand(SelectThursdayPMExecute);
        private void SelectThursdayPMExecute()
        {
            this.SelectedDate = this.SelectedWeek.AddDays(3);
            this.SelectedTimeCategory = TimeCategories.PM;
        }

        public ICommand SelectFridayAM => new RelayCommand(SelectFridayAMExecute);
        private void SelectFridayAMExecute()
        {
            this.SelectedDate = this.SelectedWeek.AddDays(4);
            this.SelectedTimeCategory = TimeCategories.AM;
        }
        public ICommand SelectFridayPM => new RelayCommand(SelectFridayPMExecute);
        private void SelectFridayPMExecute()
        {
            this.SelectedDate = this.SelectedWeek.AddDays(4);
            this.SelectedTimeCategory = TimeCategories.PM;
        }

        public ICommand SelectSaturdayAM => new RelayCommand(SelectSaturdayAMExecute);
        private void SelectSaturdayAMExecute()
        {
            this.SelectedDate = this.SelectedWeek.AddDays(5);
            this.SelectedTimeCategory = TimeCategories.AM;
        }
        public ICommand SelectSaturdayPM => new RelayCommand(SelectSaturdayPMExecute);
        private void SelectSaturdayPMExecute()
        {
            this.SelectedDate = this.SelectedWeek.AddDays(5);
            this.SelectedTimeCategory = TimeCategories.PM;
        }

        public ICommand SelectSundayAM => new RelayCommand(SelectSundayAMExecute);
        private void SelectSundayAMExecute()
        {
            this.SelectedDate = this.SelectedWeek.AddDays(6);
            this.SelectedTimeCategory = TimeCategories.AM;
        }
        public ICommand SelectSundayPM => new RelayCommand(SelectSundayPMExecute);
        private void SelectSundayPMExecute()
        {
            this.SelectedDate = this.SelectedWeek.AddDays(6);
            this.SelectedTimeCategory = TimeCategories.PM;
        }
        #endregion
        #endregion

        #region Private Methods
        /// <summary>
        /// Rebuilds the editor list for SelectedDate: untimed meetings are left out, hours 0–11
        /// count as AM and 12–23 as PM, so 11:59 is AM and 12:00 is PM; results are sorted by time
        /// of day.
        /// </summary>
        private void UpdateFieldServiceMeetings()
        {
            if (this.SelectedTimeCategory == TimeCategories.AM)
            {
                this.FieldServiceMeetings = this.JWSchedulerDataObject.FieldServiceMeetings.Where(x => x.Date.Date == this.SelectedDate.Date && x.Time != null && x.Time.Value.Hour < 12).OrderBy(x => x.Time.Value.TimeOfDay).ToObservableCollection();
            }
            else
            {
                this.FieldServiceMeetings = this.JWSchedulerDataObject.FieldServiceMeetings.Where(x => x.Date.Date == this.SelectedDate.Date && x.Time != null && x.Time.Value.Hour >= 12).OrderBy(x => x.Time.Value.TimeOfDay).ToObservableCollection();
            }
        }

        /// <summary>
        /// Builds the text for one grid cell with the same AM/PM split as the editor list, one
        /// block per meeting in time order.
        /// </summary>
        private string GetFieldServiceMeetingDisplay(DateTime date, TimeCategories timeCategory)
        {
            string displayContent = "";

            List<FieldServiceMeeting> fieldServiceMeetings = new List<FieldServiceMeeting>();

            if(timeCategory == TimeCategories.AM)
            {
                fieldServiceMeetings = this.JWSchedulerDataObject.FieldServiceMeetings.Where(x => x.Date.Date == date.Date && x.Time != null && x.Time.Value.Hour < 12).OrderBy(x => x.Time.Value.TimeOfDay).ToList();
            }
            else
            {
                fieldServiceMeetings = this.JWSchedulerDataObject.FieldServiceMeetings.Where(x => x.Date.Date == date.Date && x.Time != null && x.Time.Value.Hour >= 12).OrderBy(x => x.Time.Value.TimeOfDay).ToList();
            }

            foreach(FieldServiceMeeting fieldServiceMeeting in fieldServiceMeetings)
            {
                // Each meeting after the first is separated from the previous one by a blank line.
                if(fieldServiceMeeting != fieldServiceMeetings.FirstOrDefault())
                {
                    displayContent = displayContent + System.Environment.NewLine + System.Environment.NewLine;
                }

                // Every listed meeting has a time, because untimed meetings were filtered out
                // above.
                displayContent = displayContent + fieldServiceMeeting.Time.Value.ToString(this.JWSchedulerDataObject.Settings.TimeFormat);

                string appointments = "";
                string conductorName = "";
                foreach(FieldServiceGroup fieldServiceGroup in fieldServiceMeeting.FieldServiceGroups)
                {
                    // Group names are joined with a trailing ", ": groups North and East give
                    // "North, East, ", which the two TrimEnd calls reduce to "North, East".
                    appointments = appointments + fieldServiceGroup.Name + ", "; 
                }

                if(!string.IsNullOrWhiteSpace(appointments))
                {
                    // Whenever the meeting has at least one group the text ends in ", ", so this
                    // branch is taken and the groups go in parentheses after the time.
                    displayContent = displayContent + " (" + appointments.TrimEnd(' ').TrimEnd(',') + ")";
                }
                else
                {
                    // The conductor's name is looked up only for meetings without groups, so a
                    // cell shows either the groups or the conductor, never both.
                    Person conductor = this.JWSchedulerDataObject.PersonListFieldServiceConductors.FirstOrDefault(x => x.PersonID == fieldServiceMeeting.ConductorID);
                    if(conductor != null)
                    {
                        conductorName = conductor.DisplayName;
                    }
                }

                // The location name goes on its own line after the time, and the conductor name,
                // when there is one, on the line after that.
                FieldServiceLocation fieldServiceLocation = this.JWSchedulerDataObject.FieldServiceLocations.FirstOrDefault(x => x.ID == fieldServiceMeeting.LocationID);
                if(fieldServiceLocation != null)
                {
                    displayContent = displayContent + System.Environment.NewLine + fieldServiceLocation.Name;
                }

                if (!string.IsNullOrWhiteSpace(conductorName))
                {
                    displayContent = displayContent + System.Environment.NewLine + conductorName;
                }
            }

            return displayContent;
        }

        /// <summary>
        /// Syncs the group selection to the selected meeting and raises every detail property; with
        /// no meeting, the previous group selection is left as it is and only the notifications are
        /// raised.
        /// </summary>
        private void UpdateSelectedFieldServiceMeetingData()
        {
            if (this.SelectedFieldServiceMeeting != null)
            {
                // The selection is built from the master group list, keeping its instances whose
                // IDs appear in the meeting, so the chosen items are the same objects the view
                // lists.
                this.SelectedFieldServiceGroups = this.JWSchedulerDataObject.FieldServiceGroupsList.Where(x => this.SelectedFieldServiceMeeting.FieldServiceGroups.Any(y => y.ID == x.ID)).ToObservableCollection();

                // The handler is attached only after the collection is built and assigned, so
                // filling it does not write back to the meeting; later user changes copy the
                // selection onto the meeting.
                this.SelectedFieldServiceGroups.CollectionChanged += OnCollectionChanged;
            }

            // Each detail getter reads through SelectedFieldServiceMeeting, so all of them must be
            // raised whenever the meeting or one of its IDs changes.
            RaisePropertyChanged(nameof(SelectedFieldServiceMeetingTime));
            RaisePropertyChanged(nameof(SelectedFieldServiceMeetingLocation));
            RaisePropertyChanged(nameof(SelectedFieldServiceMeetingConductor));
            RaisePropertyChanged(nameof(SelectedFieldServiceMeetingTerritory));
            RaisePropertyChanged(nameof(SelectedFieldServiceMeetingCustomAssignment));
            RaisePropertyChanged(nameof(SelectedFieldServiceMeetingOther));
        }

        /// <summary>
        /// The slot strings are recalculated on read, so raising all fourteen makes the view fetch
        /// fresh text for the whole week.
        /// </summary>
        private void UpdateWeekDisplay()
        {
            RaisePropertyChanged(nameof(MondayAM));
            RaisePropertyChanged(nameof(MondayPM));
            RaisePropertyChanged(nameof(TuesdayAM));
            RaisePropertyChanged(nameof(TuesdayPM));
            RaisePropertyChanged(nameof(WednesdayAM));
            RaisePropertyChanged(nameof(WednesdayPM));
            RaisePropertyChanged(nameof(ThursdayAM));
            RaisePropertyChanged(nameof(ThursdayPM));
            RaisePropertyChanged(nameof(FridayAM));
            RaisePropertyChanged(nameof(FridayPM));
            RaisePropertyChanged(nameof(SaturdayAM));
            RaisePropertyChanged(nameof(SaturdayPM));
            RaisePropertyChanged(nameof(SundayAM));
            RaisePropertyChanged(nameof(SundayPM));
        }
        #endregion
    }
}
