/*
 * Drives the duties schedule screen. SetDutiesSchedule builds display rows over a window around
 * today, one per week or one per midweek and weekend meeting, from the Duty records in the shared
 * JWSchedulerDataObject, with user IDs turned into display names. The selected row index feeds
 * several computed properties, so its setter announces all of them. The per-group
 * SelectDutyNPersons commands load a ranked candidate list into shared selection fields, open a
 * picker bound to this object, write only the changed slots through SetDuty, and rebuild.
 * AutoAssign clears and refills future weeks with the least recently used candidates, and
 * ClearDuties empties one date.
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
using System.Windows.Input;

namespace JW_Scheduler.ViewModels
{
    /// <summary>
    /// Keeps no duty data of its own apart from the display rows. Every read and write goes through
    /// the JWSchedulerDataObject given to the constructor. UpdatedDate carries the last edited date
    /// across a rebuild so the same row can be selected again.
    /// </summary>
    internal class DutiesScheduleViewModel : ObservableObject
    {
        /// <summary>
        /// The schedule is not built here. DutiesSchedule stays empty, and SelectedDisplayDuties
        /// stays null, until SetDutiesSchedule is called, so the owner must call it before the
        /// screen shows anything.
        /// </summary>
        public DutiesScheduleViewModel(JWSchedulerDataObject jwSchedulerDataObject)
        {
            // The reference is kept as given. Changes made through AddUpdateDuty and RemoveDuty
            // act on this shared object, so other views that hold the same object see them.
            JWSchedulerDataObject = jwSchedulerDataObject;
        }

        /// <summary>
        /// Shared source of duties, persons, assignments, CLM assignments, congregation settings
        /// and localized UI strings. This class adds and removes Duty records only through its
        /// AddUpdateDuty, RemoveDuty and DutyNextID members.
        /// </summary>
        public JWSchedulerDataObject JWSchedulerDataObject { get; }

        /// <summary>
        /// Date of the row last changed by a picker, auto-assign or clear. Nothing in this class
        /// sets it back to null, so once an edit has happened every later rebuild selects that date
        /// instead of the current week. If that date has left the six-month window, FindIndex
        /// yields -1 and no row is selected.
        /// </summary>
        private DateTime? UpdatedDate { get; set; }

        #region Main

        /// <summary>
        /// Replaced as a whole by SetDutiesSchedule rather than edited in place, so bindings see a
        /// single DutiesSchedule change per rebuild and never a half-built list.
        /// </summary>
        private ObservableCollection<DisplayDuties> _dutiesSchedule = new ObservableCollection<DisplayDuties>();
        public ObservableCollection<DisplayDuties> DutiesSchedule
        {
            get { return _dutiesSchedule; }
            set { if (_dutiesSchedule != value) { _dutiesSchedule = value; RaisePropertyChanged("DutiesSchedule"); } }
        }

        /// <summary>
        /// Position in DutiesSchedule. The value -1 is valid and means no row;
        /// SetDefaultDutyScheduleIndex produces it when no row matches, and every command that
        /// needs a row is then disabled.
        /// </summary>
        private int _selectedDisplayDutiesIndex = 0;
        public int SelectedDisplayDutiesIndex
        {
            get { return _selectedDisplayDutiesIndex; }
            set
            {
                if (_selectedDisplayDutiesIndex != value)
                {
                    _selectedDisplayDutiesIndex = value;
                    RaisePropertyChanged("SelectedDisplayDutiesIndex");
                    // SpecialEvent, SpecialEventName, SelectedDisplayDuties and DisplayDate are
                    // computed from the index and have no backing fields, so they are announced
                    // here. Any new property derived from the selected row must be added to this
                    // list, or its binding will keep showing the old row.
                    RaisePropertyChanged("SpecialEvent");
                    RaisePropertyChanged("SpecialEventName");
                    RaisePropertyChanged("SelectedDisplayDuties");
                    RaisePropertyChanged("DisplayDate");
                }
            }
        }

        public DisplayDuties SelectedDisplayDuties
        {
            get
            {
                // Bounds check on both sides. It covers -1 and an index left over from a longer
                // list, so a rebuild that shortens the schedule gives null instead of an index
                // exception.
                if (SelectedDisplayDutiesIndex < 0 || SelectedDisplayDutiesIndex >= DutiesSchedule.Count())
                {
                    return null;
                }
                return DutiesSchedule[SelectedDisplayDutiesIndex];
            }
        }

        public string DisplayDate
        {
            get
            {
                // An empty header is shown when no row is selected, instead of calling
                // GetDutyDisplayDate with a missing row.
                if (SelectedDisplayDuties == null)
                {
                    return "";
                }
                // Passing shortMonth false takes the header path in GetDutyDisplayDate, which
                // falls back to the selected row's SpecialEvent when no event is given.
                return GetDutyDisplayDate(SelectedDisplayDuties.Date, false);
            }
        }

        /// <summary>
        /// Stored on the shared Congregation instead of in this view model, so the choice between
        /// per-week and per-meeting rows stays with the congregation data and is read again from
        /// there on every access.
        /// </summary>
        public int SelectedDutiesAssignBy
        {
            get { return JWSchedulerDataObject.Congregation.DutiesAssignBy; }
            set
            {
                if (JWSchedulerDataObject.Congregation.DutiesAssignBy != value)
                {
                    // The new value is written to Congregation before the notifications and the
                    // rebuild, because SelectedDutyAssignByPeriod and SetDutiesSchedule both read
                    // it back from there.
                    JWSchedulerDataObject.Congregation.DutiesAssignBy = value;
                    RaisePropertyChanged("SelectedDutiesAssignBy");
                    RaisePropertyChanged("SelectedDutyAssignByPeriod");
                    // The rebuild is needed because Meeting mode adds a Saturday row after each
                    // Monday and Week mode does not. The row count changes, so the old index could
                    // point at a different row until the selection is set again.
                    SetDutiesSchedule();
                }
            }
        }

        public DutyAssignByPeriods SelectedDutyAssignByPeriod
        {
            // Casts the integer kept on Congregation, so the enum's underlying values have to
            // match what is stored there. Every Week or Meeting check in this class goes through
            // this property.
            get { return (DutyAssignByPeriods)SelectedDutiesAssignBy; }
        }

        public CongregationEvent SpecialEvent
        {
            get
            {
                // With no row selected there is no date to look up, so null is returned and
                // SpecialEventName shows nothing.
                if (SelectedDisplayDuties != null)
                {
                    // Monday rows look up the midweek event and every other row the weekend event,
                    // through GetEventForDate, which matches how SetDutiesSchedule dates its rows.
                    return GetEventForDate(SelectedDisplayDuties.Date);
                }
                return null;
            }
        }

        public string SpecialEventName
        {
            get
            {
                // SpecialEvent is read twice per call, once for this check and once for the type
                // below; each read looks the event up again.
                if (SpecialEvent == null)
                {
                    return "";
                }
                // EventTypeToIndex maps the event's type to a position in the localized EventTypes
                // list. The name is wrapped in parentheses so it can sit beside the date in the
                // header.
                return "(" + JWSchedulerDataObject.ProgramUI.EventTypes[JWSchedulerDataObject.EventTypeToIndex(SpecialEvent.Type)] + ")";
            }
        }

        #endregion

        #region Select Duty Person List

        /// <summary>
        /// SelectedDutyPerson1Item to SelectedDutyPerson4Item are shared by every duty group's
        /// picker. Each SelectDutyNPersons command overwrites the fields it uses before opening its
        /// dialog, and the command reads them back after the dialog closes.
        /// </summary>
        private SelectDutyPersonItem _selectedDutyPerson1Item;
        public SelectDutyPersonItem SelectedDutyPerson1Item
        {
            get { return _selectedDutyPerson1Item; }
            set { if (_selectedDutyPerson1Item != value) { _selectedDutyPerson1Item = value; RaisePropertyChanged("SelectedDutyPerson1Item"); } }
        }

        /// <summary>
        /// Candidates for the picker that is currently open, already sorted so the people who held
        /// this duty group least recently come first. It is replaced on each picker command.
        /// </summary>
        private List<SelectDutyPersonItem> _selectDutyPersonList;
        public List<SelectDutyPersonItem> SelectDutyPersonList
        {
            get { return _selectDutyPersonList; }
            set { if (_selectDutyPersonList != value) { _selectDutyPersonList = value; RaisePropertyChanged("SelectDutyPersonList"); } }
        }

        private SelectDutyPersonItem _selectedDutyPerson2Item;
        public SelectDutyPersonItem SelectedDutyPerson2Item
        {
            get { return _selectedDutyPerson2Item; }
            set { if (_selectedDutyPerson2Item != value) { _selectedDutyPerson2Item = value; RaisePropertyChanged("SelectedDutyPerson2Item"); } }
        }

        private SelectDutyPersonItem _selectedDutyPerson3Item;
        public SelectDutyPersonItem SelectedDutyPerson3Item
        {
            get { return _selectedDutyPerson3Item; }
            set { if (_selectedDutyPerson3Item != value) { _selectedDutyPerson3Item = value; RaisePropertyChanged("SelectedDutyPerson3Item"); } }
        }

        private SelectDutyPersonItem _selectedDutyPerson4Item;
        public SelectDutyPersonItem SelectedDutyPerson4Item
        {
            get { return _selectedDutyPerson4Item; }
            set { if (_selectedDutyPerson4Item != value) { _selectedDutyPerson4Item = value; RaisePropertyChanged("SelectedDutyPerson4Item"); } }
        }

        /// <summary>
        /// Heading for the open picker, copied from the congregation's configured name for that
        /// duty group when the command runs.
        /// </summary>
        private string _selectedDutyName;
        public string SelectedDutyName
        {
            get { return _selectedDutyName; }
            set { if (_selectedDutyName != value) { _selectedDutyName = value; RaisePropertyChanged("SelectedDutyName"); } }
        }

        #endregion

        #region Auto Assign

        /// <summary>
        /// Ticked slots for the auto-assign dialog; only Duty1P1 starts ticked. These are plain
        /// auto-properties without change notification. AutoAssignExecute reads them once and
        /// passes them to SetAutoAssign.
        /// </summary>
        public bool AutoAssignDuty1P1 { get; set; } = true;
        public bool AutoAssignDuty1P2 { get; set; } = false;
        public bool AutoAssignDuty2P1 { get; set; } = false;
        public bool AutoAssignDuty2P2 { get; set; } = false;
        public bool AutoAssignDuty3P1 { get; set; } = false;
        public bool AutoAssignDuty3P2 { get; set; } = false;
        public bool AutoAssignDuty4P1 { get; set; } = false;
        public bool AutoAssignDuty4P2 { get; set; } = false;
        public bool AutoAssignDuty4P3 { get; set; } = false;
        public bool AutoAssignDuty4P4 { get; set; } = false;
        public bool AutoAssignDuty5P1 { get; set; } = false;
        public bool AutoAssignDuty5P2 { get; set; } = false;
        public bool AutoAssignDuty6P1 { get; set; } = false;
        public bool AutoAssignDuty6P2 { get; set; } = false;
        public bool AutoAssignDuty7P1 { get; set; } = false;
        public bool AutoAssignDuty7P2 { get; set; } = false;
        public bool AutoAssignDuty8P1 { get; set; } = false;
        public bool AutoAssignDuty8P2 { get; set; } = false;
        public bool AutoAssignDuty8P3 { get; set; } = false;
        public bool AutoAssignDuty8P4 { get; set; } = false;

        /// <summary>
        /// Choices 1 to 12 for the weeks selector. A new list is built on each read, so the binding
        /// gets an equal but separate list every time.
        /// </summary>
        public List<int> AutoAssignWeeksAvailable
        {
            get { return Enumerable.Range(1, 12).ToList(); }
        }

        /// <summary>
        /// How many weeks past its start date the auto-assign loop runs. SetAutoAssign's bound is
        /// inclusive, so the default 3 fills four weekly dates.
        /// </summary>
        private int _autoAssignWeeks = 3;
        public int AutoAssignWeeks
        {
            get { return _autoAssignWeeks; }
            set { if (_autoAssignWeeks != value) { _autoAssignWeeks = value; RaisePropertyChanged("AutoAssignWeeks"); } }
        }

        #endregion

        #region Set Duties Schedule

        /// <summary>
        /// Rebuilds the display rows from Duties for a window from three months before now to three
        /// months after, one week per step. Each step adds a Monday row, and in Meeting mode also a
        /// Saturday row. The method then selects a default row.
        /// </summary>
        public void SetDutiesSchedule()
        {
            // Rows are collected in a local collection first and published once at the end.
            ObservableCollection<DisplayDuties> duties = new ObservableCollection<DisplayDuties>();

            // GetNextWeekday moves the date from three months back onto a Monday, so every loop
            // date is a Monday and Meeting mode's date plus five lands on the Saturday of the same
            // week.
            DateTime startDate = HelperMethods.GetNextWeekday(DateTime.UtcNow.Date.AddMonths(-3), DayOfWeek.Monday);
            // Seven days per step over about six months gives roughly 26 Monday rows; Meeting mode
            // doubles that with a Saturday row for each one.
            for (DateTime date = startDate; date <= DateTime.UtcNow.AddMonths(3); date = date.AddDays(7))
            {
                // The midweek event decides both the row's date text and its HasEvent flag.
                CongregationEvent congregationEventMidweek = JWSchedulerDataObject.GetEventThisMidweek(date);

                // Each slot takes the first Duty on this exact date with that type and a nonzero
                // UserID. A record with UserID 0 counts as empty and the slot shows an empty
                // string. If several records share a date and type, only the first in Duties order
                // is shown.
                Duty duty1P1Midweek = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == date.Date && x.UserID != 0 && x.Type == DutyTypes.Duty1P1);
                Duty duty1P2Midweek = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == date.Date && x.UserID != 0 && x.Type == DutyTypes.Duty1P2);
                Duty duty2P1Midweek = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == date.Date && x.UserID != 0 && x.Type == DutyTypes.Duty2P1);
                Duty duty2P2Midweek = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == date.Date && x.UserID != 0 && x.Type == DutyTypes.Duty2P2);
                Duty duty3P1Midweek = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == date.Date && x.UserID != 0 && x.Type == DutyTypes.Duty3P1);
                Duty duty3P2Midweek = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == date.Date && x.UserID != 0 && x.Type == DutyTypes.Duty3P2);
                Duty duty4P1Midweek = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == date.Date && x.UserID != 0 && x.Type == DutyTypes.Duty4P1);
                Duty duty4P2Midweek = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == date.Date && x.UserID != 0 && x.Type == DutyTypes.Duty4P2);
                Duty duty4P3Midweek = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == date.Date && x.UserID != 0 && x.Type == DutyTypes.Duty4P3);
                Duty duty4P4Midweek = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == date.Date && x.UserID != 0 && x.Type == DutyTypes.Duty4P4);
                Duty duty5P1Midweek = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == date.Date && x.UserID != 0 && x.Type == DutyTypes.Duty5P1);
                Duty duty5P2Midweek = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == date.Date && x.UserID != 0 && x.Type == DutyTypes.Duty5P2);
                Duty duty6P1Midweek = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == date.Date && x.UserID != 0 && x.Type == DutyTypes.Duty6P1);
                Duty duty6P2Midweek = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == date.Date && x.UserID != 0 && x.Type == DutyTypes.Duty6P2);
                Duty duty7P1Midweek = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == date.Date && x.UserID != 0 && x.Type == DutyTypes.Duty7P1);
                Duty duty7P2Midweek = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == date.Date && x.UserID != 0 && x.Type == DutyTypes.Duty7P2);
                Duty duty8P1Midweek = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == date.Date && x.UserID != 0 && x.Type == DutyTypes.Duty8P1);
                Duty duty8P2Midweek = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == date.Date && x.UserID != 0 && x.Type == DutyTypes.Duty8P2);
                Duty duty8P3Midweek = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == date.Date && x.UserID != 0 && x.Type == DutyTypes.Duty8P3);
                Duty duty8P4Midweek = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == date.Date && x.UserID != 0 && x.Type == DutyTypes.Duty8P4);

                // The row keeps the Monday as its Date. GetEventForDate,
                // SetDefaultDutyScheduleIndex and the commands all tell midweek rows from weekend
                // rows by that day of week.
                duties.Add(new DisplayDuties()
                {
                    Date = date,
                    DisplayDate = GetDutyDisplayDate(date, true, congregationEventMidweek),
                    HasEvent = congregationEventMidweek != null,
                    Duty1P1 = duty1P1Midweek != null ? JWSchedulerDataObject.GetPersonDisplayName(duty1P1Midweek.UserID) : "",
                    Duty1P2 = duty1P2Midweek != null ? JWSchedulerDataObject.GetPersonDisplayName(duty1P2Midweek.UserID) : "",
                    Duty2P1 = duty2P1Midweek != null ? JWSchedulerDataObject.GetPersonDisplayName(duty2P1Midweek.UserID) : "",
                    Duty2P2 = duty2P2Midweek != null ? JWSchedulerDataObject.GetPersonDisplayName(duty2P2Midweek.UserID) : "",
                    Duty3P1 = duty3P1Midweek != null ? JWSchedulerDataObject.GetPersonDisplayName(duty3P1Midweek.UserID) : "",
                    Duty3P2 = duty3P2Midweek != null ? JWSchedulerDataObject.GetPersonDisplayName(duty3P2Midweek.UserID) : "",
                    Duty4P1 = duty4P1Midweek != null ? JWSchedulerDataObject.GetPersonDisplayName(duty4P1Midweek.UserID) : "",
                    Duty4P2 = duty4P2Midweek != null ? JWSchedulerDataObject.GetPersonDisplayName(duty4P2Midweek.UserID) : "",
                    Duty4P3 = duty4P3Midweek != null ? JWSchedulerDataObject.GetPersonDisplayName(duty4P3Midweek.UserID) : "",
                    Duty4P4 = duty4P4Midweek != null ? JWSchedulerDataObject.GetPersonDisplayName(duty4P4Midweek.UserID) : "",
                    Duty5P1 = duty5P1Midweek != null ? JWSchedulerDataObject.GetPersonDisplayName(duty5P1Midweek.UserID) : "",
                    Duty5P2 = duty5P2Midweek != null ? JWSchedulerDataObject.GetPersonDisplayName(duty5P2Midweek.UserID) : "",
                    Duty6P1 = duty6P1Midweek != null ? JWSchedulerDataObject.GetPersonDisplayName(duty6P1Midweek.UserID) : "",
                    Duty6P2 = duty6P2Midweek != null ? JWSchedulerDataObject.GetPersonDisplayName(duty6P2Midweek.UserID) : "",
                    Duty7P1 = duty7P1Midweek != null ? JWSchedulerDataObject.GetPersonDisplayName(duty7P1Midweek.UserID) : "",
                    Duty7P2 = duty7P2Midweek != null ? JWSchedulerDataObject.GetPersonDisplayName(duty7P2Midweek.UserID) : "",
                    Duty8P1 = duty8P1Midweek != null ? JWSchedulerDataObject.GetPersonDisplayName(duty8P1Midweek.UserID) : "",
                    Duty8P2 = duty8P2Midweek != null ? JWSchedulerDataObject.GetPersonDisplayName(duty8P2Midweek.UserID) : "",
                    Duty8P3 = duty8P3Midweek != null ? JWSchedulerDataObject.GetPersonDisplayName(duty8P3Midweek.UserID) : "",
                    Duty8P4 = duty8P4Midweek != null ? JWSchedulerDataObject.GetPersonDisplayName(duty8P4Midweek.UserID) : "",
                });

                // Meeting mode adds a second row for the weekend meeting. It is dated on the
                // Saturday (Monday plus five), and its slots come from Duty records stored on that
                // Saturday.
                if (SelectedDutyAssignByPeriod == DutyAssignByPeriods.Meeting)
                {
                    // For example, a Monday row dated on day d gets a weekend row dated d plus 5,
                    // which is the Saturday of the same week.
                    DateTime weekendDate = date.AddDays(5);
                    // The weekend event is looked up on its own, so a cancelled or moved weekend
                    // meeting marks only the Saturday row and not the Monday row of the same week.
                    CongregationEvent congregationEventWeekend = JWSchedulerDataObject.GetEventThisWeekend(weekendDate);

                    // Same first-match rule as the midweek row, keyed on the Saturday. Midweek and
                    // weekend duties are therefore separate records that share the same 20 types.
                    Duty duty1P1Weekend = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == weekendDate.Date && x.UserID != 0 && x.Type == DutyTypes.Duty1P1);
                    Duty duty1P2Weekend = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == weekendDate.Date && x.UserID != 0 && x.Type == DutyTypes.Duty1P2);
                    Duty duty2P1Weekend = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == weekendDate.Date && x.UserID != 0 && x.Type == DutyTypes.Duty2P1);
                    Duty duty2P2Weekend = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == weekendDate.Date && x.UserID != 0 && x.Type == DutyTypes.Duty2P2);
                    Duty duty3P1Weekend = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == weekendDate.Date && x.UserID != 0 && x.Type == DutyTypes.Duty3P1);
                    Duty duty3P2Weekend = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == weekendDate.Date && x.UserID != 0 && x.Type == DutyTypes.Duty3P2);
                    Duty duty4P1Weekend = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == weekendDate.Date && x.UserID != 0 && x.Type == DutyTypes.Duty4P1);
                    Duty duty4P2Weekend = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == weekendDate.Date && x.UserID != 0 && x.Type == DutyTypes.Duty4P2);
                    Duty duty4P3Weekend = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == weekendDate.Date && x.UserID != 0 && x.Type == DutyTypes.Duty4P3);
                    Duty duty4P4Weekend = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == weekendDate.Date && x.UserID != 0 && x.Type == DutyTypes.Duty4P4);
                    Duty duty5P1Weekend = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == weekendDate.Date && x.UserID != 0 && x.Type == DutyTypes.Duty5P1);
                    Duty duty5P2Weekend = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == weekendDate.Date && x.UserID != 0 && x.Type == DutyTypes.Duty5P2);
                    Duty duty6P1Weekend = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == weekendDate.Date && x.UserID != 0 && x.Type == DutyTypes.Duty6P1);
                    Duty duty6P2Weekend = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == weekendDate.Date && x.UserID != 0 && x.Type == DutyTypes.Duty6P2);
                    Duty duty7P1Weekend = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == weekendDate.Date && x.UserID != 0 && x.Type == DutyTypes.Duty7P1);
                    Duty duty7P2Weekend = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == weekendDate.Date && x.UserID != 0 && x.Type == DutyTypes.Duty7P2);
                    Duty duty8P1Weekend = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == weekendDate.Date && x.UserID != 0 && x.Type == DutyTypes.Duty8P1);
                    Duty duty8P2Weekend = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == weekendDate.Date && x.UserID != 0 && x.Type == DutyTypes.Duty8P2);
                    Duty duty8P3Weekend = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == weekendDate.Date && x.UserID != 0 && x.Type == DutyTypes.Duty8P3);
                    Duty duty8P4Weekend = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == weekendDate.Date && x.UserID != 0 && x.Type == DutyTypes.Duty8P4);

                    // Added right after its Monday row, so the list alternates Monday and Saturday
                    // rows in date order.
                    duties.Add(new DisplayDuties()
                    {
                        Date = weekendDate,
                        DisplayDate = GetDutyDisplayDate(weekendDate, true, congregationEventWeekend),
                        HasEvent = congregationEventWeekend != null,
                        Duty1P1 = duty1P1Weekend != null ? JWSchedulerDataObject.GetPersonDisplayName(duty1P1Weekend.UserID) : "",
                        Duty1P2 = duty1P2Weekend != null ? JWSchedulerDataObject.GetPersonDisplayName(duty1P2Weekend.UserID) : "",
                        Duty2P1 = duty2P1Weekend != null ? JWSchedulerDataObject.GetPersonDisplayName(duty2P1Weekend.UserID) : "",
                        Duty2P2 = duty2P2Weekend != null ? JWSchedulerDataObject.GetPersonDisplayName(duty2P2Weekend.UserID) : "",
                        Duty3P1 = duty3P1Weekend != null ? JWSchedulerDataObject.GetPersonDisplayName(duty3P1Weekend.UserID) : "",
                        Duty3P2 = duty3P2Weekend != null ? JWSchedulerDataObject.GetPersonDisplayName(duty3P2Weekend.UserID) : "",
                        Duty4P1 = duty4P1Weekend != null ? JWSchedulerDataObject.GetPersonDisplayName(duty4P1Weekend.UserID) : "",
                        Duty4P2 = duty4P2Weekend != null ? JWSchedulerDataObject.GetPersonDisplayName(duty4P2Weekend.UserID) : "",
                        Duty4P3 = duty4P3Weekend != null ? JWSchedulerDataObject.GetPersonDisplayName(duty4P3Weekend.UserID) : "",
                        Duty4P4 = duty4P4Weekend != null ? JWSchedulerDataObject.GetPersonDisplayName(duty4P4Weekend.UserID) : "",
                        Duty5P1 = duty5P1Weekend != null ? JWSchedulerDataObject.GetPersonDisplayName(duty5P1Weekend.UserID) : "",
                        Duty5P2 = duty5P2Weekend != null ? JWSchedulerDataObject.GetPersonDisplayName(duty5P2Weekend.UserID) : "",
                        Duty6P1 = duty6P1Weekend != null ? JWSchedulerDataObject.GetPersonDisplayName(duty6P1Weekend.UserID) : "",
                        Duty6P2 = duty6P2Weekend != null ? JWSchedulerDataObject.GetPersonDisplayName(duty6P2Weekend.UserID) : "",
                        Duty7P1 = duty7P1Weekend != null ? JWSchedulerDataObject.GetPersonDisplayName(duty7P1Weekend.UserID) : "",
                        Duty7P2 = duty7P2Weekend != null ? JWSchedulerDataObject.GetPersonDisplayName(duty7P2Weekend.UserID) : "",
                        Duty8P1 = duty8P1Weekend != null ? JWSchedulerDataObject.GetPersonDisplayName(duty8P1Weekend.UserID) : "",
                        Duty8P2 = duty8P2Weekend != null ? JWSchedulerDataObject.GetPersonDisplayName(duty8P2Weekend.UserID) : "",
                        Duty8P3 = duty8P3Weekend != null ? JWSchedulerDataObject.GetPersonDisplayName(duty8P3Weekend.UserID) : "",
                        Duty8P4 = duty8P4Weekend != null ? JWSchedulerDataObject.GetPersonDisplayName(duty8P4Weekend.UserID) : "",
                    });
                }
            }

            // Assigned once after the loop, which raises a single DutiesSchedule change instead of
            // one per added row.
            DutiesSchedule = duties;

            // Runs after the assignment because it searches the new list. Before that, the index
            // could still refer to a row of the old list.
            SetDefaultDutyScheduleIndex();
        }

        /// <summary>
        /// Builds the date text for a row or for the header. In Week mode it shows the span from
        /// the row's Monday to six days later. In Meeting mode it shows one meeting date in
        /// ShortDateFormat followed by the abbreviated day name in the program's language, moved
        /// when a NoMeeting or MeetingDayChange event applies.
        /// </summary>
        private string GetDutyDisplayDate(DateTime date, bool shortMonth, CongregationEvent congregationEvent = null)
        {
            // When no event is passed in for the header DisplayDate, the event for the selected
            // row is used.
            if (!shortMonth) congregationEvent ??= SpecialEvent;

            // In Week mode the event is ignored, and shortMonth is passed on to
            // GetDateRangeString.
            if (SelectedDutyAssignByPeriod == DutyAssignByPeriods.Week)
            {
                // A Monday row gives a range that ends on the Sunday six days later, so the seven
                // days of one week are shown.
                DateTime dateEnd = date.AddDays(6);
                return HelperMethods.GetDateRangeString(date, dateEnd, JWSchedulerDataObject.Settings.DateRangeFormat, JWSchedulerDataObject.ProgramLanguageCultureInfo, shortMonth);
            }
            else
            {
                DateTime meetingDate;
                // Only Monday rows are treated as midweek. Any other weekday takes the weekend
                // branch.
                if (date.DayOfWeek == DayOfWeek.Monday)
                {
                    // The helper turns the Monday into the congregation's midweek meeting date,
                    // using the settings on the data object.
                    meetingDate = HelperMethods.MondayDateToCongregationMidweekMeetingDateTime(date.Date, JWSchedulerDataObject);
                    if (congregationEvent != null && congregationEvent.Type == EventTypes.NoMeeting)
                    {
                        // With a NoMeeting event, the text shows the Tuesday that GetNextWeekday
                        // gives for the Monday instead of the congregation's meeting day.
                        meetingDate = HelperMethods.GetNextWeekday(date.Date, DayOfWeek.Tuesday);
                    }
                    else if (congregationEvent?.Type == EventTypes.MeetingDayChange)
                    {
                        // A MeetingDayChange whose StartDate falls from Monday to Friday replaces
                        // the meeting date. One starting on Saturday or Sunday belongs to the
                        // weekend row and leaves the midweek date alone. An event without a
                        // StartDate changes nothing.
                        if ((congregationEvent != null && congregationEvent.StartDate != null && congregationEvent.StartDate.Value.DayOfWeek != DayOfWeek.Saturday) && 
                            (congregationEvent != null && congregationEvent.StartDate != null && congregationEvent.StartDate.Value.DayOfWeek != DayOfWeek.Sunday))
                        {
                            if (congregationEvent != null && congregationEvent.StartDate != null)
                            {
                                meetingDate = congregationEvent.StartDate.Value;
                            }
                        }
                    }
                    // The text is the date in the configured ShortDateFormat followed by the
                    // culture's short day name in parentheses, so a moved meeting also shows its
                    // new weekday.
                    return meetingDate.ToString(JWSchedulerDataObject.Settings.ShortDateFormat) + " (" + JWSchedulerDataObject.ProgramLanguageCultureInfo.DateTimeFormat.GetAbbreviatedDayName(meetingDate.DayOfWeek) + ")";
                }
                else
                {
                    // Weekend rows start from the Saturday, and the helper picks the
                    // congregation's weekend meeting date. NoMeeting is not checked in this
                    // branch, so such a weekend still shows its usual meeting date and only
                    // HasEvent marks it.
                    meetingDate = HelperMethods.SaturdayDateToCongregationWeekendMeetingDateTime(date.Date, JWSchedulerDataObject.Congregation);
                    if (congregationEvent?.Type == EventTypes.MeetingDayChange)
                    {
                        // Mirror of the midweek rule: only a MeetingDayChange that starts on
                        // Saturday or Sunday moves the weekend date.
                        if ((congregationEvent != null && congregationEvent.StartDate != null && congregationEvent.StartDate.Value.DayOfWeek == DayOfWeek.Saturday) ||
                            (congregationEvent != null && congregationEvent.StartDate != null && congregationEvent.StartDate.Value.DayOfWeek == DayOfWeek.Sunday))
                        {
                            if (congregationEvent != null && congregationEvent.StartDate != null)
                            {
                                meetingDate = congregationEvent.StartDate.Value;
                            }
                        }
                    }
                    // Same format as the midweek text, built from the weekend meeting date.
                    return meetingDate.ToString(JWSchedulerDataObject.Settings.ShortDateFormat) + " (" + JWSchedulerDataObject.ProgramLanguageCultureInfo.DateTimeFormat.GetAbbreviatedDayName(meetingDate.DayOfWeek) + ")";

                }
            }
        }

        #endregion

        #region Duty Person List

        /// <summary>
        /// Finds the candidate who already holds this slot on this date, so the picker opens with
        /// that person selected. Unlike the display lookup, it does not skip UserID 0. It returns
        /// null when the holder is not in SelectDutyPersonList, for example someone no longer
        /// active or not flagged for the group, so that list must be filled before this is called.
        /// </summary>
        private SelectDutyPersonItem GetDefaultPersonItem(DateTime date, DutyTypes dutyType)
        {
            Duty midweekDuty = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == date.Date && x.Type == dutyType);
            if (midweekDuty != null)
            {
                // The match is by PersonID within the current candidate list, so the returned item
                // is the same object the picker's list shows.
                return SelectDutyPersonList.FirstOrDefault(x => x.PersonID == midweekDuty.UserID);
            }
            return null;
        }

        /// <summary>
        /// Replaces at most one Duty. The first record with this date and type is removed, then a
        /// new record with a fresh ID is added when a person is given. Passing null only removes,
        /// which is how cleared picker slots and unfilled auto-assign slots are written.
        /// </summary>
        private void SetDuty(DateTime date, DutyTypes dutyType, Person person)
        {
            Duty removeDuty = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == date.Date && x.Type == dutyType);
            if (removeDuty != null)
            {
                // Removal comes first, so the slot never holds two records from this call even
                // when the same person is written again.
                JWSchedulerDataObject.RemoveDuty(removeDuty.ID);
            }

            if (person != null)
            {
                // The new record keeps the full date passed in, while every lookup in this class
                // compares only the Date part.
                Duty addDuty = new Duty()
                {
                    ID = JWSchedulerDataObject.DutyNextID(),
                    Date = date,
                    Type = dutyType,
                    UserID = person.PersonID
                };
                JWSchedulerDataObject.AddUpdateDuty(addDuty);
            }
        }

        private Person GetPersonFromDutyItem(SelectDutyPersonItem dutyPersonItem)
        {
            if (dutyPersonItem != null)
            {
                // The Person is taken from PersonsListHere, while the candidates come from
                // PersonsListActive. An item whose person is missing from PersonsListHere maps to
                // null and is written as an empty slot.
                return JWSchedulerDataObject.PersonsListHere.FirstOrDefault(x => x.PersonID == dutyPersonItem.PersonID);
            }
            return null;
        }

        #endregion

        #region Set Default's

        /// <summary>
        /// After an edit, the row whose date matches UpdatedDate is chosen. Otherwise it picks the
        /// first row whose seven-day span from its Date contains the local current time. In Week
        /// mode that is the current week's row. In Meeting mode a Saturday row's span overlaps the
        /// next Monday row's span, and the earlier row in list order wins.
        /// </summary>
        public void SetDefaultDutyScheduleIndex()
        {
            if (UpdatedDate != null)
            {
                // ToList copies the rows so that List.FindIndex can be used. The result is -1 when
                // no row has that date, which leaves nothing selected.
                SelectedDisplayDutiesIndex = DutiesSchedule.ToList().FindIndex(x => x.Date.Date == UpdatedDate.Value.Date);
            }
            else
            {
                // The span test is half-open: now must be on or after the row's Date and before
                // Date plus seven days, so the boundary instant belongs to the later row.
                SelectedDisplayDutiesIndex = DutiesSchedule.ToList().FindIndex(x => DateTime.Now >= x.Date && DateTime.Now < x.Date.AddDays(7));
            }
        }

        #endregion

        #region Duties

        private bool CanSelectDutiesExecute()
        {
            // Shared guard for the picker commands. They all read SelectedDisplayDuties.Date, so
            // they stay disabled while no row is selected.
            return SelectedDisplayDuties != null;
        }

        public ICommand SelectDuty1Persons
        {
            // A new RelayCommand is created on every read of the property, and the command tests
            // CanSelectDutiesExecute whenever its state is queried.
            get { return new RelayCommand(SelectDuty1PersonsExecute, CanSelectDutiesExecute); }
        }

        /// <summary>
        /// Group 1 picker. It loads the shared fields, shows the two-person dialog, and on
        /// confirmation writes only the slots whose person changed, then rebuilds the schedule.
        /// </summary>
        private void SelectDuty1PersonsExecute()
        {
            SelectedDutyName = JWSchedulerDataObject.Congregation.Duty1Name;
            // The candidates are built with Duty1P1 for both slots, because DutyPersonList and
            // GetRecentThisDuty treat Duty1P1 and Duty1P2 alike.
            SelectDutyPersonList = DutyPersonList(SelectedDisplayDuties.Date, DutyTypes.Duty1P1);
            // These need SelectDutyPersonList from the previous step, because GetDefaultPersonItem
            // searches that list.
            SelectedDutyPerson1Item = GetDefaultPersonItem(SelectedDisplayDuties.Date, DutyTypes.Duty1P1);
            SelectedDutyPerson2Item = GetDefaultPersonItem(SelectedDisplayDuties.Date, DutyTypes.Duty1P2);

            // The current holders are captured as Person objects before the dialog opens, because
            // the dialog is bound to this object and can change the selection fields.
            var originalPersonToPersonItem = GetPersonFromDutyItem(SelectedDutyPerson1Item);
            var originalPersonToPersonItem2 = GetPersonFromDutyItem(SelectedDutyPerson2Item);

            DutiesSelectTwoPersonView dutiesSelectPersonView = new DutiesSelectTwoPersonView()
            {
                Owner = System.Windows.Application.Current.MainWindow,
                DataContext = this
            };
            // Changes are written only when the dialog returns true. On cancel, Duties is left as
            // it was, although the selection fields keep whatever the dialog left in them.
            if (dutiesSelectPersonView.ShowDialog() == true)
            {
                // Recorded before the rebuild, so SetDefaultDutyScheduleIndex selects this row
                // again afterwards.
                UpdatedDate = SelectedDisplayDuties.Date;

                // A slot is rewritten only when its person differs from before the dialog, so an
                // unchanged slot keeps its existing Duty record and ID. A slot cleared to null is
                // removed by SetDuty.
                if (originalPersonToPersonItem != GetPersonFromDutyItem(SelectedDutyPerson1Item))
                {
                    SetDuty(UpdatedDate.Value, DutyTypes.Duty1P1, GetPersonFromDutyItem(SelectedDutyPerson1Item));
                }

                if (originalPersonToPersonItem2 != GetPersonFromDutyItem(SelectedDutyPerson2Item))
                {
                    SetDuty(UpdatedDate.Value, DutyTypes.Duty1P2, GetPersonFromDutyItem(SelectedDutyPerson2Item));
                }

                // The rebuild shows the new names and also selects the edited row again through
                // UpdatedDate.
                SetDutiesSchedule();
            }
        }

        public ICommand SelectDuty2Persons
        {
            get { return new RelayCommand(SelectDuty2PersonsExecute, CanSelectDutiesExecute); }
        }

        private void SelectDuty2PersonsExecute()
        {
            // Group 2 picker. It follows the group 1 flow with the Duty2 types and the two-person
            // dialog; only the first two selection fields are loaded.
            SelectedDutyName = JWSchedulerDataObject.Congregation.Duty2Name;
            SelectDutyPersonList = DutyPersonList(SelectedDisplayDuties.Date, DutyTypes.Duty2P1);
            SelectedDutyPerson1Item = GetDefaultPersonItem(SelectedDisplayDuties.Date, DutyTypes.Duty2P1);
            SelectedDutyPerson2Item = GetDefaultPersonItem(SelectedDisplayDuties.Date, DutyTypes.Duty2P2);

            var originalPersonToPersonItem = GetPersonFromDutyItem(SelectedDutyPerson1Item);
            var originalPersonToPersonItem2 = GetPersonFromDutyItem(SelectedDutyPerson2Item);

            DutiesSelectTwoPersonView dutiesSelectPersonView = new DutiesSelectTwoPersonView()
            {
                Owner = System.Windows.Application.Current.MainWindow,
                DataContext = this
            };
            if (dutiesSelectPersonView.ShowDialog() == true)
            {
                // The edited date comes from the row still selected after the dialog closes, which
                // is also the row used to build the list.
                UpdatedDate = SelectedDisplayDuties.Date;

                if (originalPersonToPersonItem != GetPersonFromDutyItem(SelectedDutyPerson1Item))
                {
                    SetDuty(UpdatedDate.Value, DutyTypes.Duty2P1, GetPersonFromDutyItem(SelectedDutyPerson1Item));
                }

                if (originalPersonToPersonItem2 != GetPersonFromDutyItem(SelectedDutyPerson2Item))
                {
                    SetDuty(UpdatedDate.Value, DutyTypes.Duty2P2, GetPersonFromDutyItem(SelectedDutyPerson2Item));
                }

                SetDutiesSchedule();
            }
        }

        public ICommand SelectDuty3Persons
        {
            get { return new RelayCommand(SelectDuty3PersonsExecute, CanSelectDutiesExecute); }
        }

        private void SelectDuty3PersonsExecute()
        {
            // Group 3 picker, the group 1 flow applied to Duty3P1 and Duty3P2.
            SelectedDutyName = JWSchedulerDataObject.Congregation.Duty3Name;
            SelectDutyPersonList = DutyPersonList(SelectedDisplayDuties.Date, DutyTypes.Duty3P1);
            SelectedDutyPerson1Item = GetDefaultPersonItem(SelectedDisplayDuties.Date, DutyTypes.Duty3P1);
            SelectedDutyPerson2Item = GetDefaultPersonItem(SelectedDisplayDuties.Date, DutyTypes.Duty3P2);

            var originalPersonToPersonItem = GetPersonFromDutyItem(SelectedDutyPerson1Item);
            var originalPersonToPersonItem2 = GetPersonFromDutyItem(SelectedDutyPerson2Item);

            DutiesSelectTwoPersonView dutiesSelectPersonView = new DutiesSelectTwoPersonView()
            {
                Owner = System.Windows.Application.Current.MainWindow,
                DataContext = this
            };
            if (dutiesSelectPersonView.ShowDialog() == true)
            {
                UpdatedDate = SelectedDisplayDuties.Date;

                if (originalPersonToPersonItem != GetPersonFromDutyItem(SelectedDutyPerson1Item))
                {
                    SetDuty(UpdatedDate.Value, DutyTypes.Duty3P1, GetPersonFromDutyItem(SelectedDutyPerson1Item));
                }

                if (originalPersonToPersonItem2 != GetPersonFromDutyItem(SelectedDutyPerson2Item))
                {
                    SetDuty(UpdatedDate.Value, DutyTypes.Duty3P2, GetPersonFromDutyItem(SelectedDutyPerson2Item));
                }

                SetDutiesSchedule();
            }
        }

        public ICommand SelectDuty4Persons
        {
            get { return new RelayCommand(SelectDuty4PersonsExecute, CanSelectDutiesExecute); }
        }

        private void SelectDuty4PersonsExecute()
        {
            // Group 4 has four slots, so all four shared selection fields are loaded and the
            // four-person dialog is used. Each slot is compared and written on its own.
            SelectedDutyName = JWSchedulerDataObject.Congregation.Duty4Name;
            SelectDutyPersonList = DutyPersonList(SelectedDisplayDuties.Date, DutyTypes.Duty4P1);
            SelectedDutyPerson1Item = GetDefaultPersonItem(SelectedDisplayDuties.Date, DutyTypes.Duty4P1);
            SelectedDutyPerson2Item = GetDefaultPersonItem(SelectedDisplayDuties.Date, DutyTypes.Duty4P2);
            // The two-person pickers do not reload the third and fourth fields; here they are
            // filled from the Duty4P3 and Duty4P4 records for this date.
            SelectedDutyPerson3Item = GetDefaultPersonItem(SelectedDisplayDuties.Date, DutyTypes.Duty4P3);
            SelectedDutyPerson4Item = GetDefaultPersonItem(SelectedDisplayDuties.Date, DutyTypes.Duty4P4);

            var originalPersonToPersonItem = GetPersonFromDutyItem(SelectedDutyPerson1Item);
            var originalPersonToPersonItem2 = GetPersonFromDutyItem(SelectedDutyPerson2Item);
            var originalPersonToPersonItem3 = GetPersonFromDutyItem(SelectedDutyPerson3Item);
            var originalPersonToPersonItem4 = GetPersonFromDutyItem(SelectedDutyPerson4Item);

            DutiesSelectFourPersonView dutiesSelectPersonView = new DutiesSelectFourPersonView()
            {
                Owner = System.Windows.Application.Current.MainWindow,
                DataContext = this
            };
            if (dutiesSelectPersonView.ShowDialog() == true)
            {
                // The same date is used for all four slots, so they all land on the selected row's
                // Monday or Saturday.
                UpdatedDate = SelectedDisplayDuties.Date;

                if (originalPersonToPersonItem != GetPersonFromDutyItem(SelectedDutyPerson1Item))
                {
                    SetDuty(UpdatedDate.Value, DutyTypes.Duty4P1, GetPersonFromDutyItem(SelectedDutyPerson1Item));
                }

                if (originalPersonToPersonItem2 != GetPersonFromDutyItem(SelectedDutyPerson2Item))
                {
                    SetDuty(UpdatedDate.Value, DutyTypes.Duty4P2, GetPersonFromDutyItem(SelectedDutyPerson2Item));
                }

                // The third and fourth slots follow the same compare-then-write rule as the first
                // two.
                if (originalPersonToPersonItem3 != GetPersonFromDutyItem(SelectedDutyPerson3Item))
                {
                    SetDuty(UpdatedDate.Value, DutyTypes.Duty4P3, GetPersonFromDutyItem(SelectedDutyPerson3Item));
                }

                if (originalPersonToPersonItem4 != GetPersonFromDutyItem(SelectedDutyPerson4Item))
                {
                    SetDuty(UpdatedDate.Value, DutyTypes.Duty4P4, GetPersonFromDutyItem(SelectedDutyPerson4Item));
                }

                SetDutiesSchedule();
            }
        }

        public ICommand SelectDuty5Persons
        {
            get { return new RelayCommand(SelectDuty5PersonsExecute, CanSelectDutiesExecute); }
        }

        private void SelectDuty5PersonsExecute()
        {
            // Group 5 picker with the two-slot flow on Duty5P1 and Duty5P2.
            SelectedDutyName = JWSchedulerDataObject.Congregation.Duty5Name;
            SelectDutyPersonList = DutyPersonList(SelectedDisplayDuties.Date, DutyTypes.Duty5P1);
            SelectedDutyPerson1Item = GetDefaultPersonItem(SelectedDisplayDuties.Date, DutyTypes.Duty5P1);
            SelectedDutyPerson2Item = GetDefaultPersonItem(SelectedDisplayDuties.Date, DutyTypes.Duty5P2);

            var originalPersonToPersonItem = GetPersonFromDutyItem(SelectedDutyPerson1Item);
            var originalPersonToPersonItem2 = GetPersonFromDutyItem(SelectedDutyPerson2Item);

            DutiesSelectTwoPersonView dutiesSelectPersonView = new DutiesSelectTwoPersonView()
            {
                Owner = System.Windows.Application.Current.MainWindow,
                DataContext = this
            };
            if (dutiesSelectPersonView.ShowDialog() == true)
            {
                UpdatedDate = SelectedDisplayDuties.Date;

                if (originalPersonToPersonItem != GetPersonFromDutyItem(SelectedDutyPerson1Item))
                {
                    SetDuty(UpdatedDate.Value, DutyTypes.Duty5P1, GetPersonFromDutyItem(SelectedDutyPerson1Item));
                }

                if (originalPersonToPersonItem2 != GetPersonFromDutyItem(SelectedDutyPerson2Item))
                {
                    SetDuty(UpdatedDate.Value, DutyTypes.Duty5P2, GetPersonFromDutyItem(SelectedDutyPerson2Item));
                }

                SetDutiesSchedule();
            }
        }

        public ICommand SelectDuty6Persons
        {
            get { return new RelayCommand(SelectDuty6PersonsExecute, CanSelectDutiesExecute); }
        }

        private void SelectDuty6PersonsExecute()
        {
            // Group 6 picker with the two-slot flow on Duty6P1 and Duty6P2.
            SelectedDutyName = JWSchedulerDataObject.Congregation.Duty6Name;
            SelectDutyPersonList = DutyPersonList(SelectedDisplayDuties.Date, DutyTypes.Duty6P1);
            SelectedDutyPerson1Item = GetDefaultPersonItem(SelectedDisplayDuties.Date, DutyTypes.Duty6P1);
            SelectedDutyPerson2Item = GetDefaultPersonItem(SelectedDisplayDuties.Date, DutyTypes.Duty6P2);

            var originalPersonToPersonItem = GetPersonFromDutyItem(SelectedDutyPerson1Item);
            var originalPersonToPersonItem2 = GetPersonFromDutyItem(SelectedDutyPerson2Item);

            DutiesSelectTwoPersonView dutiesSelectPersonView = new DutiesSelectTwoPersonView()
            {
                Owner = System.Windows.Application.Current.MainWindow,
                DataContext = this
            };
            if (dutiesSelectPersonView.ShowDialog() == true)
            {
                UpdatedDate = SelectedDisplayDuties.Date;

                if (originalPersonToPersonItem != GetPersonFromDutyItem(SelectedDutyPerson1Item))
                {
                    SetDuty(UpdatedDate.Value, DutyTypes.Duty6P1, GetPersonFromDutyItem(SelectedDutyPerson1Item));
                }

                if (originalPersonToPersonItem2 != GetPersonFromDutyItem(SelectedDutyPerson2Item))
                {
                    SetDuty(UpdatedDate.Value, DutyTypes.Duty6P2, GetPersonFromDutyItem(SelectedDutyPerson2Item));
                }

                SetDutiesSchedule();
            }
        }

        public ICommand SelectDuty7Persons
        {
            get { return new RelayCommand(SelectDuty7PersonsExecute, CanSelectDutiesExecute); }
        }

        private void SelectDuty7PersonsExecute()
        {
            // Group 7 picker with the two-slot flow on Duty7P1 and Duty7P2.
            SelectedDutyName = JWSchedulerDataObject.Congregation.Duty7Name;
            SelectDutyPersonList = DutyPersonList(SelectedDisplayDuties.Date, DutyTypes.Duty7P1);
            SelectedDutyPerson1Item = GetDefaultPersonItem(SelectedDisplayDuties.Date, DutyTypes.Duty7P1);
            SelectedDutyPerson2Item = GetDefaultPersonItem(SelectedDisplayDuties.Date, DutyTypes.Duty7P2);

            var originalPersonToPersonItem = GetPersonFromDutyItem(SelectedDutyPerson1Item);
            var originalPersonToPersonItem2 = GetPersonFromDutyItem(SelectedDutyPerson2Item);

            DutiesSelectTwoPersonView dutiesSelectPersonView = new DutiesSelectTwoPersonView()
            {
                Owner = System.Windows.Application.Current.MainWindow,
                DataContext = this
            };
            if (dutiesSelectPersonView.ShowDialog() == true)
            {
                UpdatedDate = SelectedDisplayDuties.Date;

                if (originalPersonToPersonItem != GetPersonFromDutyItem(SelectedDutyPerson1Item))
                {
                    SetDuty(UpdatedDate.Value, DutyTypes.Duty7P1, GetPersonFromDutyItem(SelectedDutyPerson1Item));
                }

                if (originalPersonToPersonItem2 != GetPersonFromDutyItem(SelectedDutyPerson2Item))
                {
                    SetDuty(UpdatedDate.Value, DutyTypes.Duty7P2, GetPersonFromDutyItem(SelectedDutyPerson2Item));
                }

                SetDutiesSchedule();
            }
        }

        public ICommand SelectDuty8Persons
        {
            get { return new RelayCommand(SelectDuty8PersonsExecute, CanSelectDutiesExecute); }
        }

        private void SelectDuty8PersonsExecute()
        {
            // Group 8 picker, the second four-slot group. It mirrors group 4 with the Duty8 types
            // and the four-person dialog.
            SelectedDutyName = JWSchedulerDataObject.Congregation.Duty8Name;
            SelectDutyPersonList = DutyPersonList(SelectedDisplayDuties.Date, DutyTypes.Duty8P1);
            SelectedDutyPerson1Item = GetDefaultPersonItem(SelectedDisplayDuties.Date, DutyTypes.Duty8P1);
            SelectedDutyPerson2Item = GetDefaultPersonItem(SelectedDisplayDuties.Date, DutyTypes.Duty8P2);
            SelectedDutyPerson3Item = GetDefaultPersonItem(SelectedDisplayDuties.Date, DutyTypes.Duty8P3);
            SelectedDutyPerson4Item = GetDefaultPersonItem(SelectedDisplayDuties.Date, DutyTypes.Duty8P4);

            var originalPersonToPersonItem = GetPersonFromDutyItem(SelectedDutyPerson1Item);
            var originalPersonToPersonItem2 = GetPersonFromDutyItem(SelectedDutyPerson2Item);
            var originalPersonToPersonItem3 = GetPersonFromDutyItem(SelectedDutyPerson3Item);
            var originalPersonToPersonItem4 = GetPersonFromDutyItem(SelectedDutyPerson4Item);

            DutiesSelectFourPersonView dutiesSelectPersonView = new DutiesSelectFourPersonView()
            {
                Owner = System.Windows.Application.Current.MainWindow,
                DataContext = this
            };
            if (dutiesSelectPersonView.ShowDialog() == true)
            {
                // Saved before the writes, so the rebuild after them selects this row again.
                UpdatedDate = SelectedDisplayDuties.Date;

                if (originalPersonToPersonItem != GetPersonFromDutyItem(SelectedDutyPerson1Item))
                {
                    SetDuty(UpdatedDate.Value, DutyTypes.Duty8P1, GetPersonFromDutyItem(SelectedDutyPerson1Item));
                }

                if (originalPersonToPersonItem2 != GetPersonFromDutyItem(SelectedDutyPerson2Item))
                {
                    SetDuty(UpdatedDate.Value, DutyTypes.Duty8P2, GetPersonFromDutyItem(SelectedDutyPerson2Item));
                }

                if (originalPersonToPersonItem3 != GetPersonFromDutyItem(SelectedDutyPerson3Item))
                {
                    SetDuty(UpdatedDate.Value, DutyTypes.Duty8P3, GetPersonFromDutyItem(SelectedDutyPerson3Item));
                }

                if (originalPersonToPersonItem4 != GetPersonFromDutyItem(SelectedDutyPerson4Item))
                {
                    SetDuty(UpdatedDate.Value, DutyTypes.Duty8P4, GetPersonFromDutyItem(SelectedDutyPerson4Item));
                }

                SetDutiesSchedule();
            }
        }

        /// <summary>
        /// The clear commands only empty a picker field. The Duty record is removed later, when the
        /// dialog is confirmed and SetDuty gets a null person.
        /// </summary>
        public ICommand ClearPerson1
        {
            get { return new RelayCommand(ClearPerson1Execute, CanClearPerson1Execute); }
        }

        private bool CanClearPerson1Execute()
        {
            // Disabled when the slot is already empty, so clearing twice does nothing.
            return SelectedDutyPerson1Item != null;
        }

        private void ClearPerson1Execute()
        {
            // Setting null makes GetPersonFromDutyItem return null, which differs from the person
            // captured before the dialog and causes removal on confirm.
            SelectedDutyPerson1Item = null;
        }

        public ICommand ClearPerson2
        {
            get { return new RelayCommand(ClearPerson2Execute, CanClearPerson2Execute); }
        }

        private bool CanClearPerson2Execute()
        {
            return SelectedDutyPerson2Item != null;
        }

        private void ClearPerson2Execute()
        {
            SelectedDutyPerson2Item = null;
        }

        public ICommand ClearPerson3
        {
            get { return new RelayCommand(ClearPerson3Execute, CanClearPerson3Execute); }
        }

        private bool CanClearPerson3Execute()
        {
            return SelectedDutyPerson3Item != null;
        }

        private void ClearPerson3Execute()
        {
            SelectedDutyPerson3Item = null;
        }

        public ICommand ClearPerson4
        {
            get { return new RelayCommand(ClearPerson4Execute, CanClearPerson4Execute); }
        }

        private bool CanClearPerson4Execute()
        {
            return SelectedDutyPerson4Item != null;
        }

        private void ClearPerson4Execute()
        {
            SelectedDutyPerson4Item = null;
        }

        #endregion

        #region Auto Assign

        /// <summary>
        /// Opens the options dialog for the number of weeks and the ticked slots, starting from the
        /// selected row.
        /// </summary>
        public ICommand AutoAssign
        {
            get { return new RelayCommand(AutoAssignExecute, CanAutoAssignExecute); }
        }

        private bool CanAutoAssignExecute()
        {
            // Needs a selected row, because its date becomes the first auto-assign date.
            return SelectedDisplayDuties != null;
        }

        private void AutoAssignExecute()
        {
            // The dialog is bound to this object and edits AutoAssignWeeks and the AutoAssignDuty
            // flags directly.
            var dutiesAutoAssignView = new DutiesAutoAssignView()
            {
                Owner = System.Windows.Application.Current.MainWindow,
                DataContext = this
            };
            if (dutiesAutoAssignView.ShowDialog() == true)
            {
                // The selected row's date is both the auto-assign start and the row selected again
                // after the rebuild.
                UpdatedDate = SelectedDisplayDuties.Date;

                // The period is passed as it is now, so a Saturday start row in Meeting mode makes
                // the loop dates Saturdays.
                SetAutoAssign(UpdatedDate.Value, AutoAssignWeeks, SelectedDutyAssignByPeriod, AutoAssignDuty1P1, AutoAssignDuty1P2, AutoAssignDuty2P1, AutoAssignDuty2P2, 
                    AutoAssignDuty3P1, AutoAssignDuty3P2, AutoAssignDuty4P1, AutoAssignDuty4P2, AutoAssignDuty4P3, AutoAssignDuty4P4, AutoAssignDuty5P1, 
                    AutoAssignDuty5P2, AutoAssignDuty6P1, AutoAssignDuty6P2, AutoAssignDuty7P1, AutoAssignDuty7P2, AutoAssignDuty8P1, AutoAssignDuty8P2,
                    AutoAssignDuty8P3, AutoAssignDuty8P4);

                // Rebuilding shows the refilled weeks. Nothing here rolls back if SetAutoAssign
                // stops partway.
                SetDutiesSchedule();
            }
        }

        #endregion

        #region Clear Duties

        public ICommand ClearDuties
        {
            get { return new RelayCommand(ClearDutiesExecute, CanClearDutiesExecute); }
        }

        private bool CanClearDutiesExecute()
        {
            // Clearing works on one row's date, so a row must be selected.
            return SelectedDisplayDuties != null;
        }

        /// <summary>
        /// Asks for confirmation, then removes every standard duty on the selected row's date only.
        /// In Meeting mode that is either the Monday records or the Saturday records, not both.
        /// </summary>
        private void ClearDutiesExecute()
        {
            CustomAreYouSure customAreYouSureWindow = new CustomAreYouSure()
            {
                Owner = System.Windows.Application.Current.MainWindow,
                DataContext = this
            };
            if (customAreYouSureWindow.ShowDialog() == true)
            {
                UpdatedDate = SelectedDisplayDuties.Date;

                // Only the exact date is cleared; the rest of the week keeps its duties.
                ProcessClearDuties(UpdatedDate.Value);

                SetDutiesSchedule();
            }
        }

        private void ProcessClearDuties(DateTime date)
        {
            // The matches are collected with ToList before removal, so the loop walks a fixed
            // snapshot while RemoveDuty runs. HelperMethods.IsStandardDuty decides which types
            // count.
            foreach (Duty duty in JWSchedulerDataObject.Duties.Where(x => x.Date.Date == date.Date && HelperMethods.IsStandardDuty(x.Type)).ToList())
            {
                JWSchedulerDataObject.RemoveDuty(duty.ID);
            }
        }

        #endregion

        #region Process


        /// <summary>
        /// Builds the picker or auto-assign candidates for a duty group. It takes active persons
        /// whose UseForDutyN flag matches the group of dutyType. Each gets an away flag and warning
        /// text from HelperMethods.GetWarningText and the date they last held any slot of the
        /// group, and the list is sorted by that date.
        /// </summary>
        private List<SelectDutyPersonItem> DutyPersonList(DateTime date, DutyTypes dutyType, bool autoAssign = false)
        {
            IEnumerable<Person> persons = null;
            // All slot types of a group share one candidate pool, so P1 and P2, and P3 and P4 for
            // groups 4 and 8, offer the same people.
            if (dutyType == DutyTypes.Duty1P1 || dutyType == DutyTypes.Duty1P2)
            {
                persons = JWSchedulerDataObject.PersonsListActive.Where(x => x.UseForDuty1);
            }
            else if (dutyType == DutyTypes.Duty2P1 || dutyType == DutyTypes.Duty2P2)
            {
                persons = JWSchedulerDataObject.PersonsListActive.Where(x => x.UseForDuty2);
            }
            else if (dutyType == DutyTypes.Duty3P1 || dutyType == DutyTypes.Duty3P2)
            {
                persons = JWSchedulerDataObject.PersonsListActive.Where(x => x.UseForDuty3);
            }
            else if (dutyType == DutyTypes.Duty4P1 || dutyType == DutyTypes.Duty4P2 || dutyType == DutyTypes.Duty4P3 || dutyType == DutyTypes.Duty4P4)
            {
                // Groups 4 and 8 list four slot types each; the other six groups list two, for 20
                // types in all.
                persons = JWSchedulerDataObject.PersonsListActive.Where(x => x.UseForDuty4);
            }
            else if (dutyType == DutyTypes.Duty5P1 || dutyType == DutyTypes.Duty5P2)
            {
                persons = JWSchedulerDataObject.PersonsListActive.Where(x => x.UseForDuty5);
            }
            else if (dutyType == DutyTypes.Duty6P1 || dutyType == DutyTypes.Duty6P2)
            {
                persons = JWSchedulerDataObject.PersonsListActive.Where(x => x.UseForDuty6);
            }
            else if (dutyType == DutyTypes.Duty7P1 || dutyType == DutyTypes.Duty7P2)
            {
                persons = JWSchedulerDataObject.PersonsListActive.Where(x => x.UseForDuty7);
            }
            else if (dutyType == DutyTypes.Duty8P1 || dutyType == DutyTypes.Duty8P2 || dutyType == DutyTypes.Duty8P3 || dutyType == DutyTypes.Duty8P4)
            {
                persons = JWSchedulerDataObject.PersonsListActive.Where(x => x.UseForDuty8);
            }

            if (autoAssign)
            {
                // In auto-assign mode, people who already have something on this date, or whom
                // IsAway reports as away on it, are removed, so the caller can take FirstOrDefault
                // as it is. ToList evaluates the filter once, before the loop below.
                persons = persons.Where(x => !HasDutyOrAssignmentThisWeek(date, x.PersonID) && !JWSchedulerDataObject.IsAway(x.ID, date)).ToList();
            }

            List<SelectDutyPersonItem> selectDutyPersonItemList = [];
            foreach (Person p in persons)
            {
                (bool away, string? warningText) = HelperMethods.GetWarningText(JWSchedulerDataObject, date, p, true);
                // Away and WarningText come from GetWarningText for this date and person. Only the
                // auto-assign path also removes people; the manual picker keeps everyone and shows
                // these fields.
                selectDutyPersonItemList.Add(new SelectDutyPersonItem()
                {
                    Away = away,
                    WarningText = warningText,
                    PersonID = p.PersonID,
                    Name = p.DisplayName,
                    RecentThisDuty = GetRecentThisDuty(p.PersonID, dutyType)
                });
            }

            // An ascending sort on a nullable date puts people who have never held the group
            // first, then the longest time since their last turn. For example, last turns three
            // weeks ago, one week ago and never give the order never, three weeks ago, one week
            // ago.
            return selectDutyPersonItemList.OrderBy(x => x.RecentThisDuty).ToList();
        }

        /// <summary>
        /// Returns the latest date this person holds any slot of the group, including future dates
        /// already scheduled, or null when there is none. Because future entries count, someone
        /// just given a week by auto-assign moves to the back of the queue for the following weeks.
        /// </summary>
        public DateTime? GetRecentThisDuty(int personID, DutyTypes dutyType)
        {
            Duty duty = null;

            if (dutyType == DutyTypes.Duty1P1 || dutyType == DutyTypes.Duty1P2)
            {
                // Both slot types of the group are searched, so a turn as P2 counts the same as a
                // turn as P1 for the ranking.
                duty = JWSchedulerDataObject.Duties.Where(x => x.UserID == personID && (x.Type == DutyTypes.Duty1P1 || x.Type == DutyTypes.Duty1P2)).OrderByDescending(d => d.Date).FirstOrDefault();
            }
            else if (dutyType == DutyTypes.Duty2P1 || dutyType == DutyTypes.Duty2P2)
            {
                duty = JWSchedulerDataObject.Duties.Where(x => x.UserID == personID && (x.Type == DutyTypes.Duty2P1 || x.Type == DutyTypes.Duty2P2)).OrderByDescending(d => d.Date).FirstOrDefault();
            }
            else if (dutyType == DutyTypes.Duty3P1 || dutyType == DutyTypes.Duty3P2)
            {
                duty = JWSchedulerDataObject.Duties.Where(x => x.UserID == personID && (x.Type == DutyTypes.Duty3P1 || x.Type == DutyTypes.Duty3P2)).OrderByDescending(d => d.Date).FirstOrDefault();
            }
            else if (dutyType == DutyTypes.Duty4P1 || dutyType == DutyTypes.Duty4P2 || dutyType == DutyTypes.Duty4P3 || dutyType == DutyTypes.Duty4P4)
            {
                duty = JWSchedulerDataObject.Duties.Where(x => x.UserID == personID && (x.Type == DutyTypes.Duty4P1 || x.Type == DutyTypes.Duty4P2 || x.Type == DutyTypes.Duty4P3 || x.Type == DutyTypes.Duty4P4)).OrderByDescending(d => d.Date).FirstOrDefault();
            }
            else if (dutyType == DutyTypes.Duty5P1 || dutyType == DutyTypes.Duty5P2)
            {
                duty = JWSchedulerDataObject.Duties.Where(x => x.UserID == personID && (x.Type == DutyTypes.Duty5P1 || x.Type == DutyTypes.Duty5P2)).OrderByDescending(d => d.Date).FirstOrDefault();
            }
            else if (dutyType == DutyTypes.Duty6P1 || dutyType == DutyTypes.Duty6P2)
            {
                duty = JWSchedulerDataObject.Duties.Where(x => x.UserID == personID && (x.Type == DutyTypes.Duty6P1 || x.Type == DutyTypes.Duty6P2)).OrderByDescending(d => d.Date).FirstOrDefault();
            }
            else if (dutyType == DutyTypes.Duty7P1 || dutyType == DutyTypes.Duty7P2)
            {
                duty = JWSchedulerDataObject.Duties.Where(x => x.UserID == personID && (x.Type == DutyTypes.Duty7P1 || x.Type == DutyTypes.Duty7P2)).OrderByDescending(d => d.Date).FirstOrDefault();
            }
            else if (dutyType == DutyTypes.Duty8P1 || dutyType == DutyTypes.Duty8P2 || dutyType == DutyTypes.Duty8P3 || dutyType == DutyTypes.Duty8P4)
            {
                duty = JWSchedulerDataObject.Duties.Where(x => x.UserID == personID && (x.Type == DutyTypes.Duty8P1 || x.Type == DutyTypes.Duty8P2 || x.Type == DutyTypes.Duty8P3 || x.Type == DutyTypes.Duty8P4)).OrderByDescending(d => d.Date).FirstOrDefault();
            }

            // Null when no branch matched or the person has no record in the group, which puts
            // them at the front of the sorted list.
            return duty?.Date;
        }

        /// <summary>
        /// Matches on the single calendar date given, not on a seven-day span. Any of these
        /// excludes the person from auto-assign on that date: the Watchtower study conductor on a
        /// Saturday, a standard duty, an assignment other than Hospitality, or a CLM assignment of
        /// one of the listed part types.
        /// </summary>
        private bool HasDutyOrAssignmentThisWeek(DateTime date, int personID)
        {
            // Conductor
            if (date.DayOfWeek == DayOfWeek.Saturday && JWSchedulerDataObject.Congregation.WatchtowerStudyConductorPersonID == personID)
            {
                // The conductor check applies only to Saturday dates, so the same person stays
                // available on Monday rows.
                return true;
            }

            // Has Duty
            if (JWSchedulerDataObject.Duties.Any(x => x.Date.Date == date.Date && x.UserID == personID && HelperMethods.IsStandardDuty(x.Type)))
            {
                // Duties written earlier in the same auto-assign run are already in Duties.
                // Someone just placed in one slot of this date is skipped for the later slots, as
                // long as IsStandardDuty counts that type.
                return true;
            }

            // Has Assignment
            if (JWSchedulerDataObject.Assignments.Any(x => x.Date.Date == date.Date && x.PersonID == personID && x.Type != AssignmentTypes.Hospitality))
            {
                // Hospitality assignments are the only Assignment type that leaves a person free
                // for duties.
                return true;
            }

            // Has CLM Assignment
            if (JWSchedulerDataObject.CLMAssignments.Any(x => x.Date.Date == date.Date && x.PersonID == personID && (x.PartType == PartTypes.None ||
                x.PartType == PartTypes.TreasuresTalk ||
                x.PartType == PartTypes.Gems ||
                x.PartType == PartTypes.AuxiliaryCounselor ||
                x.PartType == PartTypes.Living1 ||
                x.PartType == PartTypes.Living2 ||
                x.PartType == PartTypes.CBS ||
                x.PartType == PartTypes.CBSReader)))
            {
                // Only the listed CLM part types, plus None, block a person; other CLM parts on
                // the same date do not.
                return true;
            }

            // No match in any collection means the person is free on that date.
            return false;
        }

        /// <summary>
        /// Picks the event source by weekday: Monday means the midweek event and any other day the
        /// weekend event. This matches the rows SetDutiesSchedule builds.
        /// </summary>
        private CongregationEvent GetEventForDate(DateTime date)
        {
            if (date.DayOfWeek == DayOfWeek.Monday)
            {
                return JWSchedulerDataObject.GetEventThisMidweek(date);
            }
            return JWSchedulerDataObject.GetEventThisWeekend(date);
        }

        /// <summary>
        /// Fills the ticked slots week by week from startDate. The ticked groups are first cleared
        /// from startDate onward. Then, for each weekly date whose event is not NoMeeting, each
        /// ticked slot gets the first candidate DutyPersonList returns in auto-assign mode. In
        /// Meeting mode a second pass fills the paired meeting date. generatingSampleCongregation
        /// suppresses the shortage warning.
        /// </summary>
        public void SetAutoAssign(DateTime startDate, int weeksToAutoAssign, DutyAssignByPeriods dutyAssignByPeriod,
            bool autoAssignDuty1P1, bool autoAssignDuty1P2, bool autoAssignDuty2P1, bool autoAssignDuty2P2, bool autoAssignDuty3P1, bool autoAssignDuty3P2,
            bool autoAssignDuty4P1, bool autoAssignDuty4P2, bool autoAssignDuty4P3, bool autoAssignDuty4P4, bool autoAssignDuty5P1, bool autoAssignDuty5P2,
            bool autoAssignDuty6P1, bool autoAssignDuty6P2, bool autoAssignDuty7P1, bool autoAssignDuty7P2, bool autoAssignDuty8P1, bool autoAssignDuty8P2,
            bool autoAssignDuty8P3, bool autoAssignDuty8P4, bool generatingSampleCongregation = false)
        {
            // Clearing comes first, so old future entries neither block people through
            // HasDutyOrAssignmentThisWeek nor push them back through GetRecentThisDuty during the
            // refill.
            ClearFutureDuties(startDate, autoAssignDuty1P1, autoAssignDuty1P2, autoAssignDuty2P1, autoAssignDuty2P2, autoAssignDuty3P1, autoAssignDuty3P2,
            autoAssignDuty4P1, autoAssignDuty4P2, autoAssignDuty4P3, autoAssignDuty4P4, autoAssignDuty5P1, autoAssignDuty5P2, autoAssignDuty6P1, autoAssignDuty6P2,
            autoAssignDuty7P1, autoAssignDuty7P2, autoAssignDuty8P1, autoAssignDuty8P2, autoAssignDuty8P3, autoAssignDuty8P4);

            // Set when any slot in any week finds no candidate. It is checked once after the loop.
            bool notEnoughPersons = false;

            // The bound is inclusive, so weeksToAutoAssign 3 visits startDate and the dates 7, 14
            // and 21 days later, four weeks in all.
            for (DateTime date = startDate; date <= startDate.AddDays(7 * weeksToAutoAssign); date = date.AddDays(7))
            {
                // The event is looked up for the date in this loop, so a NoMeeting event skips
                // only the week it belongs to.
                if (GetEventForDate(date)?.Type != EventTypes.NoMeeting)
                {
                    // Slots are filled in the order written. Each SetDuty is already in Duties
                    // when the next slot's candidates are built, which changes both the exclusion
                    // check and the ranking for later slots.
                    if (autoAssignDuty1P1)
                    {
                        var selectDutyPersonItem = GetPersonFromDutyItem(DutyPersonList(date, DutyTypes.Duty1P1, true).FirstOrDefault());
                        // An empty candidate list leaves the slot empty, because SetDuty with null
                        // only removes. It also sets the flag for the warning after the loop.
                        if (selectDutyPersonItem == null) notEnoughPersons = true;
                        SetDuty(date, DutyTypes.Duty1P1, selectDutyPersonItem);
                    }

                    if (autoAssignDuty1P2)
                    {
                        var selectDutyPersonItem = GetPersonFromDutyItem(DutyPersonList(date, DutyTypes.Duty1P2, true).FirstOrDefault());
                        if (selectDutyPersonItem == null) notEnoughPersons = true;
                        SetDuty(date, DutyTypes.Duty1P2, selectDutyPersonItem);
                    }

                    if (autoAssignDuty2P1)
                    {
                        var selectDutyPersonItem = GetPersonFromDutyItem(DutyPersonList(date, DutyTypes.Duty2P1, true).FirstOrDefault());
                        if (selectDutyPersonItem == null) notEnoughPersons = true;
                        SetDuty(date, DutyTypes.Duty2P1, selectDutyPersonItem);
                    }

                    if (autoAssignDuty2P2)
                    {
                        var selectDutyPersonItem = GetPersonFromDutyItem(DutyPersonList(date, DutyTypes.Duty2P2, true).FirstOrDefault());
                        if (selectDutyPersonItem == null) notEnoughPersons = true;
                        SetDuty(date, DutyTypes.Duty2P2, selectDutyPersonItem);
                    }

                    if (autoAssignDuty3P1)
                    {
                        var selectDutyPersonItem = GetPersonFromDutyItem(DutyPersonList(date, DutyTypes.Duty3P1, true).FirstOrDefault());
                        if (selectDutyPersonItem == null) notEnoughPersons = true;
                        SetDuty(date, DutyTypes.Duty3P1, selectDutyPersonItem);
                    }

                    if (autoAssignDuty3P2)
                    {
                        var selectDutyPersonItem = GetPersonFromDutyItem(DutyPersonList(date, DutyTypes.Duty3P2, true).FirstOrDefault());
                        if (selectDutyPersonItem == null) notEnoughPersons = true;
                        SetDuty(date, DutyTypes.Duty3P2, selectDutyPersonItem);
                    }

                    // The four group 4 slots draw from one pool in turn, so each pick lowers that
                    // person's rank for the next slot.
                    if (autoAssignDuty4P1)
                    {
                        var selectDutyPersonItem = GetPersonFromDutyItem(DutyPersonList(date, DutyTypes.Duty4P1, true).FirstOrDefault());
                        if (selectDutyPersonItem == null) notEnoughPersons = true;
                        SetDuty(date, DutyTypes.Duty4P1, selectDutyPersonItem);
                    }

                    if (autoAssignDuty4P2)
                    {
                        var selectDutyPersonItem = GetPersonFromDutyItem(DutyPersonList(date, DutyTypes.Duty4P2, true).FirstOrDefault());
                        if (selectDutyPersonItem == null) notEnoughPersons = true;
                        SetDuty(date, DutyTypes.Duty4P2, selectDutyPersonItem);
                    }

                    if (autoAssignDuty4P3)
                    {
                        var selectDutyPersonItem = GetPersonFromDutyItem(DutyPersonList(date, DutyTypes.Duty4P3, true).FirstOrDefault());
                        if (selectDutyPersonItem == null) notEnoughPersons = true;
                        SetDuty(date, DutyTypes.Duty4P3, selectDutyPersonItem);
                    }

                    if (autoAssignDuty4P4)
                    {
                        var selectDutyPersonItem = GetPersonFromDutyItem(DutyPersonList(date, DutyTypes.Duty4P4, true).FirstOrDefault());
                        if (selectDutyPersonItem == null) notEnoughPersons = true;
                        SetDuty(date, DutyTypes.Duty4P4, selectDutyPersonItem);
                    }

                    if (autoAssignDuty5P1)
                    {
                        var selectDutyPersonItem = GetPersonFromDutyItem(DutyPersonList(date, DutyTypes.Duty5P1, true).FirstOrDefault());
                        if (selectDutyPersonItem == null) notEnoughPersons = true;
                        SetDuty(date, DutyTypes.Duty5P1, selectDutyPersonItem);
                    }

                    if (autoAssignDuty5P2)
                    {
                        var selectDutyPersonItem = GetPersonFromDutyItem(DutyPersonList(date, DutyTypes.Duty5P2, true).FirstOrDefault());
                        if (selectDutyPersonItem == null) notEnoughPersons = true;
                        SetDuty(date, DutyTypes.Duty5P2, selectDutyPersonItem);
                    }

                    if (autoAssignDuty6P1)
                    {
                        var selectDutyPersonItem = GetPersonFromDutyItem(DutyPersonList(date, DutyTypes.Duty6P1, true).FirstOrDefault());
                        if (selectDutyPersonItem == null) notEnoughPersons = true;
                        SetDuty(date, DutyTypes.Duty6P1, selectDutyPersonItem);
                    }

                    if (autoAssignDuty6P2)
                    {
                        var selectDutyPersonItem = GetPersonFromDutyItem(DutyPersonList(date, DutyTypes.Duty6P2, true).FirstOrDefault());
                        if (selectDutyPersonItem == null) notEnoughPersons = true;
                        SetDuty(date, DutyTypes.Duty6P2, selectDutyPersonItem);
                    }

                    if (autoAssignDuty7P1)
                    {
                        var selectDutyPersonItem = GetPersonFromDutyItem(DutyPersonList(date, DutyTypes.Duty7P1, true).FirstOrDefault());
                        if (selectDutyPersonItem == null) notEnoughPersons = true;
                        SetDuty(date, DutyTypes.Duty7P1, selectDutyPersonItem);
                    }

                    if (autoAssignDuty7P2)
                    {
                        var selectDutyPersonItem = GetPersonFromDutyItem(DutyPersonList(date, DutyTypes.Duty7P2, true).FirstOrDefault());
                        if (selectDutyPersonItem == null) notEnoughPersons = true;
                        SetDuty(date, DutyTypes.Duty7P2, selectDutyPersonItem);
                    }

                    // Group 8's four slots are filled the same way as group 4's.
                    if (autoAssignDuty8P1)
                    {
                        var selectDutyPersonItem = GetPersonFromDutyItem(DutyPersonList(date, DutyTypes.Duty8P1, true).FirstOrDefault());
                        if (selectDutyPersonItem == null) notEnoughPersons = true;
                        SetDuty(date, DutyTypes.Duty8P1, selectDutyPersonItem);
                    }

                    if (autoAssignDuty8P2)
                    {
                        var selectDutyPersonItem = GetPersonFromDutyItem(DutyPersonList(date, DutyTypes.Duty8P2, true).FirstOrDefault());
                        if (selectDutyPersonItem == null) notEnoughPersons = true;
                        SetDuty(date, DutyTypes.Duty8P2, selectDutyPersonItem);
                    }

                    if (autoAssignDuty8P3)
                    {
                        var selectDutyPersonItem = GetPersonFromDutyItem(DutyPersonList(date, DutyTypes.Duty8P3, true).FirstOrDefault());
                        if (selectDutyPersonItem == null) notEnoughPersons = true;
                        SetDuty(date, DutyTypes.Duty8P3, selectDutyPersonItem);
                    }

                    if (autoAssignDuty8P4)
                    {
                        var selectDutyPersonItem = GetPersonFromDutyItem(DutyPersonList(date, DutyTypes.Duty8P4, true).FirstOrDefault());
                        if (selectDutyPersonItem == null) notEnoughPersons = true;
                        SetDuty(date, DutyTypes.Duty8P4, selectDutyPersonItem);
                    }
                }

                // Second pass for the other meeting of the same week, run even when the first date
                // was skipped for NoMeeting.
                if (dutyAssignByPeriod == DutyAssignByPeriods.Meeting)
                {
                    // From a Monday start, plus five gives that week's Saturday. When startDate
                    // came from a Saturday row, every loop date is a Saturday, and the paired date
                    // becomes the next Monday from GetNextWeekday instead.
                    DateTime meetingDate = date.AddDays(5);
                    if (date.DayOfWeek != DayOfWeek.Monday)
                    {
                        meetingDate = HelperMethods.GetNextWeekday(date, DayOfWeek.Monday);
                    }

                    // NoMeeting is checked again for the paired date, so a cancelled weekend does
                    // not stop the midweek fill, nor the other way round.
                    if (GetEventForDate(meetingDate)?.Type != EventTypes.NoMeeting)
                    {
                        if (autoAssignDuty1P1)
                        {
                            // The candidates are rebuilt for the paired date, so the exclusion
                            // check looks at what is already on that date, not on the first date.
                            var selectDutyPersonItem = GetPersonFromDutyItem(DutyPersonList(meetingDate, DutyTypes.Duty1P1, true).FirstOrDefault());
                            if (selectDutyPersonItem == null) notEnoughPersons = true;
                            SetDuty(meetingDate, DutyTypes.Duty1P1, selectDutyPersonItem);
                        }

                        if (autoAssignDuty1P2)
                        {
                            var selectDutyPersonItem = GetPersonFromDutyItem(DutyPersonList(meetingDate, DutyTypes.Duty1P2, true).FirstOrDefault());
                            if (selectDutyPersonItem == null) notEnoughPersons = true;
                            SetDuty(meetingDate, DutyTypes.Duty1P2, selectDutyPersonItem);
                        }

                        if (autoAssignDuty2P1)
                        {
                            var selectDutyPersonItem = GetPersonFromDutyItem(DutyPersonList(meetingDate, DutyTypes.Duty2P1, true).FirstOrDefault());
                            if (selectDutyPersonItem == null) notEnoughPersons = true;
                            SetDuty(meetingDate, DutyTypes.Duty2P1, selectDutyPersonItem);
                        }

                        if (autoAssignDuty2P2)
                        {
                            var selectDutyPersonItem = GetPersonFromDutyItem(DutyPersonList(meetingDate, DutyTypes.Duty2P2, true).FirstOrDefault());
                            if (selectDutyPersonItem == null) notEnoughPersons = true;
                            SetDuty(meetingDate, DutyTypes.Duty2P2, selectDutyPersonItem);
                        }

                        if (autoAssignDuty3P1)
                        {
                            var selectDutyPersonItem = GetPersonFromDutyItem(DutyPersonList(meetingDate, DutyTypes.Duty3P1, true).FirstOrDefault());
                            if (selectDutyPersonItem == null) notEnoughPersons = true;
                            SetDuty(meetingDate, DutyTypes.Duty3P1, selectDutyPersonItem);
                        }

                        if (autoAssignDuty3P2)
                        {
                            var selectDutyPersonItem = GetPersonFromDutyItem(DutyPersonList(meetingDate, DutyTypes.Duty3P2, true).FirstOrDefault());
                            if (selectDutyPersonItem == null) notEnoughPersons = true;
                            SetDuty(meetingDate, DutyTypes.Duty3P2, selectDutyPersonItem);
                        }

                        if (autoAssignDuty4P1)
                        {
                            var selectDutyPersonItem = GetPersonFromDutyItem(DutyPersonList(meetingDate, DutyTypes.Duty4P1, true).FirstOrDefault());
                            if (selectDutyPersonItem == null) notEnoughPersons = true;
                            SetDuty(meetingDate, DutyTypes.Duty4P1, selectDutyPersonItem);
                        }

                        if (autoAssignDuty4P2)
                        {
                            var selectDutyPersonItem = GetPersonFromDutyItem(DutyPersonList(meetingDate, DutyTypes.Duty4P2, true).FirstOrDefault());
                            if (selectDutyPersonItem == null) notEnoughPersons = true;
                            SetDuty(meetingDate, DutyTypes.Duty4P2, selectDutyPersonItem);
                        }

                        if (autoAssignDuty4P3)
                        {
                            var selectDutyPersonItem = GetPersonFromDutyItem(DutyPersonList(meetingDate, DutyTypes.Duty4P3, true).FirstOrDefault());
                            if (selectDutyPersonItem == null) notEnoughPersons = true;
                            SetDuty(meetingDate, DutyTypes.Duty4P3, selectDutyPersonItem);
                        }

                        if (autoAssignDuty4P4)
                        {
                            var selectDutyPersonItem = GetPersonFromDutyItem(DutyPersonList(meetingDate, DutyTypes.Duty4P4, true).FirstOrDefault());
                            if (selectDutyPersonItem == null) notEnoughPersons = true;
                            SetDuty(meetingDate, DutyTypes.Duty4P4, selectDutyPersonItem);
                        }

                        if (autoAssignDuty5P1)
                        {
                            var selectDutyPersonItem = GetPersonFromDutyItem(DutyPersonList(meetingDate, DutyTypes.Duty5P1, true).FirstOrDefault());
                            if (selectDutyPersonItem == null) notEnoughPersons = true;
                            SetDuty(meetingDate, DutyTypes.Duty5P1, selectDutyPersonItem);
                        }

                        if (autoAssignDuty5P2)
                        {
                            var selectDutyPersonItem = GetPersonFromDutyItem(DutyPersonList(meetingDate, DutyTypes.Duty5P2, true).FirstOrDefault());
                            if (selectDutyPersonItem == null) notEnoughPersons = true;
                            SetDuty(meetingDate, DutyTypes.Duty5P2, selectDutyPersonItem);
                        }

                        if (autoAssignDuty6P1)
                        {
                            var selectDutyPersonItem = GetPersonFromDutyItem(DutyPersonList(meetingDate, DutyTypes.Duty6P1, true).FirstOrDefault());
                            if (selectDutyPersonItem == null) notEnoughPersons = true;
                            SetDuty(meetingDate, DutyTypes.Duty6P1, selectDutyPersonItem);
                        }

                        if (autoAssignDuty6P2)
                        {
                            var selectDutyPersonItem = GetPersonFromDutyItem(DutyPersonList(meetingDate, DutyTypes.Duty6P2, true).FirstOrDefault());
                            if (selectDutyPersonItem == null) notEnoughPersons = true;
                            SetDuty(meetingDate, DutyTypes.Duty6P2, selectDutyPersonItem);
                        }

                        if (autoAssignDuty7P1)
                        {
                            var selectDutyPersonItem = GetPersonFromDutyItem(DutyPersonList(meetingDate, DutyTypes.Duty7P1, true).FirstOrDefault());
                            if (selectDutyPersonItem == null) notEnoughPersons = true;
                            SetDuty(meetingDate, DutyTypes.Duty7P1, selectDutyPersonItem);
                        }

                        if (autoAssignDuty7P2)
                        {
                            var selectDutyPersonItem = GetPersonFromDutyItem(DutyPersonList(meetingDate, DutyTypes.Duty7P2, true).FirstOrDefault());
                            if (selectDutyPersonItem == null) notEnoughPersons = true;
                            SetDuty(meetingDate, DutyTypes.Duty7P2, selectDutyPersonItem);
                        }

                        if (autoAssignDuty8P1)
                        {
                            var selectDutyPersonItem = GetPersonFromDutyItem(DutyPersonList(meetingDate, DutyTypes.Duty8P1, true).FirstOrDefault());
                            if (selectDutyPersonItem == null) notEnoughPersons = true;
                            SetDuty(meetingDate, DutyTypes.Duty8P1, selectDutyPersonItem);
                        }

                        if (autoAssignDuty8P2)
                        {
                            var selectDutyPersonItem = GetPersonFromDutyItem(DutyPersonList(meetingDate, DutyTypes.Duty8P2, true).FirstOrDefault());
                            if (selectDutyPersonItem == null) notEnoughPersons = true;
                            SetDuty(meetingDate, DutyTypes.Duty8P2, selectDutyPersonItem);
                        }

                        if (autoAssignDuty8P3)
                        {
                            var selectDutyPersonItem = GetPersonFromDutyItem(DutyPersonList(meetingDate, DutyTypes.Duty8P3, true).FirstOrDefault());
                            if (selectDutyPersonItem == null) notEnoughPersons = true;
                            SetDuty(meetingDate, DutyTypes.Duty8P3, selectDutyPersonItem);
                        }

                        if (autoAssignDuty8P4)
                        {
                            var selectDutyPersonItem = GetPersonFromDutyItem(DutyPersonList(meetingDate, DutyTypes.Duty8P4, true).FirstOrDefault());
                            if (selectDutyPersonItem == null) notEnoughPersons = true;
                            SetDuty(meetingDate, DutyTypes.Duty8P4, selectDutyPersonItem);
                        }
                    }
                }
            }

            // The warning is shown at most once per run, after all weeks, however many slots went
            // unfilled, and never while sample data is being generated.
            if (notEnoughPersons && !generatingSampleCongregation)
            {
                // Dispatcher.Invoke runs the dialog on the application's UI thread and waits for
                // it to close.
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    CustomWarningInformationView customWarningInformationView = new CustomWarningInformationView(JWSchedulerDataObject.ProgramUI.
                        AutoAssignNotEnoughPersonsAvailable)
                    {
                        Owner = System.Windows.Application.Current.MainWindow,
                        DataContext = this
                    };
                    // Modal, so SetAutoAssign returns only after the warning is dismissed, and the
                    // caller's rebuild comes after that.
                    customWarningInformationView.ShowDialog();
                });
            }
        }

        /// <summary>
        /// For each duty group with at least one ticked slot, removes records dated on or after
        /// date, with no upper bound. Every slot type of the group is removed, ticked or not:
        /// ticking only Duty1P1 also removes Duty1P2 records from date onward, and SetAutoAssign
        /// refills only the ticked slot. Records past the last auto-assigned week are removed too.
        /// </summary>
        private void ClearFutureDuties(DateTime date, bool autoAssignDuty1P1, bool autoAssignDuty1P2, bool autoAssignDuty2P1, bool autoAssignDuty2P2, bool autoAssignDuty3P1, bool autoAssignDuty3P2,
            bool autoAssignDuty4P1, bool autoAssignDuty4P2, bool autoAssignDuty4P3, bool autoAssignDuty4P4, bool autoAssignDuty5P1, bool autoAssignDuty5P2, bool autoAssignDuty6P1, bool autoAssignDuty6P2,
            bool autoAssignDuty7P1, bool autoAssignDuty7P2, bool autoAssignDuty8P1, bool autoAssignDuty8P2, bool autoAssignDuty8P3, bool autoAssignDuty8P4)
        {
            if (autoAssignDuty1P1 || autoAssignDuty1P2)
            {
                // ToList takes a snapshot of the matches before RemoveDuty runs. The comparison
                // uses the Date part, so records on the start day itself are included.
                foreach (Duty duty in JWSchedulerDataObject.Duties.Where(x => x.Date.Date >= date.Date && (x.Type == DutyTypes.Duty1P1 || x.Type == DutyTypes.Duty1P2)).ToList())
                {
                    JWSchedulerDataObject.RemoveDuty(duty.ID);
                }
            }

            if (autoAssignDuty2P1 || autoAssignDuty2P2)
            {
                foreach (Duty duty in JWSchedulerDataObject.Duties.Where(x => x.Date.Date >= date.Date && (x.Type == DutyTypes.Duty2P1 || x.Type == DutyTypes.Duty2P2)).ToList())
                {
                    JWSchedulerDataObject.RemoveDuty(duty.ID);
                }
            }

            if (autoAssignDuty3P1 || autoAssignDuty3P2)
            {
                foreach (Duty duty in JWSchedulerDataObject.Duties.Where(x => x.Date.Date >= date.Date && (x.Type == DutyTypes.Duty3P1 || x.Type == DutyTypes.Duty3P2)).ToList())
                {
                    JWSchedulerDataObject.RemoveDuty(duty.ID);
                }
            }

            // Group 4 is cleared as a whole when any of its four flags is set.
            if (autoAssignDuty4P1 || autoAssignDuty4P2 || autoAssignDuty4P3 || autoAssignDuty4P4)
            {
                foreach (Duty duty in JWSchedulerDataObject.Duties.Where(x => x.Date.Date >= date.Date && (x.Type == DutyTypes.Duty4P1 || x.Type == DutyTypes.Duty4P2 || x.Type == DutyTypes.Duty4P3 || x.Type == DutyTypes.Duty4P4)).ToList())
                {
                    JWSchedulerDataObject.RemoveDuty(duty.ID);
                }
            }

            if (autoAssignDuty5P1 || autoAssignDuty5P2)
            {
                foreach (Duty duty in JWSchedulerDataObject.Duties.Where(x => x.Date.Date >= date.Date && (x.Type == DutyTypes.Duty5P1 || x.Type == DutyTypes.Duty5P2)).ToList())
                {
                    JWSchedulerDataObject.RemoveDuty(duty.ID);
                }
            }

            if (autoAssignDuty6P1 || autoAssignDuty6P2)
            {
                foreach (Duty duty in JWSchedulerDataObject.Duties.Where(x => x.Date.Date >= date.Date && (x.Type == DutyTypes.Duty6P1 || x.Type == DutyTypes.Duty6P2)).ToList())
                {
                    JWSchedulerDataObject.RemoveDuty(duty.ID);
                }
            }

            if (autoAssignDuty7P1 || autoAssignDuty7P2)
            {
                foreach (Duty duty in JWSchedulerDataObject.Duties.Where(x => x.Date.Date >= date.Date && (x.Type == DutyTypes.Duty7P1 || x.Type == DutyTypes.Duty7P2)).ToList())
                {
                    JWSchedulerDataObject.RemoveDuty(duty.ID);
                }
            }

            // Group 8 is cleared the same way as group 4, across all four of its slot types.
            if (autoAssignDuty8P1 || autoAssignDuty8P2 || autoAssignDuty8P3 || autoAssignDuty8P4)
            {
                foreach (Duty duty in JWSchedulerDataObject.Duties.Where(x => x.Date.Date >= date.Date && (x.Type == DutyTypes.Duty8P1 || x.Type == DutyTypes.Duty8P2 || x.Type == DutyTypes.Duty8P3 || x.Type == DutyTypes.Duty8P4)).ToList())
                {
                    JWSchedulerDataObject.RemoveDuty(duty.ID);
                }
            }
        }

        #endregion
    }
}
