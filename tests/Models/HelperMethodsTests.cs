using System;
using System.Globalization;
using System.Linq;
using JW_Scheduler.Helpers;
using JW_Scheduler.Models;
using Xunit;
using static JW_Scheduler.UI_Objects.Enums;

namespace JW_Scheduler.Tests.Models
{
    public class HelperMethodsTests
    {
        private static DateTime D(string date) => DateTime.ParseExact(date, "yyyy-MM-dd", CultureInfo.InvariantCulture);

        /// <summary>
        /// Week anchors: the next and the previous given weekday, the date itself when it is that day.
        /// </summary>
        [Theory]
        [InlineData("2024-03-06", DayOfWeek.Monday, "2024-03-11", "2024-03-04")]
        [InlineData("2024-03-06", DayOfWeek.Wednesday, "2024-03-06", "2024-03-06")]
        [InlineData("2024-03-06", DayOfWeek.Sunday, "2024-03-10", "2024-03-03")]
        public void Weekday_NextAndPreviousAnchors(string date, DayOfWeek day, string next, string previous)
        {
            Assert.Equal(D(next), HelperMethods.GetNextWeekday(D(date), day));
            Assert.Equal(D(previous), HelperMethods.GetPreviousWeekday(D(date), day));
        }

        /// <summary>
        /// The service year starts in September and carries the next year's number.
        /// </summary>
        [Theory]
        [InlineData("2023-08-31", 2023)]
        [InlineData("2023-09-01", 2024)]
        public void DateToServiceYear_StartsInSeptember(string date, int serviceYear)
        {
            Assert.Equal(serviceYear, D(date).DateToServiceYear());
        }

        /// <summary>
        /// A new record ID is the first free number after the first ID in the list, 0 for none.
        /// </summary>
        [Theory]
        [InlineData(new[] { 3, 4, 6 }, 5)]
        [InlineData(new int[0], 0)]
        public void GetNextID_FindsTheFirstFreeNumber(int[] ids, int next)
        {
            Assert.Equal(next, ids.GetNextID());
        }

        /// <summary>
        /// Week titles on schedules: within a month the month shows once, across months both show;
        /// day-first formats put the month after the days.
        /// </summary>
        [Theory]
        [InlineData("2024-03-03", "2024-03-09", "MMMM dd", false, false, "March 03-09")]
        [InlineData("2024-03-29", "2024-04-04", "MMMM dd", true, true, "Mar 29-Apr 04, 2024")]
        [InlineData("2024-03-03", "2024-03-09", "dd. MMMM", false, false, "03. March-09.")]
        [InlineData("2024-03-03", "2024-03-09", "dd MMMM", false, false, "03-09 March")]
        public void GetDateRangeString_FollowsTheFormat(string first, string last, string format, bool shortMonth, bool withYear, string expected)
        {
            Assert.Equal(expected, HelperMethods.GetDateRangeString(D(first), D(last), format, CultureInfo.InvariantCulture, shortMonth, withYear));
        }

        /// <summary>
        /// A weekend meeting stored under its Saturday falls on the congregation's meeting day and
        /// time; a speaker's own congregation wins; with neither, Sunday at midnight.
        /// </summary>
        [Fact]
        public void SaturdayDateToWeekendMeeting_UsesTheCongregationsDayAndTime()
        {
            DateTime saturday = HelperMethods.GetNextWeekday(new DateTime(DateTime.Now.Year, 3, 1), DayOfWeek.Saturday);
            var congregation = new Congregation { WeekendMeetingDay = DayOfWeek.Thursday, WeekendMeetingTime = new DateTime(1, 1, 1, 19, 30, 0) };
            var speakerCongregation = new PublicSpeakerCongregation { WeekendMeetingDay = DayOfWeek.Sunday, WeekendMeetingTime = new DateTime(1, 1, 1, 10, 0, 0) };

            Assert.Equal(saturday.AddDays(-2).AddHours(19.5), saturday.SaturdayDateToCongregationWeekendMeetingDateTime(congregation));
            Assert.Equal(saturday.AddDays(1).AddHours(10), saturday.SaturdayDateToCongregationWeekendMeetingDateTime(congregation, speakerCongregation));
            Assert.Equal(saturday.AddDays(1), saturday.SaturdayDateToCongregationWeekendMeetingDateTime(null));
        }

