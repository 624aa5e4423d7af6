/*
 * Fills a Word template with one month's congregation field service summary and saves it as Word,
 * PDF, XPS or a PNG image. SaveSchedule first replaces text placeholders with the congregation
 * name, localized labels and dates. It then fills four tables in the first section, for
 * publishers, auxiliary pioneers, regular pioneers and the total, from the stored monthly reports.
 * For each group it writes the selected month's figures, averages over the trailing three, six and
 * twelve months, per-person ratios and an optional chart. Every exception is caught and shown in a
 * dialog on the UI thread, and the bool result reports success.
 */
using JW_Scheduler.Models;
using static JW_Scheduler.UI_Objects.Enums;
using JW_Scheduler.Views.OtherViews;
using Spire.Doc;
using Spire.Doc.Documents;
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;

namespace JW_Scheduler.ReportPrinters.Secretary
{
    /// <summary>
    /// Its only state is the data object from the constructor. Every SaveSchedule call reads the
    /// reports and labels afresh, so one instance can print several months in turn.
    /// </summary>
    class CongregationFieldServiceSummaryPrinter
    {
        /// <summary>
        /// Supplies everything the report shows: the congregation name, localized labels, the date
        /// format setting, the list of monthly field service reports and the program's error text.
        /// This class only reads from it.
        /// </summary>
        private readonly JWSchedulerDataObject JWSchedulerDataObject;

        /// <summary>
        /// Stores the reference without checking it. A null argument is only noticed once
        /// SaveSchedule dereferences it inside its try block, and the general catch then turns it
        /// into an error dialog and a false result.
        /// </summary>
        public CongregationFieldServiceSummaryPrinter(JWSchedulerDataObject jwSchedulerDataObject)
        {
            JWSchedulerDataObject = jwSchedulerDataObject;
        }

