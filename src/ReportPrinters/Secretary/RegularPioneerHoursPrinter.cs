/*
 * Fills a Word template with a per-year table of regular pioneer hours and saves it as Word, PDF,
 * XPS or a PNG image. For each requested year, SaveSchedule works out a September-to-August date
 * window, cut short at the previous month while that year is still running. It then replaces
 * placeholder tokens with congregation data and localized labels. Next it writes one table row per
 * person whose status is regular pioneer, with totals summed from their publisher reports in that
 * window. An IOException and any other exception each show a dialog on the UI dispatcher, and the
 * method returns false.
 */
using JW_Scheduler.Models;
using static JW_Scheduler.UI_Objects.Enums;
using JW_Scheduler.Views.OtherViews;
using Spire.Doc;
using Spire.Doc.Documents;
using Spire.Doc.Fields;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows;

namespace JW_Scheduler.ReportPrinters.Secretary
{
    class RegularPioneerHoursPrinter
    {
        /// <summary>
        /// Shared source of the congregation, persons, publisher reports, localized labels and date
        /// format settings used by the report.
        /// </summary>
        readonly JWSchedulerDataObject JWSchedulerDataObject;
        public RegularPioneerHoursPrinter(JWSchedulerDataObject jwSchedulerDataObject)
        {
            JWSchedulerDataObject = jwSchedulerDataObject;
        }

