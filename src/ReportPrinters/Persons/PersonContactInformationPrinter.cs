/*
 * Builds a Word contact list from a template, with one filled copy of the template per field
 * service group, or a single copy for the whole filtered list. People are ordered by reversed name
 * and, optionally, family heads are followed by their family members. Each person fills one table
 * row with name, address and phone/email text. In combined mode all copies go into one document
 * that is saved once at the end. In individual mode the document is reloaded for each group and
 * saved only for groups that have an overseer or servant. Failures show a modal dialog on the UI
 * thread instead of throwing.
 */
using JW_Scheduler.Helpers;
using JW_Scheduler.Models;
using JW_Scheduler.UI_Objects;
using static JW_Scheduler.UI_Objects.Enums;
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

namespace JW_Scheduler.ReportPrinters.Persons
{
    internal class PersonContactInformationPrinter
    {
        #region Pass in Threading

        /// <summary>
        /// Shared application data: it supplies the people, groups, congregation, language strings
        /// and settings, and its CurrentProgress is written to as rows are filled.
        /// </summary>
        private readonly JWSchedulerDataObject JWSchedulerDataObject;

        public PersonContactInformationPrinter(JWSchedulerDataObject jwSchedulerDataObject)
        {
            JWSchedulerDataObject = jwSchedulerDataObject;
        }

        #endregion Pass in Threading

