/*
 * Builds a monthly field service totals report by loading a Word template, replacing its
 * placeholder tags with labels in the congregation's language, and filling a table before saving
 * it in the chosen format. SaveReport drives the work. It walks the calendar months in the range
 * and looks up each month's saved congregation report. GetGroupTotals picks out the selected
 * group's figures from that report, and AddRow writes each row. Running totals stay in local
 * variables across the loop and feed the final row. Failures are caught and shown in a dialog
 * owned by the main window.
 */
using JW_Scheduler.Models;
using static JW_Scheduler.UI_Objects.Enums;
using JW_Scheduler.Views.OtherViews;
using Spire.Doc;
using Spire.Doc.Documents;
using System;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

namespace JW_Scheduler.ReportPrinters.Secretary
{
    /// <summary>
    /// Lists the congregation's monthly field service totals for one group of publishers, one row
    /// per month from the saved congregation reports, followed by a totals row.
    /// </summary>
    class CongregationFieldServiceTotalsPrinter
    {
        /// <summary>
        /// Source of the labels, settings, culture, congregation name and saved congregation
        /// reports used throughout.
        /// </summary>
        private readonly JWSchedulerDataObject JWSchedulerDataObject;

        public CongregationFieldServiceTotalsPrinter(JWSchedulerDataObject jwSchedulerDataObject)
        {
            JWSchedulerDataObject = jwSchedulerDataObject;
        }

