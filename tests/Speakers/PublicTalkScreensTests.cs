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

        /// <summary>
        /// The schedules show a talk's congregation: a typed-in name stands before a listed one,
        /// as on the incoming talks screen.
        /// </summary>
        [Fact]
        public void CongregationName_TypedInNameStandsBeforeTheListedOne()
        {
            var data = (JWSchedulerDataObject)FormatterServices.GetUninitializedObject(typeof(JWSchedulerDataObject));
            data.Congregation = new Congregation { ID = "1" };
            data.PublicSpeakerCongregations = new System.Collections.ObjectModel.ObservableCollection<PublicSpeakerCongregation> { new PublicSpeakerCongregation { ID = "2", Name = "Listed" } };

            Assert.Equal("Typed", data.GetPublicSpeakerCongregationName("", new Assignment { VisitingCongregationName = "Typed" }));
            Assert.Equal("Listed", data.GetPublicSpeakerCongregationName("2", new Assignment()));
        }
    }
}
