using JW_Scheduler.Models;
using JW_Scheduler.ViewModels.Printing;
using Xunit;
using static JW_Scheduler.UI_Objects.Enums;

namespace JW_Scheduler.Tests.ViewModels
{
    /// <summary>
    /// Save and Print picks the template for the chosen report: the one used last for that
    /// report, else the one of the configured paper size.
    /// </summary>
    public class RestSaveAndPrintViewModelTests
    {
        private static JWSchedulerDataObject DataWithDutiesTemplates()
        {
            var data = new JWSchedulerDataObject();
            data.Templates.Add(new Template { Type = "DutiesSchedule", Name = "Letter Portrait", FilePath = "Letter Portrait.docx" });
            data.Templates.Add(new Template { Type = "DutiesSchedule", Name = "A4 Portrait", FilePath = "A4 Portrait.docx" });
            data.Templates.Add(new Template { Type = "DutiesSchedule", Name = "A4 Columns", FilePath = "A4 Columns.docx" });
            data.Templates.Add(new Template { Type = "CleaningSchedule", Name = "A4 Cleaning", FilePath = "A4 Cleaning.docx" });
            return data;
        }

        [Fact]
        public void ChoosingAReportSelectsItsLastUsedTemplate()
        {
            var data = DataWithDutiesTemplates();
            data.Settings.LastDutiesSchedule = "A4 Columns";
            var vm = new SaveAndPrintViewModel(data);

            vm.SelectedReportType = ReportTypes.DutiesSchedule;

            Assert.Equal("A4 Columns", vm.SelectedTemplate.Name);
            Assert.Equal(3, vm.TemplatesAvailable.Count);
        }

        [Fact]
        public void WithoutALastUsedTemplateThePaperSizeDecides()
        {
            var data = DataWithDutiesTemplates();
            data.Settings.PaperSize = 1;
            var vm = new SaveAndPrintViewModel(data);

            vm.SelectedReportType = ReportTypes.DutiesSchedule;

            Assert.Equal("A4 Portrait", vm.SelectedTemplate.Name);
        }
    }
}
