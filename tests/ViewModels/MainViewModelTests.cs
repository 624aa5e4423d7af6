using JW_Scheduler.Models;
using JW_Scheduler.ViewModels;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using Xunit;

namespace JW_Scheduler.Tests.ViewModels
{
    public class MainViewModelTests
    {
        /// <summary>
        /// The restore runs only when HasDataToRestore is true: with every flag off it is false, and
        /// each single Restore flag (the publisher report year and month are selectors, not flags)
        /// turns it true.
        /// </summary>
        [Fact]
        public void HasDataToRestore_IsTrueForEachRestoreFlagAlone()
        {
            MethodInfo hasDataToRestore = typeof(MainViewModel).GetMethod("HasDataToRestore", BindingFlags.Instance | BindingFlags.NonPublic);
            PropertyInfo[] restoreFlags = typeof(MainViewModel).GetProperties().Where(x => x.Name.StartsWith("Restore") && x.PropertyType == typeof(bool)).ToArray();
            Assert.True(restoreFlags.Length > 20);

            // The constructor loads the program data and hooks the main window, so it is skipped.
            var empty = (MainViewModel)FormatterServices.GetUninitializedObject(typeof(MainViewModel));
            Assert.False((bool)hasDataToRestore.Invoke(empty, null));

            foreach (PropertyInfo restoreFlag in restoreFlags)
            {
                var mainViewModel = (MainViewModel)FormatterServices.GetUninitializedObject(typeof(MainViewModel));
                restoreFlag.SetValue(mainViewModel, true);
                Assert.True((bool)hasDataToRestore.Invoke(mainViewModel, null), restoreFlag.Name);
            }
        }

        /// <summary>
        /// The restore job starts from the RestoreData command, which is offered only once a kind
        /// of data is chosen to restore.
        /// </summary>
        [Fact]
        public void RestoreData_IsOfferedOnlyOnceAKindIsChosen()
        {
            var mainViewModel = (MainViewModel)FormatterServices.GetUninitializedObject(typeof(MainViewModel));
            Assert.False(mainViewModel.RestoreData.CanExecute(null));

            mainViewModel.RestorePersons = true;
            Assert.True(mainViewModel.RestoreData.CanExecute(null));
        }

        /// <summary>
        /// With no tip selected (the start-up tips were not shown), "Previous tip" shows the last
        /// tip, as "Next tip" shows the first.
        /// </summary>
        [Fact]
        public void NavigatePreviousTip_WithNoTipSelected_ShowsTheLastTip()
        {
            var data = (JWSchedulerDataObject)FormatterServices.GetUninitializedObject(typeof(JWSchedulerDataObject));
            data.Tips = new List<Tip> { new Tip { Heading = "First" }, new Tip { Heading = "Last" } };
            var mainViewModel = (MainViewModel)FormatterServices.GetUninitializedObject(typeof(MainViewModel));
            typeof(MainViewModel).GetField("<JWSchedulerDataObject>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(mainViewModel, data);

            mainViewModel.NavigatePreviousTip.Execute(null);

            Assert.Equal("Last", data.SelectedTip.Heading);
        }
    }
}