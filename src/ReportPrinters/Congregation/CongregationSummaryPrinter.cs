/*
 * Builds a congregation summary report from a Word template. It loads the template with Spire.Doc
 * and swaps text placeholders for localized labels and header values. It then fills four tables
 * with figures for the selected month and for 3-, 6- and 12-month windows ending at it, and saves
 * the result as Word, PDF, XPS or a PNG image. Every figure comes from the shared
 * JWSchedulerDataObject given to the constructor: its monthly congregation field service reports,
 * meeting attendance records and person list. CurrentProgress on that same object is reset and
 * then advanced as each stage finishes. SaveSchedule returns true when it reaches the end, and on
 * any exception it shows a modal error window on the UI thread and returns false.
 */
using JW_Scheduler.Models;
using static JW_Scheduler.UI_Objects.Enums;
using JW_Scheduler.Views.OtherViews;
using Spire.Doc;
using Spire.Doc.Documents;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows;

namespace JW_Scheduler.ReportPrinters.Congregation
{
    /// <summary>
    /// Holds no state of its own besides the data object. Each SaveSchedule call loads a fresh copy
    /// of the template, so repeated calls don't carry figures from one report into the next.
    /// </summary>
    internal class CongregationSummaryPrinter
    {
        /// <summary>
        /// Source of every figure and label the report prints: the field service reports,
        /// attendance records, persons, congregation, settings and the language objects. The
        /// printer only reads it, except for CurrentProgress, which it writes.
        /// </summary>
        private readonly JWSchedulerDataObject JWSchedulerDataObject;

        /// <summary>
        /// Stores the data object unchecked. A null argument surfaces only when SaveSchedule first
        /// touches it, and that happens inside its general catch.
        /// </summary>
        public CongregationSummaryPrinter(JWSchedulerDataObject jwSchedulerDataObject)
        {
            JWSchedulerDataObject = jwSchedulerDataObject;
        }

