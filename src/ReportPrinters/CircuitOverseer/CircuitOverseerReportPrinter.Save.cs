/*
 * Builds a circuit overseer report by filling a Word template with congregation figures and saving
 * it as Word, PDF, XPS or a PNG image. Save loads the template and replaces its angle-bracket
 * placeholders with localised labels. It then writes counts, name lists, attendance averages and
 * field-service averages into the template's tables, which it reaches by fixed position, and
 * appends the chart images passed in as bytes. FillFieldServiceRows, AppendPerPublisherAverages
 * and AverageSince fill the field-service table one group of three rows at a time. Every figure is
 * read from the shared JWSchedulerDataObject collections, and failures are reported in a dialog
 * with a false return.
 */
using Spire.Doc;
using Spire.Doc.Documents;
using Spire.Doc.Fields;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using JW_Scheduler.Models;
using JW_Scheduler.Views.OtherViews;
using static JW_Scheduler.UI_Objects.Enums;
using Enums = JW_Scheduler.UI_Objects.Enums;

namespace JW_Scheduler.ReportPrinters.CircuitOverseer
{
    partial class CircuitOverseerReportPrinter
    {
        /// <summary>
        /// Returns true once the document has been written, and false after an error dialog has
        /// been shown. The three field-service charts and the attendance chart must be encoded
        /// image bytes. A null array makes the MemoryStream constructor throw, which ends in the
        /// general error dialog. An unrecognised fileFormat writes nothing, but the method still
        /// returns true.
        /// </summary>
        public bool Save(DateTime startDate, DateTime endDate, byte[] meetingAttendanceChart, byte[] fieldServicePublishersChart, byte[] fieldServiceAuxiliaryPioneersChart, byte[] fieldServiceRegularPioneersChart,
            string templateFilePath, string outputFile, Enums.ReportFileFormats fileFormat)
        {
            // Every step, including the final save, sits in this try. Any failure part-way stops
            // the report before the file is written and leads to one of the dialogs below.
            try
            {
                Document doc = new Document();
                // The template must exist and contain at least ten tables in its first section,
                // because Tables[1] through Tables[9] are indexed directly below. A missing table
                // makes the cast yield null, and the next row access then throws.
                doc.LoadFromFile(templateFilePath);

                // Spire.Doc's Replace takes the search text, the new text, case-sensitive and
                // whole-word flags. Each placeholder is matched exactly as written, brackets
                // included, everywhere in the document.
                doc.Replace("<CONGREGATION_NAME>", JWSchedulerDataObject.Congregation.Name, true, true);
                doc.Replace("<REPORT_NAME>", JWSchedulerDataObject.CongregationLanguageUI.CircuitOverseerReport, true, true);
                // Both dates are formatted as month and year in the current culture. A
                // January-to-March request prints the two month-year names joined by an en dash,
                // without day numbers.
                doc.Replace("<PERIOD>", $"{startDate.Date.ToString("MMMM yyyy")} – {endDate.Date.ToString("MMMM yyyy")}", true, true);

                doc.Replace("<CONGREGATION_OVERVIEW>", JWSchedulerDataObject.CongregationLanguageUI.CongregationOverview, true, true);
                doc.Replace("<ACTIVE_PUBLISHERS>", JWSchedulerDataObject.CongregationLanguageUI.ActivePublishers, true, true);
                doc.Replace("<REGULAR_PUBLISHERS>", JWSchedulerDataObject.CongregationLanguageUI.RegularPublishers, true, true);
                doc.Replace("<FIELD_SERVICE_GROUPS>", JWSchedulerDataObject.CongregationLanguageUI.FieldServiceGroups, true, true);
                doc.Replace("<ELDERS>", JWSchedulerDataObject.CongregationLanguageUI.Elders, true, true);
                doc.Replace("<MINISTERIAL_SERVANTS>", JWSchedulerDataObject.CongregationLanguageUI.MinisterialServants, true, true);
                doc.Replace("<TERRITORIES_COMPLETED>", JWSchedulerDataObject.CongregationLanguageUI.TerritoriesCompleted, true, true);
                doc.Replace("<SPECIAL_PIONEERS>", JWSchedulerDataObject.CongregationLanguageUI.SpecialPioneers, true, true);
                doc.Replace("<AUXILIARY_PIONEERS>", JWSchedulerDataObject.CongregationLanguageUI.AuxiliaryPioneers, true, true);
                doc.Replace("<REGULAR_PIONEERS>", JWSchedulerDataObject.CongregationLanguageUI.RegularPioneers, true, true);
                doc.Replace("<DIFFERENT_APS>", JWSchedulerDataObject.CongregationLanguageUI.DifferentAPs, true, true);
                doc.Replace("<RECENT_ACTIVITY>", JWSchedulerDataObject.CongregationLanguageUI.RecentActivity, true, true);
                doc.Replace("<BAPTIZED>", JWSchedulerDataObject.CongregationLanguageUI.Baptised, true, true);
                doc.Replace("<REACTIVATED>", JWSchedulerDataObject.CongregationLanguageUI.ReactivatedPublishers, true, true);
                doc.Replace("<DISFELLOWSHIPPED>", JWSchedulerDataObject.CongregationLanguageUI.Disfellowshipped, true, true);
                doc.Replace("<REINSTATED>", JWSchedulerDataObject.CongregationLanguageUI.Reinstated, true, true);
                doc.Replace("<MEETING_ATTENDANCE>", JWSchedulerDataObject.CongregationLanguageUI.MeetingAttendance, true, true);
                doc.Replace("<MIDWEEK>", JWSchedulerDataObject.CongregationLanguageUI.Midweek, true, true);
                doc.Replace("<WEEKEND>", JWSchedulerDataObject.CongregationLanguageUI.Weekend, true, true);
                doc.Replace("<3_MONTH_AVG>", JWSchedulerDataObject.CongregationLanguageUI.ThreeMonthAvg, true, true);
                doc.Replace("<6_MONTH_AVG>", JWSchedulerDataObject.CongregationLanguageUI.SixMonthAvg, true, true);
                doc.Replace("<12_MONTH_AVG>", JWSchedulerDataObject.CongregationLanguageUI.TwelveMonthAvg, true, true);
                doc.Replace("<FIELD_SERVICE>", JWSchedulerDataObject.CongregationLanguageUI.FieldService, true, true);
                doc.Replace("<PUBLISHERS>", JWSchedulerDataObject.CongregationLanguageUI.Publishers, true, true);
                doc.Replace("<TOTAL>", JWSchedulerDataObject.CongregationLanguageUI.Total, true, true);
                doc.Replace("<COUNT>", JWSchedulerDataObject.CongregationLanguageUI.Count, true, true);
                doc.Replace("<PLACEMENTS>", JWSchedulerDataObject.CongregationLanguageUI.Placements, true, true);
                doc.Replace("<VIDEOS>", JWSchedulerDataObject.CongregationLanguageUI.VideoShowings, true, true);
                doc.Replace("<HOURS>", JWSchedulerDataObject.CongregationLanguageUI.Hours, true, true);
                doc.Replace("<RETURN_VISITS>", JWSchedulerDataObject.CongregationLanguageUI.ReturnVisits, true, true);
                doc.Replace("<BIBLE_STUDIES>", JWSchedulerDataObject.CongregationLanguageUI.BibleStudies, true, true);
                // The printed stamp uses the current time in the user's configured DateFormat, not
                // the report period.
                doc.Replace("<PRINTED_DATE>", JWSchedulerDataObject.CongregationLanguageUI.Printed + " " + DateTime.Now.ToString(JWSchedulerDataObject.Settings.DateFormat), true, true);

                // Table 1 is the overview grid. Its value cells sit in columns 1, 3 and 5 of rows
                // 0 to 2, and the label cells are presumably between them.
                Table congregationTable = doc.Sections[0].Tables[1] as Table;
                // This picks one monthly summary, treating each report as covering its Date
                // through the day before the same date a month later. A report qualifies if its
                // month holds endDate, holds startDate, or spans both. The latest qualifying one
                // wins. For a January-to-March period, the March report is chosen over the January
                // one. The February report matches none of the clauses, because its month holds
                // neither end.
                var recentCongregationFieldServiceReport = JWSchedulerDataObject.CongregationFieldServiceReports
                                                               .Where(x => (x.Date.Date <= endDate.Date && x.Date.AddMonths(1).AddDays(-1).Date >= endDate.Date)
                                                                        || (x.Date.Date <= startDate.Date && x.Date.AddMonths(1).AddDays(-1).Date >= endDate.Date)
                                                                        || (x.Date.Date <= startDate.Date && x.Date.AddMonths(1).AddDays(-1).Date >= startDate.Date))
                                                               .OrderByDescending(x => x.Date)
                                                               .FirstOrDefault();
                if (recentCongregationFieldServiceReport != null)
                {
                    // With no matching summary, the active-publisher cell and the
                    // regular-publisher cell are both left as the template has them.
                    congregationTable.Rows[0].Cells[1].Paragraphs[0].Text = recentCongregationFieldServiceReport.ActivePublishersCount.ToString();
                    if (recentCongregationFieldServiceReport.ActivePublishersCount > 0)
                    {
                        // Regular publishers are derived as active minus irregular, with their
                        // share of the active count beside them. For example, 80 active and 8
                        // irregular give 72 and Math.Round(72 / 80 * 100) = 90, shown as "72" and
                        // "(90%)" on a new line. The ActivePublishersCount > 0 guard keeps the
                        // percentage from dividing by zero.
                        var fsp = recentCongregationFieldServiceReport.ActivePublishersCount - recentCongregationFieldServiceReport.IrregularPublishersCount;
                        congregationTable.Rows[2].Cells[1].Paragraphs[0].Text = $"{fsp}{Environment.NewLine}({Math.Round(((double)fsp / (double)recentCongregationFieldServiceReport.ActivePublishersCount) * 100, 0)}%)";
                    }
                }
                // The group count, elder count and ministerial-servant count come from current
                // lists, so they reflect today's data rather than the report period.
                congregationTable.Rows[1].Cells[1].Paragraphs[0].Text = JWSchedulerDataObject.FieldServiceGroups.Count.ToString();
                congregationTable.Rows[0].Cells[3].Paragraphs[0].Text = JWSchedulerDataObject.PersonsListHere.Count(x => x.Privilege == Privilege.Elder).ToString();
                congregationTable.Rows[1].Cells[3].Paragraphs[0].Text = JWSchedulerDataObject.PersonsListHere.Count(x => x.Privilege == Privilege.MS).ToString();
                // This row is skipped when no territories exist, which keeps the percentage below
                // from dividing by zero.
                if (JWSchedulerDataObject.Territories.Count > 0)
                {
                    // Counts distinct territories with at least one assignment completed between
                    // startDate and endDate. Grouping by TerritoryID and taking one per group
                    // means a territory completed twice counts once. For example, 12 such
                    // territories out of 40 show "12" and "(30%)".
                    int territories = JWSchedulerDataObject.TerritoryAssignments
                                            .Where(x => x.DateCompleted >= startDate.Date && x.DateCompleted <= endDate.Date)
                                            .GroupBy(x => x.TerritoryID)
                                            .Select(x => x.First()).Count();
                    congregationTable.Rows[2].Cells[3].Paragraphs[0].Text = $"{territories}{Environment.NewLine}({Math.Round(((double)territories / (double)JWSchedulerDataObject.Territories.Count) * 100, 0)}%)";
                }
                // Pioneer counts are taken from PioneerStatus on the current person list, not from
                // the period's reports.
                congregationTable.Rows[0].Cells[5].Paragraphs[0].Text = JWSchedulerDataObject.PersonsListHere.Count(x => x.PioneerStatus == PioneerStatusTypes.RegularPioneer).ToString();
                congregationTable.Rows[1].Cells[5].Paragraphs[0].Text = JWSchedulerDataObject.PersonsListHere.Count(x => x.PioneerStatus == PioneerStatusTypes.AuxiliaryPioneer).ToString();
                // The IDs are materialised once so that the Contains check in the next query runs
                // against a fixed list.
                List<int> regularPioneerIDs = JWSchedulerDataObject.PersonsListHere.Where(y => y.PioneerStatus == PioneerStatusTypes.RegularPioneer).Select(y => y.PersonID).ToList();
                // Counts current regular pioneers who handed in a report with hours in endDate's
                // calendar month. AddDays(1 - Day) moves endDate back to the first of its month;
                // for example, day 15 goes back 14 days to day 1. Grouping by PersonID makes
                // several reports from one person count once. Reports with Hours null are ignored.
                int srCount = JWSchedulerDataObject.PublisherReports
                                               .Where(x => x.Date.Date >= endDate.Date.AddDays(1 - endDate.Date.Day) && x.Date.Date <= endDate.Date && x.Hours != null && regularPioneerIDs.Contains(x.PersonID))
                                                .GroupBy(x => x.PersonID)
                                                .Select(x => x.First())
                                                .Count();
                congregationTable.Rows[2].Cells[5].Paragraphs[0].Text = srCount.ToString();

                // This draws on Persons rather than PersonsListHere. Anyone with no baptism date
                // who is an unbaptised publisher is listed.
                List<Person> unbaptisedPublishers = JWSchedulerDataObject.Persons
                                                        .Where(x => x.DateOfBaptism == null && x.Privilege == Privilege.UBP)
                                                        .OrderBy(x => x.DisplayName)
                                                        .ToList();
                // The heading placeholder is replaced with the localised label plus the list size
                // in brackets. The names themselves go into the table below.
                doc.Replace("<UNBAPTIZED_PUBLISHERS>", $"{JWSchedulerDataObject.CongregationLanguageUI.UnbaptisedPublishers} ({unbaptisedPublishers.Count})", true, true);
                // Row 1 of tables 2, 3 and 4 has four cells that receive the names in round-robin
                // order.
                var unbaptisedPublishingWhole = doc.Sections[0].Tables[2] as Table;
                string unbaptisedTitleText1 = "";
                string unbaptisedTitleText2 = "";
                string unbaptisedTitleText3 = "";
                string unbaptisedTitleText4 = "";
                int unbaptisedTitleColumn = 1;
                // The column counter cycles 1, 2, 3, 4 and is reset when it reaches 5, so names
                // are dealt across the four cells in alphabetical order. For six names A to F,
                // cell 1 gets A and E, cell 2 gets B and F, cell 3 gets C, and cell 4 gets D.
                for (int i = 0; i < unbaptisedPublishers.Count; i++)
                {
                    if (unbaptisedTitleColumn == 5)
                        unbaptisedTitleColumn = 1;
                    if (unbaptisedTitleColumn == 1)
                    {
                        unbaptisedTitleText1 += unbaptisedPublishers[i].DisplayName + Environment.NewLine;
                    }
                    else if (unbaptisedTitleColumn == 2)
                    {
                        unbaptisedTitleText2 += unbaptisedPublishers[i].DisplayName + Environment.NewLine;
                    }
                    else if (unbaptisedTitleColumn == 3)
                    {
                        unbaptisedTitleText3 += unbaptisedPublishers[i].DisplayName + Environment.NewLine;
                    }
                    else
                    {
                        unbaptisedTitleText4 += unbaptisedPublishers[i].DisplayName + Environment.NewLine;
                    }
                    unbaptisedTitleColumn++;
                }
                // Each cell's trailing line break is trimmed off. An empty list leaves all four
                // cells empty strings, which overwrites any template text.
                unbaptisedPublishingWhole.Rows[1].Cells[0].Paragraphs[0].Text = unbaptisedTitleText1.TrimEnd('\r', '\n');
                unbaptisedPublishingWhole.Rows[1].Cells[1].Paragraphs[0].Text = unbaptisedTitleText2.TrimEnd('\r', '\n');
                unbaptisedPublishingWhole.Rows[1].Cells[2].Paragraphs[0].Text = unbaptisedTitleText3.TrimEnd('\r', '\n');
                unbaptisedPublishingWhole.Rows[1].Cells[3].Paragraphs[0].Text = unbaptisedTitleText4.TrimEnd('\r', '\n');

                // Irregular publishers come from PersonsListHere and must be both Active and not
                // Regular.
                List<Person> irregularPublishers = JWSchedulerDataObject.PersonsListHere
                                                        .Where(x => x.Active && !x.Regular)
                                                        .OrderBy(x => x.DisplayName)
                                                        .ToList();
                // The same four-column dealing used for unbaptised publishers is repeated for this
                // list.
                doc.Replace("<IRREGULAR_PUBLISHERS>", JWSchedulerDataObject.CongregationLanguageUI.IrregularPublishers + " (" + irregularPublishers.Count + ")", true, true);

                var irregularPublishingWhole = doc.Sections[0].Tables[3] as Table;
                string irregularTitleText1 = "";
                string irregularTitleText2 = "";
                string irregularTitleText3 = "";
                string irregularTitleText4 = "";
                int irregularTitleColumn = 1;
                for (int i = 0; i < irregularPublishers.Count; i++)
                {
                    if (irregularTitleColumn == 5)
                        irregularTitleColumn = 1;
                    if (irregularTitleColumn == 1)
                    {
                        irregularTitleText1 += irregularPublishers[i].DisplayName + Environment.NewLine;
                    }
                    else if (irregularTitleColumn == 2)
                    {
                        irregularTitleText2 += irregularPublishers[i].DisplayName + Environment.NewLine;
                    }
                    else if (irregularTitleColumn == 3)
                    {
                        irregularTitleText3 += irregularPublishers[i].DisplayName + Environment.NewLine;
                    }
                    else
                    {
                        irregularTitleText4 += irregularPublishers[i].DisplayName + Environment.NewLine;
                    }
                    irregularTitleColumn++;
                }
                irregularPublishingWhole.Rows[1].Cells[0].Paragraphs[0].Text = irregularTitleText1.TrimEnd('\r', '\n');
                irregularPublishingWhole.Rows[1].Cells[1].Paragraphs[0].Text = irregularTitleText2.TrimEnd('\r', '\n');
                irregularPublishingWhole.Rows[1].Cells[2].Paragraphs[0].Text = irregularTitleText3.TrimEnd('\r', '\n');
                irregularPublishingWhole.Rows[1].Cells[3].Paragraphs[0].Text = irregularTitleText4.TrimEnd('\r', '\n');

                // Inactive publishers are drawn from Persons, the same source as the unbaptised
                // list, rather than PersonsListHere.
                List<Person> inactivePublishers = JWSchedulerDataObject.Persons
                                                        .Where(x => x.Inactive)
                                                        .OrderBy(x => x.DisplayName)
                                                        .ToList();
                doc.Replace("<INACTIVE_PUBLISHERS>", JWSchedulerDataObject.CongregationLanguageUI.InactivePublishers + " (" + inactivePublishers.Count + ")", true, true);

                var inactivePublishingWhole = doc.Sections[0].Tables[4] as Table;
                string inactiveTitleText1 = "";
                string inactiveTitleText2 = "";
                string inactiveTitleText3 = "";
                string inactiveTitleText4 = "";
                int inactiveTitleColumn = 1;
                for (int i = 0; i < inactivePublishers.Count; i++)
                {
                    if (inactiveTitleColumn == 5)
                        inactiveTitleColumn = 1;
                    if (inactiveTitleColumn == 1)
                    {
                        inactiveTitleText1 += inactivePublishers[i].DisplayName;
                        // The service year in brackets is added only when the person has at least
                        // one record in LastPublisherRecord. Otherwise only the name is written.
                        if (inactivePublishers[i].LastPublisherRecord.Count > 0)
                            inactiveTitleText1 += $" ({inactivePublishers[i].LastPublisherRecordServiceYear})";
                        inactiveTitleText1 += Environment.NewLine;
                    }
                    else if (inactiveTitleColumn == 2)
                    {
                        inactiveTitleText2 += inactivePublishers[i].DisplayName;
                        if (inactivePublishers[i].LastPublisherRecord.Count > 0)
                            inactiveTitleText2 += $" ({inactivePublishers[i].LastPublisherRecordServiceYear})";
                        inactiveTitleText2 += Environment.NewLine;
                    }
                    else if (inactiveTitleColumn == 3)
                    {
                        inactiveTitleText3 += inactivePublishers[i].DisplayName;
                        if (inactivePublishers[i].LastPublisherRecord.Count > 0)
                            inactiveTitleText3 += $" ({inactivePublishers[i].LastPublisherRecordServiceYear})";
                        inactiveTitleText3 += Environment.NewLine;
                    }
                    else
                    {
                        inactiveTitleText4 += inactivePublishers[i].DisplayName;
                        if (inactivePublishers[i].LastPublisherRecord.Count > 0)
                            inactiveTitleText4 += $" ({inactivePublishers[i].LastPublisherRecordServiceYear})";
                        inactiveTitleText4 += Environment.NewLine;
                    }
                    inactiveTitleColumn++;
                }
                // These four cells of table 4 receive the inactive names, each with its bracketed
                // year where one exists.
                inactivePublishingWhole.Rows[1].Cells[0].Paragraphs[0].Text = inactiveTitleText1.TrimEnd('\r', '\n');
                inactivePublishingWhole.Rows[1].Cells[1].Paragraphs[0].Text = inactiveTitleText2.TrimEnd('\r', '\n');
                inactivePublishingWhole.Rows[1].Cells[2].Paragraphs[0].Text = inactiveTitleText3.TrimEnd('\r', '\n');
                inactivePublishingWhole.Rows[1].Cells[3].Paragraphs[0].Text = inactiveTitleText4.TrimEnd('\r', '\n');

                // In table 5, row 1 holds four cells: baptised, reactivated, disfellowshipped and
                // reinstated, in that order.
                Table publisherStatues = doc.Sections[0].Tables[5] as Table;
                string baptisedPublishersText = "";
                // Comparing a nullable DateOfBaptism to a date yields false when it is null, so
                // only people with a baptism date in range are selected. That is why
                // DateOfBaptism.Value below cannot be null.
                var baptisedPublishers = JWSchedulerDataObject.Persons
                                            .Where(x => x.DateOfBaptism >= startDate.Date && x.DateOfBaptism <= endDate.Date)
                                            .OrderBy(x => x.DisplayName);
                foreach (Person person in baptisedPublishers)
                {
                    // Each entry is the name followed by the date in the short date format.
                    // Entries are separated by line breaks, and the final break is trimmed when
                    // the cell is set.
                    baptisedPublishersText += person.DisplayName + " (" + person.DateOfBaptism.Value.ToString(JWSchedulerDataObject.Settings.ShortDateFormat) + ")" + Environment.NewLine;
                }
                publisherStatues.Rows[1].Cells[0].Paragraphs[0].Text = baptisedPublishersText.TrimEnd('\r', '\n');
                string reactivatedPublishersText = "";
                // Only monthly summaries whose whole month lies inside the period are used here. A
                // report month that starts before startDate or ends after endDate is skipped.
                foreach (CongregationFieldServiceReport summationCongregationReport in JWSchedulerDataObject.CongregationFieldServiceReports
                                                        .Where(x => x.Date.Date >= startDate.Date && x.Date.AddMonths(1).AddDays(-1).Date <= endDate.Date))
                {
                    // Each reactivated list is copied as stored, and blank or whitespace-only
                    // lists are skipped. Names are not sorted or checked for duplicates across
                    // months.
                    if (!string.IsNullOrWhiteSpace(summationCongregationReport.ReactivatedPublishersList))
                        reactivatedPublishersText += summationCongregationReport.ReactivatedPublishersList + Environment.NewLine;
                }
                publisherStatues.Rows[1].Cells[1].Paragraphs[0].Text = reactivatedPublishersText.TrimEnd('\r', '\n');
                string disfellowshippedPublishersText = "";
                // The same null-excluding date filter applies, so DateOfDisfellowshipped.Value is
                // only read for people with a date in range.
                var disfellowshippedPublishers = JWSchedulerDataObject.Persons
                                                    .Where(x => x.DateOfDisfellowshipped >= startDate.Date && x.DateOfDisfellowshipped <= endDate.Date)
                                                    .OrderBy(x => x.DisplayName);
                foreach (Person person in disfellowshippedPublishers)
                {
                    disfellowshippedPublishersText += person.DisplayName + " (" + person.DateOfDisfellowshipped.Value.ToString(JWSchedulerDataObject.Settings.ShortDateFormat) + ")" + Environment.NewLine;
                }
                publisherStatues.Rows[1].Cells[2].Paragraphs[0].Text = disfellowshippedPublishersText.TrimEnd('\r', '\n');
                string reinstatedPublishersText = "";
                // Reinstatements are selected with the same in-period date filter and written in
                // the same "name (date)" form.
                var reinstatedPublishers = JWSchedulerDataObject.Persons
                                                    .Where(x => x.DateReinstated >= startDate.Date && x.DateReinstated <= endDate.Date)
                                                    .OrderBy(x => x.DisplayName);
                foreach (Person person in reinstatedPublishers)
                {
                    reinstatedPublishersText += person.DisplayName + " (" + person.DateReinstated.Value.ToString(JWSchedulerDataObject.Settings.ShortDateFormat) + ")" + Environment.NewLine;
                }
                publisherStatues.Rows[1].Cells[3].Paragraphs[0].Text = reinstatedPublishersText.TrimEnd('\r', '\n');

                // Table 6 holds attendance averages. Rows 1, 2 and 3 are the 3-, 6- and 12-month
                // windows, with midweek in column 1 and weekend in column 2.
                Table summaryCongregationDataTable = doc.Sections[0].Tables[6] as Table;
                // The cut-offs are counted back from endDate, and the time of day is kept. Every
                // window runs from its cut-off onward with no upper date bound.
                DateTime threeMonthsAgo = endDate.AddMonths(-3), sixMonthsAgo = endDate.AddMonths(-6), twelveMonthsAgo = endDate.AddMonths(-12);
                // This is the average monthly publisher count over each window, used as the
                // divisor for the attendance percentages. AverageSince throws if no summary is
                // dated on or after the cut-off.
                var threeMonthsAgoPublishers = AverageSince(threeMonthsAgo, x => x.PublishersCount);
                var sixMonthsAgoPublishers = AverageSince(sixMonthsAgo, x => x.PublishersCount);
                var twelveMonthsAgoPublishers = AverageSince(twelveMonthsAgo, x => x.PublishersCount);

                //Meeting Attendance - Midweek
                var midweekAttendance3Months = JWSchedulerDataObject.MeetingAttendanceRecords
                                                   .Where(x => x.NumberMidweek > 0 && x.Date.Date >= threeMonthsAgo);
                var midweekAttendance6Months = JWSchedulerDataObject.MeetingAttendanceRecords
                                                   .Where(x => x.NumberMidweek > 0 && x.Date.Date >= sixMonthsAgo);
                var midweekAttendance12Months = JWSchedulerDataObject.MeetingAttendanceRecords
                                                   .Where(x => x.NumberMidweek > 0 && x.Date.Date >= twelveMonthsAgo);
                // When no record falls in a window, that cell is left as the template has it.
                if (midweekAttendance3Months.Any())
                {
                    var paragraph = summaryCongregationDataTable.Rows[1].Cells[1].Paragraphs[0];
                    var averageMidweek = midweekAttendance3Months.Average(x => x.AverageMidweek.Value).ToString("0.0");
                    // The percentage is average attendance divided by average publishers. For
                    // example, 90 attending against 60 publishers shows (150%).
                    if (threeMonthsAgoPublishers > 0)
                        averageMidweek += $" ({Math.Round(midweekAttendance3Months.Average(x => x.AverageMidweek.Value) / threeMonthsAgoPublishers * 100, 0)}%)";
                    var text = paragraph.AppendText($"{averageMidweek}");
                    // The 3-month figure is coloured by comparing it with the 6-month average. The
                    // 6-month set always holds the 3-month set because its cut-off is earlier, so
                    // its Average cannot be empty here.
                    text.CharacterFormat.TextColor = GetTextColour(midweekAttendance3Months.Average(x => x.AverageMidweek.Value), midweekAttendance6Months.Average(x => x.AverageMidweek.Value));
                    text.CharacterFormat.FontSize = 12;
                }

                if (midweekAttendance6Months.Any())
                {
                    var paragraph = summaryCongregationDataTable.Rows[2].Cells[1].Paragraphs[0];
                    var averageMidweek = midweekAttendance6Months.Average(x => x.AverageMidweek.Value).ToString("0.0");
                    if (sixMonthsAgoPublishers > 0)
                        averageMidweek += $" ({Math.Round(midweekAttendance6Months.Average(x => x.AverageMidweek.Value) / sixMonthsAgoPublishers * 100, 0)}%)";
                    var text = paragraph.AppendText($"{averageMidweek}");
                    text.CharacterFormat.TextColor = GetTextColour(midweekAttendance6Months.Average(x => x.AverageMidweek.Value), midweekAttendance12Months.Average(x => x.AverageMidweek.Value));
                    text.CharacterFormat.FontSize = 12;
                }

                // The 12-month row has no longer window to compare with, so it gets the font size
                // and no colour.
                if (midweekAttendance12Months.Any())
                {
                    var paragraph = summaryCongregationDataTable.Rows[3].Cells[1].Paragraphs[0];
                    var average = midweekAttendance12Months.Average(x => x.AverageMidweek.Value).ToString("0.0");
                    if (twelveMonthsAgoPublishers > 0)
                        average += $" ({Math.Round(midweekAttendance12Months.Average(x => x.AverageMidweek.Value) / twelveMonthsAgoPublishers * 100, 0)}%)";
                    paragraph.AppendText(average).CharacterFormat.FontSize = 12;
                }

                //Meeting Attendance - Weekend
                var weekendAttendance3Months = JWSchedulerDataObject.MeetingAttendanceRecords
                                                   .Where(x => x.NumberWeekend > 0 && x.Date.Date >= threeMonthsAgo);
                var weekendAttendance6Months = JWSchedulerDataObject.MeetingAttendanceRecords
                                                   .Where(x => x.NumberWeekend > 0 && x.Date.Date >= sixMonthsAgo);
                var weekendAttendance12Months = JWSchedulerDataObject.MeetingAttendanceRecords
                                                   .Where(x => x.NumberWeekend > 0 && x.Date.Date >= twelveMonthsAgo);
                if (weekendAttendance3Months.Any())
                {
                    var paragraph = summaryCongregationDataTable.Rows[1].Cells[2].Paragraphs[0];
                    var averageWeekend = weekendAttendance3Months.Average(x => x.AverageWeekend.Value).ToString("0.0");
                    if (threeMonthsAgoPublishers > 0)
                        averageWeekend += $" ({Math.Round(weekendAttendance3Months.Average(x => x.AverageWeekend.Value) / threeMonthsAgoPublishers * 100, 0)}%)";
                    var text = paragraph.AppendText($"{averageWeekend}");
                    text.CharacterFormat.TextColor = GetTextColour(weekendAttendance3Months.Average(x => x.AverageWeekend.Value), weekendAttendance6Months.Average(x => x.AverageWeekend.Value));
                    text.CharacterFormat.FontSize = 12;
                }

                if (weekendAttendance6Months.Any())
                {
                    var paragraph = summaryCongregationDataTable.Rows[2].Cells[2].Paragraphs[0];
                    var averageWeekend = weekendAttendance6Months.Average(x => x.AverageWeekend.Value).ToString("0.0");
                    if (sixMonthsAgoPublishers > 0)
                        averageWeekend += $" ({Math.Round(weekendAttendance6Months.Average(x => x.AverageWeekend.Value) / sixMonthsAgoPublishers * 100, 0)}%)";
                    var text = paragraph.AppendText($"{averageWeekend}");
                    text.CharacterFormat.TextColor = GetTextColour(weekendAttendance6Months.Average(x => x.AverageWeekend.Value), weekendAttendance12Months.Average(x => x.AverageWeekend.Value));
                    text.CharacterFormat.FontSize = 12;
                }

                if (weekendAttendance12Months.Any())
                {
                    var paragraph = summaryCongregationDataTable.Rows[3].Cells[2].Paragraphs[0];
                    var average = weekendAttendance12Months.Average(x => x.AverageWeekend.Value).ToString("0.0");
                    if (twelveMonthsAgoPublishers > 0)
                        average += $" ({Math.Round(weekendAttendance12Months.Average(x => x.AverageWeekend.Value) / twelveMonthsAgoPublishers * 100, 0)}%)";
                    paragraph.AppendText(average).CharacterFormat.FontSize = 12;
                }

                //Meeting Attendance Chart
                Table fsSummaryReports = doc.Sections[0].Tables[7] as Table;
                // The attendance chart bytes are decoded with Image.FromStream and appended to the
                // first cell of table 7.
                fsSummaryReports.Rows[0].Cells[0].Paragraphs[0].AppendPicture(Image.FromStream(new MemoryStream(meetingAttendanceChart)));

                //Field Service Summary Data
                Table hoursSummaryDataWhole = doc.Sections[0].Tables[8] as Table;
                // Table 8 has four groups of three rows, starting at rows 1, 4, 7 and 10. Each
                // call supplies the selectors for one group: publishers, auxiliary pioneers,
                // regular pioneers and totals.
                FillFieldServiceRows(hoursSummaryDataWhole, 1, threeMonthsAgo, sixMonthsAgo, twelveMonthsAgo,
                    x => x.PublishersCount, x => x.PublishersPlacements, x => x.PublishersVideoShowings,
                    x => x.PublishersHours, x => x.PublishersReturnVisits, x => x.PublishersBibleStudies);
                FillFieldServiceRows(hoursSummaryDataWhole, 4, threeMonthsAgo, sixMonthsAgo, twelveMonthsAgo,
                    x => x.AuxiliaryPioneersCount, x => x.AuxiliaryPioneersPlacements, x => x.AuxiliaryPioneersVideoShowings,
                    x => x.AuxiliaryPioneersHours, x => x.AuxiliaryPioneersReturnVisits, x => x.AuxiliaryPioneersBibleStudies);
                FillFieldServiceRows(hoursSummaryDataWhole, 7, threeMonthsAgo, sixMonthsAgo, twelveMonthsAgo,
                    x => x.RegularPioneersCount, x => x.RegularPioneersPlacements, x => x.RegularPioneersVideoShowings,
                    x => x.RegularPioneersHours, x => x.RegularPioneersReturnVisits, x => x.RegularPioneersBibleStudies);
                FillFieldServiceRows(hoursSummaryDataWhole, 10, threeMonthsAgo, sixMonthsAgo, twelveMonthsAgo,
                    x => x.TotalCount, x => x.TotalPlacements, x => x.TotalVideoShowings,
                    x => x.TotalHours, x => x.TotalReturnVisits, x => x.TotalBibleStudies);

                //PartI-PublisherReports
                Table fsSummaryReports1 = doc.Sections[0].Tables[9] as Table;
                // The three field-service charts go into rows 0, 2 and 4 of table 9, so the
                // template's odd rows stay as they are.
                fsSummaryReports1.Rows[0].Cells[0].Paragraphs[0].AppendPicture(Image.FromStream(new MemoryStream(fieldServicePublishersChart)));
                fsSummaryReports1.Rows[2].Cells[0].Paragraphs[0].AppendPicture(Image.FromStream(new MemoryStream(fieldServiceAuxiliaryPioneersChart)));
                fsSummaryReports1.Rows[4].Cells[0].Paragraphs[0].AppendPicture(Image.FromStream(new MemoryStream(fieldServiceRegularPioneersChart)));

                // Word output is written as .docx. The XPS and PDF branches use Spire's matching
                // FileFormat values.
                if (fileFormat == Enums.ReportFileFormats.Word)
                    doc.SaveToFile(outputFile, FileFormat.Docx);
                else if (fileFormat == Enums.ReportFileFormats.PDF)
                    doc.SaveToFile(outputFile, FileFormat.PDF);
                else if (fileFormat == Enums.ReportFileFormats.XPS)
                    doc.SaveToFile(outputFile, FileFormat.XPS);
                else if (fileFormat == Enums.ReportFileFormats.Image)
                {
                    // Only page 0 is rendered, as a metafile image, and it is then saved as PNG.
                    // Any further pages are not part of the image output.
                    System.Drawing.Image printerImage = doc.SaveToImages(0, Spire.Doc.Documents.ImageType.Metafile);
                    printerImage.Save(outputFile, ImageFormat.Png);
                }

                // Close is reached only on success. The exception paths return without closing the
                // document.
                doc.Close();

                return true;
            }
            catch (System.IO.IOException)
            {
                // An IOException, for example when the output file cannot be written because it is
                // open elsewhere, shows the localised "document still open" message.
                // Dispatcher.Invoke runs the modal dialog on the application's UI thread and waits
                // for it to close.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    new CustomErrorView(JWSchedulerDataObject.CongregationLanguageUI.ErrorDocumentStillOpen) { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog();
                });
                return false;
            }
            catch (Exception ex)
            {
                // Passing true asks for file and line information. GetFileLineNumber returns 0
                // when no debug symbols are available.
                StackTrace trace = new StackTrace(ex, true);
                // The last frame of an exception's stack trace is the outermost method it passed
                // through, which is Save itself. The reported line therefore points at the
                // statement in Save where the failure surfaced.
                var line = trace.GetFrame(trace.FrameCount - 1).GetFileLineNumber();
                Application.Current.Dispatcher.Invoke(() =>
                {
                    new CustomErrorLargeView($"{JWSchedulerDataObject.CongregationLanguageUI.ErrorUnkown}{Environment.NewLine}{Environment.NewLine}({GetType().Name}/{nameof(Save)}): Line {line}){Environment.NewLine}{ex.Message}") { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog();
                });
                return false;
            }
        }

