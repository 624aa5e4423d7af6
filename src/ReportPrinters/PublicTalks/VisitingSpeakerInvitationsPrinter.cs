/*
 * Fills a Word template once for each visiting speaker's local public talk in a month range and
 * saves the result as Word, PDF, XPS or a PNG image. SaveSchedule filters and orders the talks and
 * builds the coordinator and Zoom text once. For each talk it then loads a fresh template or
 * appends another copy, replaces the placeholders, and passes the document to SaveDocument. The
 * personsWithPart field is reset on each call and collects speaker keys, which are returned with
 * the success flag. Progress is reported through the shared CurrentProgress value, which rises
 * from 0 in equal steps per talk.
 */
using static JW_Scheduler.UI_Objects.Enums;
using JW_Scheduler.Helpers;
using JW_Scheduler.Models;
using JW_Scheduler.UI_Objects;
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

namespace JW_Scheduler.ReportPrinters.PublicTalks
{
    /// <summary>
    /// Prints one invitation per visiting speaker's talk in the month range: the meeting date and
    /// time, the outline, the Kingdom Hall address, optionally the Zoom details, and the public
    /// talk coordinator to contact.
    /// </summary>
    class VisitingSpeakerInvitationsPrinter
    {
        /// <summary>
        /// Shared source of assignments, congregation details, language text, settings and the
        /// progress value this printer updates.
        /// </summary>
        readonly JWSchedulerDataObject JWSchedulerDataObject;

        /// <summary>
        /// Keys of the form "congregationID-personID" for each invited speaker picked from the
        /// program's own lists; rebuilt on every call and returned even when saving fails.
        /// </summary>
        private List<string> personsWithPart;

        public VisitingSpeakerInvitationsPrinter(JWSchedulerDataObject jwSchedulerDataObject)
        {
            this.JWSchedulerDataObject = jwSchedulerDataObject;
        }

