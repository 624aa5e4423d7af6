/*
 * Builds an emergency contact list report from a Word template with the Spire.Doc library, either
 * as one file for all selected persons or as one file per field service group. SaveSchedule walks
 * the chosen groups, orders each group's persons (optionally placing family members after their
 * family head), copies the template for each group, fills its placeholders and appends one table
 * row per person. GetEmergencyContactName and GetEmergencyContactText build the emergency contact
 * column from either a linked congregation member or the contact's own stored fields. All lookups,
 * label texts and progress reporting go through the shared JWSchedulerDataObject.
 */
using Spire.Doc;
using Spire.Doc.Documents;
using Spire.Doc.Fields;
using JW_Scheduler.Models;
using JW_Scheduler.UI_Objects;
using static JW_Scheduler.UI_Objects.Enums;
using JW_Scheduler.Views.OtherViews;
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows;
using JW_Scheduler.Helpers;
using System.Diagnostics;

namespace JW_Scheduler.ReportPrinters.Persons
{
    /// <summary>
    /// Holds no state of its own beyond the data object, so one instance can print repeatedly; each
    /// SaveSchedule call starts its progress from zero.
    /// </summary>
    class EmergencyContactListPrinter
    {
        /// <summary>
        /// Source of persons, families, groups, emergency contacts, label texts and settings, and
        /// the target of progress updates; every method here reads from it.
        /// </summary>
        private readonly JWSchedulerDataObject JWSchedulerDataObject;

        public EmergencyContactListPrinter(JWSchedulerDataObject jwSchedulerDataObject)
        {
            JWSchedulerDataObject = jwSchedulerDataObject;
        }

