/*
 * Builds a condensed emergency contact report from a Word template and saves it as Word, PDF, XPS
 * or a PNG image. SaveSchedule loads the template and fills its header placeholders. It then
 * writes a bold, underlined heading for each field service group, followed by one line per person
 * with contact details and emergency contacts, all appended as runs to that group's paragraph. Two
 * private helpers build each emergency contact's name and details, looking the contact up among
 * congregation persons when it refers to one. The shared data object supplies labels, groups,
 * persons and contacts, and receives progress updates as persons are written; errors appear in
 * dialogs on the UI thread and give a false result.
 */
using JW_Scheduler.Models;
using static JW_Scheduler.UI_Objects.Enums;
using JW_Scheduler.Views.OtherViews;
using Spire.Doc;
using Spire.Doc.Documents;
using Spire.Doc.Fields;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;

namespace JW_Scheduler.ReportPrinters.Persons
{
    /// <summary>
    /// Holds only the shared data object; each SaveSchedule call builds and saves its own document,
    /// so no report state carries over between calls.
    /// </summary>
    internal class EmergencyContactListCondensedPrinter
    {
        /// <summary>
        /// Source of settings, localized labels, congregation details, groups, persons and
        /// emergency contacts, and the target of CurrentProgress updates.
        /// </summary>
        private readonly JWSchedulerDataObject JWSchedulerDataObject;

        public EmergencyContactListCondensedPrinter(JWSchedulerDataObject jwSchedulerDataObject)
        {
            this.JWSchedulerDataObject = jwSchedulerDataObject;
        }