        /// <summary>
        /// Visiting speakers are those of another congregation. Speakers only typed in by name
        /// (not picked from a list) are included when includeOtherSpeakers is set. With
        /// sendIndividually each invitation to a listed speaker is saved on its own into the
        /// attachments folder and outputFile is not written. No matching talk returns false.
        /// </summary>
        public (bool result, List<string> ids) SaveSchedule(Month startMonth, Month endMonth, bool includeZoomDetails, bool includeOtherSpeakers, bool sendIndividually, string templateFilePath, string outputFile, ReportFileFormats fileFormat)
        {
            try
            {
                personsWithPart = new List<string>();

                // Dates run from startMonth's date up to, but not including, one month past
                // endMonth's date, so all of endMonth is covered. Talks by the home congregation's
                // own speakers are excluded. A talk whose PersonID is 0 passes only when typed-in
                // names are allowed and its name is not blank.
                IEnumerable<Assignment> assignments = JWSchedulerDataObject.Assignments.Where(x => x.Type == AssignmentTypes.LocalPublicTalk && x.Date.Date >= startMonth.Date.Date && x.Date.Date < endMonth.Date.AddMonths(1).Date &&
                    x.PublicSpeakerCongregationID != JWSchedulerDataObject.Congregation.ID && (x.PersonID != 0 || (includeOtherSpeakers && !string.IsNullOrWhiteSpace(x.VisitingSpeakerName))));

                // The query is lazy, so Count() here and the ordered loop below each run the
                // filter over Assignments again.
                if (assignments.Count() == 0)
                {
                    return (false, personsWithPart);
                }

                JWSchedulerDataObject.CurrentProgress = 0;
                // With 4 talks each step is 25, so progress reaches 100 after the last invitation.
                double increment = 100.0 / assignments.Count();

                // The coordinator is looked up once because the same name goes on every
                // invitation.
                string coordinatorText = JWSchedulerDataObject.GetPersonDisplayName(JWSchedulerDataObject.Congregation.PublicTalkCoordinatorPersonID, true);
                string zoomText = "";
                // Password and link are added only when a meeting ID exists. With ID "123",
                // password "abc" and a link, the text is "123 (abc)" followed by the link on a new
                // line.
                if (includeZoomDetails && !string.IsNullOrWhiteSpace(JWSchedulerDataObject.Congregation.ZoomMeetingID))
                {
                    zoomText = JWSchedulerDataObject.Congregation.ZoomMeetingID;
                    if (!string.IsNullOrWhiteSpace(JWSchedulerDataObject.Congregation.ZoomMeetingPassword))
                    {
                        zoomText += " (" + JWSchedulerDataObject.Congregation.ZoomMeetingPassword + ")";
                    }
                    if (!string.IsNullOrWhiteSpace(JWSchedulerDataObject.Congregation.ZoomMeetingLink))
                    {
                        zoomText += Environment.NewLine + JWSchedulerDataObject.Congregation.ZoomMeetingLink;
                    }
                }

                // Stays null until the first talk is processed. Because an empty range has already
                // returned, it is set by the time it is saved.
                Document document = null;
                bool isFirst = true;

                foreach (Assignment assignment in assignments.OrderBy(x => x.Date))
                {
                    JWSchedulerDataObject.CurrentProgress += increment;

                    // The first invitation, or every one when sending individually, starts from a
                    // fresh copy of the template; otherwise another copy is appended as a new
                    // section, and only its placeholders are still there to be replaced.
                    if (isFirst || sendIndividually)
                    {
                        document = new Document();
                        document.LoadFromFile(templateFilePath);
                        isFirst = false;
                    }
                    else
                    {
                        document.InsertTextFromFile(templateFilePath, FileFormat.Docx);
                    }

                    // The typed-in name and congregation are the defaults. For a speaker picked
                    // from a list, the list values replace them when a match is found.
                    string personName = assignment.VisitingSpeakerName ?? "";
                    string congregationName = assignment.VisitingCongregationName ?? "";
                    string speakerKey = "";
                    if (assignment.PersonID != 0)
                    {
                        // For congregation 12 and person 345 the key is "12-345". The key is
                        // recorded even if the speaker or congregation is missing from the lists,
                        // in which case the stored names stay.
                        speakerKey = assignment.PublicSpeakerCongregationID + "-" + assignment.PersonID;
                        Person person = JWSchedulerDataObject.PublicSpeakers.FirstOrDefault(x => x.PersonID == assignment.PersonID && x.CongregationID == assignment.PublicSpeakerCongregationID);
                        if (person != null)
                        {
                            personName = person.DisplayName;
                        }
                        PublicSpeakerCongregation congregation = JWSchedulerDataObject.PublicSpeakerCongregations.FirstOrDefault(x => x.ID == assignment.PublicSpeakerCongregationID);
                        if (congregation != null)
                        {
                            congregationName = congregation.Name;
                        }
                        personsWithPart.Add(speakerKey);
                    }

                    // Assignments store the Saturday of the week; the invitation gives the actual
                    // weekend meeting day and time.
                    DateTime meetingDateTime = HelperMethods.SaturdayDateToCongregationWeekendMeetingDateTime(assignment.Date, JWSchedulerDataObject.Congregation);
                    // An outline number of 0 means there is none, so only the talk title is
                    // printed. Number 45 gives "45. " followed by the title.
                    string outlineText = (assignment.OutlineNumber != 0 ? assignment.OutlineNumber.ToString() + ". " : "") + JWSchedulerDataObject.GetPublicTalkNameCongregationLanguage(assignment);

                    // Spire.Doc's last two arguments make each replacement case-sensitive and
                    // whole-word. Every occurrence in the document is replaced, but earlier
                    // sections no longer hold placeholders.
                    document.Replace("<CONGREGATION_NAME>", JWSchedulerDataObject.Congregation.Name, true, true);
                    document.Replace("<REPORT_NAME>", JWSchedulerDataObject.CongregationLanguageUI.VisitingSpeakerInvitations, true, true);
                    document.Replace("<PUBLIC_SPEAKER>", JWSchedulerDataObject.CongregationLanguageUI.PublicSpeaker, true, true);
                    // The congregation name goes on its own line under the speaker, and is omitted
                    // when blank.
                    document.Replace("<PUBLIC_SPEAKER_TEXT>", personName + (string.IsNullOrWhiteSpace(congregationName) ? "" : Environment.NewLine + congregationName), true, true);
                    document.Replace("<DATE>", JWSchedulerDataObject.CongregationLanguageUI.Date, true, true);
                    // Date and time use the formats from the settings and the congregation
                    // language's culture, joined by a space.
                    document.Replace("<DATE_TEXT>", meetingDateTime.ToString(JWSchedulerDataObject.Settings.DateFormat, JWSchedulerDataObject.CongregationLanguageCultureInfo) + " " + meetingDateTime.ToString(JWSchedulerDataObject.Settings.TimeFormat, JWSchedulerDataObject.CongregationLanguageCultureInfo), true, true);
                    document.Replace("<OUTLINE>", JWSchedulerDataObject.CongregationLanguageUI.Outline, true, true);
                    document.Replace("<OUTLINE_TEXT>", outlineText, true, true);
                    document.Replace("<ADDRESS>", JWSchedulerDataObject.CongregationLanguageUI.Address, true, true);
                    document.Replace("<ADDRESS_TEXT>", JWSchedulerDataObject.Congregation.KingdomHallAddress ?? "", true, true);
                    // Without Zoom details both the heading and the text are cleared.
                    document.Replace("<ZOOM>", zoomText != "" ? JWSchedulerDataObject.CongregationLanguageUI.Zoom : "", true, true);
                    document.Replace("<ZOOM_TEXT>", zoomText, true, true);
                    document.Replace("<PUBLIC_TALK_COORDINATOR>", JWSchedulerDataObject.CongregationLanguageUI.PublicTalkCoordinator, true, true);
                    document.Replace("<PUBLIC_TALK_COORDINATOR_TEXT>", coordinatorText, true, true);
                    // Unlike the meeting date, the printed date uses ShortDateFormat with the
                    // current culture rather than the congregation language's culture.
                    document.Replace("<PRINTED_DATE>", JWSchedulerDataObject.CongregationLanguageUI.Printed + " " + DateTime.Now.ToString(JWSchedulerDataObject.Settings.ShortDateFormat), true, true);

                    if (sendIndividually)
                    {
                        // A speaker typed in by name has no key to send to, so nothing is saved.
                        if (speakerKey != "")
                        {
                            // The file name begins with the speaker key, followed by the name, the
                            // localized report title and the extension for the chosen format.
                            string fileName = HelperMethods.CleanFileName(speakerKey + "_" + personName + " " + JWSchedulerDataObject.CongregationLanguageUI.VisitingSpeakerInvitations + HelperMethods.GetAttachmentExtension(fileFormat));
                            SaveDocument(document, ProgramConstants.ATTACHMENTS_FOLDER + fileName, fileFormat);
                        }
                        // Closed after every talk, including unsaved ones, because the next talk
                        // loads a fresh document.
                        document.Close();
                    }
                }

                // All appended sections are saved together as one file once the loop ends.
                if (!sendIndividually)
                {
                    SaveDocument(document, outputFile, fileFormat);
                    document.Close();
                }

                return (true, personsWithPart);
            }
            catch (IOException)
            {
                // Dispatcher.Invoke shows the dialog on the UI thread, whichever thread this
                // method runs on.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    new CustomErrorView(JWSchedulerDataObject.ProgramUI.FileAlreadyExistsPleaseClose) { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog();
                });