        /// <summary>
        /// Covers every month from startDate to endDate inclusive. A month without a saved
        /// congregation report prints zeros. Returns true only when the file was written; errors
        /// show a dialog and return false.
        /// </summary>
        public bool SaveReport(CongregationFieldServiceTotalsGroups group, DateTime startDate, DateTime endDate, string templateFilePath, string outputFile, ReportFileFormats fileFormat)
        {
            try
            {
                Document doc = new Document();
                doc.LoadFromFile(templateFilePath);

                // Everyone is the fallback label, so a group value not matched below is titled
                // Everyone, which agrees with GetGroupTotals summing all four groups for it.
                string groupName = JWSchedulerDataObject.CongregationLanguageUI.Everyone;
                if (group == CongregationFieldServiceTotalsGroups.Publishers) groupName = JWSchedulerDataObject.CongregationLanguageUI.Publishers;
                else if (group == CongregationFieldServiceTotalsGroups.AuxiliaryPioneers) groupName = JWSchedulerDataObject.CongregationLanguageUI.AuxiliaryPioneers;
                else if (group == CongregationFieldServiceTotalsGroups.RegularPioneers) groupName = JWSchedulerDataObject.CongregationLanguageUI.RegularPioneers;
                else if (group == CongregationFieldServiceTotalsGroups.SpecialPioneers) groupName = JWSchedulerDataObject.CongregationLanguageUI.SpecialPioneers;

                doc.Replace("<CONGREGATION_NAME>", JWSchedulerDataObject.Congregation.Name, true, true);
                doc.Replace("<REPORT_NAME>", JWSchedulerDataObject.CongregationLanguageUI.CongregationFieldServiceTotals, true, true);
                doc.Replace("<GROUP>", groupName, true, true);
                // Only month and year of each endpoint appear, so the days given in startDate and
                // endDate never show on the page.
                doc.Replace("<DATE_RANGE>", startDate.ToString("MMMM yyyy", JWSchedulerDataObject.CongregationLanguageCultureInfo) + " - " + endDate.ToString("MMMM yyyy", JWSchedulerDataObject.CongregationLanguageCultureInfo), true, true);
                doc.Replace("<DATE>", JWSchedulerDataObject.CongregationLanguageUI.Date, true, true);
                doc.Replace("<NUMBER_REPORTING>", JWSchedulerDataObject.CongregationLanguageUI.NumberReporting, true, true);
                doc.Replace("<HOURS>", JWSchedulerDataObject.CongregationLanguageUI.Hours, true, true);
                doc.Replace("<BIBLE_STUDIES>", JWSchedulerDataObject.CongregationLanguageUI.BibleStudies, true, true);
                // The print stamp uses the current local time in the user's configured date
                // format, not the congregation culture.
                doc.Replace("<PRINTED_DATE>", JWSchedulerDataObject.CongregationLanguageUI.Printed + " " + DateTime.Now.ToString(JWSchedulerDataObject.Settings.DateFormat), true, true);

                // Rows added after the first have no formatting from the template, so new
                // paragraphs get this centered style.
                ParagraphStyle style = new ParagraphStyle(doc);
                style.Name = "textStyle";
                style.CharacterFormat.FontSize = 11;
                style.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;
                doc.Styles.Add(style);

                // Row 0 is the header and row 1 the template's first data row.
                Table table = doc.Sections[0].Tables[1] as Table;
                // Index of the table row AddRow writes next; it must rise by one per call because
                // AddRow appends rows in order.
                int rw = 1;
                int totalCount = 0;
                // Hours are summed as float and printed with "0.##", so 12.5 prints "12.5", 10
                // prints "10" and 3.333 prints "3.33".
                float totalHours = 0;
                int totalBibleStudies = 0;

                // The loop starts on the first of startDate's month and runs while that first day
                // is not past endDate. A start on the 15th of one month and an end on the 10th two
                // months later gives three rows. An endDate before the first of the start month
                // gives no month rows, and the totals row lands in template row 1.
                for (DateTime month = new DateTime(startDate.Year, startDate.Month, 1); month <= endDate; month = month.AddMonths(1))
                {
                    // A report matches only when its date falls on the first day of the month;
                    // with several matches the first in the list is used.
                    CongregationFieldServiceReport report = JWSchedulerDataObject.CongregationFieldServiceReports.FirstOrDefault(x => x.Date.Date == month.Date);
                    (int count, float hours, int bibleStudies) = GetGroupTotals(report, group);
                    totalCount += count;
                    totalHours += hours;
                    totalBibleStudies += bibleStudies;

                    // Month name, count, hours and studies must line up with the template's four
                    // columns.
                    AddRow(table, rw, style, month.ToString("MMMM yyyy", JWSchedulerDataObject.CongregationLanguageCultureInfo), count.ToString(), hours.ToString("0.##"), bibleStudies.ToString());
                    rw++;
                }

                // The totals row sums the months, so the number reporting is a sum of monthly
                // counts, not of distinct publishers.
                AddRow(table, rw, style, JWSchedulerDataObject.CongregationLanguageUI.Total, totalCount.ToString(), totalHours.ToString("0.##"), totalBibleStudies.ToString());

                // Word, PDF and XPS go straight through Spire.Doc's SaveToFile with the matching
                // format.
                if (fileFormat == ReportFileFormats.Word)
                {
                    doc.SaveToFile(outputFile, Spire.Doc.FileFormat.Docx);
                }
                else if (fileFormat == ReportFileFormats.PDF)
                {
                    doc.SaveToFile(outputFile, Spire.Doc.FileFormat.PDF);
                }
                else if (fileFormat == ReportFileFormats.XPS)
                {
                    doc.SaveToFile(outputFile, Spire.Doc.FileFormat.XPS);
                }
                else if (fileFormat == ReportFileFormats.Image)
                {
                    // Only the first page is rendered.
                    var images = doc.SaveToImages(0, Spire.Doc.Documents.ImageType.Bitmap);
                    // The bitmap of page one is written as PNG whatever extension outputFile
                    // carries.
                    images.Save(outputFile, ImageFormat.Png);
                }

                // Releases the document only on success; the catch paths return without closing
                // it.
                doc.Close();
                return true;
            }
            catch (IOException)
            {
                // The dialog is raised through the application dispatcher so it runs on the UI
                // thread, owned by the main window.
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    CustomErrorView customErrorView = new CustomErrorView(JWSchedulerDataObject.ProgramUI.FileAlreadyExistsPleaseClose)
                    {
                        Owner = System.Windows.Application.Current.MainWindow,
                        DataContext = this
                    };
                    customErrorView.ShowDialog();
                });

