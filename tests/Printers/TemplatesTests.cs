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

        /// <summary>
        /// The midweek meeting printers remove rows and tables of their shipped template by fixed
        /// indexes and fill its placeholders; a template short of a row or table makes the printer
        /// fail in its catch, and a missing placeholder leaves the part out of the printout.
        /// </summary>
        [Fact]
        public void MidweekMeetingTemplates_HoldTheRowsTablesAndPlaceholdersTheirPrintersUse()
        {
            var templates = new FileReader(null).LoadTemplates();
            Spire.Doc.Document Load(string type)
            {
                var document = new Spire.Doc.Document();
                document.LoadFromFile(templates.First(t => t.Type == type && !t.Custom).FilePath);
                return document;
            }

            // LifeAndMinistrySchedulePrinter ("1 Week"): week table 1, a visit week removes row 20.
            var schedule = Load("LifeAndMinistrySchedule");
            Assert.Equal(21, schedule.Sections[0].Tables[1].Rows.Count);
            // ChairmanOutlinePrinter removes rows 19, 14, 13 and 7 of table 1.
            var outline = Load("ChairmanOutline");
            Assert.True(outline.Sections[0].Tables[1].Rows.Count > 19);
            // SchoolWorksheetsPrinter removes tables 5 and 4.
            var worksheets = Load("SchoolWorksheets");
            Assert.Equal(6, worksheets.Sections[0].Tables.Count);
            // AssignmentSlipsPrinter ("_1") ticks cells 0 and 2 of table 2 and cell 0 of table 3, rows 0-2.
            var slips = Load("AssignmentSlips");
            Assert.Equal(4, slips.Sections[0].Tables[2].Rows[2].Cells.Count);
            Assert.Equal(3, slips.Sections[0].Tables[3].Rows.Count);

            Assert.All(new[] { "<CHAIRMANW1>", "<BRW1S1_MEM>", "<AP4W1S2_MEM>", "<LP2W1_MEM>", "<CBSW1_MEMS>" }, x => Assert.Equal(1, schedule.Replace(x, "", true, true)));
            Assert.All(new[] { "<CHAIRMAN_MEM>", "<AP1_MEMS>", "<CBS_READER_MEM>", "<NEXT_WEEK_AUX2>" }, x => Assert.Equal(1, outline.Replace(x, "", true, true)));
            Assert.All(new[] { "<COUNSELOR_MEM>", "<READING_MEM>", "<AP4_COUNSEL>" }, x => Assert.Equal(1, worksheets.Replace(x, "", true, true)));
            Assert.All(new[] { "<NAME_TEXT1>", "<ASSISTANT_TEXT1>", "<DATE_TEXT1>", "<ADDITIONAL_TEXT1>", "<OTHER_TEXT1>" }, x => Assert.Equal(1, slips.Replace(x, "", true, true)));
        }
    }
}