        /// <summary>
        /// Fills the contact-list template once per service group (or once overall) and saves
        /// either one combined file or one file per group overseer or servant. The returned list
        /// holds a congregation-ID-and-person-ID key for each group that has an overseer or
        /// servant. The flag is false after an error dialog has been shown.
        /// </summary>
        public (bool, List<string>) SaveSchedule(List<Person> persons, string filterText, bool separateByGroup, bool groupByFamily, bool sendIndividually, string templateFilePath, string outputFile, ReportFileFormats fileFormat)
        {
            List<string> WhatsAppFileNames = [];
            try
            {
                JWSchedulerDataObject.CurrentProgress = 0;
                // Amount added to CurrentProgress per filled row; for 40 persons each row adds
                // 2.5. With zero persons the double division gives positive infinity rather than
                // throwing.
                double reportProgressPercent = 100d / persons.Count();

                // Load the doc template.
                Document doc = new Document();
                // When at least one group has people, the template is loaded again below before it
                // is filled.
                doc.LoadFromFile(templateFilePath);

                // Without group separation, one pseudo-group carries the filter text into
                // <FILTER>. Its ID of -100 is never used for matching, because every person is
                // then taken unfiltered.
                List<FieldServiceGroup> fieldServiceGroups = [new FieldServiceGroup { ID = -100, Name = filterText }];
                if (separateByGroup)
                {
                    fieldServiceGroups = JWSchedulerDataObject.FieldServiceGroupsListWithUnassigned;
                }

                bool firstTime = true;

                // Section number of the template copy being filled. It is reset to 0 whenever the
                // template is reloaded and advanced only for groups that had people.
                int index = 0;
                foreach (FieldServiceGroup group in fieldServiceGroups)
                {
                    List<Person> currentPersons = [];
                    Person groupOverseerOrServant = null;
                    if (separateByGroup)
                    {
                        // Searches the full PersonsListHere rather than the passed persons, and
                        // keeps only the first person who is overseer or servant of this group.
                        groupOverseerOrServant = JWSchedulerDataObject.PersonsListHere.FirstOrDefault(x => x.FieldServiceGroupID == group.ID && (x.GroupResponsibility == GroupResponsibilities.Overseer || x.GroupResponsibility == GroupResponsibilities.Servant));
                        // A key is recorded only when the group holds at least one of the passed
                        // persons.
                        if (groupOverseerOrServant is not null && persons.Any(x => x.FieldServiceGroupID == group.ID))
                        {
                            WhatsAppFileNames.Add(JWSchedulerDataObject.Congregation.ID + "-" + groupOverseerOrServant.PersonID);
                        }

                        // The order set here is replaced by the FullNameReverseComma ordering when
                        // the contact list is built.
                        currentPersons = persons.Where(x => x.FieldServiceGroupID == group.ID).OrderBy(x => x.FullNameReverse).ToList();
                    }
                    else
                    {
                        currentPersons = persons;
                    }

                    // Groups with no matching people add no section and leave index unchanged.
                    if (currentPersons.Count != 0)
                    {
                        // Build a list of contacts into another list in order to remove family members
                        // we don't need them cluttering the report.
                        List<Person> contactlist = [];
                        foreach (Person person in currentPersons.OrderBy(x => x.FullNameReverseComma))
                        {
                            // Skips people already added, because a family member may have been
                            // placed earlier under their family head.
                            if (!contactlist.Any(x => x.PersonID == person.PersonID))
                            {
                                if (groupByFamily)
                                {
                                    // If this person is a family head, add him/her followed by the family members.
                                    if (person.FamilyHead)
                                    {
                                        contactlist.Add(person);

                                        // Add the family members next
                                        foreach (Person familyPerson in currentPersons.Where(x => x.FamilyID > 0 && x.FamilyID == person.FamilyID).OrderBy(x => x.DOB).ToList())
                                        {
                                            if (!contactlist.Any(x => x.PersonID == familyPerson.PersonID))
                                            {
                                                contactlist.Add(familyPerson);
                                            }
                                        }
                                    }
                                    else if (person.FamilyID <= 0)
                                    {
                                        contactlist.Add(person);
                                    }
                                    else if (person.FamilyID > 0 && !currentPersons.Any(x => x.FamilyHead && x.FamilyID == person.FamilyID))
                                    {
                                        contactlist.Add(person);
                                    }
                                }
                                else
                                {
                                    contactlist.Add(person);
                                }
                            }
                        }

                        // The first group with people, or every group in individual mode, starts
                        // from a fresh template. In individual mode the previous document was
                        // closed after its save.
                        if (firstTime || sendIndividually)
                        {
                            // First time reading or it's individually
                            doc.LoadFromFile(templateFilePath);
                            index = 0;
                            firstTime = false;
                        }
                        else
                        {
                            // Not the first time and not individually
                            if (index != 0)
                            {
                                // In combined mode later groups append another copy of the
                                // template. The code expects that copy to be reachable at
                                // Sections[index].
                                doc.InsertTextFromFile(templateFilePath, FileFormat.Docx2010);
                            }
                        }

                        // Replace runs over the whole document, but earlier copies already had
                        // their placeholders replaced, so only the newest copy takes this group's
                        // values.
                        doc.Replace("<REPORT_NAME>", JWSchedulerDataObject.CongregationLanguageUI.PersonContactInformation, true, true);
                        doc.Replace("<CONGREGATION_NAME>", JWSchedulerDataObject.Congregation.Name, true, true);
                        doc.Replace("<FILTER>", group.Name, true, true);
                        doc.Replace("<PRINTED_DATE>", JWSchedulerDataObject.CongregationLanguageUI.Printed + " by JW Scheduler " + DateTime.Now.ToString(JWSchedulerDataObject.Settings.DateFormat), true, true);
                        doc.Replace("<NAME>", JWSchedulerDataObject.CongregationLanguageUI.Name, true, true);
                        doc.Replace("<ADDRESS>", JWSchedulerDataObject.CongregationLanguageUI.Address, true, true);
                        doc.Replace("<CONTACT>", JWSchedulerDataObject.CongregationLanguageUI.ContactDetails, true, true);

                        // Uses the second table of the current section. Row 0 is left as is, and
                        // row 1 must already exist in the template because the first person is
                        // written into it.
                        Table table2 = doc.Sections[index].Tables[1] as Table;

                        int rowIndex = 1;

                        foreach (Person person in contactlist)
                        {
                            JWSchedulerDataObject.CurrentProgress += reportProgressPercent;

                            string fullAddress = "";
                            // A linked address comes from the family head. If no head is found the
                            // address stays empty. Line breaks are flattened to spaces so the
                            // address fits on one line.
                            if (person.LinkAddressToFamily && !person.FamilyHead)
                            {
                                Person familyHead = JWSchedulerDataObject.GetFamilyHead(person);
                                if (familyHead is not null)
                                {
                                    fullAddress = familyHead.Address.Replace(Environment.NewLine, " ");
                                }
                            }
                            else
                            {
                                fullAddress = person.Address.Replace(Environment.NewLine, " ");
                            }

                            // Phone and email cells
                            string fullContactDeatils = "";
                            if (!string.IsNullOrWhiteSpace(person.PhoneCell))
                            {
                                // Each phone is its label abbreviation, then the number, then a
                                // space. For example, a mobile and a home number give "<mobile>N1
                                // <home>N2 ".
                                fullContactDeatils = fullContactDeatils + JWSchedulerDataObject.CongregationLanguageUI.MobilePhoneAbbreviation + person.PhoneCell + " ";
                            }
                            if (!string.IsNullOrWhiteSpace(person.PhoneHome))
                            {
                                fullContactDeatils = fullContactDeatils + JWSchedulerDataObject.CongregationLanguageUI.HomePhoneAbbreviation + person.PhoneHome + " ";
                            }
                            if (!string.IsNullOrWhiteSpace(person.PhoneWork))
                            {
                                fullContactDeatils = fullContactDeatils + JWSchedulerDataObject.CongregationLanguageUI.WorkPhoneAbbreviation + person.PhoneWork + " ";
                            }
                            if (!string.IsNullOrWhiteSpace(person.Email))
                            {
                                // Email starts on a new line after the phones. A second email is
                                // added only when a first one exists, joined with " & ".
                                fullContactDeatils = fullContactDeatils + Environment.NewLine + person.Email;
                                if (!string.IsNullOrWhiteSpace(person.Email2))
                                {
                                    fullContactDeatils = fullContactDeatils + " & " + person.Email2;
                                }
                            }

                            // Row 1 already exists, so its paragraphs are overwritten. Every later
                            // person gets a new row appended, with text added as new paragraphs.
                            if (rowIndex == 1)
                            {
                                table2.Rows[rowIndex].Cells[0].Paragraphs[0].Text = person.FullNameReverseComma;
                                table2.Rows[rowIndex].Cells[1].Paragraphs[0].Text = fullAddress;
                                // TrimEnd removes only trailing CR/LF characters. The trailing
                                // space left after the last phone number stays when there is no
                                // email.
                                table2.Rows[rowIndex].Cells[2].Paragraphs[0].Text = fullContactDeatils.TrimEnd('\r', '\n');
                            }
                            else
                            {
                                //create a row below
                                table2.AddRow(true);
                                //add texts for each cell
                                table2.Rows[rowIndex].Cells[0].AddParagraph().AppendText(person.FullNameReverseComma);
                                table2.Rows[rowIndex].Cells[1].AddParagraph().AppendText(fullAddress);
                                table2.Rows[rowIndex].Cells[2].AddParagraph().AppendText(fullContactDeatils.TrimEnd('\r', '\n'));
                            }

                            rowIndex++;
                        }

                        if (sendIndividually)
                        {
                            // A group without an overseer or servant is filled but never saved;
                            // the document is still closed below.
                            if (groupOverseerOrServant is not null)
                            {
                                // Set the File Name and Path for WhatsApp
                                string fileName = HelperMethods.CleanFileName(groupOverseerOrServant.ID + "_" + group.Name + " " + JWSchedulerDataObject.CongregationLanguageUI.PersonContactInformation + HelperMethods.GetAttachmentExtension(fileFormat));
                                // The caller's outputFile is replaced by a path in the attachments
                                // folder. The name is built from the overseer's ID, the group
                                // name, the report title and the extension for the format, then
                                // cleaned.
                                outputFile = ProgramConstants.ATTACHMENTS_FOLDER + fileName;

                                if (fileFormat == ReportFileFormats.Word)
                                {
                                    doc.SaveToFile(outputFile, FileFormat.Docx2010);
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
                                    // The image format renders only page 0, which is saved as a
                                    // PNG.
                                    System.Drawing.Image bmp = doc.SaveToImages(0, ImageType.Bitmap);
                                    bmp.Save(outputFile, ImageFormat.Png);
                                }
                            }
                            doc.Close();
                        }

                        index++;
                    }
                }

                // Combined mode writes everything once, to the outputFile the caller passed.
                if (!sendIndividually)
                {
                    // Just save the combined file here

                    if (fileFormat == ReportFileFormats.Word)
                    {
                        doc.SaveToFile(outputFile, FileFormat.Docx2010);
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
                        System.Drawing.Image bmp = doc.SaveToImages(0, ImageType.Bitmap);
                        bmp.Save(outputFile, ImageFormat.Png);
                    }
                    doc.Close();
                }

                return (true, WhatsAppFileNames);
            }
            catch (IOException)
            {
                // The dialog is shown through the dispatcher so it opens on the UI thread, even
                // when this method runs on a worker thread. Keys collected so far are still
                // returned.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    _ = new CustomErrorView(JWSchedulerDataObject.ProgramUI.FileAlreadyExistsPleaseClose)
                    {
                        Owner = Application.Current.MainWindow,
                        DataContext = this
                    }.ShowDialog();
                });
                return (false, WhatsAppFileNames);
            }
            catch (Exception ex)
            {
                StackTrace st = new StackTrace(ex, true);
                // Takes the last frame of the exception's trace, which is this method's catching
                // frame, to report where the failure surfaced. The line is 0 when no debug symbols
                // are available.
                int line = st.GetFrame(st.FrameCount - 1).GetFileLineNumber();
                Application.Current.Dispatcher.Invoke(() =>
                {
                    _ = new CustomErrorLargeView("SaveSchedule() - Line: " + line + Environment.NewLine + ex.ToString())
                    {
                        Owner = Application.Current.MainWindow,
                        DataContext = this
                    }.ShowDialog();
                });
                return (false, WhatsAppFileNames);
            }
        }
    }
}
