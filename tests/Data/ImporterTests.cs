/*
 * Checks the private static GetSchoolPartType of DataImporterCLMExplorer through reflection, since
 * it cannot be called directly.
 */
using System.Reflection;
using JW_Scheduler.DataConnection;
using Xunit;
using static JW_Scheduler.UI_Objects.Enums;

namespace JW_Scheduler.Tests.Data
{
    public class ImporterTests
    {
        /// <summary>
        /// The congregation study is no student part; a student Bible study is.
        /// </summary>
        [Fact]
        public void CLMExplorerSchedule_CongregationBibleStudyIsNonSchool()
        {
            MethodInfo getSchoolPartType = typeof(DataImporterCLMExplorer).GetMethod("GetSchoolPartType", BindingFlags.Static | BindingFlags.NonPublic);

            // "Congregation Bible Study" must map to NonSchool even though it contains "Bible
            // Study", which on its own maps to BS.
            Assert.Equal(SchoolPartTypes.NonSchool, getSchoolPartType.Invoke(null, new object[] { "Congregation Bible Study" }));
            Assert.Equal(SchoolPartTypes.BS, getSchoolPartType.Invoke(null, new object[] { "Bible Study" }));
        }
    }
}
