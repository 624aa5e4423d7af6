using JW_Scheduler.Models;
using JW_Scheduler.ViewModels.Printing;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using Xunit;
using static JW_Scheduler.UI_Objects.Enums;

namespace JW_Scheduler.Tests.ViewModels
{
    public class SaveAndPrintMonthsTests
    {
        /// <summary>
        /// The month list of the meeting program reports offers each month of each year: March
        /// of two years gives two entries.
        /// </summary>
        [Fact]
        public void SetMonths_ListsTheSameMonthOfTwoYearsTwice()
        {
            // The constructors load the program data and read Settings, so both are skipped. The
            // years lie in the past, so no month is preselected (that would build the week list).
            var data = (JWSchedulerDataObject)FormatterServices.GetUninitializedObject(typeof(JWSchedulerDataObject));
            data.MeetingsProgramLanguage = new List<Meeting> { new Meeting { Date = new DateTime(2022, 3, 7) }, new Meeting { Date = new DateTime(2021, 3, 8) } };
            var viewModel = (SaveAndPrintViewModel)FormatterServices.GetUninitializedObject(typeof(SaveAndPrintViewModel));
            typeof(SaveAndPrintViewModel).GetField("<JWSchedulerDataObject>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(viewModel, data);
            typeof(SaveAndPrintViewModel).GetField("_selectedReportType", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(viewModel, ReportTypes.WeeklyOverview);
            viewModel.MonthsList = new ObservableCollection<Month>();

            typeof(SaveAndPrintViewModel).GetMethod("SetMonths", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(viewModel, null);

            Assert.Equal(new[] { 2022, 2021 }, viewModel.MonthsList.Select(x => x.Date.Year));
        }
    }
}
