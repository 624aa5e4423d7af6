/*
 * Adding groups to the view model's selected field service groups is checked for passing through
 * to the chosen meeting: the meeting's own group list takes each group, and the meeting raises a
 * FieldServiceGroups change for each addition, with the data object built without its constructor.
 */
using JW_Scheduler.Models;
using JW_Scheduler.ViewModels;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;
using Xunit;

namespace JW_Scheduler.Tests.Schedules
{
    public class FieldServiceGroupsTests
    {
        /// <summary>
        /// Each group ticked on a field service meeting is raised by the meeting (what the data
        /// object's save handler listens to), the second as well as the first.
        /// </summary>
        [Fact]
        public void FieldServiceSchedule_EachTickedGroupIsRaisedByTheMeeting()
        {
            // With the constructor skipped, only the properties set below hold values.
            var data = (JWSchedulerDataObject)FormatterServices.GetUninitializedObject(typeof(JWSchedulerDataObject));
            var group3 = new FieldServiceGroup { ID = 3, Name = "Group 3" };
            var group4 = new FieldServiceGroup { ID = 4, Name = "Group 4" };
            data.FieldServiceGroups = new ObservableCollection<FieldServiceGroup> { group3, group4 };
            var meeting = new FieldServiceMeeting { ID = 1, Date = DateTime.Today, Time = DateTime.Today.AddHours(9), FieldServiceGroups = new ObservableCollection<FieldServiceGroup>() };
            data.FieldServiceMeetings = new ObservableCollection<FieldServiceMeeting> { meeting };
            var viewModel = new FieldServiceScheduleViewModel(data) { SelectedFieldServiceMeeting = meeting };
            int raised = 0;
            // The handler is attached after the meeting is selected, so notifications raised by
            // the selection itself are not counted.
            meeting.PropertyChanged += (s, e) => raised += e.PropertyName == nameof(FieldServiceMeeting.FieldServiceGroups) ? 1 : 0;

            viewModel.SelectedFieldServiceGroups.Add(group3);
            viewModel.SelectedFieldServiceGroups.Add(group4);

            // Only FieldServiceGroups notifications add to the count; two additions must give 2.
            Assert.Equal(2, raised);
            Assert.Equal(new[] { 3, 4 }, meeting.FieldServiceGroups.Select(x => x.ID));
        }
    }
}
