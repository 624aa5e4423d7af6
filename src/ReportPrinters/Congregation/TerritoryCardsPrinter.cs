using JW_Scheduler.Models;
using static JW_Scheduler.UI_Objects.Enums;
using JW_Scheduler.Views.OtherViews;
using QRCoder;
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
    /// Prints one territory card per selected territory: one copy of the template each, with the
    /// territory's number, type, area, the optional custom notes and an optional QR code of its
    /// link.
    /// </summary>
    class TerritoryCardsPrinter
    {
        private readonly JWSchedulerDataObject JWSchedulerDataObject;

        public TerritoryCardsPrinter(JWSchedulerDataObject jwSchedulerDataObject)
        {
            JWSchedulerDataObject = jwSchedulerDataObject;
        }

        /// <summary>
        /// Returns true when the file was written, false after an error dialog. An empty list
        /// leaves the template unfilled.
        /// </summary>
        public bool SaveSchedule(List<Territory> territories, bool includeQRCode, bool includeNotes1, bool includeNotes2, string templateFilePath, string outputFile, ReportFileFormats fileFormat)
        {
            try
            {
                Document doc = new Document();
                doc.LoadFromFile(templateFilePath);

                JWSchedulerDataObject.CurrentProgress = 0;
                double progressStep = 100d / territories.Count;

                int sectionIndex = 0;
                foreach (Territory territory in territories.OrderBy(x => x.Number))
                {
                    JWSchedulerDataObject.CurrentProgress += progressStep;

                    // Each later card appends another copy of the template as a new section; the
                    // placeholders of the earlier cards are already replaced, so only the new copy
                    // changes.
                    if (territory != territories.OrderBy(x => x.Number).First())
                    {
                        doc.InsertTextFromFile(templateFilePath, Spire.Doc.FileFormat.Docx);
                        sectionIndex++;
                    }

                    TerritoryType territoryType = JWSchedulerDataObject.TerritoryTypes.FirstOrDefault(x => x.ID == territory.TypeID);
                    TerritoryArea territoryArea = JWSchedulerDataObject.TerritoryAreas.FirstOrDefault(x => x.ID == territory.AreaID);

                    doc.Replace("<CONGREGATION_NAME>", JWSchedulerDataObject.Congregation.Name, true, true);
                    doc.Replace("<REPORT_NAME>", JWSchedulerDataObject.CongregationLanguageUI.TerritoryCards, true, true);
                    doc.Replace("<TERRITORY>", JWSchedulerDataObject.CongregationLanguageUI.Territory, true, true);
                    doc.Replace("<TERRITORY_NUMBER>", (territoryType != null && !string.IsNullOrWhiteSpace(territoryType.Code) ? territoryType.Code + "-" : "") + territory.Number.ToString(), true, true);
                    doc.Replace("<TERRITORY_TYPE>", territoryType != null ? territoryType.Name : "", true, true);
                    doc.Replace("<AREA>", territoryArea != null ? territoryArea.Name : "", true, true);
                    // A note that is not included is cleared together with its heading.
                    doc.Replace("<NOTES1_NAME>", includeNotes1 ? JWSchedulerDataObject.Congregation.CustomTerritoryNotes1 : "", true, true);
                    doc.Replace("<NOTES1>", includeNotes1 ? territory.CustomNotes1 : "", true, true);
                    doc.Replace("<NOTES2_NAME>", includeNotes2 ? JWSchedulerDataObject.Congregation.CustomTerritoryNotes2 : "", true, true);
                    doc.Replace("<NOTES2>", includeNotes2 ? territory.CustomNotes2 : "", true, true);
                    doc.Replace("<PRINTED_DATE>", JWSchedulerDataObject.CongregationLanguageUI.Printed + " " + DateTime.Now.ToString(JWSchedulerDataObject.Settings.DateFormat), true, true);

                    // Tables[1] holds the QR code in its first cell. A territory without a link
                    // gets no code.
                    if (includeQRCode && !string.IsNullOrWhiteSpace(territory.Link))
                    {
                        QRCodeData qrCodeData = new QRCodeGenerator().CreateQrCode(territory.Link, QRCodeGenerator.ECCLevel.Q);
                        byte[] qrCode = new PngByteQRCode(qrCodeData).GetGraphic(5);
                        (doc.Sections[sectionIndex].Tables[1] as Table).Rows[0].Cells[0].Paragraphs[0].AppendPicture(Image.FromStream(new MemoryStream(qrCode)));
                    }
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
                    // Only the first page, meaning the first card, is rendered.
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
