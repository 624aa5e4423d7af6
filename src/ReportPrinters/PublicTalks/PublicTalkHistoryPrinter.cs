/*
 * Builds the public talk history report, a template table with one row per talk outline and five
 * year columns, each cell showing the most recent date that outline was given in that year. Public
 * talk assignments with status NotRequested or Approved from the first year on are walked newest
 * first and written only into empty cells. The document is saved as Word, PDF, XPS or a PNG of the
 * first page while CurrentProgress is advanced, and any error is shown in a dialog on the UI
 * thread with false returned.
 */
using JW_Scheduler.Models;
using JW_Scheduler.UI_Objects;
using static JW_Scheduler.UI_Objects.Enums;
using JW_Scheduler.Views.OtherViews;
using Spire.Doc;
using Spire.Doc.Documents;
using Spire.Doc.Fields;
using System;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows;
using static JW_Scheduler.Helpers.HelperMethods;
using static JW_Scheduler.Models.JWSchedulerDataObject;
using Image = System.Drawing.Image;

namespace JW_Scheduler.ReportPrinters.PublicTalks
{
    internal class PublicTalkHistoryPrinter
    {
        /// <summary>
        /// Shared state supplying the congregation, outlines, assignments, language strings,
        /// settings and progress.
        /// </summary>
        private readonly JWSchedulerDataObject JWSchedulerDataObject;
        /// <summary>
        /// Kept in a field but loaded again on each SaveSchedule call.
        /// </summary>
        private Document templateDocument;

        #region Constructor
        public PublicTalkHistoryPrinter(JWSchedulerDataObject jwSchedulerDataObject)
        {
            JWSchedulerDataObject = jwSchedulerDataObject;
        }
        #endregion

