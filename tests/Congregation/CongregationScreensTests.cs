using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using JW_Scheduler.DataConnection;
using JW_Scheduler.Helpers;
using JW_Scheduler.Models;
using JW_Scheduler.UI_Objects;
using JW_Scheduler.ViewModels;
using JW_Scheduler.ViewModels.CongregationViewModels;
using Newtonsoft.Json;
using Xunit;
using static JW_Scheduler.UI_Objects.Enums;

namespace JW_Scheduler.Tests.CongregationScreens
{
    public class CongregationScreensTests
    {
        /// <summary>
        /// The field service reports screen totals each month's entered publisher reports by pioneer
        /// status (a report marked AP with the auxiliary pioneers); a report still missing its hours
        /// counts nowhere. The months are there already: making a missing one goes through
        /// AddUpdateCongregationFieldServiceReport, which reads Settings and so cannot run under Mono.
        /// </summary>
        [Fact]
        public void FieldServiceReports_TotalsEachMonthFromItsPublisherReports()
        {
            var data = (JWSchedulerDataObject)FormatterServices.GetUninitializedObject(typeof(JWSchedulerDataObject));
            DateTime month = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1).AddMonths(-1);
            data.CongregationFieldServiceReports = new ObservableCollection<CongregationFieldServiceReport>();
            for (DateTime date = ProgramConstants.PUBLISHER_RECORD_KEEP_START_DATE; date <= month; date = date.AddMonths(1))
            {
                data.CongregationFieldServiceReports.Add(new CongregationFieldServiceReport { Date = date });
            }
            data.Persons = new ObservableCollection<Person>
            {
                new Person { PersonID = 1, Privilege = Privilege.PUB },
                new Person { PersonID = 2, Privilege = Privilege.PUB },
                new Person { PersonID = 3, Privilege = Privilege.PUB, PioneerStatus = PioneerStatusTypes.RegularPioneer },
                new Person { PersonID = 4, Privilege = Privilege.PUB }
            };
            data.PublisherReports = new ObservableCollection<PublisherReport>
            {
                new PublisherReport { PersonID = 1, Date = month, Hours = 0, BibleStudies = 1 },
                new PublisherReport { PersonID = 2, Date = month, Hours = 20, AP = true },
                new PublisherReport { PersonID = 3, Date = month, Hours = 50, BibleStudies = 2 },
                new PublisherReport { PersonID = 4, Date = month }
            };

            var viewModel = new CongregationFieldServiceReportViewModel(data);

            CongregationFieldServiceReport report = viewModel.SelectedCongregationFieldServiceReport;
            Assert.Equal(month, report.Date);
            Assert.Equal((1, 1), (report.PublishersCount, report.PublishersBibleStudies));
            Assert.Equal((1, 20f), (report.AuxiliaryPioneersCount, report.AuxiliaryPioneersHours));
            Assert.Equal((1, 50f, 2), (report.RegularPioneersCount, report.RegularPioneersHours, report.RegularPioneersBibleStudies));
            Assert.Equal(3, report.TotalCount);
        }

        /// <summary>
        /// A report entered on the publishers pane after the month was selected is in the totals
        /// the congregation pane reads when it is shown.
        /// </summary>
        [Fact]
        public void FieldServiceReports_SelectedMonthTotalsReportsEnteredSinceItWasSelected()
        {
            var data = (JWSchedulerDataObject)FormatterServices.GetUninitializedObject(typeof(JWSchedulerDataObject));
            DateTime month = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1).AddMonths(-1);
            data.CongregationFieldServiceReports = new ObservableCollection<CongregationFieldServiceReport>();
            for (DateTime date = ProgramConstants.PUBLISHER_RECORD_KEEP_START_DATE; date <= month; date = date.AddMonths(1))
            {
                data.CongregationFieldServiceReports.Add(new CongregationFieldServiceReport { Date = date });
            }
            data.Persons = new ObservableCollection<Person> { new Person { PersonID = 1, Privilege = Privilege.PUB } };
            var publisherReport = new PublisherReport { PersonID = 1, Date = month };
            data.PublisherReports = new ObservableCollection<PublisherReport> { publisherReport };
            var viewModel = new CongregationFieldServiceReportViewModel(data);
            Assert.Equal(0, viewModel.SelectedCongregationFieldServiceReport.PublishersCount);

            publisherReport.Hours = 0;
            publisherReport.BibleStudies = 2;

            Assert.Equal((1, 2), (viewModel.SelectedCongregationFieldServiceReport.PublishersCount, viewModel.SelectedCongregationFieldServiceReport.PublishersBibleStudies));