        /// <summary>
        /// Year.Number is the calendar year in which the service year ends, so 2024 covers
        /// September 2023 to August 2024. Returns true after saving, or false once an error dialog
        /// has been closed.
        /// </summary>
        public bool SaveSchedule(List<Year> years, string templateFilePath, string outputFile, ReportFileFormats fileFormat)
        {
            // Counts years already written; it picks the document section holding each year's
            // table and decides whether another template copy must be appended.
            int yearCount = 0;
            try
            {
                Document doc = new Document();
                doc.LoadFromFile(templateFilePath);

                // Style given to paragraphs in added table rows: 12pt and centered.
                ParagraphStyle style = new ParagraphStyle(doc);
                style.Name = "textStyle";
                style.CharacterFormat.FontSize = 12f;
                style.ParagraphFormat.HorizontalAlignment = Spire.Doc.Documents.HorizontalAlignment.Center;
                doc.Styles.Add(style);

                foreach (var year in years)
                {
                    // Each year after the first appends the template again. Earlier tokens are
                    // already replaced, so the Replace calls below only hit the new copy. The
                    // table lookup uses Sections[yearCount], so each copy must add its own
                    // section.
                    if (yearCount > 0)
                        doc.InsertTextFromFile(templateFilePath, FileFormat.Docx);

                    // Example: for year 2024, firstMonth is 1 Sep 2023. If today is 15 Mar 2024,
                    // lastMonth is 1 Feb 2024; from 1 Sep 2024 on, it is 1 Aug 2024. Both bounds
                    // are month-start dates.
                    DateTime firstMonth = new DateTime(year.Number - 1, 9, 1);
                    DateTime lastMonth;
                    if (DateTime.Now < new DateTime(year.Number, 9, 1))
                        lastMonth = new DateTime(DateTime.Now.AddMonths(-1).Year, DateTime.Now.AddMonths(-1).Month, 1);
                    else
                        lastMonth = new DateTime(year.Number, 8, 1);

                    // replace text with actual values
                    doc.Replace("<CONGREGATION_NAME>", JWSchedulerDataObject.Congregation.Name, true, true);
                    doc.Replace("<REPORT_NAME>", JWSchedulerDataObject.CongregationLanguageUI.RegularPioneerHours, true, true);
                    doc.Replace("<DATE_PERIOD>", firstMonth.ToString("MMMM yyyy", JWSchedulerDataObject.CongregationLanguageCultureInfo) + " - " + lastMonth.ToString("MMMM yyyy", JWSchedulerDataObject.CongregationLanguageCultureInfo), true, true);
                    doc.Replace("<NAME>", JWSchedulerDataObject.CongregationLanguageUI.Name, true, true);
                    doc.Replace("<START_DATE>", JWSchedulerDataObject.CongregationLanguageUI.StartDate, true, true);
                    doc.Replace("<HOURS>", JWSchedulerDataObject.CongregationLanguageUI.Hours, true, true);
                    doc.Replace("<CREDIT>", JWSchedulerDataObject.CongregationLanguageUI.Credit, true, true);
                    doc.Replace("<TOTAL>", JWSchedulerDataObject.CongregationLanguageUI.Total, true, true);
                    doc.Replace("<AVERAGE>", JWSchedulerDataObject.CongregationLanguageUI.Average, true, true);
                    doc.Replace("<REMAINING_HOURS>", JWSchedulerDataObject.CongregationLanguageUI.RemainingHours, true, true);
                    doc.Replace("<REMAINING_AVERAGE>", JWSchedulerDataObject.CongregationLanguageUI.RemainingAverage, true, true);
                    // The printed stamp uses the general date format setting, while the period
                    // above uses the congregation culture's month names.
                    doc.Replace("<PRINTED_DATE>", JWSchedulerDataObject.CongregationLanguageUI.Printed + " " + DateTime.Now.ToString(JWSchedulerDataObject.Settings.DateFormat), true, true);

                    // get table
                    var table = doc.Sections[yearCount].Tables[1] as Table;

                    // The table read here is the section's second table. Row 0 is its header, and
                    // row 1 is a data row taken from the template and filled in place; later
                    // people get appended rows.
                    int rowCount = 1;
                    foreach (var person in JWSchedulerDataObject.PersonsListHere.Where(x => x.PioneerStatus == PioneerStatusTypes.RegularPioneer))
                    {
                        // Only reports dated inside the year's window count toward the totals.
                        var publisherReports = JWSchedulerDataObject.PublisherReports.Where(x => x.PersonID == person.PersonID && x.Date >= firstMonth && x.Date <= lastMonth);
                        // Summing nullable values skips nulls and gives 0 when nothing matches, so
                        // hours and credit hold a value even for a person with no reports.
                        float? hours = publisherReports.Sum(x => x.Hours);
                        int? credit = publisherReports.Sum(x => x.Credit);
                        float? total = hours + credit;
                        // remain is the gap to the 840-hour goal, for example 840 - 500 = 340, and
                        // goes negative once the goal is passed.
                        float goal = 840;
                        float? remain = goal - total;

                        // The template's data row already has paragraphs, so setting Text replaces
                        // their content instead of adding new paragraphs.
                        if (rowCount == 1)
                        {
                            table.Rows[rowCount].Cells[0].Paragraphs[0].Text = person.DisplayName;
                            if (person.DateOfRP != null)
                                table.Rows[rowCount].Cells[1].Paragraphs[0].Text = ((DateTime)person.DateOfRP).ToString(JWSchedulerDataObject.Settings.ShortDateFormat);
                            table.Rows[rowCount].Cells[2].Paragraphs[0].Text = hours.ToString();
                            table.Rows[rowCount].Cells[3].Paragraphs[0].Text = credit.ToString();
                            table.Rows[rowCount].Cells[4].Paragraphs[0].Text = total.ToString();

                            // Averages hours plus credit per report, with missing parts counted as
                            // 0. DefaultIfEmpty makes the average 0 rather than throwing when
                            // there are no reports. Example: 60, 75 and 80 give 71.7.
                            float average = publisherReports.Select(x => (x.Hours ?? 0) + (x.Credit ?? 0)).DefaultIfEmpty().Average();
                            Paragraph paragraph = table.Rows[rowCount].Cells[5].Paragraphs[0];
                            // AppendText keeps the template paragraph and adds a run, so only the
                            // number gets bold and red or green.
                            TextRange txtRange = paragraph.AppendText(average.ToString("0.0"));
                            txtRange.CharacterFormat.Bold = true;
                            txtRange.CharacterFormat.TextColor = GetNumberColor(average);

                            table.Rows[rowCount].Cells[6].Paragraphs[0].Text = remain.ToString();

                            // A window ending in August leaves no months to spread the rest over,
                            // so the per-month column stays as the template has it.
                            if (lastMonth.Month != 8)
                            {
                                int remainingMonths;
                                // Counts the months after lastMonth up to August: February (2)
                                // gives 8 - 2 = 6, and November (11) gives 12 - 11 + 8 = 9.
                                if (lastMonth.Month >= 9)
                                    remainingMonths = 12 - lastMonth.Month + 8;
                                else
                                    remainingMonths = 8 - lastMonth.Month;

                                // remain.Value cannot be null, because both sums always return a
                                // number.
                                table.Rows[rowCount].Cells[7].Paragraphs[0].Text = ((float)remain.Value / remainingMonths).ToString("0.0");
                            }
                        }
                        else
                        {
                            // The new row is read back at index rowCount, which lines up only
                            // while the table held exactly a header and one data row before the
                            // loop.
                            table.AddRow(true);
                            Paragraph paragraph = table.Rows[rowCount].Cells[0].AddParagraph();
                            paragraph.ApplyStyle(style.Name);
                            paragraph.Text = person.DisplayName;
                            // The name column is left-aligned, overriding the centered alignment
                            // that the style applies.
                            paragraph.Format.HorizontalAlignment = Spire.Doc.Documents.HorizontalAlignment.Left;

                            paragraph = table.Rows[rowCount].Cells[1].AddParagraph();
                            paragraph.ApplyStyle(style.Name);
                            if (person.DateOfRP != null)
                                paragraph.Text = ((DateTime)person.DateOfRP).ToString(JWSchedulerDataObject.Settings.ShortDateFormat);

                            paragraph = table.Rows[rowCount].Cells[2].AddParagraph();
                            paragraph.ApplyStyle(style.Name);
                            paragraph.Text = hours.ToString();

                            paragraph = table.Rows[rowCount].Cells[3].AddParagraph();
                            paragraph.ApplyStyle(style.Name);
                            paragraph.Text = credit.ToString();

                            paragraph = table.Rows[rowCount].Cells[4].AddParagraph();
                            paragraph.ApplyStyle(style.Name);
                            paragraph.Text = total.ToString();

                            float average = publisherReports.Select(x => (x.Hours ?? 0) + (x.Credit ?? 0)).DefaultIfEmpty().Average();
                            paragraph = table.Rows[rowCount].Cells[5].AddParagraph();
                            paragraph.ApplyStyle(style.Name);
                            TextRange txtRange = paragraph.AppendText(average.ToString("0.0"));
                            txtRange.CharacterFormat.Bold = true;
                            txtRange.CharacterFormat.TextColor = GetNumberColor(average);

                            paragraph = table.Rows[rowCount].Cells[6].AddParagraph();
                            paragraph.ApplyStyle(style.Name);
                            paragraph.Text = remain.ToString();

                            // Cell 7 gets a styled paragraph even when it stays empty, so the row
                            // matches the others.
                            paragraph = table.Rows[rowCount].Cells[7].AddParagraph();
                            paragraph.ApplyStyle(style.Name);

                            if (lastMonth.Month != 8)
                            {
                                int remainingMonths;
                                if (lastMonth.Month >= 9)
                                    remainingMonths = 12 - lastMonth.Month + 8;
                                else
                                    remainingMonths = 8 - lastMonth.Month;

                                paragraph.Text = ((float)remain.Value / remainingMonths).ToString("0.0");
                            }
                        }
                        rowCount++;
                    }
                    yearCount++;
                }

                if (fileFormat == ReportFileFormats.Word)
                    doc.SaveToFile(outputFile, FileFormat.Docx);
                else if (fileFormat == ReportFileFormats.PDF)
                    doc.SaveToFile(outputFile, FileFormat.PDF);
                else if (fileFormat == ReportFileFormats.XPS)
                    doc.SaveToFile(outputFile, FileFormat.XPS);
                else if (fileFormat == ReportFileFormats.Image)
                {
                    // Only page 0 is rendered, so an image export shows the first page alone.
                    System.Drawing.Image img = doc.SaveToImages(0, Spire.Doc.Documents.ImageType.Bitmap);
                    img.Save(outputFile, System.Drawing.Imaging.ImageFormat.Png);
                }

                doc.Close();
                return true;
            }
            catch (IOException)
            {
                // Reached for file errors such as an output file held open elsewhere. Invoke runs
                // the modal dialog on the UI thread.
                Application.Current.Dispatcher.Invoke(
                    new Action(() =>
                    {
                        var view = new CustomErrorView(JWSchedulerDataObject.ProgramUI.FileAlreadyExistsPleaseClose) { Owner = System.Windows.Application.Current.MainWindow, DataContext = this };
                        view.ShowDialog();
                    }));
                return false;
            }
            catch (Exception ex)
            {
                // The last frame is the outermost one, which is this method. Its line number
                // points at the statement in SaveSchedule that led to the failure, and it is 0
                // without debug symbols.
                StackTrace st = new StackTrace(ex, true);
                StackFrame frame = st.GetFrame(st.FrameCount - 1);
                int line = frame.GetFileLineNumber();

                Application.Current.Dispatcher.Invoke(
                    new Action(() =>
                    {
                        var view = new CustomErrorLargeView("SaveSchedule() - Line: " + line + Environment.NewLine + ex.ToString()) { Owner = System.Windows.Application.Current.MainWindow, DataContext = this };
                        view.ShowDialog();
                    }));
                return false;
            }
        }

        /// <summary>
        /// Compared with null, the &lt; check is false, so null has to be tested on its own to come
        /// out red. Example: 69.9 is red and 70.0 is dark green.
        /// </summary>
        private Color GetNumberColor(double? number)
        {
            if (number < 70 || number == null)
            {
                return Color.Red;
            }
            else
                return Color.DarkGreen;
        }
    }
}