                return false;
            }
            catch (Exception e)
            {
                // With file info requested, the last frame of the exception's trace is this
                // method, so the line shown is where SaveReport was when the failure surfaced;
                // without debug symbols GetFileLineNumber gives 0.
                StackTrace st = new StackTrace(e, true);
                int line = st.GetFrame(st.FrameCount - 1).GetFileLineNumber();

                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    CustomErrorLargeView customErrorView = new CustomErrorLargeView("SaveReport() - Line: " + line + Environment.NewLine + e.ToString())
                    {
                        Owner = System.Windows.Application.Current.MainWindow,
                        DataContext = this
                    };
                    customErrorView.ShowDialog();
                });

                return false;
            }
        }

        /// <summary>
        /// Number reporting, hours and Bible studies of one group in one month's congregation
        /// report; Everyone adds the four groups together. A missing report gives zeros.
        /// </summary>
        private (int count, float hours, int bibleStudies) GetGroupTotals(CongregationFieldServiceReport report, CongregationFieldServiceTotalsGroups group)
        {
            // A month with no saved report contributes zeros to both its row and the totals.
            if (report == null)
            {
                return (0, 0, 0);
            }

            switch (group)
            {
                case CongregationFieldServiceTotalsGroups.Publishers:
                    return (report.PublishersCount, report.PublishersHours, report.PublishersBibleStudies);
                case CongregationFieldServiceTotalsGroups.AuxiliaryPioneers:
                    return (report.AuxiliaryPioneersCount, report.AuxiliaryPioneersHours, report.AuxiliaryPioneersBibleStudies);
                case CongregationFieldServiceTotalsGroups.RegularPioneers:
                    return (report.RegularPioneersCount, report.RegularPioneersHours, report.RegularPioneersBibleStudies);
                case CongregationFieldServiceTotalsGroups.SpecialPioneers:
                    return (report.SpecialPioneersCount, report.SpecialPioneersHours, report.SpecialPioneersBibleStudies);
                // Everyone, and any value not listed above, adds the four groups. For example,
                // counts of 20, 3, 5 and 1 give 29 reporting.
                default:
                    return (report.PublishersCount + report.AuxiliaryPioneersCount + report.RegularPioneersCount + report.SpecialPioneersCount,
                            report.PublishersHours + report.AuxiliaryPioneersHours + report.RegularPioneersHours + report.SpecialPioneersHours,
                            report.PublishersBibleStudies + report.AuxiliaryPioneersBibleStudies + report.RegularPioneersBibleStudies + report.SpecialPioneersBibleStudies);
            }
        }

        /// <summary>
        /// Row 1 exists in the template and is filled in place; later rows are added and get new
        /// paragraphs in the text style.
        /// </summary>
        private void AddRow(Table table, int rw, ParagraphStyle style, params string[] values)
        {
            // The template's row 1 must already have at least as many cells as values, each
            // holding a paragraph, since text is set on its first paragraph.
            if (rw == 1)
            {
                for (int i = 0; i < values.Length; i++)
                {
                    table.Rows[rw].Cells[i].Paragraphs[0].Text = values[i];
                }
            }
            else
            {
                // Appends a row copying the format of the last row; because rows are only ever
                // appended, rw equals the new row's index when calls arrive as 1, 2, 3 and so on.
                table.AddRow(true);
                for (int i = 0; i < values.Length; i++)
                {
                    // Text goes into a freshly added paragraph styled by name, so the style must
                    // already be registered in the document's styles, as SaveReport does before
                    // the loop.
                    Paragraph para = table.Rows[rw].Cells[i].AddParagraph();
                    para.ApplyStyle(style.Name);
                    para.Text = values[i];
                }
            }
        }
    }
}