        /// <summary>
        /// Returns true once the document is built and the save step has run, and false after any
        /// exception. The persons list is used as given, and filterText becomes the single heading
        /// when groups are not separated. A fileFormat outside the four handled values writes no
        /// file but still returns true.
        /// </summary>
        public bool SaveSchedule(List<Person> persons, string filterText, NameFormats nameFormat, bool separateByGroup, bool groupByFamily, bool includeAddresses, bool showFirstEmergencyContactOnly, string templateFilePath, string outputFile, ReportFileFormats fileFormat)
        {
            try
            {
                // Progress restarts at 0 and grows by personProgress for each printed person.
                this.JWSchedulerDataObject.CurrentProgress = 0;

                // Each person's share of 100, so 4 persons give 25 each. An empty list gives
                // positive infinity in double arithmetic rather than an exception, and then no
                // person is printed.
                double personProgress = 100d / persons.Count();

                Document document = new Document();
                // The template needs a first section with at least two paragraphs, since the first
                // written group reuses Paragraphs[1].
                document.LoadFromFile(templateFilePath);

                // Header placeholders are replaced with localized labels and congregation data
                // before any body text is added.
                document.Replace("<REPORT_NAME>", this.JWSchedulerDataObject.CongregationLanguageUI.EmergencyContactListCondensed, true, true);
                document.Replace("<CONGREGATION_NAME>", this.JWSchedulerDataObject.Congregation.Name, true, true);
                document.Replace("<CIRCUIT_OVERSEER>", this.JWSchedulerDataObject.CongregationLanguageUI.CircuitOverseer, true, true);
                document.Replace("<CIRCUIT_OVERSEER_NAME>", this.JWSchedulerDataObject.Congregation.CircuitOverseerName + " " + this.JWSchedulerDataObject.Congregation.CircuitOverseerContact, true, true);
                document.Replace("<PRINTED_DATE>", this.JWSchedulerDataObject.CongregationLanguageUI.Printed + " " + DateTime.Now.ToString(this.JWSchedulerDataObject.Settings.ShortDateFormat), true, true);

                // Without group separation, a single group with ID -100 only carries filterText as
                // the heading; its ID is never compared, because persons are not filtered by group
                // in that case.
                List<FieldServiceGroup> fieldServiceGroups = new List<FieldServiceGroup> { new FieldServiceGroup() { ID = -100, Name = filterText } };

                if (separateByGroup)
                {
                    // With separation, each group in this list is visited and takes only persons
                    // whose FieldServiceGroupID equals its ID, so persons matching no listed group
                    // are not printed.
                    fieldServiceGroups = this.JWSchedulerDataObject.FieldServiceGroupsListWithUnassigned;
                }

                Paragraph gaPara;
                foreach (FieldServiceGroup group in fieldServiceGroups)
                {
                    List<Person> groupPersons = new List<Person>();

                    if (separateByGroup)
                    {
                        // Separated groups are sorted by FullNameReverse; the unseparated case
                        // keeps the caller's order.
                        groupPersons = persons.Where(x => x.FieldServiceGroupID == group.ID).OrderBy(x => x.FullNameReverse).ToList();
                    }
                    else
                    {
                        groupPersons = persons;
                    }

                    // Groups with nobody in them are skipped entirely, so they get no heading.
                    if (groupPersons.Count() == 0)
                        continue;

                    // Only the first group in the list writes into the template's second
                    // paragraph; later groups get new paragraphs at the end of the first section.
                    // If the first group is empty and skipped, the template paragraph is left as
                    // it was and the next group starts a new paragraph.
                    if (group == fieldServiceGroups.FirstOrDefault())
                    {
                        gaPara = document.Sections[0].Paragraphs[1];
                    }
                    else
                    {
                        gaPara = document.Sections[0].AddParagraph();
                    }

                    gaPara.Format.HorizontalAlignment = Spire.Doc.Documents.HorizontalAlignment.Left;

                    // Group heading is bold, single underline, 8 point; every person of the group
                    // is appended to this same paragraph.
                    var gRange = gaPara.AppendText($"{group.Name}");
                    gRange.CharacterFormat.Bold = true;
                    gRange.CharacterFormat.UnderlineStyle = UnderlineStyle.Single;
                    gRange.CharacterFormat.FontSize = 8f;

                    // List with the sorted publishers to add on to report
                    List<Person> sortedFamilyPublishers = new List<Person>();

                    // Builds the print order. Without family grouping it is the group order. With
                    // it, a family head is followed at once by its family members found in the
                    // group, ordered by DOB, and those members are skipped when the loop reaches
                    // them. A member whose head is in the group but comes before the head is
                    // passed over here and added later with the head. Persons with no family, or
                    // whose head is absent from the group, keep their own place.
                    foreach (Person person in groupPersons)
                    {
                        // Safety check in case this person is already added because of the sorting
                        if (sortedFamilyPublishers.Any(x => x.PersonID == person.PersonID))
                            continue;

                        // Sort by Family grouping if the setting is on
                        if (groupByFamily)
                        {
                            if (person.FamilyHead)
                            {
                                sortedFamilyPublishers.Add(person);

                                // Add all the publishers of the family
                                foreach (Person familyPerson in groupPersons.Where(x => x.FamilyID > 0 && x.FamilyID == person.FamilyID).OrderBy(x => x.DOB))
                                {
                                    if (!sortedFamilyPublishers.Any(x => x.PersonID == familyPerson.PersonID))
                                    {
                                        sortedFamilyPublishers.Add(familyPerson);
                                    }
                                }
                                continue;
                            }
                            else if (person.FamilyID <= 0)
                            {
                                sortedFamilyPublishers.Add(person);
                            }
                            else if (person.FamilyID > 0 && !groupPersons.Any(x => x.FamilyHead && x.FamilyID == person.FamilyID)) // Safety check to make sure the family head is not actually in the filtered list
                            {
                                sortedFamilyPublishers.Add(person);
                            }
                        }
                        else
                        {
                            sortedFamilyPublishers.Add(person);
                        }
                    }

                    // Loop through all the sorted family publishers and add them on to report
                    foreach (Person person in sortedFamilyPublishers)
                    {
                        this.JWSchedulerDataObject.CurrentProgress += personProgress;

                        string personName = "";

                        // A nameFormat other than these three leaves the name empty, though the
                        // line break and bold run are still added.
                        if (nameFormat == NameFormats.FirstMiddleLastName)
                        {
                            personName += person.FullName;
                        }
                        else if (nameFormat == NameFormats.LastFirstMiddleName)
                        {
                            personName += person.FullNameReverseWithMiddleComma;
                        }
                        else if (nameFormat == NameFormats.DisplayName)
                        {
                            personName += person.DisplayName;
                        }

                        // Append person name
                        var pars = gaPara.AppendText($"\u000B" + personName);
                        pars.CharacterFormat.Bold = true;
                        pars.CharacterFormat.FontSize = 8f;

                        // Append all the person information
                        string personInfo = $" | ";

                        if (includeAddresses)
                        {
                            // Line breaks inside the address become spaces so it stays on one
                            // line, and a period and space close it.
                            string personAddress = person.Address.Replace('\r', ' ').Replace('\n', ' ') + ". ";

                            // For a family member with LinkAddressToFamily set, the family head's
                            // address replaces the person's own; if no head is found, the person's
                            // own address is kept.
                            if (person.LinkAddressToFamily && !person.FamilyHead)
                            {
                                Person personFamilyHead = this.JWSchedulerDataObject.GetFamilyHead(person);
                                if (personFamilyHead != null)
                                {
                                    personAddress = personFamilyHead.Address.Replace('\r', ' ').Replace('\n', ' ') + ". ";
                                }
                            }

                            personInfo += personAddress;
                        }

                        if (!string.IsNullOrWhiteSpace(person.PhoneHome))
                        {
                            personInfo += $"{person.PhoneHome} {this.JWSchedulerDataObject.CongregationLanguageUI.HomePhoneAbbreviation} ";
                        }

                        if (!string.IsNullOrWhiteSpace(person.PhoneCell))
                        {
                            personInfo += $"{person.PhoneCell} {this.JWSchedulerDataObject.CongregationLanguageUI.MobilePhoneAbbreviation} ";
                        }

                        if (!string.IsNullOrWhiteSpace(person.PhoneWork))
                        {
                            personInfo += $"{person.PhoneWork} {this.JWSchedulerDataObject.CongregationLanguageUI.WorkPhoneAbbreviation} ";
                        }

                        if (!string.IsNullOrWhiteSpace(person.Email))
                        {
                            personInfo += $"{person.Email} ";
                        }

                        // A deferred query, so Count() and Last() below each run it again over all
                        // emergency contacts; contacts are numbered from 1 in Order sequence.
                        var emergencyContacts = this.JWSchedulerDataObject.EmergencyContacts.Where(x => x.PersonID == person.PersonID).OrderBy(x => x.Order);
                        int line = 1;

                        // The opening bracket and abbreviation are written only when there is at
                        // least one contact; otherwise personInfo keeps its trailing space and
                        // gets no bracket.
                        if (emergencyContacts.Count() > 0)
                        {
                            personInfo += $"({this.JWSchedulerDataObject.CongregationLanguageUI.EmergencyContactAbbreviation} ";
                        }

                        // Trace with two contacts and showFirstEmergencyContactOnly off: "(abbr 1:
                        // A (rel) details| 2: B (rel) details)". With it on, contact 1 takes the
                        // else branch and closes the bracket, and the loop stops when line reaches
                        // 2.
                        foreach (EmergencyContact emergencyContact in emergencyContacts)
                        {
                            if (showFirstEmergencyContactOnly)
                            {
                                if (line > 1)
                                {
                                    break;
                                }
                            }

                            personInfo += $"{line}: " + GetEmergencyContactName(emergencyContact, nameFormat) + " " + GetEmergencyContactText(emergencyContact, includeAddresses);

                            // Last() is compared by reference, so the bracket closes after the
                            // final contact. Trim also drops the leading space of the " | " start,
                            // not only the trailing space, before ")" is added.
                            if (!showFirstEmergencyContactOnly && emergencyContact != emergencyContacts.Last())
                            {
                                personInfo += $"| ";
                            }
                            else
                            {
                                personInfo = personInfo.Trim();
                                personInfo += ")";
                            }

                            line++;
                        }

                        var info = gaPara.AppendText($"{personInfo}");
                        info.CharacterFormat.FontSize = 8f;
                    }
                }

                // Word, PDF and XPS save the whole document.
                if (fileFormat == ReportFileFormats.Word)
                {
                    document.SaveToFile(outputFile, FileFormat.Docx);
                }
                else if (fileFormat == ReportFileFormats.PDF)
                {
                    document.SaveToFile(outputFile, FileFormat.PDF);
                }
                else if (fileFormat == ReportFileFormats.XPS)
                {
                    document.SaveToFile(outputFile, FileFormat.XPS);
                }
                else if (fileFormat == ReportFileFormats.Image)
                {
                    // Image output renders only page index 0 as a metafile and writes it as PNG,
                    // so later pages are not in the file.
                    System.Drawing.Image img = document.SaveToImages(0, ImageType.Metafile);
                    img.Save(outputFile, System.Drawing.Imaging.ImageFormat.Png);
                }

                // Reached only when nothing above threw; the catch blocks return without closing
                // the document.
                document.Close();

                return true;
            }
            catch (IOException)
            {
                // An IOException from loading or saving shows a message; Dispatcher.Invoke runs
                // the dialog on the UI thread and waits until it is closed.
                Application.Current.Dispatcher.Invoke(new Action(() => this.ShowFileAlreadyOpenError()));

                return false;
            }
            catch (Exception ex)
            {
                var st = new StackTrace(ex, true);
                // Frames of an exception's stack trace run from the throw point outward, so the
                // last frame is this method and the number is the line here that was executing. It
                // reads 0 when no symbol file is available.
                var line = st.GetFrame(st.FrameCount - 1).GetFileLineNumber();
                Application.Current.Dispatcher.Invoke(new Action(() => new CustomErrorLargeView($"SaveSchedule() - Line: {line}" + Environment.NewLine + ex.ToString()) { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog()));

                return false;
            }
        }

        /// <summary>
        /// Name part of a contact. A congregation member (CongregationPersonID not 0) is looked up
        /// in PersonsListHere and formatted with the report's name format, while an outside contact
        /// uses its stored Name. Both add the relationship in brackets, as "Name (Relationship)". A
        /// member ID that matches nobody gives an empty string, without the relationship.
        /// </summary>
        private string GetEmergencyContactName(EmergencyContact emergencyContact, NameFormats nameFormat)
        {
            if (emergencyContact.CongregationPersonID != 0)
            {
                Person conPerson = this.JWSchedulerDataObject.PersonsListHere.FirstOrDefault(x => x.PersonID == emergencyContact.CongregationPersonID);

                if (conPerson != null)
                {
                    string emContactText = "";

                    if (nameFormat == NameFormats.FirstMiddleLastName)
                    {
                        emContactText += conPerson.FullName;
                    }
                    else if (nameFormat == NameFormats.LastFirstMiddleName)
                    {
                        emContactText += conPerson.FullNameReverseWithMiddleComma;
                    }
                    else if (nameFormat == NameFormats.DisplayName)
                    {
                        emContactText += conPerson.DisplayName;
                    }

                    return emContactText + $" ({emergencyContact.Relationship})";
                }
            }
            else
            {
                return emergencyContact.Name + $" ({emergencyContact.Relationship})";
            }

            return "";
        }

        /// <summary>
        /// Details for one emergency contact. For a member, they come from that person's record in
        /// the order address, mobile, home, work, email, each abbreviation after its number; an
        /// unknown member ID yields an empty string. The address is added only when
        /// includeAddresses is set and has text, with line breaks turned into spaces.
        /// </summary>
        private string GetEmergencyContactText(EmergencyContact emergencyContact, bool includeAddresses)
        {
            string text = "";

            if (emergencyContact.CongregationPersonID != 0)
            {
                Person conPerson = this.JWSchedulerDataObject.PersonsListHere.FirstOrDefault(x => x.PersonID == emergencyContact.CongregationPersonID);

                if (conPerson != null)
                {
                    if (includeAddresses && !string.IsNullOrWhiteSpace(conPerson.Address))
                    {
                        text += conPerson.Address.Replace('\r', ' ').Replace('\n', ' ') + ". ";
                    }

                    if (!string.IsNullOrWhiteSpace(conPerson.PhoneCell))
                    {
                        text += conPerson.PhoneCell + $" {this.JWSchedulerDataObject.CongregationLanguageUI.MobilePhoneAbbreviation} ";
                    }

                    if (!string.IsNullOrWhiteSpace(conPerson.PhoneHome))
                    {
                        text += conPerson.PhoneHome + $" {this.JWSchedulerDataObject.CongregationLanguageUI.HomePhoneAbbreviation} ";
                    }

                    if (!string.IsNullOrWhiteSpace(conPerson.PhoneWork))
                    {
                        text += conPerson.PhoneWork + $" {this.JWSchedulerDataObject.CongregationLanguageUI.WorkPhoneAbbreviation} ";
                    }

                    if (!string.IsNullOrWhiteSpace(conPerson.Email))
                    {
                        text += conPerson.Email + $" ";
                    }
                }
            }
            else
            {
                if (includeAddresses && !string.IsNullOrWhiteSpace(emergencyContact.Address))
                {
                    text += emergencyContact.Address.Replace('\r', ' ').Replace('\n', ' ') + ". ";
                }

                // For outside contacts the abbreviation comes before the number with no space
                // between, and there is no work number.
                if (!string.IsNullOrWhiteSpace(emergencyContact.Mobile))
                {
                    text += $"{this.JWSchedulerDataObject.CongregationLanguageUI.MobilePhoneAbbreviation}" + emergencyContact.Mobile + " ";
                }

                if (!string.IsNullOrWhiteSpace(emergencyContact.Phone))
                {
                    text += $"{this.JWSchedulerDataObject.CongregationLanguageUI.HomePhoneAbbreviation}" + emergencyContact.Phone + " ";
                }

                if (!string.IsNullOrWhiteSpace(emergencyContact.Email))
                {
                    text += emergencyContact.Email + " ";
                }
            }

            return text;
        }

        /// <summary>
        /// Shows the localized program message as a modal dialog owned by the main window; called
        /// through the dispatcher from the IOException handler.
        /// </summary>
        private void ShowFileAlreadyOpenError()
        {
            new CustomErrorView(this.JWSchedulerDataObject.ProgramUI.FileAlreadyExistsPleaseClose) { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog();
        }
    }
}
