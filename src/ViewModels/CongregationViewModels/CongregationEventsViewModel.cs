/*
 * Lets the user browse, create, edit and delete congregation events for one language group,
 * writing each edit straight onto the selected CongregationEvent held in the shared
 * JWSchedulerDataObject. Choosing a language group filters the event list, orders it by start date
 * and clears the selection. Choosing an event refreshes the bound date, type, one-day and group
 * properties. The date setters enforce circuit overseer visit rules: the visit starts on a Tuesday
 * and ends five days later. A new start also moves the visit's activities and rewrites that week's
 * meeting assignments. When the congregation app is enabled, a change of group logs an AppData
 * removal for the old group.
 */
using JW_Scheduler.Helpers;
using JW_Scheduler.Models;
using static JW_Scheduler.UI_Objects.Enums;
using JW_Scheduler.Views.OtherViews;
using MicroMvvm;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace JW_Scheduler.ViewModels.CongregationViewModels
{
    /// <summary>
    /// Bindable state for the congregation events screen; all data lives in JWSchedulerDataObject,
    /// and this class only holds the selection, the type index and the group-kind flag.
    /// </summary>
    class CongregationEventsViewModel : ObservableObject
    {
        #region Constructor

        /// <summary>
        /// Every read and write below goes through this shared object, so changes are visible to
        /// other view models that use it.
        /// </summary>
        public CongregationEventsViewModel(JWSchedulerDataObject jwSchedulerDataObject)
        {
            JWSchedulerDataObject = jwSchedulerDataObject;
        }

        #endregion

        #region Properties

        public JWSchedulerDataObject JWSchedulerDataObject { get; }

        /// <summary>
        /// Recomputed on each read from the current clock, so the start-date picker's upper bound
        /// is always one year after now.
        /// </summary>
        public DateTime CongregationEventMaximumStartDate
        {
            get
            {
                return DateTime.Now.AddYears(1);
            }
        }

        private int _selectedLanguageGroupIndex;
        /// <summary>
        /// Index into LanguageGroupsAnyMeeting. A change re-raises every property derived from the
        /// group and then clears the selection, so an event from another group never stays
        /// selected.
        /// </summary>
        public int SelectedLanguageGroupIndex
        {
            get
            {
                return _selectedLanguageGroupIndex;
            }
            set
            {
                if (_selectedLanguageGroupIndex != value)
                {
                    this._selectedLanguageGroupIndex = value;
                    RaisePropertyChanged("SelectedLanguageGroupIndex");
                    RaisePropertyChanged("SelectedLanguageGroup");
                    RaisePropertyChanged("IsLanguageGroupSelected");
                    RaisePropertyChanged("CongregationEventsOrdered");
                    // Assigning null runs the SelectedCongregationEvent setter, which raises its
                    // own notifications and resets the group-kind flag.
                    SelectedCongregationEvent = null;
                }
            }
        }

        public OtherGroup SelectedLanguageGroup
        {
            get
            {
                // ElementAtOrDefault yields null for an index outside the list, such as -1, so
                // callers use null-conditional access on the result.
                return JWSchedulerDataObject.LanguageGroupsAnyMeeting.ElementAtOrDefault(SelectedLanguageGroupIndex);
            }
        }

        public bool IsLanguageGroupSelected
        {
            get
            {
                // A null group gives a null comparison, which is false; a group whose ID is zero
                // or negative also counts as not selected.
                return SelectedLanguageGroup?.ID > 0;
            }
        }

        public List<CongregationEvent> CongregationEventsOrdered
        {
            get
            {
                // With no group selected this matches events whose LanguageGroupID is -2, the same
                // fallback used when events and talk assignments are created. A fresh list is
                // built on each read, so callers must raise CongregationEventsOrdered after adding
                // or removing events.
                return JWSchedulerDataObject.CongregationEvents.Where(x => x.LanguageGroupID == (SelectedLanguageGroup?.ID ?? -2)).OrderBy(x => x.StartDate).ToList();
            }
        }

        private CongregationEvent _selectedCongregationEvent;
        public CongregationEvent SelectedCongregationEvent
        {
            get
            {
                return _selectedCongregationEvent;
            }
            set
            {
                // The order matters: SetFieldServiceGroupSelected can flip
                // FieldServiceGroupSelected, whose setter calls ClearGroupID on the newly selected
                // event. For example, selecting an event with FieldServiceGroupID 3 while the flag
                // is false sets its OtherGroupID to -1.
                if (_selectedCongregationEvent != value)
                {
                    _selectedCongregationEvent = value;
                    RaisePropertyChanged("SelectedCongregationEvent");
                    RaisePropertyChanged("IsCongregationEventSelected");
                    RaisePropertyChanged("CanSelectCongregationEventEndDate");
                    RaisePropertyChanged("CongregationEventStartDate");
                    RaisePropertyChanged("CongregationEventEndDate");
                    RaisePropertyChanged("OneDayOnly");
                    SetFieldServiceGroupSelected();
                    RaisePropertyChanged("SelectedCongregationEventGroupID");
                    // With a null value the type index keeps its last value, so a following New
                    // command creates an event of that type.
                    if (value != null)
                    {
                        // If the index differs, the CongregationEventTypeIndex setter runs its
                        // rename, type and one-day logic against the newly selected event.
                        CongregationEventTypeIndex = JWSchedulerDataObject.EventTypeToIndex(SelectedCongregationEvent.Type);
                    }
                }
            }
        }

        /// <summary>
        /// Position in the event type list; JWSchedulerDataObject converts between it and
        /// EventTypes.
        /// </summary>
        private int _congregationEventTypeIndex;
        public int CongregationEventTypeIndex
        {
            get
            {
                return _congregationEventTypeIndex;
            }
            set
            {
                if (_congregationEventTypeIndex != value)
                {
                    _congregationEventTypeIndex = value;
                    RaisePropertyChanged("CongregationEventTypeIndex");
                    RaisePropertyChanged("IsEventTypeOther");

                    if (SelectedCongregationEvent != null)
                    {
                        // Checked against the old Type before it is overwritten below. Only a
                        // blank name or the old type's default name is replaced, so a typed name
                        // survives a type change. For example, a default-named Memorial switched
                        // to Convention takes Convention's default name.
                        if (string.IsNullOrWhiteSpace(SelectedCongregationEvent.Name) || SelectedCongregationEvent.Name == GetDefaultEventName(SelectedCongregationEvent.Type))
                        {
                            SelectedCongregationEvent.Name = GetDefaultEventName(JWSchedulerDataObject.IndexToEventType(CongregationEventTypeIndex));
                        }

                        SelectedCongregationEvent.Type = JWSchedulerDataObject.IndexToEventType(CongregationEventTypeIndex);
                        // A meeting day change is forced to one day, and the OneDayOnly setter
                        // then clears the end date.
                        if (JWSchedulerDataObject.IndexToEventType(CongregationEventTypeIndex) == EventTypes.MeetingDayChange)
                        {
                            OneDayOnly = true;
                        }
                    }
                }
            }
        }

        public bool IsEventTypeOther
        {
            get
            {
                return JWSchedulerDataObject.IndexToEventType(CongregationEventTypeIndex) == EventTypes.Other;
            }
        }

        /// <summary>
        /// Chooses whether the event links to a field service group or an other group. A change
        /// calls ClearGroupID, which resets the ID of the kind no longer in use.
        /// </summary>
        private bool _fieldServiceGroupSelected;
        public bool FieldServiceGroupSelected
        {
            get
            {
                return _fieldServiceGroupSelected;
            }
            set
            {
                if (_fieldServiceGroupSelected != value)
                {
                    _fieldServiceGroupSelected = value;
                    RaisePropertyChanged("FieldServiceGroupSelected");
                    ClearGroupID();
                }
            }
        }

        /// <summary>
        /// Proxies the selected event's flag and reads false when nothing is selected. Setting it
        /// true clears the end date, because a one-day event keeps no end date.
        /// </summary>
        public bool OneDayOnly
        {
            get
            {
                return SelectedCongregationEvent is null ? false : SelectedCongregationEvent.OneDayOnly;
            }
            set
            {
                if (SelectedCongregationEvent != null && SelectedCongregationEvent.OneDayOnly != value)
                {
                    SelectedCongregationEvent.OneDayOnly = value;

                    RaisePropertyChanged("OneDayOnly");
                    RaisePropertyChanged("CanSelectCongregationEventEndDate");

                    if (value)
                    {
                        CongregationEventEndDate = null;
                    }
                }
            }
        }

        public DateTime? CongregationEventStartDate
        {
            get
            {
                return SelectedCongregationEvent?.StartDate;
            }
            set
            {
                if (SelectedCongregationEvent != null && SelectedCongregationEvent.StartDate != value)
                {
                    // A circuit overseer visit must start on a Tuesday. Any other day shows a
                    // message and returns without storing the value.
                    if (SelectedCongregationEvent.Type == EventTypes.CircuitOverseerVisit && value != null)
                    {
                        if (value.Value.DayOfWeek != DayOfWeek.Tuesday)
                        {
                            new CustomMessageInformationSmallView(JWSchedulerDataObject.ProgramUI.CircuitOverseerVisitStartOnTuesday) { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog();
                            return;
                        }
                    }

                    if (value != null)
                    {
                        // Stored with DateTimeKind.Unspecified whatever kind the picker supplied.
                        SelectedCongregationEvent.StartDate = DateTime.SpecifyKind(value.Value, DateTimeKind.Unspecified);

                        if (SelectedCongregationEvent.Type == EventTypes.CircuitOverseerVisit)
                        {
                            // The visit end is fixed at start plus five days, e.g. Tuesday the 3rd
                            // gives Sunday the 8th.
                            SelectedCongregationEvent.EndDate = DateTime.SpecifyKind(value.Value.AddDays(5), DateTimeKind.Unspecified);
                            RaisePropertyChanged("CongregationEventEndDate");
                        }
                        else
                        {
                            // For other multi-day events the end date is reset to the new start,
                            // so it can never fall before it. One-day events leave EndDate
                            // untouched.
                            if (!OneDayOnly)
                            {
                                SelectedCongregationEvent.EndDate = DateTime.SpecifyKind(value.Value, DateTimeKind.Unspecified);
                                RaisePropertyChanged("CongregationEventEndDate");
                            }
                        }

                        if (SelectedCongregationEvent.Type == EventTypes.CircuitOverseerVisit)
                        {
                            // Runs after StartDate is stored, because ProcessCOVisit reads the
                            // start from the event itself.
                            ProcessCOVisit();
                        }
                    }
                    else
                    {
                        // A cleared start is stored as null, and the end date is left as it was.
                        SelectedCongregationEvent.StartDate = value;
                    }

                    RaisePropertyChanged("CongregationEventStartDate");
                    RaisePropertyChanged("CanSelectCongregationEventEndDate");
                }
            }
        }

        /// <summary>
        /// Rebuilds the visit week's schedule. It first moves the visit's activities, then removes
        /// that week's CLM assignments with School above 1 and its CBS and CBSReader parts. It
        /// removes the Saturday Watchtower reader and hospitality assignments and any public talk
        /// not marked as the circuit overseer's. Finally it adds the overseer's talk if none
        /// exists.
        /// </summary>
        private void ProcessCOVisit()
        {
            UpdateCOVisitAcitivies(SelectedCongregationEvent.StartDate.Value);

            // The Monday date comes from GetNextWeekday applied to the Sunday two days before the
            // Tuesday start. ToList takes a snapshot so removals do not alter the sequence being
            // enumerated.
            foreach (CLMAssignment assignment in JWSchedulerDataObject.CLMAssignments.Where(x => x.Date.Date == HelperMethods.GetNextWeekday(SelectedCongregationEvent.StartDate.Value.AddDays(-2), DayOfWeek.Monday).Date && x.School > 1).ToList())
            {
                JWSchedulerDataObject.RemoveCLMAssignment(assignment.ID, false);
            }

            foreach (CLMAssignment assignment in JWSchedulerDataObject.CLMAssignments.Where(x => x.Date.Date == HelperMethods.GetNextWeekday(SelectedCongregationEvent.StartDate.Value.AddDays(-2), DayOfWeek.Monday).Date && (x.PartType == PartTypes.CBS || x.PartType == PartTypes.CBSReader)).ToList())
            {
                JWSchedulerDataObject.RemoveCLMAssignment(assignment.ID, false);
            }

            // The weekend date comes from GetNextWeekday applied to the start date with Saturday
            // as the target day.
            foreach (Assignment assignment in JWSchedulerDataObject.Assignments.Where(x => x.Date.Date == HelperMethods.GetNextWeekday(SelectedCongregationEvent.StartDate.Value, DayOfWeek.Saturday).Date && (x.Type == AssignmentTypes.WatchtowerReader || x.Type == AssignmentTypes.Hospitality)).ToList())
            {
                JWSchedulerDataObject.RemoveAssignment(assignment.ID, false);
            }

            // A talk counts as the overseer's only when its VisitingCongregationName equals the
            // ProgramUI.CircuitOverseer text. Any other local talk on that Saturday is removed.
            Assignment otherTalkAssignment
                = JWSchedulerDataObject.Assignments.FirstOrDefault(x => x.Date.Date == HelperMethods.GetNextWeekday(SelectedCongregationEvent.StartDate.Value, DayOfWeek.Saturday).Date && x.Type == AssignmentTypes.LocalPublicTalk
                && x.VisitingCongregationName != JWSchedulerDataObject.ProgramUI.CircuitOverseer);

            if (otherTalkAssignment != null)
            {
                JWSchedulerDataObject.RemoveAssignment(otherTalkAssignment.ID, false);
            }

            // Adding only when no overseer talk exists for that Saturday keeps repeated start-date
            // edits in the same week from creating duplicates.
            if (JWSchedulerDataObject.Assignments.FirstOrDefault(x => x.Date.Date == HelperMethods.GetNextWeekday(SelectedCongregationEvent.StartDate.Value, DayOfWeek.Saturday).Date && x.Type == AssignmentTypes.LocalPublicTalk
                && x.VisitingCongregationName == JWSchedulerDataObject.ProgramUI.CircuitOverseer) == null)
            {
                // The outline name is a placeholder built from the Title text in angle brackets,
                // and the language group falls back to -2 as in the event list filter.
                Assignment assignment = new Assignment
                {
                    ID = JWSchedulerDataObject.AssignmentNextID(),
                    Date = HelperMethods.GetNextWeekday(SelectedCongregationEvent.StartDate.Value, DayOfWeek.Saturday),
                    LanguageGroupID = SelectedLanguageGroup?.ID ?? -2,
                    Type = AssignmentTypes.LocalPublicTalk,
                    VisitingSpeakerName = JWSchedulerDataObject.Congregation.CircuitOverseerName,
                    VisitingCongregationName = JWSchedulerDataObject.ProgramUI.CircuitOverseer,
                    OutlineName = "<" + JWSchedulerDataObject.ProgramUI.Title + ">"
                };
                JWSchedulerDataObject.AddUpdateAssignment(assignment, false);
            }
        }

        /// <summary>
        /// Each of this event's activities is matched by its current weekday and moved to the same
        /// weekday in the new week, Tuesday through Sunday mapping to start plus 0 to 5. For
        /// example, with a start of Tuesday the 10th, a Wednesday activity moves to the 11th and a
        /// Sunday one to the 15th. Activities on a Monday match no loop and stay put.
        /// </summary>
        private void UpdateCOVisitAcitivies(DateTime startDate)
        {
            foreach (COVisitActivity cOVisit in JWSchedulerDataObject.COVisitActivities.Where(x => x.EventID == SelectedCongregationEvent.ID 
            && x.Date.DayOfWeek == DayOfWeek.Tuesday && x.Date.Date != startDate.Date))
            {
                // The whole start value is assigned, including its time of day. Since the start is
                // a Tuesday, a moved activity keeps its weekday, so no later loop picks it up
                // again.
                cOVisit.Date = startDate;
            }
            foreach (COVisitActivity cOVisit in JWSchedulerDataObject.COVisitActivities.Where(x => x.EventID == SelectedCongregationEvent.ID
            && x.Date.DayOfWeek == DayOfWeek.Wednesday && x.Date.Date != startDate.AddDays(1).Date))
            {
                cOVisit.Date = startDate.AddDays(1);
            }
            foreach (COVisitActivity cOVisit in JWSchedulerDataObject.COVisitActivities.Where(x => x.EventID == SelectedCongregationEvent.ID
            && x.Date.DayOfWeek == DayOfWeek.Thursday && x.Date.Date != startDate.AddDays(2).Date))
            {
                cOVisit.Date = startDate.AddDays(2);
            }
            foreach (COVisitActivity cOVisit in JWSchedulerDataObject.COVisitActivities.Where(x => x.EventID == SelectedCongregationEvent.ID
            && x.Date.DayOfWeek == DayOfWeek.Friday && x.Date.Date != startDate.AddDays(3).Date))
            {
                cOVisit.Date = startDate.AddDays(3);
            }
            foreach (COVisitActivity cOVisit in JWSchedulerDataObject.COVisitActivities.Where(x => x.EventID == SelectedCongregationEvent.ID
            && x.Date.DayOfWeek == DayOfWeek.Saturday && x.Date.Date != startDate.AddDays(4).Date))
            {
                cOVisit.Date = startDate.AddDays(4);
            }
            foreach (COVisitActivity cOVisit in JWSchedulerDataObject.COVisitActivities.Where(x => x.EventID == SelectedCongregationEvent.ID
            && x.Date.DayOfWeek == DayOfWeek.Sunday && x.Date.Date != startDate.AddDays(5).Date))
            {
                cOVisit.Date = startDate.AddDays(5);
            }
        }

        /// <summary>
        /// The end picker is enabled only when a start date exists, which the circuit overseer
        /// check below relies on when it reads StartDate.Value.
        /// </summary>
        public DateTime? CongregationEventEndDate
        {
            get
            {
                return SelectedCongregationEvent?.EndDate;
            }
            set
            {
                if (SelectedCongregationEvent != null && SelectedCongregationEvent.EndDate != value)
                {
                    if (SelectedCongregationEvent.Type == EventTypes.CircuitOverseerVisit && value != null)
                    {
                        // The comparison uses the full DateTime, time included, so any value other
                        // than exactly start plus five days shows a message and is not stored.
                        if (value.Value != SelectedCongregationEvent.StartDate.Value.AddDays(5))
                        {
                            new CustomMessageInformationSmallView(JWSchedulerDataObject.ProgramUI.CircuitOverseerVisitEndOnSunday) { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog();
                            return;
                        }
                    }

                    if (value != null)
                    {
                        SelectedCongregationEvent.EndDate = DateTime.SpecifyKind(value.Value, DateTimeKind.Unspecified);

                    }
                    else
                    {
                        SelectedCongregationEvent.EndDate = value;
                    }

                    RaisePropertyChanged("CongregationEventEndDate");
                    RaisePropertyChanged("CanSelectCongregationEventEndDate");
                }
            }
        }

        public bool IsCongregationEventSelected
        {
            get
            {
                return SelectedCongregationEvent != null;
            }
        }

        /// <summary>
        /// True only when an event is selected, has a start date and is not one-day.
        /// </summary>
        public bool CanSelectCongregationEventEndDate
        {
            get
            {
                return SelectedCongregationEvent != null ? CongregationEventStartDate == null ? false : !OneDayOnly : false;
            }
        }

        /// <summary>
        /// Exposes whichever group ID matches FieldServiceGroupSelected, and 0 when no event is
        /// selected.
        /// </summary>
        public int SelectedCongregationEventGroupID
        {
            get
            {
                if (SelectedCongregationEvent != null)
                {
                    if (!FieldServiceGroupSelected)
                    {
                        return SelectedCongregationEvent.OtherGroupID;
                    }
                    else
                    {
                        return SelectedCongregationEvent.FieldServiceGroupID;
                    }
                }
                else
                {
                    return 0;
                }
            }

            set
            {
                if (SelectedCongregationEvent != null)
                {
                    if (FieldServiceGroupSelected && SelectedCongregationEvent.FieldServiceGroupID != value)
                    {
                        // When the app is enabled, replacing a positive group ID first logs an
                        // AppData removal against the old group, described as the event name plus
                        // the Removed text.
                        if (JWSchedulerDataObject.Congregation.AppEnabled && SelectedCongregationEvent.FieldServiceGroupID > 0)
                        {
                            JWSchedulerDataObject.AddAppData(new AppData() { Type = AppDataTypes.FieldServiceGroup, Action = AppDataActions.GroupEvent, Description = SelectedCongregationEvent.Name + " " + JWSchedulerDataObject.ProgramUI.Removed, GroupID = SelectedCongregationEvent.FieldServiceGroupID });
                        }

                        SelectedCongregationEvent.FieldServiceGroupID = value;
                        RaisePropertyChanged("SelectedCongregationEventGroupID");
                    }
                    else
                    {
                        if (!FieldServiceGroupSelected && SelectedCongregationEvent.OtherGroupID != value)
                        {
                            if (JWSchedulerDataObject.Congregation.AppEnabled && SelectedCongregationEvent.OtherGroupID > 0)
                            {
                                JWSchedulerDataObject.AddAppData(new AppData() { Type = AppDataTypes.OtherGroup, Action = AppDataActions.GroupEvent, Description = SelectedCongregationEvent.Name + " " + JWSchedulerDataObject.ProgramUI.Removed, GroupID = SelectedCongregationEvent.OtherGroupID });
                            }

                            SelectedCongregationEvent.OtherGroupID = value;
                            RaisePropertyChanged("SelectedCongregationEventGroupID");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The flag follows the event: true whenever it has a non-zero field service group ID.
        /// </summary>
        void SetFieldServiceGroupSelected()
        {
            FieldServiceGroupSelected = SelectedCongregationEvent != null && SelectedCongregationEvent.FieldServiceGroupID != 0;
        }
        /// <summary>
        /// Resets the group kind not in use. Switching to field service sets OtherGroupID to -1,
        /// and switching away sets FieldServiceGroupID to 0. Each branch first logs a removal for a
        /// discarded ID above zero when the app is enabled.
        /// </summary>
        private void ClearGroupID()
        {
            if (SelectedCongregationEvent != null && FieldServiceGroupSelected)
            {
                if (JWSchedulerDataObject.Congregation.AppEnabled && SelectedCongregationEvent.OtherGroupID > 0)
                {
                    JWSchedulerDataObject.AddAppData(new AppData() { Type = AppDataTypes.OtherGroup, Action = AppDataActions.GroupEvent, Description = SelectedCongregationEvent.Name + " " + JWSchedulerDataObject.ProgramUI.Removed, GroupID = SelectedCongregationEvent.OtherGroupID });
                }

                SelectedCongregationEvent.OtherGroupID = -1;
            }
            else
            {
                if (SelectedCongregationEvent != null)
                {
                    if (JWSchedulerDataObject.Congregation.AppEnabled && SelectedCongregationEvent.FieldServiceGroupID > 0)
                    {
                        JWSchedulerDataObject.AddAppData(new AppData() { Type = AppDataTypes.FieldServiceGroup, Action = AppDataActions.GroupEvent, Description = SelectedCongregationEvent.Name + " " + JWSchedulerDataObject.ProgramUI.Removed, GroupID = SelectedCongregationEvent.FieldServiceGroupID });
                    }

                    SelectedCongregationEvent.FieldServiceGroupID = 0;
                }
            }
        }
        #endregion

        #region Commands

        /// <summary>
        /// Default names come from the congregation-language UI strings. Any other type, such as
        /// Other, gets the EventName text in angle brackets.
        /// </summary>
        string GetDefaultEventName(EventTypes eventType)
        {
            if (eventType == EventTypes.CircuitOverseerVisit)
            {
                return JWSchedulerDataObject.CongregationLanguageUI.CircuitOverseerVisit;
            }
            else if (eventType == EventTypes.Assembly)
            {
                return JWSchedulerDataObject.CongregationLanguageUI.CircuitAssembly;
            }
            else if (eventType == EventTypes.Convention)
            {
                return JWSchedulerDataObject.CongregationLanguageUI.Convention;
            }
            else if (eventType == EventTypes.Memorial)
            {
                return JWSchedulerDataObject.CongregationLanguageUI.Memorial;
            }
            else if (eventType == EventTypes.MeetingDayChange)
            {
                return JWSchedulerDataObject.CongregationLanguageUI.MeetingDayChange;
            }
            else if (eventType == EventTypes.NoMeeting)
            {
                return JWSchedulerDataObject.CongregationLanguageUI.NoMeeting;
            }
            else
            {
                return "<" + JWSchedulerDataObject.CongregationLanguageUI.EventName + ">";
            }
        }

        public ICommand NewCongregationEvent
        {
            get
            {
                // A new RelayCommand is built on every read, wired to the execute and can-execute
                // methods below.
                return new RelayCommand(NewCongregationEventExecute, CanNewCongregationEventExecute);
            }
        }
        /// <summary>
        /// Creating requires a non-empty congregation ID, a status other than the free version, and
        /// edit access to congregation events.
        /// </summary>
        bool CanNewCongregationEventExecute()
        {
            return JWSchedulerDataObject.Congregation.ID != ""
                && JWSchedulerDataObject.ProgramStatus != ProgramStatusTypes.FreeVersion
                && JWSchedulerDataObject.UserAccess.CongregationEventsAccess == ViewAccessTypes.Edit;
        }
        public void NewCongregationEventExecute()
        {
            // The event takes the current type index and the language group, with -2 when none is
            // selected. Assigning it here selects it and raises its notifications before it is
            // stored.
            SelectedCongregationEvent = new CongregationEvent
            {
                ID = JWSchedulerDataObject.CongregationEventsNextID(),
                Type = JWSchedulerDataObject.IndexToEventType(CongregationEventTypeIndex),
                LanguageGroupID = SelectedLanguageGroup?.ID ?? -2,
            };
            // Set after construction because the default name depends on the Type already
            // assigned.
            SelectedCongregationEvent.Name = GetDefaultEventName(SelectedCongregationEvent.Type);
            JWSchedulerDataObject.AddUpdateCongregationEvent(SelectedCongregationEvent, false);
            // Refreshes the filtered list so the new event appears among the group's events.
            RaisePropertyChanged("CongregationEventsOrdered");
        }

        public ICommand DeleteCongregationEvent
        {
            get
            {
                return new RelayCommand(DeleteCongregationEventExecute, CanDeleteCongregationEventExecute);
            }
        }
        /// <summary>
        /// Deleting needs a selected event as well as the same status and access checks as
        /// creating.
        /// </summary>
        bool CanDeleteCongregationEventExecute()
        {
            return SelectedCongregationEvent != null
                && JWSchedulerDataObject.ProgramStatus != ProgramStatusTypes.FreeVersion
                && JWSchedulerDataObject.UserAccess.CongregationEventsAccess == ViewAccessTypes.Edit;
        }
        void DeleteCongregationEventExecute()
        {
            // The user must confirm a permanent delete before anything is removed.
            CustomWarningView dialog = new CustomWarningView(JWSchedulerDataObject.ProgramUI.WarningPermanentlyDeleteData, JWSchedulerDataObject.ProgramUI.AreYouAbsolutelySure)
            { Owner = Application.Current.MainWindow, DataContext = this };

            if (dialog.ShowDialog() == true)
            {
                if (SelectedCongregationEvent.Type == EventTypes.CircuitOverseerVisit)
                {
                    // For a circuit overseer visit, its activities are removed with the event only
                    // when a start date is set. The list is snapshotted first so removals do not
                    // alter the enumerated sequence.
                    if (SelectedCongregationEvent.StartDate != null)
                    {
                        foreach (COVisitActivity cOVisitActivity in JWSchedulerDataObject.COVisitActivities.Where(x => x.EventID == SelectedCongregationEvent.ID).ToList())
                        {
                            JWSchedulerDataObject.RemoveCOVisitActivity(cOVisitActivity.ID, false);
                        }
                    }
                }
                // The event is removed by ID and the filtered list refreshed;
                // SelectedCongregationEvent itself is not reset here.
                JWSchedulerDataObject.RemoveCongregationEvent(SelectedCongregationEvent.ID, false);
                RaisePropertyChanged("CongregationEventsOrdered");
            }
        }

        #endregion
    }
}
