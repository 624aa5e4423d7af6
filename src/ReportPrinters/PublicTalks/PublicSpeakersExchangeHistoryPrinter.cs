/*
 * Fills a Word template with one table row per exchange congregation, listing that congregation's
 * talk assignments in two columns, and saves the result as Word, PDF, XPS or a PNG image of the
 * first page. All data comes from the JWSchedulerDataObject given to the constructor. Its
 * assignments, labels and date formats are read, and its CurrentProgress is advanced as each
 * congregation is written. SaveSchedule loads the template, replaces the text placeholders, fills
 * the table and saves. Any failure is shown in a dialog on the UI dispatcher, and the method
 * returns false instead of throwing.
 */
using JW_Scheduler.Helpers;
using JW_Scheduler.Models;
using static JW_Scheduler.UI_Objects.Enums;
using JW_Scheduler.Views.OtherViews;
using Spire.Doc;
using Spire.Doc.Collections;
using Spire.Doc.Documents;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Shapes;

namespace JW_Scheduler.ReportPrinters.PublicTalks
{
    class PublicSpeakersExchangeHistoryPrinter
    {
        /// <summary>
        /// Shared application data, read for assignments, names, labels and formats; the only thing
        /// this class writes to it is CurrentProgress.
        /// </summary>
        readonly JWSchedulerDataObject JWSchedulerDataObject;



        public PublicSpeakersExchangeHistoryPrinter(JWSchedulerDataObject jwSchedulerDataObject)
        {
            this.JWSchedulerDataObject = jwSchedulerDataObject;
        }



