using JW_Scheduler.Models;
using JW_Scheduler.ViewModels;
using System;
using System.Runtime.Serialization;
using Xunit;

namespace JW_Scheduler.Tests.Speakers
{
    public class PublicTalkScreensTests
    {
        /// <summary>
        /// With next year shown, writing the next-year meeting time or day again (the value it
        /// already has) leaves the current year's time and day as they are.
        /// </summary>
        [Fact]
        public void WeekendMeeting_InNextYearMode_LeavesTheCurrentYearAlone()
        {
            var congregation = new PublicSpeakerCongregation
            {
                WeekendMeetingTime = new DateTime(2000, 1, 1, 10, 0, 0), WeekendMeetingDay = DayOfWeek.Sunday,
                WeekendMeetingTimeNextYear = new DateTime(2000, 1, 1, 13, 0, 0), WeekendMeetingDayNextYear = DayOfWeek.Saturday
            };
            // The constructor loads the program data, so it is skipped.
            var viewModel = (PublicSpeakersViewModel)FormatterServices.GetUninitializedObject(typeof(PublicSpeakersViewModel));
            viewModel.SelectedPublicSpeakerCongregation = congregation;
            viewModel.NextYearSelected = true;

            viewModel.WeekendMeetingTime = new DateTime(2000, 1, 1, 13, 0, 0);
            viewModel.WeekendMeetingDay = (int)DayOfWeek.Saturday;

            Assert.Equal(new DateTime(2000, 1, 1, 10, 0, 0), congregation.WeekendMeetingTime);
            Assert.Equal(DayOfWeek.Sunday, congregation.WeekendMeetingDay);
        }
    }
}
