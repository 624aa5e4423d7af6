/*
 * Fills a Word template with the congregation's literature requests and saves it as Word, PDF, XPS
 * or a PNG of the first page. SaveSchedule loads the template and swaps its placeholders for
 * localized labels. It then writes one table row per request, newest date first, filling the
 * template's data row and appending a new row for each further request. All data, labels and date
 * formats are read from the JWSchedulerDataObject given to the constructor. The empty case and
 * errors are shown in dialogs on the UI thread and reported to the caller as false.
 */
using JW_Scheduler.Models;
using static JW_Scheduler.UI_Objects.Enums;
using JW_Scheduler.Views.OtherViews;
using Spire.Doc;
using Spire.Doc.Documents;
using Spire.Doc.Fields;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows;
using HorizontalAlignment = Spire.Doc.Documents.HorizontalAlignment;

namespace JW_Scheduler.ReportPrinters.Congregation
{
    class LiteratureRequestsPrinter
    {
        /// <summary>
        /// Shared application state; every list, label and format the report prints is read from it
        /// when SaveSchedule runs.
        /// </summary>
        private readonly JWSchedulerDataObject JWSchedulerDataObject;

        public LiteratureRequestsPrinter(JWSchedulerDataObject jWSchedulerDataObject)
        {
            JWSchedulerDataObject = jWSchedulerDataObject;
        }

        /// <summary>
        /// Returns true once the save step is reached, and false when there are no requests or an
        /// exception is caught. The template's first section needs at least two tables, and the one
        /// at index 1 needs a row at index 1 with six cells. If fileFormat matches none of the four
        /// handled values, nothing is written and true is still returned.
        /// </summary>
        public bool SaveSchedule(string templateFilePath, string outputFile, ReportFileFormats fileFormat)
        {
            try
            {
                #region Variables

                JWSchedulerDataObject.CurrentProgress = 00.00;
                double progStep = 100.00 / JWSchedulerDataObject.FieldServiceGroupsListWithUnassigned.Count();

                Document doc= new Document();

                #endregion

                #region Check for Literature Requests

                // With no requests, the dialog is shown and false is returned before the template
                // is opened, so no output file is created or overwritten.
                if (JWSchedulerDataObject.LiteratureRequests.Count == 0)
                {
                    // Dispatcher.Invoke runs the dialog on the UI thread and blocks until it
                    // closes, so SaveSchedule can be called from a worker thread.
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        CustomErrorView customErrorWindow = new CustomErrorView("No Literature Requests");
                        customErrorWindow.Owner = Application.Current.MainWindow;
                        customErrorWindow.DataContext = this;
                        customErrorWindow.ShowDialog();
                    }));
                    return false;
                }

                #endregion

                #region Create Document and replace text in header and footer

                doc = new Document();
                doc.LoadFromFile(templateFilePath);

                // Each Replace is case-sensitive and whole-word and replaces every occurrence in
                // the document.
                doc.Replace("<CONGREGATION_NAME>", JWSchedulerDataObject.Congregation.Name, true, true);
                doc.Replace("<REPORT_NAME>", JWSchedulerDataObject.CongregationLanguageUI.LiteratureRequests, true, true);

                doc.Replace("<DATE>", JWSchedulerDataObject.CongregationLanguageUI.Date, true, true);
                doc.Replace("<QTY>", JWSchedulerDataObject.CongregationLanguageUI.QuantityAbbreviation, true, true);
                doc.Replace("<LITERATURE>", JWSchedulerDataObject.CongregationLanguageUI.Literature, true, true);
                doc.Replace("<LANGUAGE>", JWSchedulerDataObject.CongregationLanguageUI.Language, true, true);
                doc.Replace("<PUBLISHER>", JWSchedulerDataObject.CongregationLanguageUI.Publisher, true, true);
                doc.Replace("<STATUS>", JWSchedulerDataObject.CongregationLanguageUI.Status, true, true);

                doc.Replace("<PRINTED_DATE>", $"{JWSchedulerDataObject.CongregationLanguageUI.Printed} {DateTime.Now.ToString(JWSchedulerDataObject.Settings.DateFormat)}", true, true);