        /// <summary>
        /// Returns true once the file is written and false after an error dialog has been shown.
        /// Congregations are printed sorted by name, whatever order the list arrives in.
        /// </summary>
        public bool SaveSchedule(List<PublicSpeakerCongregation> publicSpeakerCongregations, bool futureDatesOnly, string templateFilePath, string outputFile, ReportFileFormats fileFormat)
        {
            try
            {
                JWSchedulerDataObject.CurrentProgress = 0;
                // Each congregation adds an equal share, so progress reaches 100 after the last
                // one; with 4 congregations the step is 25. An empty list gives an infinite step,
                // but the loop then never adds it.
                double progressIncrement = 100.0 / publicSpeakerCongregations.Count();


                Document documentDOCX = new Document();
                documentDOCX.LoadFromFile(templateFilePath);


                #region Retrieve initial rows/paragraphs
                // The second table of the first section receives the data. The template must
                // contain it, or this indexing throws and the general error dialog is shown.
                Spire.Doc.Table tableMain = (documentDOCX.Sections[0].Tables[1] as Spire.Doc.Table);
                #endregion



                #region Replace Document Text Totals
                // Replace is called case-sensitive and whole-word, so each placeholder must appear
                // in the template exactly as written, angle brackets included.
                documentDOCX.Replace("<REPORT_NAME>", JWSchedulerDataObject.CongregationLanguageUI.PublicSpeakersExchangeHistory, true, true);

                documentDOCX.Replace("<CONGREGATION_NAME>", JWSchedulerDataObject.Congregation.Name, true, true);

                documentDOCX.Replace("<CONGREGATION>", JWSchedulerDataObject.CongregationLanguageUI.Congregation, true, true);
                documentDOCX.Replace("<INCOMING_SPEAKERS>", JWSchedulerDataObject.CongregationLanguageUI.IncomingSpeakers, true, true);
                documentDOCX.Replace("<OUTGOING_SPEAKERS>", JWSchedulerDataObject.CongregationLanguageUI.OutgoingSpeakers, true, true);

                // The printed stamp uses the current local time in the user's DateFormat setting.
                documentDOCX.Replace("<PRINTED_DATE>", JWSchedulerDataObject.CongregationLanguageUI.Printed + " " + DateTime.Now.ToString(JWSchedulerDataObject.Settings.DateFormat), true, true);
                #endregion



                #region Conduct Print
                // Row 0 is left as the template has it, and data starts at row 1, which must
                // already exist in the template.
                int tableRow = 1;
                foreach (PublicSpeakerCongregation publicSpeakerCongregation in publicSpeakerCongregations.OrderBy(x => x.Name))
                {

                    JWSchedulerDataObject.CurrentProgress += progressIncrement;

                    List<Assignment> outgoingTalks = new List<Assignment>();
                    List<Assignment> incomingTalks = new List<Assignment>();
                    // With futureDatesOnly, only the date parts are compared, so talks dated today
                    // are still included.
                    if (futureDatesOnly)
                    {
                        // PublicWeekendTalk assignments whose speaker congregation is this one,
                        // newest first.
                        outgoingTalks = JWSchedulerDataObject.Assignments.Where(x => x.Type == AssignmentTypes.PublicWeekendTalk && x.PublicSpeakerCongregationID == publicSpeakerCongregation.ID && x.Date.Date >= DateTime.Now.Date)
                            .OrderByDescending(x => x.Date).ToList();
                        // AwayPublicTalk assignments whose outgoing congregation is this one,
                        // newest first.
                        incomingTalks = JWSchedulerDataObject.Assignments.Where(x => x.Type == AssignmentTypes.AwayPublicTalk && x.OutgoingTalkCongregationID == publicSpeakerCongregation.ID && x.Date.Date >= DateTime.Now.Date)
                            .OrderByDescending(x => x.Date).ToList();
                    }
                    else
                    {
                        outgoingTalks = JWSchedulerDataObject.Assignments.Where(x => x.Type == AssignmentTypes.PublicWeekendTalk && x.PublicSpeakerCongregationID == publicSpeakerCongregation.ID)
                            .OrderByDescending(x => x.Date).ToList();
                        incomingTalks = JWSchedulerDataObject.Assignments.Where(x => x.Type == AssignmentTypes.AwayPublicTalk && x.OutgoingTalkCongregationID == publicSpeakerCongregation.ID)
                            .OrderByDescending(x => x.Date).ToList();
                    }

                    string summaryOutgoingTalks = "";
                    foreach (Assignment assignment in outgoingTalks)
                    {
                        // Each entry reads short date, speaker name and outline number. The date
                        // is converted using the user's own congregation.
                        summaryOutgoingTalks += (HelperMethods.SaturdayDateToCongregationWeekendMeetingDateTime(assignment.Date, JWSchedulerDataObject.Congregation).ToString(JWSchedulerDataObject.Settings.ShortDateFormat) + " - " + JWSchedulerDataObject.GetPublicSpeakerFullName(assignment.SpeakerID) + " - #" + assignment.OutlineNumber.ToString());
                        // Entries are joined with the vertical-tab character, which Word treats as
                        // a manual line break, so all talks stay in one paragraph of the cell. No
                        // break follows the last entry.
                        if (assignment != outgoingTalks.LastOrDefault())
                            summaryOutgoingTalks += "\u000b";
                    }

                    string summaryIncomingTalks = "";
                    foreach (Assignment assignment in incomingTalks)
                    {
                        // Here the date is converted using this exchange congregation instead of
                        // the user's own, and the name comes from the assignment itself.
                        summaryIncomingTalks += (HelperMethods.SaturdayDateToCongregationWeekendMeetingDateTime(assignment.Date, null, publicSpeakerCongregation).ToString(JWSchedulerDataObject.Settings.ShortDateFormat) + " - " + JWSchedulerDataObject.GetAssignmentPersonName(assignment) + " - #" + assignment.OutlineNumber.ToString());
                        if (assignment != incomingTalks.LastOrDefault())
                            summaryIncomingTalks += "\u000b";
                    }



                    // The first congregation reuses the template's existing row, writing into the
                    // first paragraph of each of its three cells.
                    if (tableRow == 1)
                    {
                        tableMain.Rows[tableRow].Cells[0].Paragraphs[0].Text = publicSpeakerCongregation.Name;
                        tableMain.Rows[tableRow].Cells[1].Paragraphs[0].Text = summaryOutgoingTalks;
                        tableMain.Rows[tableRow].Cells[2].Paragraphs[0].Text = summaryIncomingTalks;
                    }
                    else
                    {
                        // Each later congregation appends a row with AddRow(true), which asks
                        // Spire to copy formatting, and puts its text into a newly added paragraph
                        // in each cell.
                        tableMain.AddRow(true);
                        tableMain.Rows[tableRow].Cells[0].AddParagraph().Text = publicSpeakerCongregation.Name;
                        tableMain.Rows[tableRow].Cells[1].AddParagraph().Text = summaryOutgoingTalks;
                        tableMain.Rows[tableRow].Cells[2].AddParagraph().Text = summaryIncomingTalks;
                    }
                    tableRow++;
                }




                // Image mode renders only page 0 as a metafile and writes it as PNG, so later
                // pages are not included in that format. A value outside these four writes no
                // file, yet the method still returns true.
                if (fileFormat == ReportFileFormats.Word)
                    // Save File 
                    documentDOCX.SaveToFile(outputFile, FileFormat.Docx);
                else if (fileFormat == ReportFileFormats.PDF)
                    // Save File 
                    documentDOCX.SaveToFile(outputFile, FileFormat.PDF);
                else if (fileFormat == ReportFileFormats.XPS)
                    // Save File 
                    documentDOCX.SaveToFile(outputFile, FileFormat.XPS);
                else if (fileFormat == ReportFileFormats.Image)
                    // Save File 
                    documentDOCX.SaveToImages(0, ImageType.Metafile).Save(outputFile, ImageFormat.Png);


                documentDOCX.Close();

                #endregion

                return true;
            }
            catch (IOException)
            {
                // Any IOException, from loading the template or from saving, shows the same fixed
                // message. Invoke waits until the modal dialog is closed before false is returned.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    new CustomErrorView(JWSchedulerDataObject.ProgramUI.FileAlreadyExistsPleaseClose) { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog();
                }));
                return false;
            }
            catch (Exception ex)
            {
                // The last frame of the exception's trace is this method, so the line reported is
                // the call here that led to the failure; it reads 0 when no debug symbols are
                // available.
                StackTrace st = new StackTrace(ex, true);
                int line = st.GetFrame(st.FrameCount - 1).GetFileLineNumber();
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    new CustomErrorLargeView("SaveSchedule() - Line: " + line.ToString() + Environment.NewLine + ex.ToString()) { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog();
                }));
                return false;
            }
        }




    }
}
