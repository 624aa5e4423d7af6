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
    /// The garden care schedule screen. Each row is a week or a month, as the congregation's
    /// GardenCareAssignByPeriod says, and shows who looks after each of the two garden care
    /// types, with two slots per type. Duties live in JWSchedulerDataObject.Duties.
    /// </summary>
    internal class GardenCareViewModel : ObservableObject
    {
        private ObservableCollection<DisplayGardenCareSchedule> _gardenCareSchedule = new ObservableCollection<DisplayGardenCareSchedule>();
        private DisplayGardenCareSchedule _selectedDisplayGardenCareSchedule;
        /// <summary>
        /// Date of the selected row, kept across rebuilds of the rows.
        /// </summary>
        private DateTime _selectedDate = DateTime.Now;

        public GardenCareViewModel(JWSchedulerDataObject jwSchedulerDataObject)
        {
            JWSchedulerDataObject = jwSchedulerDataObject;
        }

        public JWSchedulerDataObject JWSchedulerDataObject { get; }

        public ObservableCollection<DisplayGardenCareSchedule> GardenCareSchedule
        {
            get { return _gardenCareSchedule; }
            set
            {
                if (_gardenCareSchedule != value)
                {
                    _gardenCareSchedule = value;
                    RaisePropertyChanged("GardenCareSchedule");
                }
            }
        }

        public DisplayGardenCareSchedule SelectedDisplayGardenCareSchedule
        {
            get { return _selectedDisplayGardenCareSchedule; }
            set
            {
                if (_selectedDisplayGardenCareSchedule != value)
                {
                    _selectedDisplayGardenCareSchedule = value;
                    RaisePropertyChanged("SelectedDisplayGardenCareSchedule");
                    RaisePropertyChanged("DisplayDate");

                    // A null selection leaves the last date in place.
                    if (value != null)
                        _selectedDate = value.Date;
                }
            }
        }

        /// <summary>
        /// The picker's state, bound by CleaningSelectUserView as the cleaning screen binds it: the
        /// duty type and name being chosen for, the assignee kind, the candidates and the pick.
        /// </summary>
        public DutyTypes SelectedDutyType { get; set; }
        public string SelectedTypeName { get; set; }

        public string DisplayDate
        {
            get { return SelectedDisplayGardenCareSchedule == null ? "" : SelectedDisplayGardenCareSchedule.DisplayDate; }
        }

        private ObservableCollection<SelectDutyPersonItem> _selectDutyUserList = new ObservableCollection<SelectDutyPersonItem>();
        public ObservableCollection<SelectDutyPersonItem> SelectDutyUserList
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

        private SelectDutyPersonItem _selectedUser;
        public SelectDutyPersonItem SelectedUser
        {
            get { return _selectedUser; }
            set
            {
                if (_selectedUser != value)
                {
                    _selectedUser = value;
                    RaisePropertyChanged("SelectedUser");
                }
            }
        }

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

                    // A new assignee kind reloads the candidates; the index follows
                    // DutyAssignedToTypes.
                    SetGardenCareUsersList(SelectedDutyType, (DutyAssignedToTypes)value);
                }
            }
        }

        /// <summary>
        /// Builds the rows from three months back to six months ahead: by week (GardenCareAssignByPeriod
        /// 0), one row per Monday, or by month (1), one row per first day of the month, the dates
        /// the garden care duties are stored on. The row of the last selected date is selected
        /// again.
        /// </summary>
        public void SetGardenCareSchedule()
        {
            ObservableCollection<DisplayGardenCareSchedule> gardenCareSchedule = new ObservableCollection<DisplayGardenCareSchedule>();

            bool byMonth = JWSchedulerDataObject.Congregation.GardenCareAssignByPeriod == (int)GardenCareAssignByPeriods.Month;
            DateTime startDate = byMonth
                ? new DateTime(DateTime.Now.AddMonths(-3).Year, DateTime.Now.AddMonths(-3).Month, 1)
                : HelperMethods.GetNextWeekday(DateTime.Now.Date.AddMonths(-3), DayOfWeek.Monday);

            for (DateTime date = startDate; date <= DateTime.Now.AddMonths(6); date = byMonth ? date.AddMonths(1) : date.AddDays(7))
            {
                gardenCareSchedule.Add(new DisplayGardenCareSchedule
                {
                    Date = date,
                    DisplayDate = byMonth ? date.ToString("MMMM yyyy", JWSchedulerDataObject.ProgramLanguageCultureInfo) : date.ToString(JWSchedulerDataObject.Settings.DateFormat, JWSchedulerDataObject.ProgramLanguageCultureInfo),
                    Type1U1Name = GetDutyName(date, DutyTypes.GardenCareType1U1),
                    Type1U2Name = GetDutyName(date, DutyTypes.GardenCareType1U2),
                    Type2U1Name = GetDutyName(date, DutyTypes.GardenCareType2U1),
                    Type2U2Name = GetDutyName(date, DutyTypes.GardenCareType2U2)
                });
            }

            GardenCareSchedule = gardenCareSchedule;

            // The row holding the last selected date: the same month, or the week that began on
            // or before it.
            SelectedDisplayGardenCareSchedule = GardenCareSchedule.LastOrDefault(x => x.Date.Date <= _selectedDate.Date);
        }

        /// <summary>
        /// The name of whoever holds the duty of this type on this date: a person, a group or a
        /// neighbour congregation. A duty with UserID 0 and no neighbour congregation is
        /// unassigned and gives "".
        /// </summary>
        private string GetDutyName(DateTime date, DutyTypes dutyType)
        {
            Duty duty = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == date.Date && (x.UserID != 0 || !string.IsNullOrEmpty(x.NeighborCongregationID)) && x.Type == dutyType);

            if (duty == null)
                return "";
            if (duty.AssignTo == DutyAssignedToTypes.Person)
                return JWSchedulerDataObject.GetPersonDisplayName(duty.UserID);
            if (duty.AssignTo == DutyAssignedToTypes.FieldServiceGroup)
                return JWSchedulerDataObject.GetFieldServiceGroupName(duty.UserID);
            if (duty.AssignTo == DutyAssignedToTypes.OtherGroup)
                return JWSchedulerDataObject.GetOtherGroupName(duty.UserID);
            if (duty.AssignTo == DutyAssignedToTypes.NeighborCongregation)
                return JWSchedulerDataObject.GetPublicSpeakerCongregationName(duty.NeighborCongregationID);
            return "";
        }

        /// <summary>
        /// Fills SelectDutyUserList with those who may take this garden care type: persons marked
        /// for it, or every field service group, other group or neighbour congregation. Both slots
        /// of a type share the mark and the history, and those who have had the type longest ago
        /// (or never) come first.
        /// </summary>
        private void SetGardenCareUsersList(DutyTypes gardenCareType, DutyAssignedToTypes userType)
        {
            bool type1 = gardenCareType == DutyTypes.GardenCareType1U1 || gardenCareType == DutyTypes.GardenCareType1U2;
            List<SelectDutyPersonItem> users = new List<SelectDutyPersonItem>();

            if (userType == DutyAssignedToTypes.Person)
                users = JWSchedulerDataObject.Persons.Where(x => type1 ? x.UseForGardenCareType1 : x.UseForGardenCareType2).OrderBy(x => x.FullNameReverse).Select(x => new SelectDutyPersonItem { GroupID = x.PersonID, Name = x.DisplayName }).ToList();
            else if (userType == DutyAssignedToTypes.FieldServiceGroup)
                users = JWSchedulerDataObject.FieldServiceGroups.OrderBy(x => x.Name).Select(x => new SelectDutyPersonItem { GroupID = x.ID, Name = x.Name }).ToList();
            else if (userType == DutyAssignedToTypes.OtherGroup)
                users = JWSchedulerDataObject.OtherGroups.OrderBy(x => x.Name).Select(x => new SelectDutyPersonItem { GroupID = x.ID, Name = x.Name }).ToList();
            else if (userType == DutyAssignedToTypes.NeighborCongregation)
                users = JWSchedulerDataObject.PublicSpeakerCongregations.OrderBy(x => x.Name).Select(x => new SelectDutyPersonItem { NeighborCongregationID = x.ID, Name = x.Name }).ToList();

            foreach (SelectDutyPersonItem user in users)
            {
                user.RecentThisDuty = JWSchedulerDataObject.Duties.Where(x => (type1 ? x.Type == DutyTypes.GardenCareType1U1 || x.Type == DutyTypes.GardenCareType1U2 : x.Type == DutyTypes.GardenCareType2U1 || x.Type == DutyTypes.GardenCareType2U2)
                    && x.AssignTo == userType && (string.IsNullOrEmpty(user.NeighborCongregationID) ? x.UserID == user.GroupID : x.NeighborCongregationID == user.NeighborCongregationID))
                    .OrderByDescending(x => x.Date).FirstOrDefault()?.Date;
            }

            SelectDutyUserList = new ObservableCollection<SelectDutyPersonItem>(users.OrderBy(x => x.RecentThisDuty));
        }

        /// <summary>
        /// Replaces the duty of this type on this date with one for the chosen person, group or
        /// congregation; with none chosen the duty is only removed.
        /// </summary>
        public void SetGardenCareDuty(DateTime date, DutyTypes gardenCareType, SelectDutyPersonItem user, DutyAssignedToTypes userType)
        {
            foreach (Duty item in JWSchedulerDataObject.Duties.Where(x => x.Date.Date == date.Date && x.Type == gardenCareType).ToList())
            {
                JWSchedulerDataObject.RemoveDuty(item.ID, false);
            }

            if (user != null)
                JWSchedulerDataObject.AddUpdateDuty(new Duty() { ID = JWSchedulerDataObject.DutyNextID(), Date = date, Type = gardenCareType, UserID = user.GroupID, NeighborCongregationID = user.NeighborCongregationID, AssignTo = userType }, false);
        }

        public ICommand SelectGardenCareType1U1 => new RelayCommand(() => SelectGardenCareUser(DutyTypes.GardenCareType1U1, JWSchedulerDataObject.Congregation.GardenCareType1), CanSelectGardenCareUser);
        public ICommand SelectGardenCareType1U2 => new RelayCommand(() => SelectGardenCareUser(DutyTypes.GardenCareType1U2, JWSchedulerDataObject.Congregation.GardenCareType1), CanSelectGardenCareUser);
        public ICommand SelectGardenCareType2U1 => new RelayCommand(() => SelectGardenCareUser(DutyTypes.GardenCareType2U1, JWSchedulerDataObject.Congregation.GardenCareType2), CanSelectGardenCareUser);
        public ICommand SelectGardenCareType2U2 => new RelayCommand(() => SelectGardenCareUser(DutyTypes.GardenCareType2U2, JWSchedulerDataObject.Congregation.GardenCareType2), CanSelectGardenCareUser);

        private bool CanSelectGardenCareUser()
        {
            return SelectedDisplayGardenCareSchedule != null;
        }

        /// <summary>
        /// Opens the picker for one garden care slot of the selected row, as the cleaning screen's
        /// SelectCleaningType commands do, and saves the pick when it changed.
        /// </summary>
        private void SelectGardenCareUser(DutyTypes gardenCareType, string typeName)
        {
            SelectedDutyType = gardenCareType;
            SelectedTypeName = typeName;
            DateTime date = SelectedDisplayGardenCareSchedule.Date;

            Duty existingDuty = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == date.Date && x.Type == gardenCareType);
            if (existingDuty != null)
                SelectedAssignToTypeIndex = (int)existingDuty.AssignTo;

            SetGardenCareUsersList(gardenCareType, (DutyAssignedToTypes)SelectedAssignToTypeIndex);

            SelectedUser = existingDuty != null ? SelectDutyUserList.FirstOrDefault(x => (x.GroupID != 0 && x.GroupID == existingDuty.UserID) || (x.NeighborCongregationID != "" && x.NeighborCongregationID == existingDuty.NeighborCongregationID)) : null;
            int oldSelectedUserID = SelectedUser?.GroupID ?? 0;
            string oldNeighborCongregationID = SelectedUser?.NeighborCongregationID ?? "";

            CleaningSelectUserView cleaningSelectUserView = new CleaningSelectUserView()
            {
                Owner = Application.Current.MainWindow,
                DataContext = this
            };
            if (cleaningSelectUserView.ShowDialog() == true)
            {
                if (SelectedUser == null || oldSelectedUserID != SelectedUser.GroupID || oldNeighborCongregationID != SelectedUser.NeighborCongregationID)
                    SetGardenCareDuty(date, gardenCareType, SelectedUser, (DutyAssignedToTypes)SelectedAssignToTypeIndex);

                SetGardenCareSchedule();
            }
        }

        public ICommand ClearUser => new RelayCommand(() => SelectedUser = null, () => SelectedUser != null);

        public ICommand ClearAll => new RelayCommand(ClearAllExecute, CanClearAllExecute);

        /// <summary>
        /// As the cleaning screen's Clear all: a selected row, a program that is not offline, and
        /// edit access to the cleaning schedule, which the garden care schedule is printed under.
        /// </summary>
        private bool CanClearAllExecute()
        {
            return SelectedDisplayGardenCareSchedule != null && JWSchedulerDataObject.ProgramStatus != ProgramStatusTypes.Offline && JWSchedulerDataObject.UserAccess.ScheduleCleaningAccess == ViewAccessTypes.Edit;
        }

        /// <summary>
        /// After the warning, removes every garden care duty of the selected row's date.
        /// </summary>
        private void ClearAllExecute()
        {
            CustomWarningView warningMessage = new CustomWarningView(JWSchedulerDataObject.ProgramUI.WarningPermanentlyDeleteData, JWSchedulerDataObject.ProgramUI.AreYouAbsolutelySure)
            {
                Owner = Application.Current.MainWindow,
                DataContext = this
            };
            if (warningMessage.ShowDialog().GetValueOrDefault())
            {
                foreach (Duty item in JWSchedulerDataObject.Duties.Where(x => x.Date.Date == SelectedDisplayGardenCareSchedule.Date.Date && HelperMethods.IsGardenCareDuty(x.Type)).ToList())
                {
                    JWSchedulerDataObject.RemoveDuty(item.ID, false);
                }
                SetGardenCareSchedule();
            }
        }
    }
}
