/*
 * Fills a Word template with a summary of the talk exchange between the user's congregation and
 * one other congregation, and saves it as Word, PDF, XPS or a PNG image of the first page. Only
 * text placeholders are replaced. These are the names, the addresses with meeting day and time,
 * two headings, the printed stamp and two multi-line lists of assignments dated today or later.
 * All data comes from the shared JWSchedulerDataObject, and unlike the history printer no progress
 * is reported. Errors are shown as dialogs on the UI dispatcher, and the method returns false.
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
    class PublicSpeakersExchangeSummaryPrinter
    {
        /// <summary>
        /// Shared application data, read for assignments, names, labels and formats; nothing in
        /// this class writes to it.
        /// </summary>
        readonly JWSchedulerDataObject JWSchedulerDataObject;




        public PublicSpeakersExchangeSummaryPrinter(JWSchedulerDataObject jwSchedulerDataObject)
        {
            this.JWSchedulerDataObject = jwSchedulerDataObject;
        }



        /// <summary>
        /// exchangeCongregation is the other side of the exchange, while the user's own
        /// congregation always comes from JWSchedulerDataObject.Congregation. Returns true once
        /// saved and false after an error dialog.
        /// </summary>
        public bool SaveSchedule(PublicSpeakerCongregation exchangeCongregation, string templateFilePath, string outputFile, ReportFileFormats fileFormat)
        {
            try
            {
                Document documentDOCX = new Document();
                documentDOCX.LoadFromFile(templateFilePath);




                #region Replace Document Text Totals
                // Replacements are case-sensitive and whole-word, so the placeholder text in the
                // template must match exactly.
                documentDOCX.Replace("<REPORT_NAME>", JWSchedulerDataObject.CongregationLanguageUI.PublicSpeakersExchangeSummary, true, true);

                documentDOCX.Replace("<CONGREGATION_NAME>", JWSchedulerDataObject.Congregation.Name, true, true);

                // Incoming Outgoing Congregations
                string myCongregationDetails = JWSchedulerDataObject.Congregation.KingdomHallAddress + Environment.NewLine + JWSchedulerDataObject.GetPublicSpeakerCongregationMeetingDayTime(JWSchedulerDataObject.Congregation.ID, false);
                documentDOCX.Replace("<MY_CONGREGATION>", JWSchedulerDataObject.Congregation.Name, true, true);
                // Each details block is the Kingdom Hall address, a line break, then the meeting
                // day and time, looked up with false as the second argument.
                documentDOCX.Replace("<MY_CONGREGATION_DETAILS>", myCongregationDetails, true, true);

                string exchangePlatformCongregationDetails = exchangeCongregation.KingdomHallAddress + Environment.NewLine + JWSchedulerDataObject.GetPublicSpeakerCongregationMeetingDayTime(exchangeCongregation.ID, false);
                documentDOCX.Replace("<EXCHANGE_CONGREGATION>", exchangeCongregation.Name, true, true);
                documentDOCX.Replace("<EXCHANGE_CONGREGATION_DETAILS>", exchangePlatformCongregationDetails, true, true);


                // Section Headings
                documentDOCX.Replace("<INCOMING_HEADING>", exchangeCongregation.Name + JWSchedulerDataObject.CongregationLanguageUI.SPACECHAR + JWSchedulerDataObject.CongregationLanguageUI.To.ToLower() + JWSchedulerDataObject.CongregationLanguageUI.SPACECHAR + JWSchedulerDataObject.Congregation.Name, true, true);
                // Each heading names the sending congregation first. With exchange congregation
                // North, this congregation South and a To label of "To", the incoming heading
                // reads "North to South" and this one "South to North".
                documentDOCX.Replace("<OUTGOING_HEADING>", JWSchedulerDataObject.Congregation.Name + JWSchedulerDataObject.CongregationLanguageUI.SPACECHAR + JWSchedulerDataObject.CongregationLanguageUI.To.ToLower() + JWSchedulerDataObject.CongregationLanguageUI.SPACECHAR + exchangeCongregation.Name, true, true);


                // The stamp is the printed label, fixed text, then the current local time in the
                // user's DateFormat setting.
                documentDOCX.Replace("<PRINTED_DATE>", JWSchedulerDataObject.CongregationLanguageUI.Printed + " by PRILARIX Scheduler " + DateTime.Now.ToString(JWSchedulerDataObject.Settings.DateFormat), true, true);
                #endregion




                #region Row 2 - Incoming Speakers
                // PublicWeekendTalk assignments whose speaker congregation is the exchange one,
                // dated today or later, oldest first; past talks never appear in this summary.
                List<Assignment> assignmentsMemberCanPublish = JWSchedulerDataObject.Assignments.Where(x => x.Type == AssignmentTypes.PublicWeekendTalk && x.PublicSpeakerCongregationID == exchangeCongregation.ID && x.Date.Date >= DateTime.Now.Date)
                    .OrderBy(x => x.Date).ToList();

                string assigmentSummary = "";
                foreach (Assignment assignment in assignmentsMemberCanPublish)
                {
                    // Each line holds this congregation's meeting day and time, the converted
                    // meeting date, the speaker's full name and the talk title in the congregation
                    // language. The second argument is true only for a date in a later calendar
                    // year than now, so it is false for a talk later this year and true for one
                    // next year.
                    assigmentSummary += JWSchedulerDataObject.GetPublicSpeakerCongregationMeetingDayTime(JWSchedulerDataObject.Congregation.ID, (assignment.Date.Year > DateTime.Now.Year)) + ", " +
                        HelperMethods.SaturdayDateToCongregationWeekendMeetingDateTime(assignment.Date, JWSchedulerDataObject.Congregation).ToString(JWSchedulerDataObject.Settings.DateFormat) + ": " +
                        JWSchedulerDataObject.GetPublicSpeakerFullName(assignment.SpeakerID)+ " (" +
                        JWSchedulerDataObject.GetPublicTalkNameCongregationLanguage(assignment) + ")";
                    // Last() is reached only inside the loop, where the list has at least one
                    // item, and it keeps a line break off the end. An empty list replaces the
                    // placeholder with an empty string.
                    if (assignment != assignmentsMemberCanPublish.Last())
                        assigmentSummary += Environment.NewLine;
                }


                documentDOCX.Replace("<INCOMING_SPEAKERS>", assigmentSummary, true, true);

                #endregion




                #region Row 3 - Outgoing Speakers
                // AwayPublicTalk assignments whose outgoing congregation is the exchange one,
                // dated today or later, oldest first.
                List<Assignment> assignmentsOtherSpeakerPublishing = JWSchedulerDataObject.Assignments.Where(x => x.Type == AssignmentTypes.AwayPublicTalk && x.OutgoingTalkCongregationID == exchangeCongregation.ID && x.Date.Date >= DateTime.Now.Date)
                    .OrderBy(x => x.Date).ToList();

                assigmentSummary = "";
                foreach (Assignment assignment in assignmentsOtherSpeakerPublishing)
                {
                    // Here the meeting day and time and the date conversion use the exchange
                    // congregation, and the speaker's name comes from GetPersonDisplayName instead
                    // of GetPublicSpeakerFullName.
                    assigmentSummary += JWSchedulerDataObject.GetPublicSpeakerCongregationMeetingDayTime(exchangeCongregation.ID, (assignment.Date.Year > DateTime.Now.Year)) + ", " +
                        HelperMethods.SaturdayDateToCongregationWeekendMeetingDateTime(assignment.Date, null, exchangeCongregation).ToString(JWSchedulerDataObject.Settings.DateFormat) + ": " +
                        JWSchedulerDataObject.GetPersonDisplayName(assignment.SpeakerID) + " (" +
                        JWSchedulerDataObject.GetPublicTalkNameCongregationLanguage(assignment) + ")";
                    if (assignment != assignmentsOtherSpeakerPublishing.Last())
                        assigmentSummary += Environment.NewLine;
                }


                documentDOCX.Replace("<OUTGOING_SPEAKERS>", assigmentSummary, true, true);
                #endregion




                // Image mode saves only page 0, rendered as a metafile and written as PNG. A value
                // outside these four writes no file, yet true is still returned.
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

                return true;
            }
            catch (IOException)
            {
                // Any IOException, from loading or from saving, shows the same fixed message.
                // Invoke waits until the modal dialog is closed before false is returned.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    new CustomErrorView(JWSchedulerDataObject.ProgramUI.FileAlreadyExistsPleaseClose) { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog();
                }));
                return false;
            }
            catch (Exception ex)
            {
                StackTrace st = new StackTrace(ex, true);
                // The outermost frame of the exception's trace is this method, so this is the line
                // here that led to the failure. It is 0 when no debug symbols are available.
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
