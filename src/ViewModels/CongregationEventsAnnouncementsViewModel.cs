/*
 * Backs the screen for editing congregation events and announcements, all stored in one shared
 * JWSchedulerDataObject. Apart from the type index and the group flag, the two selection
 * properties hold the only state. The date, one-day and attachment properties read and write
 * straight through to the selected model, so each selection change re-announces them. Setting the
 * start date of a circuit overseer visit checks that it is a Tuesday, then moves the visit's
 * activities to the new week and rebuilds that week's schedule entries. Commands create, delete,
 * attach files to and reorder items, each enabled only with edit access.
 */
using JW_Scheduler.Helpers;
using JW_Scheduler.Models;
using static JW_Scheduler.UI_Objects.Enums;
using JW_Scheduler.Views.OtherViews;
using MicroMvvm;
using Microsoft.Win32;
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace JW_Scheduler.ViewModels
{
    /// <summary>
    /// Keeps only the selection, the type index and the group flag itself; the event wrappers hold
    /// no copies, so they return null or false and ignore writes while no event is selected.
    /// </summary>
    internal class CongregationEventsAnnouncementsViewModel : ObservableObject
    {
        #region --------------------------------------------------

        public CongregationEventsAnnouncementsViewModel(JWSchedulerDataObject jwSchedulerDataObject)
        {
            JWSchedulerDataObject = jwSchedulerDataObject;
        }

        #endregion

        #region ==================================================

        /// <summary>
        /// Null means nothing is selected; the selection setters below are the only writers and
        /// raise the change notifications for everything derived from them.
        /// </summary>
        Models.CongregationEvent _selectedCongregationEvent = null;
        Models.CongregationAnnouncement _selectedCongregationAnnouncement = null;

        /// <summary>
        /// Position in the event type list, converted both ways through EventTypeToIndex and
        /// IndexToEventType; it starts at 0, so an event created before any selection gets the type
        /// at index 0.
        /// </summary>
        int _congregationEventTypeIndex = 0;
        /// <summary>
        /// True when the selected event has a field service group (FieldServiceGroupID other than
        /// 0); each change of it clears one of the event's two group IDs.
        /// </summary>
        bool _fieldServiceGroupSelected;

        #endregion

        #region ==================================================

        public JWSchedulerDataObject JWSchedulerDataObject { get; }

        #endregion
        #region ----------------------------------------

        public Models.CongregationEvent SelectedCongregationEvent
        {
            get
            {
                return _selectedCongregationEvent;
            }
            set
            {
                if (_selectedCongregationEvent != value)
                {
                    _selectedCongregationEvent = value;

                    // The wrappers all read through the selection, so each must be re-announced or
                    // bound controls keep showing the previous event's values.
                    RaisePropertyChanged("SelectedCongregationEvent");
                    RaisePropertyChanged("IsCongregationEventSelected");
                    RaisePropertyChanged("CanSelectCongregationEventEndDate");
                    RaisePropertyChanged("CongregationEventStartDate");
                    RaisePropertyChanged("CongregationEventEndDate");
                    RaisePropertyChanged("OneDayOnly");

                    // Syncs the group flag to the new event; if the flag flips, its setter runs
                    // ClearGroupID on the new event, e.g. selecting an event with
                    // FieldServiceGroupID 5 while the flag was false sets that event's
                    // OtherGroupID to -1.
                    SetFieldServiceGroupSelected();

                    // The type picker follows the selected event; if the index changes, its setter
                    // writes IndexToEventType of it back into the event. Clearing the selection
                    // leaves the index as it was, so the next new event takes that type.
                    if (value != null)
                    {
                        CongregationEventTypeIndex = JWSchedulerDataObject.EventTypeToIndex(SelectedCongregationEvent.Type);
                    }
                }
            }
        }

        #endregion
        #region ----------------------------------------

        public Models.CongregationAnnouncement SelectedCongregationAnnouncement
        {
            get
            {
                return _selectedCongregationAnnouncement;
            }
            set
            {
                if (_selectedCongregationAnnouncement != value)
                {
                    _selectedCongregationAnnouncement = value;

                    RaisePropertyChanged("SelectedCongregationAnnouncement");
                    RaisePropertyChanged("IsCongregationAnnouncementSelected");
                    RaisePropertyChanged("SelectedAnnouncementAttachmentName");
                }
            }
        }

        #endregion
        #region ----------------------------------------

        /// <summary>
        /// Falls back to the UI's None text when nothing is selected or the name is the empty
        /// string; a null AttachmentName differs from "" and is returned as null.
        /// </summary>
        public string SelectedAnnouncementAttachmentName
        {
            get
            {
                if (SelectedCongregationAnnouncement != null && SelectedCongregationAnnouncement.AttachmentName != "")
                {
                    return SelectedCongregationAnnouncement.AttachmentName;
                }
                else
                {
                    return JWSchedulerDataObject.ProgramUI.None;
                }
            }
        }

        #endregion
        #region ----------------------------------------

        /// <summary>
        /// Links the type picker to the selected event in both directions: the selection setter
        /// moves the index to the event's type, and setting the index retypes the event.
        /// </summary>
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
                    // IsEventTypeOther is computed from this index, so it must be re-raised on
                    // every change.
                    RaisePropertyChanged("IsEventTypeOther");

                    // Without a selection the index is still stored, so
                    // NewCongregationEventExecute uses it as the new event's type.
                    if (SelectedCongregationEvent != null)
                    {
                        SelectedCongregationEvent.Type = JWSchedulerDataObject.IndexToEventType(CongregationEventTypeIndex);
                    }
                }
            }
        }

        #endregion
        #region ----------------------------------------

        /// <summary>
        /// Tests the picker index, not the event's Type; the two agree while an event is selected
        /// because each setter keeps the other in step.
        /// </summary>
        public bool IsEventTypeOther
        {
            get
            {
                return JWSchedulerDataObject.IndexToEventType(CongregationEventTypeIndex) == EventTypes.Other;
            }
        }

        #endregion
        #region ----------------------------------------

        /// <summary>
        /// Setting it clears the opposing group link on the selected event: true resets
        /// OtherGroupID to -1, false resets FieldServiceGroupID to 0.
        /// </summary>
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

        #endregion
        #region ----------------------------------------

        /// <summary>
        /// Reads false and ignores writes while no event is selected. Turning it on clears the end
        /// date through CongregationEventEndDate; turning it off leaves EndDate as it is, e.g.
        /// still null after an earlier switch on.
        /// </summary>
        public bool OneDayOnly
        {
            get
            {
                if (SelectedCongregationEvent != null)
                {
                    return SelectedCongregationEvent.OneDayOnly;
                }
                else
                {
                    return false;
                }
            }
            set
            {
                if (SelectedCongregationEvent != null && SelectedCongregationEvent.OneDayOnly != value)
                {
                    SelectedCongregationEvent.OneDayOnly = value;
                    RaisePropertyChanged("OneDayOnly");
                    // The end date picker's enabled state depends on this flag.
                    RaisePropertyChanged("CanSelectCongregationEventEndDate");

                    if (value == true)
                    {
                        CongregationEventEndDate = null;
                    }
                }
            }
        }

        #endregion
        #region ----------------------------------------

        /// <summary>
        /// Stores the start date of the selected event after the weekday check for circuit overseer
        /// visits; a real date also resets the end date and, for such visits, rebuilds the visit
        /// week.
        /// </summary>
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
                    // A visit may only start on a Tuesday: any other day shows the message and
                    // returns before storing, so the event keeps its old start date and nothing
                    // else changes.
                    if (SelectedCongregationEvent.Type == EventTypes.CircuitOverseerVisit && value != null)
                    {
                        if (value.Value.DayOfWeek != DayOfWeek.Tuesday)
                        {
                            CustomMessageInformationSmallView view = new CustomMessageInformationSmallView(JWSchedulerDataObject.ProgramUI.CircuitOverseerVisitStartOnTuesday)
                            {
                                Owner = Application.Current.MainWindow,
                                DataContext = this
                            };
                            view.ShowDialog();
                            return;
                        }
                    }

                    // A real date is stored with its Kind set to Unspecified, dropping any local
                    // or UTC marking; clearing the start to null takes the else branch, which
                    // stores null without a change notification, end date reset or visit rebuild.
                    if (value != null)
                    {
                        // Changing the StartDate will then also change the EndDate to avoid invalidation while changing
                        SelectedCongregationEvent.StartDate = DateTime.SpecifyKind(value.Value, DateTimeKind.Unspecified);
                        RaisePropertyChanged("CongregationEventStartDate");

                        // One-day events skip this so their EndDate stays null; otherwise moving
                        // the start from a Monday to a Friday also puts the end on that Friday
                        // until a later end date is picked.
                        if (OneDayOnly == false)
                        {
                            SelectedCongregationEvent.EndDate = DateTime.SpecifyKind(value.Value, DateTimeKind.Unspecified);
                            RaisePropertyChanged("CongregationEventEndDate");
                        }

                        // Runs after the start date is stored, because ProcessCOVisit reads
                        // SelectedCongregationEvent.StartDate rather than value.
                        if (SelectedCongregationEvent.Type == EventTypes.CircuitOverseerVisit)
                        {
                            ProcessCOVisit();
                        }
                    }
                    else
                    {
                        SelectedCongregationEvent.StartDate = value;
                    }
                }
            }
        }

        #endregion
        #region ----------------------------------------

        /// <summary>
        /// Stored as given, without the Kind change the start setter applies and without any check
        /// against the start date.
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
                    SelectedCongregationEvent.EndDate = value;
                    RaisePropertyChanged("CongregationEventEndDate");
                }
            }
        }

        #endregion
        #region ----------------------------------------

        /// <summary>
        /// Upper limit for the expiry picker: 180 days after the current local time, recomputed on
        /// every read rather than cached.
        /// </summary>
        public DateTime CongregationAnnouncementMaximumExpiryDate
        {
            get
            {
                return DateTime.Now.AddDays(180);
            }
        }

        #endregion
        #region ----------------------------------------

        /// <summary>
        /// Re-raised by the selection setter, so controls bound to it enable or disable as the
        /// selection changes.
        /// </summary>
        public bool IsCongregationEventSelected
        {
            get
            {
                return (SelectedCongregationEvent != null);
            }
        }

        #endregion
        #region ----------------------------------------

        public bool IsCongregationAnnouncementSelected
        {
            get
            {
                return (SelectedCongregationAnnouncement != null);
            }
        }

        #endregion

        #region ----------------------------------------

        /// <summary>
        /// True only for a selected event that spans more than one day; both the selection setter
        /// and OneDayOnly re-raise it.
        /// </summary>
        public bool CanSelectCongregationEventEndDate
        {
            get
            {
                if (SelectedCongregationEvent != null && OneDayOnly == false)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        #endregion

        #region ==========

        /// <summary>
        /// Treats FieldServiceGroupID 0 as no group, and writes through the property rather than
        /// the field so a flip triggers ClearGroupID.
        /// </summary>
        private void SetFieldServiceGroupSelected()
        {
            if (SelectedCongregationEvent != null && SelectedCongregationEvent.FieldServiceGroupID != 0)
            {
                FieldServiceGroupSelected = true;
            }
            else
            {
                FieldServiceGroupSelected = false;
            }
        }

        #endregion

        #region ----------

        /// <summary>
        /// Keeps just one of the two group links on the selected event, resetting the other to the
        /// value this class uses as its cleared state (-1 for OtherGroupID, 0 for
        /// FieldServiceGroupID).
        /// </summary>
        private void ClearGroupID()
        {
            if (SelectedCongregationEvent != null && FieldServiceGroupSelected == true)
            {
                SelectedCongregationEvent.OtherGroupID = -1;
            }
            else if (SelectedCongregationEvent != null)
            {
                SelectedCongregationEvent.FieldServiceGroupID = 0;
            }
        }

        #endregion

        #region ==========

        /// <summary>
        /// Rebuilds the schedule around a circuit overseer visit and needs a non-null StartDate,
        /// which the start date setter has just stored. For a Tuesday start, AddDays(-2) gives the
        /// Sunday before, so the next Monday is the day before the visit starts, the date the CLM
        /// matches below use; the next Saturday is four days after the start.
        /// </summary>
        private void ProcessCOVisit()
        {
            DateTime campaignWeekDate;

            // Update dates in COVisitActivity objects
            campaignWeekDate = SelectedCongregationEvent.StartDate.Value;
            UpdateCOVisitAcitivies(campaignWeekDate);

            // Remove CLM schools if they exist for that week
            foreach (CLMAssignment clmSchool in JWSchedulerDataObject.CLMAssignments.Where(x => x.Date.Date == campaignWeekDate.AddDays(-2).GetNextWeekday(DayOfWeek.Monday).Date && x.School > 1).ToList())
            {
                // The ToList in the query snapshots the matches so RemoveCLMAssignment can change
                // CLMAssignments while looping; only entries with School above 1 go, and school 1
                // stays.
                JWSchedulerDataObject.RemoveCLMAssignment(clmSchool.ID);
            }

            // Remove CBS and CBS Reader from CLM for CO's week
            foreach (CLMAssignment clmCBS in JWSchedulerDataObject.CLMAssignments.Where(x => x.Date.Date == SelectedCongregationEvent.StartDate.Value.AddDays(-2).GetNextWeekday(DayOfWeek.Monday).Date && (x.PartType == PartTypes.CBS || x.PartType == PartTypes.CBSReader)).ToList())
            {
                // Same Monday as campaignWeekDate gives, recomputed from
                // SelectedCongregationEvent.StartDate; every CBS and CBS reader part of that week
                // is removed.
                JWSchedulerDataObject.RemoveCLMAssignment(clmCBS.ID);
            }

            // Remove Watchtower reader and Hospitality assignments as it is needed for CO's Local Oir talk
            foreach(Assignment watchCbs in JWSchedulerDataObject.Assignments.Where(x => x.Date.Date == SelectedCongregationEvent.StartDate.Value.GetNextWeekday(DayOfWeek.Saturday).Date && (x.Type == AssignmentTypes.WatchtowerReader || x.Type == AssignmentTypes.Hospitality)).ToList())
            {
                // Matches the Saturday four days after a Tuesday start, the same day
                // UpdateCOVisitAcitivies assigns as startDate.AddDays(4).
                JWSchedulerDataObject.RemoveAssignment(watchCbs.ID);
            }

            // Remove existing Local Oir talk
            Assignment existingOirTalkAssignment = JWSchedulerDataObject.Assignments.FirstOrDefault(x => x.Date.Date == SelectedCongregationEvent.StartDate.Value.GetNextWeekday(DayOfWeek.Saturday).Date && x.Type == AssignmentTypes.LocalPublicTalk && x.VisitingCongregationName != JWSchedulerDataObject.ProgramUI.CircuitOverseer);
            // A talk already marked with the CircuitOverseer UI text as congregation name is left
            // alone; FirstOrDefault removes at most one other local talk that Saturday.
            if (existingOirTalkAssignment != null)
            {
                // The talk added next uses the same Saturday, the overseer's name from the
                // congregation record as speaker and the CircuitOverseer text as congregation
                // name, which is the marker the match above tests.
                JWSchedulerDataObject.RemoveAssignment(existingOirTalkAssignment.ID);
            }

            // Add CO's Local public talk
            JWSchedulerDataObject.AddUpdateAssignment(new Assignment() 
            {
                ID = JWSchedulerDataObject.AssignmentNextID(),
                Date = SelectedCongregationEvent.StartDate.Value.GetNextWeekday(DayOfWeek.Saturday),
                Type = AssignmentTypes.LocalPublicTalk,
                VisitingSpeakerName = JWSchedulerDataObject.Congregation.CircuitOverseerName,
                VisitingCongregationName = JWSchedulerDataObject.ProgramUI.CircuitOverseer
            });
        }

        #endregion
        #region ----------

        /// <summary>
        /// Moves each activity of the selected event to the matching day of the new week: Tuesday
        /// to startDate, Wednesday to +1, through Sunday to +5; Monday activities are not touched.
        /// With a Tuesday start every activity keeps its weekday, e.g. a Thursday activity moves to
        /// startDate.AddDays(2), the new week's Thursday. Dates already in place are skipped, and a
        /// moved activity takes startDate's time of day.
        /// </summary>
        private void UpdateCOVisitAcitivies(DateTime startDate)
        {
            // Only the activities of the current visit are matched.
            foreach (COVisitActivity assignment in JWSchedulerDataObject.COVisitActivities.Where(x => x.EventID == SelectedCongregationEvent.ID && x.Date.DayOfWeek == DayOfWeek.Tuesday && x.Date.Date != startDate.Date))
            {
                assignment.Date = startDate;
            }

            foreach (COVisitActivity assignment in JWSchedulerDataObject.COVisitActivities.Where(x => x.EventID == SelectedCongregationEvent.ID && x.Date.DayOfWeek == DayOfWeek.Wednesday && x.Date.Date != startDate.AddDays(1).Date))
            {
                assignment.Date = startDate.AddDays(1);
            }

            foreach (COVisitActivity assignment in JWSchedulerDataObject.COVisitActivities.Where(x => x.EventID == SelectedCongregationEvent.ID && x.Date.DayOfWeek == DayOfWeek.Thursday && x.Date.Date != startDate.AddDays(2).Date))
            {
                assignment.Date = startDate.AddDays(2);
            }

            foreach (COVisitActivity assignment in JWSchedulerDataObject.COVisitActivities.Where(x => x.EventID == SelectedCongregationEvent.ID && x.Date.DayOfWeek == DayOfWeek.Friday && x.Date.Date != startDate.AddDays(3).Date))
            {
                assignment.Date = startDate.AddDays(3);
            }

            foreach (COVisitActivity assignment in JWSchedulerDataObject.COVisitActivities.Where(x => x.EventID == SelectedCongregationEvent.ID && x.Date.DayOfWeek == DayOfWeek.Saturday && x.Date.Date != startDate.AddDays(4).Date))
            {
                assignment.Date = startDate.AddDays(4);
            }

            foreach (COVisitActivity assignment in JWSchedulerDataObject.COVisitActivities.Where(x => x.EventID == SelectedCongregationEvent.ID && x.Date.DayOfWeek == DayOfWeek.Sunday && x.Date.Date != startDate.AddDays(5).Date))
            {
                assignment.Date = startDate.AddDays(5);
            }
        }

        #endregion

        #region ==================================================

        /// <summary>
        /// Each read of a command property builds a new RelayCommand around its Execute and
        /// CanExecute pair; this holds for every command below.
        /// </summary>
        public ICommand NewCongregationEvent
        {
            get
            {
                return new RelayCommand(NewCongregationEventExecute, CanNewCongregationEventExecute);
            }
        }

        /// <summary>
        /// Requires a loaded congregation (non-empty ID) and edit access to this screen; the same
        /// test guards new announcements.
        /// </summary>
        private bool CanNewCongregationEventExecute()
        {
            if (JWSchedulerDataObject.Congregation.ID != "" && JWSchedulerDataObject.UserAccess.CongregationEventsAnnouncementsAccess == ViewAccessTypes.Edit)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Assigning SelectedCongregationEvent before adding raises every dependent notification,
        /// so the editor opens on the new event; its type comes from the picker's current index.
        /// </summary>
        public void NewCongregationEventExecute()
        {
            SelectedCongregationEvent = new Models.CongregationEvent()
            {
                ID = JWSchedulerDataObject.CongregationEventsNextID(),
                Type = JWSchedulerDataObject.IndexToEventType(CongregationEventTypeIndex)
            };

            JWSchedulerDataObject.AddUpdateCongregationEvent(SelectedCongregationEvent);
        }

        #endregion

        #region ==================================================

        public ICommand DeleteCongregationEvent
        {
            get
            {
                return new RelayCommand(DeleteCongregationEventExecute, CanDeleteCongregationEventExecute);
            }
        }

        /// <summary>
        /// Needs a selection as well as edit access, since the delete runs against
        /// SelectedCongregationEvent.
        /// </summary>
        private bool CanDeleteCongregationEventExecute()
        {
            if (SelectedCongregationEvent != null && JWSchedulerDataObject.UserAccess.CongregationEventsAnnouncementsAccess == ViewAccessTypes.Edit)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Deletes only when the confirmation dialog returns true; a false or null result leaves
        /// the data unchanged.
        /// </summary>
        private void DeleteCongregationEventExecute()
        {
            CustomAreYouSure view = new CustomAreYouSure()
            {
                Owner = Application.Current.MainWindow,
                DataContext = this
            };
            bool? deleteItem = view.ShowDialog();

            if (deleteItem == true)
            {
                // We need to delete the corresponding COVisitActivity objects if this is a COVisit
                if (SelectedCongregationEvent.Type == EventTypes.CircuitOverseerVisit && SelectedCongregationEvent.StartDate != null)
                {
                    // Activities are matched by date, from the start day through five days later
                    // (Tuesday to Sunday for a Tuesday start), not by EventID; ToList snapshots
                    // them so removal can change the collection.
                    foreach (COVisitActivity assignment in JWSchedulerDataObject.COVisitActivities.Where(x => x.Date.Date >= SelectedCongregationEvent.StartDate.Value.Date && x.Date.Date <= SelectedCongregationEvent.StartDate.Value.AddDays(5).Date).ToList())
                    {
                        JWSchedulerDataObject.RemoveCOVisitActivity(assignment.ID);
                    }
                }

                // Remove the congregation event
                JWSchedulerDataObject.RemoveCongregationEvent(SelectedCongregationEvent.ID);
            }
        }

        #endregion

        #region ==================================================

        public ICommand NewCongregationAnnouncement
        {
            get
            {
                return new RelayCommand(NewCongregationAnnouncementExecute, CanNewCongregationAnnouncementExecute);
            }
        }

        private bool CanNewCongregationAnnouncementExecute()
        {
            if (JWSchedulerDataObject.Congregation.ID != "" && JWSchedulerDataObject.UserAccess.CongregationEventsAnnouncementsAccess == ViewAccessTypes.Edit)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// The placeholder text is the congregation-language word for announcement in angle
        /// brackets, expiry is 30 days ahead, and Order is the count before adding plus one, so
        /// with 3 existing announcements the new one gets Order 4, the top of the numbering the
        /// reorder commands use.
        /// </summary>
        public void NewCongregationAnnouncementExecute()
        {
            SelectedCongregationAnnouncement = new Models.CongregationAnnouncement()
            {
                ID = JWSchedulerDataObject.CongregationAnnouncementsNextID(),
                Announcement = "<" + JWSchedulerDataObject.CongregationLanguageUI.Announcement + ">",
                ExpiryDate = DateTime.Now.AddDays(30),
                Order = JWSchedulerDataObject.CongregationAnnouncements.Count() + 1
            };

            JWSchedulerDataObject.AddUpdateCongregationAnnouncement(SelectedCongregationAnnouncement);
        }

        #endregion

        #region ==================================================

        public ICommand DeleteCongregationAnnouncement
        {
            get
            {
                return new RelayCommand(DeleteCongregationAnnouncementExecute, CanDeleteCongregationAnnouncementExecute);
            }
        }

        private bool CanDeleteCongregationAnnouncementExecute()
        {
            if (SelectedCongregationAnnouncement != null && JWSchedulerDataObject.UserAccess.CongregationEventsAnnouncementsAccess == ViewAccessTypes.Edit)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        private void DeleteCongregationAnnouncementExecute()
        {
            CustomAreYouSure view = new CustomAreYouSure()
            {
                Owner = Application.Current.MainWindow,
                DataContext = this
            };
            bool? deleteItem = view.ShowDialog();

            if (deleteItem == true)
            {
                JWSchedulerDataObject.RemoveCongregationAnnouncement(SelectedCongregationAnnouncement.ID);
            }
        }

        #endregion

        #region ==================================================

        public ICommand AddAttachment
        {
            get
            {
                return new RelayCommand(AddAttachmentExecute, CanAddAttachmentExecute);
            }
        }

        /// <summary>
        /// Only one attachment at a time: adding is enabled just while AttachmentLocalPath is the
        /// empty string.
        /// </summary>
        private bool CanAddAttachmentExecute()
        {
            if (SelectedCongregationAnnouncement != null && SelectedCongregationAnnouncement.AttachmentLocalPath == "" && JWSchedulerDataObject.UserAccess.CongregationEventsAnnouncementsAccess == ViewAccessTypes.Edit)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        private void AddAttachmentExecute()
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = "Supported Types (.pdf, .jpg, .png)|*.pdf;*.jpg;*.png";

            if (openFileDialog.ShowDialog() == true)
            {
                FileInfo fileInfo = new FileInfo(openFileDialog.FileName);
                // 5242880 bytes is 5 × 1024 × 1024, 5 MiB; e.g. a 6,000,000-byte file shows the
                // error and stores nothing.
                if (fileInfo.Length > 5242880)
                {
                    CustomErrorView view = new CustomErrorView(JWSchedulerDataObject.ProgramUI.AttachmentTooLarge)
                    {
                        Owner = Application.Current.MainWindow,
                        DataContext = this
                    };
                    view.ShowDialog();
                }
                else
                {
                    // Only the local path and its file name are set here; the storage folder and
                    // storage name are not touched. The name change is raised by hand because the
                    // model is changed directly.
                    SelectedCongregationAnnouncement.AttachmentLocalPath = openFileDialog.FileName;
                    SelectedCongregationAnnouncement.AttachmentName = System.IO.Path.GetFileName(SelectedCongregationAnnouncement.AttachmentLocalPath);
                    RaisePropertyChanged("SelectedAnnouncementAttachmentName");
                }
            }
        }

        #endregion

        #region ==================================================

        public ICommand RemoveAttachment
        {
            get
            {
                return new RelayCommand(RemoveAttachmentExecute, CanRemoveAttachmentExecute);
            }
        }

        private bool CanRemoveAttachmentExecute()
        {
            if (SelectedCongregationAnnouncement != null && SelectedCongregationAnnouncement.AttachmentLocalPath != "" && JWSchedulerDataObject.UserAccess.CongregationEventsAnnouncementsAccess == ViewAccessTypes.Edit)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        private void RemoveAttachmentExecute()
        {
            // Resetting all four fields to the empty string re-enables AddAttachment, whose test
            // is AttachmentLocalPath == "", and makes SelectedAnnouncementAttachmentName fall back
            // to None.
            SelectedCongregationAnnouncement.AttachmentLocalPath = SelectedCongregationAnnouncement.AttachmentStorageFolder = SelectedCongregationAnnouncement.AttachmentStorageName = SelectedCongregationAnnouncement.AttachmentName = "";
            RaisePropertyChanged("SelectedAnnouncementAttachmentName");
        }

        #endregion

        #region ==================================================

        public ICommand CongregationAnnouncementOrderUp
        {
            get
            {
                return new RelayCommand(CongregationAnnouncementOrderUpExecute, CanCongregationAnnouncementOrderUpExecute);
            }
        }

        /// <summary>
        /// The announcement with the highest Order, equal to the count, cannot move up.
        /// </summary>
        private bool CanCongregationAnnouncementOrderUpExecute()
        {
            if (SelectedCongregationAnnouncement != null && SelectedCongregationAnnouncement.Order < JWSchedulerDataObject.CongregationAnnouncements.Count() && JWSchedulerDataObject.UserAccess.CongregationEventsAnnouncementsAccess == ViewAccessTypes.Edit)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// The arithmetic assumes CongregationAnnouncementsOrdered lists the highest Order first,
        /// with Orders running from the count down to 1, so the item at index i has Order count -
        /// i. Moving up swaps with the item above: with 3 items and the selection at index 2 (Order
        /// 1), the neighbour gets 3 - 2 = 1 and the selection 3 - 2 + 1 = 2.
        /// </summary>
        private void CongregationAnnouncementOrderUpExecute()
        {
            int index = JWSchedulerDataObject.CongregationAnnouncementsOrdered.IndexOf(SelectedCongregationAnnouncement);

            // Index 0 is already the top, so nothing changes.
            if (index != 0)
            {
                Models.CongregationAnnouncement congregationAnnouncement = JWSchedulerDataObject.CongregationAnnouncementsOrdered[index - 1];

                if (congregationAnnouncement != null)
                {
                    congregationAnnouncement.Order = JWSchedulerDataObject.CongregationAnnouncementsOrdered.Count() - index;
                }

                SelectedCongregationAnnouncement.Order = JWSchedulerDataObject.CongregationAnnouncementsOrdered.Count() - index + 1;
            }
        }

        #endregion

        #region ==================================================

        public ICommand CongregationAnnouncementOrderDown
        {
            get
            {
                return new RelayCommand(CongregationAnnouncementOrderDownExecute, CanCongregationAnnouncementOrderDownExecute);
            }
        }

        /// <summary>
        /// An announcement with Order 1, the bottom of that numbering, cannot move down.
        /// </summary>
        private bool CanCongregationAnnouncementOrderDownExecute()
        {
            if (SelectedCongregationAnnouncement != null && SelectedCongregationAnnouncement.Order > 1 && JWSchedulerDataObject.UserAccess.CongregationEventsAnnouncementsAccess == ViewAccessTypes.Edit)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Swaps with the item below under the same numbering: with 3 items and the selection at
        /// index 0 (Order 3), the neighbour gets 3 - 0 = 3 and the selection 3 - 0 - 1 = 2.
        /// </summary>
        private void CongregationAnnouncementOrderDownExecute()
        {
            int index = JWSchedulerDataObject.CongregationAnnouncementsOrdered.IndexOf(SelectedCongregationAnnouncement);

            // The last index has no item below it, so nothing changes.
            if (index < JWSchedulerDataObject.CongregationAnnouncementsOrdered.Count() - 1)
            {
                Models.CongregationAnnouncement congregationAnnouncement = JWSchedulerDataObject.CongregationAnnouncementsOrdered[index + 1];
                
                if (congregationAnnouncement != null)
                {
                    congregationAnnouncement.Order = JWSchedulerDataObject.CongregationAnnouncementsOrdered.Count() - index;
                }

                SelectedCongregationAnnouncement.Order = JWSchedulerDataObject.CongregationAnnouncementsOrdered.Count() - index - 1;
            }
        }

        #endregion
    }
}