        /// <summary>
        /// Returns true once the document has been closed after saving, and false after an error
        /// dialog has been shown. The template must contain the placeholders and at least five
        /// tables in its first section. Tables 1 to 4 each need rows 0 to 7 with cells up to index
        /// 4. Each chart array is PNG/JPEG-style image bytes decoded by System.Drawing, or an empty
        /// array to leave that chart out.
        /// </summary>
        public bool SaveSchedule(Month selectedMonth, byte[] fieldServicePublishersChart, byte[] fieldServiceAuxiliaryPioneersChart, byte[] fieldServiceRegularPioneersChart, byte[] fieldServiceTotalChart, string templateFilePath, string outputFile, ReportFileFormats fileFormat)
        {
            try
            {
                // Everything below changes only this in-memory copy. Output goes to outputFile, so
                // the template on disk keeps its placeholders for the next run.
                Document workDoc = new Document();
                // The template alone sets the layout. Every table and cell index used later is a
                // position in this file, so moving or adding a table in the template shifts which
                // block fills which table.
                workDoc.LoadFromFile(templateFilePath);

                // This single value anchors the whole report. It is the key for the "this month"
                // lookups and the inclusive upper bound of every averaging window. All comparisons
                // use .Date, so any time-of-day part on either side is ignored.
                DateTime reportUntilMonth = selectedMonth.Date;
                // The two flags make the match case-sensitive and whole-word, so the placeholder
                // text in the template has to be spelled exactly as written here, angle brackets
                // included.
                workDoc.Replace("<CONGREGATION_NAME>", JWSchedulerDataObject.Congregation.Name, true, true);
                workDoc.Replace("<REPORT_NAME>", JWSchedulerDataObject.CongregationLanguageUI.CongregationFieldServiceSummary, true, true);
                // The heading uses the full month name and year in the current culture, while the
                // this-month column header at THIS_MONTH uses the numeric year-month form. One
                // date therefore appears in two styles on the page.
                workDoc.Replace("<PERIOD>", selectedMonth.Date.ToString("MMMM yyyy"), true, true);
                workDoc.Replace("<THIS_MONTH>", reportUntilMonth.ToString("yyyy-MM"), true, true);
                // Column and row captions come from CongregationLanguageUI rather than from the
                // template. One template can then serve every interface language, and only these
                // label strings change.
                workDoc.Replace("<3_MONTH_AVG>", JWSchedulerDataObject.CongregationLanguageUI.ThreeMonthAvg, true, true);
                workDoc.Replace("<6_MONTH_AVG>", JWSchedulerDataObject.CongregationLanguageUI.SixMonthAvg, true, true);
                workDoc.Replace("<12_MONTH_AVG>", JWSchedulerDataObject.CongregationLanguageUI.TwelveMonthAvg, true, true);
                workDoc.Replace("<AVERAGE_PER_PERSON>", JWSchedulerDataObject.CongregationLanguageUI.AveragePerPerson, true, true);
                workDoc.Replace("<COUNT>", JWSchedulerDataObject.CongregationLanguageUI.Count, true, true);
                workDoc.Replace("<PLACEMENTS>", JWSchedulerDataObject.CongregationLanguageUI.Placements, true, true);
                workDoc.Replace("<VIDEOS>", JWSchedulerDataObject.CongregationLanguageUI.VideoShowings, true, true);
                workDoc.Replace("<HOURS>", JWSchedulerDataObject.CongregationLanguageUI.Hours, true, true);
                workDoc.Replace("<RETURN_VISITS>", JWSchedulerDataObject.CongregationLanguageUI.ReturnVisits, true, true);
                workDoc.Replace("<BIBLE_STUDIES>", JWSchedulerDataObject.CongregationLanguageUI.BibleStudies, true, true);
                workDoc.Replace("<PUBLISHERS>", JWSchedulerDataObject.CongregationLanguageUI.Publishers, true, true);
                workDoc.Replace("<REGULAR_PIONEERS>", JWSchedulerDataObject.CongregationLanguageUI.RegularPioneers, true, true);
                workDoc.Replace("<AUXILIARY_PIONEERS>", JWSchedulerDataObject.CongregationLanguageUI.AuxiliaryPioneers, true, true);
                workDoc.Replace("<TOTAL>", JWSchedulerDataObject.CongregationLanguageUI.Total, true, true);
                // The printed stamp is the localized "printed" word, one space, and the current
                // local time formatted with the user's custom DateFormat setting. It reflects when
                // the file was generated, not the reporting month.
                workDoc.Replace("<PRINTED_DATE>", JWSchedulerDataObject.CongregationLanguageUI.Printed + " " + DateTime.Now.ToString(JWSchedulerDataObject.Settings.DateFormat), true, true);

                #region Publishers

                // Table index 1 is the publishers block. Index 0 is never touched here, and
                // indexes 2, 3 and 4 follow below. If the element at this index is not a Table,
                // the as cast gives null and the first cell write fails into the general catch.
                Table publisherTable = workDoc.Sections[0].Tables[1] as Table;

                // The this-month report is found by an exact day match. Stored reports must
                // therefore carry the same day as the selected Month's Date, usually the same day
                // of the month. If several reports share that date, FirstOrDefault takes the first
                // in collection order.
                int thisMonthPublishersCount = JWSchedulerDataObject.CongregationFieldServiceReports.FirstOrDefault(x => x.Date.Date == reportUntilMonth.Date).PublishersCount;
                // The window is strictly after the date three months back and up to the selected
                // date inclusive. With reports dated on the 1st of each month and June selected,
                // April, May and June pass and March's date equals the bound and is dropped.
                // Average divides by the reports actually present, so with only May 40 and June 44
                // on file the result is 42, not 28.
                double threeMonthReport = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-3).Date && x.Date.Date <= reportUntilMonth.Date).Average(x => x.PublishersCount);
                // The six and twelve month windows follow the same rule, so the twelve-month
                // figure covers the selected month plus the eleven before it. All three averages
                // are reused below as the divisors for every per-person figure in columns 2 to 4
                // of this table.
                double sixMonthReport = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-6).Date && x.Date.Date <= reportUntilMonth.Date).Average(x => x.PublishersCount);
                double twelveMonthReport = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-12).Date && x.Date.Date <= reportUntilMonth.Date).Average(x => x.PublishersCount);

                // Row 1 holds the head count. Column 1 is the selected month, and columns 2 to 4
                // are the three, six and twelve month averages. Format "0" rounds to a whole
                // number, so an average of 41.67 publishers prints as 42.
                publisherTable.Rows[1].Cells[1].Paragraphs[0].Text = thisMonthPublishersCount.ToString();
                publisherTable.Rows[1].Cells[2].Paragraphs[0].Text = threeMonthReport.ToString("0");
                publisherTable.Rows[1].Cells[3].Paragraphs[0].Text = sixMonthReport.ToString("0");
                publisherTable.Rows[1].Cells[4].Paragraphs[0].Text = twelveMonthReport.ToString("0");

                #region Placements

                // Each figure repeats its own FirstOrDefault and Where scans over the report list.
                // The lookups share no cached result, so every value reflects the list exactly as
                // it is when that line runs.
                int thisMonthPublishersPlacements = JWSchedulerDataObject.CongregationFieldServiceReports.FirstOrDefault(x => x.Date.Date == reportUntilMonth.Date).PublishersPlacements;
                double threeMonthPlacementsReport = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-3).Date && x.Date.Date <= reportUntilMonth.Date).Average(x => x.PublishersPlacements);
                double sixMonthPlacementsReport = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-6).Date && x.Date.Date <= reportUntilMonth.Date).Average(x => x.PublishersPlacements);
                double twelveMonthPlacementsReport = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-12).Date && x.Date.Date <= reportUntilMonth.Date).Average(x => x.PublishersPlacements);

                // A per-person value divides by the month's publisher count. Because the division
                // is done in float, a zero count would not throw but would print infinity or NaN.
                // When the count is zero the cell keeps its template text. Example: 120 placements
                // by 40 publishers print as "120 (3.0)".
                if (thisMonthPublishersCount != 0)
                {
                    publisherTable.Rows[2].Cells[1].Paragraphs[0].Text = thisMonthPublishersPlacements.ToString() + " (" + ((float)thisMonthPublishersPlacements / (float)thisMonthPublishersCount).ToString("0.0") + ")";
                }
                // The bracketed figure is the average placements divided by the average head
                // count, not an average of each month's ratio. Example: placements averaging
                // 110.67 over publishers averaging 41.33 give "111 (2.7)". The guard tests the
                // rounded-away double itself, so only an exact zero average skips the cell.
                if (threeMonthReport != 0)
                {
                    // Dividing a double by a float yields a double. The "0.0" format then shows
                    // one decimal using the current culture's separator, so some cultures print
                    // "2,7" instead of "2.7".
                    publisherTable.Rows[2].Cells[2].Paragraphs[0].Text = threeMonthPlacementsReport.ToString("0") + " (" + (threeMonthPlacementsReport / (float)threeMonthReport).ToString("0.0") + ")";
                }
                if (sixMonthReport != 0)
                {
                    publisherTable.Rows[2].Cells[3].Paragraphs[0].Text = sixMonthPlacementsReport.ToString("0") + " (" + (sixMonthPlacementsReport / (float)sixMonthReport).ToString("0.0") + ")";
                }
                if (twelveMonthReport != 0)
                {
                    publisherTable.Rows[2].Cells[4].Paragraphs[0].Text = twelveMonthPlacementsReport.ToString("0") + " (" + (twelveMonthPlacementsReport / (float)twelveMonthReport).ToString("0.0") + ")";
                }

                #endregion

                #region Video Showings

                // Row 3 takes video showings with the same column layout. Totals are shown with
                // the per-person ratio in brackets, all divided by the publishers' own counts read
                // above.
                int thisMonthPublishersVideoShowings = JWSchedulerDataObject.CongregationFieldServiceReports.FirstOrDefault(x => x.Date.Date == reportUntilMonth.Date).PublishersVideoShowings;
                double threeMonthPublishersVideoShowingsReport = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-3).Date && x.Date.Date <= reportUntilMonth.Date).Average(x => x.PublishersVideoShowings);
                double sixMonthPublishersVideoShowingsReport = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-6).Date && x.Date.Date <= reportUntilMonth.Date).Average(x => x.PublishersVideoShowings);
                double twelveMonthPublishersVideoShowingsReport = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-12).Date && x.Date.Date <= reportUntilMonth.Date).Average(x => x.PublishersVideoShowings);

                // The zero test reuses the this-month publisher count from row 1. One empty month
                // therefore blanks the this-month per-person cell of every row in this table
                // together.
                if (thisMonthPublishersCount != 0)
                {
                    publisherTable.Rows[3].Cells[1].Paragraphs[0].Text = thisMonthPublishersVideoShowings.ToString() + " (" + ((float)thisMonthPublishersVideoShowings / (float)thisMonthPublishersCount).ToString("0.0") + ")";
                }
                if (threeMonthReport != 0)
                {
                    publisherTable.Rows[3].Cells[2].Paragraphs[0].Text = threeMonthPublishersVideoShowingsReport.ToString("0") + " (" + (threeMonthPublishersVideoShowingsReport / (float)threeMonthReport).ToString("0.0") + ")";
                }
                if (sixMonthReport != 0)
                {
                    publisherTable.Rows[3].Cells[3].Paragraphs[0].Text = sixMonthPublishersVideoShowingsReport.ToString("0") + " (" + (sixMonthPublishersVideoShowingsReport / (float)sixMonthReport).ToString("0.0") + ")";
                }
                if (twelveMonthReport != 0)
                {
                    publisherTable.Rows[3].Cells[4].Paragraphs[0].Text = twelveMonthPublishersVideoShowingsReport.ToString("0") + " (" + (twelveMonthPublishersVideoShowingsReport / (float)twelveMonthReport).ToString("0.0") + ")";
                }

                #endregion

                #region Hours

                // Hours are handled in float, unlike the integer counts around them, so fractional
                // hours in the stored reports survive into the averages before the explicit cast
                // narrows the result.
                float thisMonthPublishersHours = JWSchedulerDataObject.CongregationFieldServiceReports.FirstOrDefault(x => x.Date.Date == reportUntilMonth.Date).PublishersHours;
                float threeMonthPublishersHours = (float)JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-3).Date && x.Date.Date <= reportUntilMonth.Date).Average(x => x.PublishersHours);
                float sixMonthPublishersHours = (float)JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-6).Date && x.Date.Date <= reportUntilMonth.Date).Average(x => x.PublishersHours);
                float twelveMonthPublishersHours = (float)JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-12).Date && x.Date.Date <= reportUntilMonth.Date).Average(x => x.PublishersHours);

                if (thisMonthPublishersCount != 0)
                {
                    // The this-month hours use ToString() with no format. A stored 12.5 prints as
                    // "12.5", while the averaged columns round to whole hours with "0". The float
                    // divided by the int count is float division, so 50 hours over 40 publishers
                    // shows "(1.3)".
                    publisherTable.Rows[4].Cells[1].Paragraphs[0].Text = thisMonthPublishersHours.ToString() + " (" + (thisMonthPublishersHours / thisMonthPublishersCount).ToString("0.0") + ")";
                }
                if (threeMonthReport != 0)
                {
                    // Example: an hours average of 520.4 over an average of 41.33 publishers
                    // prints "520 (12.6)". The total is rounded for display, but the ratio uses
                    // the unrounded value.
                    publisherTable.Rows[4].Cells[2].Paragraphs[0].Text = threeMonthPublishersHours.ToString("0") + " (" + (threeMonthPublishersHours / (float)threeMonthReport).ToString("0.0") + ")";
                }
                if (sixMonthReport != 0)
                {
                    publisherTable.Rows[4].Cells[3].Paragraphs[0].Text = sixMonthPublishersHours.ToString("0") + " (" + (sixMonthPublishersHours / (float)sixMonthReport).ToString("0.0") + ")";
                }
                if (twelveMonthReport != 0)
                {
                    publisherTable.Rows[4].Cells[4].Paragraphs[0].Text = twelveMonthPublishersHours.ToString("0") + " (" + (twelveMonthPublishersHours / (float)twelveMonthReport).ToString("0.0") + ")";
                }

                #endregion

                #region Return Visits

                // Row 5 carries return visits, computed the same way as the rows above it, from
                // the publishers fields of each report.
                int thisMonthPublishersReturnVisits = JWSchedulerDataObject.CongregationFieldServiceReports.FirstOrDefault(x => x.Date.Date == reportUntilMonth.Date).PublishersReturnVisits;
                double threeMonthPublishersReturnVisits = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-3).Date && x.Date.Date <= reportUntilMonth.Date).Average(x => x.PublishersReturnVisits);
                double sixMonthPublishersReturnVisits = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-6).Date && x.Date.Date <= reportUntilMonth.Date).Average(x => x.PublishersReturnVisits);
                double twelveMonthPublishersReturnVisits = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-12).Date && x.Date.Date <= reportUntilMonth.Date).Average(x => x.PublishersReturnVisits);

                if (thisMonthPublishersCount != 0)
                {
                    // Both operands are cast to float before dividing. Integer division would
                    // truncate, so 30 return visits over 40 publishers would show 0.0 instead of
                    // 0.8.
                    publisherTable.Rows[5].Cells[1].Paragraphs[0].Text = thisMonthPublishersReturnVisits.ToString() + " (" + ((float)thisMonthPublishersReturnVisits / (float)thisMonthPublishersCount).ToString("0.0") + ")";
                }
                if (threeMonthReport != 0)
                {
                    publisherTable.Rows[5].Cells[2].Paragraphs[0].Text = threeMonthPublishersReturnVisits.ToString("0") + " (" + (threeMonthPublishersReturnVisits / (float)threeMonthReport).ToString("0.0") + ")";
                }
                if (sixMonthReport != 0)
                {
                    publisherTable.Rows[5].Cells[3].Paragraphs[0].Text = sixMonthPublishersReturnVisits.ToString("0") + " (" + (sixMonthPublishersReturnVisits / (float)sixMonthReport).ToString("0.0") + ")";
                }
                if (twelveMonthReport != 0)
                {
                    publisherTable.Rows[5].Cells[4].Paragraphs[0].Text = twelveMonthPublishersReturnVisits.ToString("0") + " (" + (twelveMonthPublishersReturnVisits / (float)twelveMonthReport).ToString("0.0") + ")";
                }

                #endregion

                #region Bible Studies

                // Row 6 is the last numeric row of the block and takes Bible studies.
                int thisMonthPublishersBibleStudies = JWSchedulerDataObject.CongregationFieldServiceReports.FirstOrDefault(x => x.Date.Date == reportUntilMonth.Date).PublishersBibleStudies;
                double threeMonthPublishersBibleStudies = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-3).Date && x.Date.Date <= reportUntilMonth.Date).Average(x => x.PublishersBibleStudies);
                double sixMonthPublishersBibleStudies = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-6).Date && x.Date.Date <= reportUntilMonth.Date).Average(x => x.PublishersBibleStudies);
                double twelveMonthPublishersBibleStudies = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-12).Date && x.Date.Date <= reportUntilMonth.Date).Average(x => x.PublishersBibleStudies);

                if (thisMonthPublishersCount != 0)
                {
                    // Example: 18 studies by 40 publishers shows "18 (0.5)", because 0.45 rounds
                    // up under the "0.0" format.
                    publisherTable.Rows[6].Cells[1].Paragraphs[0].Text = thisMonthPublishersBibleStudies.ToString() + " (" + ((float)thisMonthPublishersBibleStudies / (float)thisMonthPublishersCount).ToString("0.0") + ")";
                }
                if (threeMonthReport != 0)
                {
                    publisherTable.Rows[6].Cells[2].Paragraphs[0].Text = threeMonthPublishersBibleStudies.ToString("0") + " (" + (threeMonthPublishersBibleStudies / (float)threeMonthReport).ToString("0.0") + ")";
                }
                if (sixMonthReport != 0)
                {
                    publisherTable.Rows[6].Cells[3].Paragraphs[0].Text = sixMonthPublishersBibleStudies.ToString("0") + " (" + (sixMonthPublishersBibleStudies / (float)sixMonthReport).ToString("0.0") + ")";
                }
                if (twelveMonthReport != 0)
                {
                    publisherTable.Rows[6].Cells[4].Paragraphs[0].Text = twelveMonthPublishersBibleStudies.ToString("0") + " (" + (twelveMonthPublishersBibleStudies / (float)twelveMonthReport).ToString("0.0") + ")";
                }

                #endregion

                // The Length check is the only test on the chart bytes. An empty array leaves row
                // 7 as the template has it, while a null array fails here and ends in the general
                // catch.
                if (fieldServicePublishersChart.Length != 0)
                {
                    // The MemoryStream is left open, which Image.FromStream needs for as long as
                    // the resulting Image is used. Bytes that are not a decodable image raise an
                    // exception that the general catch reports.
                    Stream stream = new MemoryStream(fieldServicePublishersChart);
                    Image img = Image.FromStream(stream);

                    // The chart goes into row 7, first cell, appended after whatever the first
                    // paragraph of that cell already holds. The template should leave that
                    // paragraph empty if the chart is meant to stand alone.
                    publisherTable.Rows[7].Cells[0].Paragraphs[0].AppendPicture(img);
                }

                #endregion

                #region Auxiliary Pioneers

                // Table 2 repeats the publishers layout for auxiliary pioneers: same rows 1 to 7
                // and columns 1 to 4. Every per-person value in it divides by the auxiliary
                // pioneer counts read here, never by the publisher counts.
                Table auxPioneersTable = workDoc.Sections[0].Tables[2] as Table;

                // The auxiliary count comes from the same single month's report as the publishers
                // block. That report is found again by the same exact date match.
                int thisMonthAuxiliaryPioneersCount = JWSchedulerDataObject.CongregationFieldServiceReports.FirstOrDefault(x => x.Date.Date == reportUntilMonth.Date).AuxiliaryPioneersCount;
                double threeMonthAuxiliaryPioneersReport = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-3).Date && x.Date.Date <= reportUntilMonth.Date).Average(x => x.AuxiliaryPioneersCount);
                double sixMonthAuxiliaryPioneersReport = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-6).Date && x.Date.Date <= reportUntilMonth.Date).Average(x => x.AuxiliaryPioneersCount);
                double twelveMonthAuxiliaryPioneersReport = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-12).Date && x.Date.Date <= reportUntilMonth.Date).Average(x => x.AuxiliaryPioneersCount);

                // Row 1 shows the head count. The averages round to whole people, so 1.5 auxiliary
                // pioneers over a window shows as 2.
                auxPioneersTable.Rows[1].Cells[1].Paragraphs[0].Text = thisMonthAuxiliaryPioneersCount.ToString();
                auxPioneersTable.Rows[1].Cells[2].Paragraphs[0].Text = threeMonthAuxiliaryPioneersReport.ToString("0");
                auxPioneersTable.Rows[1].Cells[3].Paragraphs[0].Text = sixMonthAuxiliaryPioneersReport.ToString("0");
                auxPioneersTable.Rows[1].Cells[4].Paragraphs[0].Text = twelveMonthAuxiliaryPioneersReport.ToString("0");

                #region Placements

                int thisMonthAuxiliaryPioneersPlacements = JWSchedulerDataObject.CongregationFieldServiceReports.FirstOrDefault(x => x.Date.Date == reportUntilMonth.Date).AuxiliaryPioneersPlacements;
                double threeMonthAuxiliaryPioneersPlacementsReport = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-3).Date && x.Date.Date <= reportUntilMonth.Date).Average(x => x.AuxiliaryPioneersPlacements);
                double sixMonthAuxiliaryPioneersPlacementsReport = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-6).Date && x.Date.Date <= reportUntilMonth.Date).Average(x => x.AuxiliaryPioneersPlacements);
                double twelveMonthAuxiliaryPioneersPlacementsReport = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-12).Date && x.Date.Date <= reportUntilMonth.Date).Average(x => x.AuxiliaryPioneersPlacements);

                // This guard is independent of the publishers table. A month with no auxiliary
                // pioneers blanks only this table's this-month per-person cells and leaves the
                // other tables untouched.
                if (thisMonthAuxiliaryPioneersCount != 0)
                {
                    auxPioneersTable.Rows[2].Cells[1].Paragraphs[0].Text = thisMonthAuxiliaryPioneersPlacements.ToString() + " (" + ((float)thisMonthAuxiliaryPioneersPlacements / (float)thisMonthAuxiliaryPioneersCount).ToString("0.0") + ")";
                }
                // The average test skips a column only when the window's auxiliary count averages
                // to exactly zero, for example when every report in it lists none. A single
                // pioneer in one of twelve months gives 0.08 and the cell is filled.
                if (threeMonthAuxiliaryPioneersReport != 0)
                {
                    // With a small divisor the ratio can be large. Averages of 10 placements and
                    // 0.33 pioneers print "10 (30.0)".
                    auxPioneersTable.Rows[2].Cells[2].Paragraphs[0].Text = threeMonthAuxiliaryPioneersPlacementsReport.ToString("0") + " (" + (threeMonthAuxiliaryPioneersPlacementsReport / (float)threeMonthAuxiliaryPioneersReport).ToString("0.0") + ")";
                }
                if (sixMonthAuxiliaryPioneersReport != 0)
                {
                    auxPioneersTable.Rows[2].Cells[3].Paragraphs[0].Text = sixMonthAuxiliaryPioneersPlacementsReport.ToString("0") + " (" + (sixMonthAuxiliaryPioneersPlacementsReport / (float)sixMonthAuxiliaryPioneersReport).ToString("0.0") + ")";
                }
                if (twelveMonthAuxiliaryPioneersReport != 0)
                {
                    auxPioneersTable.Rows[2].Cells[4].Paragraphs[0].Text = twelveMonthAuxiliaryPioneersPlacementsReport.ToString("0") + " (" + (twelveMonthAuxiliaryPioneersPlacementsReport / (float)twelveMonthAuxiliaryPioneersReport).ToString("0.0") + ")";
                }

                #endregion

                #region Video Showings

                // Row 3 takes auxiliary pioneers' video showings, averaged over the same windows
                // and divided by this table's own head counts.
                int thisMonthAuxiliaryPioneersVideoShowings = JWSchedulerDataObject.CongregationFieldServiceReports.FirstOrDefault(x => x.Date.Date == reportUntilMonth.Date).AuxiliaryPioneersVideoShowings;
                double threeMonthAuxiliaryPioneersVideoShowingsReport = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-3).Date && x.Date.Date <= reportUntilMonth.Date).Average(x => x.AuxiliaryPioneersVideoShowings);
                double sixMonthAuxiliaryPioneersVideoShowingsReport = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-6).Date && x.Date.Date <= reportUntilMonth.Date).Average(x => x.AuxiliaryPioneersVideoShowings);
                double twelveMonthAuxiliaryPioneersVideoShowingsReport = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-12).Date && x.Date.Date <= reportUntilMonth.Date).Average(x => x.AuxiliaryPioneersVideoShowings);

                // When the month's auxiliary count is zero, the row 3 this-month cell stays as the
                // template has it, just like the placements row above.
                if (thisMonthAuxiliaryPioneersCount != 0)
                {
                    auxPioneersTable.Rows[3].Cells[1].Paragraphs[0].Text = thisMonthAuxiliaryPioneersVideoShowings.ToString() + " (" + ((float)thisMonthAuxiliaryPioneersVideoShowings / (float)thisMonthAuxiliaryPioneersCount).ToString("0.0") + ")";
                }
                if (threeMonthAuxiliaryPioneersReport != 0)
                {
                    auxPioneersTable.Rows[3].Cells[2].Paragraphs[0].Text = threeMonthAuxiliaryPioneersVideoShowingsReport.ToString("0") + " (" + (threeMonthAuxiliaryPioneersVideoShowingsReport / (float)threeMonthAuxiliaryPioneersReport).ToString("0.0") + ")";
                }
                if (sixMonthAuxiliaryPioneersReport != 0)
                {
                    auxPioneersTable.Rows[3].Cells[3].Paragraphs[0].Text = sixMonthAuxiliaryPioneersVideoShowingsReport.ToString("0") + " (" + (sixMonthAuxiliaryPioneersVideoShowingsReport / (float)sixMonthAuxiliaryPioneersReport).ToString("0.0") + ")";
                }
                if (twelveMonthAuxiliaryPioneersReport != 0)
                {
                    auxPioneersTable.Rows[3].Cells[4].Paragraphs[0].Text = twelveMonthAuxiliaryPioneersVideoShowingsReport.ToString("0") + " (" + (twelveMonthAuxiliaryPioneersVideoShowingsReport / (float)twelveMonthAuxiliaryPioneersReport).ToString("0.0") + ")";
                }

                #endregion

                #region Hours

                // The auxiliary hours keep the float treatment, with the Average result cast to
                // float so the later per-person division stays in float.
                float thisMonthAuxiliaryPioneersHours = JWSchedulerDataObject.CongregationFieldServiceReports.FirstOrDefault(x => x.Date.Date == reportUntilMonth.Date).AuxiliaryPioneersHours;
                float threeMonthAuxiliaryPioneersHours = (float)JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-3).Date && x.Date.Date <= reportUntilMonth.Date).Average(x => x.AuxiliaryPioneersHours);
                float sixMonthAuxiliaryPioneersHours = (float)JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-6).Date && x.Date.Date <= reportUntilMonth.Date).Average(x => x.AuxiliaryPioneersHours);
                float twelveMonthAuxiliaryPioneersHours = (float)JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-12).Date && x.Date.Date <= reportUntilMonth.Date).Average(x => x.AuxiliaryPioneersHours);

                if (thisMonthAuxiliaryPioneersCount != 0)
                {
                    // The float-by-int division keeps the fraction. Forty-five hours by 2
                    // auxiliary pioneers shows "45 (22.5)", and the unformatted total keeps any
                    // stored decimals.
                    auxPioneersTable.Rows[4].Cells[1].Paragraphs[0].Text = thisMonthAuxiliaryPioneersHours.ToString() + " (" + (thisMonthAuxiliaryPioneersHours / thisMonthAuxiliaryPioneersCount).ToString("0.0") + ")";
                }
                if (threeMonthAuxiliaryPioneersReport != 0)
                {
                    // The three-month column divides average hours by the average head count.
                    // Example: averages of 60 hours and 1.33 pioneers print "60 (45.1)".
                    auxPioneersTable.Rows[4].Cells[2].Paragraphs[0].Text = threeMonthAuxiliaryPioneersHours.ToString("0") + " (" + (threeMonthAuxiliaryPioneersHours / (float)threeMonthAuxiliaryPioneersReport).ToString("0.0") + ")";
                }
                if (sixMonthAuxiliaryPioneersReport != 0)
                {
                    auxPioneersTable.Rows[4].Cells[3].Paragraphs[0].Text = sixMonthAuxiliaryPioneersHours.ToString("0") + " (" + (sixMonthAuxiliaryPioneersHours / (float)sixMonthAuxiliaryPioneersReport).ToString("0.0") + ")";
                }
                if (twelveMonthAuxiliaryPioneersReport != 0)
                {
                    auxPioneersTable.Rows[4].Cells[4].Paragraphs[0].Text = twelveMonthAuxiliaryPioneersHours.ToString("0") + " (" + (twelveMonthAuxiliaryPioneersHours / (float)twelveMonthAuxiliaryPioneersReport).ToString("0.0") + ")";
                }

                #endregion

                #region Return Visits

                // Row 5 holds auxiliary pioneers' return visits, using the same windows as every
                // other figure in the report.
                int thisMonthAuxiliaryPioneersReturnVisits = JWSchedulerDataObject.CongregationFieldServiceReports.FirstOrDefault(x => x.Date.Date == reportUntilMonth.Date).AuxiliaryPioneersReturnVisits;
                double threeMonthAuxiliaryPioneersReturnVisits = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-3).Date && x.Date.Date <= reportUntilMonth.Date).Average(x => x.AuxiliaryPioneersReturnVisits);
                double sixMonthAuxiliaryPioneersReturnVisits = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-6).Date && x.Date.Date <= reportUntilMonth.Date).Average(x => x.AuxiliaryPioneersReturnVisits);
                double twelveMonthAuxiliaryPioneersReturnVisits = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-12).Date && x.Date.Date <= reportUntilMonth.Date).Average(x => x.AuxiliaryPioneersReturnVisits);

                if (thisMonthAuxiliaryPioneersCount != 0)
                {
                    // Casting both sides to float avoids integer division. Seven visits by 2
                    // pioneers shows "7 (3.5)" rather than a truncated 3.
                    auxPioneersTable.Rows[5].Cells[1].Paragraphs[0].Text = thisMonthAuxiliaryPioneersReturnVisits.ToString() + " (" + ((float)thisMonthAuxiliaryPioneersReturnVisits / (float)thisMonthAuxiliaryPioneersCount).ToString("0.0") + ")";
                }
                if (threeMonthAuxiliaryPioneersReport != 0)
                {
                    auxPioneersTable.Rows[5].Cells[2].Paragraphs[0].Text = threeMonthAuxiliaryPioneersReturnVisits.ToString("0") + " (" + (threeMonthAuxiliaryPioneersReturnVisits / (float)threeMonthAuxiliaryPioneersReport).ToString("0.0") + ")";
                }
                if (sixMonthAuxiliaryPioneersReport != 0)
                {
                    auxPioneersTable.Rows[5].Cells[3].Paragraphs[0].Text = sixMonthAuxiliaryPioneersReturnVisits.ToString("0") + " (" + (sixMonthAuxiliaryPioneersReturnVisits / (float)sixMonthAuxiliaryPioneersReport).ToString("0.0") + ")";
                }
                if (twelveMonthAuxiliaryPioneersReport != 0)
                {
                    auxPioneersTable.Rows[5].Cells[4].Paragraphs[0].Text = twelveMonthAuxiliaryPioneersReturnVisits.ToString("0") + " (" + (twelveMonthAuxiliaryPioneersReturnVisits / (float)twelveMonthAuxiliaryPioneersReport).ToString("0.0") + ")";
                }

                #endregion

                #region Bible Studies

                // Row 6 finishes the auxiliary table with Bible studies. The chart below goes into
                // row 7, as in every table.
                int thisMonthAuxiliaryPioneersBibleStudies = JWSchedulerDataObject.CongregationFieldServiceReports.FirstOrDefault(x => x.Date.Date == reportUntilMonth.Date).AuxiliaryPioneersBibleStudies;
                double threeMonthAuxiliaryPioneersBibleStudies = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-3).Date && x.Date.Date <= reportUntilMonth.Date).Average(x => x.AuxiliaryPioneersBibleStudies);
                double sixMonthAuxiliaryPioneersBibleStudies = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-6).Date && x.Date.Date <= reportUntilMonth.Date).Average(x => x.AuxiliaryPioneersBibleStudies);
                double twelveMonthAuxiliaryPioneersBibleStudies = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-12).Date && x.Date.Date <= reportUntilMonth.Date).Average(x => x.AuxiliaryPioneersBibleStudies);

                if (thisMonthAuxiliaryPioneersCount != 0)
                {
                    // Three studies among 2 auxiliary pioneers prints "3 (1.5)".
                    auxPioneersTable.Rows[6].Cells[1].Paragraphs[0].Text = thisMonthAuxiliaryPioneersBibleStudies.ToString() + " (" + ((float)thisMonthAuxiliaryPioneersBibleStudies / (float)thisMonthAuxiliaryPioneersCount).ToString("0.0") + ")";
                }
                if (threeMonthAuxiliaryPioneersReport != 0)
                {
                    auxPioneersTable.Rows[6].Cells[2].Paragraphs[0].Text = threeMonthAuxiliaryPioneersBibleStudies.ToString("0") + " (" + (threeMonthAuxiliaryPioneersBibleStudies / (float)threeMonthAuxiliaryPioneersReport).ToString("0.0") + ")";
                }
                if (sixMonthAuxiliaryPioneersReport != 0)
                {
                    auxPioneersTable.Rows[6].Cells[3].Paragraphs[0].Text = sixMonthAuxiliaryPioneersBibleStudies.ToString("0") + " (" + (sixMonthAuxiliaryPioneersBibleStudies / (float)sixMonthAuxiliaryPioneersReport).ToString("0.0") + ")";
                }
                if (twelveMonthAuxiliaryPioneersReport != 0)
                {
                    auxPioneersTable.Rows[6].Cells[4].Paragraphs[0].Text = twelveMonthAuxiliaryPioneersBibleStudies.ToString("0") + " (" + (twelveMonthAuxiliaryPioneersBibleStudies / (float)twelveMonthAuxiliaryPioneersReport).ToString("0.0") + ")";
                }

                #endregion

                // The auxiliary chart follows the same empty-array rule as the publishers chart,
                // so callers can leave out any chart on its own.
                if (fieldServiceAuxiliaryPioneersChart.Length != 0)
                {
                    // As with the publishers chart, the stream stays open for the Image built from
                    // it.
                    Stream stream = new MemoryStream(fieldServiceAuxiliaryPioneersChart);
                    Image img = Image.FromStream(stream);

                    // Same target cell as the other tables: row 7, first cell, first paragraph.
                    auxPioneersTable.Rows[7].Cells[0].Paragraphs[0].AppendPicture(img);
                }

                #endregion

                #region Regular Pioneers

                // Table 3 is the regular pioneers block. Its rows and columns match tables 1 and
                // 2, so a template change to one table's layout must be made in all four.
                Table regPioneersTable = workDoc.Sections[0].Tables[3] as Table;

                // The regular pioneer count is both the row 1 this-month value and the zero guard
                // for every this-month per-person cell in this table.
                int thisMonthRegularPioneersCount = JWSchedulerDataObject.CongregationFieldServiceReports.FirstOrDefault(x => x.Date.Date == reportUntilMonth.Date).RegularPioneersCount;
                double threeMonthRegularPioneersReport = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-3).Date && x.Date.Date <= reportUntilMonth.Date).Average(x => x.RegularPioneersCount);
                double sixMonthRegularPioneersReport = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-6).Date && x.Date.Date <= reportUntilMonth.Date).Average(x => x.RegularPioneersCount);
                double twelveMonthRegularPioneersReport = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-12).Date && x.Date.Date <= reportUntilMonth.Date).Average(x => x.RegularPioneersCount);

                // Averages are doubles and "0" rounds them. Counts of 5, 5 and 6 over three months
                // give 5.33 and print as 5.
                regPioneersTable.Rows[1].Cells[1].Paragraphs[0].Text = thisMonthRegularPioneersCount.ToString();
                regPioneersTable.Rows[1].Cells[2].Paragraphs[0].Text = threeMonthRegularPioneersReport.ToString("0");
                regPioneersTable.Rows[1].Cells[3].Paragraphs[0].Text = sixMonthRegularPioneersReport.ToString("0");
                regPioneersTable.Rows[1].Cells[4].Paragraphs[0].Text = twelveMonthRegularPioneersReport.ToString("0");

                #region Placements

                int thisMonthRegularPioneersPlacements = JWSchedulerDataObject.CongregationFieldServiceReports.FirstOrDefault(x => x.Date.Date == reportUntilMonth.Date).RegularPioneersPlacements;
                double threeMonthRegularPioneersPlacementsReport = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-3).Date && x.Date.Date <= reportUntilMonth.Date).Average(x => x.RegularPioneersPlacements);
                double sixMonthRegularPioneersPlacementsReport = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-6).Date && x.Date.Date <= reportUntilMonth.Date).Average(x => x.RegularPioneersPlacements);
                double twelveMonthRegularPioneersPlacementsReport = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-12).Date && x.Date.Date <= reportUntilMonth.Date).Average(x => x.RegularPioneersPlacements);

                // The guard keeps float division by a zero count, which would give infinity or
                // NaN, out of the cell.
                if (thisMonthRegularPioneersCount != 0)
                {
                    regPioneersTable.Rows[2].Cells[1].Paragraphs[0].Text = thisMonthRegularPioneersPlacements.ToString() + " (" + ((float)thisMonthRegularPioneersPlacements / (float)thisMonthRegularPioneersCount).ToString("0.0") + ")";
                }
                // Each window column has its own guard, so one column can stay blank while its
                // neighbours are filled when only the shorter window averages to zero.
                if (threeMonthRegularPioneersReport != 0)
                {
                    // Example: placements averaging 31.67 over 5.33 regular pioneers print "32
                    // (5.9)".
                    regPioneersTable.Rows[2].Cells[2].Paragraphs[0].Text = threeMonthRegularPioneersPlacementsReport.ToString("0") + " (" + (threeMonthRegularPioneersPlacementsReport / (float)threeMonthRegularPioneersReport).ToString("0.0") + ")";
                }
                if (sixMonthRegularPioneersReport != 0)
                {
                    regPioneersTable.Rows[2].Cells[3].Paragraphs[0].Text = sixMonthRegularPioneersPlacementsReport.ToString("0") + " (" + (sixMonthRegularPioneersPlacementsReport / (float)sixMonthRegularPioneersReport).ToString("0.0") + ")";
                }
                if (twelveMonthRegularPioneersReport != 0)
                {
                    regPioneersTable.Rows[2].Cells[4].Paragraphs[0].Text = twelveMonthRegularPioneersPlacementsReport.ToString("0") + " (" + (twelveMonthRegularPioneersPlacementsReport / (float)twelveMonthRegularPioneersReport).ToString("0.0") + ")";
                }

                #endregion

                #region Video Showings

                // Row 3 takes regular pioneers' video showings, in the same layout as the other
                // tables.
                int thisMonthRegularPioneersVideoShowings = JWSchedulerDataObject.CongregationFieldServiceReports.FirstOrDefault(x => x.Date.Date == reportUntilMonth.Date).RegularPioneersVideoShowings;
                double threeMonthRegularPioneersVideoShowingsReport = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-3).Date && x.Date.Date <= reportUntilMonth.Date).Average(x => x.RegularPioneersVideoShowings);
                double sixMonthRegularPioneersVideoShowingsReport = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-6).Date && x.Date.Date <= reportUntilMonth.Date).Average(x => x.RegularPioneersVideoShowings);
                double twelveMonthRegularPioneersVideoShowingsReport = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-12).Date && x.Date.Date <= reportUntilMonth.Date).Average(x => x.RegularPioneersVideoShowings);

                if (thisMonthRegularPioneersCount != 0)
                {
                    // Nine showings by 6 regular pioneers prints "9 (1.5)".
                    regPioneersTable.Rows[3].Cells[1].Paragraphs[0].Text = thisMonthRegularPioneersVideoShowings.ToString() + " (" + ((float)thisMonthRegularPioneersVideoShowings / (float)thisMonthRegularPioneersCount).ToString("0.0") + ")";
                }
                if (threeMonthRegularPioneersReport != 0)
                {
                    regPioneersTable.Rows[3].Cells[2].Paragraphs[0].Text = threeMonthRegularPioneersVideoShowingsReport.ToString("0") + " (" + (threeMonthRegularPioneersVideoShowingsReport / (float)threeMonthRegularPioneersReport).ToString("0.0") + ")";
                }
                if (sixMonthRegularPioneersReport != 0)
                {
                    regPioneersTable.Rows[3].Cells[3].Paragraphs[0].Text = sixMonthRegularPioneersVideoShowingsReport.ToString("0") + " (" + (sixMonthRegularPioneersVideoShowingsReport / (float)sixMonthRegularPioneersReport).ToString("0.0") + ")";
                }
                if (twelveMonthRegularPioneersReport != 0)
                {
                    regPioneersTable.Rows[3].Cells[4].Paragraphs[0].Text = twelveMonthRegularPioneersVideoShowingsReport.ToString("0") + " (" + (twelveMonthRegularPioneersVideoShowingsReport / (float)twelveMonthRegularPioneersReport).ToString("0.0") + ")";
                }

                #endregion

                #region Hours

                // The hours for this table keep fractions as in the other blocks. Only the
                // averaged columns are rounded for display.
                float thisMonthRegularPioneersHours = JWSchedulerDataObject.CongregationFieldServiceReports.FirstOrDefault(x => x.Date.Date == reportUntilMonth.Date).RegularPioneersHours;
                float threeMonthRegularPioneersHours = (float)JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-3).Date && x.Date.Date <= reportUntilMonth.Date).Average(x => x.RegularPioneersHours);
                float sixMonthRegularPioneersHours = (float)JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-6).Date && x.Date.Date <= reportUntilMonth.Date).Average(x => x.RegularPioneersHours);
                float twelveMonthRegularPioneersHours = (float)JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-12).Date && x.Date.Date <= reportUntilMonth.Date).Average(x => x.RegularPioneersHours);

                if (thisMonthRegularPioneersCount != 0)
                {
                    // Example: 310.5 hours by 6 regular pioneers shows "310.5 (51.8)". The total
                    // is unformatted, and the ratio uses float division.
                    regPioneersTable.Rows[4].Cells[1].Paragraphs[0].Text = thisMonthRegularPioneersHours.ToString() + " (" + (thisMonthRegularPioneersHours / thisMonthRegularPioneersCount).ToString("0.0") + ")";
                }
                if (threeMonthRegularPioneersReport != 0)
                {
                    // The three-month hours ratio uses the unrounded average pioneer count as
                    // divisor, so the bracketed value need not equal the displayed total over the
                    // displayed count.
                    regPioneersTable.Rows[4].Cells[2].Paragraphs[0].Text = threeMonthRegularPioneersHours.ToString("0") + " (" + (threeMonthRegularPioneersHours / (float)threeMonthRegularPioneersReport).ToString("0.0") + ")";
                }
                if (sixMonthRegularPioneersReport != 0)
                {
                    regPioneersTable.Rows[4].Cells[3].Paragraphs[0].Text = sixMonthRegularPioneersHours.ToString("0") + " (" + (sixMonthRegularPioneersHours / (float)sixMonthRegularPioneersReport).ToString("0.0") + ")";
                }
                if (twelveMonthRegularPioneersReport != 0)
                {
                    regPioneersTable.Rows[4].Cells[4].Paragraphs[0].Text = twelveMonthRegularPioneersHours.ToString("0") + " (" + (twelveMonthRegularPioneersHours / (float)twelveMonthRegularPioneersReport).ToString("0.0") + ")";
                }

                #endregion

                #region Return Visits

                // Row 5 is return visits for regular pioneers.
                int thisMonthRegularPioneersReturnVisits = JWSchedulerDataObject.CongregationFieldServiceReports.FirstOrDefault(x => x.Date.Date == reportUntilMonth.Date).RegularPioneersReturnVisits;
                double threeMonthRegularPioneersReturnVisits = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-3).Date && x.Date.Date <= reportUntilMonth.Date).Average(x => x.RegularPioneersReturnVisits);
                double sixMonthRegularPioneersReturnVisits = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-6).Date && x.Date.Date <= reportUntilMonth.Date).Average(x => x.RegularPioneersReturnVisits);
                double twelveMonthRegularPioneersReturnVisits = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-12).Date && x.Date.Date <= reportUntilMonth.Date).Average(x => x.RegularPioneersReturnVisits);

                if (thisMonthRegularPioneersCount != 0)
                {
                    // Forty-one visits by 6 pioneers is 6.83, shown as "41 (6.8)".
                    regPioneersTable.Rows[5].Cells[1].Paragraphs[0].Text = thisMonthRegularPioneersReturnVisits.ToString() + " (" + ((float)thisMonthRegularPioneersReturnVisits / (float)thisMonthRegularPioneersCount).ToString("0.0") + ")";
                }
                if (threeMonthRegularPioneersReport != 0)
                {
                    regPioneersTable.Rows[5].Cells[2].Paragraphs[0].Text = threeMonthRegularPioneersReturnVisits.ToString("0") + " (" + (threeMonthRegularPioneersReturnVisits / (float)threeMonthRegularPioneersReport).ToString("0.0") + ")";
                }
                if (sixMonthRegularPioneersReport != 0)
                {
                    regPioneersTable.Rows[5].Cells[3].Paragraphs[0].Text = sixMonthRegularPioneersReturnVisits.ToString("0") + " (" + (sixMonthRegularPioneersReturnVisits / (float)sixMonthRegularPioneersReport).ToString("0.0") + ")";
                }
                if (twelveMonthRegularPioneersReport != 0)
                {
                    regPioneersTable.Rows[5].Cells[4].Paragraphs[0].Text = twelveMonthRegularPioneersReturnVisits.ToString("0") + " (" + (twelveMonthRegularPioneersReturnVisits / (float)twelveMonthRegularPioneersReport).ToString("0.0") + ")";
                }

                #endregion

                #region Bible Studies

                // Row 6 is Bible studies for regular pioneers.
                int thisMonthRegularPioneersBibleStudies = JWSchedulerDataObject.CongregationFieldServiceReports.FirstOrDefault(x => x.Date.Date == reportUntilMonth.Date).RegularPioneersBibleStudies;
                double threeMonthRegularPioneersBibleStudies = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-3).Date && x.Date.Date <= reportUntilMonth.Date).Average(x => x.RegularPioneersBibleStudies);
                double sixMonthRegularPioneersBibleStudies = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-6).Date && x.Date.Date <= reportUntilMonth.Date).Average(x => x.RegularPioneersBibleStudies);
                double twelveMonthRegularPioneersBibleStudies = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-12).Date && x.Date.Date <= reportUntilMonth.Date).Average(x => x.RegularPioneersBibleStudies);

                if (thisMonthRegularPioneersCount != 0)
                {
                    // Example: 14 studies by 6 pioneers prints "14 (2.3)".
                    regPioneersTable.Rows[6].Cells[1].Paragraphs[0].Text = thisMonthRegularPioneersBibleStudies.ToString() + " (" + ((float)thisMonthRegularPioneersBibleStudies / (float)thisMonthRegularPioneersCount).ToString("0.0") + ")";
                }
                if (threeMonthRegularPioneersReport != 0)
                {
                    regPioneersTable.Rows[6].Cells[2].Paragraphs[0].Text = threeMonthRegularPioneersBibleStudies.ToString("0") + " (" + (threeMonthRegularPioneersBibleStudies / (float)threeMonthRegularPioneersReport).ToString("0.0") + ")";
                }
                if (sixMonthRegularPioneersReport != 0)
                {
                    regPioneersTable.Rows[6].Cells[3].Paragraphs[0].Text = sixMonthRegularPioneersBibleStudies.ToString("0") + " (" + (sixMonthRegularPioneersBibleStudies / (float)sixMonthRegularPioneersReport).ToString("0.0") + ")";
                }
                if (twelveMonthRegularPioneersReport != 0)
                {
                    regPioneersTable.Rows[6].Cells[4].Paragraphs[0].Text = twelveMonthRegularPioneersBibleStudies.ToString("0") + " (" + (twelveMonthRegularPioneersBibleStudies / (float)twelveMonthRegularPioneersReport).ToString("0.0") + ")";
                }

                #endregion

                // The regular pioneers chart is optional under the same empty-array rule.
                if (fieldServiceRegularPioneersChart.Length != 0)
                {
                    // The stream is left open for the life of the Image, as Image.FromStream
                    // needs.
                    Stream stream = new MemoryStream(fieldServiceRegularPioneersChart);
                    Image img = Image.FromStream(stream);

                    // The picture is appended into row 7's first cell of table 3.
                    regPioneersTable.Rows[7].Cells[0].Paragraphs[0].AppendPicture(img);
                }

                #endregion

                #region Total

                // Table 4 shows the totals. Its figures are read from the Total fields of each
                // stored report, not summed here from the three groups, so the table shows
                // whatever totals the reports carry.
                Table totalTable = workDoc.Sections[0].Tables[4] as Table;

                // The total count is the divisor and zero guard for every this-month per-person
                // cell in the totals table.
                int thisMonthTotalCount = JWSchedulerDataObject.CongregationFieldServiceReports.FirstOrDefault(x => x.Date.Date == reportUntilMonth.Date).TotalCount;
                double threeMonthTotalReport = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-3).Date && x.Date.Date <= reportUntilMonth.Date).Average(x => x.TotalCount);
                double sixMonthTotalReport = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-6).Date && x.Date.Date <= reportUntilMonth.Date).Average(x => x.TotalCount);
                double twelveMonthTotalReport = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-12).Date && x.Date.Date <= reportUntilMonth.Date).Average(x => x.TotalCount);

                // Row 1 of the totals table holds the count this month and the rounded averages
                // over the three windows.
                totalTable.Rows[1].Cells[1].Paragraphs[0].Text = thisMonthTotalCount.ToString();
                totalTable.Rows[1].Cells[2].Paragraphs[0].Text = threeMonthTotalReport.ToString("0");
                totalTable.Rows[1].Cells[3].Paragraphs[0].Text = sixMonthTotalReport.ToString("0");
                totalTable.Rows[1].Cells[4].Paragraphs[0].Text = twelveMonthTotalReport.ToString("0");

                #region Placements

                int thisMonthTotalPlacements = JWSchedulerDataObject.CongregationFieldServiceReports.FirstOrDefault(x => x.Date.Date == reportUntilMonth.Date).TotalPlacements;
                double threeMonthTotalPlacementsReport = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-3).Date && x.Date.Date <= reportUntilMonth.Date).Average(x => x.TotalPlacements);
                double sixMonthTotalPlacementsReport = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-6).Date && x.Date.Date <= reportUntilMonth.Date).Average(x => x.TotalPlacements);
                double twelveMonthTotalPlacementsReport = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-12).Date && x.Date.Date <= reportUntilMonth.Date).Average(x => x.TotalPlacements);

                // Same zero guard as the group tables, scoped to this table's total count.
                if (thisMonthTotalCount != 0)
                {
                    totalTable.Rows[2].Cells[1].Paragraphs[0].Text = thisMonthTotalPlacements.ToString() + " (" + ((float)thisMonthTotalPlacements / (float)thisMonthTotalCount).ToString("0.0") + ")";
                }
                // Each window column is skipped only when its average total count is exactly zero.
                if (threeMonthTotalReport != 0)
                {
                    // Example: total placements averaging 152.33 over 48.67 people print "152
                    // (3.1)".
                    totalTable.Rows[2].Cells[2].Paragraphs[0].Text = threeMonthTotalPlacementsReport.ToString("0") + " (" + (threeMonthTotalPlacementsReport / (float)threeMonthTotalReport).ToString("0.0") + ")";
                }
                if (sixMonthTotalReport != 0)
                {
                    totalTable.Rows[2].Cells[3].Paragraphs[0].Text = sixMonthTotalPlacementsReport.ToString("0") + " (" + (sixMonthTotalPlacementsReport / (float)sixMonthTotalReport).ToString("0.0") + ")";
                }
                if (twelveMonthTotalReport != 0)
                {
                    totalTable.Rows[2].Cells[4].Paragraphs[0].Text = twelveMonthTotalPlacementsReport.ToString("0") + " (" + (twelveMonthTotalPlacementsReport / (float)twelveMonthTotalReport).ToString("0.0") + ")";
                }

                #endregion

                #region Video Showings

                // Row 3 holds total video showings.
                int thisMonthTotalVideoShowings = JWSchedulerDataObject.CongregationFieldServiceReports.FirstOrDefault(x => x.Date.Date == reportUntilMonth.Date).TotalVideoShowings;
                double threeMonthTotalVideoShowingsReport = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-3).Date && x.Date.Date <= reportUntilMonth.Date).Average(x => x.TotalVideoShowings);
                double sixMonthTotalVideoShowingsReport = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-6).Date && x.Date.Date <= reportUntilMonth.Date).Average(x => x.TotalVideoShowings);
                double twelveMonthTotalVideoShowingsReport = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-12).Date && x.Date.Date <= reportUntilMonth.Date).Average(x => x.TotalVideoShowings);

                if (thisMonthTotalCount != 0)
                {
                    // Example: 24 showings by 50 people is 0.48, printed as "24 (0.5)".
                    totalTable.Rows[3].Cells[1].Paragraphs[0].Text = thisMonthTotalVideoShowings.ToString() + " (" + ((float)thisMonthTotalVideoShowings / (float)thisMonthTotalCount).ToString("0.0") + ")";
                }
                if (threeMonthTotalReport != 0)
                {
                    totalTable.Rows[3].Cells[2].Paragraphs[0].Text = threeMonthTotalVideoShowingsReport.ToString("0") + " (" + (threeMonthTotalVideoShowingsReport / (float)threeMonthTotalReport).ToString("0.0") + ")";
                }
                if (sixMonthTotalReport != 0)
                {
                    totalTable.Rows[3].Cells[3].Paragraphs[0].Text = sixMonthTotalVideoShowingsReport.ToString("0") + " (" + (sixMonthTotalVideoShowingsReport / (float)sixMonthTotalReport).ToString("0.0") + ")";
                }
                if (twelveMonthTotalReport != 0)
                {
                    totalTable.Rows[3].Cells[4].Paragraphs[0].Text = twelveMonthTotalVideoShowingsReport.ToString("0") + " (" + (twelveMonthTotalVideoShowingsReport / (float)twelveMonthTotalReport).ToString("0.0") + ")";
                }

                #endregion

                #region Hours

                // Total hours are read as float with their fractions kept, matching the hours rows
                // in the other tables.
                float thisMonthTotalHours = JWSchedulerDataObject.CongregationFieldServiceReports.FirstOrDefault(x => x.Date.Date == reportUntilMonth.Date).TotalHours;
                float threeMonthTotalHours = (float)JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-3).Date && x.Date.Date <= reportUntilMonth.Date).Average(x => x.TotalHours);
                float sixMonthTotalHours = (float)JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-6).Date && x.Date.Date <= reportUntilMonth.Date).Average(x => x.TotalHours);
                float twelveMonthTotalHours = (float)JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-12).Date && x.Date.Date <= reportUntilMonth.Date).Average(x => x.TotalHours);

                if (thisMonthTotalCount != 0)
                {
                    // The this-month total hours print unformatted, and the ratio uses float
                    // division. 870.5 hours by 50 people shows "870.5 (17.4)".
                    totalTable.Rows[4].Cells[1].Paragraphs[0].Text = thisMonthTotalHours.ToString() + " (" + (thisMonthTotalHours / thisMonthTotalCount).ToString("0.0") + ")";
                }
                if (threeMonthTotalReport != 0)
                {
                    // The displayed total is rounded, but the ratio divides the unrounded average
                    // hours by the unrounded average count.
                    totalTable.Rows[4].Cells[2].Paragraphs[0].Text = threeMonthTotalHours.ToString("0") + " (" + (threeMonthTotalHours / (float)threeMonthTotalReport).ToString("0.0") + ")";
                }
                if (sixMonthTotalReport != 0)
                {
                    totalTable.Rows[4].Cells[3].Paragraphs[0].Text = sixMonthTotalHours.ToString("0") + " (" + (sixMonthTotalHours / (float)sixMonthTotalReport).ToString("0.0") + ")";
                }
                if (twelveMonthTotalReport != 0)
                {
                    totalTable.Rows[4].Cells[4].Paragraphs[0].Text = twelveMonthTotalHours.ToString("0") + " (" + (twelveMonthTotalHours / (float)twelveMonthTotalReport).ToString("0.0") + ")";
                }

                #endregion

                #region Return Visits

                // Row 5 holds total return visits.
                int thisMonthTotalReturnVisits = JWSchedulerDataObject.CongregationFieldServiceReports.FirstOrDefault(x => x.Date.Date == reportUntilMonth.Date).TotalReturnVisits;
                double threeMonthTotalReturnVisits = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-3).Date && x.Date.Date <= reportUntilMonth.Date).Average(x => x.TotalReturnVisits);
                double sixMonthTotalReturnVisits = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-6).Date && x.Date.Date <= reportUntilMonth.Date).Average(x => x.TotalReturnVisits);
                double twelveMonthTotalReturnVisits = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-12).Date && x.Date.Date <= reportUntilMonth.Date).Average(x => x.TotalReturnVisits);

                if (thisMonthTotalCount != 0)
                {
                    // Example: 95 visits by 50 people prints "95 (1.9)".
                    totalTable.Rows[5].Cells[1].Paragraphs[0].Text = thisMonthTotalReturnVisits.ToString() + " (" + ((float)thisMonthTotalReturnVisits / (float)thisMonthTotalCount).ToString("0.0") + ")";
                }
                if (threeMonthTotalReport != 0)
                {
                    totalTable.Rows[5].Cells[2].Paragraphs[0].Text = threeMonthTotalReturnVisits.ToString("0") + " (" + (threeMonthTotalReturnVisits / (float)threeMonthTotalReport).ToString("0.0") + ")";
                }
                if (sixMonthTotalReport != 0)
                {
                    totalTable.Rows[5].Cells[3].Paragraphs[0].Text = sixMonthTotalReturnVisits.ToString("0") + " (" + (sixMonthTotalReturnVisits / (float)sixMonthTotalReport).ToString("0.0") + ")";
                }
                if (twelveMonthTotalReport != 0)
                {
                    totalTable.Rows[5].Cells[4].Paragraphs[0].Text = twelveMonthTotalReturnVisits.ToString("0") + " (" + (twelveMonthTotalReturnVisits / (float)twelveMonthTotalReport).ToString("0.0") + ")";
                }

                #endregion

                #region Bible Studies

                // Row 6 holds total Bible studies. Only the totals chart is left after it.
                int thisMonthTotalBibleStudies = JWSchedulerDataObject.CongregationFieldServiceReports.FirstOrDefault(x => x.Date.Date == reportUntilMonth.Date).TotalBibleStudies;
                double threeMonthTotalBibleStudies = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-3).Date && x.Date.Date <= reportUntilMonth.Date).Average(x => x.TotalBibleStudies);
                double sixMonthTotalBibleStudies = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-6).Date && x.Date.Date <= reportUntilMonth.Date).Average(x => x.TotalBibleStudies);
                double twelveMonthTotalBibleStudies = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date > reportUntilMonth.AddMonths(-12).Date && x.Date.Date <= reportUntilMonth.Date).Average(x => x.TotalBibleStudies);

                if (thisMonthTotalCount != 0)
                {
                    // Example: 33 studies by 50 people prints "33 (0.7)", because 0.66 rounds up.
                    totalTable.Rows[6].Cells[1].Paragraphs[0].Text = thisMonthTotalBibleStudies.ToString() + " (" + ((float)thisMonthTotalBibleStudies / (float)thisMonthTotalCount).ToString("0.0") + ")";
                }
                if (threeMonthTotalReport != 0)
                {
                    totalTable.Rows[6].Cells[2].Paragraphs[0].Text = threeMonthTotalBibleStudies.ToString("0") + " (" + (threeMonthTotalBibleStudies / (float)threeMonthTotalReport).ToString("0.0") + ")";
                }
                if (sixMonthTotalReport != 0)
                {
                    totalTable.Rows[6].Cells[3].Paragraphs[0].Text = sixMonthTotalBibleStudies.ToString("0") + " (" + (sixMonthTotalBibleStudies / (float)sixMonthTotalReport).ToString("0.0") + ")";
                }
                if (twelveMonthTotalReport != 0)
                {
                    totalTable.Rows[6].Cells[4].Paragraphs[0].Text = twelveMonthTotalBibleStudies.ToString("0") + " (" + (twelveMonthTotalBibleStudies / (float)twelveMonthTotalReport).ToString("0.0") + ")";
                }

                #endregion

                // The totals chart is optional under the same empty-array rule as the other three.
                if (fieldServiceTotalChart.Length != 0)
                {
                    // The stream stays open while the Image built from it is in use.
                    Stream stream = new MemoryStream(fieldServiceTotalChart);
                    Image img = Image.FromStream(stream);

                    // The picture is appended into row 7's first cell of the totals table.
                    totalTable.Rows[7].Cells[0].Paragraphs[0].AppendPicture(img);
                }

                #endregion

                // Only these four format values write a file. For any other value nothing is
                // saved, yet the code still closes the document and returns true.
                if (fileFormat == ReportFileFormats.Word)
                {
                    // Word output goes to outputFile in DOCX form, whatever extension that path
                    // has.
                    workDoc.SaveToFile(outputFile, FileFormat.Docx);
                }
                else if (fileFormat == ReportFileFormats.PDF)
                {
                    // PDF output is produced from the same filled document.
                    workDoc.SaveToFile(outputFile, FileFormat.PDF);
                }
                else if (fileFormat == ReportFileFormats.XPS)
                {
                    // XPS output is produced from the same filled document.
                    workDoc.SaveToFile(outputFile, FileFormat.XPS);
                }
                else if (fileFormat == ReportFileFormats.Image)
                {
                    // Only page index 0 is rendered, so content that flows onto a second page does
                    // not appear in the image output.
                    Image schedule = workDoc.SaveToImages(0, ImageType.Bitmap);
                    // The image is always saved as PNG, even if outputFile ends in another
                    // extension.
                    schedule.Save(outputFile, System.Drawing.Imaging.ImageFormat.Png);
                }

                // Close is reached only after a save attempt succeeds. Both catch paths return
                // without it.
                workDoc.Close();

                // True means the filled document was closed without an exception.
                return true;
            }
            catch (IOException)
            {
                // Dispatcher.Invoke runs the dialog on the UI thread, so this method can be called
                // from a worker thread. Invoke blocks until the dialog closes, so false is
                // returned only after the user dismisses it.
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    // Every IOException that reaches this catch shows this same localized message,
                    // whichever file operation raised it, loading the template included.
                    CustomErrorView customErrorView = new CustomErrorView(JWSchedulerDataObject.ProgramUI.FileAlreadyExistsPleaseClose);
                    // Making the main window the owner keeps the modal dialog tied to it. The
                    // printer instance is set as DataContext on both error views.
                    customErrorView.Owner = System.Windows.Application.Current.MainWindow;
                    customErrorView.DataContext = this;
                    customErrorView.ShowDialog();
                });
                // False tells the caller that no completed report was produced.
                return false;
            }
            catch (Exception e)
            {
                // Get call stack
                var stackTrace = new StackTrace(e, true);

                // An exception's stack trace runs from the throw point up to the method that
                // caught it. The last frame is therefore this method, and the number is the line
                // here where the failing call was made. Without debug symbols GetFileLineNumber
                // returns 0.
                int line = stackTrace.GetFrame(stackTrace.FrameCount - 1).GetFileLineNumber();

                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    // The message reads "SaveSchedule() - Line: N", then a line break, then the
                    // full exception text with type, message and stack trace. The larger error
                    // view is used for this longer text.
                    CustomErrorLargeView customErrorView = new CustomErrorLargeView("SaveSchedule() - Line: " + line.ToString() + Environment.NewLine + e.ToString());
                    customErrorView.Owner = System.Windows.Application.Current.MainWindow;
                    customErrorView.DataContext = this;
                    customErrorView.ShowDialog();
                });
                // As with the IOException path, false is returned only after the dialog has been
                // closed, because Invoke waits for it.
                return false;
            }
        }
    }
}
