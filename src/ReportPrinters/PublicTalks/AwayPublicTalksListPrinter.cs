/*
 * Builds a list of outgoing public talks from a Word template with Spire.Doc and saves it as Word,
 * PDF, XPS or a PNG image. SaveSchedule fills the header placeholders from the congregation's
 * localized UI strings. It then takes away-talk assignments from the start of the current month
 * onward and writes one table row per talk: date, speaker, host congregation, outline number and
 * the host's contact details. As it goes it advances the shared CurrentProgress value, and it
 * returns a success flag plus a key for each speaker it placed.
 */
using JW_Scheduler.Helpers;
using JW_Scheduler.Models;
using static JW_Scheduler.UI_Objects.Enums;
using JW_Scheduler.Views.OtherViews;
using Spire.Doc;
using Spire.Doc.Documents;
using Spire.Doc.Tables;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows;

namespace JW_Scheduler.ReportPrinters.PublicTalks
{
    internal class AwayPublicTalksListPrinter
    {
        private readonly JWSchedulerDataObject JWSchedulerDataObject;
        /// <summary>
        /// Recreated on each SaveSchedule call and filled with one "congregationID-personID" string
        /// per printed assignment, so a speaker with several talks appears once per talk.
        /// </summary>
        private List<string> personsWithPart;
        public AwayPublicTalksListPrinter(JWSchedulerDataObject jwSchedulerDataObject)
        {
            JWSchedulerDataObject = jwSchedulerDataObject;
        }

