using JW_Scheduler.Models;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using Xunit;
using static JW_Scheduler.UI_Objects.Enums;

namespace JW_Scheduler.Tests.ViewModels
{
    public class StartAndMeTests
    {
        // The constructor loads the program's files, so the data object is made without it and
        // given only the fields each test needs.
        private static JWSchedulerDataObject DataObject(params (string field, object value)[] fields)
        {
            var dataObject = (JWSchedulerDataObject)FormatterServices.GetUninitializedObject(typeof(JWSchedulerDataObject));
            foreach (var (field, value) in fields)
                typeof(JWSchedulerDataObject).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(dataObject, value);
            return dataObject;
        }

        /// <summary>
        /// A congregation exported for the circuit overseer gets the CO version only with a key
        /// the check accepts; the export flag with no key leaves the program expired.
        /// </summary>
        [Fact]
        public void ProgramStatus_ExportedForCOPassesOnlyWithAnAcceptedKey()
        {
            var congregation = new Congregation { ExportedForCO = true };
            Assert.Equal(ProgramStatusTypes.Expired, DataObject(("_congregation", congregation), ("_registrationKey", new RegistrationKey())).ProgramStatus);

            var key = new RegistrationKey { Type = RegistrationKeyTypes.CongregationStandard, ExpiryDate = DateTime.Now.AddDays(10) };
            Assert.Equal(ProgramStatusTypes.COVersion, DataObject(("_congregation", congregation), ("_registrationKey", key)).ProgramStatus);
        }

        /// <summary>
        /// Clearing the literature (before a congregation is opened, or from the sharing logs)
        /// removes the congregation's own items and keeps the built-in list, which no data file
        /// brings back.
        /// </summary>
        [Fact]
        public void ClearAllLiteratureItems_KeepsTheBuiltInItems()
        {
            var items = new ObservableCollection<LiteratureItem> { new LiteratureItem { ID = 1, Inbuilt = true }, new LiteratureItem { ID = 2 } };
            var dataObject = DataObject(("_literatureItems", items), ("_lastUpdatedRecord", new LastUpdatedRecord()));

            dataObject.ClearAllLiteratureItems();

            Assert.Equal(new[] { 1 }, dataObject.LiteratureItems.Select(x => x.ID));
        }

        /// <summary>
        /// Loading the connections makes the licence server connector that the registration
        /// refresh asks (the refresh itself reads Settings, which needs WPF).
        /// </summary>
        [Fact]
        public async System.Threading.Tasks.Task LoadLicenseServerConnection_MakesTheConnector()
        {
            var dataObject = DataObject(("_config", new JW_Scheduler.DataConnection.Config()));

            await dataObject.LoadLicenseServerConnectionAsync();

            Assert.NotNull(dataObject.LicenseServerConnector);
        }
    }
}
