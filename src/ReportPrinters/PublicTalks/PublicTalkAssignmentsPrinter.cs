/*
 * Builds a public talk assignments report for every active public speaker over a month range, from
 * a Word template that holds a local-talks table and an away-talks table. SaveSchedule can put all
 * speakers into one document, one template section each, saved once to outputFile. When
 * sendIndividually is set, it instead builds and saves a separate file per speaker in the
 * attachments folder. For each speaker it fills the text placeholders, lists the home and outgoing
 * talks in the range, and removes any table left empty. It returns a success flag with the
 * congregation-person keys of the speakers reached, and shows errors in a dialog instead of
 * throwing.
 */
using JW_Scheduler.Helpers;
using JW_Scheduler.Models;
using JW_Scheduler.UI_Objects;
using static JW_Scheduler.UI_Objects.Enums;
using JW_Scheduler.Views.OtherViews;
using Spire.Doc.Documents;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows;
using Body = Spire.Doc.Body;

namespace JW_Scheduler.ReportPrinters.PublicTalks
{
    /// <summary>
    /// personsWithPart is per-call state that each SaveSchedule resets, so overlapping calls on one
    /// instance would share the same list.
    /// </summary>
    internal class PublicTalkAssignmentsPrinter
    {
        private readonly JWSchedulerDataObject JWSchedulerDataObject;
        /// <summary>
        /// Keys of the form congregationID-personID, one per speaker reached, returned to the
        /// caller on success and on failure.
        /// </summary>
        private List<string> personsWithPart;

        public PublicTalkAssignmentsPrinter(JWSchedulerDataObject jwSchedulerDataObject)
        {
            JWSchedulerDataObject = jwSchedulerDataObject;
        }

