/*
 * Tests the CSV import of DataImporterCSV. Each test writes a one-row file with a header line into
 * a fresh temporary folder through DataFixture, imports it, and checks that the error text is
 * empty and that exactly one record comes back with the expected fields.
 */
using System.Runtime.Serialization;
using JW_Scheduler.DataConnection;
using JW_Scheduler.Models;
using Xunit;
using static JW_Scheduler.UI_Objects.Enums;

namespace JW_Scheduler.Tests.Data
{
    public class CsvImportTests
    {
        [Fact]
        public void ImportPublicSpeakers_ReturnsTheRows()
        {
            string file = DataFixture.WriteFile(DataFixture.NewFolder(), "speakers.csv",
                "Congregation,FirstName,LastName,PublicTalksCanGive\n" +
                "Westside,Peter,Black,1;5;12\n");

            // The semicolon-separated talk list is expected back exactly as written in
            // PublicTalksCanGive.
            var (error, speakers) = DataImporterCSV.ImportPublicSpeakersFromCSV(file);

            Assert.Equal("", error);
            var speaker = Assert.Single(speakers);
            Assert.Equal("Westside", speaker.Congregation);
            Assert.Equal("Black", speaker.LastName);
            Assert.Equal("1;5;12", speaker.PublicTalksCanGive);
        }

        /// <summary>
        /// A Phone column fills the cell phone when the file has no PhoneCell column; "M" is male;
        /// "Overseer" makes a group overseer.
        /// </summary>
        [Fact]
        public void ImportPersons_RowRules()
        {
            string file = DataFixture.WriteFile(DataFixture.NewFolder(), "persons.csv",
                "Name,Phone,Gender,GroupResponsibility\n" +
                "John Smith,555-1234,M,Overseer\n");
            // The data object is built without running any constructor, so every one of its fields
            // starts at its default value.
            var data = (JWSchedulerDataObject)FormatterServices.GetUninitializedObject(typeof(JWSchedulerDataObject));

            var (error, persons) = DataImporterCSV.ImportPersonsFromCSV(file, data);

            Assert.Equal("", error);
            var person = Assert.Single(persons);
            Assert.Equal("555-1234", person.PhoneCell);
            Assert.Equal(Gender.Male, person.Gender);
            Assert.Equal(GroupResponsibilities.Overseer, person.GroupResponsibility);
        }
    }
}