                #endregion

                #region Setup Tables

                // Index 1 is the second table of the first section; rows are written from index 1
                // on, and the row at index 0 is left as the template has it.
                Table table = doc.Sections[0].Tables[1] as Table;

                int rowCount = 1;

                //Gather the data and sort
                List<LiteratureRequest> requests = JWSchedulerDataObject.LiteratureRequests.OrderByDescending(x => x.Date).ThenBy(x => x.PersonID).ToList();

                // Example: requests from two dates print the later date first, and requests
                // sharing a date are ordered by PersonID.
                foreach (LiteratureRequest literateRequest in requests)
                {

                    // Free text on the request wins. The catalogue title is looked up by
                    // LiteratureItemID only when the free text is null, empty or whitespace, and
                    // if no item matches, the free-text value is printed unchanged.
                    string literatureItem = literateRequest.LiteratureItemFreeText;

                    if (String.IsNullOrWhiteSpace(literatureItem))
                    {
                        LiteratureItem item = JWSchedulerDataObject.LiteratureItems.FirstOrDefault(x => x.ID == literateRequest.LiteratureItemID);
                        if (item != null)
                        {
                            literatureItem = item.FullTitle;
                        }
                    }

                    //Reuse the first row.
                    if (rowCount == 1)
                    {
                        // The template row is filled by setting the text of each cell's first
                        // paragraph, so those cells keep the template's paragraph formatting.
                        table.Rows[rowCount].Cells[0].Paragraphs[0].Text = literateRequest.Date.ToString(JWSchedulerDataObject.Settings.ShortDateFormat);
                        table.Rows[rowCount].Cells[1].Paragraphs[0].Text = literateRequest.Quantity.ToString();
                        table.Rows[rowCount].Cells[2].Paragraphs[0].Text = literatureItem;
                        table.Rows[rowCount].Cells[3].Paragraphs[0].Text = literateRequest.Language;
                        table.Rows[rowCount].Cells[4].Paragraphs[0].Text = JWSchedulerDataObject.GetPersonDisplayName(literateRequest.PersonID, false);

                        Paragraph para = table.Rows[rowCount].Cells[5].Paragraphs[0];
                        para.Format.HorizontalAlignment = HorizontalAlignment.Left;

                        // The status label is appended as its own run so that only it is made bold
                        // and coloured; Status is used directly as the key into
                        // LiteratureRequestStatus.
                        TextRange range = para.AppendText(JWSchedulerDataObject.CongregationLanguageUI.LiteratureRequestStatus[literateRequest.Status]);
                        range.CharacterFormat.Bold = true;

                        // Statuses 1 to 4 each get a colour; any other value is still bold but
                        // keeps the run's default colour.
                        if (literateRequest.Status == 1)//New
                        {
                            range.CharacterFormat.TextColor = Color.CornflowerBlue;
                        }
                        else if (literateRequest.Status == 2)//Ordered
                        {
                            range.CharacterFormat.TextColor = Color.DarkOrange;
                        }
                        else if (literateRequest.Status == 3)//Received
                        {
                            range.CharacterFormat.TextColor = Color.DarkGreen;
                        }
                        else if (literateRequest.Status == 4)//Cancelled
                        {
                            range.CharacterFormat.TextColor = Color.DarkGray;
                        }
                    }
                    else
                    {
                        //Need to add the row first
                        table.AddRow();

                        Paragraph par;
                        TextRange tRange;

                        // Each cell of the appended row gets a new paragraph, so alignment is set
                        // explicitly: date right, quantity centred, the other columns left.
                        par = table.Rows[rowCount].Cells[0].AddParagraph();
                        par.Format.HorizontalAlignment = HorizontalAlignment.Right;
                        tRange = par.AppendText(literateRequest.Date.ToString(JWSchedulerDataObject.Settings.ShortDateFormat));

                        par = table.Rows[rowCount].Cells[1].AddParagraph();
                        par.Format.HorizontalAlignment = HorizontalAlignment.Center;
                        tRange = par.AppendText(literateRequest.Quantity.ToString());

                        par = table.Rows[rowCount].Cells[2].AddParagraph();
                        par.Format.HorizontalAlignment = HorizontalAlignment.Left;
                        tRange = par.AppendText(literatureItem);

                        par = table.Rows[rowCount].Cells[3].AddParagraph();
                        par.Format.HorizontalAlignment = HorizontalAlignment.Left;
                        tRange = par.AppendText(literateRequest.Language);

                        par = table.Rows[rowCount].Cells[4].AddParagraph();
                        par.Format.HorizontalAlignment = HorizontalAlignment.Left;
                        tRange = par.AppendText(JWSchedulerDataObject.GetPersonDisplayName(literateRequest.PersonID, false));

                        par = table.Rows[rowCount].Cells[5].AddParagraph();
                        par.Format.HorizontalAlignment = HorizontalAlignment.Left;
                        tRange = par.AppendText(JWSchedulerDataObject.CongregationLanguageUI.LiteratureRequestStatus[literateRequest.Status]);
                        tRange.CharacterFormat.Bold = true;

                        // This is the same colour mapping as for the template row; keeping the two
                        // in step makes every row look alike.
                        if (literateRequest.Status == 1)//New
                        {
                            tRange.CharacterFormat.TextColor = Color.CornflowerBlue;
                        }
                        else if (literateRequest.Status == 2)//Ordered
                        {
                            tRange.CharacterFormat.TextColor = Color.DarkOrange;
                        }
                        else if (literateRequest.Status == 3)//Received
                        {
                            tRange.CharacterFormat.TextColor = Color.DarkGreen;
                        }
                        else if (literateRequest.Status == 4)//Cancelled
                        {
                            tRange.CharacterFormat.TextColor = Color.DarkGray;
                        }
                    }
                    // rowCount rises on both paths, so each later request is written to the row
                    // appended just before it.
                    rowCount++;
                }

