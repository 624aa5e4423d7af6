using System.Linq;
using JW_Scheduler.DataConnection;
using Xunit;
using static JW_Scheduler.UI_Objects.Enums;

namespace JW_Scheduler.Tests.Data
{
    public class CsvImportTests
    {
        [Fact]
        public void ImportPersons_ReadsNamesAndCreatesNamedGroups()
        {
            var data = DataFixture.NewDataObject();
            string file = DataFixture.WriteFile(DataFixture.NewFolder(), "persons.csv",
                "Name,Gender,GroupName,Active\n" +
                "Mary Ann Smith,female,North,true\n" +
                "John Doe,male,North,false\n");

            var (error, persons) = DataImporterCSV.ImportPersonsFromCSV(file, data);

            Assert.Equal("", error);
            Assert.Equal(2, persons.Count);
            Assert.Equal("Mary", persons[0].FirstName);
            Assert.Equal("Ann Smith", persons[0].LastName);
            Assert.Equal(Gender.Male, persons[1].Gender);
            Assert.True(persons[0].Active);
            // One group named North is created and both persons are put in it.
            var north = Assert.Single(data.FieldServiceGroups.Where(g => g.Name == "North"));
            Assert.All(persons, p => Assert.Equal(north.ID, p.FieldServiceGroupID));
        }

        [Fact]
        public void ImportPersons_MapsShortGenderOverseerAndAuxiliaryHall()
        {
            var data = DataFixture.NewDataObject();
            string file = DataFixture.WriteFile(DataFixture.NewFolder(), "persons.csv",
                "FirstName,LastName,Gender,GroupResponsibility,AllowedHall\n" +
                "Paul,Brown,M,Overseer,AuxOnly\n" +
                "Tom,Green,M,Assistant,MainOnly\n");

            var (error, persons) = DataImporterCSV.ImportPersonsFromCSV(file, data);

            Assert.Equal("", error);
            Assert.Equal(Gender.Male, persons[0].Gender);
            Assert.Equal(GroupResponsibilities.Overseer, persons[0].GroupResponsibility);
            Assert.Equal(GroupResponsibilities.Assistant, persons[1].GroupResponsibility);
            Assert.Equal(2, persons[0].AllowedHall);
            Assert.Equal(1, persons[1].AllowedHall);
        }

        [Fact]
        public void ImportPublicSpeakers_ReturnsTheRows()
        {
            string file = DataFixture.WriteFile(DataFixture.NewFolder(), "speakers.csv",
                "Congregation,FirstName,LastName,PublicTalksCanGive\n" +
                "Westside,Peter,Black,1;5;12\n");

            var (error, speakers) = DataImporterCSV.ImportPublicSpeakersFromCSV(file);

            Assert.Equal("", error);
            var speaker = Assert.Single(speakers);
            Assert.Equal("Westside", speaker.Congregation);
            Assert.Equal("Black", speaker.LastName);
            Assert.Equal("1;5;12", speaker.PublicTalksCanGive);
        }
    }
}