        public bool SaveSchedule(string templateFilePath, string outputFile, ReportFileFormats fileFormat)
        {
            try
            {
                templateDocument = new Document();
                templateDocument.LoadFromFile(templateFilePath);
                templateDocument.Replace("<CONGREGATION_NAME>", JWSchedulerDataObject.Congregation.Name, true, true);
                templateDocument.Replace("<REPORT_NAME>", JWSchedulerDataObject.CongregationLanguageUI.PublicTalkHistory, true, true);
                templateDocument.Replace("<OUTLINE>", JWSchedulerDataObject.CongregationLanguageUI.Outline, true, true);
                templateDocument.Replace("<PRINTED_DATE>", JWSchedulerDataObject.CongregationLanguageUI.Printed + " " + DateTime.Now.ToString(JWSchedulerDataObject.Settings.DateFormat), true, true);

                // Any short date setting other than exactly dd/MM/yyyy falls back to month first.
                string dateFormat = "MM/dd";
                if (JWSchedulerDataObject.Settings.ShortDateFormat == "dd/MM/yyyy")
                    dateFormat = "dd/MM";

                // First table of the first section: row 0 takes the year headings in cells 1 to 5,
                // and cell 0 of each later row takes an outline name.
                Table table = templateDocument.Sections[0].Tables[0] as Table;
                int i = 1;

                var currentYear = DateTime.Now;
                // Five consecutive years starting three years back, so current year Y gives Y-3
                // through Y+1; a year's column is its position in this list plus one.
                var years = Enumerable.Range(currentYear.AddYears(-3).Year, 5).ToList();

                for (int y = 0; y < 5; y++)
                {
                    table.Rows[0].Cells[y + 1].Paragraphs[0].Text = years[y].ToString();
                }

                // Row n is filled from the nth outline, while assignments are placed using
                // OutlineNumber as the row index, so the outlines are expected in outline-number
                // order from 1.
                foreach (var outline in JWSchedulerDataObject.CongregationLanguageOutlines)
                {
                    if (i == 1)
                    {
                        table.Rows[i].Cells[0].Paragraphs[0].Text = outline.DisplayName;
                    }
                    else
                    {
                        table.AddRow(true);
                        table.Rows[i].Cells[0].AddParagraph().Text = outline.DisplayName;
                    }
                    i++;
                }

                // Only a lower bound is applied; assignments dated after Y+1 pass the filter but
                // find no year column below and are not written.
                var assignments = JWSchedulerDataObject.Assignments.Where(x => x.Type == AssignmentTypes.PUBLIC_TALK 
                && x.Date.Year >= years.First() && (x.Status == PublicSpeakerRequestStatus.NotRequested || x.Status == PublicSpeakerRequestStatus.Approved));

                JWSchedulerDataObject.CurrentProgress = 0;
                // Each assignment walked adds 100 divided by the count; for example, 200
                // assignments add 0.5 each.
                double iterator = 100.0 / assignments.Count();

                // Newest first, and a cell is written only while empty, so each cell ends up with
                // the latest date for that outline and year.
                foreach (Assignment assignment in assignments.OrderByDescending(x => x.Date))
                {
                    JWSchedulerDataObject.CurrentProgress += iterator;

                    // Row 1 is the template's own row, whose cells already carry a paragraph, so
                    // emptiness is tested by blank text. A year with no column gives index 0, the
                    // outline-name cell, which is then left alone when it already holds the name.
                    if (assignment.OutlineNumber == 1 && String.IsNullOrWhiteSpace(table.Rows[assignment.OutlineNumber].Cells[years.FindIndex(a => a == assignment.Date.Year) + 1].Paragraphs[0].Text))
                    {
                        table.Rows[assignment.OutlineNumber].Cells[years.FindIndex(a => a == assignment.Date.Year) + 1].Paragraphs[0].Text = assignment.Date.ToString(dateFormat);
                    }
                    else if (assignment.OutlineNumber < table.Rows.Count)
                    {
                        if (years.FindIndex(a => a == assignment.Date.Year) != -1)
                        {
                            if (table.Rows[assignment.OutlineNumber].Cells[years.FindIndex(a => a == assignment.Date.Year) + 1].Paragraphs.Count == 0)
                            {
                                table.Rows[assignment.OutlineNumber].Cells[years.FindIndex(a => a == assignment.Date.Year) + 1].AddParagraph().Text = assignment.Date.ToString(dateFormat);
                            }
                        }
                    }
                }

                if (fileFormat == ReportFileFormats.Word)
                {
                    templateDocument.SaveToFile(outputFile, FileFormat.Docx);
                }
                else if (fileFormat == ReportFileFormats.PDF)
                {
                    templateDocument.SaveToFile(outputFile, FileFormat.PDF);
                }
                else if (fileFormat == ReportFileFormats.XPS)
                {
                    templateDocument.SaveToFile(outputFile, FileFormat.XPS);
                }
                else if (fileFormat == ReportFileFormats.Image)
                {
                    Image im1 = templateDocument.SaveToImages(0, ImageType.Bitmap);
                    im1.Save(outputFile, ImageFormat.Png);
                }
                // Closing releases the document after the save; the field is reloaded on the next
                // call.
                templateDocument.Close();

                return true;
            }
            catch (IOException)
            {
                // An IOException is shown as the output file being open elsewhere, with the dialog
                // raised on the UI thread.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    CustomErrorView customErrorView = new CustomErrorView(JWSchedulerDataObject.ProgramUI.FileAlreadyExistsPleaseClose)
                    {
                        Owner = Application.Current.MainWindow,
                        DataContext = this
                    };
                    customErrorView.ShowDialog();
                }));
                return false;
            }
            catch (Exception ex)
            {
                StackTrace lineTrace = new StackTrace(ex, true);
                // Uses the last frame of the exception's trace, which is this method, to report
                // the line; without debug symbols it is 0.
                int line = lineTrace.GetFrame(lineTrace.FrameCount - 1).GetFileLineNumber();
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    CustomErrorLargeView customErrorLargeView = new CustomErrorLargeView("SaveSchedule() - Line: " + line.ToString() + Environment.NewLine + ex.ToString())
                    {
                        Owner = Application.Current.MainWindow,
                        DataContext = this
                    };
                    customErrorLargeView.ShowDialog();
                }));
                return false;
            }
        }

    }
}
