using Flurl.Http.Testing;
using Google.Cloud.Firestore;
using JW_Scheduler.DataConnection;
using JW_Scheduler.Models;
using JW_Scheduler.ViewModels;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using Xunit;
using static JW_Scheduler.UI_Objects.Enums;

namespace JW_Scheduler.Tests.Speakers
{
    public class SpeakersAndLiteratureTests
    {
        /// <summary>
        /// Asking to join a circuit from the sharing congregations pane puts this congregation in the
        /// circuit's public list on the sharing store, where the circuit's congregations read it back
        /// as requested, and marks the circuit requested here so that the next connect goes to it.
        /// </summary>
        [Fact]
        public async Task JoinCircuit_ListsTheCongregationAsRequestedInTheCircuit()
        {
            // The data object's constructor loads the program data, so it is skipped.
            var data = (JWSchedulerDataObject)FormatterServices.GetUninitializedObject(typeof(JWSchedulerDataObject));
            data.Config = new Config();
            data.Congregation = new Congregation { ID = "north-id", Name = "North", CircuitID = "c-1", PublicSpeakerSharingEnabled = true };
            data.MyPublicSpeakerCongregation = new PublicSpeakerCongregation { ID = "north-id", Name = "North", CircuitID = "c-1", COBEName = "Abel" };
            data.Circuits = new ObservableCollection<Circuit> { new Circuit { ID = "c-2", Name = "B-2", Status = CircuitStatus.NotRequested } };
            data.PublicSpeakerSharingConnector = new PublicSpeakerSharingConnector(data);

            // The sharing store, as the connector has it once connected: circuit c-2 with one member.
            FirestoreDb db = FirestoreDb.Create("speaker-sharing-" + Guid.NewGuid().ToString("N"));
            typeof(PublicSpeakerSharingConnector).GetField("db", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(data.PublicSpeakerSharingConnector, db);
            await db.Collection("circuits").Document("c-2").Collection("public").Document("south-id").SetAsync(new { name = "South", status = 3 });

            var viewModel = new PublicSpeakerSharingCongregationsViewModel(data);
            viewModel.SelectedCircuit = new Circuit { ID = "c-2", Name = "B-2", Status = CircuitStatus.NotRequested };
            Assert.Equal(CircuitStatus.Approved, viewModel.CircuitCongregations.Single().Status);

            viewModel.JoinCircuit.Execute(null);

            Assert.Equal("", viewModel.ErrorMessage);
            Assert.Equal(CircuitStatus.Requested, data.Circuits.Single().Status);
            PublicSpeakerCongregation joined = viewModel.CircuitCongregations.Single(x => x.ID == "north-id");
            Assert.Equal(CircuitStatus.Requested, joined.Status);
            Assert.Equal("North", joined.Name);
            Assert.Equal("Abel", joined.COBEName);
        }

        /// <summary>
        /// When the sharing function replies with a token, Connect hands the token on to sign in
        /// to the sharing store (which the stand-in here refuses) instead of failing before it.
        /// </summary>
        [Fact]
        public async Task Connect_HandsTheRepliedTokenOnToSignIn()
        {
            var data = (JWSchedulerDataObject)FormatterServices.GetUninitializedObject(typeof(JWSchedulerDataObject));
            data.Config = new Config { FIREBASE_JW_SCHEDULER_PUBLIC_TALK_SHARING_FUNCTION = "https://sharing.example/auth" };
            data.Congregation = new Congregation { ID = "north-id", Name = "North", CircuitID = "c-1" };
            data.Circuits = new ObservableCollection<Circuit>();
            using (var http = new HttpTest())
            {
                http.RespondWithJson(new { result = "CREATE", token = "token-1" });

                var (_, message) = await new PublicSpeakerSharingConnector(data).Connect(new Circuit { ID = "c-1", Name = "B-1" });

                Assert.Contains("Sign-in failed", message);
            }
        }
    }
}
