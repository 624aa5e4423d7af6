using JW_Scheduler.DataConnection;
using System;
using System.Linq;
using Xunit;
using static JW_Scheduler.UI_Objects.Enums;

namespace JW_Scheduler.Tests.Printers
{
    /// <summary>
    /// The printers themselves cannot run here: each shows its error window through WPF in its
    /// catch blocks, and WPF does not load under Mono. What the program needs from outside the
    /// printers is a shipped template for every report it offers.
    /// </summary>
    public class TemplatesTests
    {
        /// <summary>
        /// Save and Print lists the templates whose Type is the report type's name; every report
        /// with a printer must find at least one shipped template through FileReader.LoadTemplates
        /// (which reads only the template folders, so it needs no data object).
        /// </summary>
        [Fact]
        public void LoadTemplates_FindsAShippedTemplateForEveryReportType()
        {
            var templates = new FileReader(null).LoadTemplates();

            // NotSelected is no report, PersonsNoReport has no printer, and the circuit overseer's
            // publisher cards use the S21PublisherCards templates.
            var missing = Enum.GetValues(typeof(ReportTypes)).Cast<ReportTypes>()
                .Where(x => x != ReportTypes.NotSelected && x != ReportTypes.PersonsNoReport && x != ReportTypes.S21PublisherCardsForCO)
                .Where(x => !templates.Any(t => t.Type == x.ToString() && !t.Custom && System.IO.File.Exists(t.FilePath)))
                .ToList();

            Assert.Empty(missing);
        }

        /// <summary>
        /// The name is the file name before the first underscore: the default template is picked
        /// by paper size from it ("A4" or "Letter"), the public speakers export looks for an "A4"
        /// PublicSpeakersList template, and "_1" after the name selects one slip per page.
        /// </summary>
        [Fact]
        public void LoadTemplates_NamesTemplatesBeforeTheUnderscore()
        {
            var templates = new FileReader(null).LoadTemplates();

            Assert.Contains(templates, t => t.Type == "PublicSpeakersList" && t.Name.Contains("A4"));
            Assert.Contains(templates, t => t.Type == "AssignmentSlips" && t.Name == "A4" && t.FilePath.EndsWith("A4_1.docx"));
        }
    }
}