        /// <summary>
        /// Fills one three-row group of the field-service table, with rows firstRow, firstRow+1 and
        /// firstRow+2 holding the 3-, 6- and 12-month windows. Column 2 shows the average count.
        /// Columns 3 to 6 show per-person averages, and column 7 shows Bible studies. Every average
        /// comes from AverageSince, so at least one summary must exist after the 12-month cut-off
        /// or the call throws.
        /// </summary>
        private void FillFieldServiceRows(Table table, int firstRow, DateTime threeMonthsAgo, DateTime sixMonthsAgo, DateTime twelveMonthsAgo,
            Func<CongregationFieldServiceReport, double> count, Func<CongregationFieldServiceReport, double> placements, Func<CongregationFieldServiceReport, double> videos,
            Func<CongregationFieldServiceReport, double> hours, Func<CongregationFieldServiceReport, double> returnVisits, Func<CongregationFieldServiceReport, double> bibleStudies)
        {
            // These average counts are the divisors for every per-person figure in the group. A
            // zero average gives an infinite or NaN double rather than an exception.
            double count3 = AverageSince(threeMonthsAgo, count);
            double count6 = AverageSince(sixMonthsAgo, count);
            double count12 = AverageSince(twelveMonthsAgo, count);
            // The "0" format rounds the average count to a whole number for display, while the
            // unrounded value is still used as the divisor.
            table.Rows[firstRow].Cells[2].Paragraphs[0].Text = count3.ToString("0");
            table.Rows[firstRow + 1].Cells[2].Paragraphs[0].Text = count6.ToString("0");
            table.Rows[firstRow + 2].Cells[2].Paragraphs[0].Text = count12.ToString("0");

            // Each per-person figure is the window's average total divided by its average count.
            // For example, an average of 1200 hours over an average of 80 people gives 15.0 in
            // column 5.
            AppendPerPublisherAverages(table, firstRow, 3, AverageSince(threeMonthsAgo, placements) / count3, AverageSince(sixMonthsAgo, placements) / count6, AverageSince(twelveMonthsAgo, placements) / count12);
            AppendPerPublisherAverages(table, firstRow, 4, AverageSince(threeMonthsAgo, videos) / count3, AverageSince(sixMonthsAgo, videos) / count6, AverageSince(twelveMonthsAgo, videos) / count12);
            AppendPerPublisherAverages(table, firstRow, 5, AverageSince(threeMonthsAgo, hours) / count3, AverageSince(sixMonthsAgo, hours) / count6, AverageSince(twelveMonthsAgo, hours) / count12);
            AppendPerPublisherAverages(table, firstRow, 6, AverageSince(threeMonthsAgo, returnVisits) / count3, AverageSince(sixMonthsAgo, returnVisits) / count6, AverageSince(twelveMonthsAgo, returnVisits) / count12);

            // The total is rounded to a whole number first, and these rounded values are also what
            // GetTextColour compares.
            double bibleStudies3 = Math.Round(AverageSince(threeMonthsAgo, bibleStudies), 0);
            double bibleStudies6 = Math.Round(AverageSince(sixMonthsAgo, bibleStudies), 0);
            double bibleStudies12 = Math.Round(AverageSince(twelveMonthsAgo, bibleStudies), 0);
            // The cell shows the rounded average total, followed by the per-person average in
            // brackets to one decimal place. For example, an average of 45.4 studies over an
            // average of 80 people shows "45 (0.6)".
            var bibleStudiesText3 = table.Rows[firstRow].Cells[7].Paragraphs[0].AppendText(bibleStudies3 + " (" + (AverageSince(threeMonthsAgo, bibleStudies) / count3).ToString("0.0") + ")");
            bibleStudiesText3.CharacterFormat.TextColor = GetTextColour(bibleStudies3, bibleStudies6);
            bibleStudiesText3.CharacterFormat.FontSize = 12;
            var bibleStudiesText6 = table.Rows[firstRow + 1].Cells[7].Paragraphs[0].AppendText(bibleStudies6 + " (" + (AverageSince(sixMonthsAgo, bibleStudies) / count6).ToString("0.0") + ")");
            bibleStudiesText6.CharacterFormat.TextColor = GetTextColour(bibleStudies6, bibleStudies12);
            bibleStudiesText6.CharacterFormat.FontSize = 12;
            // The 12-month row is written with Text rather than AppendText, so no colour or font
            // size is set on it here.
            table.Rows[firstRow + 2].Cells[7].Paragraphs[0].Text = bibleStudies12 + " (" + (AverageSince(twelveMonthsAgo, bibleStudies) / count12).ToString("0.0") + ")";
        }