                // The keys gathered before the failure are still returned with the false flag.
                return (false, personsWithPart);
            }
            catch (Exception ex)
            {
                // The last frame of the exception's trace is this method, so the line reported is
                // the call inside SaveSchedule that failed. It reads as 0 when no symbol file is
                // available.
                StackTrace stackTrace = new StackTrace(ex, true);
                var line = stackTrace.GetFrame(stackTrace.FrameCount - 1).GetFileLineNumber();

                Application.Current.Dispatcher.Invoke(() =>
                {
                    new CustomErrorLargeView("SaveSchedule() - Line: " + line.ToString() + Environment.NewLine + ex.ToString()) { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog();
                });

                return (false, personsWithPart);
            }
        }

        /// <summary>
        /// Only the four listed formats write a file; any other value saves nothing. For an image,
        /// only the first page is rendered, as a metafile, and stored in PNG format.
        /// </summary>
        private void SaveDocument(Document document, string outputFile, ReportFileFormats fileFormat)
        {
            switch (fileFormat)
            {
                case ReportFileFormats.Word:
                    document.SaveToFile(outputFile, FileFormat.Docx);
                    break;
                case ReportFileFormats.PDF:
                    document.SaveToFile(outputFile, FileFormat.PDF);
                    break;
                case ReportFileFormats.XPS:
                    document.SaveToFile(outputFile, FileFormat.XPS);
                    break;
                case ReportFileFormats.Image:
                    document.SaveToImages(0, ImageType.Metafile).Save(outputFile, ImageFormat.Png);
                    break;
            }
        }
    }
}
