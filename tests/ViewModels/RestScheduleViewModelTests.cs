using JW_Scheduler.Models;
using JW_Scheduler.ViewModels;
using System;
using System.Linq;
using Xunit;
using static JW_Scheduler.UI_Objects.Enums;

namespace JW_Scheduler.Tests.ViewModels
{
    /// <summary>
    /// The cleaning schedule as its screen builds and auto-assigns it, on a congregation the
    /// test builds in memory. (The duties and weekend view models reach WPF types in the same
    /// methods, so they cannot run under Mono.)
    /// </summary>
    public class RestScheduleViewModelTests
    {
        // A Monday far from today, so no default data falls on it.
        private static readonly DateTime Monday = new DateTime(2031, 3, 3);

        private static Person AddPerson(JWSchedulerDataObject data, int id, string lastName)
        {
            var person = new Person { PersonID = id, FirstName = "P", LastName = lastName, Active = true };
            data.Persons.Add(person);
            return person;
        }

        [Fact]
        public void CleaningAutoAssignRotatesPersonsWeekByWeek()
        {
            var data = new JWSchedulerDataObject();
            AddPerson(data, 1, "A").UseForCleaningType1 = true;
            AddPerson(data, 2, "B").UseForCleaningType1 = true;
            var vm = new CleaningScheduleViewModel(data);

            vm.SetAutoAssign(Monday, 2, DutyAssignedToTypes.Person, true, false, false, false, false, false, false, false);

            var assigned = data.Duties.Where(x => x.Type == DutyTypes.CleaningType1U1).OrderBy(x => x.Date).Select(x => x.UserID).ToList();
            Assert.Equal(new[] { 1, 2, 1 }, assigned);
        }

        [Fact]
        public void CleaningAutoAssignToNeighborCongregationsKeepsTheCongregation()
        {
            var data = new JWSchedulerDataObject();
            data.PublicSpeakerCongregations.Add(new PublicSpeakerCongregation { ID = "N1", Name = "North" });
            data.PublicSpeakerCongregations.Add(new PublicSpeakerCongregation { ID = "S1", Name = "South" });
            var vm = new CleaningScheduleViewModel(data);

            vm.SetAutoAssign(Monday, 1, DutyAssignedToTypes.NeighborCongregation, true, false, false, false, false, false, false, false);

            var assigned = data.Duties.Where(x => x.Type == DutyTypes.CleaningType1U1).OrderBy(x => x.Date).Select(x => x.NeighborCongregationID).ToList();
            Assert.Equal(new[] { "N1", "S1" }, assigned);
        }

        [Fact]
        public void CleaningScheduleShowsTheAssignedGroupOnItsMeetingRow()
        {
            var data = new JWSchedulerDataObject();
            data.Congregation.CleaningAssignBy = 1;
            data.FieldServiceGroups.Add(new FieldServiceGroup { ID = 5, Name = "North" });
            DateTime monday = DateTime.UtcNow.Date.AddDays(14 + (8 - (int)DateTime.UtcNow.DayOfWeek) % 7);
            data.Duties.Add(new Duty { ID = 1, Date = monday.AddDays(5), Type = DutyTypes.CleaningType2U1, UserID = 5, AssignTo = DutyAssignedToTypes.FieldServiceGroup });
            var vm = new CleaningScheduleViewModel(data);

            vm.SetCleaningSchedule();

            // Meeting mode lists the Saturday of each week after its Monday.
            Assert.Equal("", vm.CleaningSchedule.Single(x => x.Date == monday).CleaningType2U1);
            Assert.Equal("North", vm.CleaningSchedule.Single(x => x.Date == monday.AddDays(5)).CleaningType2U1);
        }
    }
}