        /// <summary>
        /// selectedMonth.Date anchors every window. The template is read from templateFilePath and
        /// the filled document is written to outputFile, and fileFormat picks the writer at the
        /// end. Returns false only from the two catch blocks, and only after the user has closed
        /// the error window.
        /// </summary>
        public bool SaveSchedule(Month selectedMonth,
                                 string templateFilePath,
                                 string outputFile,
                                 ReportFileFormats fileFormat)
        {
            // Everything from loading the template to saving sits in this one try, so a failure at
            // any step ends the whole report. Such failures include a template with fewer tables
            // or rows than indexed below, an empty averaging window, or a failed write. Saving is
            // the last step, so no half-filled report is written by an earlier failure.
            try
            {
                // Reset first, so progress read from the shared object starts from zero on every
                // run, including after an earlier run that stopped partway.
                JWSchedulerDataObject.CurrentProgress = 0;
                // Added after each stage. There are five additions below: one after the header
                // replacements and one after each of the four tables. The value therefore stands
                // at about 83.33 when saving begins, and nothing here sets it higher.
                double progressStep = 16.666666666666668;

                Document document = new Document();
                // Loads the template into memory. The template file itself isn't written, since
                // the filled document goes to outputFile.
                document.LoadFromFile(templateFilePath);

                // combined report until month
                DateTime reportUntilMonth = selectedMonth.Date;

                // Each Replace uses case-sensitive, whole-word matching and replaces every
                // occurrence, so a placeholder may appear more than once in the template.
                document.Replace("<CONGREGATION_NAME>", JWSchedulerDataObject.Congregation.Name, true, true);
                document.Replace("<REPORT_NAME>", JWSchedulerDataObject.CongregationLanguageUI.CongregationSummary, true, true);
                // Formatted with the current thread culture, so this month name follows the system
                // language rather than CongregationLanguageUI.
                document.Replace("<PERIOD>", selectedMonth.Date.ToString("MMMM yyyy"), true, true);

                // The single-month column heading uses the numeric year-month form; a March
                // selection gives the four-digit year followed by -03.
                document.Replace("<THIS_MONTH>", reportUntilMonth.ToString("yyyy-MM"), true, true);
                // These are labels only. The window lengths themselves are the AddMonths(-3), (-6)
                // and (-12) offsets in the queries below, so renaming a heading doesn't change
                // what is averaged.
                document.Replace("<3_MONTH_AVG>", JWSchedulerDataObject.CongregationLanguageUI.ThreeMonthAvg, true, true);
                document.Replace("<6_MONTH_AVG>", JWSchedulerDataObject.CongregationLanguageUI.SixMonthAvg, true, true);
                document.Replace("<12_MONTH_AVG>", JWSchedulerDataObject.CongregationLanguageUI.TwelveMonthAvg, true, true);

                document.Replace("<TOTAL>", JWSchedulerDataObject.CongregationLanguageUI.Total, true, true);
                document.Replace("<PUBLISHERS>", JWSchedulerDataObject.CongregationLanguageUI.Publishers, true, true);
                document.Replace("<ACTIVE_PUBLISHERS>", JWSchedulerDataObject.CongregationLanguageUI.ActivePublishers, true, true);
                document.Replace("<INACTIVE_PUBLISHERS>", JWSchedulerDataObject.CongregationLanguageUI.InactivePublishers, true, true);
                document.Replace("<IRREGULAR_PUBLISHERS>", JWSchedulerDataObject.CongregationLanguageUI.IrregularPublishers, true, true);
                document.Replace("<UNBAPTIZED_PUBLISHERS>", JWSchedulerDataObject.CongregationLanguageUI.UnbaptisedPublishers, true, true);

                document.Replace("<CONGREGATION>", JWSchedulerDataObject.CongregationLanguageUI.Congregation, true, true);
                document.Replace("<ELDERS>", JWSchedulerDataObject.CongregationLanguageUI.Elders, true, true);
                document.Replace("<MINISTERIAL_SERVANTS>", JWSchedulerDataObject.CongregationLanguageUI.MinisterialServants, true, true);
                document.Replace("<BAPTIZED>", JWSchedulerDataObject.CongregationLanguageUI.Baptised, true, true);
                document.Replace("<DISFELLOWSHIPPED>", JWSchedulerDataObject.CongregationLanguageUI.Disfellowshipped, true, true);
                document.Replace("<NEW_INACTIVE>", JWSchedulerDataObject.CongregationLanguageUI.NewInactivePublishers, true, true);
                document.Replace("<REACTIVATED>", JWSchedulerDataObject.CongregationLanguageUI.ReactivatedPublishers, true, true);
                document.Replace("<FS_GROUPS>", JWSchedulerDataObject.CongregationLanguageUI.FieldServiceGroups, true, true);

                document.Replace("<MEETING_ATTENDANCE>", JWSchedulerDataObject.CongregationLanguageUI.MeetingAttendance, true, true);
                document.Replace("<MIDWEEK_MEETING>", JWSchedulerDataObject.CongregationLanguageUI.MidweekMeeting, true, true);
                document.Replace("<WEEKEND_MEETING>", JWSchedulerDataObject.CongregationLanguageUI.WeekendMeeting, true, true);

                document.Replace("<FIELD_SERVICE>", JWSchedulerDataObject.CongregationLanguageUI.FieldService, true, true);
                document.Replace("<AUXILIARY_PIONEERS>", JWSchedulerDataObject.CongregationLanguageUI.AuxiliaryPioneers, true, true);
                document.Replace("<REGULAR_PIONEERS>", JWSchedulerDataObject.CongregationLanguageUI.RegularPioneers, true, true);
                document.Replace("<SPECIAL_PIONEERS>", JWSchedulerDataObject.CongregationLanguageUI.SpecialPioneers, true, true);

                // Stamps the time the report was generated, not the selected month, using the
                // user's DateFormat setting.
                document.Replace("<PRINTED_DATE>", JWSchedulerDataObject.CongregationLanguageUI.Printed + " " + DateTime.Now.ToString(JWSchedulerDataObject.Settings.DateFormat), true, true);
                // First progress step, taken once all placeholder text is in place.
                JWSchedulerDataObject.CurrentProgress += progressStep;

                // Tables are taken by position: Tables[1] here, then 2, 3 and 4 for the
                // congregation, attendance and field service blocks; Tables[0] is never filled.
                // Reordering tables in the template moves numbers into the wrong block. In each
                // table only rows from 1 upward and cells 1 to 4 are written: cell 1 holds the
                // selected month, and cells 2, 3 and 4 hold the 3-, 6- and 12-month windows.
                Table publishersTable = document.Sections[0].Tables[1] as Table;

                // The single-month value comes from the report dated exactly on the selected
                // month's date, compared as whole days. A month with no report yet shows 0.
                double totalUnitZeroProgress = (JWSchedulerDataObject.CongregationFieldServiceReports.FirstOrDefault(x => x.Date.Date == reportUntilMonth.Date)?.ActivePublishersCount).GetValueOrDefault();
                // Stays 0 when the 3-month window has no report with a nonzero active count. The
                // Any check below keeps Average from running on an empty sequence, where it would
                // throw.
                double totalUnitThreeProgress = 0;

                // A report counts when its day is after the same day three months back and on or
                // before the selected day. For a selected 1 March, reports dated 1 January, 1
                // February and 1 March count, but 1 December does not.
                if (JWSchedulerDataObject.CongregationFieldServiceReports.Any(x => x.Date.Date > reportUntilMonth.AddMonths(-3).Date &&
                                                                                   x.Date.Date <= reportUntilMonth &&
                                                                                   x.ActivePublishersCount != 0))
                {
                    // Zero months are dropped before averaging, so they don't pull the figure
                    // down. Example: active counts 44, 0 and 47 give (44 + 47) / 2 = 45.5 rather
                    // than 30.33.
                    totalUnitThreeProgress = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-3).Date &&
                                                                                                               x.Date.Date <= reportUntilMonth.Date &&
                                                                                                               x.ActivePublishersCount != 0).Average(x => x.ActivePublishersCount);
                }

