using Google.Cloud.Firestore;
using JW_Scheduler.DataConnection;
using JW_Scheduler.Models;
using JW_Scheduler.ViewModels;
using System.Collections.Generic;
using System.Collections.ObjectModel;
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
        /// The send-data screen's send: the queued congregation change, person and removed
        /// assignment reach the app's store and leave the queue; a group change, which has no
        /// object to be sent with, stays queued.
        /// </summary>
        [Fact]
        public async Task SendAppData_WritesTheQueueToTheStoreAndClearsWhatWasSent()
        {
            // The constructor loads the program's files, so the data object is made empty and filled by hand.
            var data = (JWSchedulerDataObject)FormatterServices.GetUninitializedObject(typeof(JWSchedulerDataObject));
            data.Congregation = new Congregation { ID = "119-482-107", AppEnabled = true, CongregationPIN = "234567" };
            data.Persons = new ObservableCollection<Person> { new Person { PersonID = 7, FirstName = "Anna", LastName = "Berg", Privilege = Privilege.PUB } };
            data.OtherGroups = new ObservableCollection<OtherGroup>();
            data.CLMAssignments = new ObservableCollection<CLMAssignment>();
            data.Assignments = new ObservableCollection<Assignment>();
            data.Devices = new ObservableCollection<Device>();
            var groupChange = new AppData { Type = AppDataTypes.FieldServiceGroup, Action = AppDataActions.New, GroupID = 1 };
            data.AppDataList = new List<AppData>
            {
                new AppData { Type = AppDataTypes.AppFeatures, Action = AppDataActions.Change },
                new AppData { Type = AppDataTypes.Person, Action = AppDataActions.PersonRefresh, PersonID = 7 },
                new AppData { Type = AppDataTypes.CLMAssignment, Action = AppDataActions.Remove, DataID = 5, PersonID = 7 },
                groupChange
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
            Assert.Equal(3, sent.Count);
            Assert.Same(groupChange, Assert.Single(data.AppDataList));
            Assert.True((await congregation.Collection("congregationObjects").Document("1").GetSnapshotAsync()).ContainsField("f"));
            Assert.Equal("ANNA", (await congregation.Collection("personObjects").Document("7").GetSnapshotAsync()).GetValue<string>("fN"));
            Assert.False((await congregation.Collection("clmAssignments").Document("5").GetSnapshotAsync()).Exists);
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
