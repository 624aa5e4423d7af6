using Google.Cloud.Firestore;
using JW_Scheduler.DataConnection;
using JW_Scheduler.Models;
using JW_Scheduler.ViewModels;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using Xunit;
using static JW_Scheduler.UI_Objects.Enums;

namespace JW_Scheduler.Tests.App
{
    public class AppAndDiagnosticsTests
    {
        /// <summary>
        /// The send-data screen's send: the queued congregation change, person, removed
        /// assignment and field service group reach the app's store and leave the queue.
        /// </summary>
        [Fact]
        public async Task SendAppData_WritesTheQueueToTheStoreAndClearsWhatWasSent()
        {
            // The constructor loads the program's files, so the data object is made empty and filled by hand.
            var data = (JWSchedulerDataObject)FormatterServices.GetUninitializedObject(typeof(JWSchedulerDataObject));
            data.Congregation = new Congregation { ID = "119-482-107", AppEnabled = true, CongregationPIN = "234567" };
            data.Persons = new ObservableCollection<Person> { new Person { PersonID = 7, FirstName = "Anna", LastName = "Berg", Privilege = Privilege.PUB } };
            data.OtherGroups = new ObservableCollection<OtherGroup>();
            data.FieldServiceGroups = new ObservableCollection<FieldServiceGroup> { new FieldServiceGroup { ID = 1, Name = "North" } };
            data.CongregationEvents = new ObservableCollection<CongregationEvent>();
            data.Duties = new ObservableCollection<Duty>();
            data.CLMAssignments = new ObservableCollection<CLMAssignment>();
            data.Assignments = new ObservableCollection<Assignment>();
            data.Devices = new ObservableCollection<Device>();
            data.AppDataList = new List<AppData>
            {
                new AppData { Type = AppDataTypes.AppFeatures, Action = AppDataActions.Change },
                new AppData { Type = AppDataTypes.Person, Action = AppDataActions.PersonRefresh, PersonID = 7 },
                new AppData { Type = AppDataTypes.CLMAssignment, Action = AppDataActions.Remove, DataID = 5, PersonID = 7 },
                new AppData { Type = AppDataTypes.FieldServiceGroup, Action = AppDataActions.New, GroupID = 1 }
            };

            // The connection is the local store that stands in for the app's database.
            FirestoreDb db = FirestoreDb.Create("app-send-test");
            DocumentReference congregation = db.Collection("congs").Document(data.Congregation.ID);
            await congregation.Collection("clmAssignments").Document("5").SetAsync(new Dictionary<string, object> { { "pID", 7 } });
            var appConnector = new AppConnector(data);
            typeof(AppConnector).GetField("db", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(appConnector, db);

            (AppStatus status, string error, List<AppData> sent) = await appConnector.SendAppData();

            Assert.Equal("", error);
            Assert.Equal(AppStatus.Connected, status);
            Assert.Equal(4, sent.Count);
            Assert.Empty(data.AppDataList);
            Assert.Equal("North", (await congregation.Collection("groupObjects").Document("1").GetSnapshotAsync()).GetValue<string>("n"));
            Assert.True((await congregation.Collection("congregationObjects").Document("1").GetSnapshotAsync()).ContainsField("f"));
            Assert.Equal("ANNA", (await congregation.Collection("personObjects").Document("7").GetSnapshotAsync()).GetValue<string>("fN"));
            Assert.False((await congregation.Collection("clmAssignments").Document("5").GetSnapshotAsync()).Exists);
        }

        /// <summary>
        /// A removed duty of one person rewrites his person object with the duties he still has,
        /// in the dut list, and leaves the queue; the person object is not deleted.
        /// </summary>
        [Fact]
        public async Task SendAppData_SendsAPersonsDutiesWithHisPersonObject()
        {
            var data = (JWSchedulerDataObject)FormatterServices.GetUninitializedObject(typeof(JWSchedulerDataObject));
            data.Congregation = new Congregation { ID = "119-482-107", AppEnabled = true, Duty1Name = "Attendant" };
            data.Persons = new ObservableCollection<Person> { new Person { PersonID = 7, FirstName = "Anna", LastName = "Berg", Privilege = Privilege.PUB } };
            data.OtherGroups = new ObservableCollection<OtherGroup>();
            data.MaintenanceTasks = new ObservableCollection<MaintenanceTask>();
            data.Duties = new ObservableCollection<Duty> { new Duty { ID = 3, Type = DutyTypes.Duty1P1, AssignTo = DutyAssignedToTypes.Person, UserID = 7 } };
            data.AppDataList = new List<AppData> { new AppData { Type = AppDataTypes.Duty, Action = AppDataActions.Remove, DataID = 2, PersonID = 7 } };
            FirestoreDb db = FirestoreDb.Create("app-duty-test");
            var appConnector = new AppConnector(data);
            typeof(AppConnector).GetField("db", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(appConnector, db);

            (_, string error, _) = await appConnector.SendAppData();

            Assert.Equal("", error);
            Assert.Empty(data.AppDataList);
            DocumentSnapshot person = await db.Collection("congs").Document("119-482-107").Collection("personObjects").Document("7").GetSnapshotAsync();
            Assert.Equal("Attendant", Assert.Single(person.GetValue<List<Dictionary<string, object>>>("dut"))["des"]);
        }

        /// <summary>
        /// The app log lists a midweek schedule entry for each week that was sent, not one
        /// entry for all weeks, and names a language group's week after the language group.
        /// </summary>
        [Fact]
        public void AppLog_ListsEachMidweekScheduleWeek()
        {
            var data = (JWSchedulerDataObject)FormatterServices.GetUninitializedObject(typeof(JWSchedulerDataObject));
            data.FieldServiceGroups = new ObservableCollection<FieldServiceGroup> { new FieldServiceGroup { ID = 5, Name = "North" } };
            data.OtherGroups = new ObservableCollection<OtherGroup> { new OtherGroup { ID = 5, Name = "Spanish", IsLanguageGroup = true } };
            var appViewModel = new AppViewModel(data)
            {
                AppLogs = new List<AppData>
                {
                    new AppData { Type = AppDataTypes.CLMMeetingSchedule, ScheduleID = "20261207--2" },
                    new AppData { Type = AppDataTypes.CLMMeetingSchedule, ScheduleID = "20261214-5" }
                }
            };

            appViewModel.SelectedLogDataType = AppDataTypes.CLMMeetingSchedule;

            Assert.Equal(new[] { "2026-12-07", "2026-12-14Spanish" }, appViewModel.AppLogDataList.Select(x => x.DisplayName));
        }

        /// <summary>
        /// A midweek part in a language group carries that group's name, not the name of the
        /// field service group that happens to have the same ID.
        /// </summary>
        [Fact]
        public void CLMAssignmentObject_NamesItsLanguageGroup()
        {
            var data = (JWSchedulerDataObject)FormatterServices.GetUninitializedObject(typeof(JWSchedulerDataObject));
            data.Congregation = new Congregation { ID = "119-482-107" };
            data.Persons = new ObservableCollection<Person>();
            data.MeetingsCongregationLanguage = new List<Meeting>();
            data.MeetingsProgramLanguage = new List<Meeting>();
            data.CongregationEvents = new ObservableCollection<CongregationEvent>();
            data.CLMSchedules = new ObservableCollection<CLMSchedule>();
            data.FieldServiceGroups = new ObservableCollection<FieldServiceGroup> { new FieldServiceGroup { ID = 3, Name = "North" } };
            data.OtherGroups = new ObservableCollection<OtherGroup> { new OtherGroup { ID = 3, Name = "Spanish", IsLanguageGroup = true } };
            var assignment = new CLMAssignment { ID = 1, PersonID = 7, LanguageGroupID = 3, PartType = PartTypes.Chairman, Date = new System.DateTime(2024, 3, 4) };
            MethodInfo create = typeof(AppConnector).GetMethod("CreateCLMAssignmentObject", BindingFlags.Instance | BindingFlags.NonPublic);

            var record = (IDictionary<string, object>)create.Invoke(new AppConnector(data), new object[] { assignment });

            Assert.Equal("Spanish", record["lGN"]);
        }

        /// <summary>
        /// A downloaded update archive that cannot be read is reported to the update step, which
        /// then keeps the old version number so that the next check tries again.
        /// </summary>
        [Fact]
        public void UpdateExtraction_ReportsACorruptArchive()
        {
            string archive = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".zip");
            File.WriteAllText(archive, "not a zip archive");
            var updateConnector = (UpdateConnector)FormatterServices.GetUninitializedObject(typeof(UpdateConnector));
            MethodInfo extract = typeof(UpdateConnector).GetMethod("ExtractToDirectory", BindingFlags.Instance | BindingFlags.NonPublic);

            var error = Assert.Throws<TargetInvocationException>(() => extract.Invoke(updateConnector, new object[] { archive, Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()) }));

            Assert.IsType<InvalidDataException>(error.InnerException);
            File.Delete(archive);
        }

        /// <summary>
        /// The app queue is sent only under the licence check the other app commands keep: with
        /// the app on, data queued and edit access, an expired or missing licence still refuses.
        /// </summary>
        [Fact]
        public void SendAppData_IsRefusedWithoutALicence()
        {
            var data = (JWSchedulerDataObject)FormatterServices.GetUninitializedObject(typeof(JWSchedulerDataObject));
            data.Congregation = new Congregation { ID = "119-482-107", AppEnabled = true };
            data.AppDataList = new List<AppData> { new AppData { Type = AppDataTypes.AppFeatures, Action = AppDataActions.Change } };
            data.UserAccess = new UserAccess { NWPublisherAppAccess = ViewAccessTypes.Edit };

            Assert.False(new AppSendDataViewModel(data).SendAppData.CanExecute(null));
        }
    }
}
