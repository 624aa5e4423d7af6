using JW_Scheduler.Helpers;
using JW_Scheduler.Models;
using JW_Scheduler.ViewModels;
using System;
using System.Linq;
using Xunit;
using static JW_Scheduler.UI_Objects.Enums;

namespace JW_Scheduler.Tests.ViewModels
{
    public class ScheduleViewModelsTests
    {
        /// <summary>
        /// By month, the garden care rows are the first days of the months from three back to six
        /// ahead; each slot shows whoever holds that duty on that date, and the current month's row
        /// is selected.
        /// </summary>
        [Fact]
        public void SetGardenCareSchedule_ByMonth_ShowsTheDutiesOfEachMonth()
        {
            var data = new JWSchedulerDataObject();
            data.Congregation.GardenCareAssignByPeriod = 1;
            DateTime thisMonth = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
            data.Persons.Add(new Person { PersonID = 7, FirstName = "Ann", LastName = "Lee" });
            data.Duties.Add(new Duty { Date = thisMonth, UserID = 7, AssignTo = DutyAssignedToTypes.Person, Type = DutyTypes.GardenCareType2U1 });
            // Unassigned: no user and no neighbour congregation.
            data.Duties.Add(new Duty { Date = thisMonth, UserID = 0, NeighborCongregationID = "", AssignTo = DutyAssignedToTypes.Person, Type = DutyTypes.GardenCareType1U1 });

            var gardenCareViewModel = new GardenCareViewModel(data);
            gardenCareViewModel.SetGardenCareSchedule();

            Assert.Equal(10, gardenCareViewModel.GardenCareSchedule.Count);
            Assert.Equal(thisMonth.AddMonths(-3), gardenCareViewModel.GardenCareSchedule.First().Date);
            Assert.All(gardenCareViewModel.GardenCareSchedule, x => Assert.Equal(1, x.Date.Day));
            DisplayGardenCareSchedule row = gardenCareViewModel.GardenCareSchedule.Single(x => x.Date == thisMonth);
            Assert.NotEqual("", row.Type2U1Name);
            Assert.Equal(data.GetPersonDisplayName(7), row.Type2U1Name);
            Assert.Equal("", row.Type1U1Name);
            Assert.Same(row, gardenCareViewModel.SelectedDisplayGardenCareSchedule);
        }

        /// <summary>
        /// By week, the rows are Mondays a week apart, the days the weekly duties are stored on.
        /// </summary>
        [Fact]
        public void SetGardenCareSchedule_ByWeek_ListsMondays()
        {
            var data = new JWSchedulerDataObject();
            data.Congregation.GardenCareAssignByPeriod = 0;

            var gardenCareViewModel = new GardenCareViewModel(data);
            gardenCareViewModel.SetGardenCareSchedule();

            Assert.True(gardenCareViewModel.GardenCareSchedule.Count > 30);
            Assert.All(gardenCareViewModel.GardenCareSchedule, x => Assert.Equal(DayOfWeek.Monday, x.Date.DayOfWeek));
            Assert.Equal(7, (gardenCareViewModel.GardenCareSchedule[1].Date - gardenCareViewModel.GardenCareSchedule[0].Date).Days);
        }

        /// <summary>
        /// The CLM meeting list holds only the selected language group's schedules (the
        /// congregation's own, -2, when no group is chosen), in date order; the meeting of the
        /// current week is selected, or that of the week holding a given date.
        /// </summary>
        [Fact]
        public void SetMeetings_ListsTheGroupsMeetingsAndSelectsTheWeek()
        {
            var data = new JWSchedulerDataObject();
            DateTime monday = HelperMethods.GetPreviousWeekday(DateTime.Now.Date, DayOfWeek.Monday);
            data.CLMSchedules.Add(new CLMSchedule { Date = monday.AddDays(7), LanguageGroupID = -2 });
            data.CLMSchedules.Add(new CLMSchedule { Date = monday, LanguageGroupID = -2 });
            data.CLMSchedules.Add(new CLMSchedule { Date = monday, LanguageGroupID = 5 });

            var clmViewModel = new CLMViewModel(data);
            clmViewModel.SetMeetings();

            Assert.Equal(new[] { monday, monday.AddDays(7) }, clmViewModel.Meetings.Select(x => x.Date));
            Assert.All(clmViewModel.Meetings, x => Assert.Equal(-2, x.LanguageGroupID));
            Assert.Equal(monday, clmViewModel.SelectedMeeting.Date);

            // A Wednesday of next week selects next week's meeting.
            clmViewModel.SetMeetings(monday.AddDays(9));
            Assert.Equal(monday.AddDays(7), clmViewModel.SelectedMeeting.Date);
        }
    }
}