        /// <summary>
        /// The range covers whole months from startMonth through endMonth. outputFile is used only
        /// when sendIndividually is false, because in individual mode each file gets a generated
        /// name.
        /// </summary>
        public (bool, List<string>) SaveSchedule(Month startMonth, Month endMonth, bool sendIndividually, string templateFilePath, string outputFile, ReportFileFormats fileFormat)
        {
            try
            {
                // Reset per call. A failed run returns the keys collected so far, including the
                // speaker being processed when the error occurred.
                personsWithPart = new();

                // The month range text is formatted with the congregation's language culture and
                // appears in every copy.
                string dateRangeString = HelperMethods.GetMonthRangeString(startMonth, endMonth, JWSchedulerDataObject.CongregationLanguageCultureInfo);

                // Create a Word document
                Spire.Doc.Document templateDoc = new();

                // Every active person marked for away or local public talks gets a section or a
                // file, even with no assignments in the range.
                List<Person> personsToPrint = JWSchedulerDataObject.PersonsListActive.Where(x => x.UseForPublicTalksAway || x.UseForPublicTalksLocal).ToList();
                // Stays 0 in individual mode, where every document is freshly loaded; in combined
                // mode it counts the appended template copies.
                int sectionIndex = 0;
                Spire.Doc.Table localOutTable, awayOutTable;

                JWSchedulerDataObject.CurrentProgress = 0;
                // Each speaker adds an equal share; for example, 5 speakers give 20 per step.
                double progressIncrement = 100.0 / personsToPrint.Count();

                foreach (Person person in personsToPrint)
                {
                    // Added before the speaker's page is built, so the key is present even if
                    // building it throws.
                    personsWithPart.Add($"{JWSchedulerDataObject.Congregation.ID}-{person.PersonID}");

                    JWSchedulerDataObject.CurrentProgress += progressIncrement;

                    // A new document is loaded from the template for the first speaker, and for
                    // every speaker when sending individually. Otherwise the template is appended
                    // as the next section of the shared document.
                    if (person == personsToPrint.First() || sendIndividually)
                    {
                        templateDoc = new();
                        templateDoc.LoadFromFile(templateFilePath);
                    }
                    else
                    {
                        templateDoc.InsertTextFromFile(templateFilePath, Spire.Doc.FileFormat.Docx);
                        sectionIndex++;
                    }

                    // Replace acts on the whole document, but only the newest copy still has the
                    // tokens, so earlier speakers' sections stay unchanged.
                    templateDoc.Replace("<REPORT_NAME>", JWSchedulerDataObject.CongregationLanguageUI.PublicTalkAssignments, true, true);
                    templateDoc.Replace("<CONGREGATION_NAME>", JWSchedulerDataObject.Congregation.Name, true, true);
                    templateDoc.Replace("<MEMBER_NAME>", person.DisplayName, true, true);
                    templateDoc.Replace("<DATE_RANGE>", dateRangeString, true, true);
                    templateDoc.Replace("<LOCAL>", JWSchedulerDataObject.CongregationLanguageUI.Local, true, true);
                    templateDoc.Replace("<AWAY>", JWSchedulerDataObject.CongregationLanguageUI.Away, true, true);
                    templateDoc.Replace("<OUTLINE>", JWSchedulerDataObject.CongregationLanguageUI.Outline, true, true);
                    templateDoc.Replace("<CONGREGATION>", JWSchedulerDataObject.CongregationLanguageUI.Congregation, true, true);
                    templateDoc.Replace("<CONTACT_DETAILS>", JWSchedulerDataObject.CongregationLanguageUI.ContactDetails, true, true);
                    templateDoc.Replace("<NOTES>", JWSchedulerDataObject.CongregationLanguageUI.Notes, true, true);
                    templateDoc.Replace("<DATE>", JWSchedulerDataObject.CongregationLanguageUI.Date, true, true);
                    // Unlike the speakers list, the printed line here carries only the label and
                    // the current date.
                    templateDoc.Replace("<PRINTED_DATE>", $"{JWSchedulerDataObject.CongregationLanguageUI.Printed} {DateTime.Now.ToString(JWSchedulerDataObject.Settings.DateFormat)}", true, true);

                    // Local Table
                    localOutTable = templateDoc.Sections[sectionIndex].Tables[1] as Spire.Doc.Table;

                    // Home-congregation talks for this speaker: type PublicTalk, status Active or
                    // Approved, from startMonth's date up to but not including one month after
                    // endMonth's date. For example, an endMonth date of 1 March gives an exclusive
                    // bound of 1 April, so all of March is included. These go into the second
                    // table (index 1). The query is deferred, so each Count() below runs it again.
                    var localAssignments = JWSchedulerDataObject.Assignments.Where(x => x.Date.Date >= startMonth.Date.Date && x.Date.Date < endMonth.Date.AddMonths(1).Date && x.PersonID == person.PersonID && x.Type == AssignmentTypes.PublicTalk && (x.Status == PublicSpeakerRequestStatus.Active || x.Status == PublicSpeakerRequestStatus.Approved))
                                                                 .OrderBy(x => x.Date);

                    if (localAssignments.Count() > 0)
                    {
                        // Row 1 is the template's first data row and is filled in place. Later
                        // talks append rows that copy the formatting, so the index matches only
                        // while the template table has two rows.
                        int currentRow = 1;
                        foreach (var speakerAssignment in localAssignments)
                        {
                            // If no outline with that number exists in the congregation language
                            // list, the outline cell is left as it is.
                            Outline outline = JWSchedulerDataObject.CongregationLanguageOutlines.FirstOrDefault(x => x.Number == speakerAssignment.OutlineNumber);

                            // The date comes from the helper given the home congregation,
                            // formatted with the settings date format.
                            if (currentRow == 1)
                            {
                                ((Body)localOutTable.Rows[currentRow].Cells[0]).Paragraphs[0].Text = HelperMethods.SaturdayDateToCongregationWeekendMeetingDateTime(speakerAssignment.Date, JWSchedulerDataObject.Congregation, null).ToString(JWSchedulerDataObject.Settings.DateFormat);

                                if (outline != null)
                                    ((Body)localOutTable.Rows[currentRow].Cells[1]).Paragraphs[0].Text = outline.DisplayName;
                            }
                            else
                            {
                                localOutTable.AddRow(true);
                                ((Body)localOutTable.Rows[currentRow].Cells[0]).AddParagraph().Text = HelperMethods.SaturdayDateToCongregationWeekendMeetingDateTime(speakerAssignment.Date, JWSchedulerDataObject.Congregation, null).ToString(JWSchedulerDataObject.Settings.DateFormat);

                                if (outline != null)
                                    ((Body)localOutTable.Rows[currentRow].Cells[1]).AddParagraph().Text = outline.DisplayName;
                            }
                            currentRow++;
                        }

                        // The <LOCAL_NONE> marker is cleared when there are talks and shows the
                        // None label otherwise.
                        templateDoc.Replace("<LOCAL_NONE>", "", true, true);
                    }
                    else
                        templateDoc.Replace("<LOCAL_NONE>", JWSchedulerDataObject.CongregationLanguageUI.None, true, true);

                    // Away Table
                    awayOutTable = templateDoc.Sections[sectionIndex].Tables[2] as Spire.Doc.Table;
                    // Outgoing talks use the same date and status filter with type AwayPublicTalk,
                    // and go into the third table (index 2).
                    var awayAssignments = JWSchedulerDataObject.Assignments.Where(x => x.PersonID == person.PersonID && x.Date.Date >= startMonth.Date.Date && x.Date.Date < endMonth.Date.AddMonths(1).Date && x.Type == AssignmentTypes.AwayPublicTalk && (x.Status == PublicSpeakerRequestStatus.Active || x.Status == PublicSpeakerRequestStatus.Approved))
                                                                 .OrderBy(x => x.Date);

                    if (awayAssignments.Count() > 0)
                    {
                        int currentRow = 1;

                        foreach (var speakerAssignment in awayAssignments)
                        {
                            Outline outline = JWSchedulerDataObject.CongregationLanguageOutlines.FirstOrDefault(x => x.Number == speakerAssignment.OutlineNumber);
                            // The target congregation is looked up by OutgoingTalkCongregationID;
                            // a missing match leaves the fields below to the else branch.
                            PublicSpeakerCongregation publicSpeakerCongregation = JWSchedulerDataObject.PublicSpeakerCongregations.FirstOrDefault(x => x.ID == speakerAssignment.OutgoingTalkCongregationID);

                            string date = ""; string outlineString = ""; string congregation = ""; string ptc = ""; string notes = "";
                            if (outline != null)
                                outlineString = outline.DisplayName;

                            if (publicSpeakerCongregation != null)
                            {
                                // When found, that congregation is passed to the helper for the
                                // date. Its cell shows the name plus the localized day name and
                                // time. The coordinator cell always includes the phone and email
                                // labels, even when they are empty, and the congregation's notes
                                // start the notes cell.
                                date = HelperMethods.SaturdayDateToCongregationWeekendMeetingDateTime(speakerAssignment.Date, null, publicSpeakerCongregation).ToString(JWSchedulerDataObject.Settings.DateFormat);

                                congregation = $"{publicSpeakerCongregation.Name}{Environment.NewLine}{JWSchedulerDataObject.CongregationLanguageCultureInfo.DateTimeFormat.GetDayName(publicSpeakerCongregation.WeekendMeetingDay)} { publicSpeakerCongregation.WeekendMeetingTime.ToString(JWSchedulerDataObject.Settings.TimeFormat)}";

                                ptc = $"{publicSpeakerCongregation.PTCName}{Environment.NewLine}{JWSchedulerDataObject.CongregationLanguageUI.Phone}: {publicSpeakerCongregation.PTCPhone} {Environment.NewLine}{JWSchedulerDataObject.CongregationLanguageUI.Email}: {publicSpeakerCongregation.PTCEmail}";

                                notes += publicSpeakerCongregation.Notes;
                            }
                            else
                            {
                                // Without a congregation record, the date is converted with the
                                // home congregation and only the stored visiting congregation name
                                // is shown; the coordinator cell stays empty.
                                date = HelperMethods.SaturdayDateToCongregationWeekendMeetingDateTime(speakerAssignment.Date, JWSchedulerDataObject.Congregation, null).ToString(JWSchedulerDataObject.Settings.DateFormat);
                                congregation = speakerAssignment.VisitingCongregationName;
                            }

                            // Assignment notes follow the congregation notes on a new line, or
                            // stand alone. For example, "Parking at rear" and "Bring outline" give
                            // two lines.
                            if (!string.IsNullOrWhiteSpace(speakerAssignment.Notes))
                            {
                                if (string.IsNullOrWhiteSpace(notes))
                                    notes += speakerAssignment.Notes;
                                else
                                    notes += $"{Environment.NewLine}{speakerAssignment.Notes}";
                            }

                            // Same pattern as the local table, with the first row filled in place
                            // and later rows appended, across five columns.
                            if (currentRow == 1)
                            {
                                ((Body)awayOutTable.Rows[currentRow].Cells[0]).Paragraphs[0].Text = date;
                                ((Body)awayOutTable.Rows[currentRow].Cells[1]).Paragraphs[0].Text = outlineString;
                                ((Body)awayOutTable.Rows[currentRow].Cells[2]).Paragraphs[0].Text = congregation;
                                ((Body)awayOutTable.Rows[currentRow].Cells[3]).Paragraphs[0].Text = ptc;
                                ((Body)awayOutTable.Rows[currentRow].Cells[4]).Paragraphs[0].Text = notes;
                            }
                            else
                            {
                                awayOutTable.AddRow(true);
                                ((Body)awayOutTable.Rows[currentRow].Cells[0]).AddParagraph().Text = date;
                                ((Body)awayOutTable.Rows[currentRow].Cells[1]).AddParagraph().Text = outlineString;
                                ((Body)awayOutTable.Rows[currentRow].Cells[2]).AddParagraph().Text = congregation;
                                ((Body)awayOutTable.Rows[currentRow].Cells[3]).AddParagraph().Text = ptc;
                                ((Body)awayOutTable.Rows[currentRow].Cells[4]).AddParagraph().Text = notes;
                            }

                            currentRow++;
                        }

                        templateDoc.Replace("<AWAY_NONE>", "", true, true);
                    }
                    else
                        templateDoc.Replace("<AWAY_NONE>", JWSchedulerDataObject.CongregationLanguageUI.None, true, true);

                    // Empty tables are removed with the away table first. If index 1 were removed
                    // first, the away table would shift down to index 1 and RemoveAt(2) would miss
                    // it.
                    if (awayAssignments.Count() < 1)
                        templateDoc.Sections[sectionIndex].Tables.RemoveAt(2);

                    if (localAssignments.Count() < 1)
                        templateDoc.Sections[sectionIndex].Tables.RemoveAt(1);

                    // In individual mode outputFile is replaced with a name built from the
                    // attachments folder, the person ID, the display name and the public talks
                    // label, plus the extension for the chosen format. Each speaker's document is
                    // saved and closed inside the loop.
                    if (sendIndividually)
                    {
                        // Save the report
                        outputFile = $"{ProgramConstants.ATTACHMENTS_FOLDER}{person.ID}_{person.DisplayName} {JWSchedulerDataObject.CongregationLanguageUI.PublicTalks}{HelperMethods.GetAttachmentExtension(fileFormat)}";

                        if (fileFormat == ReportFileFormats.Word)
                            templateDoc.SaveToFile(outputFile, Spire.Doc.FileFormat.Docx);
                        else if (fileFormat == ReportFileFormats.PDF)
                            templateDoc.SaveToFile(outputFile, Spire.Doc.FileFormat.PDF);
                        else if (fileFormat == ReportFileFormats.XPS)
                            templateDoc.SaveToFile(outputFile, Spire.Doc.FileFormat.XPS);
                        else if (fileFormat == ReportFileFormats.Image)
                        {
                            // Only the first page of this speaker's document is rendered for the
                            // image format.
                            var image = templateDoc.SaveToImages(0, Spire.Doc.Documents.ImageType.Metafile);
                            image.Save(outputFile, ImageFormat.Png);
                        }

                        templateDoc.Close();
                    }
                }

                // In combined mode the single document holding every speaker's section is saved
                // once, after the loop.
                if (!sendIndividually)
                {
                    // Save the report
                    if (fileFormat == ReportFileFormats.Word)
                        templateDoc.SaveToFile(outputFile, Spire.Doc.FileFormat.Docx);
                    else if (fileFormat == ReportFileFormats.PDF)
                        templateDoc.SaveToFile(outputFile, Spire.Doc.FileFormat.PDF);
                    else if (fileFormat == ReportFileFormats.XPS)
                        templateDoc.SaveToFile(outputFile, Spire.Doc.FileFormat.XPS);
                    else if (fileFormat == ReportFileFormats.Image)
                    {
                        // Only page 0 of the whole combined document becomes the PNG, so later
                        // speakers' pages are not in the image.
                        var image = templateDoc.SaveToImages(0, Spire.Doc.Documents.ImageType.Metafile);
                        image.Save(outputFile, ImageFormat.Png);
                    }

                    // In combined mode the document is closed only here; in individual mode each
                    // document was already closed in the loop.
                    templateDoc.Close();
                }

                return (true, personsWithPart);
            }
            catch (IOException)
            {
                // Same file-in-use handling as the speakers list: the file-already-exists message
                // is shown on the UI thread, and false is returned with the keys so far.
                Application.Current.Dispatcher.Invoke(delegate
                {
                    CustomErrorView customErrorView = new(JWSchedulerDataObject.ProgramUI.FileAlreadyExistsPleaseClose)
                    {
                        Owner = Application.Current.MainWindow,
                        DataContext = this
                    };
                    customErrorView.ShowDialog();
                });

                return (false, personsWithPart);
            }
            catch (Exception ex)
            {
                // The frame at FrameCount - 1 is the one in this method where the exception passed
                // through, so the dialog reports this method's line, or 0 without debug symbols.
                var st = new StackTrace(ex, true);
                // Get the top stack frame
                var frame = st.GetFrame(st.FrameCount - 1);
                // Get the line number from the stack frame
                var line = frame.GetFileLineNumber();

                Application.Current.Dispatcher.Invoke(delegate
                {
                    CustomErrorLargeView customErrorView = new("SaveSchedule() - Line: " + line + Environment.NewLine + ex.ToString())
                    {
                        Owner = Application.Current.MainWindow,
                        DataContext = this
                    };
                    customErrorView.ShowDialog();
                });

                // The caller still gets the keys collected before the failure, alongside false.
                return (false, personsWithPart);
            }
        }
    }
}
