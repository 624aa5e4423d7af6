/*
 * Fills a report template once per congregation and saves the result as Word, PDF, XPS or a PNG
 * image. The template is loaded once and, for each congregation after the first, appended again so
 * that each congregation gets its own section. Placeholder tokens are replaced with localized
 * labels and congregation contact details, and a speaker table in that section is filled row by
 * row. Progress is reported through the shared data object's CurrentProgress while the loop runs.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;

using JW_Scheduler.Models;
using static JW_Scheduler.UI_Objects.Enums;
using JW_Scheduler.Views.OtherViews;

using Spire.Doc;

namespace JW_Scheduler.ReportPrinters.PublicTalks
{
    /// <summary>
    /// Works against a single shared data object, which supplies localized labels, settings, people
    /// and lookups, and receives progress updates.
    /// </summary>
    class AwayPublicSpeakersListPrinter
    {
        private readonly JWSchedulerDataObject JWSchedulerDataObject;
        public AwayPublicSpeakersListPrinter(JWSchedulerDataObject jwSchedulerDataObject)
        {
            JWSchedulerDataObject = jwSchedulerDataObject;
        }

        /// <summary>
        /// Returns false when there are no congregations or an exception was caught. Returns true
        /// after the save branch runs.
        /// </summary>
        public bool SaveSchedule(List<PublicSpeakerCongregation> publicSpeakerCongregations, string templateFilePath, string outputFile, ReportFileFormats fileFormat)
        {
            if (publicSpeakerCongregations == null || publicSpeakerCongregations.Count == 0)
            {
                return false;
            }

            try
            {
                Document doc = new Document();

                doc.LoadFromFile(templateFilePath);

                JWSchedulerDataObject.CurrentProgress = 0;
                // Each congregation adds an equal share, so progress reaches 100 after the last
                // one. For example, 4 congregations add 25 each.
                double percentIncrease = 100d / publicSpeakerCongregations.Count();

                int currIndex = 0;
                foreach (PublicSpeakerCongregation publicSpeakerCongregation in publicSpeakerCongregations)
                {
                    JWSchedulerDataObject.CurrentProgress += percentIncrease;

                    // The first congregation uses the template copy already loaded. Each later one
                    // appends a fresh copy, and currIndex counts those copies so that
                    // Sections[currIndex] addresses the newest one. This assumes the template has
                    // exactly one section.
                    if (publicSpeakerCongregation != publicSpeakerCongregations.First())
                    {
                        doc.InsertTextFromFile(templateFilePath, FileFormat.Docx);
                        currIndex += 1;
                    }

                    // Replace is case-sensitive, matches whole words and acts on the whole
                    // document. Earlier copies already had their tokens replaced, so only the
                    // newest copy still matches.
                    doc.Replace("<REPORT_NAME>", JWSchedulerDataObject.CongregationLanguageUI.AwayPublicSpeakersList, true, true);
                    doc.Replace("<CONGREGATION_NAME>", publicSpeakerCongregation.Name, true, true);

                    doc.Replace("<PUBLIC_SPEAKER>", JWSchedulerDataObject.CongregationLanguageUI.PublicSpeaker, true, true);
                    doc.Replace("<CONTACT_DETAILS>", JWSchedulerDataObject.CongregationLanguageUI.ContactDetails, true, true);
                    doc.Replace("<OUTLINES>", JWSchedulerDataObject.CongregationLanguageUI.Outlines, true, true);
                    doc.Replace("<NOTES>", JWSchedulerDataObject.CongregationLanguageUI.Notes, true, true);

                    // The date uses the format from settings.
                    doc.Replace("<PRINTED_DATE>", JWSchedulerDataObject.CongregationLanguageUI.Printed + " by JW Scheduler " + DateTime.Now.ToString(JWSchedulerDataObject.Settings.DateFormat), true, true);
                    doc.Replace("<CONGREGATION>", publicSpeakerCongregation.Name, true, true);
                    // The hall address and the meeting day and time go on separate lines of one
                    // field.
                    doc.Replace("<CONGREGATION_DETAILS>", publicSpeakerCongregation.KingdomHallAddress + Environment.NewLine + JWSchedulerDataObject.GetPublicSpeakerCongregationMeetingDayTime(publicSpeakerCongregation.ID, false), true, true);

                    doc.Replace("<CIRCUIT>", JWSchedulerDataObject.CongregationLanguageUI.Circuit, true, true);
                    doc.Replace("<CIRCUIT_DETAILS>", JWSchedulerDataObject.GetCircuitName(publicSpeakerCongregation.CircuitID), true, true);

                    // The coordinator block starts with the name line and adds a mobile line and
                    // an email only when they are non-blank. For example, a blank phone and an
                    // email given yields "Name" + newline + "email".
                    string ptcDetails = publicSpeakerCongregation.PTCName + Environment.NewLine;
                    if (!string.IsNullOrWhiteSpace(publicSpeakerCongregation.PTCPhone))
                    {
                        ptcDetails += JWSchedulerDataObject.CongregationLanguageUI.MobilePhoneAbbreviation + publicSpeakerCongregation.PTCPhone + Environment.NewLine;
                    }

                    if (!string.IsNullOrWhiteSpace(publicSpeakerCongregation.PTCEmail))
                    {
                        ptcDetails += publicSpeakerCongregation.PTCEmail;
                    }

                    doc.Replace("<PTC>", JWSchedulerDataObject.CongregationLanguageUI.PublicTalkCoordinator, true, true);
                    doc.Replace("<PTC_DETAILS>", ptcDetails, true, true);

                    // This builds the same layout as the coordinator block, using the elder-body
                    // coordinator's fields.
                    string cobeDetails = publicSpeakerCongregation.COBEName + Environment.NewLine;
                    if (!string.IsNullOrWhiteSpace(publicSpeakerCongregation.COBEPhone))
                    {
                        cobeDetails += JWSchedulerDataObject.CongregationLanguageUI.MobilePhoneAbbreviation + publicSpeakerCongregation.COBEPhone + Environment.NewLine;
                    }

                    if (!string.IsNullOrWhiteSpace(publicSpeakerCongregation.COBEEmail))
                    {
                        cobeDetails += publicSpeakerCongregation.COBEEmail;
                    }

                    doc.Replace("<COBE>", JWSchedulerDataObject.CongregationLanguageUI.CoordinatorOfTheBodyOfElders, true, true);
                    doc.Replace("<COBE_DETAILS>", cobeDetails, true, true);

                    bool isFirst = true;
                    // The third table of the section is the speaker list. Row 1 already exists in
                    // the template and is filled by the first speaker, so appended rows start at
                    // index 2.
                    int rowCounter = 2;
                    Table table = doc.Sections[currIndex].Tables[2] as Table;

                    List<Person> personList;
                    // The home congregation lists its own members who are marked for away talks
                    // and have not moved. Other congregations list the public speakers linked to
                    // their ID. Both lists are sorted by privilege descending, then by last name.
                    if (publicSpeakerCongregation.ID == JWSchedulerDataObject.Congregation.ID)
                    {
                        personList = JWSchedulerDataObject.Persons.Where(x => (x.UseForPublicTalksAway && !x.Moved)).OrderByDescending(x => x.Privilege).ThenBy(x => x.LastName).ToList();
                    }
                    else
                    {
                        personList = JWSchedulerDataObject.PublicSpeakers.Where(x => (x.CongregationID == publicSpeakerCongregation.ID)).OrderByDescending(x => x.Privilege).ThenBy(x => x.LastName).ToList();
                    }

                    foreach (Person person in personList)
                    {
                        // Home and mobile numbers share one line, and the email goes on a new line
                        // below them.
                        string phone = "";

                        if (!string.IsNullOrWhiteSpace(person.PhoneHome))
                        {
                            phone += JWSchedulerDataObject.CongregationLanguageUI.HomePhoneAbbreviation + person.PhoneHome + " ";
                        }
                        if (!string.IsNullOrWhiteSpace(person.PhoneCell))
                        {
                            phone += JWSchedulerDataObject.CongregationLanguageUI.MobilePhoneAbbreviation + person.PhoneCell;
                        }
                        if (!string.IsNullOrWhiteSpace(person.Email))
                        {
                            phone += Environment.NewLine + person.Email;
                        }

                        if (isFirst)
                        {
                            // The label is Elder only for Privilege.E. Every other privilege gets
                            // the ministerial servant abbreviation.
                            table.Rows[1].Cells[0].Paragraphs[0].Text = person.DisplayName + Environment.NewLine + "(" + (person.Privilege == Privilege.E ? JWSchedulerDataObject.CongregationLanguageUI.Elder : JWSchedulerDataObject.CongregationLanguageUI.MinisterialServantAbbreviation) + ")";
                            table.Rows[1].Cells[1].Paragraphs[0].Text = phone;
                            // The talks list is stored comma-separated and gets a space after each
                            // comma for display.
                            table.Rows[1].Cells[2].Paragraphs[0].Text = person.PublicTalksCanGive.Replace(",", ", ");
                            table.Rows[1].Cells[3].Paragraphs[0].Text = person.PublicNotes;

                            isFirst = false;
                        }
                        else
                        {
                            // The new row copies the existing formatting. Its cells then receive a
                            // new paragraph rather than setting an existing one.
                            table.AddRow(true);
                            table.Rows[rowCounter].Cells[0].AddParagraph().Text = person.DisplayName + Environment.NewLine + "(" + (person.Privilege == Privilege.E ? JWSchedulerDataObject.CongregationLanguageUI.Elder : JWSchedulerDataObject.CongregationLanguageUI.MinisterialServantAbbreviation) + ")";
                            table.Rows[rowCounter].Cells[1].AddParagraph().Text = phone;
                            table.Rows[rowCounter].Cells[2].AddParagraph().Text = person.PublicTalksCanGive.Replace(",", ", ");
                            table.Rows[rowCounter].Cells[3].AddParagraph().Text = person.PublicNotes;

                            rowCounter += 1;
                        }
                    }
                }

                // A format not matched by any branch writes no file, yet the method still returns
                // true.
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
                    // Only page 0 is rendered, so a multi-page report produces an image of its
                    // first page alone.
                    var images = doc.SaveToImages(0, Spire.Doc.Documents.ImageType.Bitmap);
                    images.Save(outputFile, System.Drawing.Imaging.ImageFormat.Png);
                }

                // The document is closed only on the success path.
                doc.Close();

                return true;
            }
            catch (IOException)
            {
                // An IOException usually means the output file is open elsewhere. The dialog is
                // created through the dispatcher so it runs on the UI thread whatever thread
                // called this method.
                Application.Current.Dispatcher.Invoke(() => { new CustomErrorView(JWSchedulerDataObject.ProgramUI.FileAlreadyExistsPleaseClose) { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog(); });
                return false;
            }
            catch (Exception e)
            {
                var st = new StackTrace(e, true);
                // Takes the deepest frame of the exception's stack trace. Its line number is 0
                // when no debug symbols are available.
                var frame = st.GetFrame(st.FrameCount - 1);
                int line = frame.GetFileLineNumber();

                Application.Current.Dispatcher.Invoke(() => { new CustomErrorLargeView("SaveSchedule() - Line: " + line + Environment.NewLine + e.ToString()) { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog(); });
                return false;
            }
        }
    }
}
