using JW_Scheduler.Helpers;
using JW_Scheduler.Models;
using static JW_Scheduler.UI_Objects.Enums;
using MicroMvvm;
using System;
using System.Collections.ObjectModel;
using System.Linq;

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

                    // A null selection leaves the last date in place.
                    if (value != null)
                        _selectedDate = value.Date;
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

            bool byMonth = JWSchedulerDataObject.Congregation.GardenCareAssignByPeriod == 1;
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
    }
}