            // Once submitted, the month keeps the figures it was submitted with.
            viewModel.SelectedCongregationFieldServiceReport.Submitted = true;
            publisherReport.BibleStudies = 5;
            Assert.Equal(2, viewModel.SelectedCongregationFieldServiceReport.PublishersBibleStudies);
        }

        /// <summary>
        /// With next year selected, picking the day next year already has leaves this year's
        /// meeting days as they are.
        /// </summary>
        [Fact]
        public void MeetingDays_NextYearsOwnDayLeavesThisYearAlone()
        {
            var data = (JWSchedulerDataObject)FormatterServices.GetUninitializedObject(typeof(JWSchedulerDataObject));
            data.Congregation = new Congregation { WeekendMeetingDay = DayOfWeek.Sunday, WeekendMeetingDayNextYear = DayOfWeek.Saturday, MidweekMeetingDay = DayOfWeek.Tuesday, MidweekMeetingDayNextYear = DayOfWeek.Thursday };
            var viewModel = new CongregationViewModel(data) { NextYearSelected = true };

            viewModel.WeekendMeetingDay = (int)DayOfWeek.Saturday;
            viewModel.MidweekMeetingDay = (int)DayOfWeek.Thursday;

            Assert.Equal((DayOfWeek.Sunday, DayOfWeek.Tuesday), (data.Congregation.WeekendMeetingDay, data.Congregation.MidweekMeetingDay));
        }

        /// <summary>
        /// The information board lists the highest order first, so moving the bottom item up swaps
        /// its order with the item above it.
        /// </summary>
        [Fact]
        public void InformationBoard_OrderUpSwapsWithTheItemAbove()
        {
            var data = (JWSchedulerDataObject)FormatterServices.GetUninitializedObject(typeof(JWSchedulerDataObject));
            var bottom = new CongregationAnnouncement { ID = 1, Order = 1 };
            var middle = new CongregationAnnouncement { ID = 2, Order = 2 };
            data.CongregationAnnouncements = new ObservableCollection<CongregationAnnouncement> { bottom, middle, new CongregationAnnouncement { ID = 3, Order = 3 } };
            var viewModel = new InformationBoardViewModel(data) { SelectedCongregationAnnouncement = bottom };

            viewModel.OrderUp.Execute(null);

            Assert.Equal((2, 1), (bottom.Order, middle.Order));
        }

        /// <summary>
        /// Loading the config fills the sharing regions (1 to 7) that the region choice, the
        /// connection and its test read, on the config's sharing project.
        /// </summary>
        [Fact]
        public void LoadConfig_FillsTheSharingRegions()
        {
            var data = (JWSchedulerDataObject)FormatterServices.GetUninitializedObject(typeof(JWSchedulerDataObject));
            typeof(JWSchedulerDataObject).GetField("FileReader", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(data, new FileReader(data));
            string configKey = ProgramConstants.CONFIG + Environment.GetEnvironmentVariable("JWS", EnvironmentVariableTarget.Machine);
            string shipped = File.ReadAllText(ProgramConstants.CONFIG_FILE);
            File.WriteAllText(ProgramConstants.CONFIG_FILE, StringCipher.Encrypt(JsonConvert.SerializeObject(new Config { FIREBASE_JW_SCHEDULER_DESKTOP_NAME = "project" }), configKey));
            try
            {
                Assert.True(data.LoadConfig().Item1);
            }
            finally
            {
                File.WriteAllText(ProgramConstants.CONFIG_FILE, shipped);
            }

            Assert.Equal(Enumerable.Range(1, 7), data.SharingRegions.Select(x => x.ID));
            Assert.All(data.SharingRegions, x => Assert.Equal("project", x.ServerName));
            Assert.Equal("USA", data.SharingRegions.Last().DisplayName);
        }

        /// <summary>
        /// A queued shared-person change is sent as that person, and a removal that deletes the
        /// person's data remotely is sent as the person marked for it.
        /// </summary>
        [Fact]
        public void SendData_FindsTheSharedPersonDocument()
        {
            var data = (JWSchedulerDataObject)FormatterServices.GetUninitializedObject(typeof(JWSchedulerDataObject));
            data.LastUpdatedRecord = new LastUpdatedRecord();
            var sharedPerson = new SharedPerson { ID = 7, Email = "a@example.org" };
            data.SharedPersons = new ObservableCollection<SharedPerson> { sharedPerson };
            var connector = new SharingConnector(data);
            MethodInfo getDocument = typeof(SharingConnector).GetMethod("GetSharedDataDocument", BindingFlags.Instance | BindingFlags.NonPublic);

            var changed = ((string, string, long, object, bool))getDocument.Invoke(connector, new object[] { new SharedData { DataID = "7", Type = SharedDataTypes.SharedPerson, Action = SharedDataActions.Changed } });
            Assert.Equal("sharedMembers", changed.Item1);
            Assert.Same(sharedPerson, changed.Item4);

            var removed = ((string, string, long, object, bool))getDocument.Invoke(connector, new object[] { new SharedData { DataID = "8", Type = SharedDataTypes.SharedPerson, Action = SharedDataActions.RemotelyDeleteData, DeletedName = "b@example.org" } });
            var marked = Assert.IsType<SharedPerson>(removed.Item4);
            Assert.True(marked.RemotelyDeleteData);
            Assert.Equal(8, marked.ID);
        }

        /// <summary>
        /// A midweek schedule change is queued under the schedule's ID (date and language group),
        /// and the send finds the schedule by it; the resync's date-only key still finds it too.
        /// </summary>
        [Fact]
        public void SendData_FindsTheMidweekScheduleByItsQueuedID()
        {
            var data = (JWSchedulerDataObject)FormatterServices.GetUninitializedObject(typeof(JWSchedulerDataObject));
            data.LastUpdatedRecord = new LastUpdatedRecord();
            var schedule = new CLMSchedule { Date = new DateTime(2024, 3, 4), LanguageGroupID = -2 };
            data.CLMSchedules = new ObservableCollection<CLMSchedule> { schedule };
            MethodInfo getDocument = typeof(SharingConnector).GetMethod("GetSharedDataDocument", BindingFlags.Instance | BindingFlags.NonPublic);

            foreach (string id in new[] { schedule.ID, "20240304" })
            {
                var document = ((string, string, long, object, bool))getDocument.Invoke(new SharingConnector(data), new object[] { new SharedData { DataID = id, Type = SharedDataTypes.CLMSchedule, Action = SharedDataActions.Changed } });
                Assert.Same(schedule, document.Item4);
            }
        }
    }
}
