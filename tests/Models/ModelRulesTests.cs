using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;
using JW_Scheduler.Models;
using JW_Scheduler.UI_Objects;
using Xunit;
using static JW_Scheduler.UI_Objects.Enums;

namespace JW_Scheduler.Tests.Models
{
    public class ModelRulesTests
    {
        /// <summary>
        /// Names on lists and schedules: the display name defaults to first and last name, the
        /// middle name shows only when given, and the reversed form takes a comma only with a surname.
        /// </summary>
        [Theory]
        [InlineData("Ann", "", "Lee", "", "Ann Lee", "Ann Lee", "Lee, Ann")]
        [InlineData("Ann", "Marie", "Lee", "Annie", "Annie", "Ann Marie Lee", "Lee, Ann")]
        [InlineData("Ann", "", "", "", "Ann", "Ann", "Ann")]
        public void Person_NameForms(string first, string middle, string last, string display, string displayName, string fullName, string reverseComma)
        {
            var person = new Person { FirstName = first, MiddleName = middle, LastName = last, DisplayName = display };
            Assert.Equal(displayName, person.DisplayName);
            Assert.Equal(fullName, person.FullName);
            Assert.Equal(reverseComma, person.FullNameReverseComma);
        }

        /// <summary>
        /// A person with no privilege is made inactive and irregular, yet is not listed as an
        /// inactive publisher; a publisher who stops being active is.
        /// </summary>
        [Fact]
        public void Person_PrivilegeNoClearsActiveAndRegular()
        {
            var person = new Person { Privilege = Privilege.No };
            Assert.False(person.Active);
            Assert.False(person.Regular);
            Assert.False(person.Inactive);

            var publisher = new Person { Privilege = Privilege.PUB, Active = false };
            Assert.True(publisher.Inactive);
        }

        /// <summary>
        /// Switching the student flag off clears every student part and the hall; the group box
        /// shows partly set while only some apply flags are on.
        /// </summary>
        [Fact]
        public void Person_StudentOffClearsStudentParts()
        {
            var person = new Person { CLMStudent = true, UseForApplyIC = true, UseForTreasuresBR = true, AllowedHall = 2 };
            Assert.Null(person.UseForAllApply);

            person.CLMStudent = false;

            Assert.False(person.UseForApplyIC);
            Assert.False(person.UseForTreasuresBR);
            Assert.Equal(0, person.AllowedHall);
            Assert.False(person.UseForAllApply);
        }

        /// <summary>
        /// Who gets the phone app: a named person, not disfellowshipped, access not disabled, with
        /// a privilege or as a student.
        /// </summary>
        [Theory]
        [InlineData("Ann", Privilege.PUB, false, false, false, true)]
        [InlineData("Ann", Privilege.No, true, false, false, true)]
        [InlineData("Ann", Privilege.No, false, false, false, false)]
        [InlineData(" ", Privilege.PUB, false, false, false, false)]
        [InlineData("Ann", Privilege.Elder, false, true, false, false)]
        [InlineData("Ann", Privilege.Elder, false, false, true, false)]
        public void Person_IsAppPerson(string firstName, Privilege privilege, bool student, bool disfellowshipped, bool disableAppAccess, bool isAppPerson)
        {
            var person = new Person { FirstName = firstName, Privilege = privilege, CLMStudent = student, Disfellowshipped = disfellowshipped, DisableAppAccess = disableAppAccess };
            Assert.Equal(isAppPerson, person.IsAppPerson);
        }

        /// <summary>
        /// A speaker's talk list reads as numbers, skipping empty entries; any bad entry gives none.
        /// </summary>
        [Theory]
        [InlineData("1,5,12", new[] { 1, 5, 12 })]
        [InlineData("3,,7,", new[] { 3, 7 })]
        [InlineData("1,x", new int[0])]
        [InlineData("", new int[0])]
        public void Person_PublicTalkNumbersCanGive(string talks, int[] numbers)
        {
            Assert.Equal(numbers, new Person { PublicTalksCanGive = talks }.PublicTalkNumbersCanGive);
        }

        /// <summary>
        /// Monthly attendance: empty weeks add nothing, the average keeps zero weeks and is rounded,
        /// only weeks above zero count as meetings held.
        /// </summary>
        [Fact]
        public void MeetingAttendanceRecord_TotalsAverageAndMeetingsHeld()
        {
            var record = new MeetingAttendanceRecord { Week1Midweek = 50, Week3Midweek = 60, Week4Midweek = 0 };
            Assert.Equal(110, record.TotalMidweek);
            Assert.Equal(37, record.AverageMidweek);
            Assert.Equal(2, record.NumberMidweek);
            Assert.Equal(0, record.AverageWeekend);
        }

        /// <summary>
        /// A task is overdue after its due day unless completed, and nearly due within 14 days.
        /// </summary>
        [Theory]
        [InlineData(-1, false, true, false)]
        [InlineData(0, false, false, true)]
        [InlineData(13, false, false, true)]
        [InlineData(14, false, false, false)]
        [InlineData(-1, true, false, true)]
        public void CustomTask_OverdueAndNearlyDue(int dueInDays, bool completed, bool overdue, bool nearlyDue)
        {
            var task = new CustomTask { DueDate = DateTime.Now.Date.AddDays(dueInDays), Completed = completed };
            Assert.Equal(overdue, task.Overdue);
            Assert.Equal(nearlyDue, task.NearlyDue);
        }

