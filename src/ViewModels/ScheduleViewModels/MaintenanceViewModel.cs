/*
 * Drives the maintenance schedule screen. The user picks a task category and then a task, and the
 * view model builds a table of monthly rows for that task, each with up to four assignees and a
 * completed flag. All data lives in the shared JWSchedulerDataObject given to the constructor, and
 * every change raises notifications so the bound views refresh. Picking a task, toggling
 * completion and confirming a changed assignment all end in SetSelectedMaintenanceTaskSchedule,
 * which rebuilds the rows and reselects the month held in _selectedDate. The four SelectUser
 * commands open a modal picker bound to this same object, whose Selected* properties carry the
 * choice back before the old duty is swapped for a new one.
 */
using JW_Scheduler.Helpers;
using JW_Scheduler.Models;
using static JW_Scheduler.UI_Objects.Enums;
using JW_Scheduler.Views.OtherViews;
using JW_Scheduler.Views.ScheduleViews;
using MicroMvvm;
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace JW_Scheduler.ViewModels.ScheduleViewModels
{
    public class MaintenanceViewModel : ObservableObject
    {
        /// <summary>
        /// Every property and command below reads from and writes to this data object, so it has to
        /// be set before any binding evaluates.
        /// </summary>
        public MaintenanceViewModel(JWSchedulerDataObject jwSchedulerDataObject)
        {
            JWSchedulerDataObject = jwSchedulerDataObject;
        }

        #region Properties

        /// <summary>
        /// This is a position in MaintenanceTaskCategoryList, not a category object, and 0 selects
        /// the first entry.
        /// </summary>
        private int _selectedMaintenanceTaskCategoryIndex = 0;
        private MaintenanceTask _selectedMaintenanceTask;
        /// <summary>
        /// Starts at the first day of the current local month, so the first time a task is picked
        /// the row for this month is selected. After that it follows the row the user selects,
        /// which lets each rebuild keep the same month selected.
        /// </summary>
        private DateTime _selectedDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
        /// <summary>
        /// Starts as an empty collection so the Clear() call in SetSelectedMaintenanceTaskSchedule
        /// has an object to act on before any task has been picked.
        /// </summary>
        private ObservableCollection<DisplayMaintenanceTaskSchedule> _selectedMaintenanceTaskSchedule = new ObservableCollection<DisplayMaintenanceTaskSchedule>();
        private DisplayMaintenanceTaskSchedule _selectedMaintenanceTaskScheduleDisplay;

        /// <summary>
        /// This is a position among DutyAssignedToTypes values, and SelectedAssignToType casts it
        /// directly, so the picker's list order has to match the enum's numeric values.
        /// </summary>
        private int _selectedAssignToTypeIndex = 0;
        /// <summary>
        /// These four fields hold the picker dialog's choice, one per assignee kind. Only the one
        /// that matches SelectedAssignToType is read when a duty is saved or compared.
        /// </summary>
        private Person _selectedPerson;
        private FieldServiceGroup _selectedFieldServiceGroup;
        private OtherGroup _selectedOtherGroup;
        private PublicSpeakerCongregation _selectedNeighborCongregation;

        public JWSchedulerDataObject JWSchedulerDataObject { get; set; }

        /// <summary>
        /// Changing the index also notifies the three properties derived from it, so the category,
        /// its selected state and the task list refresh together.
        /// </summary>
        public int SelectedMaintenanceTaskCategoryIndex
        {
            get => _selectedMaintenanceTaskCategoryIndex;
            set
            {
                if (_selectedMaintenanceTaskCategoryIndex != value)
                {
                    _selectedMaintenanceTaskCategoryIndex = value;
                    RaisePropertyChanged("SelectedMaintenanceTaskCategoryIndex");
                    RaisePropertyChanged("SelectedMaintenanceTaskCategory");
                    RaisePropertyChanged("IsMaintenanceTaskCategorySelected");
                    RaisePropertyChanged("MaintenanceTaskListByCategory");
                }
            }
        }

        /// <summary>
        /// ElementAtOrDefault gives null for an index outside the list, for example -1, and the
        /// properties below treat that as no category.
        /// </summary>
        public MaintenanceTaskCategory SelectedMaintenanceTaskCategory => JWSchedulerDataObject.MaintenanceTaskCategoryList.ElementAtOrDefault(SelectedMaintenanceTaskCategoryIndex);

        /// <summary>
        /// A category whose ID is zero or below counts as not selected, the same test that
        /// CanDeleteMaintenanceTaskCategoryExecute uses.
        /// </summary>
        public bool IsMaintenanceTaskCategorySelected => SelectedMaintenanceTaskCategory != null && SelectedMaintenanceTaskCategory.ID > 0;

        /// <summary>
        /// Rebuilt on every read and sorted by Name. With no category, the null-conditional gives a
        /// null ID that matches no task, so the list is empty.
        /// </summary>
        public List<MaintenanceTask> MaintenanceTaskListByCategory => JWSchedulerDataObject.MaintenanceTasks.Where(x => x.CategoryID == SelectedMaintenanceTaskCategory?.ID).OrderBy(x => x.Name).ToList();

        /// <summary>
        /// A different task notifies its dependants and then rebuilds the monthly schedule at once.
        /// Setting null clears the table, and setting a task fills it.
        /// </summary>
        public MaintenanceTask SelectedMaintenanceTask
        {
            get => _selectedMaintenanceTask;
            set
            {
                if (_selectedMaintenanceTask != value)
                {
                    _selectedMaintenanceTask = value;
                    RaisePropertyChanged("SelectedMaintenanceTask");
                    RaisePropertyChanged("IsMaintenanceTaskSelected");
                    RaisePropertyChanged("SelectedMaintenanceTaskMaintenanceTaskCategory");
                    SetSelectedMaintenanceTaskSchedule();
                }
            }
        }

        public bool IsMaintenanceTaskSelected => SelectedMaintenanceTask != null;

        /// <summary>
        /// Reads through MaintenanceTaskCategories, not MaintenanceTaskCategoryList. The setter
        /// moves the selected task to another category by editing its CategoryID in place. It then
        /// refreshes the task list, from which the task drops out if the new category differs from
        /// SelectedMaintenanceTaskCategory.
        /// </summary>
        public MaintenanceTaskCategory SelectedMaintenanceTaskMaintenanceTaskCategory
        {
            get => JWSchedulerDataObject.MaintenanceTaskCategories.FirstOrDefault(x => x.ID == SelectedMaintenanceTask?.CategoryID);
            set
            {
                if (SelectedMaintenanceTask != null && value.ID != SelectedMaintenanceTask.CategoryID)
                {
                    SelectedMaintenanceTask.CategoryID = value.ID;
                    RaisePropertyChanged("SelectedMaintenanceTaskMaintenanceTaskCategory");
                    RaisePropertyChanged("MaintenanceTaskListByCategory");
                }
            }
        }

        public ObservableCollection<DisplayMaintenanceTaskSchedule> SelectedMaintenanceTaskSchedule
        {
            get => _selectedMaintenanceTaskSchedule;
            set
            {
                if (_selectedMaintenanceTaskSchedule != value)
                {
                    _selectedMaintenanceTaskSchedule = value;
                    RaisePropertyChanged("SelectedMaintenanceTaskSchedule");
                }
            }
        }

        /// <summary>
        /// Selecting a row also records its Date in _selectedDate. A null value leaves
        /// _selectedDate unchanged, so dropping the selection during a rebuild does not lose the
        /// remembered month.
        /// </summary>
        public DisplayMaintenanceTaskSchedule SelectedMaintenanceTaskScheduleDisplay
        {
            get => _selectedMaintenanceTaskScheduleDisplay;
            set
            {
                if (_selectedMaintenanceTaskScheduleDisplay != value)
                {
                    _selectedMaintenanceTaskScheduleDisplay = value;
                    RaisePropertyChanged("SelectedMaintenanceTaskScheduleDisplay");
                    RaisePropertyChanged("IsSelectedMaintenanceTaskScheduleDisplaySelected");
                    RaisePropertyChanged("SelectedMaintenanceTaskCompleted");

                    if (value != null)
                        _selectedDate = value.Date;
                }
            }
        }

        public bool IsSelectedMaintenanceTaskScheduleDisplaySelected => _selectedMaintenanceTaskScheduleDisplay != null;

        /// <summary>
        /// Reads and writes completion of the selected row's month on the task itself through
        /// DatesCompleted, matching on the date part only. After AddDate or RemoveDate the whole
        /// schedule is rebuilt so that the row's own Completed flag, computed at build time,
        /// catches up. The rebuild then reselects the same month.
        /// </summary>
        public bool SelectedMaintenanceTaskCompleted
        {
            get => SelectedMaintenanceTask != null && SelectedMaintenanceTaskScheduleDisplay != null && SelectedMaintenanceTask.DatesCompleted.Any(x => x.Date == SelectedMaintenanceTaskScheduleDisplay.Date.Date);
            set
            {
                if (SelectedMaintenanceTask != null && SelectedMaintenanceTaskScheduleDisplay != null)
                {
                    if (value)
                        SelectedMaintenanceTask.AddDate(SelectedMaintenanceTaskScheduleDisplay.Date);
                    else
                        SelectedMaintenanceTask.RemoveDate(SelectedMaintenanceTaskScheduleDisplay.Date);
                }

                // Raised even when no task or row is selected, so a checkbox bound here falls back
                // to the getter's false value.
                RaisePropertyChanged("SelectedMaintenanceTaskCompleted");

                SetSelectedMaintenanceTaskSchedule();
            }
        }

        /// <summary>
        /// SelectedAssignToType is notified as well because it is computed from this index.
        /// </summary>
        public int SelectedAssignToTypeIndex
        {
            get => _selectedAssignToTypeIndex;
            set
            {
                if (_selectedAssignToTypeIndex != value)
                {
                    _selectedAssignToTypeIndex = value;
                    RaisePropertyChanged("SelectedAssignToTypeIndex");
                    RaisePropertyChanged("SelectedAssignToType");
                }
            }
        }

        /// <summary>
        /// There is no range check: index 0 maps to the enum member whose value is 0, index 1 to
        /// value 1, and so on.
        /// </summary>
        public DutyAssignedToTypes SelectedAssignToType => (DutyAssignedToTypes)SelectedAssignToTypeIndex;

        public Person SelectedPerson
        {
            get => _selectedPerson;
            set
            {
                if (_selectedPerson != value)
                {
                    _selectedPerson = value;
                    RaisePropertyChanged("SelectedPerson");
                }
            }
        }

        public FieldServiceGroup SelectedFieldServiceGroup
        {
            get => _selectedFieldServiceGroup;
            set
            {
                if (_selectedFieldServiceGroup != value)
                {
                    _selectedFieldServiceGroup = value;
                    RaisePropertyChanged("SelectedFieldServiceGroup");
                }
            }
        }

        public OtherGroup SelectedOtherGroup
        {
            get => _selectedOtherGroup;
            set
            {
                if (_selectedOtherGroup != value)
                {
                    _selectedOtherGroup = value;
                    RaisePropertyChanged("SelectedOtherGroup");
                }
            }
        }

        public PublicSpeakerCongregation SelectedNeighborCongregation
        {
            get => _selectedNeighborCongregation;
            set
            {
                if (_selectedNeighborCongregation != value)
                {
                    _selectedNeighborCongregation = value;
                    RaisePropertyChanged("SelectedNeighborCongregation");
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Rebuilds the table for SelectedMaintenanceTask into a new collection and swaps it in
        /// whole, rather than editing rows in place. Each row's Date is the first of its month, so
        /// a duty or completion date only shows if it falls on that first day.
        /// </summary>
        public void SetSelectedMaintenanceTaskSchedule()
        {
            // With no task, the existing collection is emptied in place and the row selection is
            // dropped. _selectedDate keeps its value because the display setter ignores null.
            if (!IsMaintenanceTaskSelected)
            {
                SelectedMaintenanceTaskSchedule.Clear();
                SelectedMaintenanceTaskScheduleDisplay = null;
            }
            else
            {
                ObservableCollection<DisplayMaintenanceTaskSchedule> displayMaintenanceTaskScheduleList = new ObservableCollection<DisplayMaintenanceTaskSchedule>();

                // Starts at the first of the month six months before today in UTC. For example,
                // with today in March, rows run from September of the previous year through
                // September of this year. AddMonths keeps every later row on day 1.
                DateTime date = new DateTime(DateTime.UtcNow.Date.AddMonths(-6).Year, DateTime.UtcNow.Date.AddMonths(-6).Month, 1);
                // The bound includes the current time, so the first of the month six months ahead
                // always passes and the first of the month after it never does. This fixes the
                // table at thirteen rows.
                while (date <= DateTime.UtcNow.AddMonths(6))
                {
                    // One lookup per assignee slot finds a duty for this exact date, this task and
                    // slot type U1 to U4. The duty must name either a user ID above zero or a
                    // neighbour congregation ID. If several match, the first one in Duties is
                    // shown.
                    var dutyUser1 = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == date.Date && (x.UserID > 0 || !string.IsNullOrEmpty(x.NeighborCongregationID)) && x.MaintenanceTaskID == SelectedMaintenanceTask.ID && x.Type == DutyTypes.MaintenanceTaskU1);
                    var dutyUser2 = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == date.Date && (x.UserID > 0 || !string.IsNullOrEmpty(x.NeighborCongregationID)) && x.MaintenanceTaskID == SelectedMaintenanceTask.ID && x.Type == DutyTypes.MaintenanceTaskU2);
                    var dutyUser3 = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == date.Date && (x.UserID > 0 || !string.IsNullOrEmpty(x.NeighborCongregationID)) && x.MaintenanceTaskID == SelectedMaintenanceTask.ID && x.Type == DutyTypes.MaintenanceTaskU3);
                    var dutyUser4 = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == date.Date && (x.UserID > 0 || !string.IsNullOrEmpty(x.NeighborCongregationID)) && x.MaintenanceTaskID == SelectedMaintenanceTask.ID && x.Type == DutyTypes.MaintenanceTaskU4);

                    // An empty string stands for an unfilled slot and stays empty if no duty or no
                    // known AssignTo matches.
                    string dutyUser1Name = "";
                    string dutyUser2Name = "";
                    string dutyUser3Name = "";
                    string dutyUser4Name = "";

                    // The name source depends on AssignTo. People, field service groups and other
                    // groups are looked up by UserID, and neighbour congregations by the string
                    // NeighborCongregationID. Any other AssignTo value leaves the name empty.
                    if (dutyUser1 != null)
                    {
                        if (dutyUser1.AssignTo == DutyAssignedToTypes.Person)
                            dutyUser1Name = JWSchedulerDataObject.GetPersonDisplayName(dutyUser1.UserID, false);
                        else if (dutyUser1.AssignTo == DutyAssignedToTypes.FieldServiceGroup)
                            dutyUser1Name = JWSchedulerDataObject.GetFieldServiceGroupName(dutyUser1.UserID);
                        else if (dutyUser1.AssignTo == DutyAssignedToTypes.OtherGroup)
                            dutyUser1Name = JWSchedulerDataObject.GetOtherGroupName(dutyUser1.UserID);
                        else if (dutyUser1.AssignTo == DutyAssignedToTypes.NeighborCongregation)
                            dutyUser1Name = JWSchedulerDataObject.GetPublicSpeakerCongregationName(dutyUser1.NeighborCongregationID);
                    }

                    // Slot 2 resolves its name the same way as slot 1.
                    if (dutyUser2 != null)
                    {
                        if (dutyUser2.AssignTo == DutyAssignedToTypes.Person)
                            dutyUser2Name = JWSchedulerDataObject.GetPersonDisplayName(dutyUser2.UserID, false);
                        else if (dutyUser2.AssignTo == DutyAssignedToTypes.FieldServiceGroup)
                            dutyUser2Name = JWSchedulerDataObject.GetFieldServiceGroupName(dutyUser2.UserID);
                        else if (dutyUser2.AssignTo == DutyAssignedToTypes.OtherGroup)
                            dutyUser2Name = JWSchedulerDataObject.GetOtherGroupName(dutyUser2.UserID);
                        else if (dutyUser2.AssignTo == DutyAssignedToTypes.NeighborCongregation)
                            dutyUser2Name = JWSchedulerDataObject.GetPublicSpeakerCongregationName(dutyUser2.NeighborCongregationID);
                    }

                    // Slot 3 resolves its name the same way as slot 1.
                    if (dutyUser3 != null)
                    {
                        if (dutyUser3.AssignTo == DutyAssignedToTypes.Person)
                            dutyUser3Name = JWSchedulerDataObject.GetPersonDisplayName(dutyUser3.UserID, false);
                        else if (dutyUser3.AssignTo == DutyAssignedToTypes.FieldServiceGroup)
                            dutyUser3Name = JWSchedulerDataObject.GetFieldServiceGroupName(dutyUser3.UserID);
                        else if (dutyUser3.AssignTo == DutyAssignedToTypes.OtherGroup)
                            dutyUser3Name = JWSchedulerDataObject.GetOtherGroupName(dutyUser3.UserID);
                        else if (dutyUser3.AssignTo == DutyAssignedToTypes.NeighborCongregation)
                            dutyUser3Name = JWSchedulerDataObject.GetPublicSpeakerCongregationName(dutyUser3.NeighborCongregationID);
                    }

                    // Slot 4 resolves its name the same way as slot 1.
                    if (dutyUser4 != null)
                    {
                        if (dutyUser4.AssignTo == DutyAssignedToTypes.Person)
                            dutyUser4Name = JWSchedulerDataObject.GetPersonDisplayName(dutyUser4.UserID, false);
                        else if (dutyUser4.AssignTo == DutyAssignedToTypes.FieldServiceGroup)
                            dutyUser4Name = JWSchedulerDataObject.GetFieldServiceGroupName(dutyUser4.UserID);
                        else if (dutyUser4.AssignTo == DutyAssignedToTypes.OtherGroup)
                            dutyUser4Name = JWSchedulerDataObject.GetOtherGroupName(dutyUser4.UserID);
                        else if (dutyUser4.AssignTo == DutyAssignedToTypes.NeighborCongregation)
                            dutyUser4Name = JWSchedulerDataObject.GetPublicSpeakerCongregationName(dutyUser4.NeighborCongregationID);
                    }

                    // DisplayDate uses the full month name and year in the program's language
                    // culture rather than the system culture. Completed is copied from
                    // DatesCompleted here and never updated afterwards, which is why toggling
                    // completion triggers a full rebuild.
                    displayMaintenanceTaskScheduleList.Add(new DisplayMaintenanceTaskSchedule()
                    {
                        Date = date,
                        DisplayDate = date.ToString("MMMM yyyy", JWSchedulerDataObject.ProgramLanguageCultureInfo),
                        User1Name = dutyUser1Name,
                        User2Name = dutyUser2Name,
                        User3Name = dutyUser3Name,
                        User4Name = dutyUser4Name,
                        Completed = SelectedMaintenanceTask.DatesCompleted.Any(x => x.Date == date.Date)
                    });

                    date = date.AddMonths(1);
                }

                // Assigning the new collection through the property raises the change notification
                // the view needs, since the old collection object is never touched in this branch.
                SelectedMaintenanceTaskSchedule = displayMaintenanceTaskScheduleList;

                // The rows are new objects, so the previous selection cannot survive. This looks
                // up the row for the remembered month and selects it, or selects nothing if that
                // month has left the thirteen-month window.
                SelectedMaintenanceTaskScheduleDisplay = SelectedMaintenanceTaskSchedule.FirstOrDefault(x => x.Date.Date == _selectedDate.Date);
            }
        }

        /// <summary>
        /// Loads an existing duty's assignee into the matching Selected* property so the picker
        /// opens showing the current choice. A null duty leaves the selections as they are, and an
        /// ID with no match sets that property to null.
        /// </summary>
        private void SetExistingSelectedUser(Duty duty)
        {
            if (duty == null)
                return;

            if (duty.AssignTo == DutyAssignedToTypes.Person)
                SelectedPerson = JWSchedulerDataObject.Persons.FirstOrDefault(x => x.PersonID == duty.UserID);
            else if (duty.AssignTo == DutyAssignedToTypes.FieldServiceGroup)
                SelectedFieldServiceGroup = JWSchedulerDataObject.FieldServiceGroups.FirstOrDefault(x => x.ID == duty.UserID);
            else if (duty.AssignTo == DutyAssignedToTypes.OtherGroup)
                SelectedOtherGroup = JWSchedulerDataObject.OtherGroups.FirstOrDefault(x => x.ID == duty.UserID);
            else if (duty.AssignTo == DutyAssignedToTypes.NeighborCongregation)
                SelectedNeighborCongregation = JWSchedulerDataObject.PublicSpeakerCongregations.FirstOrDefault(x => x.ID == duty.NeighborCongregationID);
        }

        /// <summary>
        /// Appends one new duty with a fresh ID for the selected row's date and task, using
        /// whichever selection matches SelectedAssignToType. If that selection is null, nothing is
        /// added, so after the caller has removed the old duty the slot ends up empty. Callers need
        /// a selected task and row, which the SelectUser can-execute checks require.
        /// </summary>
        private void AddNewSelectUserDuty(DutyTypes dutyType)
        {
            if (SelectedAssignToType == DutyAssignedToTypes.Person && SelectedPerson != null)
                JWSchedulerDataObject.AddUpdateDuty(new Duty() { ID = JWSchedulerDataObject.DutyNextID(), Date = SelectedMaintenanceTaskScheduleDisplay.Date, Type = dutyType, UserID = SelectedPerson.PersonID, MaintenanceTaskID = SelectedMaintenanceTask.ID, AssignTo = SelectedAssignToType }, false);
            else if (SelectedAssignToType == DutyAssignedToTypes.FieldServiceGroup && SelectedFieldServiceGroup != null)
                JWSchedulerDataObject.AddUpdateDuty(new Duty() { ID = JWSchedulerDataObject.DutyNextID(), Date = SelectedMaintenanceTaskScheduleDisplay.Date, Type = dutyType, UserID = SelectedFieldServiceGroup.ID, MaintenanceTaskID = SelectedMaintenanceTask.ID, AssignTo = SelectedAssignToType }, false);
            else if (SelectedAssignToType == DutyAssignedToTypes.OtherGroup && SelectedOtherGroup != null)
                JWSchedulerDataObject.AddUpdateDuty(new Duty() { ID = JWSchedulerDataObject.DutyNextID(), Date = SelectedMaintenanceTaskScheduleDisplay.Date, Type = dutyType, UserID = SelectedOtherGroup.ID, MaintenanceTaskID = SelectedMaintenanceTask.ID, AssignTo = SelectedAssignToType }, false);
            else if (SelectedAssignToType == DutyAssignedToTypes.NeighborCongregation && SelectedNeighborCongregation != null)
                JWSchedulerDataObject.AddUpdateDuty(new Duty() { ID = JWSchedulerDataObject.DutyNextID(), Date = SelectedMaintenanceTaskScheduleDisplay.Date, Type = dutyType, NeighborCongregationID = SelectedNeighborCongregation.ID, MaintenanceTaskID = SelectedMaintenanceTask.ID, AssignTo = SelectedAssignToType }, false);
        }

        /// <summary>
        /// Decides whether the picker's result differs from the stored duty. No duty counts as
        /// changed, so a first assignment is always attempted. For example, a Person duty with
        /// UserID 7 and a SelectedPerson with PersonID 7 give false, and nothing is rewritten. With
        /// SelectedPerson null, 7 != null gives true.
        /// </summary>
        private bool HasUserChanged(Duty duty)
        {
            if (duty == null)
                return true;

            // Any assign-to type other than the first three falls through to the neighbour
            // congregation comparison in the final branch.
            if (SelectedAssignToType == DutyAssignedToTypes.Person)
                return duty.UserID != SelectedPerson?.PersonID;
            else if (SelectedAssignToType == DutyAssignedToTypes.FieldServiceGroup)
                return duty.UserID != SelectedFieldServiceGroup?.ID;
            else if (SelectedAssignToType == DutyAssignedToTypes.OtherGroup)
                return duty.UserID != SelectedOtherGroup?.ID;
            else
                return duty.NeighborCongregationID != SelectedNeighborCongregation?.ID;
        }

        #endregion

        #region Commands

        /// <summary>
        /// Each read of a command property builds a new RelayCommand around the same methods.
        /// Creating a category needs a non-demo program and edit access to maintenance scheduling.
        /// </summary>
        public ICommand NewMaintenanceTaskCategory => new RelayCommand(NewMaintenanceTaskCategoryExecute, CanNewMaintenanceTaskCategoryExecute);
        private bool CanNewMaintenanceTaskCategoryExecute()
        {
            return JWSchedulerDataObject.ProgramStatus != ProgramStatusTypes.Demo && JWSchedulerDataObject.UserAccess.ScheduleMaintenanceAccess == ViewAccessTypes.Edit;
        }
        /// <summary>
        /// The new category is saved with a localized placeholder name in angle brackets and then
        /// selected by finding its position in MaintenanceTaskCategoryList. If it is not found, the
        /// index becomes -1 and no category is selected.
        /// </summary>
        private void NewMaintenanceTaskCategoryExecute()
        {
            MaintenanceTaskCategory maintenanceTaskCategory = new MaintenanceTaskCategory()
            {
                ID = JWSchedulerDataObject.MaintenanceTaskCategoriesNextID(),
                Name = "<" + JWSchedulerDataObject.ProgramUI.Category + ">"
            };

            JWSchedulerDataObject.AddUpdateMaintenanceTaskCategory(maintenanceTaskCategory, false);

            SelectedMaintenanceTaskCategoryIndex = JWSchedulerDataObject.MaintenanceTaskCategoryList.FindIndex(x => x.ID == maintenanceTaskCategory.ID);
        }

        /// <summary>
        /// Deletion is offered only for a real category with an ID above zero, under the same
        /// program and access conditions.
        /// </summary>
        public ICommand DeleteMaintenanceTaskCategory => new RelayCommand(DeleteMaintenanceTaskCategoryExecute, CanDeleteMaintenanceTaskCategoryExecute);
        private bool CanDeleteMaintenanceTaskCategoryExecute()
        {
            return SelectedMaintenanceTaskCategory != null && SelectedMaintenanceTaskCategory.ID > 0 && JWSchedulerDataObject.ProgramStatus != ProgramStatusTypes.Demo && JWSchedulerDataObject.UserAccess.ScheduleMaintenanceAccess == ViewAccessTypes.Edit;
        }
        private void DeleteMaintenanceTaskCategoryExecute()
        {
            CustomWarningView window = new CustomWarningView(JWSchedulerDataObject.ProgramUI.WarningPermanentlyDeleteData, JWSchedulerDataObject.ProgramUI.AreYouAbsolutelySure)
            {
                Owner = Application.Current.MainWindow,
                DataContext = this
            };

            // ShowDialog returns false or null when the warning is declined or closed, and only an
            // explicit true goes on to delete.
            bool? isDeleted = window.ShowDialog();

            if (isDeleted == true)
            {
                JWSchedulerDataObject.RemoveMaintenanceTaskCategory(SelectedMaintenanceTaskCategory.ID, false);

                // The index is reset to 0 after deletion. When it was already 0 the setter raises
                // nothing, so the task list is notified explicitly below.
                SelectedMaintenanceTaskCategoryIndex = 0;

                RaisePropertyChanged("MaintenanceTaskListByCategory");
            }
        }


        /// <summary>
        /// Unlike deletion, creating a task only needs some category object, not one with a
        /// positive ID.
        /// </summary>
        public ICommand NewMaintenanceTask => new RelayCommand(NewMaintenanceTaskExecute, CanNewMaintenanceTaskExecute);
        private bool CanNewMaintenanceTaskExecute()
        {
            return SelectedMaintenanceTaskCategory != null && JWSchedulerDataObject.ProgramStatus != ProgramStatusTypes.Demo && JWSchedulerDataObject.UserAccess.ScheduleMaintenanceAccess == ViewAccessTypes.Edit;
        }
        private void NewMaintenanceTaskExecute()
        {
            // On the Individual and CongregationStandard statuses, a second maintenance task is
            // refused with a message. Tasks are counted across all categories.
            if (JWSchedulerDataObject.ProgramStatus == ProgramStatusTypes.Individual || JWSchedulerDataObject.ProgramStatus == ProgramStatusTypes.CongregationStandard)
            {
                if (JWSchedulerDataObject.MaintenanceTasks.Count >= 1)
                {
                    CustomMessageInformationSmallView cInformationWindow = new CustomMessageInformationSmallView(JWSchedulerDataObject.ProgramUI.FeatureAvailableInCongregationPremium)
                    {
                        Owner = Application.Current.MainWindow,
                        DataContext = this
                    };

                    cInformationWindow.ShowDialog();
                    return;
                }
            }

            // Setting the property first rebuilds the schedule for the new task, and the task is
            // saved afterwards. Its CategoryID is the category currently selected.
            SelectedMaintenanceTask = new MaintenanceTask()
            {
                ID = JWSchedulerDataObject.MaintenanceTasksNextID(),
                Name = "<" + JWSchedulerDataObject.ProgramUI.Name + ">",
                CategoryID = SelectedMaintenanceTaskCategory.ID
            };

            JWSchedulerDataObject.AddUpdateMaintenanceTask(SelectedMaintenanceTask, false);

            // The task was added outside any setter that notifies the list, so the list is
            // refreshed here to show it.
            RaisePropertyChanged("MaintenanceTaskListByCategory");
        }

        public ICommand DeleteMaintenanceTask => new RelayCommand(DeleteMaintenanceTaskExecute, CanDeleteMaintenanceTaskExecute);
        private bool CanDeleteMaintenanceTaskExecute()
        {
            return SelectedMaintenanceTask != null && JWSchedulerDataObject.ProgramStatus != ProgramStatusTypes.Demo && JWSchedulerDataObject.UserAccess.ScheduleMaintenanceAccess == ViewAccessTypes.Edit;
        }
        /// <summary>
        /// Asks for confirmation, then deletes the selected task by ID.
        /// </summary>
        private void DeleteMaintenanceTaskExecute()
        {
            CustomWarningView window = new CustomWarningView(JWSchedulerDataObject.ProgramUI.WarningPermanentlyDeleteData, JWSchedulerDataObject.ProgramUI.AreYouAbsolutelySure)
            {
                Owner = Application.Current.MainWindow,
                DataContext = this
            };

            bool? isDeleted = window.ShowDialog();

            if (isDeleted == true)
            {
                JWSchedulerDataObject.RemoveMaintenanceTask(SelectedMaintenanceTask.ID, false);

                // Clearing the selection through the setter also empties the schedule table and
                // drops the row selection.
                SelectedMaintenanceTask = null;

                RaisePropertyChanged("MaintenanceTaskListByCategory");
            }
        }

        /// <summary>
        /// The four SelectUser commands differ only in the duty slot type they read and write. Each
        /// needs a selected task and schedule row, plus a non-demo program and edit access.
        /// </summary>
        public ICommand SelectUser1 => new RelayCommand(SelectUser1Execute, CanSelectUser1Execute);
        private bool CanSelectUser1Execute()
        {
            return SelectedMaintenanceTask != null && SelectedMaintenanceTaskScheduleDisplay != null && JWSchedulerDataObject.ProgramStatus != ProgramStatusTypes.Demo && JWSchedulerDataObject.UserAccess.ScheduleMaintenanceAccess == ViewAccessTypes.Edit;
        }
        private void SelectUser1Execute()
        {
            // On the Individual and CongregationStandard statuses, the dialog is refused once four
            // maintenance duties exist across all tasks and dates, even when this slot already has
            // a duty that would only be replaced.
            if (JWSchedulerDataObject.ProgramStatus == ProgramStatusTypes.Individual || JWSchedulerDataObject.ProgramStatus == ProgramStatusTypes.CongregationStandard)
            {
                if (JWSchedulerDataObject.Duties.Count(x => HelperMethods.IsMaintenanceDuty(x.Type)) >= 4)
                {
                    CustomMessageInformationSmallView cInformationWindow = new CustomMessageInformationSmallView(JWSchedulerDataObject.ProgramUI.FeatureAvailableInCongregationPremium)
                    {
                        Owner = Application.Current.MainWindow,
                        DataContext = this
                    };

                    cInformationWindow.ShowDialog();
                    return;
                }
            }

            // All four selections are cleared first so the picker starts empty.
            // SelectedAssignToTypeIndex is not reset, so it keeps its last value when the slot has
            // no duty.
            SelectedPerson = null;
            SelectedFieldServiceGroup = null;
            SelectedOtherGroup = null;
            SelectedNeighborCongregation = null;

            // This is the same slot lookup that SetSelectedMaintenanceTaskSchedule uses, here for
            // the selected row's date and slot U1.
            Duty duty = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == SelectedMaintenanceTaskScheduleDisplay.Date.Date && (x.UserID > 0 || !string.IsNullOrEmpty(x.NeighborCongregationID)) && x.MaintenanceTaskID == SelectedMaintenanceTask.ID && x.Type == DutyTypes.MaintenanceTaskU1);

            if (duty != null)
            {
                // Restores the slot's assignee kind before its assignee, so the picker shows the
                // matching list with the current choice already set.
                SelectedAssignToTypeIndex = (int)duty.AssignTo;

                SetExistingSelectedUser(duty);
            }

            // The picker is bound to this view model, so the user's choice lands directly in the
            // Selected* properties that are read afterwards.
            MaintenanceSelectUserView window = new MaintenanceSelectUserView()
            {
                Owner = Application.Current.MainWindow,
                DataContext = this
            };

            bool? isOkay = window.ShowDialog();

            // The old duty is removed before the new one is added, so this path leaves at most one
            // duty in the slot. The schedule is rebuilt only when something was written.
            if (isOkay == true && HasUserChanged(duty))
            {
                if (duty != null)
                    JWSchedulerDataObject.RemoveDuty(duty.ID, false);

                AddNewSelectUserDuty(DutyTypes.MaintenanceTaskU1);

                SetSelectedMaintenanceTaskSchedule();
            }
        }

        /// <summary>
        /// Same flow as SelectUser1, for slot U2.
        /// </summary>
        public ICommand SelectUser2 => new RelayCommand(SelectUser2Execute, CanSelectUser2Execute);
        private bool CanSelectUser2Execute()
        {
            return SelectedMaintenanceTask != null && SelectedMaintenanceTaskScheduleDisplay != null && JWSchedulerDataObject.ProgramStatus != ProgramStatusTypes.Demo && JWSchedulerDataObject.UserAccess.ScheduleMaintenanceAccess == ViewAccessTypes.Edit;
        }
        private void SelectUser2Execute()
        {
            if (JWSchedulerDataObject.ProgramStatus == ProgramStatusTypes.Individual || JWSchedulerDataObject.ProgramStatus == ProgramStatusTypes.CongregationStandard)
            {
                if (JWSchedulerDataObject.Duties.Count(x => HelperMethods.IsMaintenanceDuty(x.Type)) >= 4)
                {
                    CustomMessageInformationSmallView cInformationWindow = new CustomMessageInformationSmallView(JWSchedulerDataObject.ProgramUI.FeatureAvailableInCongregationPremium)
                    {
                        Owner = Application.Current.MainWindow,
                        DataContext = this
                    };

                    cInformationWindow.ShowDialog();
                    return;
                }
            }

            SelectedPerson = null;
            SelectedFieldServiceGroup = null;
            SelectedOtherGroup = null;
            SelectedNeighborCongregation = null;

            // Finds the existing slot U2 duty for the selected row, if there is one.
            Duty duty = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == SelectedMaintenanceTaskScheduleDisplay.Date.Date && (x.UserID > 0 || !string.IsNullOrEmpty(x.NeighborCongregationID)) && x.MaintenanceTaskID == SelectedMaintenanceTask.ID && x.Type == DutyTypes.MaintenanceTaskU2);

            if (duty != null)
            {
                SelectedAssignToTypeIndex = (int)duty.AssignTo;

                SetExistingSelectedUser(duty);
            }

            MaintenanceSelectUserView window = new MaintenanceSelectUserView()
            {
                Owner = Application.Current.MainWindow,
                DataContext = this
            };

            bool? isOkay = window.ShowDialog();

            if (isOkay == true && HasUserChanged(duty))
            {
                if (duty != null)
                    JWSchedulerDataObject.RemoveDuty(duty.ID, false);

                AddNewSelectUserDuty(DutyTypes.MaintenanceTaskU2);

                SetSelectedMaintenanceTaskSchedule();
            }
        }

        /// <summary>
        /// Same flow as SelectUser1, for slot U3.
        /// </summary>
        public ICommand SelectUser3 => new RelayCommand(SelectUser3Execute, CanSelectUser3Execute);
        private bool CanSelectUser3Execute()
        {
            return SelectedMaintenanceTask != null && SelectedMaintenanceTaskScheduleDisplay != null && JWSchedulerDataObject.ProgramStatus != ProgramStatusTypes.Demo && JWSchedulerDataObject.UserAccess.ScheduleMaintenanceAccess == ViewAccessTypes.Edit;
        }
        private void SelectUser3Execute()
        {
            if (JWSchedulerDataObject.ProgramStatus == ProgramStatusTypes.Individual || JWSchedulerDataObject.ProgramStatus == ProgramStatusTypes.CongregationStandard)
            {
                if (JWSchedulerDataObject.Duties.Count(x => HelperMethods.IsMaintenanceDuty(x.Type)) >= 4)
                {
                    CustomMessageInformationSmallView cInformationWindow = new CustomMessageInformationSmallView(JWSchedulerDataObject.ProgramUI.FeatureAvailableInCongregationPremium)
                    {
                        Owner = Application.Current.MainWindow,
                        DataContext = this
                    };

                    cInformationWindow.ShowDialog();
                    return;
                }
            }

            SelectedPerson = null;
            SelectedFieldServiceGroup = null;
            SelectedOtherGroup = null;
            SelectedNeighborCongregation = null;

            // Finds the existing slot U3 duty for the selected row, if there is one.
            Duty duty = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == SelectedMaintenanceTaskScheduleDisplay.Date.Date && (x.UserID > 0 || !string.IsNullOrEmpty(x.NeighborCongregationID)) && x.MaintenanceTaskID == SelectedMaintenanceTask.ID && x.Type == DutyTypes.MaintenanceTaskU3);

            if (duty != null)
            {
                SelectedAssignToTypeIndex = (int)duty.AssignTo;

                SetExistingSelectedUser(duty);
            }

            MaintenanceSelectUserView window = new MaintenanceSelectUserView()
            {
                Owner = Application.Current.MainWindow,
                DataContext = this
            };

            bool? isOkay = window.ShowDialog();

            if (isOkay == true && HasUserChanged(duty))
            {
                if (duty != null)
                    JWSchedulerDataObject.RemoveDuty(duty.ID, false);

                AddNewSelectUserDuty(DutyTypes.MaintenanceTaskU3);

                SetSelectedMaintenanceTaskSchedule();
            }
        }

        /// <summary>
        /// Same flow as SelectUser1, for slot U4.
        /// </summary>
        public ICommand SelectUser4 => new RelayCommand(SelectUser4Execute, CanSelectUser4Execute);
        private bool CanSelectUser4Execute()
        {
            return SelectedMaintenanceTask != null && SelectedMaintenanceTaskScheduleDisplay != null && JWSchedulerDataObject.ProgramStatus != ProgramStatusTypes.Demo && JWSchedulerDataObject.UserAccess.ScheduleMaintenanceAccess == ViewAccessTypes.Edit;
        }
        private void SelectUser4Execute()
        {
            if (JWSchedulerDataObject.ProgramStatus == ProgramStatusTypes.Individual || JWSchedulerDataObject.ProgramStatus == ProgramStatusTypes.CongregationStandard)
            {
                if (JWSchedulerDataObject.Duties.Count(x => HelperMethods.IsMaintenanceDuty(x.Type)) >= 4)
                {
                    CustomMessageInformationSmallView cInformationWindow = new CustomMessageInformationSmallView(JWSchedulerDataObject.ProgramUI.FeatureAvailableInCongregationPremium)
                    {
                        Owner = Application.Current.MainWindow,
                        DataContext = this
                    };

                    cInformationWindow.ShowDialog();
                    return;
                }
            }

            SelectedPerson = null;
            SelectedFieldServiceGroup = null;
            SelectedOtherGroup = null;
            SelectedNeighborCongregation = null;

            // Finds the existing slot U4 duty for the selected row, if there is one.
            Duty duty = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == SelectedMaintenanceTaskScheduleDisplay.Date.Date && (x.UserID > 0 || !string.IsNullOrEmpty(x.NeighborCongregationID)) && x.MaintenanceTaskID == SelectedMaintenanceTask.ID && x.Type == DutyTypes.MaintenanceTaskU4);

            if (duty != null)
            {
                SelectedAssignToTypeIndex = (int)duty.AssignTo;

                SetExistingSelectedUser(duty);
            }

            MaintenanceSelectUserView window = new MaintenanceSelectUserView()
            {
                Owner = Application.Current.MainWindow,
                DataContext = this
            };

            bool? isOkay = window.ShowDialog();

            if (isOkay == true && HasUserChanged(duty))
            {
                if (duty != null)
                    JWSchedulerDataObject.RemoveDuty(duty.ID, false);

                AddNewSelectUserDuty(DutyTypes.MaintenanceTaskU4);

                SetSelectedMaintenanceTaskSchedule();
            }
        }

        /// <summary>
        /// Has no can-execute check, so it is always enabled. With every selection empty, a
        /// confirmed picker makes HasUserChanged report a change, and the slot's duty is removed
        /// with nothing added in its place.
        /// </summary>
        public ICommand ClearUser => new RelayCommand(ClearUserExecute);
        private void ClearUserExecute()
        {
            SelectedPerson = null;
            SelectedFieldServiceGroup = null;
            SelectedOtherGroup = null;
            SelectedNeighborCongregation = null;
        }

        #endregion
    }
}