        /// <summary>
        /// Returns true with the collected keys on success. On any exception it shows an error
        /// dialog on the UI thread and returns false with whatever keys were gathered before the
        /// failure. Unrecognised fileFormat values save nothing but still return true.
        /// </summary>
        public (bool, List<string>) SaveSchedule(string templateFilePath, string outputFile, ReportFileFormats fileFormat)
        {
            try
            {
                personsWithPart = new List<string>();

                var document = new Document();
                document.LoadFromFile(templateFilePath);

                // The flags request case-sensitive, whole-word matching; tags such as
                // <CONGREGATION> and <CONGREGATION_NAME> stay distinct because each ends with its
                // own closing bracket.
                document.Replace("<REPORT_NAME>", JWSchedulerDataObject.CongregationLanguageUI.AwayPublicTalksList, true, true);
                document.Replace("<CONGREGATION_NAME>", JWSchedulerDataObject.Congregation.Name, true, true);
                document.Replace("<DATE>", JWSchedulerDataObject.CongregationLanguageUI.Date, true, true);
                document.Replace("<PUBLIC_SPEAKER>", JWSchedulerDataObject.CongregationLanguageUI.PublicSpeaker, true, true);
                document.Replace("<PUBLIC_TALK>", JWSchedulerDataObject.CongregationLanguageUI.PublicTalk, true, true);
                document.Replace("<CONGREGATION>", JWSchedulerDataObject.CongregationLanguageUI.Congregation, true, true);
                document.Replace("<CONTACT_DETAILS>", JWSchedulerDataObject.CongregationLanguageUI.ContactDetails, true, true);
                document.Replace("<PRINTED_DATE>", JWSchedulerDataObject.CongregationLanguageUI.Printed + " " + DateTime.Now.ToString(JWSchedulerDataObject.Settings.DateFormat), true, true);

                // Uses the second table of the first section: its row 1 is the first data row and
                // is filled in place, while later rows are appended.
                Table table = document.Sections[0].Tables[1] as Table;

                // Keeps approved or still-undecided away talks dated on or after the first day of
                // the current month, in date order; the query is deferred, so Count and the loop
                // each run it.
                var data = JWSchedulerDataObject.Assignments.Where(x => x.Date.Date >= new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1) &&
                x.Type == AssignmentTypes.AwayPublicTalk &&
                (x.Status == PublicSpeakerRequestStatus.None ||
                x.Status == PublicSpeakerRequestStatus.Approved)).OrderBy(x => x.Date);

                JWSchedulerDataObject.CurrentProgress = 0;
                // Splits 100 percent across the talks, e.g. 8 talks give 12.5 per row; with no
                // talks the division gives infinity, but the loop never runs, so progress stays at
                // 0.
                double step = (double)100 / data.Count();
                int index = 1;

                foreach (var assignment in data)
                {
                    JWSchedulerDataObject.CurrentProgress += step;

                    personsWithPart.Add(JWSchedulerDataObject.Congregation.ID + "-" + assignment.PersonID.ToString());

                    string name = JWSchedulerDataObject.GetPersonDisplayName(assignment.PersonID, false);
                    string congregation = "";
                    string contakcDetails = "";

                    // Finds the assignment's outgoing congregation in the public-speaker
                    // congregation list; a null result means the host is known only by the
                    // assignment's own name, and the contact cell stays empty.
                    var congregationData = JWSchedulerDataObject.PublicSpeakerCongregations.FirstOrDefault(x => x.ID == assignment.OutgoingTalkCongregationID);


                    var date = HelperMethods.SaturdayDateToCongregationWeekendMeetingDateTime(assignment.Date, JWSchedulerDataObject.Congregation, congregationData);

                    // A known host gives a two-line cell, its name and then the localized weekday,
                    // month and day plus its weekend meeting time, and a three-line block with the
                    // coordinator's name, phone and email.
                    if (congregationData != null)
                    {

                        congregation = congregationData.Name + Environment.NewLine + date.ToString("dddd, MMMM dd", JWSchedulerDataObject.CongregationLanguageCultureInfo);
                        congregation += " " + congregationData.WeekendMeetingTime.ToString(JWSchedulerDataObject.Settings.TimeFormat);

                        contakcDetails = congregationData.PTCName + Environment.NewLine +
                            JWSchedulerDataObject.CongregationLanguageUI.Phone + ": " + congregationData.PTCPhone + " " + Environment.NewLine +
                            JWSchedulerDataObject.CongregationLanguageUI.Email + ": " + congregationData.PTCEmail;
                    }
                    else
                    {
                        congregation = assignment.VisitingCongregationName;
                    }

                    // Row 1 already exists in the template, so its first paragraphs are
                    // overwritten; if no talks qualify, that row keeps whatever the template
                    // holds.
                    if (index == 1)
                    {
                        table.Rows[index].Cells[0].Paragraphs[0].Text = date.ToString(JWSchedulerDataObject.Settings.ShortDateFormat);
                        table.Rows[index].Cells[1].Paragraphs[0].Text = name;
                        table.Rows[index].Cells[2].Paragraphs[0].Text = congregation;
                        table.Rows[index].Cells[3].Paragraphs[0].Text = assignment.OutlineNumber.ToString();
                        table.Rows[index].Cells[4].Paragraphs[0].Text = contakcDetails;
                    }
                    else
                    {
                        // AddRow(true) appends a row with copied formatting, and index matches its
                        // position because each pass after the first adds exactly one row.
                        table.AddRow(true);

                        table.Rows[index].Cells[0].AddParagraph().Text = date.ToString(JWSchedulerDataObject.Settings.ShortDateFormat);
                        table.Rows[index].Cells[1].AddParagraph().Text = name;
                        table.Rows[index].Cells[2].AddParagraph().Text = congregation;
                        table.Rows[index].Cells[3].AddParagraph().Text = assignment.OutlineNumber.ToString();
                        table.Rows[index].Cells[4].AddParagraph().Text = contakcDetails;
                    }
                    index++;
                }

                // The Image format renders only the first page, as a metafile, and writes it out
                // PNG-encoded.
                if (fileFormat == ReportFileFormats.Word)
                    document.SaveToFile(outputFile, FileFormat.Docx);
                else if (fileFormat == ReportFileFormats.PDF)
                    document.SaveToFile(outputFile, FileFormat.PDF);
                else if (fileFormat == ReportFileFormats.XPS)
                    document.SaveToFile(outputFile, FileFormat.XPS);
                else if (fileFormat == ReportFileFormats.Image)
                    document.SaveToImages(0, ImageType.Metafile).Save(outputFile, ImageFormat.Png);

                document.Close();

                return (true, personsWithPart);

            }
            catch (IOException)
            {
                // Any IOException gets the localized file-already-exists message, shown modally
                // through the dispatcher so it opens on the UI thread.
                Application.Current.Dispatcher.Invoke(new Action(() => { var customMessageBox = new CustomErrorView(JWSchedulerDataObject.ProgramUI.FileAlreadyExistsPleaseClose) { Owner = Application.Current.MainWindow, DataContext = this }; customMessageBox.ShowDialog(); }));
                return (false, personsWithPart);
            }
            catch (Exception ex)
            {
                // The trace's last frame is this method's own, so the number is the line here that
                // was running when the exception arose, or 0 without a symbol file.
                var lineNumber = new StackTrace(ex, true).GetFrame(new StackTrace(ex, true).FrameCount - 1).GetFileLineNumber();
                Application.Current.Dispatcher.Invoke(new Action(() => { var customMessageBox = new CustomErrorLargeView("SaveSchedule() - Line: " + lineNumber + Environment.NewLine + ex.ToString()) { Owner = Application.Current.MainWindow, DataContext = this }; customMessageBox.ShowDialog(); }));
                return (false, personsWithPart);
            }
        }
    }
}
