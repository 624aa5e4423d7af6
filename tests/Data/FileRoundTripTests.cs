using System.Collections.Generic;
using System.IO;
using System.Linq;
using JW_Scheduler.DataConnection;
using JW_Scheduler.Models;
using Xunit;

namespace JW_Scheduler.Tests.Data
{
    public class FileRoundTripTests
    {
        [Fact]
        public void WrittenCongregationDataIsReadBack()
        {
            var data = DataFixture.NewDataObject();
            string folder = DataFixture.NewFolder();
            var writer = new FileWriter(data);
            var reader = new FileReader(data);

            Assert.True(writer.WriteCongregation(folder, new Congregation { ID = "ABC-123", Name = "Riverside", LanguageCode = "E" }));
            Assert.True(writer.WritePersons(folder, new List<Person> { new Person { PersonID = 5, FirstName = "Mary", LastName = "Smith" } }));
            Assert.True(writer.WriteFieldServiceGroups(folder, new List<FieldServiceGroup> { new FieldServiceGroup { ID = 3, Name = "North" } }));

            Assert.Equal("Riverside", reader.LoadCongregation(folder).Name);
            var person = Assert.Single(reader.LoadPersons(folder));
            Assert.Equal(5, person.PersonID);
            Assert.Equal("Smith", person.LastName);
            Assert.Equal("North", Assert.Single(reader.LoadFieldServiceGroups(folder)).Name);
            // The files hold encrypted text, not the names in the clear.
            Assert.DoesNotContain("Smith", File.ReadAllText(Directory.GetFiles(folder).First(f => f.EndsWith(UI_Objects.ProgramConstants.MEMBERS_NEW_FILENAME))));
        }

        [Fact]
        public void DataWrittenWithAnotherKeyIsNotRead()
        {
            var data = DataFixture.NewDataObject();
            string folder = DataFixture.NewFolder();
            new FileWriter(data).WritePersons(folder, new List<Person> { new Person { PersonID = 5, FirstName = "Mary" } });

            var other = DataFixture.NewDataObject();
            other.Config.DATA_KEY = "another key";

            Assert.Empty(new FileReader(other).LoadPersons(folder));
        }

        [Fact]
        public void ExportedPublicSpeakersAreImportedBack()
        {
            var data = DataFixture.NewDataObject();
            string file = Path.Combine(DataFixture.NewFolder(), "speakers.zip");

            Assert.True(new FileWriter(data).ExportPublicSpeakers(
                new List<PublicSpeakerCongregation> { new PublicSpeakerCongregation { ID = "200001", Name = "Westside" } },
                new List<Person> { new Person { PersonID = 200005, FirstName = "Peter", LastName = "Black" } }, file));

            var (message, congregations, speakers) = new FileReader(data).ImportNeighborCongregationsAndPublicSpeakers(file, data);

            Assert.Equal("", message);
            Assert.Equal("Westside", Assert.Single(congregations).Name);
            Assert.Equal("Black", Assert.Single(speakers).LastName);
        }
    }
}
