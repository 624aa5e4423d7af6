using JW_Scheduler.Helpers;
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
    /// Fills the territory assignment record for one service year: one row per territory with the
    /// last date it was completed before the year, then up to four assignments of the year, each
    /// with the publisher, the date assigned and the date completed.
    /// </summary>
    class TerritoryAssignmentRecordsPrinter
    {
        private readonly JWSchedulerDataObject JWSchedulerDataObject;

        /// <summary>
        /// Number of assignment columns in the template row; a territory with more assignments in
        /// the year continues on a further row.
        /// </summary>
        private const int assignmentColumns = 4;

        public TerritoryAssignmentRecordsPrinter(JWSchedulerDataObject jwSchedulerDataObject)
        {
            JWSchedulerDataObject = jwSchedulerDataObject;
        }

        /// <summary>
        /// The service year runs from 1 September of year - 1 to 31 August of year. Returns true
        /// when the file was written, false after an error dialog.
        /// </summary>
        public bool SaveSchedule(int year, string templateFilePath, string outputFile, ReportFileFormats fileFormat)
        {
            try
            {
                DateTime serviceYearStart = new DateTime(year - 1, 9, 1);
                DateTime serviceYearEnd = new DateTime(year, 9, 1);

                Document doc = new Document();
                doc.LoadFromFile(templateFilePath);

                doc.Replace("<CONGREGATION_NAME>", JWSchedulerDataObject.Congregation.Name, true, true);
                doc.Replace("<REPORT_NAME>", JWSchedulerDataObject.CongregationLanguageUI.TerritoryAssignmentRecords, true, true);
                doc.Replace("<SERVICE_YEAR>", JWSchedulerDataObject.CongregationLanguageUI.ServiceYear + " " + year.ToString(), true, true);
                doc.Replace("<TERRITORY>", JWSchedulerDataObject.CongregationLanguageUI.Territory, true, true);
                doc.Replace("<TERRITORIES_COMPLETED>", JWSchedulerDataObject.CongregationLanguageUI.TerritoriesCompleted, true, true);
                doc.Replace("<PUBLISHER>", JWSchedulerDataObject.CongregationLanguageUI.Publisher, true, true);
                doc.Replace("<PRINTED_DATE>", JWSchedulerDataObject.CongregationLanguageUI.Printed + " " + DateTime.Now.ToString(JWSchedulerDataObject.Settings.DateFormat), true, true);

                // Tables[1]: row 0 is the header, row 1 the template's first data row, with the
                // territory number, the last completed date and four assignment cells.
                Table table = doc.Sections[0].Tables[1] as Table;
                int rw = 1;

                JWSchedulerDataObject.CurrentProgress = 0;
                double progressStep = 100d / JWSchedulerDataObject.Territories.Count;

                foreach (Territory territory in JWSchedulerDataObject.Territories.OrderBy(x => x.Number))
                {
                    JWSchedulerDataObject.CurrentProgress += progressStep;

                    // An assignment belongs to the year when it was handed out in it, or was still
                    // out when the year began.
                    List<TerritoryAssignment> assignments = JWSchedulerDataObject.TerritoryAssignments
                        .Where(x => x.TerritoryID == territory.ID && x.DateAssigned.HasValue && x.DateAssigned.Value.Date < serviceYearEnd.Date &&
                                    (x.DateAssigned.Value.Date >= serviceYearStart.Date || !x.DateCompleted.HasValue || x.DateCompleted.Value.Date >= serviceYearStart.Date))
                        .OrderBy(x => x.DateAssigned).ToList();

                    DateTime? lastCompleted = JWSchedulerDataObject.TerritoryAssignments
                        .Where(x => x.TerritoryID == territory.ID && x.DateCompleted.HasValue && x.DateCompleted.Value.Date < serviceYearStart.Date)
                        .Select(x => x.DateCompleted).OrderByDescending(x => x).FirstOrDefault();

                    // One pass per row: the first carries the territory number and the last
                    // completed date, any further rows only the remaining assignments.
                    int assignmentIndex = 0;
                    do
                    {
                        string[] values = new string[2 + assignmentColumns];
                        values[0] = assignmentIndex == 0 ? territory.Number.ToString() : "";
                        values[1] = assignmentIndex == 0 && lastCompleted.HasValue ? lastCompleted.Value.ToString(JWSchedulerDataObject.Settings.ShortDateFormat) : "";
                        for (int i = 0; i < assignmentColumns; i++)
                        {
                            values[2 + i] = assignmentIndex < assignments.Count ? GetAssignmentText(assignments[assignmentIndex]) : "";
                            assignmentIndex++;
                        }

                        HelperMethods.FillTableRow(table, rw, values);
                        rw++;
                    }
                    while (assignmentIndex < assignments.Count);
                }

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
                    doc.SaveToImages(0, ImageType.Bitmap).Save(outputFile, ImageFormat.Png);
                }

                doc.Close();
                return true;
            }
            catch (IOException)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    new CustomErrorView(JWSchedulerDataObject.ProgramUI.FileAlreadyExistsPleaseClose) { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog();
                });
                return false;
            }
            catch (Exception ex)
            {
                StackTrace stackTrace = new StackTrace(ex, true);
                var line = stackTrace.GetFrame(stackTrace.FrameCount - 1).GetFileLineNumber();

                Application.Current.Dispatcher.Invoke(() =>
                {
                    new CustomErrorLargeView("SaveSchedule() - Line: " + line.ToString() + Environment.NewLine + ex.ToString()) { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog();
                });
                return false;
            }
        }

        /// <summary>
        /// Publisher on the first line, then the date assigned and the date completed, for example
        /// "John Smith", "03/09/2024 - 12/11/2024"; a territory still out has no end date.
        /// </summary>
        private string GetAssignmentText(TerritoryAssignment assignment)
        {
            return JWSchedulerDataObject.GetPersonDisplayName(assignment.PublisherID) + Environment.NewLine +
                assignment.DateAssigned.Value.ToString(JWSchedulerDataObject.Settings.ShortDateFormat) + " - " +
                (assignment.DateCompleted.HasValue ? assignment.DateCompleted.Value.ToString(JWSchedulerDataObject.Settings.ShortDateFormat) : "");
        }
    }
}