                // The same rule over six months: for a selected 1 March it takes reports dated 1
                // October through 1 March.
                double totalUnitSixProgress = 0;
                if (JWSchedulerDataObject.CongregationFieldServiceReports.Any(x => x.Date.Date > reportUntilMonth.AddMonths(-6).Date &&
                                                                                   x.Date.Date <= reportUntilMonth &&
                                                                                   x.ActivePublishersCount != 0))
                {
                    totalUnitSixProgress = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-6).Date &&
                                                                                                              x.Date.Date <= reportUntilMonth.Date &&
                                                                                                              x.ActivePublishersCount != 0).Average(x => x.ActivePublishersCount);
                }

                // Twelve months: for a selected 1 March, reports from 1 April of the previous year
                // through 1 March.
                double totalUnitTwelveProgress = 0;
                if (JWSchedulerDataObject.CongregationFieldServiceReports.Any(x => x.Date.Date > reportUntilMonth.AddMonths(-12).Date &&
                                                                                   x.Date.Date <= reportUntilMonth &&
                                                                                   x.ActivePublishersCount != 0))
                {
                    totalUnitTwelveProgress = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-12).Date &&
                                                                                                               x.Date.Date <= reportUntilMonth.Date &&
                                                                                                               x.ActivePublishersCount != 0).Average(x => x.ActivePublishersCount);
                }

                // The single-month value is a whole count, so plain ToString prints it without
                // decimals. The window averages use the "0" format, which rounds to a whole
                // number: 45.33 shows as 45 and 45.6 as 46.
                publishersTable.Rows[1].Cells[1].Paragraphs[0].Text = totalUnitZeroProgress.ToString();
                publishersTable.Rows[1].Cells[2].Paragraphs[0].Text = totalUnitThreeProgress.ToString("0");
                publishersTable.Rows[1].Cells[3].Paragraphs[0].Text = totalUnitSixProgress.ToString("0");
                publishersTable.Rows[1].Cells[4].Paragraphs[0].Text = totalUnitTwelveProgress.ToString("0");

                // Inactive publishers for the selected month, looked up the same way as the active
                // count above.
                double activityOneUnitZeroProgress = (JWSchedulerDataObject.CongregationFieldServiceReports.FirstOrDefault(x => x.Date.Date == reportUntilMonth.Date)?.InactivePublishersCount).GetValueOrDefault();
                // Unlike the active row, these averages keep zero months and have no Any guard.
                // Average needs at least one report in the window; otherwise it throws
                // InvalidOperationException and the general catch ends the report. A report dated
                // on the selected day puts at least one report in all three windows.
                double activityOneUnitThreeProgress = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-3).Date &&
                                                                                                                      x.Date.Date <= reportUntilMonth).Average(x => x.InactivePublishersCount);
                double activityOneUnitSixProgress = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-6).Date &&
                                                                                                                     x.Date.Date <= reportUntilMonth).Average(x => x.InactivePublishersCount);
                double activityOneUnitTwelveProgress = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-12).Date &&
                                                                                                                       x.Date.Date <= reportUntilMonth).Average(x => x.InactivePublishersCount);
            
                // The percentage is inactive as a share of inactive plus active. This check keeps
                // the division away from zero; when both are 0, the cell keeps the template's
                // text.
                if ((activityOneUnitZeroProgress + totalUnitZeroProgress) > 0)
                {
                    // Example: 5 inactive and 45 active give 5 / 50 × 100 = 10, so the cell reads
                    // "5 (10%)".
                    publishersTable.Rows[2].Cells[1].Paragraphs[0].Text = activityOneUnitZeroProgress.ToString() + " (" + ((float)activityOneUnitZeroProgress / (activityOneUnitZeroProgress + totalUnitZeroProgress) * 100).ToString("0") + "%)";
                }
                if ((activityOneUnitThreeProgress + totalUnitThreeProgress) > 0)
                {
                    // Window ratios use the two averages. An inactive average of 4.4 against an
                    // active average of 45.5 gives 4.4 / 49.9 × 100 ≈ 8.8, shown as "4 (9%)".
                    publishersTable.Rows[2].Cells[2].Paragraphs[0].Text = activityOneUnitThreeProgress.ToString("0") + " (" + ((float)activityOneUnitThreeProgress / (activityOneUnitThreeProgress + totalUnitThreeProgress) * 100).ToString("0") + "%)";
                }
                if ((activityOneUnitSixProgress + totalUnitSixProgress) > 0)
                {
                    publishersTable.Rows[2].Cells[3].Paragraphs[0].Text = activityOneUnitSixProgress.ToString("0") + " (" + ((float)activityOneUnitSixProgress / (activityOneUnitSixProgress + totalUnitSixProgress) * 100).ToString("0") + "%)";
                }
                if ((activityOneUnitTwelveProgress + totalUnitTwelveProgress) > 0)
                {
                    publishersTable.Rows[2].Cells[4].Paragraphs[0].Text = activityOneUnitTwelveProgress.ToString("0") + " (" + ((float)activityOneUnitTwelveProgress / (activityOneUnitTwelveProgress + totalUnitTwelveProgress) * 100).ToString("0") + "%)";
                }

                // Irregular publishers follow the inactive row's pattern. The single-month value
                // comes from the exact-day report, and the window averages include zero months and
                // need a nonempty window.
                double activityTwoUnitZeroProgress = (JWSchedulerDataObject.CongregationFieldServiceReports.FirstOrDefault(x => x.Date.Date == reportUntilMonth.Date)?.IrregularPublishersCount).GetValueOrDefault();
                double activityTwoUnitThreeProgress = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-3).Date &&
                                                                                                                      x.Date.Date <= reportUntilMonth.Date).Average(x => x.IrregularPublishersCount);
                double activityTwoUnitSixProgress = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-6).Date &&
                                                                                                                     x.Date.Date <= reportUntilMonth.Date).Average(x => x.IrregularPublishersCount);
                double activityTwoUnitTwelveProgress = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-12).Date &&
                                                                                                                       x.Date.Date <= reportUntilMonth.Date).Average(x => x.IrregularPublishersCount);
            
                // This row's percentage is relative to irregular plus active only. Inactive
                // publishers aren't in the denominator, so the inactive and irregular percentages
                // are not shares of one common total.
                if ((activityTwoUnitZeroProgress + totalUnitZeroProgress) > 0)
                {
                    publishersTable.Rows[3].Cells[1].Paragraphs[0].Text = activityTwoUnitZeroProgress.ToString() + " (" + ((float)activityTwoUnitZeroProgress / (activityTwoUnitZeroProgress + totalUnitZeroProgress) * 100).ToString("0") + "%)";
                }
                if ((activityTwoUnitThreeProgress + totalUnitThreeProgress) > 0)
                {
                    publishersTable.Rows[3].Cells[2].Paragraphs[0].Text = activityTwoUnitThreeProgress.ToString("0") + " (" + ((float)activityTwoUnitThreeProgress / (activityTwoUnitThreeProgress + totalUnitThreeProgress) * 100).ToString("0") + "%)";
                }
                if ((activityTwoUnitSixProgress + totalUnitSixProgress) > 0)
                {
                    publishersTable.Rows[3].Cells[3].Paragraphs[0].Text = activityTwoUnitSixProgress.ToString("0") + " (" + ((float)activityTwoUnitSixProgress / (activityTwoUnitSixProgress + totalUnitSixProgress) * 100).ToString("0") + "%)";
                }
                if ((activityTwoUnitTwelveProgress + totalUnitTwelveProgress) > 0)
                {
                    publishersTable.Rows[3].Cells[4].Paragraphs[0].Text = activityTwoUnitTwelveProgress.ToString("0") + " (" + ((float)activityTwoUnitTwelveProgress / (activityTwoUnitTwelveProgress + totalUnitTwelveProgress) * 100).ToString("0") + "%)";
                }

                // Unbaptised publishers get counts only, with no percentage. Like the other
                // unguarded averages, each window cell needs at least one report in its window.
                publishersTable.Rows[4].Cells[1].Paragraphs[0].Text = (JWSchedulerDataObject.CongregationFieldServiceReports.FirstOrDefault(x => x.Date.Date == reportUntilMonth.Date)?.UnbaptisedPublishersCount).GetValueOrDefault().ToString();
                publishersTable.Rows[4].Cells[2].Paragraphs[0].Text = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-3).Date && 
                                                                                                                            x.Date.Date <= reportUntilMonth.Date).Average(x => x.UnbaptisedPublishersCount).ToString("0");
                publishersTable.Rows[4].Cells[3].Paragraphs[0].Text = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-6).Date &&
                                                                                                                            x.Date.Date <= reportUntilMonth.Date).Average(x => x.UnbaptisedPublishersCount).ToString("0");
                publishersTable.Rows[4].Cells[4].Paragraphs[0].Text = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-12).Date &&
                                                                                                                            x.Date.Date <= reportUntilMonth.Date).Average(x => x.UnbaptisedPublishersCount).ToString("0");
                // Second progress step, taken after the publishers table.
                JWSchedulerDataObject.CurrentProgress += progressStep;

                // Rows 1 to 7 are written, in order, with the elders, MS, baptised,
                // disfellowshipped, new inactive, reactivated and FSGroups figures. The template's
                // row labels have to follow the same order for each number to sit beside its
                // label.
                Table congregationTable = document.Sections[0].Tables[2] as Table;

                // Head counts such as elders are averaged over each window, while the event counts
                // further down are summed; both read the same reports.
                congregationTable.Rows[1].Cells[1].Paragraphs[0].Text = (JWSchedulerDataObject.CongregationFieldServiceReports.FirstOrDefault(x => x.Date.Date == reportUntilMonth.Date)?.Elders).GetValueOrDefault().ToString();
                congregationTable.Rows[1].Cells[2].Paragraphs[0].Text = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-3).Date &&
                                                                                                                      x.Date.Date <= reportUntilMonth.Date).Average(x => x.Elders).ToString("0");
                congregationTable.Rows[1].Cells[3].Paragraphs[0].Text = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-6).Date &&
                                                                                                                      x.Date.Date <= reportUntilMonth.Date).Average(x => x.Elders).ToString("0");
                congregationTable.Rows[1].Cells[4].Paragraphs[0].Text = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-12).Date &&
                                                                                                                      x.Date.Date <= reportUntilMonth.Date).Average(x => x.Elders).ToString("0");
                // MS uses the same exact-day value and window averages as the elders row.
                congregationTable.Rows[2].Cells[1].Paragraphs[0].Text = (JWSchedulerDataObject.CongregationFieldServiceReports.FirstOrDefault(x => x.Date.Date == reportUntilMonth.Date)?.MS).GetValueOrDefault().ToString();
                congregationTable.Rows[2].Cells[2].Paragraphs[0].Text = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-3).Date &&
                                                                                                                      x.Date.Date <= reportUntilMonth.Date).Average(x => x.MS).ToString("0");
                congregationTable.Rows[2].Cells[3].Paragraphs[0].Text = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-6).Date &&
                                                                                                                      x.Date.Date <= reportUntilMonth.Date).Average(x => x.MS).ToString("0");
                congregationTable.Rows[2].Cells[4].Paragraphs[0].Text = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-12).Date &&
                                                                                                                      x.Date.Date <= reportUntilMonth.Date).Average(x => x.MS).ToString("0");
            
                congregationTable.Rows[3].Cells[1].Paragraphs[0].Text = (JWSchedulerDataObject.CongregationFieldServiceReports.FirstOrDefault(x => x.Date.Date == reportUntilMonth)?.Baptised).GetValueOrDefault().ToString();
                // Baptised is summed rather than averaged, and the asterisk marks the cell as a
                // total. Sum returns 0 on an empty window, so this row can't throw. Example: 2, 0
                // and 1 in the 3-month window print "3*".
                congregationTable.Rows[3].Cells[2].Paragraphs[0].Text = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-3).Date && 
                                                                                                                      x.Date.Date <= reportUntilMonth.Date).Sum(x => x.Baptised).ToString() + "*";
                congregationTable.Rows[3].Cells[3].Paragraphs[0].Text = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-6).Date &&
                                                                                                                      x.Date.Date <= reportUntilMonth.Date).Sum(x => x.Baptised).ToString() + "*";
                congregationTable.Rows[3].Cells[4].Paragraphs[0].Text = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-12).Date && 
                                                                                                                      x.Date.Date <= reportUntilMonth.Date).Sum(x => x.Baptised).ToString() + "*";

                // Disfellowshipped counts come from the person list, using each person's
                // DateOfDisfellowshipped, not from the reports. The single month runs from the
                // selected day up to, but not including, the same day a month later. People
                // without a date set are not counted.
                int disfellowshippedOneUnit = JWSchedulerDataObject.Persons.Count(x => x.Disfellowshipped == true &&
                                                                                       x.DateOfDisfellowshipped.HasValue &&
                                                                                       x.DateOfDisfellowshipped.Value.Date >= reportUntilMonth.Date && 
                                                                                       x.DateOfDisfellowshipped.Value.Date < (reportUntilMonth.Date).AddMonths(1));
                // The windowed counts cover the same months as the report windows, the selected
                // month included. For a selected date of 1 March, the 3-month count covers 1
                // January to 31 March.
                int disfellowshippedThreeUnit = JWSchedulerDataObject.Persons.Count(x => x.Disfellowshipped == true &&
                                                                                         x.DateOfDisfellowshipped.HasValue &&
                                                                                         x.DateOfDisfellowshipped.Value.Date >= reportUntilMonth.AddMonths(-2).Date && 
                                                                                         x.DateOfDisfellowshipped.Value.Date < (reportUntilMonth.Date).AddMonths(1));
                // Six months start five months back, so a selected 1 March counts dates from 1
                // October through 31 March.
                int disfelloswshippedSixUnit = JWSchedulerDataObject.Persons.Count(x => x.Disfellowshipped == true &&
                                                                                        x.DateOfDisfellowshipped.HasValue &&
                                                                                        x.DateOfDisfellowshipped.Value.Date >= reportUntilMonth.AddMonths(-5).Date &&
                                                                                        x.DateOfDisfellowshipped.Value.Date < (reportUntilMonth.Date).AddMonths(1));
                // Twelve months start eleven months back, so a selected 1 March counts dates from
                // 1 April of the previous year through 31 March.
                int disfellowshippedTwelveUnit = JWSchedulerDataObject.Persons.Count(x => x.Disfellowshipped == true &&
                                                                                          x.DateOfDisfellowshipped.HasValue &&
                                                                                          x.DateOfDisfellowshipped.Value.Date >= reportUntilMonth.AddMonths(-11).Date &&
                                                                                          x.DateOfDisfellowshipped.Value.Date < (reportUntilMonth.Date).AddMonths(1));

                // Only the window cells get the asterisk, marking them as totals like the baptised
                // row.
                congregationTable.Rows[4].Cells[1].Paragraphs[0].Text = disfellowshippedOneUnit.ToString();
                congregationTable.Rows[4].Cells[2].Paragraphs[0].Text = disfellowshippedThreeUnit.ToString()  + "*";
                congregationTable.Rows[4].Cells[3].Paragraphs[0].Text = disfelloswshippedSixUnit.ToString() + "*";
                congregationTable.Rows[4].Cells[4].Paragraphs[0].Text = disfellowshippedTwelveUnit.ToString() + "*";

                // Kept as text from the start. The window values are sums, so an empty window
                // gives "0" rather than an error.
                string newInactivePublishersUnitZeroCount = (JWSchedulerDataObject.CongregationFieldServiceReports.FirstOrDefault(x => x.Date.Date == reportUntilMonth)?.NewInactivePublishersCount).GetValueOrDefault().ToString();
                string newInactivePublishersUnitThreeCount = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-3).Date &&
                                                                                                                            x.Date.Date <= reportUntilMonth.Date).Sum(x => x.NewInactivePublishersCount).ToString();
                string newInactivePublishersUnitSixCount = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-6).Date &&
                                                                                                                           x.Date.Date <= reportUntilMonth.Date).Sum(x => x.NewInactivePublishersCount).ToString();
                string newInactivePublishersUnitTwelveCount = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-12).Date &&
                                                                                                                              x.Date.Date <= reportUntilMonth.Date).Sum(x => x.NewInactivePublishersCount).ToString();
            
                // These values are already strings, so ToString returns the same text unchanged.
                congregationTable.Rows[5].Cells[1].Paragraphs[0].Text = newInactivePublishersUnitZeroCount.ToString();
                congregationTable.Rows[5].Cells[2].Paragraphs[0].Text = newInactivePublishersUnitThreeCount.ToString() + "*";
                congregationTable.Rows[5].Cells[3].Paragraphs[0].Text = newInactivePublishersUnitSixCount.ToString() + "*";
                congregationTable.Rows[5].Cells[4].Paragraphs[0].Text = newInactivePublishersUnitTwelveCount.ToString() + "*";

                // Reactivated publishers use the same exact-day value and summed windows as the
                // new-inactive row.
                string reactivatedPublishersUnitZeroCount = (JWSchedulerDataObject.CongregationFieldServiceReports.FirstOrDefault(x => x.Date.Date == reportUntilMonth)?.ReactivatedPublishersCount).GetValueOrDefault().ToString();
                string reactivatedPublishersUnitThreeCount = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-3).Date &&
                                                                                                                             x.Date.Date <= reportUntilMonth.Date).Sum(x => x.ReactivatedPublishersCount).ToString();
                string reactivatedPublishersUnitSixCount = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-6).Date &&
                                                                                                                            x.Date.Date <= reportUntilMonth.Date).Sum(x => x.ReactivatedPublishersCount).ToString();
                string reactivatedPublishersUnitTwelveCount = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-12).Date &&
                                                                                                                               x.Date.Date <= reportUntilMonth.Date).Sum(x => x.ReactivatedPublishersCount).ToString();
            
                congregationTable.Rows[6].Cells[1].Paragraphs[0].Text = reactivatedPublishersUnitZeroCount.ToString();
                congregationTable.Rows[6].Cells[2].Paragraphs[0].Text = reactivatedPublishersUnitThreeCount.ToString() + "*";
                congregationTable.Rows[6].Cells[3].Paragraphs[0].Text = reactivatedPublishersUnitSixCount.ToString() + "*";
                congregationTable.Rows[6].Cells[4].Paragraphs[0].Text = reactivatedPublishersUnitTwelveCount.ToString() + "*";
                
                // Field service groups are averaged like elders and MS, and each window needs at
                // least one report in it.
                congregationTable.Rows[7].Cells[1].Paragraphs[0].Text = (JWSchedulerDataObject.CongregationFieldServiceReports.FirstOrDefault(x => x.Date.Date == reportUntilMonth.Date)?.FSGroups).GetValueOrDefault().ToString();
                congregationTable.Rows[7].Cells[2].Paragraphs[0].Text = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-3).Date &&
                                                                                                                      x.Date.Date <= reportUntilMonth.Date).Average(x => x.FSGroups).ToString("0");
                congregationTable.Rows[7].Cells[3].Paragraphs[0].Text = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-6).Date &&
                                                                                                                      x.Date.Date <= reportUntilMonth.Date).Average(x => x.FSGroups).ToString("0");
                congregationTable.Rows[7].Cells[4].Paragraphs[0].Text = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-12).Date &&
                                                                                                                      x.Date.Date <= reportUntilMonth.Date).Average(x => x.FSGroups).ToString("0");
                // Third progress step, taken after the congregation table.
                JWSchedulerDataObject.CurrentProgress += progressStep;

                // Row 1 holds midweek and row 2 weekend attendance, both from
                // MeetingAttendanceRecords and printed with one decimal.
                Table attendanceTable = document.Sections[0].Tables[3] as Table;

                // A month without a record, or without a midweek average, shows 0.0 in this cell.
                attendanceTable.Rows[1].Cells[1].Paragraphs[0].Text = (JWSchedulerDataObject.MeetingAttendanceRecords.FirstOrDefault(x => x.Date.Date == reportUntilMonth.Date)?.AverageMidweek).GetValueOrDefault().ToString("0.0");

                // Months whose midweek average is zero or not recorded are left out. When nothing
                // is left, the cell keeps the template's text rather than showing 0.
                IEnumerable<MeetingAttendanceRecord> section2Rows = JWSchedulerDataObject.MeetingAttendanceRecords.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-3).Date && x.Date.Date <= reportUntilMonth.Date && x.AverageMidweek.GetValueOrDefault() != 0);
                // Where is deferred, so Any runs the filter once and Average runs it again. This
                // check is what lets an empty window pass without an exception.
                if (section2Rows.Any())
                {
                    // Example: midweek averages 80.0, 0 and 86.6 in the window give (80.0 + 86.6)
                    // / 2 = 83.3.
                    attendanceTable.Rows[1].Cells[2].Paragraphs[0].Text = section2Rows.Average(x => x.AverageMidweek.GetValueOrDefault()).ToString("0.0");
                }

                // The six-month window uses the same zero filter and check.
                IEnumerable<MeetingAttendanceRecord> section3Rows = JWSchedulerDataObject.MeetingAttendanceRecords.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-6).Date && x.Date.Date <= reportUntilMonth.Date && x.AverageMidweek.GetValueOrDefault() != 0);
                if (section3Rows.Any())
                {
                    attendanceTable.Rows[1].Cells[3].Paragraphs[0].Text = section3Rows.Average(x => x.AverageMidweek.GetValueOrDefault()).ToString("0.0");
                }

                IEnumerable<MeetingAttendanceRecord> section4Rows = JWSchedulerDataObject.MeetingAttendanceRecords.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-12).Date && x.Date.Date <= reportUntilMonth.Date && x.AverageMidweek.GetValueOrDefault() != 0);
                if (section4Rows.Any())
                {
                    attendanceTable.Rows[1].Cells[4].Paragraphs[0].Text = section4Rows.Average(x => x.AverageMidweek.GetValueOrDefault()).ToString("0.0");
                }

                // Weekend attendance repeats the midweek pattern with AverageWeekend. Each row
                // filters on its own field, so a month with only one of the two averages recorded
                // counts only in that row.
                attendanceTable.Rows[2].Cells[1].Paragraphs[0].Text = (JWSchedulerDataObject.MeetingAttendanceRecords.FirstOrDefault(x => x.Date.Date == reportUntilMonth.Date)?.AverageWeekend).GetValueOrDefault().ToString("0.0");

                IEnumerable<MeetingAttendanceRecord> section22Rows = JWSchedulerDataObject.MeetingAttendanceRecords.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-3).Date && x.Date.Date <= reportUntilMonth.Date && x.AverageWeekend.GetValueOrDefault() != 0);
                if (section22Rows.Any())
                {
                    attendanceTable.Rows[2].Cells[2].Paragraphs[0].Text = section22Rows.Average(x => x.AverageWeekend.GetValueOrDefault()).ToString("0.0");
                }

                IEnumerable<MeetingAttendanceRecord> section23Rows = JWSchedulerDataObject.MeetingAttendanceRecords.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-6).Date && x.Date.Date <= reportUntilMonth.Date && x.AverageWeekend.GetValueOrDefault() != 0);
                if (section23Rows.Any())
                {
                    attendanceTable.Rows[2].Cells[3].Paragraphs[0].Text = section23Rows.Average(x => x.AverageWeekend.GetValueOrDefault()).ToString("0.0");
                }

                IEnumerable<MeetingAttendanceRecord> section24Rows = JWSchedulerDataObject.MeetingAttendanceRecords.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-12).Date && x.Date.Date <= reportUntilMonth.Date && x.AverageWeekend.GetValueOrDefault() != 0);
                if (section24Rows.Any())
                {
                    attendanceTable.Rows[2].Cells[4].Paragraphs[0].Text = section24Rows.Average(x => x.AverageWeekend.GetValueOrDefault()).ToString("0.0");
                }
                // Fourth progress step, taken after the attendance table.
                JWSchedulerDataObject.CurrentProgress += progressStep;

                // Rows 1 to 4 receive the publishers, auxiliary, regular and special pioneer
                // counts. Every window here is an unguarded Average over all reports in it, zero
                // months included.
                Table fieldServiceTable = document.Sections[0].Tables[4] as Table;

                // PublishersCount is a different field from the ActivePublishersCount used in the
                // publishers table, although both come from the same reports.
                int fieldServiceUnitZeroCount = (JWSchedulerDataObject.CongregationFieldServiceReports.FirstOrDefault(x => x.Date.Date == reportUntilMonth.Date)?.PublishersCount).GetValueOrDefault();
                // Zero months count here. Values of 50, 0 and 52 average to 34, whereas the active
                // row would give 51.
                double fieldServiceUnitThreeCount = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-3).Date &&
                                                                                                                     x.Date.Date <= reportUntilMonth.Date).Average(x => x.PublishersCount);
                double fieldServiceUnitSixCount = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-6).Date && 
                                                                                                                  x.Date.Date <= reportUntilMonth.Date).Average(x => x.PublishersCount);
                double fieldServiceUnitTwelveCount = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-12).Date &&
                                                                                                                      x.Date.Date <= reportUntilMonth.Date).Average(x => x.PublishersCount);
            
                fieldServiceTable.Rows[1].Cells[1].Paragraphs[0].Text = fieldServiceUnitZeroCount.ToString();
                fieldServiceTable.Rows[1].Cells[2].Paragraphs[0].Text = fieldServiceUnitThreeCount.ToString("0");
                fieldServiceTable.Rows[1].Cells[3].Paragraphs[0].Text = fieldServiceUnitSixCount.ToString("0");
                fieldServiceTable.Rows[1].Cells[4].Paragraphs[0].Text = fieldServiceUnitTwelveCount.ToString("0");

                // Auxiliary pioneers get the exact-day count and then three window averages
                // rounded to whole numbers, so a window averaging 2.6 prints 3.
                int auxillaryPioneersOne = (JWSchedulerDataObject.CongregationFieldServiceReports.FirstOrDefault(x => x.Date.Date == reportUntilMonth.Date)?.AuxiliaryPioneersCount).GetValueOrDefault();
                double auxillaryPioneersThree = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-3).Date &&
                                                                                                                x.Date.Date <= reportUntilMonth.Date).Average(x => x.AuxiliaryPioneersCount);
                double auxillaryPioneersSix = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-6).Date &&
                                                                                                               x.Date.Date <= reportUntilMonth.Date).Average(x => x.AuxiliaryPioneersCount);
                double auxillaryPioneersTwelve = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-12).Date &&
                                                                                                                 x.Date.Date <= reportUntilMonth.Date).Average(x => x.AuxiliaryPioneersCount);
            
                fieldServiceTable.Rows[2].Cells[1].Paragraphs[0].Text = auxillaryPioneersOne.ToString();
                fieldServiceTable.Rows[2].Cells[2].Paragraphs[0].Text = auxillaryPioneersThree.ToString("0");
                fieldServiceTable.Rows[2].Cells[3].Paragraphs[0].Text = auxillaryPioneersSix.ToString("0");
                fieldServiceTable.Rows[2].Cells[4].Paragraphs[0].Text = auxillaryPioneersTwelve.ToString("0");

                // Regular pioneers use the same layout and rounding as the auxiliary row.
                int regularPioneersUnitZeroCount = (JWSchedulerDataObject.CongregationFieldServiceReports.FirstOrDefault(x => x.Date.Date == reportUntilMonth.Date)?.RegularPioneersCount).GetValueOrDefault();
                double regularPioneersUnitThreeCount = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-3).Date &&
                                                                                                                     x.Date.Date <= reportUntilMonth.Date).Average(x => x.RegularPioneersCount);
                double regularPioneersUnitSixCount = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-6).Date &&
                                                                                                                  x.Date.Date <= reportUntilMonth.Date).Average(x => x.RegularPioneersCount);
                double regularPioneersUnitTwelveCount = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-12).Date &&
                                                                                                                      x.Date.Date <= reportUntilMonth.Date).Average(x => x.RegularPioneersCount);

                fieldServiceTable.Rows[3].Cells[1].Paragraphs[0].Text = regularPioneersUnitZeroCount.ToString();
                fieldServiceTable.Rows[3].Cells[2].Paragraphs[0].Text = regularPioneersUnitThreeCount.ToString("0");
                fieldServiceTable.Rows[3].Cells[3].Paragraphs[0].Text = regularPioneersUnitSixCount.ToString("0");
                fieldServiceTable.Rows[3].Cells[4].Paragraphs[0].Text = regularPioneersUnitTwelveCount.ToString("0");
                
                // Special pioneers are written straight into the cells without intermediate
                // variables, with the same values and formats as the rows above.
                fieldServiceTable.Rows[4].Cells[1].Paragraphs[0].Text = (JWSchedulerDataObject.CongregationFieldServiceReports.FirstOrDefault(x => x.Date.Date == reportUntilMonth)?.SpecialPioneersCount).GetValueOrDefault().ToString();
                fieldServiceTable.Rows[4].Cells[2].Paragraphs[0].Text = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-3).Date &&
                                                                                                                      x.Date.Date <= reportUntilMonth.Date).Average(x => x.SpecialPioneersCount).ToString("0");
                fieldServiceTable.Rows[4].Cells[3].Paragraphs[0].Text = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-6).Date &&
                                                                                                                      x.Date.Date <= reportUntilMonth.Date).Average(x => x.SpecialPioneersCount).ToString("0");
                fieldServiceTable.Rows[4].Cells[4].Paragraphs[0].Text = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-12).Date &&
                                                                                                                      x.Date.Date <= reportUntilMonth.Date).Average(x => x.SpecialPioneersCount).ToString("0");
                // Fifth and last progress step, taken before the file is written.
                JWSchedulerDataObject.CurrentProgress += progressStep;

                // output file
                if (fileFormat == ReportFileFormats.Word)
                {
                    // Each branch writes the whole filled document to outputFile. A write that
                    // fails with an IOException lands in the first catch below.
                    document.SaveToFile(outputFile, FileFormat.Docx);
                }
                else if (fileFormat == ReportFileFormats.PDF)
                {
                    document.SaveToFile(outputFile, FileFormat.PDF);
                }
                else if (fileFormat == ReportFileFormats.XPS)
                {
                    document.SaveToFile(outputFile, FileFormat.XPS);
                }
                else if (fileFormat == ReportFileFormats.Image)
                {
                    // Only page 0 is rendered. SaveToImages returns one metafile image of the
                    // first page, which is then written in PNG format, so later pages are not in
                    // the output.
                    document.SaveToImages(0, ImageType.Metafile).Save(outputFile, ImageFormat.Png);
                }

                // Releases the document. This line is reached only when every step above
                // succeeded.
                document.Close();
                // Also reached when fileFormat matches none of the four branches; in that case
                // nothing is written.
                return true;
            }
            catch (IOException)
            {
                // user does not close saved record
                Application.Current.Dispatcher.Invoke(() =>
                {
                    // WPF windows must be created on the UI thread, so the dialog is built inside
                    // Dispatcher.Invoke. Invoke waits until the dialog has been closed before this
                    // method goes on to return false.
                    CustomErrorView errorView = new CustomErrorView(JWSchedulerDataObject.ProgramUI.FileAlreadyExistsPleaseClose)
                    {
                        Owner = Application.Current.MainWindow,
                        DataContext = this
                    };
                    errorView.ShowDialog();
                });
                // False tells the caller that the report run did not finish.
                return false;
            }
            catch (Exception ex)
            {
                // Builds a trace with file and line information from the exception itself. Line
                // numbers exist only when debug symbols are available; otherwise the value is 0.
                StackTrace st = new StackTrace(ex, true);
                // The last frame of an exception's trace is the method that caught it. This gives
                // the line inside SaveSchedule where the failing call was made, such as the
                // Average of an empty window, rather than a line inside Spire.Doc or LINQ.
                var line = st.GetFrame(st.FrameCount - 1).GetFileLineNumber();

                Application.Current.Dispatcher.Invoke(() =>
                {
                    // The message joins the method name, that line number and the full exception
                    // text, inner exceptions included, for the large error view.
                    CustomErrorLargeView errorView = new CustomErrorLargeView(nameof(SaveSchedule) + "() - Line: " + line + Environment.NewLine + ex.ToString())
                    {
                        Owner = Application.Current.MainWindow,
                        DataContext = this
                    };
                    errorView.ShowDialog();
                });
                // Every failure other than an IOException returns false here, once the error
                // window is closed.
                return false;
            }
        }
    }
}
