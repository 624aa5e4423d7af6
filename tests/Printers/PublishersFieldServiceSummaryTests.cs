using JW_Scheduler.Models;
using JW_Scheduler.ReportPrinters.Secretary;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;
using Xunit;
using static JW_Scheduler.UI_Objects.Enums;

namespace JW_Scheduler.Tests.Printers
{
    public class PublishersFieldServiceSummaryTests
    {
        /// <summary>
        /// A regular pioneer with a start date and no report in the chosen months gets no pioneer
        /// label, and the report goes on: the start date is compared with the first report only
        /// when there is one.
        /// </summary>
        [Fact]
        public void GetPioneerString_RegularPioneerWithStartDateAndNoReport_GivesNoLabel()
        {
            var data = (JWSchedulerDataObject)FormatterServices.GetUninitializedObject(typeof(JWSchedulerDataObject));
            var printer = new PublishersFieldServiceSummaryPrinter(data);
            var person = new Person { PioneerStatus = PioneerStatusTypes.RegularPioneer, DateOfRP = new DateTime(2024, 9, 1) };

            var label = typeof(PublishersFieldServiceSummaryPrinter).GetMethod("GetPioneerString", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(printer, new object[] { person, new List<PublisherReport>() });

            Assert.Equal("", label);
        }
    }
}
