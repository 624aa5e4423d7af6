/*
 * Builds a condensed emergency contact report with Spire.Doc by loading a Word template, replacing
 * its placeholder tags and appending member text, then saving it as Word, PDF, XPS or a PNG image.
 * SaveSchedule arranges members into one block headed by the filter text or into one block per
 * field service group, and can reorder each block so family members follow their family head. Each
 * member gets a bold name followed by a line of address, phones, email and numbered emergency
 * contacts, which the two private helpers format. Labels, congregation details, groups and
 * contacts come from the shared data object, and progress is written back to its CurrentProgress.
 * Failures are shown in a dialog on the UI thread and the method returns false.
 */
using Spire.Doc;
using Spire.Doc.Documents;
using Spire.Doc.Fields;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace JW_Scheduler.ReportPrinters.Members
{
    /// <summary>
    /// Holds no state besides the shared data object, and each SaveSchedule call builds its
    /// document from scratch.
    /// </summary>
    internal class EmergencyContactListCondensedPrinter
    {
        /// <summary>
        /// Shared data object that supplies localized labels, congregation details, settings,
        /// groups and emergency contacts, and receives progress updates.
        /// </summary>
        private readonly Models.JWSchedulerDataObject JWSchedulerDataObject;

        public EmergencyContactListCondensedPrinter(Models.JWSchedulerDataObject jwSchedulerDataObject)
        {
            this.JWSchedulerDataObject = jwSchedulerDataObject;
        }

        /// <summary>
        /// Returns true once the file is saved, or false after any exception has been shown to the
        /// user.
        /// </summary>
        public bool SaveSchedule(List<Models.Member> members, string filterText, bool separateByGroup, bool groupByFamily, bool includeAddresses, bool showFirstEmergencyContactOnly, string templateFilePath, string outputFile, UI_Objects.Enums.ReportFileFormats fileFormat)
        {
            try
            {
                JWSchedulerDataObject.CurrentProgress = 0;

                // Each written member adds an equal share of 100; for example, 4 members add 25
                // each.
                double progressItemIncrementionAmount = 100.00 / (double)members.Count();

                Document doc = new Document();
                // The template's first section needs at least two paragraphs, because the first
                // non-empty block is written into Paragraphs[1].
                doc.LoadFromFile(templateFilePath);

                // Replace document tags with actual progam info
                doc.Replace("<REPORT_NAME>", JWSchedulerDataObject.CongregationLanguageUI.EmergencyContactListCondensed, true, true);
                // Replace is called with case-sensitive and whole-word matching; the closing angle
                // bracket keeps a shorter tag from matching inside a longer one.
                doc.Replace("<CONGREGATION_NAME>", JWSchedulerDataObject.Congregation.Name, true, true);
                doc.Replace("<CIRCUIT_OVERSEER>", JWSchedulerDataObject.CongregationLanguageUI.CircuitOverseer, true, true);
                doc.Replace("<CIRCUIT_OVERSEER_NAME>", JWSchedulerDataObject.Congregation.CircuitOverseerName + " " + JWSchedulerDataObject.Congregation.CircuitOverseerContact, true, true);
                doc.Replace("<PRINTED_DATE>", JWSchedulerDataObject.CongregationLanguageUI.Printed + " " + DateTime.Now.ToString(JWSchedulerDataObject.Settings.ShortDateFormat), true, true);

                // The default is a single pseudo-group whose heading is the filter text; its ID is
                // never compared when groups are not separated.
                List<Models.FieldServiceGroup> groupsCollection = new List<Models.FieldServiceGroup>() { new Models.FieldServiceGroup() { ID = -100, Name = filterText } };

                if (separateByGroup)
                {
                    // Headings then appear in the order of the data object's group list.
                    groupsCollection = JWSchedulerDataObject.FieldServiceGroupsList;
                }

                foreach (var group in groupsCollection)
                {
                    List<Models.Member> filteredMembers = new List<Models.Member>();

                    if (separateByGroup)
                    {
                        // Within each group, members are sorted by reversed full name, while the
                        // unseparated path keeps the caller's order.
                        filteredMembers = members.Where(x => x.FieldServiceGroupID == group.ID).OrderBy(x => x.FullNameReverse).ToList();
                    }
                    else
                    {
                        filteredMembers = members;
                    }

                    // Empty groups are skipped before any paragraph is added, so they leave no
                    // heading.
                    if (filteredMembers.Count == 0)
                    {
                        continue;
                    }

                    //Get appropriate paragraph to add text too
                    Paragraph para;
                    // The first group in the collection writes into the template's second
                    // paragraph, and later groups append new paragraphs; if the first group is
                    // empty, that template paragraph stays unused.
                    if (group == groupsCollection.FirstOrDefault())
                    {
                        para = doc.Sections[0].Paragraphs[1];
                    }
                    else
                    {
                        para = doc.Sections[0].AddParagraph();
                    }

                    // Add group name
                    para.Format.HorizontalAlignment = HorizontalAlignment.Left;
                    TextRange tRange = para.AppendText(group.Name);
                    tRange.CharacterFormat.Bold = true;
                    tRange.CharacterFormat.UnderlineStyle = UnderlineStyle.Single;
                    tRange.CharacterFormat.FontSize = 8;

                    // Collects the print order for this block, with each MemberID at most once.
                    List<Models.Member> temp = new List<Models.Member>();
                    foreach (var member in filteredMembers)
                    {
                        // Skips members already placed, for example those added earlier right
                        // after their family head.
                        if (!temp.Any(x => x.MemberID == member.MemberID))
                        {
                            if (groupByFamily)
                            {
                                if (member.FamilyHead)
                                {
                                    temp.Add(member);
                                    // A family head is followed by filtered members sharing its
                                    // positive FamilyID, oldest DOB first; the head matches this
                                    // query too, but the Any check stops a second copy.
                                    foreach (var familyMember in filteredMembers.Where(x => x.FamilyID > 0 && x.FamilyID == member.FamilyID).OrderBy(x => x.DOB))
                                    {
                                        if (!temp.Any(x => x.MemberID == familyMember.MemberID))
                                        {
                                            temp.Add(familyMember);
                                        }
                                    }
                                }
                                else
                                {
                                    // Members without a family are printed where they fall in the
                                    // list.
                                    if (member.FamilyID <= 0)
                                    {
                                        temp.Add(member);
                                    }
                                    else if (member.FamilyID > 0 && !filteredMembers.Any(x => x.FamilyHead && x.FamilyID == member.FamilyID))
                                    {
                                        // A family member is printed in place only when their head
                                        // is not in this block; otherwise it is skipped here and
                                        // added after the head.
                                        temp.Add(member);
                                    }
                                }
                            }
                            else
                            {
                                // Without family grouping, every filtered member is kept in list
                                // order.
                                temp.Add(member);
                            }
                        }
                    }

                    // Now add the members
                    foreach (var member in temp)
                    {
                        //Increment progress
                        JWSchedulerDataObject.CurrentProgress += progressItemIncrementionAmount;

                        // Format name
                        tRange = para.AppendText("\v" + member.FullNameReverseComma);
                        // The name run starts with a vertical tab, which Word treats as a manual
                        // line break, so each member begins a new line inside the same paragraph.
                        tRange.CharacterFormat.Bold = true;
                        tRange.CharacterFormat.FontSize = 8;

                        // Format addition fileds
                        string fileRowText = " | ";
                        // The detail text begins with a pipe separator that divides it from the
                        // name.
                        if (includeAddresses)
                        {
                            // Line breaks in the address become spaces so it stays on one line;
                            // this path does no empty check, so a blank address still adds ". ".
                            string address = member.Address.Replace('\r', ' ').Replace('\n', ' ') + ". ";

                            // A non-head member whose address is linked to the family shows the
                            // head's address when the head is found, and otherwise their own.
                            if (member.LinkAddressToFamily && !member.FamilyHead)
                            {
                                var familyHead = JWSchedulerDataObject.GetFamilyHead(member);
                                if (familyHead != null)
                                {
                                    address = familyHead.Address.Replace('\r', ' ').Replace('\n', ' ') + ". ";
                                }
                            }

                            fileRowText += address;
                        }
                        // Member phones are listed home, cell, work, each followed by its
                        // localized abbreviation.
                        if (!String.IsNullOrWhiteSpace(member.PhoneHome)) { fileRowText += member.PhoneHome + " " + JWSchedulerDataObject.CongregationLanguageUI.HomePhoneAbbreviation + " "; }
                        if (!String.IsNullOrWhiteSpace(member.PhoneCell)) { fileRowText += member.PhoneCell + " " + JWSchedulerDataObject.CongregationLanguageUI.MobilePhoneAbbreviation + " "; }
                        if (!String.IsNullOrWhiteSpace(member.PhoneWork)) { fileRowText += member.PhoneWork + " " + JWSchedulerDataObject.CongregationLanguageUI.WorkPhoneAbbreviation + " "; }
                        if (!String.IsNullOrWhiteSpace(member.Email)) { fileRowText += member.Email + " "; }

                        // Now emergency contacts
                        var emergencyContacts = JWSchedulerDataObject.EmergencyContacts.Where(x => x.MemberID == member.MemberID).OrderBy(x => x.Order);
                        // Numbers the contacts from 1 in their Order sequence.
                        int cnt = 1;
                        // The opening parenthesis and label are written only when the member has
                        // at least one contact.
                        if (emergencyContacts.Count() > 0) { fileRowText += "(" + JWSchedulerDataObject.CongregationLanguageUI.EmergencyContactAbbreviation + " "; }
                        foreach (var ec in emergencyContacts)
                        {
                            // In first-only mode, the loop stops after contact 1, which has
                            // already closed the parenthesis.
                            if (showFirstEmergencyContactOnly && cnt > 1)
                            {
                                break;
                            }

                            fileRowText += cnt.ToString() + ": " + GetEmergencyContactName(ec) + " " + GetEmergencyContactText(ec, includeAddresses);
                            // Contacts are separated by "| ". After the last contact, or the only
                            // one shown in first-only mode, the row is trimmed and the parenthesis
                            // is closed, giving for example "(label 1: ... | 2: ...)".
                            if (!showFirstEmergencyContactOnly && ec != emergencyContacts.Last())
                            {
                                fileRowText += "| ";
                            }
                            else
                            {
                                fileRowText = fileRowText.Trim();
                                fileRowText += ")";
                            }

                            cnt++;
                        }

                        // Details are added as a normal-weight 8pt run in the same paragraph,
                        // right after the bold name.
                        tRange = para.AppendText(fileRowText);
                        tRange.CharacterFormat.FontSize = 8;
                    }
                }

                // Export in proper format
                if (fileFormat == UI_Objects.Enums.ReportFileFormats.Word)
                {
                    // The Word format is written as Docx.
                    doc.SaveToFile(outputFile, Spire.Doc.FileFormat.Docx);
                }
                else if (fileFormat == UI_Objects.Enums.ReportFileFormats.PDF)
                {
                    doc.SaveToFile(outputFile, Spire.Doc.FileFormat.PDF);
                }
                else if (fileFormat == UI_Objects.Enums.ReportFileFormats.XPS)
                {
                    doc.SaveToFile(outputFile, Spire.Doc.FileFormat.XPS);
                }
                else if (fileFormat == UI_Objects.Enums.ReportFileFormats.Image)
                {
                    // Only page index 0 is rendered, so a longer report yields an image of its
                    // first page only.
                    System.Drawing.Image image = doc.SaveToImages(0, ImageType.Bitmap);

                    // Save in specified paths
                    image.Save(outputFile, System.Drawing.Imaging.ImageFormat.Png);
                }

                doc.Close();

                return true;
            }
            catch (IOException)
            {
                // Open custom error window
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() => new JW_Scheduler.Views.OtherViews.CustomErrorView(JWSchedulerDataObject.ProgramUI.FileAlreadyExistsPleaseClose) { Owner = System.Windows.Application.Current.MainWindow, DataContext = this }.ShowDialog()));

                // An IOException, such as an output file held open elsewhere, shows the localized
                // close-the-file message. Dispatcher.Invoke runs the modal dialog on the UI thread
                // and blocks until it is closed.
                return false;
            }
            catch (Exception ex)
            {
                // Takes the line number from the last frame of the exception's stack trace; it is
                // 0 when no symbol information is available.
                var line = new System.Diagnostics.StackTrace(ex, true).GetFrame(new System.Diagnostics.StackTrace(ex, true).FrameCount - 1).GetFileLineNumber();

                // Open custom error window
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() => new JW_Scheduler.Views.OtherViews.CustomErrorLargeView("SaveSchedule() - Line: " + line.ToString() + Environment.NewLine + ex.ToString()) { Owner = System.Windows.Application.Current.MainWindow, DataContext = this }.ShowDialog()));

                // Any other exception is shown in full in the large error dialog before returning
                // false.
                return false;
            }
        }

        /// <summary>
        /// Returns "Name (Relationship)", using the linked member's name for congregation members
        /// and the stored Name otherwise; a linked ID with no matching member gives "".
        /// </summary>
        private string GetEmergencyContactName(Models.EmergencyContact emergencyContact)
        {
            if (emergencyContact.CongregationMemberID != 0)
            {
                // Looks the contact up in the data object's full member list rather than the
                // members parameter, so contacts outside the current filter still resolve.
                var member = JWSchedulerDataObject.MembersListHere.FirstOrDefault(x => x.MemberID == emergencyContact.CongregationMemberID);
                if (member != null)
                {
                    return member.FullNameReverseComma + " (" + emergencyContact.Relationship + ")";
                }
            }
            else
            {
                return emergencyContact.Name + " (" + emergencyContact.Relationship + ")";
            }

            return "";
        }

        /// <summary>
        /// Builds the contact's detail text with a trailing space that the caller's separator or
        /// Trim absorbs; a linked ID with no matching member gives "".
        /// </summary>
        private string GetEmergencyContactText(Models.EmergencyContact emergencyContact, bool includeAddresses)
        {
            string fileRowText = "";

            if (emergencyContact.CongregationMemberID != 0)
            {
                var member = JWSchedulerDataObject.MembersListHere.FirstOrDefault(x => x.MemberID == emergencyContact.CongregationMemberID);
                if (member != null)
                {
                    if (includeAddresses && (!String.IsNullOrWhiteSpace(member.Address))) { fileRowText += member.Address.Replace('\r', ' ').Replace('\n', ' ') + ". "; }
                    // Linked member contacts list cell before home, the reverse of the member's
                    // own row, with the abbreviation after each number.
                    if (!String.IsNullOrWhiteSpace(member.PhoneCell)) { fileRowText += member.PhoneCell + " " + JWSchedulerDataObject.CongregationLanguageUI.MobilePhoneAbbreviation + " "; }
                    if (!String.IsNullOrWhiteSpace(member.PhoneHome)) { fileRowText += member.PhoneHome + " " + JWSchedulerDataObject.CongregationLanguageUI.HomePhoneAbbreviation + " "; }
                    if (!String.IsNullOrWhiteSpace(member.PhoneWork)) { fileRowText += member.PhoneWork + " " + JWSchedulerDataObject.CongregationLanguageUI.WorkPhoneAbbreviation + " "; }
                    if (!String.IsNullOrWhiteSpace(member.Email)) { fileRowText += member.Email + " "; }
                }
            }
            else
            {
                if (includeAddresses && (!String.IsNullOrWhiteSpace(emergencyContact.Address))) { fileRowText += emergencyContact.Address.Replace('\r', ' ').Replace('\n', ' ') + ". "; }
                // For external contacts, the abbreviation comes before the number with no space
                // between them.
                if (!String.IsNullOrWhiteSpace(emergencyContact.Mobile)) { fileRowText += JWSchedulerDataObject.CongregationLanguageUI.MobilePhoneAbbreviation + emergencyContact.Mobile + " "; }
                if (!String.IsNullOrWhiteSpace(emergencyContact.Phone)) { fileRowText += JWSchedulerDataObject.CongregationLanguageUI.HomePhoneAbbreviation + emergencyContact.Phone + " "; }
                if (!String.IsNullOrWhiteSpace(emergencyContact.Email)) { fileRowText += emergencyContact.Email + " "; }
            }

            return fileRowText;
        }
    }
}