        /// <summary>
        /// Returns whether the report was written, plus keys of the form "congregationID-personID"
        /// for the group overseers found. For example, congregation 7 and overseer person 42 give
        /// "7-42". When sendIndividually is true, outputFile is ignored and each group is saved to
        /// the attachments folder instead. On failure the keys gathered so far are still returned.
        /// </summary>
        public (bool success, List<string> individuals) SaveSchedule(List<Person> persons, string filterText, NameFormats nameFormat, bool separateByGroup, bool groupByFamily, bool sendIndividually, string templateFilePath, string outputFile, ReportFileFormats fileFormat)
        {
            List<string> individuals = new();
            try
            {
                JWSchedulerDataObject.CurrentProgress = 0;

                // Each printed person advances progress by this step. Progress reaches 100 only if
                // every entry of persons is printed exactly once. An empty list gives an infinite
                // step, but then no row is printed, so the step is never added.
                double progressIteration = 100D / persons.Count();

                // The template is loaded here and loaded again for the first printed group. If no
                // group has any persons, the untouched template is what gets saved in the combined
                // mode.
                Document document = new();
                document.LoadFromFile(templateFilePath);

                // Without group separation there is a single pseudo-group with ID -100. Its name
                // is the filter text, which later fills the <FILTER> placeholder.
                List<FieldServiceGroup> groups = new List<FieldServiceGroup>() { new() { ID = -100, Name = filterText } };
                if (separateByGroup) groups = JWSchedulerDataObject.FieldServiceGroupsListWithUnassigned;

                // firstSection marks that the template has not yet been reloaded for a printed
                // group. sectionCounter indexes the section that belongs to the current group
                // inside the document.
                bool firstSection = true;
                int sectionCounter = 0;

                foreach (FieldServiceGroup group in groups)
                {
                    List<Person> groupPersons = new List<Person>();
                    Person? overseerGroup = null;
                    if (separateByGroup)
                    {
                        // The overseer is searched in PersonsListHere, not in the persons passed
                        // in, so a group can have an overseer even when none of its members were
                        // selected. The first person with Overseer or Servant responsibility in
                        // the group wins.
                        overseerGroup = JWSchedulerDataObject.PersonsListHere.FirstOrDefault(x => x.FieldServiceGroupID == group.ID && (x.GroupResponsibility == GroupResponsibilities.Overseer || x.GroupResponsibility == GroupResponsibilities.Servant));
                        // In the per-group mode the overseer key is added only when the group has
                        // selected persons. In the combined mode it is added for every group with
                        // an overseer, including groups that end up printing nothing.
                        if (overseerGroup != null && (!sendIndividually || persons.Any(x => x.FieldServiceGroupID == group.ID))) individuals.Add($"{JWSchedulerDataObject.Congregation.ID}-{overseerGroup.PersonID}");

                        // Within a group, persons are ordered by FullNameReverse. The combined
                        // mode below keeps the caller's order.
                        groupPersons = persons.Where(x => x.FieldServiceGroupID == group.ID)
                            .OrderBy(x => x.FullNameReverse)
                            .ToList();
                    }
                    else
                    {
                        groupPersons = persons;
                    }

                    // Groups without persons are skipped entirely: no section is added, no file is
                    // saved, and sectionCounter does not move.
                    if (groupPersons.Count != 0)
                    {
                        List<Person> printPersons = new();
                        foreach (Person person in groupPersons)
                        {
                            // printPersons is deduplicated by PersonID, because family members may
                            // already have been pulled in after their head.
                            if (!printPersons.Any(x => x.PersonID == person.PersonID))
                            {
                                //Check if no group by, add all persons
                                if (groupByFamily)
                                {
                                    //Check for family head, add after
                                    if (person.FamilyHead)
                                    {
                                        printPersons.Add(person);

                                        // Adds the head's family members from the same group,
                                        // oldest DOB first. The head matches its own FamilyID too
                                        // but is skipped by the duplicate check. A head with
                                        // FamilyID of zero or less brings in nobody. Example:
                                        // sorted [Ann (family 5), Bob (no family), Carl (head of
                                        // 5)] prints as [Bob, Carl, Ann].
                                        foreach (Person familyPerson in groupPersons.Where(x => x.FamilyID > 0 && x.FamilyID == person.FamilyID)
                                            .OrderBy(x => x.DOB))
                                        {
                                            if (!printPersons.Any(x => x.PersonID == familyPerson.PersonID))
                                            {
                                                printPersons.Add(familyPerson);
                                            }
                                        }
                                    }
                                    else if(person.FamilyID <= 0) //If not person without FamilyID, just add
                                    {
                                        printPersons.Add(person);
                                    }
                                    else if (person.FamilyID > 0 && !groupPersons.Any(x => x.FamilyHead && x.FamilyID == person.FamilyID)) //Check if this person has a FamilyID, if so, then check if family head is already added, if not just add person
                                    {
                                        printPersons.Add(person);
                                    }
                                }
                                else
                                {
                                    printPersons.Add(person);
                                }
                            }
                        }

                        #region Print Document

                        // The template is reloaded for the first printed group and, in the
                        // per-group mode, for every group, which discards the previous group's
                        // content. Resetting sectionCounter keeps the section index at zero for
                        // that fresh copy.
                        if (firstSection || sendIndividually)
                        {
                            document.LoadFromFile(templateFilePath);
                            sectionCounter = 0;
                            firstSection = false;
                        }
                        else
                        {
                            //If it's not the first section, load document
                            if (sectionCounter != 0)
                            {
                                // Appends another copy of the template for the next group. Using
                                // Sections[sectionCounter] below relies on each copy adding
                                // exactly one section. After the first printed group
                                // sectionCounter is already at least 1, so this branch always
                                // inserts.
                                document.InsertTextFromFile(templateFilePath, FileFormat.Docx);
                            }
                        }

                        // Replace works over the whole document with case-sensitive, whole-word
                        // matching. Earlier sections already had their placeholders filled, so
                        // only the newly appended copy receives this group's values.
                        document.Replace("<REPORT_NAME>", JWSchedulerDataObject.CongregationLanguageUI.EmergencyContactList, true, true);
                        document.Replace("<CONGREGATION_NAME>", JWSchedulerDataObject.Congregation.Name, true, true);

                        document.Replace("<FILTER>", group.Name, true, true);

                        string circuitOverseer = "";
                        // The circuit overseer line is filled only when both the name and the
                        // contact are non-blank. Otherwise the placeholder becomes empty.
                        if (!String.IsNullOrWhiteSpace(JWSchedulerDataObject.Congregation.CircuitOverseerName) && !String.IsNullOrWhiteSpace(JWSchedulerDataObject.Congregation.CircuitOverseerContact)) circuitOverseer = $"{JWSchedulerDataObject.Congregation.CircuitOverseerName} {JWSchedulerDataObject.Congregation.CircuitOverseerContact}";

                        document.Replace("<CIRCUIT_OVERSEER>", JWSchedulerDataObject.CongregationLanguageUI.CircuitOverseer, true, true);
                        document.Replace("<CO_DETAILS>", circuitOverseer, true, true);
                        document.Replace("<PUBLISHER>", JWSchedulerDataObject.CongregationLanguageUI.Publisher, true, true);
                        document.Replace("<FAMILY>", JWSchedulerDataObject.CongregationLanguageUI.Family, true, true);
                        document.Replace("<EMERGENCY_CONTACTS>", JWSchedulerDataObject.CongregationLanguageUI.EmergencyContacts, true, true);
                        document.Replace("<PRINTED_DATE>", $"{JWSchedulerDataObject.CongregationLanguageUI.Printed} {DateTime.Now.ToString(JWSchedulerDataObject.Settings.ShortDateFormat)}", true, true);

                        // The third table of the current section is the contact list. Row 0 is
                        // left untouched, and row 1 must already exist in the template for the
                        // first person.
                        Table tableEmergencyContactList = document.Sections[sectionCounter].Tables[2] as Table;

                        // rowIndex restarts at 1 for each group because each group has its own
                        // table.
                        int rowIndex = 1;
                        foreach (Person person in printPersons)
                        {
                            JWSchedulerDataObject.CurrentProgress += progressIteration;

                            // Family IDs of zero or less never match, so persons without a family
                            // get empty family cells.
                            Family? family = JWSchedulerDataObject.Families.FirstOrDefault(x => x.ID > 0 && x.ID == person.FamilyID);

                            #region Name

                            string name = "";

                            // Any name format other than these three leaves the name empty.
                            if (nameFormat == NameFormats.FirstLastName)
                            {
                                name += person.FullName;
                            }
                            else if (nameFormat == NameFormats.LastFirstMiddleName)
                            {
                                name += person.FullNameReverseWithMiddleComma;
                            }
                            else if (nameFormat == NameFormats.DisplayName)
                            {
                                name += person.DisplayName;
                            }

                            #endregion

                            #region Address and Contact

                            // Line breaks in addresses are flattened to spaces so that each
                            // address takes one paragraph.
                            string address = person.Address.Replace(Environment.NewLine, " ");
                            string contact = "";
                            // A non-head member whose address is linked to the family shows the
                            // family head's address. If no head is found, the member's own address
                            // stays.
                            if (person.LinkAddressToFamily && !person.FamilyHead)
                            {
                                Person? familyPerson = JWSchedulerDataObject.GetFamilyHead(person);
                                if (familyPerson != null)
                                {
                                    address = familyPerson.Address.Replace(Environment.NewLine, " ");
                                }
                            }

                            // Each phone number gets its label abbreviation and a trailing space.
                            // The email goes on a new line after the numbers.
                            if (person.PhoneHome != "")
                            {
                                contact += $"{JWSchedulerDataObject.CongregationLanguageUI.HomePhoneAbbreviation}{person.PhoneHome} ";
                            }
                            if (person.PhoneCell != "")
                            {
                                contact += $"{JWSchedulerDataObject.CongregationLanguageUI.MobilePhoneAbbreviation}{person.PhoneCell} ";
                            }
                            if (person.PhoneWork != "")
                            {
                                contact += $"{JWSchedulerDataObject.CongregationLanguageUI.WorkPhoneAbbreviation}{person.PhoneWork} ";
                            }
                            if (person.Email != "")
                            {
                                contact += $"{Environment.NewLine}{person.Email} ";
                            }

                            #endregion

                            #region Family

                            string familyHeadInfo = "";
                            string familyPersons = "";
                            if (family != null)
                            {
                                familyHeadInfo = family.Name;

                                //Get Family Info
                                List<Person> familyMembers = JWSchedulerDataObject.Persons.Where(x => x.FamilyID > 0 && x.FamilyID == person.FamilyID && x.ID != person.ID)
                                    .OrderBy(x => x.FamilyHead)
                                    .ThenBy(x => x.DOB)
                                    .ToList();
                                foreach (Person person1 in familyMembers)
                                {
                                    familyPersons += $"{person1.FullNameReverseComma}{Environment.NewLine}";

                                    if (person1.PhoneHome != "")
                                    {
                                        familyPersons += $"{JWSchedulerDataObject.CongregationLanguageUI.HomePhoneAbbreviation}{person1.PhoneHome} ";
                                    }
                                    if (person1.PhoneCell != "")
                                    {
                                        familyPersons += $"{JWSchedulerDataObject.CongregationLanguageUI.MobilePhoneAbbreviation}{person1.PhoneCell} ";
                                    }
                                    if (person1.PhoneWork != "")
                                    {
                                        familyPersons += $"{JWSchedulerDataObject.CongregationLanguageUI.WorkPhoneAbbreviation}{person1.PhoneWork} ";
                                    }
                                    if (person1.Email != "")
                                    {
                                        familyPersons += $"{Environment.NewLine}{person1.Email} ";
                                    }

                                    // A separating line break is added between members but not
                                    // after the last one, so the cell does not end with a blank
                                    // line.
                                    if (person1 != familyMembers.Last()) familyPersons += $"{Environment.NewLine}";
                                }
                            }

                            #endregion

                            // Emergency contacts are matched by PersonID and printed in their
                            // Order value.
                            var contacts = JWSchedulerDataObject.EmergencyContacts.Where(x => x.PersonID == person.PersonID)
                                .OrderBy(x => x.Order).ToList();

                            //First Person is on the First Row (Index 1)
                            if (rowIndex == 1)
                            {
                                //Name
                                Paragraph paragraph = tableEmergencyContactList.Rows[rowIndex].Cells[0].Paragraphs[0];
                                paragraph.AppendText(name).CharacterFormat.Bold = true;

                                //Address and Contact
                                paragraph = tableEmergencyContactList.Rows[rowIndex].Cells[0].AddParagraph();
                                paragraph.Text = address;
                                paragraph = tableEmergencyContactList.Rows[rowIndex].Cells[0].AddParagraph();
                                paragraph.Text = contact;

                                //Family
                                paragraph = tableEmergencyContactList.Rows[rowIndex].Cells[1].Paragraphs[0];
                                paragraph.AppendText(familyHeadInfo).CharacterFormat.Bold = true;
                                paragraph = tableEmergencyContactList.Rows[rowIndex].Cells[1].AddParagraph();
                                paragraph.Text = familyPersons;

                                //Emergency Contacts
                                foreach (EmergencyContact contactRow in contacts)
                                {
                                    // Only the first emergency contact reuses the cell's existing
                                    // paragraph; the rest start new paragraphs.
                                    if (contactRow == contacts.First())
                                    {
                                        paragraph = tableEmergencyContactList.Rows[rowIndex].Cells[2].Paragraphs[0];
                                    }
                                    else
                                    {
                                        paragraph = tableEmergencyContactList.Rows[rowIndex].Cells[2].AddParagraph();
                                    }
                                    paragraph.AppendText(GetEmergencyContactName(contactRow, nameFormat)).CharacterFormat.Bold = true;

                                    paragraph = tableEmergencyContactList.Rows[rowIndex].Cells[2].AddParagraph();
                                    paragraph.Text = GetEmergencyContactText(contactRow);
                                }
                            }
                            else
                            {
                                // Later persons get a new row that copies the formatting of the
                                // table's existing rows. All their text goes into newly added
                                // paragraphs.
                                tableEmergencyContactList.AddRow(true);

                                //Name
                                Paragraph paragraph = tableEmergencyContactList.Rows[rowIndex].Cells[0].AddParagraph();
                                paragraph.AppendText(name).CharacterFormat.Bold = true;

                                //Address and Contact
                                paragraph = tableEmergencyContactList.Rows[rowIndex].Cells[0].AddParagraph();
                                paragraph.Text = address;
                                paragraph = tableEmergencyContactList.Rows[rowIndex].Cells[0].AddParagraph();
                                paragraph.Text = contact;

                                //Family
                                paragraph = tableEmergencyContactList.Rows[rowIndex].Cells[1].AddParagraph();
                                paragraph.AppendText(familyHeadInfo).CharacterFormat.Bold = true;
                                paragraph = tableEmergencyContactList.Rows[rowIndex].Cells[1].AddParagraph();
                                paragraph.Text = familyPersons;

                                //Emergency Contacts
                                foreach (EmergencyContact contactRow in contacts)
                                {
                                    paragraph = tableEmergencyContactList.Rows[rowIndex].Cells[2].AddParagraph();
                                    paragraph.AppendText(GetEmergencyContactName(contactRow, nameFormat)).CharacterFormat.Bold = true;

                                    paragraph = tableEmergencyContactList.Rows[rowIndex].Cells[2].AddParagraph();
                                    paragraph.Text = GetEmergencyContactText(contactRow);
                                }
                            }

                            rowIndex++;
                        }

                        // Per-group files are written only when the group has an overseer.
                        // Otherwise the group's content is dropped when the document is closed and
                        // reloaded for the next group.
                        if (sendIndividually)
                        {
                            if (overseerGroup != null)
                            {
                                // The file name combines the overseer's ID, the group name, the
                                // report name and the format's extension. It is passed through
                                // CleanFileName before use.
                                var attachmentName = HelperMethods.CleanFileName($"{overseerGroup.ID}_{group.Name} {JWSchedulerDataObject.CongregationLanguageUI.EmergencyContactList}{HelperMethods.GetAttachmentExtension(fileFormat)}");
                                // The outputFile parameter is overwritten here, which is why the
                                // combined save further down is skipped in this mode.
                                outputFile = $"{ProgramConstants.ATTACHMENTS_FOLDER}{attachmentName}";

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
                                    // Only page index 0 is rendered, so an image export holds just
                                    // the first page, saved as PNG. Any file format not listed
                                    // here saves nothing.
                                    var images = document.SaveToImages(0, ImageType.Bitmap);
                                    images.Save(outputFile, ImageFormat.Png);
                                }
                            }
                            document.Close();
                        }

                        // Advances to the section the next appended template copy will occupy.
                        sectionCounter++;

                        #endregion
                    }
                }

                // In the combined mode every group's section has accumulated in one document,
                // which is saved once here to outputFile.
                if (!sendIndividually)
                {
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
                        var images = document.SaveToImages(0, ImageType.Bitmap);
                        images.Save(outputFile, ImageFormat.Png);
                    }
                    document.Close();
                }

