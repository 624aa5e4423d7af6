using JW_Scheduler.DataConnection;
using Xunit;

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

            var (error, speakers) = DataImporterCSV.ImportPublicSpeakersFromCSV(file);

            Assert.Equal("", error);
            var speaker = Assert.Single(speakers);
            Assert.Equal("Westside", speaker.Congregation);
            Assert.Equal("Black", speaker.LastName);
            Assert.Equal("1;5;12", speaker.PublicTalksCanGive);
        }
    }
}