        /// <summary>
        /// Imported dates: the chosen format first, then the other orders; two-digit years far in
        /// the future move back a century; unreadable text gives MinValue.
        /// </summary>
        [Theory]
        [InlineData("12/31/2020", "MM/dd/yyyy", "2020-12-31")]
        [InlineData("31/12/2020", "MM/dd/yyyy", "2020-12-31")]
        [InlineData("2020-12-31", "dd/MM/yyyy", "2020-12-31")]
        [InlineData("31.12.45", "dd/MM/yyyy", "1945-12-31")]
        [InlineData("no date", "yyyy/MM/dd", "0001-01-01")]
        public void GetKHSDate_TriesEachDateOrder(string text, string format, string expected)
        {
            Assert.Equal(D(expected), HelperMethods.GetKHSDate(text, format).date);
        }

        /// <summary>
        /// Account passwords: 10 or more characters, upper and lower case, and a digit or symbol.
        /// </summary>
        [Theory]
        [InlineData("Abcdefghij1", true)]
        [InlineData("Abcdefghi+", true)]
        [InlineData("Abcdefghij!", false)]
        [InlineData("abcdefghij1", false)]
        [InlineData("Abcdefgh1", false)]
        public void PasswordValid_NeedsLengthCasesAndDigitOrSymbol(string password, bool valid)
        {
            Assert.Equal(valid, HelperMethods.PasswordValid(password));
        }

        /// <summary>
        /// Pushing shared data needs Edit on the access area that governs the data kind; no access
        /// record allows nothing; e-mail templates need only an access record.
        /// </summary>
        [Theory]
        [InlineData(SharedDataTypes.TerritoryArea, nameof(UserAccess.CongregationLocationsCircuitsAccess), true)]
        [InlineData(SharedDataTypes.TerritoryArea, nameof(UserAccess.TerritoriesAccess), false)]
        [InlineData(SharedDataTypes.AssignmentOther, nameof(UserAccess.ScheduleFieldServiceAccess), true)]
        [InlineData(SharedDataTypes.CongregationDocument, nameof(UserAccess.InformationBoardAccess), true)]
        [InlineData(SharedDataTypes.UnavailablePeriod, nameof(UserAccess.PersonSpiritualAccess), false)]
        [InlineData(SharedDataTypes.EmailTemplate, "", true)]
        [InlineData(SharedDataTypes.EmailTemplate, null, false)]
        public void CanPushSharedData_FollowsTheGoverningAccess(SharedDataTypes type, string editAccess, bool canPush)
        {
            UserAccess userAccess = editAccess == null ? null : new UserAccess();
            if (!string.IsNullOrEmpty(editAccess))
            {
                typeof(UserAccess).GetProperty(editAccess).SetValue(userAccess, ViewAccessTypes.Edit);
            }
            Assert.Equal(canPush, HelperMethods.CanPushSharedData(userAccess, type));
        }

        /// <summary>
        /// Imported meeting days: names, abbreviations and 0-7 in any case; anything else is Sunday.
        /// </summary>
        [Theory]
        [InlineData(" wed ", DayOfWeek.Wednesday)]
        [InlineData("Saturday", DayOfWeek.Saturday)]
        [InlineData("7", DayOfWeek.Sunday)]
        [InlineData("4", DayOfWeek.Thursday)]
        [InlineData("someday", DayOfWeek.Sunday)]
        public void StringToDayOfWeek_ReadsNamesAndNumbers(string text, DayOfWeek day)
        {
            Assert.Equal(day, HelperMethods.StringToDayOfWeek(text));
        }
    }
}