        /// <summary>
        /// Appends one column's three per-person figures. The 3-month value is coloured against the
        /// 6-month value, and the 6-month value against the 12-month value, both at size 12.
        /// </summary>
        private void AppendPerPublisherAverages(Table table, int firstRow, int column, double threeMonths, double sixMonths, double twelveMonths)
        {
            var threeMonthsText = table.Rows[firstRow].Cells[column].Paragraphs[0].AppendText(threeMonths.ToString("0.0"));
            // GetTextColour receives the shorter window first and the longer one second, and the
            // same order is used for every coloured cell in this report.
            threeMonthsText.CharacterFormat.TextColor = GetTextColour(threeMonths, sixMonths);
            threeMonthsText.CharacterFormat.FontSize = 12;
            var sixMonthsText = table.Rows[firstRow + 1].Cells[column].Paragraphs[0].AppendText(sixMonths.ToString("0.0"));
            sixMonthsText.CharacterFormat.TextColor = GetTextColour(sixMonths, twelveMonths);
            sixMonthsText.CharacterFormat.FontSize = 12;
            // The 12-month value replaces the paragraph text and carries no colour, matching the
            // 12-month attendance cells.
            table.Rows[firstRow + 2].Cells[column].Paragraphs[0].Text = twelveMonths.ToString("0.0");
        }

        /// <summary>
        /// Averages the selected field over every monthly summary dated on or after since, with no
        /// upper bound. Enumerable.Average throws InvalidOperationException when nothing matches.
        /// In Save, that exception is caught and shown as the unknown-error dialog.
        /// </summary>
        private double AverageSince(DateTime since, Func<CongregationFieldServiceReport, double> selector)
        {
            return JWSchedulerDataObject.CongregationFieldServiceReports
                       .Where(x => x.Date >= since)
                       .Average(selector);
        }
    }
}