        /// <summary>
        /// The microphone line of the duties schedule: the first empty slot ends the list.
        /// </summary>
        [Theory]
        [InlineData("A", "", "C", "D", "A")]
        [InlineData("A", "B", "", "D", "A & B")]
        [InlineData("A", "B", "C", "", "A/B & C")]
        [InlineData("A", "B", "C", "D", "A/B & C/D")]
        public void DutiesSchedule_MicrophoneDisplayName(string m1, string m2, string m3, string m4, string expected)
        {
            var schedule = new DutiesSchedule { Microphone1PersonName = m1, Microphone2PersonName = m2, Microphone3PersonName = m3, Microphone4PersonName = m4 };
            Assert.Equal(expected, schedule.MicrophoneDisplayName);
        }

        /// <summary>
        /// The congregation report totals the publishers and both pioneer groups (not special
        /// pioneers); clearing it for a new month zeroes the figures and keeps the month.
        /// </summary>
        [Fact]
        public void CongregationFieldServiceReport_TotalsAndClear()
        {
            var date = new DateTime(2024, 3, 1);
            var report = new CongregationFieldServiceReport
            {
                Date = date, PublishersCount = 40, AuxiliaryPioneersCount = 5, RegularPioneersCount = 3, SpecialPioneersCount = 2,
                PublishersHours = 120.5f, AuxiliaryPioneersHours = 150, RegularPioneersHours = 200, ActivePublishersCount = 45, PublishersList = "Ann",
            };
            Assert.Equal(48, report.TotalCount);
            Assert.Equal(470.5f, report.TotalHours);

            report.ClearValues();

            Assert.Equal(0, report.TotalCount);
            Assert.Equal(0f, report.TotalHours);
            Assert.Equal(0, report.SpecialPioneersCount);
            Assert.Equal(0, report.ActivePublishersCount);
            Assert.Equal("", report.PublishersList);
            Assert.Equal(date, report.Date);
        }

        /// <summary>
        /// A group that stops being a language group goes back to the default language and meetings.
        /// </summary>
        [Fact]
        public void FieldServiceGroup_LanguageGroupOffResetsLanguageSettings()
        {
            var group = new FieldServiceGroup { IsLanguageGroup = true, LanguageCode = "S", HasMidweekMeeting = true, MidweekMeetingDay = 5, ZoomMeetingLink = "https://x" };
            group.IsLanguageGroup = false;
            Assert.Equal("E", group.LanguageCode);
            Assert.False(group.HasMidweekMeeting);
            Assert.Equal(3, group.MidweekMeetingDay);
            Assert.Equal("", group.ZoomMeetingLink);
        }

        /// <summary>
        /// A circuit overseer's activity marked "no arrangements" drops its publisher and notes.
        /// </summary>
        [Fact]
        public void COVisitActivity_NoArrangementsClearsTheArrangement()
        {
            var activity = new COVisitActivity { PublisherID = 7, Notes = "Bring maps" };
            activity.NoArrangements = true;
            Assert.Equal(0, activity.PublisherID);
            Assert.Equal("", activity.Notes);
        }

        /// <summary>
        /// Ticking a report as late stamps when it was ticked; unticking clears the stamp.
        /// </summary>
        [Fact]
        public void PublisherReport_SetLateTickedDate()
        {
            var report = new PublisherReport { Late = true };
            report.SetLateTickedDate.Execute(null);
            Assert.True((DateTime.Now - report.LateTickedDate).TotalMinutes < 1);

            report.Late = false;
            report.SetLateTickedDate.Execute(null);
            Assert.Equal(DateTime.MinValue, report.LateTickedDate);
        }

        /// <summary>
        /// The persons list filtered to "Publishers" (filter 5) shows the baptised publishers, not
        /// those with no privilege, which "Non-publishers" (filter 7) shows.
        /// </summary>
        [Fact]
        public void PersonsFilter_PublishersAndNonPublishersAreApart()
        {
            var data = (JWSchedulerDataObject)FormatterServices.GetUninitializedObject(typeof(JWSchedulerDataObject));
            data.ProgramUI = new ProgramUI();
            data.PersonSearchText = "";
            data.FieldServiceGroups = new ObservableCollection<FieldServiceGroup>();
            data.Persons = new ObservableCollection<Person> { new Person { PersonID = 1, FirstName = "Ann", Privilege = Privilege.PUB }, new Person { PersonID = 2, FirstName = "Ben", Privilege = Privilege.No } };

            data.SelectedFilter = 5;
            Assert.Equal(new[] { 1 }, data.PersonsFilter.Select(x => x.PersonID));
            data.SelectedFilter = 7;
            Assert.Equal(new[] { 2 }, data.PersonsFilter.Select(x => x.PersonID));
        }
    }
}