                #endregion

                #region Save the Document

                if (fileFormat == ReportFileFormats.Word)
                {
                    doc.SaveToFile(outputFile, FileFormat.Docx);
                }
                else if (fileFormat == ReportFileFormats.PDF)
                {
                    doc.SaveToFile(outputFile, FileFormat.PDF);
                }
                else if (fileFormat == ReportFileFormats.XPS)
                {
                    doc.SaveToFile(outputFile, FileFormat.XPS);
                }
                else if (fileFormat == ReportFileFormats.Image)
                {
                    // Only page index 0 is rendered, so later pages do not appear in the PNG.
                    var stream = doc.SaveToImages(0, ImageType.Bitmap);
                    stream.Save(outputFile, System.Drawing.Imaging.ImageFormat.Png);
                }

                doc.Close();

                return true;
                #endregion
            }
            catch (IOException)
            {
                // Any IOException raised while loading or saving shows the localized
                // FileAlreadyExistsPleaseClose text and returns false.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    CustomErrorView customErrorWindow = new CustomErrorView(JWSchedulerDataObject.ProgramUI.FileAlreadyExistsPleaseClose);
                    customErrorWindow.Owner = Application.Current.MainWindow;
                    customErrorWindow.DataContext = this;
                    customErrorWindow.ShowDialog();
                }));
                return false;
            }
            catch (Exception ex)
            {
                // Frames in an exception trace run from the throw point outward, so the last frame
                // is SaveSchedule itself. GetFileLineNumber gives 0 when no debug symbols are
                // available.
                System.Diagnostics.StackTrace st = new System.Diagnostics.StackTrace(ex, true);
                int line = st.GetFrame(st.FrameCount - 1).GetFileLineNumber();

                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    CustomErrorLargeView customErrorWindow = new CustomErrorLargeView("SaveSchedule() - Line: " + line.ToString() + Environment.NewLine + ex.ToString());
                    customErrorWindow.Owner = Application.Current.MainWindow;
                    customErrorWindow.DataContext = this;
                    customErrorWindow.ShowDialog();
                }));
                return false;
            }
        }
    }
}