                return (true, individuals);
            }
            catch (IOException)
            {
                // The dialog is shown through the application dispatcher, so this also works when
                // the method runs off the UI thread. Invoke waits until the dialog is closed
                // before returning false.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    new CustomErrorView(JWSchedulerDataObject.ProgramUI.FileAlreadyExistsPleaseClose) { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog();
                });
                return (false, individuals);
            }
            catch (Exception ex)
            {
                // The last frame of the exception's trace is the frame in this method, so the line
                // number points into SaveSchedule. It reads 0 when no symbol information is
                // available.
                var trace = new StackTrace(ex, true);
                var line = trace.GetFrame(trace.FrameCount - 1).GetFileLineNumber();
                Application.Current.Dispatcher.Invoke(() =>
                {
                    new CustomErrorLargeView("SaveSchedule() - Line: " + line + Environment.NewLine + ex.ToString()) { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog();
                });
                return (false, individuals);
            }
        }

        /// <summary>
        /// Formats an emergency contact's heading as name plus relationship in parentheses, such as
        /// "John Smith (Brother)". A linked congregation person is named with the chosen format.
        /// Otherwise the contact's stored Name is used.
        /// </summary>
        private string GetEmergencyContactName(EmergencyContact emergencyContact, NameFormats nameFormat)
        {
            if(emergencyContact.CongregationPersonID > 0)
            {
                // Linked contacts are resolved in PersonsListHere by PersonID. If no match is
                // found, the method falls through and returns an empty heading.
                Person? congregationPerson = JWSchedulerDataObject.PersonsListHere.FirstOrDefault(x => x.PersonID == emergencyContact.CongregationPersonID);
                if (congregationPerson != null)
                {
                    string result = "";

                    #region Name

                    if (nameFormat == NameFormats.FirstLastName)
                    {
                        result += congregationPerson.FullName;
                    }
                    else if (nameFormat == NameFormats.LastFirstMiddleName)
                    {
                        result += congregationPerson.FullNameReverseWithMiddleComma;
                    }
                    else if (nameFormat == NameFormats.DisplayName)
                    {
                        result += congregationPerson.DisplayName;
                    }

                    #endregion

                    return $"{result} ({emergencyContact.Relationship})";
                }
            }
            else
            {
                //Not a congregation person
                return $"{emergencyContact.Name} ({emergencyContact.Relationship})";
            }
            return "";
        }

        /// <summary>
        /// Builds the detail text under an emergency contact's heading: the address line, the phone
        /// numbers with labels, the email on its own line, and then the notes.
        /// </summary>
        private string GetEmergencyContactText(EmergencyContact emergencyContact)
        {
            string result = "";

            if (emergencyContact.CongregationPersonID > 0)
            {
                // If the linked person cannot be found, the result stays empty, and the contact's
                // notes are not printed either.
                Person? congregationPerson = JWSchedulerDataObject.PersonsListHere.FirstOrDefault(x => x.PersonID == emergencyContact.CongregationPersonID);
                if (congregationPerson != null)
                {
                    #region Address and Contact

                    // A non-head family member with an AddressID shows the family head's address,
                    // looked up in the full Persons list. If no head exists, no address line is
                    // written, even though the member has one.
                    if (congregationPerson.AddressID > 0 && congregationPerson.FamilyID > 0 && !congregationPerson.FamilyHead)
                    {
                        Person? congregationPersonFamilyHead = JWSchedulerDataObject.Persons.FirstOrDefault(x => x.FamilyHead && x.FamilyID == congregationPerson.FamilyID);
                        if (congregationPersonFamilyHead != null)
                        {
                            result += $"{congregationPersonFamilyHead.Address.Replace(Environment.NewLine, " ")}{Environment.NewLine}";
                        }
                    }
                    else if (congregationPerson.Address != "")
                    {
                        result += $"{congregationPerson.Address.Replace(Environment.NewLine, " ")}{Environment.NewLine}";
                    }

                    if (congregationPerson.PhoneHome != "")
                    {
                        result += $"{JWSchedulerDataObject.CongregationLanguageUI.HomePhoneAbbreviation}{congregationPerson.PhoneHome} ";
                    }
                    if (congregationPerson.PhoneCell != "")
                    {
                        result += $"{JWSchedulerDataObject.CongregationLanguageUI.MobilePhoneAbbreviation}{congregationPerson.PhoneCell} ";
                    }
                    if (congregationPerson.PhoneWork != "")
                    {
                        result += $"{JWSchedulerDataObject.CongregationLanguageUI.WorkPhoneAbbreviation}{congregationPerson.PhoneWork} ";
                    }
                    if (congregationPerson.Email != "")
                    {
                        result += $"{Environment.NewLine}{congregationPerson.Email} ";
                    }
                    
                    // Notes come from the emergency contact record itself, not from the linked
                    // person.
                    if (emergencyContact.Notes != "")
                    {
                        result += $"{Environment.NewLine}{emergencyContact.Notes}";
                    }

                    #endregion
                }
            }
            else
            {
                #region Not a congregation person

                if (emergencyContact.Address != "")
                {
                    result += $"{emergencyContact.Address.Replace(Environment.NewLine, " ")}{Environment.NewLine}";
                }

                // For contacts outside the congregation, the mobile number is listed before the
                // home phone, which is the reverse of the order used for congregation members.
                // There is no work phone.
                if (emergencyContact.Mobile != "")
                {
                    result += $"{JWSchedulerDataObject.CongregationLanguageUI.MobilePhoneAbbreviation}{emergencyContact.Mobile} ";
                }
                if (emergencyContact.Phone != "")
                {
                    result += $"{JWSchedulerDataObject.CongregationLanguageUI.HomePhoneAbbreviation}{emergencyContact.Phone} ";
                }
                if (emergencyContact.Email != "")
                {
                    result += $"{Environment.NewLine}{emergencyContact.Email} ";
                }

                if (emergencyContact.Notes != "")
                {
                    result += $"{Environment.NewLine}{emergencyContact.Notes}";
                }

                #endregion
            }
            // An empty string is returned when nothing applies, and it is written as an empty
            // paragraph under the heading.
            return result;
        }
    }
}
