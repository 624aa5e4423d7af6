using JW_Scheduler.DataConnection;
using Xunit;

namespace JW_Scheduler.Tests.Data
{
    public class ProgramDataTests
    {
        /// <summary>
        /// The start of the program (JWSchedulerDataObject.LoadConfig, LoadLanguages and
        /// LoadProgramUI) reads the shipped Config.json and ProgramData of the default language "E" through FileReader: each file is
        /// found beside the program and reads into its list.
        /// </summary>
        [Fact]
        public void ShippedProgramData_LoadsThroughFileReader()
        {
            var fileReader = new FileReader(null);

            Assert.NotNull(fileReader.LoadConfig());

            var (languagesLoaded, languagesError, languages) = fileReader.LoadLanguages();
            Assert.True(languagesLoaded, languagesError);
            Assert.Contains(languages, x => x.Code == "E");

            var (uiLoaded, uiError, programUI) = FileReader.LoadProgramUI("E");
            Assert.True(uiLoaded, uiError);
            Assert.NotNull(programUI);

            Assert.NotEmpty(fileReader.LoadTemplates());
            Assert.Contains(fileReader.LoadRegionData(), x => x.CountryCode == "US");
            Assert.NotEmpty(fileReader.LoadTips("E"));
            Assert.NotNull(fileReader.LoadStudyNumbers("E"));
            Assert.NotNull(FileReader.LoadOutlines("E"));
            Assert.NotNull(fileReader.LoadInbuiltLiteratureItems("E"));
        }
    }
}
