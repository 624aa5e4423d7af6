/*
 * Drives a weekly public-witnessing schedule and an editor for witnessing locations and their
 * shifts. In the schedule, choosing a week fills fourteen half-day summary texts. Choosing a day
 * and an AM or PM half lists the locations that have shifts in that half, then that location's
 * shifts, then the people booked on the chosen shift, each step picking the first entry of the
 * next. The editor filters locations by cart or place and edits one shift's day, capacity and
 * times. Commands check program status and edit access; when app sync is on, hasSyncedData must be
 * set by a sync before reservations or disabled dates can change.
 */
using JW_Scheduler.Helpers;
using JW_Scheduler.Models;
using static JW_Scheduler.UI_Objects.Enums;
using JW_Scheduler.Views.OtherViews;
using MicroMvvm;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace JW_Scheduler.ViewModels.ScheduleViewModels
{
    /// <summary>
    /// Derived properties are refreshed by raising their names as strings, so renaming a property
    /// means updating each matching RaisePropertyChanged call as well.
    /// </summary>
    public class PublicWitnessingViewModel : ObservableObject
    {
        /// <summary>
        /// Set to true once SyncAppReservationsExecute attempts a sync. While the congregation has
        /// the app and public witnessing enabled, the three reservation-changing commands refuse to
        /// run until it is true.
        /// </summary>
        private bool hasSyncedData = false;

        // Shift to select again after the shift list is refreshed
        private int existingSelectedShiftID;

        // CONSTRUCTOR
        public PublicWitnessingViewModel(JWSchedulerDataObject jwSchedulerDataObject)
        {
            // Assigned before anything else because setting SelectedWeek further down calls
            // SetDisplayDate and UpdateScheduleDisplay, and both read settings and data from this
            // object.
            JWSchedulerDataObject = jwSchedulerDataObject;

            // Calculate the number of weeks
            DateTime startDate = DateTime.UtcNow.Date.AddMonths(-1);
            // The range runs from one month back to three months ahead. If today falls in month M,
            // weeks are generated from the first of M−1 up to, but not including, the first of
            // M+3, which gives roughly four months of weeks.
            DateTime endDate = DateTime.UtcNow.Date.AddMonths(3);

            // The first week starts at the date that HelperMethods.GetNextWeekday returns for the
            // first of the start month and Monday. Each later week is exactly seven days after the
            // one before it.
            DateTime currentDate = HelperMethods.GetNextWeekday(new DateTime(startDate.Year, startDate.Month, 1), DayOfWeek.Monday);

            // Go through all weeks in the date range
            while (currentDate < new DateTime(endDate.Year, endDate.Month, 1))
            {
                // Filled before SelectedWeek is assigned, because the week lookup below and both
                // navigation commands read this list.
                WeeksList.Add(currentDate);

                // A fixed step of seven days keeps every entry on the same weekday as the first
                // one, so the day offsets 0 to 6 used elsewhere line up with the Monday-to-Sunday
                // labels.
                currentDate = currentDate.AddDays(7);
            }

            // Display the first week closest to today
            SelectedWeek = WeeksList.FirstOrDefault(x => DateTime.Now.Date >= x.Date && DateTime.Now.Date < x.Date.AddDays(7));
        }


        /// <summary>
        /// Shared data and settings for the whole program. It is read or changed by every display
        /// property and every command here.
        /// </summary>
        public JWSchedulerDataObject JWSchedulerDataObject { get; }


        /// <summary>
        /// Holds the week start dates built in the constructor, in ascending order. PreviousWeek
        /// and NextWeek use its first and last entries as their limits.
        /// </summary>
        private List<DateTime> _weeksList = new List<DateTime>();
        public List<DateTime> WeeksList
        {
            get { return _weeksList; }
            set
            {
                if (_weeksList != value)
                {
                    _weeksList = value;
                    RaisePropertyChanged("WeeksList");
                }
            }
        }
        private DateTime _selectedWeek;
        /// <summary>
        /// The setter recomputes the header date range and raises all fourteen half-day texts. If
        /// no week contains today, the constructor leaves this at DateTime.MinValue, so the setter
        /// never fires and the half-day getters return empty text.
        /// </summary>
        public DateTime SelectedWeek
        {
            get { return _selectedWeek; }
            set
            {
                if (_selectedWeek != value)
                {
                    _selectedWeek = value;
                    RaisePropertyChanged("SelectedWeek");

                    // Runs after the change notification. The order does not matter here, because
                    // SetDisplayDate reads only the new field value.
                    SetDisplayDate();

                    UpdateScheduleDisplay();
                }
            }
        }
        private string _displayDate;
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

        private DateTime _selectedDate;
        /// <summary>
        /// The day chosen within the week. It stays default until one of the day buttons is used,
        /// and the navigation commands set it back to default.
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
                    // DisplaySelectedDate is computed from this value, so it is raised together
                    // with it.
                    RaisePropertyChanged("DisplaySelectedDate");

                    // The disabled state depends on both the date and the selected location, so it
                    // is raised from both setters.
                    RaisePropertyChanged("SelectedSchedulePublicWitnessingLocationIsDisabled");
                    RaisePropertyChanged("SelectedSchedulePublicWitnessingLocationIsDisabledText");

                    // A new date changes which locations have shifts in the chosen half-day, so
                    // the list is rebuilt from the start.
                    UpdatePeriodPublicWitnessingLocations();
                }
            }
        }
        private TimeCategories _selectedTimeCategory;
        /// <summary>
        /// Chooses between the morning and afternoon halves. A shift counts as AM when its start
        /// hour is below 12 and as PM otherwise.
        /// </summary>
        public TimeCategories SelectedTimeCategory
        {
            get { return _selectedTimeCategory; }
            set
            {
                if (_selectedTimeCategory != value)
                {
                    _selectedTimeCategory = value;
                    RaisePropertyChanged("SelectedTimeCategory");
                    RaisePropertyChanged("DisplaySelectedDate");

                    // Changing only the half-day rebuilds the lists once. The day buttons set the
                    // date first and then this value, so a new date with a new half-day rebuilds
                    // twice.
                    UpdatePeriodPublicWitnessingLocations();
                }
            }
        }
        /// <summary>
        /// Built as day name, time category label and formatted date, for example a weekday name,
        /// then the AM label, then the date in the DateRangeFormat setting. The label comes from
        /// indexing ProgramUI.TimeCategories by the enum's integer value. An out-of-range index
        /// gives null, which adds nothing to the text.
        /// </summary>
        public string DisplaySelectedDate
        {
            get
            {
                // A default date means no day button has been pressed in this week, so an empty
                // string is shown instead of a year-one date.
                if (SelectedDate != default)
                {
                    return JWSchedulerDataObject.ProgramLanguageCultureInfo.DateTimeFormat.GetDayName(SelectedDate.DayOfWeek)
                         + " " + JWSchedulerDataObject.ProgramUI.TimeCategories.ElementAtOrDefault((int)SelectedTimeCategory)
                         + ", " + SelectedDate.ToString(JWSchedulerDataObject.Settings.DateRangeFormat);
                }
                else
                {
                    return "";
                }
            }
        }

        /// <summary>
        /// Holds the locations with at least one shift on SelectedDate in SelectedTimeCategory,
        /// ordered by location name. UpdatePeriodPublicWitnessingLocations replaces it as a whole.
        /// </summary>
        private ObservableCollection<PublicWitnessingLocation> _schedulePublicWitnessingLocations = new ObservableCollection<PublicWitnessingLocation>();
        public ObservableCollection<PublicWitnessingLocation> SchedulePublicWitnessingLocations
        {
            get { return _schedulePublicWitnessingLocations; }
            set
            {
                if (_schedulePublicWitnessingLocations != value)
                {
                    _schedulePublicWitnessingLocations = value;
                    RaisePropertyChanged("SchedulePublicWitnessingLocations");
                }
            }
        }
        private PublicWitnessingLocation _selectedSchedulePublicWitnessingLocation;
        /// <summary>
        /// Changing the location rebuilds the shift list and reselects a shift. It also raises the
        /// disabled-state properties, which depend on this location's disabled dates.
        /// </summary>
        public PublicWitnessingLocation SelectedSchedulePublicWitnessingLocation
        {
            get { return _selectedSchedulePublicWitnessingLocation; }
            set
            {
                if (_selectedSchedulePublicWitnessingLocation != value)
                {
                    _selectedSchedulePublicWitnessingLocation = value;
                    RaisePropertyChanged("SelectedSchedulePublicWitnessingLocation");
                    RaisePropertyChanged("SelectedSchedulePublicWitnessingLocationIsDisabled");
                    RaisePropertyChanged("SelectedSchedulePublicWitnessingLocationIsDisabledText");

                    UpdateSchedulePublicWitnessingShifts();
                }
            }
        }
        /// <summary>
        /// This collection is replaced when a location is selected but cleared in place when none
        /// is. Bindings see both as changes.
        /// </summary>
        private ObservableCollection<PublicWitnessingShift> _schedulePublicWitnessingShifts = new ObservableCollection<PublicWitnessingShift>();
        public ObservableCollection<PublicWitnessingShift> SchedulePublicWitnessingShifts
        {
            get { return _schedulePublicWitnessingShifts; }
            set
            {
                if (_schedulePublicWitnessingShifts != value)
                {
                    _schedulePublicWitnessingShifts = value;
                    RaisePropertyChanged("SchedulePublicWitnessingShifts");
                }
            }
        }
        private PublicWitnessingShift _selectedSchedulePublicWitnessingShift;
        /// <summary>
        /// Selecting a shift reloads the people booked on it for SelectedDate. IsShiftFull is
        /// raised only after that reload, so it compares against the new count.
        /// </summary>
        public PublicWitnessingShift SelectedSchedulePublicWitnessingShift
        {
            get { return _selectedSchedulePublicWitnessingShift; }
            set
            {
                if (_selectedSchedulePublicWitnessingShift != value)
                {
                    _selectedSchedulePublicWitnessingShift = value;
                    RaisePropertyChanged("SelectedSchedulePublicWitnessingShift");
                    RaisePropertyChanged("IsSchedulePublicWitnessingShiftSelected");

                    UpdateScheduleShiftPersons();

                    RaisePropertyChanged("IsShiftFull");
                }
            }
        }
        public bool IsSchedulePublicWitnessingShiftSelected
        {
            get { return (SelectedSchedulePublicWitnessingShift != null); }
        }
        /// <summary>
        /// Full when the number of booked people reaches or passes MaxPersons. For example,
        /// MaxPersons 3 with 3 people booked is full, and 2 of 3 is not.
        /// </summary>
        public bool IsShiftFull
        {
            get { return SelectedSchedulePublicWitnessingShift != null && ScheduleShiftPersons != null && ScheduleShiftPersons.Count >= SelectedSchedulePublicWitnessingShift.MaxPersons; }
        }

        private ObservableCollection<Person> _scheduleShiftPersons = new ObservableCollection<Person>();
        public ObservableCollection<Person> ScheduleShiftPersons
        {
            get { return _scheduleShiftPersons; }
            set
            {
                if (_scheduleShiftPersons != value)
                {
                    _scheduleShiftPersons = value;
                    RaisePropertyChanged("ScheduleShiftPersons");
                }
            }
        }
        private Person _selectedScheduleShiftPerson;
        /// <summary>
        /// Choosing a booked person also makes them the current SelectedPerson. Clearing this
        /// selection leaves SelectedPerson unchanged.
        /// </summary>
        public Person SelectedScheduleShiftPerson
        {
            get { return _selectedScheduleShiftPerson; }
            set
            {
                if (_selectedScheduleShiftPerson != value)
                {
                    _selectedScheduleShiftPerson = value;
                    RaisePropertyChanged("SelectedScheduleShiftPerson");

                    if (SelectedScheduleShiftPerson != null)
                        SelectedPerson = SelectedScheduleShiftPerson;
                }
            }
        }

        private Person _selectedPerson;
        /// <summary>
        /// The person that AddPersonToShift books. It is set either from outside or by picking
        /// someone already on the shift.
        /// </summary>
        public Person SelectedPerson
        {
            get { return _selectedPerson; }
            set
            {
                if (_selectedPerson != value)
                {
                    _selectedPerson = value;
                    RaisePropertyChanged("SelectedPerson");
                }
            }
        }


        /// <summary>
        /// Each half-day text uses SelectedWeek plus a day offset: 0 for Monday up to 6 for Sunday.
        /// This relies on the week start being a Monday. The DateTime.MinValue guard covers the
        /// case where the constructor found no week containing today.
        /// </summary>
        public string MondayAM
        {
            get { return SelectedWeek != DateTime.MinValue ? GetPublicWitnessingDayDisplay(SelectedWeek.Date, TimeCategories.AM) : ""; }
        }
        public string MondayPM
        {
            get { return SelectedWeek != DateTime.MinValue ? GetPublicWitnessingDayDisplay(SelectedWeek.Date, TimeCategories.PM) : ""; }
        }
        public string TuesdayAM
        {
            get { return SelectedWeek != DateTime.MinValue ? GetPublicWitnessingDayDisplay(SelectedWeek.Date.AddDays(1), TimeCategories.AM) : ""; }
        }
        public string TuesdayPM
        {
            get { return SelectedWeek != DateTime.MinValue ? GetPublicWitnessingDayDisplay(SelectedWeek.Date.AddDays(1), TimeCategories.PM) : ""; }
        }
        public string WednesdayAM
        {
            get { return SelectedWeek != DateTime.MinValue ? GetPublicWitnessingDayDisplay(SelectedWeek.Date.AddDays(2), TimeCategories.AM) : ""; }
        }
        public string WednesdayPM
        {
            get { return SelectedWeek != DateTime.MinValue ? GetPublicWitnessingDayDisplay(SelectedWeek.Date.AddDays(2), TimeCategories.PM) : ""; }
        }
        public string ThursdayAM
        {
            get { return SelectedWeek != DateTime.MinValue ? GetPublicWitnessingDayDisplay(SelectedWeek.Date.AddDays(3), TimeCategories.AM) : ""; }
        }
        public string ThursdayPM
        {
            get { return SelectedWeek != DateTime.MinValue ? GetPublicWitnessingDayDisplay(SelectedWeek.Date.AddDays(3), TimeCategories.PM) : ""; }
        }
        public string FridayAM
        {
            get { return SelectedWeek != DateTime.MinValue ? GetPublicWitnessingDayDisplay(SelectedWeek.Date.AddDays(4), TimeCategories.AM) : ""; }
        }
        public string FridayPM
        {
            get { return SelectedWeek != DateTime.MinValue ? GetPublicWitnessingDayDisplay(SelectedWeek.Date.AddDays(4), TimeCategories.PM) : ""; }
        }
        public string SaturdayAM
        {
            get { return SelectedWeek != DateTime.MinValue ? GetPublicWitnessingDayDisplay(SelectedWeek.Date.AddDays(5), TimeCategories.AM) : ""; }
        }
        public string SaturdayPM
        {
            get { return SelectedWeek != DateTime.MinValue ? GetPublicWitnessingDayDisplay(SelectedWeek.Date.AddDays(5), TimeCategories.PM) : ""; }
        }
        public string SundayAM
        {
            get { return SelectedWeek != DateTime.MinValue ? GetPublicWitnessingDayDisplay(SelectedWeek.Date.AddDays(6), TimeCategories.AM) : ""; }
        }
        public string SundayPM
        {
            get { return SelectedWeek != DateTime.MinValue ? GetPublicWitnessingDayDisplay(SelectedWeek.Date.AddDays(6), TimeCategories.PM) : ""; }
        }

        /// <summary>
        /// The integer value of a PublicWitnessingLocationsFilterTypes member. Changing it raises
        /// the sub-filter list and the filtered location list, because both are computed from it on
        /// each read.
        /// </summary>
        private int _selectedPublicWitnessingLocationFilterIndex;
        public int SelectedPublicWitnessingLocationFilterIndex
        {
            get { return _selectedPublicWitnessingLocationFilterIndex; }
            set
            {
                if (_selectedPublicWitnessingLocationFilterIndex != value)
                {
                    _selectedPublicWitnessingLocationFilterIndex = value;
                    RaisePropertyChanged("SelectedPublicWitnessingLocationFilterIndex");
                    RaisePropertyChanged("CanSelectSubFilter");
                    RaisePropertyChanged("PublicWitnessingLocationFilterDataList");
                    RaisePropertyChanged("PublicWitnessingLocationsListFiltered");
                }
            }
        }
        /// <summary>
        /// Only the Cart and Location filter types have second-level choices, so only they enable
        /// the sub-filter selector.
        /// </summary>
        public bool CanSelectSubFilter
        {
            get { return SelectedPublicWitnessingLocationFilterIndex == (int)PublicWitnessingLocationsFilterTypes.Cart || SelectedPublicWitnessingLocationFilterIndex == (int)PublicWitnessingLocationsFilterTypes.Location; }
        }
        /// <summary>
        /// Rebuilt on every read. Key 0 is the "All" entry. For Cart, keys are the ID of the first
        /// location seen for each cart number, and values are the cart numbers sorted. For
        /// Location, keys and values are the field-service locations' IDs and names.
        /// </summary>
        public Dictionary<int, string> PublicWitnessingLocationFilterDataList
        {
            get
            {
                Dictionary<int, string> dictionary = new Dictionary<int, string>();
                dictionary.Add(0, JWSchedulerDataObject.ProgramUI.All);

                if (SelectedPublicWitnessingLocationFilterIndex == (int)PublicWitnessingLocationsFilterTypes.Cart)
                {
                    // Grouping by CartNumber and keeping the first location of each group leaves
                    // one entry per cart number. For example, three locations sharing cart "A"
                    // produce a single "A" entry keyed by the first one's ID.
                    var list = JWSchedulerDataObject.PublicWitnessingLocations
                    .GroupBy(x => x.CartNumber).Select(y => y.First()).OrderBy(x => x.CartNumber)
                    .ToList(); // Condenses the list to show only first available carts

                    foreach (PublicWitnessingLocation publicWitnessingLocation in list)
                    {
                        dictionary.Add(publicWitnessingLocation.ID, publicWitnessingLocation.CartNumber);
                    }
                }
                else if (SelectedPublicWitnessingLocationFilterIndex == (int)PublicWitnessingLocationsFilterTypes.Location)
                {
                    foreach (FieldServiceLocation fieldServiceLocation in JWSchedulerDataObject.FieldServiceLocationsList)
                    {
                        dictionary.Add(fieldServiceLocation.ID, fieldServiceLocation.Name);
                    }
                }

                return dictionary;
            }
        }
        private int _selectedPublicWitnessingLocationFilterDataIndex;
        /// <summary>
        /// A position in PublicWitnessingLocationFilterDataList, not a dictionary key.
        /// SelectedPublicWitnessingLocationFilterData turns it into the key and value pair at that
        /// position.
        /// </summary>
        public int SelectedPublicWitnessingLocationFilterDataIndex
        {
            get { return _selectedPublicWitnessingLocationFilterDataIndex; }
            set
            {
                if (_selectedPublicWitnessingLocationFilterDataIndex != value)
                {
                    _selectedPublicWitnessingLocationFilterDataIndex = value;
                    RaisePropertyChanged("SelectedPublicWitnessingLocationFilterDataIndex");
                    RaisePropertyChanged("SelectedPublicWitnessingLocationFilterData");
                    RaisePropertyChanged("PublicWitnessingLocationsListFiltered");
                }
            }
        }
        public KeyValuePair<int, string> SelectedPublicWitnessingLocationFilterData
        {
            // An index past the end gives the default pair, with key 0 and a null value. The
            // filtered list treats key 0 as "All", so an out-of-range index shows every location.
            get { return PublicWitnessingLocationFilterDataList.ElementAtOrDefault(SelectedPublicWitnessingLocationFilterDataIndex); }
        }
        /// <summary>
        /// Computed on each read. Cart filtering compares the cart number text, and Location
        /// filtering compares LocationID with the selected key. Key 0 matches everything in both
        /// cases. Without a sub-filter, every location is returned sorted by cart number and then
        /// by LocationID.
        /// </summary>
        public List<PublicWitnessingLocation> PublicWitnessingLocationsListFiltered
        {
            get
            {
                if (SelectedPublicWitnessingLocationFilterIndex == (int)PublicWitnessingLocationsFilterTypes.Cart)
                    return JWSchedulerDataObject.PublicWitnessingLocations.Where(x => x.CartNumber == SelectedPublicWitnessingLocationFilterData.Value || SelectedPublicWitnessingLocationFilterData.Key == 0).ToList();
                if (SelectedPublicWitnessingLocationFilterIndex == (int)PublicWitnessingLocationsFilterTypes.Location)
                    return JWSchedulerDataObject.PublicWitnessingLocations.Where(x => x.LocationID == SelectedPublicWitnessingLocationFilterData.Key || SelectedPublicWitnessingLocationFilterData.Key == 0).ToList();
                else
                    return JWSchedulerDataObject.PublicWitnessingLocations.OrderBy(x => x.CartNumber).ThenBy(x => x.LocationID).ToList();
            }
        }

        private PublicWitnessingLocation _selectedPublicWitnessingLocation;
        /// <summary>
        /// The location open in the editor. The setter replaces the editor's shift list with that
        /// location's shifts, or with an empty list when null. That replacement in turn refreshes
        /// the shift editor fields.
        /// </summary>
        public PublicWitnessingLocation SelectedPublicWitnessingLocation
        {
            get { return _selectedPublicWitnessingLocation; }
            set
            {
                if (_selectedPublicWitnessingLocation != value)
                {
                    _selectedPublicWitnessingLocation = value;
                    RaisePropertyChanged("SelectedPublicWitnessingLocation");
                    RaisePropertyChanged("IsPublicWitnessingLocationSelected");
                    RaisePropertyChanged("SelectedPublicWitnessingLocationLocation");

                    // The list is a sorted copy, by day number and then start time, so sorting it
                    // does not change the order stored on the location.
                    if (SelectedPublicWitnessingLocation != null)
                        SelectedPublicWitnessingLocationPublicWitnessingShifts = SelectedPublicWitnessingLocation.PublicWitnessingShifts.OrderBy(x => x.DayOfWeek).ThenBy(x => x.StartTime).ToList();
                    else
                        SelectedPublicWitnessingLocationPublicWitnessingShifts = new List<PublicWitnessingShift>();
                }
            }
        }
        public bool IsPublicWitnessingLocationSelected
        {
            get { return (SelectedPublicWitnessingLocation != null); }
        }

        /// <summary>
        /// Returns the selected FieldServiceLocation object and replaces SelectedPublicWitnessingLocation.LocationID value (which is different as the latter is an int).
        /// </summary>
        public FieldServiceLocation SelectedPublicWitnessingLocationLocation
        {
            // Resolves the location's integer LocationID to the matching FieldServiceLocation, so
            // an editor can bind a selector to the object. It returns null when nothing is
            // selected or no ID matches.
            get
            {
                if (SelectedPublicWitnessingLocation == null)
                    return null;

                return JWSchedulerDataObject.FieldServiceLocations.FirstOrDefault(x => x.ID == SelectedPublicWitnessingLocation.LocationID);
            }
            // Writes back only the chosen object's ID, and only when a location is selected and
            // the ID actually changes.
            set
            {
                if (SelectedPublicWitnessingLocation != null && SelectedPublicWitnessingLocation.LocationID != value.ID)
                {
                    SelectedPublicWitnessingLocation.LocationID = value.ID;
                    RaisePropertyChanged("SelectedPublicWitnessingLocationLocation");
                }
            }
        }

        private List<PublicWitnessingShift> _selectedPublicWitnessingLocationPublicWitnessingShifts = new List<PublicWitnessingShift>();
        /// <summary>
        /// The editor's list of the selected location's shifts. Each assignment raises the shift
        /// detail properties through UpdatePublicWitnessingShiftDisplay.
        /// </summary>
        public List<PublicWitnessingShift> SelectedPublicWitnessingLocationPublicWitnessingShifts
        {
            get { return _selectedPublicWitnessingLocationPublicWitnessingShifts; }
            set
            {
                if (_selectedPublicWitnessingLocationPublicWitnessingShifts != value)
                {
                    _selectedPublicWitnessingLocationPublicWitnessingShifts = value;
                    RaisePropertyChanged("SelectedPublicWitnessingLocationPublicWitnessingShifts");
                    UpdatePublicWitnessingShiftDisplay();
                }
            }
        }
        private PublicWitnessingShift _selectedPublicWitnessingShift;
        /// <summary>
        /// The shift open in the editor. The four detail properties below read from and write to
        /// this object directly.
        /// </summary>
        public PublicWitnessingShift SelectedPublicWitnessingShift
        {
            get { return _selectedPublicWitnessingShift; }
            set
            {
                if (_selectedPublicWitnessingShift != value)
                {
                    _selectedPublicWitnessingShift = value;
                    RaisePropertyChanged("SelectedPublicWitnessingShift");
                    UpdatePublicWitnessingShiftDisplay();
                }
            }
        }
        public bool IsPublicWitnessingShiftSelected
        {
            get { return SelectedPublicWitnessingShift != null; }
        }

        /// <summary>
        /// Uses the same numbering as System.DayOfWeek, which is how the schedule compares it: 0 is
        /// Sunday and 1 is Monday. With no shift selected it reports 1.
        /// </summary>
        public int SelectedPublicWitnessingShiftDay
        {
            get { return SelectedPublicWitnessingShift != null ? SelectedPublicWitnessingShift.DayOfWeek : 1; }
            set
            {
                if (SelectedPublicWitnessingShift != null && SelectedPublicWitnessingShift.DayOfWeek != value)
                {
                    SelectedPublicWitnessingShift.DayOfWeek = value;
                    // After each edit to the shift, the selected location, if any, has
                    // UpdatePublicWitnessingShift called. The filtered list is then raised so its
                    // display reflects the change.
                    SelectedPublicWitnessingLocation?.UpdatePublicWitnessingShift();

                    RaisePropertyChanged("SelectedPublicWitnessingShiftDay");
                    RaisePropertyChanged("PublicWitnessingLocationsListFiltered");
                }
            }
        }
        /// <summary>
        /// The shift's capacity. It is compared with the booked count by IsShiftFull and by
        /// CanAddPersonToShiftExecute. With no shift selected it reports 0.
        /// </summary>
        public int SelectedPublicWitnessingShiftPersons
        {
            get { return SelectedPublicWitnessingShift != null ? SelectedPublicWitnessingShift.MaxPersons : 0; }
            set
            {
                if (SelectedPublicWitnessingShift != null && SelectedPublicWitnessingShift.MaxPersons != value)
                {
                    SelectedPublicWitnessingShift.MaxPersons = value;
                    SelectedPublicWitnessingLocation?.UpdatePublicWitnessingShift();

                    RaisePropertyChanged("SelectedPublicWitnessingShiftPersons");
                    RaisePropertyChanged("PublicWitnessingLocationsListFiltered");
                }
            }
        }
        /// <summary>
        /// Nullable, because a new shift may have no times yet. A shift with a null start or end
        /// time does not appear in the schedule, since both lookup methods filter those out.
        /// </summary>
        public DateTime? SelectedPublicWitnessingShiftStartTime
        {
            get { return SelectedPublicWitnessingShift != null ? SelectedPublicWitnessingShift.StartTime : default; }
            set
            {
                if (SelectedPublicWitnessingShift != null && SelectedPublicWitnessingShift.StartTime != value)
                {
                    SelectedPublicWitnessingShift.StartTime = value;
                    // Setting a start time moves the end time to one hour later through the
                    // EndTime property, which saves and notifies on its own. For example, a start
                    // of 09:30 gives an end of 10:30, and the end can then be changed separately.
                    if (value != null)
                        SelectedPublicWitnessingShiftEndTime = ((DateTime)value).AddHours(1); // The end time is usually an hour
                    SelectedPublicWitnessingLocation?.UpdatePublicWitnessingShift();

                    RaisePropertyChanged("SelectedPublicWitnessingShiftStartTime");
                    RaisePropertyChanged("PublicWitnessingLocationsListFiltered");
                }
            }
        }
        /// <summary>
        /// Changing only the end time does not move the start time.
        /// </summary>
        public DateTime? SelectedPublicWitnessingShiftEndTime
        {
            get { return SelectedPublicWitnessingShift != null ? SelectedPublicWitnessingShift.EndTime : default; }
            set
            {
                if (SelectedPublicWitnessingShift != null && SelectedPublicWitnessingShift.EndTime != value)
                {
                    SelectedPublicWitnessingShift.EndTime = value;
                    SelectedPublicWitnessingLocation?.UpdatePublicWitnessingShift();

                    RaisePropertyChanged("SelectedPublicWitnessingShiftEndTime");
                    RaisePropertyChanged("PublicWitnessingLocationsListFiltered");
                }
            }
        }

        /// <summary>
        /// True when the schedule's selected location has a disabled date with the same calendar
        /// day as SelectedDate. The time of day is ignored in that comparison.
        /// </summary>
        public bool SelectedSchedulePublicWitnessingLocationIsDisabled
        {
            get { return SelectedSchedulePublicWitnessingLocation != null && SelectedSchedulePublicWitnessingLocation.DisabledDates.Any(x => x.Date.Date == SelectedDate.Date); }
        }
        /// <summary>
        /// The text names the action the toggle button will take. A location that is not disabled
        /// shows the Disable label, and a disabled one shows Enable.
        /// </summary>
        public string SelectedSchedulePublicWitnessingLocationIsDisabledText
        {
            get
            {
                return !SelectedSchedulePublicWitnessingLocationIsDisabled ? JWSchedulerDataObject.ProgramUI.Disable : JWSchedulerDataObject.ProgramUI.Enable;
            }
        }

        /// <summary>
        /// DateTimeFormat.DayNames starts with Sunday at index 0, so Monday is index 1 and Sunday
        /// is index 0. These headers use the congregation's culture, while the selected-date text
        /// uses the program's culture.
        /// </summary>
        public string Monday
        {
            get
            {
                return JWSchedulerDataObject.CongregationLanguageCultureInfo.DateTimeFormat.DayNames.ElementAtOrDefault(1);
            }
        }
        public string Tuesday
        {
            get
            {
                return JWSchedulerDataObject.CongregationLanguageCultureInfo.DateTimeFormat.DayNames.ElementAtOrDefault(2);
            }
        }
        public string Wednesday
        {
            get
            {
                return JWSchedulerDataObject.CongregationLanguageCultureInfo.DateTimeFormat.DayNames.ElementAtOrDefault(3);
            }
        }
        public string Thursday
        {
            get
            {
                return JWSchedulerDataObject.CongregationLanguageCultureInfo.DateTimeFormat.DayNames.ElementAtOrDefault(4);
            }
        }
        public string Friday
        {
            get
            {
                return JWSchedulerDataObject.CongregationLanguageCultureInfo.DateTimeFormat.DayNames.ElementAtOrDefault(5);
            }
        }
        public string Saturday
        {
            get
            {
                return JWSchedulerDataObject.CongregationLanguageCultureInfo.DateTimeFormat.DayNames.ElementAtOrDefault(6);
            }
        }
        public string Sunday
        {
            get
            {
                return JWSchedulerDataObject.CongregationLanguageCultureInfo.DateTimeFormat.DayNames.ElementAtOrDefault(0);
            }
        }
        /// <summary>
        /// The header covers the selected week start through six days later, formatted by the
        /// helper with the configured format and the program's culture.
        /// </summary>
        private void SetDisplayDate()
        {
            DisplayDate = HelperMethods.GetDateRangeString(SelectedWeek, SelectedWeek.Date.AddDays(6), JWSchedulerDataObject.Settings.DateRangeFormat, JWSchedulerDataObject.ProgramLanguageCultureInfo);
        }


        // Updates //
        private void UpdatePeriodPublicWitnessingLocations()
        {
            // Rebuilds the location list for the current date and half-day as a new collection,
            // then selects its first entry, or null when it is empty.
            SchedulePublicWitnessingLocations = GetPublicWitnessingLocations(SelectedDate, SelectedTimeCategory).ToObservableCollection();
            SelectedSchedulePublicWitnessingLocation = SchedulePublicWitnessingLocations.FirstOrDefault();

            // Called explicitly because the location setter only refreshes shifts when its value
            // changes. If the first location is the same one as before, the shifts still need
            // reloading for the new date or half-day.
            UpdateSchedulePublicWitnessingShifts();
        }
        /// <summary>
        /// Loads the selected location's shifts for SelectedDate and the half-day, sorted by start
        /// time. It then reselects the shift whose ID matches existingSelectedShiftID, falling back
        /// to the first shift. Until a command stores an ID, that field holds 0.
        /// </summary>
        private void UpdateSchedulePublicWitnessingShifts() // Called every time the date is updated
        {
            if (SelectedSchedulePublicWitnessingLocation != null)
            {
                SchedulePublicWitnessingShifts = GetPublicWitnessingShifts(SelectedSchedulePublicWitnessingLocation, SelectedDate, SelectedTimeCategory).OrderBy(x => x.StartTime).ToObservableCollection();

                // When the same shift object comes back, its setter sees no change and does not
                // reload the booked people. That is why the commands call
                // UpdateScheduleShiftPersons after this method.
                PublicWitnessingShift existingShift = SchedulePublicWitnessingShifts.FirstOrDefault(x => x.ID == existingSelectedShiftID); // Check if it is still existent
                if (existingShift != null)
                {
                    SelectedSchedulePublicWitnessingShift = existingShift;
                }
                else
                {
                    SelectedSchedulePublicWitnessingShift = SchedulePublicWitnessingShifts.FirstOrDefault();
                }
            }
            else
            {
                // Clears the existing collection in place rather than replacing it. Setting the
                // selection to null then empties the booked-people list through the shift setter.
                SchedulePublicWitnessingShifts.Clear();
                SelectedSchedulePublicWitnessingShift = null;
            }
        }
        /// <summary>
        /// Finds the people who have a reservation matching both the selected shift's ID and
        /// SelectedDate's calendar day, and replaces the collection with them. With no shift
        /// selected, the current collection is emptied in place.
        /// </summary>
        private void UpdateScheduleShiftPersons()
        {
            if (SelectedSchedulePublicWitnessingShift != null)
            {
                ScheduleShiftPersons = JWSchedulerDataObject.Persons.Where(x => JWSchedulerDataObject.PublicWitnessingReservations.Any(y => (x.PersonID == y.PersonID) && ((y.Date.Date == SelectedDate.Date) && y.ShiftID == SelectedSchedulePublicWitnessingShift.ID))).ToObservableCollection();
            }
            else
            {
                ScheduleShiftPersons.Clear();
            }
        }
        /// <summary>
        /// Builds one half-day cell of the weekly grid. Each location block shows its name, then
        /// its cart number in parentheses if set. Below that comes either the uppercase disabled
        /// label or one line per shift, formatted as start-end (booked/max). Blocks are separated
        /// by a blank line.
        /// </summary>
        private string GetPublicWitnessingDayDisplay(DateTime date, TimeCategories timeCategory)
        {
            string displayText = "";

            foreach (PublicWitnessingLocation publicWitnessingLocation in GetPublicWitnessingLocations(date, timeCategory))
            {
                // The location's LocationID is looked up among the field-service locations to get
                // the displayed name.
                FieldServiceLocation fieldServiceLocation = JWSchedulerDataObject.FieldServiceLocations.FirstOrDefault(x => x.ID == publicWitnessingLocation?.LocationID);

                // A separator is added before every block except the first, so the text neither
                // starts nor ends with an empty block.
                if (!String.IsNullOrEmpty(displayText))
                    displayText += Environment.NewLine + Environment.NewLine;

                displayText += fieldServiceLocation.Name;

                if (!String.IsNullOrWhiteSpace(publicWitnessingLocation.CartNumber))
                {
                    displayText += " (" + publicWitnessingLocation.CartNumber + ")";
                }

                displayText += Environment.NewLine;

                // A disabled date hides all shifts for that day, in both halves, because the check
                // ignores the time category.
                if (publicWitnessingLocation.DisabledDates.Any(x => x.Date.Date == date.Date)) // Check if it is disabled for the day
                {
                    displayText += JWSchedulerDataObject.ProgramUI.Disabled.ToUpper() + Environment.NewLine;
                }
                else
                {
                    // Only shifts with both times set reach this loop, so the Value reads below do
                    // not meet null.
                    foreach (PublicWitnessingShift shift in GetPublicWitnessingShifts(publicWitnessingLocation, date, timeCategory).OrderBy(x => x.StartTime))
                    {
                        displayText += shift.StartTime.Value.ToString(JWSchedulerDataObject.Settings.TimeFormatShort) + "-"
                            + shift.EndTime.Value.ToString(JWSchedulerDataObject.Settings.TimeFormatShort);
                        // Counts reservations for this shift on this calendar day. For example, 2
                        // reservations on a shift with MaxPersons 3 print as (2/3), with the times
                        // in the TimeFormatShort setting.
                        int numberOfPeople = JWSchedulerDataObject.PublicWitnessingReservations.Count(x => x.Date.Date == date.Date && x.ShiftID == shift.ID); // Filter by day
                        displayText += " (" + numberOfPeople.ToString() + "/" + shift.MaxPersons.ToString() + ")" + Environment.NewLine;
                    }
                }
            }

            return displayText;
        }
        /// <summary>
        /// Returns the locations, ordered by JWSchedulerDataObject.GetLocationName for their IDs,
        /// that have at least one shift on the date's weekday with both times set in the requested
        /// half. A shift starting at 11:45 counts as AM and one at 12:00 as PM. A location with
        /// several matching shifts is added once.
        /// </summary>
        private List<PublicWitnessingLocation> GetPublicWitnessingLocations(DateTime date, TimeCategories timeCategory)
        {
            List<PublicWitnessingLocation> publicWitnessingLocations = new List<PublicWitnessingLocation>();

            foreach (PublicWitnessingLocation publicWitnessingLocation in JWSchedulerDataObject.PublicWitnessingLocations.OrderBy(x => JWSchedulerDataObject.GetLocationName(x.ID)))
            {
                if (timeCategory == TimeCategories.AM)
                {
                    // Shift day numbers are compared with (int)date.DayOfWeek, so shifts must
                    // store Sunday as 0 through Saturday as 6.
                    if (publicWitnessingLocation.PublicWitnessingShifts.Any(x => x.DayOfWeek == (int)date.DayOfWeek && x.StartTime != null && x.EndTime != null && x.StartTime.Value.Hour < 12))
                    {
                        publicWitnessingLocations.Add(publicWitnessingLocation);
                        continue;
                    }
                }
                else if (timeCategory == TimeCategories.PM)
                {
                    if (publicWitnessingLocation.PublicWitnessingShifts.Any(x => x.DayOfWeek == (int)date.DayOfWeek && x.StartTime != null && x.EndTime != null && x.StartTime.Value.Hour >= 12))
                    {
                        publicWitnessingLocations.Add(publicWitnessingLocation);
                    }
                }
            }

            return publicWitnessingLocations;
        }
        /// <summary>
        /// Uses the same weekday, non-null times and start-hour rule as
        /// GetPublicWitnessingLocations, but returns the matching shifts themselves, unsorted. A
        /// null location, or a time category other than AM or PM, gives an empty list.
        /// </summary>
        private List<PublicWitnessingShift> GetPublicWitnessingShifts(PublicWitnessingLocation publicWitnessingLocation, DateTime date, TimeCategories timeCategory)
        {
            List<PublicWitnessingShift> publicWitnessingShifts = new List<PublicWitnessingShift>();

            if (publicWitnessingLocation != null)
            {
                if (timeCategory == TimeCategories.AM)
                { 
                    foreach (PublicWitnessingShift publicWitnessingShift in publicWitnessingLocation.PublicWitnessingShifts
                        .Where(x => x.DayOfWeek == (int)date.DayOfWeek && x.StartTime != null && x.EndTime != null && x.StartTime.Value.Hour < 12))
                    {
                        publicWitnessingShifts.Add(publicWitnessingShift);
                    }
                }
                else if (timeCategory == TimeCategories.PM)
                {
                    foreach (PublicWitnessingShift publicWitnessingShift in publicWitnessingLocation.PublicWitnessingShifts
                        .Where(x => x.DayOfWeek == (int)date.DayOfWeek && x.StartTime != null && x.EndTime != null && x.StartTime.Value.Hour >= 12))
                    {
                        publicWitnessingShifts.Add(publicWitnessingShift);
                    }
                }
            }

            return publicWitnessingShifts;
        }

        /// <summary>
        /// The shift detail properties have no fields of their own; they read through
        /// SelectedPublicWitnessingShift. This method raises them whenever that shift or the
        /// editor's shift list changes.
        /// </summary>
        private void UpdatePublicWitnessingShiftDisplay()
        {
            RaisePropertyChanged("IsPublicWitnessingShiftSelected");

            RaisePropertyChanged("SelectedPublicWitnessingShiftDay");
            RaisePropertyChanged("SelectedPublicWitnessingShiftPersons");
            RaisePropertyChanged("SelectedPublicWitnessingShiftStartTime");
            RaisePropertyChanged("SelectedPublicWitnessingShiftEndTime");
        }
        /// <summary>
        /// The fourteen half-day texts are recomputed from the data each time they are read.
        /// Raising them after any change to reservations, shifts or disabled dates makes the grid
        /// show the new state.
        /// </summary>
        private void UpdateScheduleDisplay()
        {
            RaisePropertyChanged("MondayAM");
            RaisePropertyChanged("MondayPM");
            RaisePropertyChanged("TuesdayAM");
            RaisePropertyChanged("TuesdayPM");
            RaisePropertyChanged("WednesdayAM");
            RaisePropertyChanged("WednesdayPM");
            RaisePropertyChanged("ThursdayAM");
            RaisePropertyChanged("ThursdayPM");
            RaisePropertyChanged("FridayAM");
            RaisePropertyChanged("FridayPM");
            RaisePropertyChanged("SaturdayAM");
            RaisePropertyChanged("SaturdayPM");
            RaisePropertyChanged("SundayAM");
            RaisePropertyChanged("SundayPM");
        }

        // COMMANDS
        #region Commands

        public ICommand PreviousWeek
        {
            get
            {
                // A new RelayCommand is created each time the property is read. Each command's
                // CanExecute method decides whether its button is enabled.
                return new RelayCommand(PreviousWeekExecute, CanPreviousWeekExecute);
            }
        }
        /// <summary>
        /// Going back is blocked at the first generated week.
        /// </summary>
        private bool CanPreviousWeekExecute()
        {
            return SelectedWeek != WeeksList.First();
        }
        /// <summary>
        /// Moves back exactly one list step and clears the day, both location selections and the
        /// person selection. As a result the half-day lists start empty for the new week.
        /// </summary>
        private void PreviousWeekExecute()
        {
            SelectedWeek = SelectedWeek.AddDays(-7);
            // The day is reset so a date from the previous week is not kept alongside the new
            // week.
            SelectedDate = default;

            SelectedPublicWitnessingLocation = null;
            SelectedSchedulePublicWitnessingShift = null;
            SelectedScheduleShiftPerson = null;
        }

        public ICommand NextWeek
        {
            get
            {
                return new RelayCommand(NextWeekExecute, CanNextWeekExecute);
            }
        }
        /// <summary>
        /// Going forward is blocked at the last generated week.
        /// </summary>
        private bool CanNextWeekExecute()
        {
            return SelectedWeek != WeeksList.Last();
        }
        /// <summary>
        /// Mirrors PreviousWeekExecute but moves seven days forward.
        /// </summary>
        private void NextWeekExecute()
        {
            SelectedWeek = SelectedWeek.AddDays(7);
            SelectedDate = default;

            SelectedPublicWitnessingLocation = null;
            SelectedSchedulePublicWitnessingShift = null;
            SelectedScheduleShiftPerson = null;
        }

        public ICommand SyncAppReservations
        {
            get
            {
                return new RelayCommand(SyncAppReservationsExecute, CanSyncAppReservationsExecute);
            }
        }
        /// <summary>
        /// Sync is available only when the congregation has the app and its public-witnessing part
        /// enabled, the program is not the free version, and the user has edit access to this
        /// schedule.
        /// </summary>
        private bool CanSyncAppReservationsExecute()
        {
            return JWSchedulerDataObject.Congregation.AppEnabled 
                && JWSchedulerDataObject.Congregation.AppShowPublicWitnessing 
                && JWSchedulerDataObject.ProgramStatus != ProgramStatusTypes.FreeVersion
                && JWSchedulerDataObject.UserAccess.SchedulePublicWitnessingAccess == ViewAccessTypes.Edit;
        }
        /// <summary>
        /// Declared async void so it can await the app connector from a command. The popups are
        /// shown through the dispatcher so they open on the UI thread.
        /// </summary>
        private async void SyncAppReservationsExecute()
        {
            // Check if there are still app data to send
            if (JWSchedulerDataObject.AppDataList.Any(x => x.Type == AppDataTypes.PublicWitnessingReservation))
            {
                // Reservations waiting in AppDataList are not synced over. Only a warning is
                // shown, and hasSyncedData stays as it was.
                Application.Current.Dispatcher.Invoke(delegate
                {
                    CustomWarningInformationView customWarningPopupView = new CustomWarningInformationView(JWSchedulerDataObject.ProgramUI.PublicWitnessingReservationsWaitingToSend);
                    customWarningPopupView.Owner = Application.Current.MainWindow; customWarningPopupView.DataContext = this; customWarningPopupView.ShowDialog();
                });
            }
            else
            {
                // The flag is set as soon as a sync is attempted.
                hasSyncedData = true;
                (AppStatus, string) appConnection = await JWSchedulerDataObject.AppConnector.SyncPublicWitnessingReservations();

                // The connector returns a status and a message. Only AppStatus.Connected counts as
                // success; any other status shows the message as an error.
                if (appConnection.Item1 == AppStatus.Connected)
                {
                    Application.Current.Dispatcher.Invoke(delegate
                    {
                        CustomMessageInformationSmallView customMessagePopupView = new CustomMessageInformationSmallView(JWSchedulerDataObject.ProgramUI.ImportCompleted);
                        customMessagePopupView.Owner = Application.Current.MainWindow; customMessagePopupView.DataContext = this; customMessagePopupView.ShowDialog();
                    });
                }
                else
                {
                    Application.Current.Dispatcher.Invoke(delegate
                    {
                        CustomErrorView customErrorPopupView = new CustomErrorView(appConnection.Item2);
                        customErrorPopupView.Owner = Application.Current.MainWindow; customErrorPopupView.DataContext = this; customErrorPopupView.ShowDialog();
                    });
                }

                // Synced reservations can change every view, so the shifts, booked people, grid
                // and full state are all refreshed after either outcome.
                UpdateSchedulePublicWitnessingShifts();
                UpdateScheduleShiftPersons();
                UpdateScheduleDisplay();
                RaisePropertyChanged("IsShiftFull");
            }
        }

        public ICommand EnableDisabledPublicWitnessingLocation
        {
            get
            {
                return new RelayCommand(EnableDisabledPublicWitnessingLocationExecute, CanEnableDisabledPublicWitnessingLocationExecute);
            }
        }
        /// <summary>
        /// Needs a location selected in the schedule, a paid program status and edit access.
        /// </summary>
        private bool CanEnableDisabledPublicWitnessingLocationExecute()
        {
            return SelectedSchedulePublicWitnessingLocation != null 
                && JWSchedulerDataObject.ProgramStatus != ProgramStatusTypes.FreeVersion
                && JWSchedulerDataObject.UserAccess.SchedulePublicWitnessingAccess == ViewAccessTypes.Edit;
        }
        /// <summary>
        /// Toggles whether the schedule's selected location is disabled on SelectedDate, after an
        /// optional sync check and a confirmation. Disabling also removes every reservation on that
        /// date for all of the location's shifts, in both halves.
        /// </summary>
        private void EnableDisabledPublicWitnessingLocationExecute()
        {
            // Check if it has synced prior to making adjustments
            if (JWSchedulerDataObject.Congregation.AppEnabled && JWSchedulerDataObject.Congregation.AppShowPublicWitnessing)
            {
                // With the app enabled, changes are refused until this view model has attempted a
                // sync, and a prompt to sync is shown instead.
                if (!hasSyncedData)
                {
                    CustomWarningInformationView customWarningPopupView = new CustomWarningInformationView(JWSchedulerDataObject.ProgramUI.PleaseSyncAppReservations);
                    customWarningPopupView.Owner = Application.Current.MainWindow; customWarningPopupView.DataContext = this; customWarningPopupView.ShowDialog();

                    return;
                }
            }

            CustomAreYouSure customAreYouSurePopupView = new CustomAreYouSure();
            customAreYouSurePopupView.Owner = Application.Current.MainWindow; customAreYouSurePopupView.DataContext = this;

            // ShowDialog returns a nullable bool, so only an explicit true counts as confirmation.
            if (customAreYouSurePopupView.ShowDialog() == true)
            {
                // Remove or add the disabled date
                if (SelectedSchedulePublicWitnessingLocation.DisabledDates.Any(x => x.Date.Date == SelectedDate.Date)) // Check if it is already disabled for the day
                {
                    // Re-enabling only removes the disabled date. Reservations deleted when the
                    // location was disabled are not restored.
                    SelectedSchedulePublicWitnessingLocation.RemoveDisabledDate(SelectedDate);
                }
                else // Disable the shifts that are in the period
                {
                    SelectedSchedulePublicWitnessingLocation.AddDisabledDate(SelectedDate);

                    // Remove all people from the shifts
                    foreach (PublicWitnessingShift publicWitnessingShift in SelectedSchedulePublicWitnessingLocation.PublicWitnessingShifts)
                    {
                        // ToList takes a snapshot first, because removing reservations changes the
                        // collection being searched.
                        foreach (PublicWitnessingReservation publicWitnessingReservation in JWSchedulerDataObject.PublicWitnessingReservations.Where(x => x.ShiftID == publicWitnessingShift.ID && x.Date.Date == SelectedDate.Date).ToList())
                        {
                            JWSchedulerDataObject.RemovePublicWitnessingReservation(publicWitnessingReservation.ID, false);
                        }
                    }
                }

                RaisePropertyChanged("SelectedSchedulePublicWitnessingLocationIsDisabled");
                RaisePropertyChanged("SelectedSchedulePublicWitnessingLocationIsDisabledText");
                UpdateScheduleDisplay();
            }
        }


        public ICommand AddPersonToShift
        {
            get
            {
                return new RelayCommand(AddPersonToShiftExecute, CanAddPersonToShiftExecute);
            }
        }
        /// <summary>
        /// Allowed only while the shift has room, a person is chosen and not already booked on it,
        /// and the status and access checks pass. For example, MaxPersons 2 with one person booked
        /// allows one more, and with two it does not.
        /// </summary>
        private bool CanAddPersonToShiftExecute()
        {
            return SelectedSchedulePublicWitnessingShift != null 
                && SelectedSchedulePublicWitnessingShift.MaxPersons > ScheduleShiftPersons.Count 
                && SelectedPerson != null 
                && !ScheduleShiftPersons.Contains(SelectedPerson) 
                && JWSchedulerDataObject.ProgramStatus != ProgramStatusTypes.FreeVersion
                && JWSchedulerDataObject.UserAccess.SchedulePublicWitnessingAccess == ViewAccessTypes.Edit;
        }
        /// <summary>
        /// Creates a reservation for SelectedPerson on the selected shift and SelectedDate, then
        /// refreshes the schedule views. The same sync check as the other reservation commands
        /// comes first.
        /// </summary>
        private void AddPersonToShiftExecute()
        {
            // Check if it has synced prior to making adjustments
            if (JWSchedulerDataObject.Congregation.AppEnabled && JWSchedulerDataObject.Congregation.AppShowPublicWitnessing)
            {
                if (!hasSyncedData)
                {
                    CustomWarningInformationView customWarningPopupView = new CustomWarningInformationView(JWSchedulerDataObject.ProgramUI.PleaseSyncAppReservations);
                    customWarningPopupView.Owner = Application.Current.MainWindow; customWarningPopupView.DataContext = this; customWarningPopupView.ShowDialog();

                    return;
                }
            }

            // Date takes SelectedDate as it stands. The lookups match reservations by calendar day
            // only.
            PublicWitnessingReservation publicWitnessingReservation = new PublicWitnessingReservation
            {
                Date = SelectedDate,
                PersonID = SelectedPerson.PersonID,
                ShiftID = SelectedSchedulePublicWitnessingShift.ID
            };

            // The two false arguments are passed straight to the data object.
            JWSchedulerDataObject.AddUpdatePublicWitnessingReservation(publicWitnessingReservation, false, false);

            // Update view
            existingSelectedShiftID = SelectedSchedulePublicWitnessingShift.ID; // Go back to this timeslot

            // The ID stored above makes this refresh reselect the same shift. The persons, grid
            // and full state are then refreshed explicitly, since reselecting the same shift does
            // not trigger them.
            UpdateSchedulePublicWitnessingShifts();
            UpdateScheduleShiftPersons();
            UpdateScheduleDisplay();
            RaisePropertyChanged("IsShiftFull");
        }

        public ICommand RemovePersonFromShift
        {
            get
            {
                return new RelayCommand(RemovePersonFromShiftExecute, CanRemovePersonFromShiftExecute);
            }
        }
        /// <summary>
        /// Needs a booked person selected, plus the status and access checks. The selected shift is
        /// read later when the reservation is looked up.
        /// </summary>
        private bool CanRemovePersonFromShiftExecute()
        {
            return SelectedScheduleShiftPerson != null 
                && JWSchedulerDataObject.ProgramStatus != ProgramStatusTypes.FreeVersion
                && JWSchedulerDataObject.UserAccess.SchedulePublicWitnessingAccess == ViewAccessTypes.Edit;
        }
        /// <summary>
        /// Removes the selected person's reservation from the selected shift on SelectedDate after
        /// the sync check and a confirmation.
        /// </summary>
        private void RemovePersonFromShiftExecute()
        {
            // Check if it has synced prior to making adjustments
            if (JWSchedulerDataObject.Congregation.AppEnabled && JWSchedulerDataObject.Congregation.AppShowPublicWitnessing)
            {
                if (!hasSyncedData)
                {
                    CustomWarningInformationView customWarningPopupView = new CustomWarningInformationView(JWSchedulerDataObject.ProgramUI.PleaseSyncAppReservations);
                    customWarningPopupView.Owner = Application.Current.MainWindow; customWarningPopupView.DataContext = this; customWarningPopupView.ShowDialog();

                    return;
                }
            }

            CustomAreYouSure customAreYouSurePopupView = new CustomAreYouSure();
            customAreYouSurePopupView.Owner = Application.Current.MainWindow; customAreYouSurePopupView.DataContext = this;

            if (customAreYouSurePopupView.ShowDialog() == true)
            {
                // The reservation is matched by calendar day, person and shift. If none matches,
                // nothing is removed and the views are not refreshed.
                PublicWitnessingReservation publicWitnessingReservation = JWSchedulerDataObject.PublicWitnessingReservations.Where(x => x.Date.Date == SelectedDate.Date && x.PersonID == SelectedScheduleShiftPerson.PersonID && x.ShiftID == SelectedSchedulePublicWitnessingShift.ID).FirstOrDefault();

                if (publicWitnessingReservation != null)
                {
                    // Update view
                    existingSelectedShiftID = SelectedSchedulePublicWitnessingShift.ID; // Go back to this timeslot

                    // Remove person
                    JWSchedulerDataObject.RemovePublicWitnessingReservation(publicWitnessingReservation.ID, false);
                    UpdateSchedulePublicWitnessingShifts();
                    UpdateScheduleShiftPersons();

                    UpdateScheduleDisplay();
                    RaisePropertyChanged("IsShiftFull");
                }
            }
        }


        public ICommand NewPublicWitnessingLocation
        {
            get
            {
                return new RelayCommand(NewPublicWitnessingLocationExecute, CanNewPublicWitnessingLocationExecute);
            }
        }
        /// <summary>
        /// Only the status and access checks apply. The tier limit on the number of locations is
        /// enforced when the command runs.
        /// </summary>
        private bool CanNewPublicWitnessingLocationExecute()
        {
            return JWSchedulerDataObject.ProgramStatus != ProgramStatusTypes.FreeVersion 
                && JWSchedulerDataObject.UserAccess.SchedulePublicWitnessingAccess == ViewAccessTypes.Edit;
        }
        /// <summary>
        /// Creates an empty location with the next free ID, opens it in the editor and stores it.
        /// The Individual and CongregationStandard tiers are limited to one location.
        /// </summary>
        private void NewPublicWitnessingLocationExecute()
        {
            // For those two tiers, an existing location blocks the new one and shows the premium
            // notice. For example, a count of 0 allows the first location and a count of 1 blocks
            // the next.
            if ((JWSchedulerDataObject.ProgramStatus == ProgramStatusTypes.Individual) || (JWSchedulerDataObject.ProgramStatus == ProgramStatusTypes.CongregationStandard))
            {
                if (JWSchedulerDataObject.PublicWitnessingLocations.Count >= 1)
                {
                    CustomMessageInformationSmallView supportView = new CustomMessageInformationSmallView(JWSchedulerDataObject.ProgramUI.FeatureAvailableInCongregationPremium);
                    supportView.Owner = Application.Current.MainWindow; supportView.DataContext = this; supportView.ShowDialog();
                    return;
                }
            }

            PublicWitnessingLocation newPublicWitnessingLocation = new PublicWitnessingLocation { ID = JWSchedulerDataObject.PublicWitnessingLocationsNextID() };

            // The new location is selected before it is stored, so the editor's shift list is
            // built from its own shift collection.
            SelectedPublicWitnessingLocation = newPublicWitnessingLocation;
            JWSchedulerDataObject.AddUpdatePublicWitnessingLocation(newPublicWitnessingLocation, false);
            RaisePropertyChanged("PublicWitnessingLocationsListFiltered");
        }

        public ICommand DeletePublicWitnessingLocation
        {
            get
            {
                return new RelayCommand(DeletePublicWitnessingLocationExecute, CanDeletePublicWitnessingLocationExecute);
            }
        }
        /// <summary>
        /// Needs a location open in the editor, plus the status and access checks.
        /// </summary>
        private bool CanDeletePublicWitnessingLocationExecute()
        {
            return SelectedPublicWitnessingLocation != null 
                && JWSchedulerDataObject.ProgramStatus != ProgramStatusTypes.FreeVersion
                && JWSchedulerDataObject.UserAccess.SchedulePublicWitnessingAccess == ViewAccessTypes.Edit;
        }
        /// <summary>
        /// After a strong warning with two messages, deletes the selected location. Its
        /// reservations are removed first, for every shift and every date. The location is then
        /// removed and both editor selections are cleared.
        /// </summary>
        private void DeletePublicWitnessingLocationExecute()
        {
            CustomWarningView customWarning = new CustomWarningView(JWSchedulerDataObject.ProgramUI.WarningPermanentlyDeleteData, JWSchedulerDataObject.ProgramUI.AreYouAbsolutelySure);
            customWarning.Owner = Application.Current.MainWindow; customWarning.DataContext = this;
            if (customWarning.ShowDialog() == true)
            {
                // Remove all people from the shifts
                foreach (PublicWitnessingShift publicWitnessingShift in SelectedPublicWitnessingLocation.PublicWitnessingShifts)
                {
                    foreach (PublicWitnessingReservation publicWitnessingReservation in JWSchedulerDataObject.PublicWitnessingReservations.Where(x => x.ShiftID == publicWitnessingShift.ID).ToList())
                    {
                        JWSchedulerDataObject.RemovePublicWitnessingReservation(publicWitnessingReservation.ID, false);
                    }
                }

                // Reservations are removed before the location, while its shifts are still
                // reachable through SelectedPublicWitnessingLocation.
                JWSchedulerDataObject.RemovePublicWitnessingLocation(SelectedPublicWitnessingLocation.ID, false);
                SelectedPublicWitnessingLocation = null;
                SelectedPublicWitnessingShift = null;

                RaisePropertyChanged("PublicWitnessingLocationsListFiltered");
            }
        }

        public ICommand AddPublicWitnessingShift
        {
            get
            {
                return new RelayCommand(AddPublicWitnessingShiftExecute, CanAddPublicWitnessingShiftExecute);
            }
        }
        /// <summary>
        /// Needs a location open in the editor, plus the status and access checks. The tier limit
        /// is enforced when the command runs.
        /// </summary>
        private bool CanAddPublicWitnessingShiftExecute()
        {
            return SelectedPublicWitnessingLocation != null 
                && JWSchedulerDataObject.ProgramStatus != ProgramStatusTypes.FreeVersion
                && JWSchedulerDataObject.UserAccess.SchedulePublicWitnessingAccess == ViewAccessTypes.Edit;
        }
        /// <summary>
        /// Adds a shift to the editor's location and selects it. The Individual and
        /// CongregationStandard tiers allow one shift per location, and an existing shift blocks
        /// another there.
        /// </summary>
        private void AddPublicWitnessingShiftExecute()
        {
            if ((JWSchedulerDataObject.ProgramStatus == ProgramStatusTypes.Individual) || (JWSchedulerDataObject.ProgramStatus == ProgramStatusTypes.CongregationStandard))
            {
                if (SelectedPublicWitnessingLocation.PublicWitnessingShifts.Count >= 1)
                {
                    CustomMessageInformationSmallView supportView = new CustomMessageInformationSmallView(JWSchedulerDataObject.ProgramUI.FeatureAvailableInCongregationPremium);
                    supportView.Owner = Application.Current.MainWindow; supportView.DataContext = this; supportView.ShowDialog();
                    return;
                }
            }

            // With no shift selected, the new shift gets today's weekday and no times. Such a
            // shift does not appear in the schedule until both times are set.
            int dayOfWeek = (int)DateTime.Now.DayOfWeek;
            DateTime? startTime = null;
            DateTime? endTime = null;
            // When a shift is selected, the new one takes its day. If that shift has an end time,
            // the new one starts there and lasts one hour; for example, a 10:00-11:00 shift leads
            // to 11:00-12:00.
            if (SelectedPublicWitnessingShift != null)
            {
                dayOfWeek = SelectedPublicWitnessingShift.DayOfWeek;
                if (SelectedPublicWitnessingShift.EndTime != null)
                {
                    startTime = SelectedPublicWitnessingShift.EndTime; // Set the next start time to the end time of the selected shift
                    endTime = SelectedPublicWitnessingShift.EndTime.Value.AddHours(1);
                }
            }

            PublicWitnessingShift newPublicWitnessingShift = new PublicWitnessingShift
            {
                ID = JWSchedulerDataObject.PublicWitnessingShiftsNextID(),
                DayOfWeek = dayOfWeek,
                StartTime = startTime,
                EndTime = endTime,
                PublicWitnessingLocationID = SelectedPublicWitnessingLocation.ID
            };

            // The new shift is selected before it is added, then the sorted editor list is
            // rebuilt. Rebuilding the list raises the detail fields again.
            SelectedPublicWitnessingShift = newPublicWitnessingShift;
            SelectedPublicWitnessingLocation.AddPublicWitnessingShift(newPublicWitnessingShift);
            SelectedPublicWitnessingLocationPublicWitnessingShifts = SelectedPublicWitnessingLocation.PublicWitnessingShifts.OrderBy(x => x.DayOfWeek).ThenBy(x => x.StartTime).ToList();
        }

        public ICommand RemovePublicWitnessingShift
        {
            get
            {
                return new RelayCommand(RemovePublicWitnessingShiftExecute, CanRemovePublicWitnessingShiftExecute);
            }
        }
        /// <summary>
        /// Needs both a location and one of its shifts selected, plus the status and access checks.
        /// </summary>
        private bool CanRemovePublicWitnessingShiftExecute()
        {
            return SelectedPublicWitnessingLocation != null 
                && SelectedPublicWitnessingShift != null 
                && JWSchedulerDataObject.ProgramStatus != ProgramStatusTypes.FreeVersion
                && JWSchedulerDataObject.UserAccess.SchedulePublicWitnessingAccess == ViewAccessTypes.Edit;
        }
        /// <summary>
        /// After confirmation, removes every reservation on the selected shift across all dates,
        /// removes the shift from its location, clears the selection and rebuilds the sorted shift
        /// list.
        /// </summary>
        private void RemovePublicWitnessingShiftExecute()
        {
            CustomAreYouSure customAreYouSurePopupView = new CustomAreYouSure();
            customAreYouSurePopupView.Owner = Application.Current.MainWindow; customAreYouSurePopupView.DataContext = this;

            if (customAreYouSurePopupView.ShowDialog() == true)
            {
                // Remove the people in the shift
                foreach (PublicWitnessingReservation publicWitnessingReservation in JWSchedulerDataObject.PublicWitnessingReservations.Where(x => x.ShiftID == SelectedPublicWitnessingShift.ID).ToList())
                {
                    // Matched by shift ID alone, so past and future bookings on this shift are all
                    // removed.
                    JWSchedulerDataObject.RemovePublicWitnessingReservation(publicWitnessingReservation.ID, false);
                }

                // The shift is removed while it is still selected, because the selection is what
                // identifies which shift to remove.
                SelectedPublicWitnessingLocation.RemovePublicWitnessingShift(SelectedPublicWitnessingShift);
                SelectedPublicWitnessingShift = null;

                SelectedPublicWitnessingLocationPublicWitnessingShifts = SelectedPublicWitnessingLocation.PublicWitnessingShifts.OrderBy(x => x.DayOfWeek).ThenBy(x => x.StartTime).ToList();
            }
        }


        // Day buttons
        public ICommand SelectMondayAM
        {
            get
            {
                return new RelayCommand(SelectMondayAMExecute);
            }
        }
        /// <summary>
        /// Each day button sets the date to SelectedWeek plus the day offset and then the half-day.
        /// Monday uses offset 0, and the setters rebuild the location, shift and person lists.
        /// </summary>
        private void SelectMondayAMExecute()
        {
            // Setting the date before the half-day means a new day is first shown with the old
            // half and then with the new one.
            SelectedDate = SelectedWeek;
            SelectedTimeCategory = TimeCategories.AM;
        }

        public ICommand SelectMondayPM
        {
            get
            {
                return new RelayCommand(SelectMondayPMExecute);
            }
        }
        private void SelectMondayPMExecute()
        {
            SelectedDate = SelectedWeek;
            SelectedTimeCategory = TimeCategories.PM;
        }

        public ICommand SelectTuesdayAM
        {
            get
            {
                return new RelayCommand(SelectTuesdayAMExecute);
            }
        }
        private void SelectTuesdayAMExecute()
        {
            SelectedDate = SelectedWeek.AddDays(1);
            SelectedTimeCategory = TimeCategories.AM;
        }

        public ICommand SelectTuesdayPM
        {
            get
            {
                return new RelayCommand(SelectTuesdayPMExecute);
            }
        }
        private void SelectTuesdayPMExecute()
        {
            SelectedDate = SelectedWeek.AddDays(1);
            SelectedTimeCategory = TimeCategories.PM;
        }

        public ICommand SelectWednesdayAM
        {
            get
            {
                return new RelayCommand(SelectWednesdayAMExecute);
            }
        }
        private void SelectWednesdayAMExecute()
        {
            SelectedDate = SelectedWeek.AddDays(2);
            SelectedTimeCategory = TimeCategories.AM;
        }

        public ICommand SelectWednesdayPM
        {
            get
            {
                return new RelayCommand(SelectWednesdayPMExecute);
            }
        }
        private void SelectWednesdayPMExecute()
        {
            SelectedDate = SelectedWeek.AddDays(2);
            SelectedTimeCategory = TimeCategories.PM;
        }

        public ICommand SelectThursdayAM
        {
            get
            {
                return new RelayCommand(SelectThursdayAMExecute);
            }
        }
        private void SelectThursdayAMExecute()
        {
            SelectedDate = SelectedWeek.AddDays(3);
            SelectedTimeCategory = TimeCategories.AM;
        }

        public ICommand SelectThursdayPM
        {
            get
            {
                return new RelayCommand(SelectThursdayPMExecute);
            }
        }
        private void SelectThursdayPMExecute()
        {
            SelectedDate = SelectedWeek.AddDays(3);
            SelectedTimeCategory = TimeCategories.PM;
        }

        public ICommand SelectFridayAM
        {
            get
            {
                return new RelayCommand(SelectFridayAMExecute);
            }
        }
        private void SelectFridayAMExecute()
        {
            SelectedDate = SelectedWeek.AddDays(4);
            SelectedTimeCategory = TimeCategories.AM;
        }

        public ICommand SelectFridayPM
        {
            get
            {
                return new RelayCommand(SelectFridayPMExecute);
            }
        }
        private void SelectFridayPMExecute()
        {
            SelectedDate = SelectedWeek.AddDays(4);
            SelectedTimeCategory = TimeCategories.PM;
        }

        public ICommand SelectSaturdayAM
        {
            get
            {
                return new RelayCommand(SelectSaturdayAMExecute);
            }
        }
        private void SelectSaturdayAMExecute()
        {
            SelectedDate = SelectedWeek.AddDays(5);
            SelectedTimeCategory = TimeCategories.AM;
        }

        public ICommand SelectSaturdayPM
        {
            get
            {
                return new RelayCommand(SelectSaturdayPMExecute);
            }
        }
        private void SelectSaturdayPMExecute()
        {
            SelectedDate = SelectedWeek.AddDays(5);
            SelectedTimeCategory = TimeCategories.PM;
        }

        public ICommand SelectSundayAM
        {
            get
            {
                return new RelayCommand(SelectSundayAMExecute);
            }
        }
        private void SelectSundayAMExecute()
        {
            SelectedDate = SelectedWeek.AddDays(6);
            SelectedTimeCategory = TimeCategories.AM;
        }

        public ICommand SelectSundayPM
        {
            get
            {
                return new RelayCommand(SelectSundayPMExecute);
            }
        }
        private void SelectSundayPMExecute()
        {
            // Sunday is offset 6, the last day of the seven-day week that starts at SelectedWeek.
            SelectedDate = SelectedWeek.AddDays(6);
            SelectedTimeCategory = TimeCategories.PM;
        }
        #endregion
    }
}
