using JW_Scheduler.Helpers;
using JW_Scheduler.Models;
using static JW_Scheduler.UI_Objects.Enums;
using JW_Scheduler.Views.OtherViews;
using Spire.Doc;
using Spire.Doc.Documents;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows;

namespace JW_Scheduler.ReportPrinters.Congregation
{
    /// <summary>
    /// Summarises how much of the territory was covered in the past twelve months: the totals,
    /// the optional coverage chart, and the territories not completed in that time.
    /// </summary>
    class TerritoryCoveragePrinter
    {
        private readonly JWSchedulerDataObject JWSchedulerDataObject;

        public TerritoryCoveragePrinter(JWSchedulerDataObject jwSchedulerDataObject)
        {
            JWSchedulerDataObject = jwSchedulerDataObject;
        }

        /// <summary>
        /// An empty chart array leaves the chart cell empty. Returns true when the file was
        /// written, false after an error dialog.
        /// </summary>
        public bool SaveSchedule(byte[] territoryCoverageChart, string templateFilePath, string outputFile, ReportFileFormats fileFormat)
        {
            try
            {
                Document doc = new Document();
                doc.LoadFromFile(templateFilePath);

                // The period starts on the first of the month one year back, as the coverage chart
                // does, so the figures and the chart agree.
                DateTime startDate = new DateTime(DateTime.Now.AddYears(-1).Year, DateTime.Now.AddYears(-1).Month, 1);

                // A territory completed more than once in the period counts once.
                List<int> completedTerritoryIDs = JWSchedulerDataObject.TerritoryAssignments
                    .Where(x => x.DateCompleted.HasValue && x.DateCompleted.Value.Date >= startDate.Date)
                    .Select(x => x.TerritoryID).Distinct().ToList();
                List<Territory> notWorkedTerritories = JWSchedulerDataObject.Territories.Where(x => !completedTerritoryIDs.Contains(x.ID)).OrderBy(x => x.Number).ToList();
                int totalTerritories = JWSchedulerDataObject.Territories.Count;
                int completedTerritories = JWSchedulerDataObject.Territories.Count(x => completedTerritoryIDs.Contains(x.ID));

                doc.Replace("<CONGREGATION_NAME>", JWSchedulerDataObject.Congregation.Name, true, true);
                doc.Replace("<REPORT_NAME>", JWSchedulerDataObject.CongregationLanguageUI.TerritoryCoverage, true, true);
                doc.Replace("<DATE_RANGE>", startDate.ToString("MMMM yyyy", JWSchedulerDataObject.CongregationLanguageCultureInfo) + " - " + DateTime.Now.ToString("MMMM yyyy", JWSchedulerDataObject.CongregationLanguageCultureInfo), true, true);
                doc.Replace("<TOTAL_NUMBER_OF_TERRITORIES>", JWSchedulerDataObject.CongregationLanguageUI.TotalNumberOfTerritories, true, true);
                doc.Replace("<TOTAL_NUMBER_OF_TERRITORIES_TEXT>", totalTerritories.ToString(), true, true);
                doc.Replace("<TERRITORIES_COMPLETED>", JWSchedulerDataObject.CongregationLanguageUI.TerritoriesCompleted, true, true);
                // With no territories at all the percentage is left out rather than dividing by 0.
                doc.Replace("<TERRITORIES_COMPLETED_TEXT>", completedTerritories.ToString() + (totalTerritories > 0 ? " (" + ((double)completedTerritories / totalTerritories * 100).ToString("0") + "%)" : ""), true, true);
                doc.Replace("<TERRITORIES_NOT_WORKED>", JWSchedulerDataObject.CongregationLanguageUI.TerritoriesNotWorkedDuringPastServiceYear, true, true);
                doc.Replace("<TERRITORIES_NOT_WORKED_TEXT>", notWorkedTerritories.Count.ToString(), true, true);
                doc.Replace("<TERRITORY>", JWSchedulerDataObject.CongregationLanguageUI.Territory, true, true);
                doc.Replace("<DATE>", JWSchedulerDataObject.CongregationLanguageUI.Date, true, true);
                doc.Replace("<PUBLISHER>", JWSchedulerDataObject.CongregationLanguageUI.Publisher, true, true);
                doc.Replace("<PRINTED_DATE>", JWSchedulerDataObject.CongregationLanguageUI.Printed + " " + DateTime.Now.ToString(JWSchedulerDataObject.Settings.DateFormat), true, true);

                // Tables[1] holds the chart in its first cell.
                if (territoryCoverageChart.Length > 0)
                {
                    (doc.Sections[0].Tables[1] as Table).Rows[0].Cells[0].Paragraphs[0].AppendPicture(Image.FromStream(new MemoryStream(territoryCoverageChart)));
                }

                // Tables[2] lists the territories not completed; row 0 is its header and row 1 the
                // template's first data row.
                Table table = doc.Sections[0].Tables[2] as Table;
                int rw = 1;
                foreach (Territory territory in notWorkedTerritories)
                {
                    string[] values = new string[]
                    {
                        territory.Number.ToString(),
                        territory.DateCompleted?.ToString(JWSchedulerDataObject.Settings.ShortDateFormat) ?? "",
                        territory.PublisherID > 0 && territory.DateCompleted == null ? JWSchedulerDataObject.GetPersonDisplayName(territory.PublisherID) : ""
                    };

                    HelperMethods.FillTableRow(table, rw, values);
                    rw++;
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
    }
}
