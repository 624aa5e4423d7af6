using JW_Scheduler.DataConnection;
using JW_Scheduler.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using Xunit;

namespace JW_Scheduler.Tests.Speakers
{
    public class SpeakerSharingFaultsTests
    {
        /// <summary>
        /// The own congregation's speaker record carries the name, e-mail and mobile of the
        /// coordinator of the body of elders and of the public talk coordinator, which enabling
        /// speaker sharing requires, and the circuit's name.
        /// </summary>
        [Fact]
        public void CreateMyPublicSpeakerCongregation_TakesTheCoordinatorsDetails()
        {
            // The data object's constructor loads the program data, so it is skipped.
            var data = (JWSchedulerDataObject)FormatterServices.GetUninitializedObject(typeof(JWSchedulerDataObject));
            data.Congregation = new Congregation { ID = "north-id", Name = "North", CircuitID = "c-1", COBEPersonID = 3, PublicTalkCoordinatorPersonID = 4 };
            data.Circuits = new ObservableCollection<Circuit> { new Circuit { ID = "c-1", Name = "B-1" } };
            data.Persons = new ObservableCollection<Person>
            {
                new Person { PersonID = 3, FirstName = "Abel", LastName = "Berg", Email = "abel@example.org", PhoneCell = "555-0103", PhoneHome = "555-0900" },
                new Person { PersonID = 4, FirstName = "Carl", LastName = "Dahl", Email = "carl@example.org", PhoneCell = "555-0104" }
            };

            data.CreateMyPublicSpeakerCongregation();

            PublicSpeakerCongregation mine = data.MyPublicSpeakerCongregation;
            Assert.Equal(("Abel Berg", "abel@example.org", "555-0103"), (mine.COBEName, mine.COBEEmail, mine.COBEPhone));
            Assert.Equal(("Carl Dahl", "carl@example.org", "555-0104"), (mine.PTCName, mine.PTCEmail, mine.PTCPhone));
            Assert.Equal("B-1", mine.CircuitName);
        }

        /// <summary>
        /// A shared speaker whose one unavailable period now ends on another day has that period
        /// taken over locally when the circuit's data is read.
        /// </summary>
        [Fact]
        public void UpdateCongregationAndPublicSpeakers_TakesTheChangedSinglePeriod()
        {
            var data = (JWSchedulerDataObject)FormatterServices.GetUninitializedObject(typeof(JWSchedulerDataObject));
            data.Circuits = new ObservableCollection<Circuit> { new Circuit { ID = "c-1", Name = "B-1" } };
            data.PublicSpeakerCongregations = new ObservableCollection<PublicSpeakerCongregation> { new PublicSpeakerCongregation { ID = "south-id", Name = "South", CircuitID = "c-1" } };
            var local = new Person { CongregationID = "south-id", PersonID = 7, FirstName = "Eli" };
            local.UnavailablePeriods.Add(new UnavailablePeriod { FromDate = new DateTime(2030, 3, 1), ToDate = new DateTime(2030, 3, 10) });
            data.PublicSpeakers = new ObservableCollection<Person> { local };
            var remote = new Person { CongregationID = "south-id", PersonID = 7, FirstName = "Eli" };
            remote.UnavailablePeriods.Add(new UnavailablePeriod { FromDate = new DateTime(2030, 3, 1), ToDate = new DateTime(2030, 3, 20) });

            typeof(PublicSpeakerSharingConnector).GetMethod("UpdateCongregationAndPublicSpeakers", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(new PublicSpeakerSharingConnector(data), new object[] { new PublicSpeakerCongregation { ID = "south-id", Name = "South", CircuitID = "c-1", CircuitName = "B-1" }, new List<Person> { remote } });

            Assert.Equal(new DateTime(2030, 3, 20), local.UnavailablePeriods.Single().ToDate);
        }
    }
}
