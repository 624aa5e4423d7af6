using JW_Scheduler.Models;
using JW_Scheduler.ViewModels;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using Xunit;
using static JW_Scheduler.UI_Objects.Enums;

namespace JW_Scheduler.Tests.Schedules
{
    public class DutySchedulesTests
    {
        /// <summary>
        /// Garden care: the picker offers the persons marked for the type, the one who had it
        /// (either slot) longest ago first. Saving the pick (SetGardenCareDuty) goes through the
        /// data object's AddUpdateDuty, which reads Settings and so cannot run under Mono.
        /// </summary>
        [Fact]
        public void GardenCare_OffersMarkedPersonsLeastRecentFirst()
        {
            // The data object's constructor loads the program's files, so it is skipped.
            var data = (JWSchedulerDataObject)FormatterServices.GetUninitializedObject(typeof(JWSchedulerDataObject));
            data.Persons = new ObservableCollection<Person>
            {
                new Person { PersonID = 1, FirstName = "Ann", UseForGardenCareType1 = true },
                new Person { PersonID = 2, FirstName = "Ben", UseForGardenCareType1 = true },
                new Person { PersonID = 3, FirstName = "Cy", UseForGardenCareType2 = true },
            };
            var date = new DateTime(2024, 3, 4);
            data.Duties = new ObservableCollection<Duty>
            {
                new Duty { ID = 1, Date = date.AddDays(-7), Type = DutyTypes.GardenCareType1U2, UserID = 1, AssignTo = DutyAssignedToTypes.Person },
                new Duty { ID = 2, Date = date, Type = DutyTypes.GardenCareType1U1, UserID = 1, AssignTo = DutyAssignedToTypes.Person },
            };
            var viewModel = new GardenCareViewModel(data);

            typeof(GardenCareViewModel).GetMethod("SetGardenCareUsersList", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(viewModel, new object[] { DutyTypes.GardenCareType1U1, DutyAssignedToTypes.Person });
            Assert.Equal(new[] { 2, 1 }, viewModel.SelectDutyUserList.Select(x => x.GroupID));

        }

        /// <summary>
        /// Garden care's Clear all deletes a row's duties for good, so, as the cleaning screen's,
        /// it needs edit access to the cleaning schedule (which the garden care print is under).
        /// </summary>
        [Fact]
        public void GardenCare_ClearAllNeedsCleaningEditAccess()
        {
            var data = (JWSchedulerDataObject)FormatterServices.GetUninitializedObject(typeof(JWSchedulerDataObject));
            data.UserAccess = new UserAccess { ScheduleCleaningAccess = ViewAccessTypes.View };
            var viewModel = new GardenCareViewModel(data) { SelectedDisplayGardenCareSchedule = new DisplayGardenCareSchedule { Date = new DateTime(2024, 3, 4) } };

            Assert.False(viewModel.ClearAll.CanExecute(null));
            data.UserAccess.ScheduleCleaningAccess = ViewAccessTypes.Edit;
            Assert.True(viewModel.ClearAll.CanExecute(null));
        }
    }
}
