/*
 * Shows and edits cleaning assignments. It builds a grid of weekly rows from the shared
 * JWSchedulerDataObject and lets the user pick, through a modal dialog, a person, field service
 * group, other group or neighbor congregation for one of eight cleaning slots. It can also fill or
 * clear slots in bulk. SetCleaningSchedule is the hub: every command that changes Duties ends by
 * calling it, which rebuilds CleaningSchedule and reselects the row at or after the last selected
 * date. SetCleaningUsersList fills SelectDutyUserList, the candidate list that both the pick
 * dialog and SetAutoAssign read, with the least recently assigned candidate first. The
 * congregation's CleaningAssignBy value decides whether a week is one row covering seven days or
 * two rows, one per meeting.
 */
using JW_Scheduler.Helpers;
using JW_Scheduler.Models;
using static JW_Scheduler.UI_Objects.Enums;
using JW_Scheduler.Views.OtherViews;
using JW_Scheduler.Views.ScheduleViews;
using MicroMvvm;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace JW_Scheduler.ViewModels
{
    /// <summary>
    /// View model shared by the schedule view and every dialog it opens. Each dialog gets this
    /// object as its DataContext, so SelectedUser, SelectedAssignToTypeIndex, the period and the
    /// AutoAssign flags live here and keep their values from one dialog opening to the next.
    /// </summary>
    class CleaningScheduleViewModel : ObservableObject
    {
        /// <summary>
        /// Only keeps the shared data object; CleaningSchedule stays an empty collection until
        /// SetCleaningSchedule is called.
        /// </summary>
        public CleaningScheduleViewModel(JWSchedulerDataObject jwSchedulerDataObject)
        {
            JWSchedulerDataObject = jwSchedulerDataObject;
        }

        /// <summary>
        /// Every lookup, name resolution and duty change in this class goes through this object, so
        /// Duties, Persons, groups and congregation settings are read fresh each time rather than
        /// cached here.
        /// </summary>
        public JWSchedulerDataObject JWSchedulerDataObject { get; }

        /// <summary>
        /// SetCleaningSchedule replaces this collection as a whole rather than editing it in place,
        /// so bound views pick up a rebuild through the setter's change notification.
        /// </summary>
        private ObservableCollection<DisplayCleaning> _cleaningSchedule = new ObservableCollection<DisplayCleaning>();
        public ObservableCollection<DisplayCleaning> CleaningSchedule
        {
            get { return _cleaningSchedule; }
            set
            {
                if (_cleaningSchedule != value)
                {
                    _cleaningSchedule = value;
                    RaisePropertyChanged("CleaningSchedule");
                }
            }
        }

        private DisplayCleaning _selectedDisplayCleaningSchedule;
        /// <summary>
        /// Row chosen in the grid; commands that work on a date read its Date, and the pick and
        /// auto-assign commands are disabled while it is null.
        /// </summary>
        public DisplayCleaning SelectedDisplayCleaningSchedule
        {
            get { return _selectedDisplayCleaningSchedule; }
            set
            {
                if (_selectedDisplayCleaningSchedule != value)
                {
                    _selectedDisplayCleaningSchedule = value;
                    // The header date, the event name and the enabled state are all derived from
                    // the selection, so each is announced here; without these the view would keep
                    // showing values from the previously selected row.
                    RaisePropertyChanged("SelectedDisplayCleaningSchedule");
                    RaisePropertyChanged("IsSelectedDisplayCleaningScheduleSelected");
                    RaisePropertyChanged("DisplayDate");
                    RaisePropertyChanged("SpecialEventName");

                    // Remembers the row's date so SetCleaningSchedule can reselect the same row
                    // after a rebuild; setting null leaves the remembered date as it was.
                    if (value != null)
                        _selectedDate = value.Date;
                }
            }
        }
        /// <summary>
        /// Lets the view enable or show parts that need a selected row without a converter.
        /// </summary>
        public bool IsSelectedDisplayCleaningScheduleSelected
        {
            get { return SelectedDisplayCleaningSchedule != null; }
        }

        /// <summary>
        /// Reads and writes the congregation's stored CleaningAssignBy value directly on the shared
        /// congregation object. A change rebuilds the grid because both the number of rows per week
        /// and their display dates depend on it.
        /// </summary>
        public int SelectedAssignByIndex
        {
            get { return JWSchedulerDataObject.Congregation.CleaningAssignBy; }
            set
            {
                if (JWSchedulerDataObject.Congregation.CleaningAssignBy != value)
                {
                    JWSchedulerDataObject.Congregation.CleaningAssignBy = value;
                    SetCleaningSchedule();
                }
            }
        }

        private JW_Scheduler.Models.SelectDutyPersonItem _selectedUser;
        /// <summary>
        /// Candidate chosen in the pick dialog. Null means no assignee: accepting the dialog with
        /// null removes the slot's existing duty and adds nothing.
        /// </summary>
        public JW_Scheduler.Models.SelectDutyPersonItem SelectedUser
        {
            get { return _selectedUser; }
            set
            {
                if (_selectedUser != value)
                {
                    _selectedUser = value;
                    RaisePropertyChanged("SelectedUser");
                    RaisePropertyChanged("IsUserSelected");
                }
            }
        }
        /// <summary>
        /// Bound by the dialog to enable controls that need a chosen candidate.
        /// </summary>
        public bool IsUserSelected
        {
            get { return SelectedUser != null; }
        }

        private ObservableCollection<JW_Scheduler.Models.SelectDutyPersonItem> _selectDutyUserList = new ObservableCollection<JW_Scheduler.Models.SelectDutyPersonItem>();
        /// <summary>
        /// Rebuilt by SetCleaningUsersList. The pick dialog binds to it, and SetAutoAssign takes
        /// its first entry as the choice for each slot.
        /// </summary>
        public ObservableCollection<JW_Scheduler.Models.SelectDutyPersonItem> SelectDutyUserList
        {
            get { return _selectDutyUserList; }
            set
            {
                if (_selectDutyUserList != value)
                {
                    _selectDutyUserList = value;
                    RaisePropertyChanged("SelectDutyUserList");
                }
            }
        }

        /// <summary>
        /// Index that is cast to DutyAssignedToTypes. It is not reset between dialogs, so a slot
        /// with no existing duty opens with whichever kind was chosen last.
        /// </summary>
        private int _selectedAssignToTypeIndex;
        public int SelectedAssignToTypeIndex
        {
            get { return _selectedAssignToTypeIndex; }
            set
            {
                if (_selectedAssignToTypeIndex != value)
                {
                    _selectedAssignToTypeIndex = value;
                    RaisePropertyChanged("SelectedAssignToTypeIndex");
                    RaisePropertyChanged("SelectedAssignToType");

                    // Each change of assignee kind refills the candidate list for the row and slot
                    // currently open in the dialog, using SelectedDutyType. That is why the Select
                    // commands set SelectedDutyType before they touch this index.
                    SetCleaningUsersList(SelectedDisplayCleaningSchedule.Date, SelectedDutyType, (DutyAssignedToTypes)value);
                }
            }
        }
        /// <summary>
        /// Typed view of the same index, announced together with it by the setter.
        /// </summary>
        public DutyAssignedToTypes SelectedAssignToType
        {
            get { return (DutyAssignedToTypes)SelectedAssignToTypeIndex; }
        }

        /// <summary>
        /// Slot being edited. The Select commands set it first, because both the assign-to setter
        /// and SetCleaningUsersList read it to decide which eligibility flag and history apply.
        /// </summary>
        public DutyTypes SelectedDutyType { get; set; }
        /// <summary>
        /// Congregation's name for the cleaning type of the slot being edited. Both slots of a type
        /// get the same name, for example CleaningType1U1 and CleaningType1U2 both use
        /// Congregation.CleaningType1.
        /// </summary>
        public string SelectedTypeName { get; set; }

        /// <summary>
        /// Event label for the selected row. The event type is mapped through EventTypeToIndex into
        /// the localized EventTypes list and wrapped in parentheses, so a found event yields "(" +
        /// name + ")". No selection or no event gives an empty string.
        /// </summary>
        public string SpecialEventName
        {
            get
            {
                if (SelectedDisplayCleaningSchedule != null)
                {
                    // Monday rows stand for the midweek meeting and any other row for the weekend,
                    // matching how SetCleaningSchedule dates its rows. In FixedDaysOfWeek mode
                    // every row is a Monday, so only midweek events are shown there.
                    if (SelectedDisplayCleaningSchedule.Date.DayOfWeek == DayOfWeek.Monday)
                    {
                        CongregationEvent singleEvent = JWSchedulerDataObject.GetEventThisMidweek(SelectedDisplayCleaningSchedule.Date);
                        if (singleEvent != null)
                            return "(" + JWSchedulerDataObject.ProgramUI.EventTypes[JWSchedulerDataObject.EventTypeToIndex(singleEvent.Type)] + ")";
                    }
                    else
                    {
                        CongregationEvent singleEvent = JWSchedulerDataObject.GetEventThisWeekend(SelectedDisplayCleaningSchedule.Date);
                        if (singleEvent != null)
                            return "(" + JWSchedulerDataObject.ProgramUI.EventTypes[JWSchedulerDataObject.EventTypeToIndex(singleEvent.Type)] + ")";
                    }
                }
                return "";
            }
        }

        /// <summary>
        /// Header text for the selected row. It uses the full month form (shortMonth false) and
        /// passes no event, so it skips the event-based date moves that GetDisplayDate applies to
        /// the grid's rows.
        /// </summary>
        public string DisplayDate
        {
            get
            {
                if (SelectedDisplayCleaningSchedule == null)
                    return "";
                return GetDisplayDate(SelectedDisplayCleaningSchedule.Date, false, null);
            }
        }

        /// <summary>
        /// Choices 1 through 12 for the auto-assign period; a new list is built on every read.
        /// </summary>
        public List<int> AutoAssignPeriodsAvailable
        {
            get { return Enumerable.Range(1, 12).ToList(); }
        }

        /// <summary>
        /// Defaults to 4. SetAutoAssign always steps through the period seven days at a time, so in
        /// meeting mode one step covers both a Monday row and a Saturday row.
        /// </summary>
        private int _selectedAutoAssignPeriod = 4;
        public int SelectedAutoAssignPeriod
        {
            get { return _selectedAutoAssignPeriod; }
            set
            {
                if (_selectedAutoAssignPeriod != value)
                {
                    _selectedAutoAssignPeriod = value;
                    RaisePropertyChanged("SelectedAutoAssignPeriod");
                }
            }
        }

        /// <summary>
        /// Label for the period selector: weeks when each row is a whole week, meetings when rows
        /// are per meeting.
        /// </summary>
        public string AutoAssignPeriodType
        {
            get
            {
                // Compares the stored int with the enum value, the same test GetDisplayDate and
                // SetCleaningSchedule make through SelectedAssignByIndex.
                if (JWSchedulerDataObject.Congregation.CleaningAssignBy == (int)CleaningAssignByTypes.FixedDaysOfWeek)
                    return JWSchedulerDataObject.ProgramUI.Weeks;
                else
                    return JWSchedulerDataObject.ProgramUI.Meetings;
            }
        }

        /// <summary>
        /// Which slots the auto-assign dialog fills, by default the first slot of types 1 and 2.
        /// AutoAssignExecute passes them to SetAutoAssign in slot order: type 1 first slot, type 1
        /// second slot, then types 2, 3 and 4.
        /// </summary>
        public bool AutoAssignCleaningType1U1 { get; set; } = true;
        public bool AutoAssignCleaningType1U2 { get; set; } = false;
        public bool AutoAssignCleaningType2U1 { get; set; } = true;
        public bool AutoAssignCleaningType2U2 { get; set; } = false;
        public bool AutoAssignCleaningType3U1 { get; set; } = false;
        public bool AutoAssignCleaningType3U2 { get; set; } = false;
        public bool AutoAssignCleaningType4U1 { get; set; } = false;
        public bool AutoAssignCleaningType4U2 { get; set; } = false;

        #region Methods

        /// <summary>
        /// Last selected row date. It starts at the current local time with its time of day, while
        /// row dates are midnights, so the first rebuild selects the first row dated after this
        /// moment rather than a row dated today.
        /// </summary>
        private DateTime _selectedDate = DateTime.Now;
        /// <summary>
        /// Rebuilds the whole grid from Duties. It walks weekly Mondays from about three months
        /// back to six months ahead and makes one row per Monday. In WeekendOrMidweekMeeting mode
        /// it adds a second row dated five days later for the weekend meeting. Each row holds the
        /// display names of whoever fills the eight slots on that exact date. The new collection
        /// replaces CleaningSchedule in one assignment, and the selection is then restored from
        /// _selectedDate.
        /// </summary>
        public void SetCleaningSchedule()
        {
            ObservableCollection<DisplayCleaning> tempCleaningSchedule =
                new ObservableCollection<DisplayCleaning>();

            // Starts from the Monday that GetNextWeekday yields for the date three months before
            // today's UTC date. Row dates therefore carry midnight times, which the later
            // exact-date comparisons rely on.
            DateTime startDate = HelperMethods.GetNextWeekday(DateTime.UtcNow.Date.AddMonths(-3), DayOfWeek.Monday);
            // Steps seven days at a time. The end test compares a midnight date with the current
            // UTC time, so a Monday falling on the day six months from now is still included; nine
            // months span roughly 39 or 40 Mondays.
            for (DateTime date = startDate; date <= DateTime.UtcNow.AddMonths(6); date = date.AddDays(7))
            {
                // Midweek event for this week, used for the row's display date and its HasEvent
                // flag.
                CongregationEvent congregationEvent = JWSchedulerDataObject.GetEventThisMidweek(date);
                // One lookup per slot on this exact calendar day. A duty counts only if it names a
                // user (UserID not 0) or a neighbor congregation; if several match, the first in
                // Duties wins. The locals number the slots in order: U1 and U2 are type 1's two
                // slots, U3 and U4 type 2's, U5 and U6 type 3's, U7 and U8 type 4's.
                Duty existingCleaningDutyU1 = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == date.Date && (x.UserID != 0 || x.NeighborCongregationID != "") && x.Type == DutyTypes.CleaningType1U1);
                Duty existingCleaningDutyU2 = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == date.Date && (x.UserID != 0 || x.NeighborCongregationID != "") && x.Type == DutyTypes.CleaningType1U2);
                Duty existingCleaningDutyU3 = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == date.Date && (x.UserID != 0 || x.NeighborCongregationID != "") && x.Type == DutyTypes.CleaningType2U1);
                Duty existingCleaningDutyU4 = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == date.Date && (x.UserID != 0 || x.NeighborCongregationID != "") && x.Type == DutyTypes.CleaningType2U2);
                Duty existingCleaningDutyU5 = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == date.Date && (x.UserID != 0 || x.NeighborCongregationID != "") && x.Type == DutyTypes.CleaningType3U1);
                Duty existingCleaningDutyU6 = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == date.Date && (x.UserID != 0 || x.NeighborCongregationID != "") && x.Type == DutyTypes.CleaningType3U2);
                Duty existingCleaningDutyU7 = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == date.Date && (x.UserID != 0 || x.NeighborCongregationID != "") && x.Type == DutyTypes.CleaningType4U1);
                Duty existingCleaningDutyU8 = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == date.Date && (x.UserID != 0 || x.NeighborCongregationID != "") && x.Type == DutyTypes.CleaningType4U2);

                // An empty string is what the grid shows for a slot with no counted duty.
                string cleaningTypeU1 = "";
                string cleaningTypeU2 = "";
                string cleaningTypeU3 = "";
                string cleaningTypeU4 = "";
                string cleaningTypeU5 = "";
                string cleaningTypeU6 = "";
                string cleaningTypeU7 = "";
                string cleaningTypeU8 = "";

                // The name source depends on the duty's AssignTo kind. Persons, field service
                // groups and other groups are looked up by UserID, and neighbor congregations by
                // NeighborCongregationID. An AssignTo outside these four leaves the cell empty.
                // The same resolution repeats for every slot below.
                if (existingCleaningDutyU1 != null)
                {
                    if (existingCleaningDutyU1.AssignTo == DutyAssignedToTypes.Person)
                        cleaningTypeU1 = JWSchedulerDataObject.GetPersonDisplayName(existingCleaningDutyU1.UserID);
                    else if (existingCleaningDutyU1.AssignTo == DutyAssignedToTypes.FieldServiceGroup)
                        cleaningTypeU1 = JWSchedulerDataObject.GetFieldServiceGroupName(existingCleaningDutyU1.UserID);
                    else if (existingCleaningDutyU1.AssignTo == DutyAssignedToTypes.OtherGroup)
                        cleaningTypeU1 = JWSchedulerDataObject.GetOtherGroupName(existingCleaningDutyU1.UserID);
                    else if (existingCleaningDutyU1.AssignTo == DutyAssignedToTypes.NeighborCongregation)
                        cleaningTypeU1 = JWSchedulerDataObject.GetPublicSpeakerCongregationName(existingCleaningDutyU1.NeighborCongregationID);
                }
                if (existingCleaningDutyU2 != null)
                {
                    if (existingCleaningDutyU2.AssignTo == DutyAssignedToTypes.Person)
                        cleaningTypeU2 = JWSchedulerDataObject.GetPersonDisplayName(existingCleaningDutyU2.UserID);
                    else if (existingCleaningDutyU2.AssignTo == DutyAssignedToTypes.FieldServiceGroup)
                        cleaningTypeU2 = JWSchedulerDataObject.GetFieldServiceGroupName(existingCleaningDutyU2.UserID);
                    else if (existingCleaningDutyU2.AssignTo == DutyAssignedToTypes.OtherGroup)
                        cleaningTypeU2 = JWSchedulerDataObject.GetOtherGroupName(existingCleaningDutyU2.UserID);
                    else if (existingCleaningDutyU2.AssignTo == DutyAssignedToTypes.NeighborCongregation)
                        cleaningTypeU2 = JWSchedulerDataObject.GetPublicSpeakerCongregationName(existingCleaningDutyU2.NeighborCongregationID);
                }
                if (existingCleaningDutyU3 != null)
                {
                    if (existingCleaningDutyU3.AssignTo == DutyAssignedToTypes.Person)
                        cleaningTypeU3 = JWSchedulerDataObject.GetPersonDisplayName(existingCleaningDutyU3.UserID);
                    else if (existingCleaningDutyU3.AssignTo == DutyAssignedToTypes.FieldServiceGroup)
                        cleaningTypeU3 = JWSchedulerDataObject.GetFieldServiceGroupName(existingCleaningDutyU3.UserID);
                    else if (existingCleaningDutyU3.AssignTo == DutyAssignedToTypes.OtherGroup)
                        cleaningTypeU3 = JWSchedulerDataObject.GetOtherGroupName(existingCleaningDutyU3.UserID);
                    else if (existingCleaningDutyU3.AssignTo == DutyAssignedToTypes.NeighborCongregation)
                        cleaningTypeU3 = JWSchedulerDataObject.GetPublicSpeakerCongregationName(existingCleaningDutyU3.NeighborCongregationID);
                }
                if (existingCleaningDutyU4 != null)
                {
                    if (existingCleaningDutyU4.AssignTo == DutyAssignedToTypes.Person)
                        cleaningTypeU4 = JWSchedulerDataObject.GetPersonDisplayName(existingCleaningDutyU4.UserID);
                    else if (existingCleaningDutyU4.AssignTo == DutyAssignedToTypes.FieldServiceGroup)
                        cleaningTypeU4 = JWSchedulerDataObject.GetFieldServiceGroupName(existingCleaningDutyU4.UserID);
                    else if (existingCleaningDutyU4.AssignTo == DutyAssignedToTypes.OtherGroup)
                        cleaningTypeU4 = JWSchedulerDataObject.GetOtherGroupName(existingCleaningDutyU4.UserID);
                    else if (existingCleaningDutyU4.AssignTo == DutyAssignedToTypes.NeighborCongregation)
                        cleaningTypeU4 = JWSchedulerDataObject.GetPublicSpeakerCongregationName(existingCleaningDutyU4.NeighborCongregationID);
                }
                if (existingCleaningDutyU5 != null)
                {
                    if (existingCleaningDutyU5.AssignTo == DutyAssignedToTypes.Person)
                        cleaningTypeU5 = JWSchedulerDataObject.GetPersonDisplayName(existingCleaningDutyU5.UserID);
                    else if (existingCleaningDutyU5.AssignTo == DutyAssignedToTypes.FieldServiceGroup)
                        cleaningTypeU5 = JWSchedulerDataObject.GetFieldServiceGroupName(existingCleaningDutyU5.UserID);
                    else if (existingCleaningDutyU5.AssignTo == DutyAssignedToTypes.OtherGroup)
                        cleaningTypeU5 = JWSchedulerDataObject.GetOtherGroupName(existingCleaningDutyU5.UserID);
                    else if (existingCleaningDutyU5.AssignTo == DutyAssignedToTypes.NeighborCongregation)
                        cleaningTypeU5 = JWSchedulerDataObject.GetPublicSpeakerCongregationName(existingCleaningDutyU5.NeighborCongregationID);
                }
                if (existingCleaningDutyU6 != null)
                {
                    if (existingCleaningDutyU6.AssignTo == DutyAssignedToTypes.Person)
                        cleaningTypeU6 = JWSchedulerDataObject.GetPersonDisplayName(existingCleaningDutyU6.UserID);
                    else if (existingCleaningDutyU6.AssignTo == DutyAssignedToTypes.FieldServiceGroup)
                        cleaningTypeU6 = JWSchedulerDataObject.GetFieldServiceGroupName(existingCleaningDutyU6.UserID);
                    else if (existingCleaningDutyU6.AssignTo == DutyAssignedToTypes.OtherGroup)
                        cleaningTypeU6 = JWSchedulerDataObject.GetOtherGroupName(existingCleaningDutyU6.UserID);
                    else if (existingCleaningDutyU6.AssignTo == DutyAssignedToTypes.NeighborCongregation)
                        cleaningTypeU6 = JWSchedulerDataObject.GetPublicSpeakerCongregationName(existingCleaningDutyU6.NeighborCongregationID);
                }
                if (existingCleaningDutyU7 != null)
                {
                    if (existingCleaningDutyU7.AssignTo == DutyAssignedToTypes.Person)
                        cleaningTypeU7 = JWSchedulerDataObject.GetPersonDisplayName(existingCleaningDutyU7.UserID);
                    else if (existingCleaningDutyU7.AssignTo == DutyAssignedToTypes.FieldServiceGroup)
                        cleaningTypeU7 = JWSchedulerDataObject.GetFieldServiceGroupName(existingCleaningDutyU7.UserID);
                    else if (existingCleaningDutyU7.AssignTo == DutyAssignedToTypes.OtherGroup)
                        cleaningTypeU7 = JWSchedulerDataObject.GetOtherGroupName(existingCleaningDutyU7.UserID);
                    else if (existingCleaningDutyU7.AssignTo == DutyAssignedToTypes.NeighborCongregation)
                        cleaningTypeU7 = JWSchedulerDataObject.GetPublicSpeakerCongregationName(existingCleaningDutyU7.NeighborCongregationID);
                }
                if (existingCleaningDutyU8 != null)
                {
                    if (existingCleaningDutyU8.AssignTo == DutyAssignedToTypes.Person)
                        cleaningTypeU8 = JWSchedulerDataObject.GetPersonDisplayName(existingCleaningDutyU8.UserID);
                    else if (existingCleaningDutyU8.AssignTo == DutyAssignedToTypes.FieldServiceGroup)
                        cleaningTypeU8 = JWSchedulerDataObject.GetFieldServiceGroupName(existingCleaningDutyU8.UserID);
                    else if (existingCleaningDutyU8.AssignTo == DutyAssignedToTypes.OtherGroup)
                        cleaningTypeU8 = JWSchedulerDataObject.GetOtherGroupName(existingCleaningDutyU8.UserID);
                    else if (existingCleaningDutyU8.AssignTo == DutyAssignedToTypes.NeighborCongregation)
                        cleaningTypeU8 = JWSchedulerDataObject.GetPublicSpeakerCongregationName(existingCleaningDutyU8.NeighborCongregationID);
                }

                // Date is the Monday at midnight. The Select commands and ClearAll later match
                // duties against it, so it has to equal the date the duties were stored under.
                // DisplayDate uses the short month form for the grid.
                tempCleaningSchedule.Add(new DisplayCleaning()
                {
                    Date = date,
                    DisplayDate = GetDisplayDate(date, true, congregationEvent),
                    HasEvent = congregationEvent != null,
                    CleaningType1U1 = cleaningTypeU1,
                    CleaningType1U2 = cleaningTypeU2,
                    CleaningType2U1 = cleaningTypeU3,
                    CleaningType2U2 = cleaningTypeU4,
                    CleaningType3U1 = cleaningTypeU5,
                    CleaningType3U2 = cleaningTypeU6,
                    CleaningType4U1 = cleaningTypeU7,
                    CleaningType4U2 = cleaningTypeU8
                });

                // Meeting mode adds a second row for the same week, with all eight lookups and
                // name resolutions redone against the weekend date.
                if (SelectedAssignByIndex == (int)CleaningAssignByTypes.WeekendOrMidweekMeeting)
                {
                    // A Monday plus five days is that week's Saturday. Weekend duties are stored
                    // under this date, and GetDisplayDate hands it to
                    // SaturdayDateToCongregationWeekendMeetingDateTime.
                    DateTime weekendDate = date.AddDays(5);
                    // Replaces the midweek event in the reused variable with the weekend event for
                    // this row.
                    congregationEvent = JWSchedulerDataObject.GetEventThisWeekend(weekendDate);
                    existingCleaningDutyU1 = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == weekendDate.Date && (x.UserID != 0 || x.NeighborCongregationID != "") && x.Type == DutyTypes.CleaningType1U1);
                    existingCleaningDutyU2 = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == weekendDate.Date && (x.UserID != 0 || x.NeighborCongregationID != "") && x.Type == DutyTypes.CleaningType1U2);
                    existingCleaningDutyU3 = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == weekendDate.Date && (x.UserID != 0 || x.NeighborCongregationID != "") && x.Type == DutyTypes.CleaningType2U1);
                    existingCleaningDutyU4 = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == weekendDate.Date && (x.UserID != 0 || x.NeighborCongregationID != "") && x.Type == DutyTypes.CleaningType2U2);
                    existingCleaningDutyU5 = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == weekendDate.Date && (x.UserID != 0 || x.NeighborCongregationID != "") && x.Type == DutyTypes.CleaningType3U1);
                    existingCleaningDutyU6 = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == weekendDate.Date && (x.UserID != 0 || x.NeighborCongregationID != "") && x.Type == DutyTypes.CleaningType3U2);
                    existingCleaningDutyU7 = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == weekendDate.Date && (x.UserID != 0 || x.NeighborCongregationID != "") && x.Type == DutyTypes.CleaningType4U1);
                    existingCleaningDutyU8 = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == weekendDate.Date && (x.UserID != 0 || x.NeighborCongregationID != "") && x.Type == DutyTypes.CleaningType4U2);

                    // Reset so a slot name found for Monday doesn't carry over into the Saturday
                    // row when the Saturday has no counted duty.
                    cleaningTypeU1 = "";
                    cleaningTypeU2 = "";
                    cleaningTypeU3 = "";
                    cleaningTypeU4 = "";
                    cleaningTypeU5 = "";
                    cleaningTypeU6 = "";
                    cleaningTypeU7 = "";
                    cleaningTypeU8 = "";

                    if (existingCleaningDutyU1 != null)
                    {
                        if (existingCleaningDutyU1.AssignTo == DutyAssignedToTypes.Person)
                            cleaningTypeU1 = JWSchedulerDataObject.GetPersonDisplayName(existingCleaningDutyU1.UserID);
                        else if (existingCleaningDutyU1.AssignTo == DutyAssignedToTypes.FieldServiceGroup)
                            cleaningTypeU1 = JWSchedulerDataObject.GetFieldServiceGroupName(existingCleaningDutyU1.UserID);
                        else if (existingCleaningDutyU1.AssignTo == DutyAssignedToTypes.OtherGroup)
                            cleaningTypeU1 = JWSchedulerDataObject.GetOtherGroupName(existingCleaningDutyU1.UserID);
                        else if (existingCleaningDutyU1.AssignTo == DutyAssignedToTypes.NeighborCongregation)
                            cleaningTypeU1 = JWSchedulerDataObject.GetPublicSpeakerCongregationName(existingCleaningDutyU1.NeighborCongregationID);
                    }
                    if (existingCleaningDutyU2 != null)
                    {
                        if (existingCleaningDutyU2.AssignTo == DutyAssignedToTypes.Person)
                            cleaningTypeU2 = JWSchedulerDataObject.GetPersonDisplayName(existingCleaningDutyU2.UserID);
                        else if (existingCleaningDutyU2.AssignTo == DutyAssignedToTypes.FieldServiceGroup)
                            cleaningTypeU2 = JWSchedulerDataObject.GetFieldServiceGroupName(existingCleaningDutyU2.UserID);
                        else if (existingCleaningDutyU2.AssignTo == DutyAssignedToTypes.OtherGroup)
                            cleaningTypeU2 = JWSchedulerDataObject.GetOtherGroupName(existingCleaningDutyU2.UserID);
                        else if (existingCleaningDutyU2.AssignTo == DutyAssignedToTypes.NeighborCongregation)
                            cleaningTypeU2 = JWSchedulerDataObject.GetPublicSpeakerCongregationName(existingCleaningDutyU2.NeighborCongregationID);
                    }
                    if (existingCleaningDutyU3 != null)
                    {
                        if (existingCleaningDutyU3.AssignTo == DutyAssignedToTypes.Person)
                            cleaningTypeU3 = JWSchedulerDataObject.GetPersonDisplayName(existingCleaningDutyU3.UserID);
                        else if (existingCleaningDutyU3.AssignTo == DutyAssignedToTypes.FieldServiceGroup)
                            cleaningTypeU3 = JWSchedulerDataObject.GetFieldServiceGroupName(existingCleaningDutyU3.UserID);
                        else if (existingCleaningDutyU3.AssignTo == DutyAssignedToTypes.OtherGroup)
                            cleaningTypeU3 = JWSchedulerDataObject.GetOtherGroupName(existingCleaningDutyU3.UserID);
                        else if (existingCleaningDutyU3.AssignTo == DutyAssignedToTypes.NeighborCongregation)
                            cleaningTypeU3 = JWSchedulerDataObject.GetPublicSpeakerCongregationName(existingCleaningDutyU3.NeighborCongregationID);
                    }
                    if (existingCleaningDutyU4 != null)
                    {
                        if (existingCleaningDutyU4.AssignTo == DutyAssignedToTypes.Person)
                            cleaningTypeU4 = JWSchedulerDataObject.GetPersonDisplayName(existingCleaningDutyU4.UserID);
                        else if (existingCleaningDutyU4.AssignTo == DutyAssignedToTypes.FieldServiceGroup)
                            cleaningTypeU4 = JWSchedulerDataObject.GetFieldServiceGroupName(existingCleaningDutyU4.UserID);
                        else if (existingCleaningDutyU4.AssignTo == DutyAssignedToTypes.OtherGroup)
                            cleaningTypeU4 = JWSchedulerDataObject.GetOtherGroupName(existingCleaningDutyU4.UserID);
                        else if (existingCleaningDutyU4.AssignTo == DutyAssignedToTypes.NeighborCongregation)
                            cleaningTypeU4 = JWSchedulerDataObject.GetPublicSpeakerCongregationName(existingCleaningDutyU4.NeighborCongregationID);
                    }
                    if (existingCleaningDutyU5 != null)
                    {
                        if (existingCleaningDutyU5.AssignTo == DutyAssignedToTypes.Person)
                            cleaningTypeU5 = JWSchedulerDataObject.GetPersonDisplayName(existingCleaningDutyU5.UserID);
                        else if (existingCleaningDutyU5.AssignTo == DutyAssignedToTypes.FieldServiceGroup)
                            cleaningTypeU5 = JWSchedulerDataObject.GetFieldServiceGroupName(existingCleaningDutyU5.UserID);
                        else if (existingCleaningDutyU5.AssignTo == DutyAssignedToTypes.OtherGroup)
                            cleaningTypeU5 = JWSchedulerDataObject.GetOtherGroupName(existingCleaningDutyU5.UserID);
                        else if (existingCleaningDutyU5.AssignTo == DutyAssignedToTypes.NeighborCongregation)
                            cleaningTypeU5 = JWSchedulerDataObject.GetPublicSpeakerCongregationName(existingCleaningDutyU5.NeighborCongregationID);
                    }
                    if (existingCleaningDutyU6 != null)
                    {
                        if (existingCleaningDutyU6.AssignTo == DutyAssignedToTypes.Person)
                            cleaningTypeU6 = JWSchedulerDataObject.GetPersonDisplayName(existingCleaningDutyU6.UserID);
                        else if (existingCleaningDutyU6.AssignTo == DutyAssignedToTypes.FieldServiceGroup)
                            cleaningTypeU6 = JWSchedulerDataObject.GetFieldServiceGroupName(existingCleaningDutyU6.UserID);
                        else if (existingCleaningDutyU6.AssignTo == DutyAssignedToTypes.OtherGroup)
                            cleaningTypeU6 = JWSchedulerDataObject.GetOtherGroupName(existingCleaningDutyU6.UserID);
                        else if (existingCleaningDutyU6.AssignTo == DutyAssignedToTypes.NeighborCongregation)
                            cleaningTypeU6 = JWSchedulerDataObject.GetPublicSpeakerCongregationName(existingCleaningDutyU6.NeighborCongregationID);
                    }
                    if (existingCleaningDutyU7 != null)
                    {
                        if (existingCleaningDutyU7.AssignTo == DutyAssignedToTypes.Person)
                            cleaningTypeU7 = JWSchedulerDataObject.GetPersonDisplayName(existingCleaningDutyU7.UserID);
                        else if (existingCleaningDutyU7.AssignTo == DutyAssignedToTypes.FieldServiceGroup)
                            cleaningTypeU7 = JWSchedulerDataObject.GetFieldServiceGroupName(existingCleaningDutyU7.UserID);
                        else if (existingCleaningDutyU7.AssignTo == DutyAssignedToTypes.OtherGroup)
                            cleaningTypeU7 = JWSchedulerDataObject.GetOtherGroupName(existingCleaningDutyU7.UserID);
                        else if (existingCleaningDutyU7.AssignTo == DutyAssignedToTypes.NeighborCongregation)
                            cleaningTypeU7 = JWSchedulerDataObject.GetPublicSpeakerCongregationName(existingCleaningDutyU7.NeighborCongregationID);
                    }
                    if (existingCleaningDutyU8 != null)
                    {
                        if (existingCleaningDutyU8.AssignTo == DutyAssignedToTypes.Person)
                            cleaningTypeU8 = JWSchedulerDataObject.GetPersonDisplayName(existingCleaningDutyU8.UserID);
                        else if (existingCleaningDutyU8.AssignTo == DutyAssignedToTypes.FieldServiceGroup)
                            cleaningTypeU8 = JWSchedulerDataObject.GetFieldServiceGroupName(existingCleaningDutyU8.UserID);
                        else if (existingCleaningDutyU8.AssignTo == DutyAssignedToTypes.OtherGroup)
                            cleaningTypeU8 = JWSchedulerDataObject.GetOtherGroupName(existingCleaningDutyU8.UserID);
                        else if (existingCleaningDutyU8.AssignTo == DutyAssignedToTypes.NeighborCongregation)
                            cleaningTypeU8 = JWSchedulerDataObject.GetPublicSpeakerCongregationName(existingCleaningDutyU8.NeighborCongregationID);
                    }

                    // Added right after its Monday row, so the collection stays in date order,
                    // which the FirstOrDefault reselection below depends on.
                    tempCleaningSchedule.Add(new DisplayCleaning()
                    {
                        Date = weekendDate,
                        DisplayDate = GetDisplayDate(weekendDate, true, congregationEvent),
                        HasEvent = congregationEvent != null,
                        CleaningType1U1 = cleaningTypeU1,
                        CleaningType1U2 = cleaningTypeU2,
                        CleaningType2U1 = cleaningTypeU3,
                        CleaningType2U2 = cleaningTypeU4,
                        CleaningType3U1 = cleaningTypeU5,
                        CleaningType3U2 = cleaningTypeU6,
                        CleaningType4U1 = cleaningTypeU7,
                        CleaningType4U2 = cleaningTypeU8
                    });
                }
            }

            // Assigning through the property raises the change notification, so the grid rebinds
            // once to the full set of rows.
            CleaningSchedule = tempCleaningSchedule;

            // Reselects the remembered row, or the first later row when that date is gone. If
            // every row is earlier, the selection becomes null and the commands that need a row
            // turn off. For example, after editing a Saturday row in meeting mode, the rebuild
            // reselects that Saturday because its Date equals _selectedDate exactly.
            SelectedDisplayCleaningSchedule = CleaningSchedule.FirstOrDefault(x => x.Date >= _selectedDate);
        }

        /// <summary>
        /// Formats one row's date. In FixedDaysOfWeek mode it is a range from the row date to six
        /// days later, so a Monday row runs through the following Sunday. Otherwise it is one
        /// meeting date, written with the ShortDateFormat setting and followed by the abbreviated
        /// day name in parentheses.
        /// </summary>
        private string GetDisplayDate(DateTime date, bool shortMonth, CongregationEvent congregationEvent)
        {
            if (SelectedAssignByIndex == (int)CleaningAssignByTypes.FixedDaysOfWeek)
            {
                // Range text comes from the helper using the user's DateRangeFormat and the
                // program language culture; shortMonth passes through unchanged.
                return HelperMethods.GetDateRangeString(date, date.AddDays(6), JWSchedulerDataObject.Settings.DateRangeFormat, JWSchedulerDataObject.ProgramLanguageCultureInfo, shortMonth, false);
            }
            else
            {
                // Monday rows stand for the midweek meeting. The helper turns the Monday into the
                // congregation's actual midweek meeting date.
                if (date.DayOfWeek == DayOfWeek.Monday)
                {
                    DateTime MeetingDate = HelperMethods.MondayDateToCongregationMidweekMeetingDateTime(date.Date, JWSchedulerDataObject);
                    // A MidweekNoMeeting event replaces the date with the Tuesday that
                    // GetNextWeekday gives from the Monday. A MeetingDayChange event moves it to
                    // the event's StartDate, but only when that start is a weekday, because
                    // weekend-dated changes belong to the Saturday row.
                    if (congregationEvent != null && congregationEvent.Type == EventTypes.MidweekNoMeeting)
                        MeetingDate = HelperMethods.GetNextWeekday(date.Date, DayOfWeek.Tuesday);
                    else if (congregationEvent?.Type == EventTypes.MeetingDayChange && congregationEvent != null && congregationEvent.StartDate != null &&
                        congregationEvent.StartDate.Value.DayOfWeek != DayOfWeek.Saturday && congregationEvent.StartDate.Value.DayOfWeek != DayOfWeek.Sunday)
                        MeetingDate = congregationEvent.StartDate.Value;

                    // The date part follows the user's ShortDateFormat, while the day name comes
                    // from the program language culture, so the two parts can follow different
                    // settings.
                    return MeetingDate.ToString(JWSchedulerDataObject.Settings.ShortDateFormat) + " (" + JWSchedulerDataObject.ProgramLanguageCultureInfo.DateTimeFormat.GetAbbreviatedDayName(MeetingDate.DayOfWeek) + ")";
                }
                else
                {
                    // Non-Monday rows are the Saturday rows. The helper maps the Saturday to the
                    // weekend meeting date from the congregation's settings, and only a
                    // MeetingDayChange starting on Saturday or Sunday overrides it.
                    DateTime MeetingDate = HelperMethods.SaturdayDateToCongregationWeekendMeetingDateTime(date.Date, JWSchedulerDataObject.Congregation);
                    if (congregationEvent?.Type == EventTypes.MeetingDayChange && congregationEvent != null && congregationEvent.StartDate != null &&
                        (congregationEvent.StartDate.Value.DayOfWeek == DayOfWeek.Saturday || congregationEvent.StartDate.Value.DayOfWeek == DayOfWeek.Sunday))
                        MeetingDate = congregationEvent.StartDate.Value;

                    return MeetingDate.ToString(JWSchedulerDataObject.Settings.ShortDateFormat) + " (" + JWSchedulerDataObject.ProgramLanguageCultureInfo.DateTimeFormat.GetAbbreviatedDayName(MeetingDate.DayOfWeek) + ")";
                }
            }
        }

        /// <summary>
        /// Fills SelectDutyUserList with candidates of the given kind for one slot, each tagged
        /// with the last date it held either slot of that cleaning type. Persons need the matching
        /// UseForCleaningType flag, while groups and neighbor congregations are all listed. With
        /// autoAssign true, persons and groups already holding any cleaning duty on this exact date
        /// are left out; neighbor congregations are not filtered that way.
        /// </summary>
        private void SetCleaningUsersList(DateTime date, DutyTypes cleaningType, DutyAssignedToTypes userType, bool autoAssign = false)
        {
            // Cleared first so that a kind matching none of the branches leaves an empty list
            // instead of the previous slot's candidates.
            SelectDutyUserList.Clear();

            if (userType == DutyAssignedToTypes.Person)
            {
                List<JW_Scheduler.Models.Person> personList = new List<JW_Scheduler.Models.Person>();
                // Both slots of a type share one eligibility flag: CleaningType1U1 and
                // CleaningType1U2 both require UseForCleaningType1. Candidates start sorted by
                // FullNameReverse, which the final stable sort keeps among ties.
                if (cleaningType == DutyTypes.CleaningType1U1 || cleaningType == DutyTypes.CleaningType1U2)
                    personList = JWSchedulerDataObject.Persons.Where(x => x.UseForCleaningType1 == true && (autoAssign == false || HasCleaningThisWeek(date, x.PersonID) == false)).OrderBy(x => x.FullNameReverse).ToList();
                else if (cleaningType == DutyTypes.CleaningType2U1 || cleaningType == DutyTypes.CleaningType2U2)
                    personList = JWSchedulerDataObject.Persons.Where(x => x.UseForCleaningType2 == true && (autoAssign == false || HasCleaningThisWeek(date, x.PersonID) == false)).OrderBy(x => x.FullNameReverse).ToList();
                else if (cleaningType == DutyTypes.CleaningType3U1 || cleaningType == DutyTypes.CleaningType3U2)
                    personList = JWSchedulerDataObject.Persons.Where(x => x.UseForCleaningType3 == true && (autoAssign == false || HasCleaningThisWeek(date, x.PersonID) == false)).OrderBy(x => x.FullNameReverse).ToList();
                else if (cleaningType == DutyTypes.CleaningType4U1 || cleaningType == DutyTypes.CleaningType4U2)
                    personList = JWSchedulerDataObject.Persons.Where(x => x.UseForCleaningType4 == true && (autoAssign == false || HasCleaningThisWeek(date, x.PersonID) == false)).OrderBy(x => x.FullNameReverse).ToList();

                // A cleaning type outside the four pairs leaves personList empty, so no candidates
                // are added.
                foreach (JW_Scheduler.Models.Person item in personList)
                {
                    // GroupID carries the PersonID here. Person and group candidates therefore
                    // share one numeric field, which becomes Duty.UserID when a duty is written.
                    SelectDutyUserList.Add(new JW_Scheduler.Models.SelectDutyPersonItem()
                    {
                        GroupID = item.PersonID,
                        Name = item.DisplayName,
                        RecentThisDuty = GetRecentCleaning(cleaningType, item.PersonID)
                    });
                }
            }
            else if (userType == DutyAssignedToTypes.FieldServiceGroup)
            {
                // Field service groups get the same same-day filter, keyed by group ID, and start
                // in name order.
                foreach (JW_Scheduler.Models.FieldServiceGroup item in JWSchedulerDataObject.FieldServiceGroups.Where(x => autoAssign == false || HasCleaningThisWeek(date, x.ID) == false).OrderBy(x => x.Name))
                {
                    SelectDutyUserList.Add(new JW_Scheduler.Models.SelectDutyPersonItem()
                    {
                        GroupID = item.ID,
                        Name = item.Name,
                        RecentThisDuty = GetRecentCleaning(cleaningType, item.ID)
                    });
                }
            }
            else if (userType == DutyAssignedToTypes.OtherGroup)
            {
                // Other groups are filtered and ordered like field service groups; their IDs land
                // in GroupID as well.
                foreach (JW_Scheduler.Models.OtherGroup item in JWSchedulerDataObject.OtherGroups.Where(x => autoAssign == false || HasCleaningThisWeek(date, x.ID) == false).OrderBy(x => x.Name))
                {
                    SelectDutyUserList.Add(new JW_Scheduler.Models.SelectDutyPersonItem()
                    {
                        GroupID = item.ID,
                        Name = item.Name,
                        RecentThisDuty = GetRecentCleaning(cleaningType, item.ID)
                    });
                }
            }
            else if (userType == DutyAssignedToTypes.NeighborCongregation)
            {
                // Neighbor congregations use their string ID. GetRecentCleaning is called with
                // userID 0 and that ID, so their history is matched on NeighborCongregationID
                // instead of UserID.
                foreach (JW_Scheduler.Models.PublicSpeakerCongregation item in JWSchedulerDataObject.PublicSpeakerCongregations.OrderBy(x => x.Name))
                {
                    SelectDutyUserList.Add(new JW_Scheduler.Models.SelectDutyPersonItem()
                    {
                        NeighborCongregationID = item.ID,
                        Name = item.Name,
                        RecentThisDuty = GetRecentCleaning(cleaningType, 0, item.ID)
                    });
                }
            }

            // Orders by last assignment date, oldest first. A null date (never assigned) sorts
            // before any date, and the sort is stable, so ties keep their name order. For example,
            // B never assigned, A last assigned five weeks ago and C two weeks ago gives B, A, C.
            // A new collection replaces the cleared one and raises the change notification.
            SelectDutyUserList = new ObservableCollection<SelectDutyPersonItem>(SelectDutyUserList.OrderBy(x => x.RecentThisDuty));
        }

        /// <summary>
        /// True when the id already holds any cleaning duty on the same calendar day; the whole
        /// week is not checked. The match is on UserID alone, whatever AssignTo kind the duty has.
        /// </summary>
        private bool HasCleaningThisWeek(DateTime date, int userID)
        {
            return JWSchedulerDataObject.Duties.Any(x => x.Date.Date == date.Date && x.UserID == userID && HelperMethods.IsCleaningDuty(x.Type));
        }

        /// <summary>
        /// Returns the latest date on which the user or congregation held either slot of
        /// cleaningType's cleaning type, or null if there is none. A non-blank
        /// neighborCongregationID switches the match from UserID to NeighborCongregationID. Duties
        /// is searched with no date limit, so a duty scheduled after today counts as the most
        /// recent.
        /// </summary>
        public DateTime? GetRecentCleaning(DutyTypes cleaningType, int userID, string neighborCongregationID = "")
        {
            Duty duty = null;

            if (cleaningType == DutyTypes.CleaningType1U1 || cleaningType == DutyTypes.CleaningType1U2)
            {
                // The U1 and U2 slots of a type are pooled, so a candidate who last held the
                // second slot ranks the same for the first slot.
                if (string.IsNullOrWhiteSpace(neighborCongregationID) == false)
                    duty = JWSchedulerDataObject.Duties.Where(x => x.NeighborCongregationID == neighborCongregationID && (x.Type == DutyTypes.CleaningType1U1 || x.Type == DutyTypes.CleaningType1U2)).OrderByDescending(d => d.Date).FirstOrDefault();
                else
                    duty = JWSchedulerDataObject.Duties.Where(x => x.UserID == userID && (x.Type == DutyTypes.CleaningType1U1 || x.Type == DutyTypes.CleaningType1U2)).OrderByDescending(d => d.Date).FirstOrDefault();
            }
            else if (cleaningType == DutyTypes.CleaningType2U1 || cleaningType == DutyTypes.CleaningType2U2)
            {
                if (string.IsNullOrWhiteSpace(neighborCongregationID) == false)
                    duty = JWSchedulerDataObject.Duties.Where(x => x.NeighborCongregationID == neighborCongregationID && (x.Type == DutyTypes.CleaningType2U1 || x.Type == DutyTypes.CleaningType2U2)).OrderByDescending(d => d.Date).FirstOrDefault();
                else
                    duty = JWSchedulerDataObject.Duties.Where(x => x.UserID == userID && (x.Type == DutyTypes.CleaningType2U1 || x.Type == DutyTypes.CleaningType2U2)).OrderByDescending(d => d.Date).FirstOrDefault();
            }
            else if (cleaningType == DutyTypes.CleaningType3U1 || cleaningType == DutyTypes.CleaningType3U2)
            {
                if (string.IsNullOrWhiteSpace(neighborCongregationID) == false)
                    duty = JWSchedulerDataObject.Duties.Where(x => x.NeighborCongregationID == neighborCongregationID && (x.Type == DutyTypes.CleaningType3U1 || x.Type == DutyTypes.CleaningType3U2)).OrderByDescending(d => d.Date).FirstOrDefault();
                else
                    duty = JWSchedulerDataObject.Duties.Where(x => x.UserID == userID && (x.Type == DutyTypes.CleaningType3U1 || x.Type == DutyTypes.CleaningType3U2)).OrderByDescending(d => d.Date).FirstOrDefault();
            }
            else
            {
                // Every type not matched above, including both type 4 slots, is checked against
                // type 4 history.
                if (string.IsNullOrWhiteSpace(neighborCongregationID) == false)
                    duty = JWSchedulerDataObject.Duties.Where(x => x.NeighborCongregationID == neighborCongregationID && (x.Type == DutyTypes.CleaningType4U1 || x.Type == DutyTypes.CleaningType4U2)).OrderByDescending(d => d.Date).FirstOrDefault();
                else
                    duty = JWSchedulerDataObject.Duties.Where(x => x.UserID == userID && (x.Type == DutyTypes.CleaningType4U1 || x.Type == DutyTypes.CleaningType4U2)).OrderByDescending(d => d.Date).FirstOrDefault();
            }

            // Null when nothing matched, which the candidate sort places first.
            return duty?.Date;
        }

        /// <summary>
        /// Clears the chosen types from startDate onward, then each week fills every ticked slot
        /// with the first candidate of a freshly built list. The loop includes its end date, so
        /// weeksToAutoAssign of 4 visits startDate and the dates 7, 14, 21 and 28 days later, five
        /// weeks in all. A slot with no eligible candidate is left empty.
        /// </summary>
        public void SetAutoAssign(DateTime startDate, int weeksToAutoAssign, DutyAssignedToTypes groupType, bool autoAssignCleaningType1Group1, bool autoAssignCleaningType1Group2, bool autoAssignCleaningType2Group1, bool autoAssignCleaningType2Group2, bool autoAssignCleaningType3Group1, bool autoAssignCleaningType3Group2, bool autoAssignCleaningType4Group1, bool autoAssignCleaningType4Group2)
        {
            // Removal runs before any assignment, so the cleared duties no longer count as recent
            // history or as same-day duties while candidates are ranked.
            ClearFutureDuties(startDate, autoAssignCleaningType1Group1, autoAssignCleaningType1Group2, autoAssignCleaningType2Group1, autoAssignCleaningType2Group2, autoAssignCleaningType3Group1, autoAssignCleaningType3Group2, autoAssignCleaningType4Group1, autoAssignCleaningType4Group2);

            for (DateTime date = startDate; date <= startDate.AddDays(7 * weeksToAutoAssign); date = date.AddDays(7))
            {
                // Slots are filled in a fixed order, type 1 first slot through type 4 second slot,
                // and each slot's choice can affect the ranking of the slots after it.
                if (autoAssignCleaningType1Group1)
                {
                    // The list is rebuilt for every slot with the same-day filter on. If
                    // AddUpdateDuty has stored the previous slot's duty in Duties, a candidate
                    // placed earlier on this date is excluded here and its recency has moved.
                    SetCleaningUsersList(date, DutyTypes.CleaningType1U1, groupType, true);
                    // The first entry is the least recently assigned eligible candidate. Both
                    // GroupID and NeighborCongregationID are copied, so a congregation pick stores
                    // its string ID and any other pick stores its numeric id.
                    if (SelectDutyUserList.Count > 0)
                        JWSchedulerDataObject.AddUpdateDuty(new Duty() { ID = JWSchedulerDataObject.DutyNextID(), Date = date, Type = DutyTypes.CleaningType1U1, UserID = SelectDutyUserList.FirstOrDefault().GroupID, NeighborCongregationID = SelectDutyUserList.FirstOrDefault().NeighborCongregationID, AssignTo = groupType }, false);
                }
                if (autoAssignCleaningType1Group2)
                {
                    SetCleaningUsersList(date, DutyTypes.CleaningType1U2, groupType, true);
                    if (SelectDutyUserList.Count > 0)
                        JWSchedulerDataObject.AddUpdateDuty(new Duty() { ID = JWSchedulerDataObject.DutyNextID(), Date = date, Type = DutyTypes.CleaningType1U2, UserID = SelectDutyUserList.FirstOrDefault().GroupID, NeighborCongregationID = SelectDutyUserList.FirstOrDefault().NeighborCongregationID, AssignTo = groupType }, false);
                }
                if (autoAssignCleaningType2Group1)
                {
                    SetCleaningUsersList(date, DutyTypes.CleaningType2U1, groupType, true);
                    if (SelectDutyUserList.Count > 0)
                        JWSchedulerDataObject.AddUpdateDuty(new Duty() { ID = JWSchedulerDataObject.DutyNextID(), Date = date, Type = DutyTypes.CleaningType2U1, UserID = SelectDutyUserList.FirstOrDefault().GroupID, NeighborCongregationID = SelectDutyUserList.FirstOrDefault().NeighborCongregationID, AssignTo = groupType }, false);
                }
                if (autoAssignCleaningType2Group2)
                {
                    SetCleaningUsersList(date, DutyTypes.CleaningType2U2, groupType, true);
                    if (SelectDutyUserList.Count > 0)
                        JWSchedulerDataObject.AddUpdateDuty(new Duty() { ID = JWSchedulerDataObject.DutyNextID(), Date = date, Type = DutyTypes.CleaningType2U2, UserID = SelectDutyUserList.FirstOrDefault().GroupID, NeighborCongregationID = SelectDutyUserList.FirstOrDefault().NeighborCongregationID, AssignTo = groupType }, false);
                }
                if (autoAssignCleaningType3Group1)
                {
                    SetCleaningUsersList(date, DutyTypes.CleaningType3U1, groupType, true);
                    if (SelectDutyUserList.Count > 0)
                        JWSchedulerDataObject.AddUpdateDuty(new Duty() { ID = JWSchedulerDataObject.DutyNextID(), Date = date, Type = DutyTypes.CleaningType3U1, UserID = SelectDutyUserList.FirstOrDefault().GroupID, NeighborCongregationID = SelectDutyUserList.FirstOrDefault().NeighborCongregationID, AssignTo = groupType }, false);
                }
                if (autoAssignCleaningType3Group2)
                {
                    SetCleaningUsersList(date, DutyTypes.CleaningType3U2, groupType, true);
                    if (SelectDutyUserList.Count > 0)
                        JWSchedulerDataObject.AddUpdateDuty(new Duty() { ID = JWSchedulerDataObject.DutyNextID(), Date = date, Type = DutyTypes.CleaningType3U2, UserID = SelectDutyUserList.FirstOrDefault().GroupID, NeighborCongregationID = SelectDutyUserList.FirstOrDefault().NeighborCongregationID, AssignTo = groupType }, false);
                }
                if (autoAssignCleaningType4Group1)
                {
                    SetCleaningUsersList(date, DutyTypes.CleaningType4U1, groupType, true);
                    if (SelectDutyUserList.Count > 0)
                        JWSchedulerDataObject.AddUpdateDuty(new Duty() { ID = JWSchedulerDataObject.DutyNextID(), Date = date, Type = DutyTypes.CleaningType4U1, UserID = SelectDutyUserList.FirstOrDefault().GroupID, NeighborCongregationID = SelectDutyUserList.FirstOrDefault().NeighborCongregationID, AssignTo = groupType }, false);
                }
                if (autoAssignCleaningType4Group2)
                {
                    SetCleaningUsersList(date, DutyTypes.CleaningType4U2, groupType, true);
                    if (SelectDutyUserList.Count > 0)
                        JWSchedulerDataObject.AddUpdateDuty(new Duty() { ID = JWSchedulerDataObject.DutyNextID(), Date = date, Type = DutyTypes.CleaningType4U2, UserID = SelectDutyUserList.FirstOrDefault().GroupID, NeighborCongregationID = SelectDutyUserList.FirstOrDefault().NeighborCongregationID, AssignTo = groupType }, false);
                }

                // In meeting mode the same ticked slots are also filled for the weekend row of the
                // same week.
                if (SelectedAssignByIndex == (int)CleaningAssignByTypes.WeekendOrMidweekMeeting)
                {
                    // The Monday plus five is the Saturday that SetCleaningSchedule uses for the
                    // weekend row, so auto-assigned duties land on the date the grid looks up.
                    DateTime weekendDate = date.AddDays(5);
                    if (date.DayOfWeek != DayOfWeek.Monday)
                        weekendDate = HelperMethods.GetNextWeekday(date, DayOfWeek.Monday);

                    // Weekend slots are handled after all of the week's Monday slots, so their
                    // ranking and same-day filter run against Duties as it stands after the Monday
                    // picks.
                    if (autoAssignCleaningType1Group1)
                    {
                        SetCleaningUsersList(weekendDate, DutyTypes.CleaningType1U1, groupType, true);
                        if (SelectDutyUserList.Count > 0)
                            JWSchedulerDataObject.AddUpdateDuty(new Duty() { ID = JWSchedulerDataObject.DutyNextID(), Date = weekendDate, Type = DutyTypes.CleaningType1U1, UserID = SelectDutyUserList.FirstOrDefault().GroupID, NeighborCongregationID = SelectDutyUserList.FirstOrDefault().NeighborCongregationID, AssignTo = groupType }, false);
                    }
                    if (autoAssignCleaningType1Group2)
                    {
                        SetCleaningUsersList(weekendDate, DutyTypes.CleaningType1U2, groupType, true);
                        if (SelectDutyUserList.Count > 0)
                            JWSchedulerDataObject.AddUpdateDuty(new Duty() { ID = JWSchedulerDataObject.DutyNextID(), Date = weekendDate, Type = DutyTypes.CleaningType1U2, UserID = SelectDutyUserList.FirstOrDefault().GroupID, NeighborCongregationID = SelectDutyUserList.FirstOrDefault().NeighborCongregationID, AssignTo = groupType }, false);
                    }
                    if (autoAssignCleaningType2Group1)
                    {
                        SetCleaningUsersList(weekendDate, DutyTypes.CleaningType2U1, groupType, true);
                        if (SelectDutyUserList.Count > 0)
                            JWSchedulerDataObject.AddUpdateDuty(new Duty() { ID = JWSchedulerDataObject.DutyNextID(), Date = weekendDate, Type = DutyTypes.CleaningType2U1, UserID = SelectDutyUserList.FirstOrDefault().GroupID, NeighborCongregationID = SelectDutyUserList.FirstOrDefault().NeighborCongregationID, AssignTo = groupType }, false);
                    }
                    if (autoAssignCleaningType2Group2)
                    {
                        SetCleaningUsersList(weekendDate, DutyTypes.CleaningType2U2, groupType, true);
                        if (SelectDutyUserList.Count > 0)
                            JWSchedulerDataObject.AddUpdateDuty(new Duty() { ID = JWSchedulerDataObject.DutyNextID(), Date = weekendDate, Type = DutyTypes.CleaningType2U2, UserID = SelectDutyUserList.FirstOrDefault().GroupID, NeighborCongregationID = SelectDutyUserList.FirstOrDefault().NeighborCongregationID, AssignTo = groupType }, false);
                    }
                    if (autoAssignCleaningType3Group1)
                    {
                        SetCleaningUsersList(weekendDate, DutyTypes.CleaningType3U1, groupType, true);
                        if (SelectDutyUserList.Count > 0)
                            JWSchedulerDataObject.AddUpdateDuty(new Duty() { ID = JWSchedulerDataObject.DutyNextID(), Date = weekendDate, Type = DutyTypes.CleaningType3U1, UserID = SelectDutyUserList.FirstOrDefault().GroupID, NeighborCongregationID = SelectDutyUserList.FirstOrDefault().NeighborCongregationID, AssignTo = groupType }, false);
                    }
                    if (autoAssignCleaningType3Group2)
                    {
                        SetCleaningUsersList(weekendDate, DutyTypes.CleaningType3U2, groupType, true);
                        if (SelectDutyUserList.Count > 0)
                            JWSchedulerDataObject.AddUpdateDuty(new Duty() { ID = JWSchedulerDataObject.DutyNextID(), Date = weekendDate, Type = DutyTypes.CleaningType3U2, UserID = SelectDutyUserList.FirstOrDefault().GroupID, NeighborCongregationID = SelectDutyUserList.FirstOrDefault().NeighborCongregationID, AssignTo = groupType }, false);
                    }
                    if (autoAssignCleaningType4Group1)
                    {
                        SetCleaningUsersList(weekendDate, DutyTypes.CleaningType4U1, groupType, true);
                        if (SelectDutyUserList.Count > 0)
                            JWSchedulerDataObject.AddUpdateDuty(new Duty() { ID = JWSchedulerDataObject.DutyNextID(), Date = weekendDate, Type = DutyTypes.CleaningType4U1, UserID = SelectDutyUserList.FirstOrDefault().GroupID, NeighborCongregationID = SelectDutyUserList.FirstOrDefault().NeighborCongregationID, AssignTo = groupType }, false);
                    }
                    if (autoAssignCleaningType4Group2)
                    {
                        SetCleaningUsersList(weekendDate, DutyTypes.CleaningType4U2, groupType, true);
                        if (SelectDutyUserList.Count > 0)
                            JWSchedulerDataObject.AddUpdateDuty(new Duty() { ID = JWSchedulerDataObject.DutyNextID(), Date = weekendDate, Type = DutyTypes.CleaningType4U2, UserID = SelectDutyUserList.FirstOrDefault().GroupID, NeighborCongregationID = SelectDutyUserList.FirstOrDefault().NeighborCongregationID, AssignTo = groupType }, false);
                    }
                }
            }
        }

        /// <summary>
        /// Removes duties of each selected cleaning type dated on or after date, with no end date.
        /// A type is cleared as a pair: ticking only Type1U1 removes both Type1U1 and Type1U2
        /// duties, whether they name anyone or not.
        /// </summary>
        private void ClearFutureDuties(DateTime date, bool autoAssignCleaningType1U1, bool autoAssignCleaningType1U2, bool autoAssignCleaningType2U1, bool autoAssignCleaningType2U2, bool autoAssignCleaningType3U1, bool autoAssignCleaningType3U2, bool autoAssignCleaningType4U1, bool autoAssignCleaningType4U2)
        {
            if (autoAssignCleaningType1U1 || autoAssignCleaningType1U2)
            {
                // ToList takes a snapshot first, so removing from Duties doesn't change the
                // sequence being iterated.
                foreach (Duty item in JWSchedulerDataObject.Duties.Where(x => x.Date.Date >= date.Date && (x.Type == DutyTypes.CleaningType1U1 || x.Type == DutyTypes.CleaningType1U2)).ToList())
                {
                    JWSchedulerDataObject.RemoveDuty(item.ID, false);
                }
            }
            if (autoAssignCleaningType2U1 || autoAssignCleaningType2U2)
            {
                foreach (Duty item in JWSchedulerDataObject.Duties.Where(x => x.Date.Date >= date.Date && (x.Type == DutyTypes.CleaningType2U1 || x.Type == DutyTypes.CleaningType2U2)).ToList())
                {
                    JWSchedulerDataObject.RemoveDuty(item.ID, false);
                }
            }
            if (autoAssignCleaningType3U1 || autoAssignCleaningType3U2)
            {
                foreach (Duty item in JWSchedulerDataObject.Duties.Where(x => x.Date.Date >= date.Date && (x.Type == DutyTypes.CleaningType3U1 || x.Type == DutyTypes.CleaningType3U2)).ToList())
                {
                    JWSchedulerDataObject.RemoveDuty(item.ID, false);
                }
            }
            if (autoAssignCleaningType4U1 || autoAssignCleaningType4U2)
            {
                foreach (Duty item in JWSchedulerDataObject.Duties.Where(x => x.Date.Date >= date.Date && (x.Type == DutyTypes.CleaningType4U1 || x.Type == DutyTypes.CleaningType4U2)).ToList())
                {
                    JWSchedulerDataObject.RemoveDuty(item.ID, false);
                }
            }
        }

        #endregion Methods

        #region Commands

        /// <summary>
        /// Each read creates a new RelayCommand; it can run only when a row is selected.
        /// </summary>
        public ICommand SelectCleaningType1U1
        {
            get { return new RelayCommand(SelectCleaningType1U1Execute, CanSelectCleaningType1U1Execute); }
        }

        private bool CanSelectCleaningType1U1Execute()
        {
            return SelectedDisplayCleaningSchedule != null;
        }

        /// <summary>
        /// Opens the pick dialog for the first slot of cleaning type 1 on the selected row and
        /// saves the outcome. The seven handlers after this one repeat the same steps and differ
        /// only in the slot type and the congregation's type name.
        /// </summary>
        private void SelectCleaningType1U1Execute()
        {
            SelectedDutyType = DutyTypes.CleaningType1U1;
            SelectedTypeName = JWSchedulerDataObject.Congregation.CleaningType1;

            int oldSelectedUserID = 0;
            string oldNeighborCongregationID = "";

            // Finds this slot's duty on the row's date even if it names no one, unlike the grid's
            // lookup, which skips empty duties. Row dates are midnights, so comparing with
            // Date.Date matches exactly.
            Duty existingCleaningDutyU1 = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == SelectedDisplayCleaningSchedule.Date && x.Type == SelectedDutyType);
            // Opening on an existing duty switches the assignee kind to that duty's kind. The
            // setter refills the list only when the index actually changes.
            if (existingCleaningDutyU1 != null)
                SelectedAssignToTypeIndex = (int)existingCleaningDutyU1.AssignTo;

            // This explicit refill covers the case where the index already matched and the setter
            // did nothing, so the list always fits this slot and date.
            SetCleaningUsersList(SelectedDisplayCleaningSchedule.Date, SelectedDutyType, (DutyAssignedToTypes)SelectedAssignToTypeIndex);

            // Preselects the current assignee by a nonzero GroupID equal to the duty's UserID, or
            // a non-empty congregation ID equal to the duty's. If that assignee is no longer
            // listed, for example a person whose UseForCleaningType1 flag is off, nothing is
            // preselected, and accepting the dialog unchanged removes the duty.
            SelectedUser = existingCleaningDutyU1 != null ? SelectDutyUserList.FirstOrDefault(x => (x.GroupID != 0 && x.GroupID == existingCleaningDutyU1.UserID) || (x.NeighborCongregationID != "" && x.NeighborCongregationID == existingCleaningDutyU1.NeighborCongregationID)) : null;
            if (SelectedUser != null)
            {
                // Snapshot of the starting choice, compared after the dialog to detect a change; 0
                // and an empty string stand for no previous assignee.
                oldSelectedUserID = SelectedUser.GroupID;
                oldNeighborCongregationID = SelectedUser.NeighborCongregationID;
            }

            // Modal dialog owned by the main window and bound to this view model, so its edits go
            // straight into SelectedUser and SelectedAssignToTypeIndex.
            CleaningSelectUserView cleaningSelectUserView = new CleaningSelectUserView()
            {
                Owner = Application.Current.MainWindow,
                DataContext = this
            };
            // Only an accepted dialog writes anything. Cancelling leaves Duties untouched, though
            // SelectedUser keeps whatever was picked.
            if (cleaningSelectUserView.ShowDialog() == true)
            {
                // Writes only when the choice was cleared or points to a different id or
                // congregation. An unchanged choice keeps the existing duty and its ID. A change
                // removes the old duty and adds a new one with a fresh ID and the current assignee
                // kind.
                if (SelectedUser == null || (oldSelectedUserID != SelectedUser.GroupID || oldNeighborCongregationID != SelectedUser.NeighborCongregationID))
                {
                    if (existingCleaningDutyU1 != null)
                        JWSchedulerDataObject.RemoveDuty(existingCleaningDutyU1.ID, false);

                    if (SelectedUser != null)
                        JWSchedulerDataObject.AddUpdateDuty(new Duty() { ID = JWSchedulerDataObject.DutyNextID(), Date = SelectedDisplayCleaningSchedule.Date, Type = SelectedDutyType, UserID = SelectedUser.GroupID, NeighborCongregationID = SelectedUser.NeighborCongregationID, AssignTo = (DutyAssignedToTypes)SelectedAssignToTypeIndex }, false);
                }

                // Rebuilds on every accepted dialog so the grid's names follow Duties; the
                // selection returns to this row through _selectedDate.
                SetCleaningSchedule();
            }
        }

        public ICommand SelectCleaningType1U2
        {
            get { return new RelayCommand(SelectCleaningType1U2Execute, CanSelectCleaningType1U2Execute); }
        }

        private bool CanSelectCleaningType1U2Execute()
        {
            return SelectedDisplayCleaningSchedule != null;
        }

        /// <summary>
        /// Same flow for the second slot of cleaning type 1, which shares the type's name with the
        /// first slot.
        /// </summary>
        private void SelectCleaningType1U2Execute()
        {
            SelectedDutyType = DutyTypes.CleaningType1U2;
            SelectedTypeName = JWSchedulerDataObject.Congregation.CleaningType1;

            int oldSelectedUserID = 0;
            string oldNeighborCongregationID = "";

            // The lookup is keyed on this slot's type alone, so the first slot's duty on the same
            // date is never removed here.
            Duty existingCleaningDutyU2 = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == SelectedDisplayCleaningSchedule.Date && x.Type == SelectedDutyType);

            if (existingCleaningDutyU2 != null)
                SelectedAssignToTypeIndex = (int)existingCleaningDutyU2.AssignTo;

            SetCleaningUsersList(SelectedDisplayCleaningSchedule.Date, SelectedDutyType, (DutyAssignedToTypes)SelectedAssignToTypeIndex);

            SelectedUser = existingCleaningDutyU2 != null ? SelectDutyUserList.FirstOrDefault(x => (x.GroupID != 0 && x.GroupID == existingCleaningDutyU2.UserID) || (x.NeighborCongregationID != "" && x.NeighborCongregationID == existingCleaningDutyU2.NeighborCongregationID)) : null;
            if (SelectedUser != null)
            {
                oldSelectedUserID = SelectedUser.GroupID;
                oldNeighborCongregationID = SelectedUser.NeighborCongregationID;
            }

            CleaningSelectUserView cleaningSelectUserView = new CleaningSelectUserView()
            {
                Owner = Application.Current.MainWindow,
                DataContext = this
            };
            if (cleaningSelectUserView.ShowDialog() == true)
            {
                if (SelectedUser == null || (oldSelectedUserID != SelectedUser.GroupID || oldNeighborCongregationID != SelectedUser.NeighborCongregationID))
                {
                    if (existingCleaningDutyU2 != null)
                        JWSchedulerDataObject.RemoveDuty(existingCleaningDutyU2.ID, false);

                    if (SelectedUser != null)
                        JWSchedulerDataObject.AddUpdateDuty(new Duty() { ID = JWSchedulerDataObject.DutyNextID(), Date = SelectedDisplayCleaningSchedule.Date, Type = SelectedDutyType, UserID = SelectedUser.GroupID, NeighborCongregationID = SelectedUser.NeighborCongregationID, AssignTo = (DutyAssignedToTypes)SelectedAssignToTypeIndex }, false);
                }

                SetCleaningSchedule();
            }
        }

        public ICommand SelectCleaningType2U1
        {
            get { return new RelayCommand(SelectCleaningType2U1Execute, CanSelectCleaningType2U1Execute); }
        }

        private bool CanSelectCleaningType2U1Execute()
        {
            return SelectedDisplayCleaningSchedule != null;
        }

        /// <summary>
        /// Same flow for the first slot of cleaning type 2, named from Congregation.CleaningType2.
        /// </summary>
        private void SelectCleaningType2U1Execute()
        {
            SelectedDutyType = DutyTypes.CleaningType2U1;
            SelectedTypeName = JWSchedulerDataObject.Congregation.CleaningType2;

            int oldSelectedUserID = 0;
            string oldNeighborCongregationID = "";

            // Here existingCleaningDutyU1 holds type 2's first-slot duty; the local's number
            // follows the slot within the type.
            Duty existingCleaningDutyU1 = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == SelectedDisplayCleaningSchedule.Date && x.Type == SelectedDutyType);
            if (existingCleaningDutyU1 != null)
                SelectedAssignToTypeIndex = (int)existingCleaningDutyU1.AssignTo;

            SetCleaningUsersList(SelectedDisplayCleaningSchedule.Date, SelectedDutyType, (DutyAssignedToTypes)SelectedAssignToTypeIndex);

            SelectedUser = existingCleaningDutyU1 != null ? SelectDutyUserList.FirstOrDefault(x => (x.GroupID != 0 && x.GroupID == existingCleaningDutyU1.UserID) || (x.NeighborCongregationID != "" && x.NeighborCongregationID == existingCleaningDutyU1.NeighborCongregationID)) : null;
            if (SelectedUser != null)
            {
                oldSelectedUserID = SelectedUser.GroupID;
                oldNeighborCongregationID = SelectedUser.NeighborCongregationID;
            }

            CleaningSelectUserView cleaningSelectUserView = new CleaningSelectUserView()
            {
                Owner = Application.Current.MainWindow,
                DataContext = this
            };
            if (cleaningSelectUserView.ShowDialog() == true)
            {
                if (SelectedUser == null || (oldSelectedUserID != SelectedUser.GroupID || oldNeighborCongregationID != SelectedUser.NeighborCongregationID))
                {
                    if (existingCleaningDutyU1 != null)
                        JWSchedulerDataObject.RemoveDuty(existingCleaningDutyU1.ID, false);

                    if (SelectedUser != null)
                        JWSchedulerDataObject.AddUpdateDuty(new Duty() { ID = JWSchedulerDataObject.DutyNextID(), Date = SelectedDisplayCleaningSchedule.Date, Type = SelectedDutyType, UserID = SelectedUser.GroupID, NeighborCongregationID = SelectedUser.NeighborCongregationID, AssignTo = (DutyAssignedToTypes)SelectedAssignToTypeIndex }, false);
                }

                SetCleaningSchedule();
            }
        }

        public ICommand SelectCleaningType2U2
        {
            get { return new RelayCommand(SelectCleaningType2U2Execute, CanSelectCleaningType2U2Execute); }
        }

        private bool CanSelectCleaningType2U2Execute()
        {
            return SelectedDisplayCleaningSchedule != null;
        }

        /// <summary>
        /// Same flow for the second slot of cleaning type 2.
        /// </summary>
        private void SelectCleaningType2U2Execute()
        {
            SelectedDutyType = DutyTypes.CleaningType2U2;
            SelectedTypeName = JWSchedulerDataObject.Congregation.CleaningType2;

            int oldSelectedUserID = 0;
            string oldNeighborCongregationID = "";

            Duty existingCleaningDutyU2 = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == SelectedDisplayCleaningSchedule.Date && x.Type == SelectedDutyType);

            if (existingCleaningDutyU2 != null)
                SelectedAssignToTypeIndex = (int)existingCleaningDutyU2.AssignTo;

            SetCleaningUsersList(SelectedDisplayCleaningSchedule.Date, SelectedDutyType, (DutyAssignedToTypes)SelectedAssignToTypeIndex);

            SelectedUser = existingCleaningDutyU2 != null ? SelectDutyUserList.FirstOrDefault(x => (x.GroupID != 0 && x.GroupID == existingCleaningDutyU2.UserID) || (x.NeighborCongregationID != "" && x.NeighborCongregationID == existingCleaningDutyU2.NeighborCongregationID)) : null;
            if (SelectedUser != null)
            {
                oldSelectedUserID = SelectedUser.GroupID;
                oldNeighborCongregationID = SelectedUser.NeighborCongregationID;
            }

            CleaningSelectUserView cleaningSelectUserView = new CleaningSelectUserView()
            {
                Owner = Application.Current.MainWindow,
                DataContext = this
            };
            if (cleaningSelectUserView.ShowDialog() == true)
            {
                if (SelectedUser == null || (oldSelectedUserID != SelectedUser.GroupID || oldNeighborCongregationID != SelectedUser.NeighborCongregationID))
                {
                    if (existingCleaningDutyU2 != null)
                        JWSchedulerDataObject.RemoveDuty(existingCleaningDutyU2.ID, false);

                    if (SelectedUser != null)
                        JWSchedulerDataObject.AddUpdateDuty(new Duty() { ID = JWSchedulerDataObject.DutyNextID(), Date = SelectedDisplayCleaningSchedule.Date, Type = SelectedDutyType, UserID = SelectedUser.GroupID, NeighborCongregationID = SelectedUser.NeighborCongregationID, AssignTo = (DutyAssignedToTypes)SelectedAssignToTypeIndex }, false);
                }

                SetCleaningSchedule();
            }
        }

        public ICommand SelectCleaningType3U1
        {
            get { return new RelayCommand(SelectCleaningType3U1Execute, CanSelectCleaningType3U1Execute); }
        }

        private bool CanSelectCleaningType3U1Execute()
        {
            return SelectedDisplayCleaningSchedule != null;
        }

        /// <summary>
        /// Same flow for the first slot of cleaning type 3, named from Congregation.CleaningType3.
        /// </summary>
        private void SelectCleaningType3U1Execute()
        {
            SelectedDutyType = DutyTypes.CleaningType3U1;
            SelectedTypeName = JWSchedulerDataObject.Congregation.CleaningType3;

            int oldSelectedUserID = 0;
            string oldNeighborCongregationID = "";

            Duty existingCleaningDutyU1 = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == SelectedDisplayCleaningSchedule.Date && x.Type == SelectedDutyType);
            if (existingCleaningDutyU1 != null)
                SelectedAssignToTypeIndex = (int)existingCleaningDutyU1.AssignTo;

            SetCleaningUsersList(SelectedDisplayCleaningSchedule.Date, SelectedDutyType, (DutyAssignedToTypes)SelectedAssignToTypeIndex);

            SelectedUser = existingCleaningDutyU1 != null ? SelectDutyUserList.FirstOrDefault(x => (x.GroupID != 0 && x.GroupID == existingCleaningDutyU1.UserID) || (x.NeighborCongregationID != "" && x.NeighborCongregationID == existingCleaningDutyU1.NeighborCongregationID)) : null;
            if (SelectedUser != null)
            {
                oldSelectedUserID = SelectedUser.GroupID;
                oldNeighborCongregationID = SelectedUser.NeighborCongregationID;
            }

            CleaningSelectUserView cleaningSelectUserView = new CleaningSelectUserView()
            {
                Owner = Application.Current.MainWindow,
                DataContext = this
            };
            if (cleaningSelectUserView.ShowDialog() == true)
            {
                if (SelectedUser == null || (oldSelectedUserID != SelectedUser.GroupID || oldNeighborCongregationID != SelectedUser.NeighborCongregationID))
                {
                    if (existingCleaningDutyU1 != null)
                        JWSchedulerDataObject.RemoveDuty(existingCleaningDutyU1.ID, false);

                    if (SelectedUser != null)
                        JWSchedulerDataObject.AddUpdateDuty(new Duty() { ID = JWSchedulerDataObject.DutyNextID(), Date = SelectedDisplayCleaningSchedule.Date, Type = SelectedDutyType, UserID = SelectedUser.GroupID, NeighborCongregationID = SelectedUser.NeighborCongregationID, AssignTo = (DutyAssignedToTypes)SelectedAssignToTypeIndex }, false);
                }

                SetCleaningSchedule();
            }
        }

        public ICommand SelectCleaningType3U2
        {
            get { return new RelayCommand(SelectCleaningType3U2Execute, CanSelectCleaningType3U2Execute); }
        }

        private bool CanSelectCleaningType3U2Execute()
        {
            return SelectedDisplayCleaningSchedule != null;
        }

        /// <summary>
        /// Same flow for the second slot of cleaning type 3.
        /// </summary>
        private void SelectCleaningType3U2Execute()
        {
            SelectedDutyType = DutyTypes.CleaningType3U2;
            SelectedTypeName = JWSchedulerDataObject.Congregation.CleaningType3;

            int oldSelectedUserID = 0;
            string oldNeighborCongregationID = "";

            Duty existingCleaningDutyU2 = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == SelectedDisplayCleaningSchedule.Date && x.Type == SelectedDutyType);

            if (existingCleaningDutyU2 != null)
                SelectedAssignToTypeIndex = (int)existingCleaningDutyU2.AssignTo;

            SetCleaningUsersList(SelectedDisplayCleaningSchedule.Date, SelectedDutyType, (DutyAssignedToTypes)SelectedAssignToTypeIndex);

            SelectedUser = existingCleaningDutyU2 != null ? SelectDutyUserList.FirstOrDefault(x => (x.GroupID != 0 && x.GroupID == existingCleaningDutyU2.UserID) || (x.NeighborCongregationID != "" && x.NeighborCongregationID == existingCleaningDutyU2.NeighborCongregationID)) : null;
            if (SelectedUser != null)
            {
                oldSelectedUserID = SelectedUser.GroupID;
                oldNeighborCongregationID = SelectedUser.NeighborCongregationID;
            }

            CleaningSelectUserView cleaningSelectUserView = new CleaningSelectUserView()
            {
                Owner = Application.Current.MainWindow,
                DataContext = this
            };
            if (cleaningSelectUserView.ShowDialog() == true)
            {
                if (SelectedUser == null || (oldSelectedUserID != SelectedUser.GroupID || oldNeighborCongregationID != SelectedUser.NeighborCongregationID))
                {
                    if (existingCleaningDutyU2 != null)
                        JWSchedulerDataObject.RemoveDuty(existingCleaningDutyU2.ID, false);

                    if (SelectedUser != null)
                        JWSchedulerDataObject.AddUpdateDuty(new Duty() { ID = JWSchedulerDataObject.DutyNextID(), Date = SelectedDisplayCleaningSchedule.Date, Type = SelectedDutyType, UserID = SelectedUser.GroupID, NeighborCongregationID = SelectedUser.NeighborCongregationID, AssignTo = (DutyAssignedToTypes)SelectedAssignToTypeIndex }, false);
                }

                SetCleaningSchedule();
            }
        }

        public ICommand SelectCleaningType4U1
        {
            get { return new RelayCommand(SelectCleaningType4U1Execute, CanSelectCleaningType4U1Execute); }
        }

        private bool CanSelectCleaningType4U1Execute()
        {
            return SelectedDisplayCleaningSchedule != null;
        }

        /// <summary>
        /// Same flow for the first slot of cleaning type 4, named from Congregation.CleaningType4.
        /// </summary>
        private void SelectCleaningType4U1Execute()
        {
            SelectedDutyType = DutyTypes.CleaningType4U1;
            SelectedTypeName = JWSchedulerDataObject.Congregation.CleaningType4;

            int oldSelectedUserID = 0;
            string oldNeighborCongregationID = "";

            Duty existingCleaningDutyU1 = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == SelectedDisplayCleaningSchedule.Date && x.Type == SelectedDutyType);
            if (existingCleaningDutyU1 != null)
                SelectedAssignToTypeIndex = (int)existingCleaningDutyU1.AssignTo;

            SetCleaningUsersList(SelectedDisplayCleaningSchedule.Date, SelectedDutyType, (DutyAssignedToTypes)SelectedAssignToTypeIndex);

            SelectedUser = existingCleaningDutyU1 != null ? SelectDutyUserList.FirstOrDefault(x => (x.GroupID != 0 && x.GroupID == existingCleaningDutyU1.UserID) || (x.NeighborCongregationID != "" && x.NeighborCongregationID == existingCleaningDutyU1.NeighborCongregationID)) : null;
            if (SelectedUser != null)
            {
                oldSelectedUserID = SelectedUser.GroupID;
                oldNeighborCongregationID = SelectedUser.NeighborCongregationID;
            }

            CleaningSelectUserView cleaningSelectUserView = new CleaningSelectUserView()
            {
                Owner = Application.Current.MainWindow,
                DataContext = this
            };
            if (cleaningSelectUserView.ShowDialog() == true)
            {
                if (SelectedUser == null || (oldSelectedUserID != SelectedUser.GroupID || oldNeighborCongregationID != SelectedUser.NeighborCongregationID))
                {
                    if (existingCleaningDutyU1 != null)
                        JWSchedulerDataObject.RemoveDuty(existingCleaningDutyU1.ID, false);

                    if (SelectedUser != null)
                        JWSchedulerDataObject.AddUpdateDuty(new Duty() { ID = JWSchedulerDataObject.DutyNextID(), Date = SelectedDisplayCleaningSchedule.Date, Type = SelectedDutyType, UserID = SelectedUser.GroupID, NeighborCongregationID = SelectedUser.NeighborCongregationID, AssignTo = (DutyAssignedToTypes)SelectedAssignToTypeIndex }, false);
                }

                SetCleaningSchedule();
            }
        }

        public ICommand SelectCleaningType4U2
        {
            get { return new RelayCommand(SelectCleaningType4U2Execute, CanSelectCleaningType4U2Execute); }
        }

        private bool CanSelectCleaningType4U2Execute()
        {
            return SelectedDisplayCleaningSchedule != null;
        }

        /// <summary>
        /// Same flow for the second slot of cleaning type 4.
        /// </summary>
        private void SelectCleaningType4U2Execute()
        {
            SelectedDutyType = DutyTypes.CleaningType4U2;
            SelectedTypeName = JWSchedulerDataObject.Congregation.CleaningType4;

            int oldSelectedUserID = 0;
            string oldNeighborCongregationID = "";

            Duty existingCleaningDutyU2 = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == SelectedDisplayCleaningSchedule.Date && x.Type == SelectedDutyType);

            if (existingCleaningDutyU2 != null)
                SelectedAssignToTypeIndex = (int)existingCleaningDutyU2.AssignTo;

            SetCleaningUsersList(SelectedDisplayCleaningSchedule.Date, SelectedDutyType, (DutyAssignedToTypes)SelectedAssignToTypeIndex);

            SelectedUser = existingCleaningDutyU2 != null ? SelectDutyUserList.FirstOrDefault(x => (x.GroupID != 0 && x.GroupID == existingCleaningDutyU2.UserID) || (x.NeighborCongregationID != "" && x.NeighborCongregationID == existingCleaningDutyU2.NeighborCongregationID)) : null;
            if (SelectedUser != null)
            {
                oldSelectedUserID = SelectedUser.GroupID;
                oldNeighborCongregationID = SelectedUser.NeighborCongregationID;
            }

            CleaningSelectUserView cleaningSelectUserView = new CleaningSelectUserView()
            {
                Owner = Application.Current.MainWindow,
                DataContext = this
            };
            if (cleaningSelectUserView.ShowDialog() == true)
            {
                if (SelectedUser == null || (oldSelectedUserID != SelectedUser.GroupID || oldNeighborCongregationID != SelectedUser.NeighborCongregationID))
                {
                    if (existingCleaningDutyU2 != null)
                        JWSchedulerDataObject.RemoveDuty(existingCleaningDutyU2.ID, false);

                    if (SelectedUser != null)
                        JWSchedulerDataObject.AddUpdateDuty(new Duty() { ID = JWSchedulerDataObject.DutyNextID(), Date = SelectedDisplayCleaningSchedule.Date, Type = SelectedDutyType, UserID = SelectedUser.GroupID, NeighborCongregationID = SelectedUser.NeighborCongregationID, AssignTo = (DutyAssignedToTypes)SelectedAssignToTypeIndex }, false);
                }

                SetCleaningSchedule();
            }
        }

        public ICommand ClearUser
        {
            get { return new RelayCommand(ClearUserExecute, CanClearUserExecute); }
        }

        /// <summary>
        /// Enabled only while a candidate is chosen.
        /// </summary>
        private bool CanClearUserExecute()
        {
            return SelectedUser != null;
        }

        /// <summary>
        /// Only clears the dialog's choice. The duty itself goes away when the pick dialog is then
        /// accepted, because a null SelectedUser counts as a change.
        /// </summary>
        private void ClearUserExecute()
        {
            SelectedUser = null;
        }

        public ICommand AutoAssign
        {
            get { return new RelayCommand(AutoAssignExecute, CanAutoAssignExecute); }
        }

        private bool CanAutoAssignExecute()
        {
            return SelectedDisplayCleaningSchedule != null;
        }

        /// <summary>
        /// Opens the auto-assign dialog bound to this view model. On accept it runs SetAutoAssign
        /// from the selected row's date with the chosen period and the eight slot flags, then
        /// rebuilds the grid.
        /// </summary>
        private void AutoAssignExecute()
        {
            CleaningAutoAssignView cleaningAutoAssignView = new CleaningAutoAssignView()
            {
                Owner = Application.Current.MainWindow,
                DataContext = this
            };
            if (cleaningAutoAssignView.ShowDialog() == true)
            {
                // The assignee kind comes from SelectedAssignToTypeIndex, which is shared with the
                // pick dialog, so auto-assign uses the kind last chosen there unless the
                // auto-assign dialog changes it. In meeting mode a selected Saturday row becomes
                // the start date.
                SetAutoAssign(SelectedDisplayCleaningSchedule.Date, SelectedAutoAssignPeriod, (DutyAssignedToTypes)SelectedAssignToTypeIndex, AutoAssignCleaningType1U1, AutoAssignCleaningType1U2, AutoAssignCleaningType2U1, AutoAssignCleaningType2U2, AutoAssignCleaningType3U1, AutoAssignCleaningType3U2, AutoAssignCleaningType4U1, AutoAssignCleaningType4U2);
                SetCleaningSchedule();
            }
        }

        public ICommand ClearAll
        {
            get { return new RelayCommand(ClearAllExecute, CanClearAllExecute); }
        }

        /// <summary>
        /// Clearing requires a selected row, a program status other than Offline and Edit access to
        /// the cleaning schedule.
        /// </summary>
        private bool CanClearAllExecute()
        {
            return SelectedDisplayCleaningSchedule != null && JWSchedulerDataObject.ProgramStatus != ProgramStatusTypes.Offline && JWSchedulerDataObject.UserAccess.ScheduleCleaningAccess == ViewAccessTypes.Edit;
        }

        private void ClearAllExecute()
        {
            CustomWarningView warningMessage = new CustomWarningView(JWSchedulerDataObject.ProgramUI.WarningPermanentlyDeleteData, JWSchedulerDataObject.ProgramUI.AreYouAbsolutelySure)
            {
                Owner = Application.Current.MainWindow,
                DataContext = this
            };
            // GetValueOrDefault treats a dialog closed without a result (null) as a refusal.
            if (warningMessage.ShowDialog().GetValueOrDefault())
            {
                // Removes every cleaning duty dated on the selected row's day, across all types,
                // slots and assignee kinds. In meeting mode this affects only that row's Monday or
                // Saturday, not both; ToList snapshots the matches before removal.
                foreach (Duty item in JWSchedulerDataObject.Duties.Where(x => x.Date.Date == SelectedDisplayCleaningSchedule.Date.Date && HelperMethods.IsCleaningDuty(x.Type)).ToList())
                {
                    JWSchedulerDataObject.RemoveDuty(item.ID, false);
                }
                // Rebuilds so the cleared row shows empty slots and stays selected through
                // _selectedDate.
                SetCleaningSchedule();
            }
        }

        public ICommand OpenDescription
        {
            get { return new RelayCommand(OpenDescriptionExecute); }
        }

        /// <summary>
        /// Shows the descriptions dialog modally. No result is read back here and no rebuild
        /// follows.
        /// </summary>
        private void OpenDescriptionExecute()
        {
            CleaningDescriptionsView cleaningDescriptionsView = new CleaningDescriptionsView()
            {
                Owner = Application.Current.MainWindow,
                DataContext = this
            };
            cleaningDescriptionsView.ShowDialog();
        }

        #endregion Commands
    }
}
