/*
 * Builds a public speakers report from a Word template and writes it as Word, PDF, XPS or a PNG
 * image, with one copy of the template per congregation. SaveSchedule loads the template once and
 * appends a further copy for each later congregation. For each copy it fills the text placeholders
 * and then lists that congregation's speakers in the third table of the current section. Progress
 * goes into the shared data object's CurrentProgress as each congregation starts. Errors are not
 * thrown to the caller: they are shown in a dialog on the UI thread and the method returns false.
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
    /// Holds only the shared data object, and each SaveSchedule call builds and closes its own
    /// document, so no document state carries over between calls.
    /// </summary>
    internal class PublicSpeakersListPrinter
    {
        /// <summary>
        /// Supplies the localized labels, settings, congregation and person lists, and the
        /// CurrentProgress value that is updated while printing.
        /// </summary>
        private readonly JWSchedulerDataObject JWSchedulerDataObject;

        public PublicSpeakersListPrinter(JWSchedulerDataObject jwSchedulerDataObject)
        {
            JWSchedulerDataObject = jwSchedulerDataObject;
        }

        /// <summary>
        /// Returns true once the output is written, and false when the list is empty or any
        /// exception is caught. Every template copy must hold at least three tables; in the third,
        /// row 1 is the first data row and row 0 is left untouched.
        /// </summary>
        public bool SaveSchedule(List<PublicSpeakerCongregation> publicSpeakerCongregations, bool includeLocalSpeakers, string templateFilePath, string outputFile, ReportFileFormats fileFormat)
        {
            // An empty list returns false before the template is opened, so no file is written.
            if (publicSpeakerCongregations?.Count <= 0)
                return false;

            try
            {
                // Create a Word document
                Spire.Doc.Document templateDoc = new();
                templateDoc.LoadFromFile(templateFilePath);

                JWSchedulerDataObject.CurrentProgress = 0;
                // Each congregation adds an equal share; for example, 4 congregations give 25 per
                // step, so progress reaches 100 when the last one starts.
                double progressIncrement = 100.0 / publicSpeakerCongregations.Count();

                // Index of the section holding the template copy being filled; it assumes each
                // appended template adds exactly one section.
                int sectionIndex = 0;
                foreach (PublicSpeakerCongregation publicSpeakerCongregation in publicSpeakerCongregations)
                {
                    JWSchedulerDataObject.CurrentProgress += progressIncrement;

                    // Every congregation after the first appends the template again to the same
                    // document, so each congregation gets its own section; the first congregation
                    // uses the copy loaded above.
                    if (publicSpeakerCongregation != publicSpeakerCongregations.First())
                    {
                        templateDoc.InsertTextFromFile(templateFilePath, Spire.Doc.FileFormat.Docx);
                        sectionIndex++;
                    }

                    // Replace with case-sensitive, whole-word matching acts on the whole document,
                    // but earlier sections no longer contain the tokens, so only the copy just
                    // appended is filled.
                    templateDoc.Replace("<REPORT_NAME>", JWSchedulerDataObject.CongregationLanguageUI.PublicSpeakersList, true, true);
                    templateDoc.Replace("<CONGREGATION_NAME>", publicSpeakerCongregation.Name, true, true);
                    templateDoc.Replace("<PUBLIC_SPEAKER>", JWSchedulerDataObject.CongregationLanguageUI.PublicSpeaker, true, true);
                    templateDoc.Replace("<CONTACT_DETAILS>", JWSchedulerDataObject.CongregationLanguageUI.ContactDetails, true, true);
                    templateDoc.Replace("<OUTLINES>", JWSchedulerDataObject.CongregationLanguageUI.Outlines, true, true);
                    templateDoc.Replace("<NOTES>", JWSchedulerDataObject.CongregationLanguageUI.Notes, true, true);
                    templateDoc.Replace("<PRINTED_DATE>", $"{JWSchedulerDataObject.CongregationLanguageUI.Printed} by PRILARIX Scheduler {DateTime.Now.ToString(JWSchedulerDataObject.Settings.DateFormat)}", true, true);
                    templateDoc.Replace("<CONGREGATION>", publicSpeakerCongregation.Name, true, true);
                    // The Kingdom Hall address and the meeting day and time share one placeholder,
                    // on two lines.
                    templateDoc.Replace("<CONGREGATION_DETAILS>", $"{publicSpeakerCongregation.KingdomHallAddress}{Environment.NewLine}{JWSchedulerDataObject.GetPublicSpeakerCongregationMeetingDayTime(publicSpeakerCongregation.ID, false)}", true, true);
                    templateDoc.Replace("<CIRCUIT>", JWSchedulerDataObject.CongregationLanguageUI.Circuit, true, true);
                    templateDoc.Replace("<CIRCUIT_DETAILS>", JWSchedulerDataObject.GetCircuitName(publicSpeakerCongregation.CircuitID), true, true);
                    // Builds the coordinator block line by line: the name, then the mobile label
                    // and phone if set, then the email if set. For example, a name and a phone
                    // with no email give two lines with a trailing line break.
                    string ptc = $"{publicSpeakerCongregation.PTCName}{Environment.NewLine}";
                    if (!string.IsNullOrWhiteSpace(publicSpeakerCongregation.PTCPhone))
                        ptc += $"{JWSchedulerDataObject.CongregationLanguageUI.MobilePhoneAbbreviation}{publicSpeakerCongregation.PTCPhone}{Environment.NewLine}";
                    if (!string.IsNullOrWhiteSpace(publicSpeakerCongregation.PTCEmail))
                        ptc += $"{publicSpeakerCongregation.PTCEmail}";

                    templateDoc.Replace("<PTC>", JWSchedulerDataObject.CongregationLanguageUI.PublicTalkCoordinator, true, true);
                    templateDoc.Replace("<PTC_DETAILS>", ptc, true, true);

                    // Same layout as the coordinator block, for the COBE contact.
                    string cobe = $"{publicSpeakerCongregation.COBEName}{Environment.NewLine}";
                    if (!string.IsNullOrWhiteSpace(publicSpeakerCongregation.COBEPhone))
                        cobe += $"{JWSchedulerDataObject.CongregationLanguageUI.MobilePhoneAbbreviation}{publicSpeakerCongregation.COBEPhone}{Environment.NewLine}";
                    if (!string.IsNullOrWhiteSpace(publicSpeakerCongregation.COBEEmail))
                        cobe += $"{publicSpeakerCongregation.COBEEmail}";

                    templateDoc.Replace("<COBE>", JWSchedulerDataObject.CongregationLanguageUI.CoordinatorOfTheBodyOfElders, true, true);
                    templateDoc.Replace("<COBE_DETAILS>", cobe, true, true);

                    // Main Table
                    bool isFirstPart = true;
                    // Row index for appended speakers: row 1 is filled in place, so appended rows
                    // start at 2. This matches the row AddRow creates only while the template
                    // table has exactly two rows.
                    int currentRow = 2;
                    // The third table of the current section receives the speaker rows.
                    Spire.Doc.Table MainTable = templateDoc.Sections[sectionIndex].Tables[2] as Spire.Doc.Table;
                    List<Person> personsListHere;

                    // For the user's own congregation, speakers come from the local persons list:
                    // those used for away talks, plus local-only speakers when
                    // includeLocalSpeakers is set. Other congregations use the PublicSpeakers
                    // entries whose CongregationID matches. Both lists are sorted by Privilege
                    // descending, then by last name.
                    if (publicSpeakerCongregation.ID == JWSchedulerDataObject.Congregation.ID)
                        personsListHere = JWSchedulerDataObject.PersonsListHere.Where(x => x.UseForPublicTalksAway || (includeLocalSpeakers && x.UseForPublicTalksLocal))
                                                                          .OrderByDescending(x => x.Privilege)
                                                                          .ThenBy(x => x.LastName).ToList();
                    else
                        personsListHere = JWSchedulerDataObject.PublicSpeakers.Where(x => x.CongregationID == publicSpeakerCongregation.ID)
                                                                          .OrderByDescending(x => x.Privilege)
                                                                          .ThenBy(x => x.LastName).ToList();

                    // With no speakers the loop does nothing, and the template's data row keeps
                    // its original text.
                    foreach (var person in personsListHere)
                    {
                        // Home phone with a trailing space, then mobile phone, then email on a new
                        // line; any blank part is left out.
                        string phone = "";
                        if (!string.IsNullOrWhiteSpace(person.PhoneHome))
                            phone += $"{JWSchedulerDataObject.CongregationLanguageUI.HomePhoneAbbreviation}{person.PhoneHome} ";
                        if (!string.IsNullOrWhiteSpace(person.PhoneCell))
                            phone += $"{JWSchedulerDataObject.CongregationLanguageUI.MobilePhoneAbbreviation}{person.PhoneCell}";
                        if (!string.IsNullOrWhiteSpace(person.Email))
                            phone += $"{Environment.NewLine}{person.Email}";

                        // Privilege.E gets the Elder label and any other value gets the
                        // ministerial-servant abbreviation, in parentheses. A speaker used only
                        // for local talks gets an extra local-only tag, shown only when local
                        // speakers are included.
                        string type = $"({(person.Privilege == Privilege.E ? JWSchedulerDataObject.CongregationLanguageUI.Elder : JWSchedulerDataObject.CongregationLanguageUI.MinisterialServantAbbreviation)})";
                        if (includeLocalSpeakers && !person.UseForPublicTalksAway && person.UseForPublicTalksLocal)
                            type += $" ({JWSchedulerDataObject.CongregationLanguageUI.LocalOnly})";

                        // The first speaker overwrites the first paragraph of each cell in
                        // template row 1, keeping that row's formatting. In both branches a space
                        // is added after each comma in the talk list, so "12,45" becomes "12, 45".
                        if (isFirstPart)
                        {
                            ((Body)MainTable.Rows[1].Cells[0]).Paragraphs[0].Text = $"{person.DisplayName}{Environment.NewLine}{type}";
                            ((Body)MainTable.Rows[1].Cells[1]).Paragraphs[0].Text = phone;
                            ((Body)MainTable.Rows[1].Cells[2]).Paragraphs[0].Text = person.PublicTalksCanGive.Replace(",", ", ");
                            ((Body)MainTable.Rows[1].Cells[3]).Paragraphs[0].Text = person.PublicNotes;
                            isFirstPart = false;

                        }
                        else
                        {
                            // Later speakers append a row that copies the formatting, then add a
                            // new paragraph to each of its cells.
                            MainTable.AddRow(true);
                            ((Body)MainTable.Rows[currentRow].Cells[0]).AddParagraph().Text = $"{person.DisplayName}{Environment.NewLine}{type}";
                            ((Body)MainTable.Rows[currentRow].Cells[1]).AddParagraph().Text = phone;
                            ((Body)MainTable.Rows[currentRow].Cells[2]).AddParagraph().Text = person.PublicTalksCanGive.Replace(",", ", ");
                            ((Body)MainTable.Rows[currentRow].Cells[3]).AddParagraph().Text = person.PublicNotes;
                            currentRow++;
                        }
                    }
                }

                // Save the updated document
                if (fileFormat == ReportFileFormats.Word)
                    templateDoc.SaveToFile(outputFile, Spire.Doc.FileFormat.Docx);
                else if (fileFormat == ReportFileFormats.PDF)
                    templateDoc.SaveToFile(outputFile, Spire.Doc.FileFormat.PDF);
                else if (fileFormat == ReportFileFormats.XPS)
                    templateDoc.SaveToFile(outputFile, Spire.Doc.FileFormat.XPS);
                else if (fileFormat == ReportFileFormats.Image)
                {
                    // The image format renders only the first page (index 0) as a metafile and
                    // saves it as PNG.
                    var image = templateDoc.SaveToImages(0, Spire.Doc.Documents.ImageType.Metafile);
                    image.Save(outputFile, ImageFormat.Png);
                }

                // Close releases the document after it has been written.
                templateDoc.Close();
                return true;
            }
            catch (IOException)
            {
                // An IOException shows the file-already-exists message. Dispatcher.Invoke creates
                // the modal dialog on the UI thread, whichever thread runs this method.
                Application.Current.Dispatcher.Invoke(delegate
                {
                    CustomErrorView customErrorView = new(JWSchedulerDataObject.ProgramUI.FileAlreadyExistsPleaseClose)
                    {
                        Owner = Application.Current.MainWindow,
                        DataContext = this
                    };
                    customErrorView.ShowDialog();
                });

                return false;
            }
            catch (Exception ex)
            {
                // With file info requested, the frame at FrameCount - 1 is the one nearest the
                // catch: the statement in this method that the exception passed through. Its line
                // number is 0 when debug symbols are unavailable.
                var st = new StackTrace(ex, true);
                // Get the top stack frame
                var frame = st.GetFrame(st.FrameCount - 1);
                // Get the line number from the stack frame
                var line = frame.GetFileLineNumber();

                Application.Current.Dispatcher.Invoke(delegate
                {
                    // The large error view shows that line number followed by the full exception
                    // text.
                    CustomErrorLargeView customErrorView = new("SaveSchedule() - Line: " + line + Environment.NewLine + ex.ToString())
                    {
                        Owner = Application.Current.MainWindow,
                        DataContext = this
                    };
                    customErrorView.ShowDialog();
                });

                // Invoke waits for ShowDialog to return, so false comes back only after the user
                // closes the dialog.
                return false;
            }
        }
    }
}
