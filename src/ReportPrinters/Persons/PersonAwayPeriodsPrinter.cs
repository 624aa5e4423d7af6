/*
 * Builds a report of each person's away periods from a Word template and saves it as Word, PDF,
 * XPS or a PNG image. SaveSchedule loads the template and splits the persons into field service
 * groups, or into one pseudo-group when not separating. It orders each group's persons, optionally
 * placing family members after their head, then fills the placeholders and a table. It then saves
 * either one combined file or one file per group overseer in the attachments folder. Progress goes
 * to the shared data object, and errors are shown in a dialog on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using JW_Scheduler.Helpers;
using JW_Scheduler.Models;
using JW_Scheduler.UI_Objects;
using static JW_Scheduler.UI_Objects.Enums;
using JW_Scheduler.Views.OtherViews;
using Spire.Doc;
using Spire.Doc.Documents;

namespace JW_Scheduler.ReportPrinters.Persons
{
    internal class PersonAwayPeriodsPrinter
    {
        /// <summary>
        /// Shared data object that supplies persons, groups, away periods, language strings and
        /// settings, and receives the progress value.
        /// </summary>
        private readonly JWSchedulerDataObject JWSchedulerDataObject;

        public PersonAwayPeriodsPrinter(JWSchedulerDataObject jwSchedulerDataObject)
        {
            JWSchedulerDataObject = jwSchedulerDataObject;
        }

        /// <summary>
        /// Returns ok = false after an error has been shown, together with whatever overseer keys
        /// were collected before the failure; outputFile is used only when sendIndividually is
        /// false.
        /// </summary>
        public (bool ok, List<string> sentAttachments) SaveSchedule(List<Person> persons,
            string filterText, bool separateByGroup, bool groupByFamily,
            bool sendIndividually, bool shortDateFormat,
            string templateFilePath, string outputFile, ReportFileFormats fileFormat)
        {
            List<string> sentAttachments = new List<string>();
            try
            {
                JWSchedulerDataObject.CurrentProgress = 0;

                var totalCount = persons.Count();
                // Each printed row adds this much progress, e.g. 4 persons gives 25 per row. With
                // an empty list the double division yields infinity rather than throwing, but no
                // row is printed, so it is never added.
                var increment = 100.0 / totalCount;

                Document document = new Document();
                // If no group ends up with any persons, this untouched template is what gets saved
                // in combined mode.
                document.LoadFromFile(templateFilePath);

                // A single pseudo-group with ID -100 makes the loop run once over all persons,
                // with the filter text filling the <FILTER> placeholder.
                List<FieldServiceGroup> fieldServiceGroups = new List<FieldServiceGroup>()
                {
                    new FieldServiceGroup() { ID = -100, Name = filterText }
                };

                if (separateByGroup)
                {
                    fieldServiceGroups = JWSchedulerDataObject.FieldServiceGroupsListWithUnassigned;
                }

                bool isFirst = true;
                int index = 0;

                foreach (var group in fieldServiceGroups)
                {
                    List<Person> personsFinal = new List<Person>();
                    Person overseer = null;

                    if (separateByGroup)
                    {
                        // Searches the whole PersonsListHere, not just the persons passed in, and
                        // takes the first Overseer or Servant in list order.
                        overseer = JWSchedulerDataObject.PersonsListHere
                            .FirstOrDefault(x => x.FieldServiceGroupID == group.ID && (x.GroupResponsibility == GroupResponsibilities.Overseer || x.GroupResponsibility == GroupResponsibilities.Servant));

                        if (overseer != null && (!sendIndividually || persons.Any(x => x.FieldServiceGroupID == group.ID)))
                        {
                            // The key is congregation ID, a dash and the overseer's PersonID. It
                            // is recorded whenever a group has an overseer, even when no
                            // individual files are written; with individual files, only for a
                            // group that has persons here.
                            sentAttachments.Add(JWSchedulerDataObject.Congregation.ID + "-" + overseer.PersonID);
                        }

                        // This name order is only a first pass; the list is sorted again by
                        // FullNameReverseComma below.
                        personsFinal = persons.Where(x => x.FieldServiceGroupID == group.ID).OrderBy(x => x.FullNameReverse).ToList();
                    }
                    else
                    {
                        personsFinal = persons;
                    }

                    if (personsFinal.Count > 0)
                    {
                        List<Person> singleFinalPersons = new List<Person>();

                        // Rows are emitted in comma-name order, and a PersonID already added is
                        // never added twice.
                        foreach (var person in personsFinal.OrderBy(x => x.FullNameReverseComma))
                        {
                            var alreadyPersonExists = singleFinalPersons.Any(x => x.PersonID == person.PersonID);
                            if (!alreadyPersonExists)
                            {
                                if (groupByFamily)
                                {
                                    // A head is added followed by every member of the same family
                                    // in this group, oldest DOB first. The head matches its own
                                    // FamilyID as well, but the duplicate check skips it.
                                    if (person.FamilyHead)
                                    {
                                        singleFinalPersons.Add(person);

                                        foreach (var familyPerson in personsFinal.Where(x => x.FamilyID == person.FamilyID).OrderBy(x => x.DOB))
                                        {
                                            var alreadyFamilyPersonExists = singleFinalPersons.Any(x => x.PersonID == familyPerson.PersonID);
                                            if (!alreadyFamilyPersonExists)
                                            {
                                                singleFinalPersons.Add(familyPerson);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (person.FamilyID <= 0)
                                        {
                                            singleFinalPersons.Add(person);
                                        }
                                        else if (person.FamilyID > 0)
                                        {
                                            // A family member is held back if the family's head is
                                            // in this group, because the head's branch adds it.
                                            // For example, member B sorts before head A, so B is
                                            // skipped, then A adds A and B.
                                            var headExists = personsFinal.Any(x => x.FamilyHead && x.FamilyID == person.FamilyID);
                                            if (!headExists)
                                            {
                                                singleFinalPersons.Add(person);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    singleFinalPersons.Add(person);
                                }
                            }
                        }

                        // The first group with persons, and every group in individual mode, starts
                        // from a fresh template, so the table sits in section 0.
                        if (isFirst || sendIndividually)
                        {
                            document.LoadFromFile(templateFilePath);
                            index = 0;
                            isFirst = false;
                        }
                        else
                        {
                            // In combined mode each later group appends another copy of the
                            // template. Sections[index] is then expected to be that copy, so each
                            // template copy must add exactly one section.
                            if (index != 0)
                                document.InsertTextFromFile(templateFilePath, FileFormat.Docx);
                        }

                        // Replace works over the whole document, but earlier copies have already
                        // lost their placeholders, so only the newest copy's placeholders are
                        // filled.
                        document.Replace("<REPORT_NAME>", JWSchedulerDataObject.CongregationLanguageUI.PersonAwayPeriods, true, true);
                        document.Replace("<CONGREGATION_NAME>", JWSchedulerDataObject.Congregation.Name, true, true);
                        document.Replace("<PRINTED_DATE>",
                            JWSchedulerDataObject.CongregationLanguageUI.Printed +
                            " by PRILARIX Scheduler " + DateTime.Now.ToString(JWSchedulerDataObject.Settings.DateFormat), true, true);
                        document.Replace("<FILTER>", group.Name, true, true);
                        document.Replace("<NAME>", JWSchedulerDataObject.CongregationLanguageUI.Name, true, true);
                        document.Replace("<AWAY>", JWSchedulerDataObject.CongregationLanguageUI.Away, true, true);

                        // Tables[1] is the second table in the current section; row 0 is taken as
                        // the header and row 1 as the first data row.
                        var table = document.Sections[index].Tables[1] as Table;
                        var rowIndex = 1;
                        var dateFormat = JWSchedulerDataObject.Settings.DateFormat;
                        if (shortDateFormat)
                        {
                            dateFormat = JWSchedulerDataObject.Settings.ShortDateFormat;
                        }

                        foreach (var person in singleFinalPersons)
                        {
                            JWSchedulerDataObject.CurrentProgress += increment;

                            var unavailableText = "";
                            // Only Away periods count, matched on person.ID, and they are listed
                            // in start-date order.
                            var unavailablePeriods = JWSchedulerDataObject.UnavailablePeriods
                                 .Where(x => x.Type == UnavailablePeriodTypes.Away && x.PersonID == person.ID)
                                 .OrderBy(x => x.FromDate);
                            foreach (var unavailablePeriod in unavailablePeriods)
                            {
                                unavailableText += unavailablePeriod.FromDate.ToString(dateFormat) + " – " +
                                                   unavailablePeriod.ToDate.ToString(dateFormat);
                                // Periods are separated by newlines with none after the last, e.g.
                                // two periods give two lines. Last() re-runs the deferred query on
                                // every pass.
                                if (unavailablePeriod != unavailablePeriods.Last())
                                {
                                    unavailableText += Environment.NewLine;
                                }
                            }

                            // The first person fills the template's existing row in place. Later
                            // persons get appended rows with new 12 pt paragraphs. A person with
                            // no periods still gets a row with an empty second cell.
                            if (rowIndex == 1)
                            {
                                table.Rows[rowIndex].Cells[0].Paragraphs[0].Text = person.DisplayName;
                                table.Rows[rowIndex].Cells[1].Paragraphs[0].Text = unavailableText;
                            }
                            else
                            {
                                table.AddRow(true);
                                table.Rows[rowIndex].Cells[0].AddParagraph().AppendText(person.DisplayName).CharacterFormat.FontSize = 12f;
                                table.Rows[rowIndex].Cells[1].AddParagraph().AppendText(unavailableText).CharacterFormat.FontSize = 12f;
                            }

                            rowIndex++;
                        }

                        if (sendIndividually)
                        {
                            // A group without an overseer is still built into the document but is
                            // not saved anywhere before it is closed.
                            if (overseer != null)
                            {
                                // The file name uses overseer.ID, while the key recorded in
                                // sentAttachments uses overseer.PersonID.
                                var fileName = HelperMethods.CleanFileName(overseer.ID + "_" + group.Name + " " + JWSchedulerDataObject.CongregationLanguageUI.PersonAwayPeriods +
                                                                           HelperMethods.GetAttachmentExtension(fileFormat));
                                outputFile = ProgramConstants.ATTACHMENTS_FOLDER + fileName;

                                if (fileFormat == ReportFileFormats.Word)
                                {
                                    // MS Word
                                    document.SaveToFile(outputFile, FileFormat.Docx);
                                }
                                else if (fileFormat == ReportFileFormats.PDF)
                                {
                                    // PDF
                                    document.SaveToFile(outputFile, FileFormat.PDF);
                                }
                                else if (fileFormat == ReportFileFormats.XPS)
                                {
                                    // XPS
                                    document.SaveToFile(outputFile, FileFormat.XPS);
                                }
                                else if (fileFormat == ReportFileFormats.Image)
                                {
                                    // Image
                                    var images = document.SaveToImages(0, ImageType.Bitmap);
                                    // SaveToImages(0, …) renders only the first page, which is
                                    // written as a PNG.
                                    images.Save(outputFile, System.Drawing.Imaging.ImageFormat.Png);
                                }
                            }

                            // Closed after each group; the next group with persons reloads the
                            // template.
                            document.Close();
                        }

                        // Only groups that produced a table advance the section index.
                        index++;
                    }
                }

                // In combined mode all groups are saved once, to the caller's outputFile, in the
                // chosen format.
                if (!sendIndividually)
                {
                    if (fileFormat == ReportFileFormats.Word)
                    {
                        // MS Word
                        document.SaveToFile(outputFile, FileFormat.Docx);
                    }
                    else if (fileFormat == ReportFileFormats.PDF)
                    {
                        // PDF
                        document.SaveToFile(outputFile, FileFormat.PDF);
                    }
                    else if (fileFormat == ReportFileFormats.XPS)
                    {
                        // XPS
                        document.SaveToFile(outputFile, FileFormat.XPS);
                    }
                    else if (fileFormat == ReportFileFormats.Image)
                    {
                        // Image
                        var images = document.SaveToImages(0, ImageType.Bitmap);
                        // As in individual mode, only the first page becomes the PNG.
                        images.Save(outputFile, System.Drawing.Imaging.ImageFormat.Png);
                    }

                    document.Close();
                }

                return (true, sentAttachments);
            }
            catch (System.IO.IOException)
            {
                // Dispatcher.Invoke shows the dialog on the UI thread and waits until it is
                // closed, so this method can be called from a worker thread.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    new CustomErrorView(JWSchedulerDataObject.ProgramUI.FileAlreadyExistsPleaseClose)
                    {
                        Owner = Application.Current.MainWindow,
                        DataContext = this
                    }.ShowDialog();
                });
                return (false, sentAttachments);
            }
            catch (Exception ex)
            {
                StackTrace trace = new StackTrace(ex, true);
                // The last frame of an exception's trace is the method that caught it, so this is
                // the line in SaveSchedule where the failing call was made. It reads 0 when no
                // debug symbols are available.
                var line = trace.GetFrame(trace.FrameCount - 1).GetFileLineNumber();

                Application.Current.Dispatcher.Invoke(() =>
                {
                    // The full exception text is shown along with that line number.
                    new CustomErrorLargeView("SaveSchedule() - Line: " + line + Environment.NewLine + ex.ToString())
                    {
                        Owner = Application.Current.MainWindow,
                        DataContext = this
                    }.ShowDialog();
                });
                // Like the IOException branch, this reports failure only through the flag and the
                // dialog already shown.
                return (false, sentAttachments);
            }
        }
    }
}
