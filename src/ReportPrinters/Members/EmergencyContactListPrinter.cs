/*
 * Builds an emergency contact list from a Word template with Spire.Doc and saves it as Word, PDF,
 * XPS or a PNG of the first page. SaveSchedule covers either one pseudo-group named by the filter
 * text or every field service group. For each group it orders the members, optionally grouping
 * them by family, fills the template placeholders and writes one table row per member. Each row
 * holds the member's own contacts, the other family members' contacts and the member's emergency
 * contacts, which the two private helpers format. Progress goes to the shared data object's
 * CurrentProgress, and the IDs of group overseers are collected and returned.
 */
using JW_Scheduler.Helpers;
using JW_Scheduler.UI_Objects;
using static JW_Scheduler.UI_Objects.Enums;
using JW_Scheduler.Models;
using JW_Scheduler.Views.OtherViews;
using Spire.Doc;
using Spire.Doc.Documents;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;

namespace JW_Scheduler.ReportPrinters.Members
{
    internal class EmergencyContactListPrinter
    {
        /// <summary>
        /// Shared data object that supplies member, family, group and emergency contact lists,
        /// localized labels and settings, and receives progress updates.
        /// </summary>
        private readonly JWSchedulerDataObject JWSchedulerDataObject;

        public EmergencyContactListPrinter(JWSchedulerDataObject jwSchedulerDataObject)
        {
            JWSchedulerDataObject = jwSchedulerDataObject;
        }

        /// <summary>
        /// Returns true with the collected IDs on success, or false if an exception is caught. In
        /// individual mode the outputFile argument is replaced per group by a path in the
        /// attachments folder, so the caller's path is only used for the combined file.
        /// </summary>
        public (bool successfullySaved, List<string> attachedFileIDs) SaveSchedule(List<Member> members, string filterText, bool separateByGroup, bool groupByFamily, bool sendIndividually, string templateFilePath, string outputFile, ReportFileFormats fileFormat)
        {
            var attachedFileIDs = new List<string>();
            try
            {
                JWSchedulerDataObject.CurrentProgress = 0;
                // Each written row adds this share of 100 to the progress. For example, 4 members
                // give 25 per row. With no members this is double division and yields infinity
                // rather than throwing, but no row is then written.
                var memberPortion = (100 / (double)members.Count());

                var doc = new Document();
                doc.LoadFromFile(templateFilePath);

                // A single pseudo-group whose name is the filter text, so the <FILTER> placeholder
                // shows the filter. In group mode it is swapped for the full group list.
                var groupsList = new List<FieldServiceGroup> { new FieldServiceGroup { ID = -100, Name = filterText } };
                if (separateByGroup)
                {
                    groupsList = JWSchedulerDataObject.FieldServiceGroupsList;
                }

                // docCreated stays true until the first non-empty group is written. sectionCount
                // is the index of the section the current group fills.
                var docCreated = true;
                var sectionCount = 0;
                foreach (var group in groupsList)
                {
                    var memberList = new List<Member>();

                    Member groupOverseer = null;
                    if (separateByGroup)
                    {
                        // Searches the whole member list, not only the passed members, and takes
                        // the first Overseer or Servant in list order; neither role is preferred.
                        groupOverseer = JWSchedulerDataObject.MembersListHere.FirstOrDefault(x => x.FieldServiceGroupID == group.ID && (x.GroupResponsibility == GroupResponsibilities.Overseer || x.GroupResponsibility == GroupResponsibilities.Servant));
                        // The ID is congregation ID, dash, member ID; for example, 12 and 345 give
                        // "12-345". In individual mode it is only added when the group has
                        // selected members.
                        if (groupOverseer != null && (!sendIndividually || members.Any(x => x.FieldServiceGroupID == group.ID)))
                            attachedFileIDs.Add(JWSchedulerDataObject.Congregation.ID + "-" + groupOverseer.MemberID);

                        // Only members whose group ID matches a listed group appear in group mode,
                        // sorted by reversed full name. Without group mode the caller's order is
                        // kept.
                        memberList = members.Where(x => x.FieldServiceGroupID == group.ID).OrderBy(x => x.FullNameReverse).ToList();
                    }
                    else
                    {
                        memberList = members;
                    }

                    // Empty groups are skipped before the document is touched, so they add no
                    // section, no file and no sectionCount step.
                    if (memberList.Count == 0)
                        continue;

                    // tempList is the final row order, and the duplicate check below keeps each
                    // member to one row.
                    var tempList = new List<Member>();
                    foreach (var member in memberList)
                    {
                        if (!tempList.Any(x => x.MemberID == member.MemberID))
                        {
                            // With family grouping, a non-head whose head is in the list is
                            // skipped at their own position and placed after the head when the
                            // head is reached.
                            if (groupByFamily)
                            {
                                if (member.FamilyHead)
                                {
                                    tempList.Add(member);
                                    // The head also matches this query but is already in tempList.
                                    // The other family members follow the head ordered by date of
                                    // birth.
                                    foreach (var familyMember in memberList.Where(x => x.FamilyID > 0 && x.FamilyID == member.FamilyID).OrderBy(x => x.DOB))
                                    {
                                        if (!tempList.Any(x => x.MemberID == familyMember.MemberID))
                                        {
                                            tempList.Add(familyMember);
                                        }
                                    }
                                }
                                else if (member.FamilyID <= 0)
                                {
                                    // Members with no family keep their own position.
                                    tempList.Add(member);
                                }
                                else if (member.FamilyID > 0 && !memberList.Any(x => x.FamilyHead && x.FamilyID == member.FamilyID))
                                {
                                    // Members whose family head is not in this list would
                                    // otherwise never be placed, so they appear at their own
                                    // position.
                                    tempList.Add(member);
                                }
                            }
                            else
                            {
                                tempList.Add(member);
                            }
                        }
                    }

                    // The first written group, and every group in individual mode, starts from a
                    // fresh load of the template with the section index reset to 0.
                    if (docCreated || sendIndividually)
                    {
                        doc.LoadFromFile(templateFilePath);
                        sectionCount = 0;
                        docCreated = false;
                    }
                    else if (sectionCount > 0)
                    {
                        // Later groups in the combined file append another copy of the template,
                        // and the code expects that copy to be section sectionCount.
                        doc.InsertTextFromFile(templateFilePath, Spire.Doc.FileFormat.Docx2010);
                    }

                    // The replacements are case-sensitive and whole-word and run over the whole
                    // document. Earlier sections no longer contain the placeholders, so only the
                    // newly added copy changes.
                    doc.Replace("<REPORT_NAME>", JWSchedulerDataObject.CongregationLanguageUI.EmergencyContactList, true, true);
                    doc.Replace("<CONGREGATION_NAME>", JWSchedulerDataObject.Congregation.Name, true, true);
                    doc.Replace("<FILTER>", group.Name, true, true);
                    // The circuit overseer line is filled only when both the name and the contact
                    // are non-blank; otherwise the placeholder is cleared.
                    var cong_coText = "";
                    if (!String.IsNullOrWhiteSpace(JWSchedulerDataObject.Congregation.CircuitOverseerName) && !String.IsNullOrWhiteSpace(JWSchedulerDataObject.Congregation.CircuitOverseerContact))
                    {
                        cong_coText = JWSchedulerDataObject.CongregationLanguageUI.CircuitOverseer + ": " +
                            JWSchedulerDataObject.Congregation.CircuitOverseerName + " " + JWSchedulerDataObject.Congregation.CircuitOverseerContact;
                    }
                    doc.Replace("<CO_DETAILS>", cong_coText, true, true);
                    doc.Replace("<PUBLISHER>", JWSchedulerDataObject.CongregationLanguageUI.Publisher, true, true);
                    doc.Replace("<FAMILY>", JWSchedulerDataObject.CongregationLanguageUI.Family, true, true);
                    doc.Replace("<EMERGENCY_CONTACTS>", JWSchedulerDataObject.CongregationLanguageUI.EmergencyContacts, true, true);
                    doc.Replace("<PRINTED_DATE>", JWSchedulerDataObject.CongregationLanguageUI.Printed + " " + DateTime.Now.ToString(JWSchedulerDataObject.Settings.ShortDateFormat), true, true);

                    // Uses the second table of the current section. Row 0 is never written, so
                    // members start at row 1.
                    var table = doc.Sections[sectionCount].Tables[1] as Table;

                    var rowCount = 1;
                    foreach (var member in tempList)
                    {
                        JWSchedulerDataObject.CurrentProgress += memberPortion;

                        // Non-positive family IDs never match, so members without a family get no
                        // family block.
                        var family = JWSchedulerDataObject.Families.FirstOrDefault(x => x.ID > 0 && x.ID == member.FamilyID);

                        var publisher = member.FullNameReverseComma;
                        // Line breaks in the address become spaces so it fits in one paragraph.
                        var address = member.Address.Replace(Environment.NewLine, " ");
                        var contact = "";
                        var otherContacts = "";
                        // This query is deferred, so it is re-evaluated each time it is
                        // enumerated, including each First() call below.
                        var emergencyContacts = from eC in JWSchedulerDataObject.EmergencyContacts
                                                where eC.MemberID == member.MemberID
                                                orderby eC.Order
                                                select eC;

                        // Address
                        if (member.LinkAddressToFamily && !member.FamilyHead)
                        {
                            // A non-head with a family-linked address shows the head's address. If
                            // no head is found, the member's own address stays.
                            var famHead = JWSchedulerDataObject.GetFamilyHead(member);
                            if (famHead != null)
                            {
                                address = famHead.Address.Replace(Environment.NewLine, " ");
                            }
                        }

                        // Contacts
                        if (member.PhoneHome != "")
                            contact += JWSchedulerDataObject.CongregationLanguageUI.Home + ": " + member.PhoneHome + " ";
                        // Each non-empty field is appended as label, colon, value and a space,
                        // giving text such as "Home: x Mobile: y " with a trailing space.
                        if (member.PhoneCell != "")
                            contact += JWSchedulerDataObject.CongregationLanguageUI.Mobile + ": " + member.PhoneCell + " ";
                        if (member.PhoneWork != "")
                            contact += JWSchedulerDataObject.CongregationLanguageUI.Work + ": " + member.PhoneWork + " ";
                        if (member.Email != "")
                            contact += JWSchedulerDataObject.CongregationLanguageUI.Email + ": " + member.Email + " ";

                        // Family Members
                        if (family != null)
                        {
                            // The family name comes first, followed by every other member of the
                            // family from the full Members collection, whether or not they were
                            // selected.
                            otherContacts += family.Name + Environment.NewLine;
                            // Ordering by FamilyHead puts false before true, so non-heads come
                            // first by date of birth and the head is listed last.
                            var members_filtered = from m in JWSchedulerDataObject.Members
                                                   where m.FamilyID > 0 && m.FamilyID == member.FamilyID && m.ID != member.ID
                                                   orderby m.FamilyHead, m.DOB
                                                   select m;

                            foreach (var m_fam in members_filtered)
                            {
                                otherContacts += m_fam.FullNameReverseComma + Environment.NewLine;
                                if (m_fam.PhoneHome != "")
                                    otherContacts += JWSchedulerDataObject.CongregationLanguageUI.Home + ": " + m_fam.PhoneHome + " ";
                                if (m_fam.PhoneCell != "")
                                    otherContacts += JWSchedulerDataObject.CongregationLanguageUI.Mobile + ": " + m_fam.PhoneCell + " ";
                                if (m_fam.PhoneWork != "")
                                    otherContacts += JWSchedulerDataObject.CongregationLanguageUI.Work + ": " + m_fam.PhoneWork + " ";
                                if (m_fam.Email != "")
                                    otherContacts += JWSchedulerDataObject.CongregationLanguageUI.Email + ": " + m_fam.Email + " ";

                                // Compares against the query's last item, which re-runs the query,
                                // so that no blank line follows the final family member.
                                if (m_fam != members_filtered.Last())
                                {
                                    otherContacts += Environment.NewLine;
                                }
                            }
                        }



                        // The first member writes into the paragraphs of the template's existing
                        // row. Later members get a new row that copies the formatting and is
                        // filled by adding paragraphs.
                        if (rowCount == 1)
                        {
                            // Publisher name in bold, then address and contacts as separate
                            // paragraphs in the first cell.
                            var para = ((Body)table.Rows[rowCount].Cells[0]).Paragraphs[0];
                            para.AppendText(publisher).CharacterFormat.Bold = true;
                            para = ((Body)table.Rows[rowCount].Cells[0]).AddParagraph();
                            para.Text = address;
                            para = ((Body)table.Rows[rowCount].Cells[0]).AddParagraph();
                            para.Text = contact;

                            ((Body)table.Rows[rowCount].Cells[1]).Paragraphs[0].Text = otherContacts;

                            foreach (var eC in emergencyContacts)
                            {
                                // The first emergency contact reuses the cell's existing
                                // paragraph, and each later one starts a new paragraph. Every
                                // contact writes a bold name paragraph followed by a details
                                // paragraph.
                                if (eC == emergencyContacts.First())
                                {
                                    para = ((Body)table.Rows[rowCount].Cells[2]).Paragraphs[0];
                                }
                                else
                                {
                                    para = ((Body)table.Rows[rowCount].Cells[2]).AddParagraph();
                                }
                                para.AppendText(GetEmergencyContactName(eC)).CharacterFormat.Bold = true;

                                para = ((Body)table.Rows[rowCount].Cells[2]).AddParagraph();
                                para.Text = GetEmergencyContactText(eC);
                            }
                        }
                        else
                        {
                            // AddRow(true) appends a row that copies the existing formatting, and
                            // rowCount tracks its index.
                            table.AddRow(true);
                            ((Body)table.Rows[rowCount].Cells[0]).AddParagraph().AppendText(publisher).CharacterFormat.Bold = true;
                            ((Body)table.Rows[rowCount].Cells[0]).AddParagraph().Text = address;
                            ((Body)table.Rows[rowCount].Cells[0]).AddParagraph().Text = contact;

                            ((Body)table.Rows[rowCount].Cells[1]).AddParagraph().Text = otherContacts;

                            foreach (var eC in emergencyContacts)
                            {
                                ((Body)table.Rows[rowCount].Cells[2]).AddParagraph().AppendText(GetEmergencyContactName(eC)).CharacterFormat.Bold = true;

                                ((Body)table.Rows[rowCount].Cells[2]).AddParagraph().Text = GetEmergencyContactText(eC);
                            }
                        }
                        rowCount++;
                    }

                    // In individual mode a group is only saved when it has an overseer or servant.
                    // The document is then closed, and the next group reloads the template because
                    // sendIndividually forces a fresh load.
                    if (sendIndividually)
                    {
                        // Save each Group/Overseer to their own file.
                        if (groupOverseer != null)
                        {
                            // The file name combines the overseer's ID, the group name, the report
                            // title and the format's extension, cleaned for use as a file name.
                            var fileName = HelperMethods.CleanFileName(groupOverseer.ID + "_" + group.Name + " " + JWSchedulerDataObject.CongregationLanguageUI.EmergencyContactList + HelperMethods.GetAttachmentExtension(fileFormat));
                            outputFile = ProgramConstants.ATTACHMENTS_FOLDER + fileName;
                            if (fileFormat == ReportFileFormats.Word)
                                doc.SaveToFile(outputFile, Spire.Doc.FileFormat.Docx2010);
                            else if (fileFormat == ReportFileFormats.PDF)
                                doc.SaveToFile(outputFile, Spire.Doc.FileFormat.PDF);
                            else if (fileFormat == ReportFileFormats.XPS)
                                doc.SaveToFile(outputFile, Spire.Doc.FileFormat.XPS);
                            else if (fileFormat == ReportFileFormats.Image)
                            {
                                // The image format renders only page 0 and saves it as PNG.
                                var image = doc.SaveToImages(0, ImageType.Bitmap);
                                image.Save(outputFile, System.Drawing.Imaging.ImageFormat.Png);
                            }
                        }
                        doc.Close();
                    }
                    // Moves on to the section index that the next group's template copy will
                    // occupy.
                    sectionCount++;
                }

                // Save all Groups to one file.
                if (!sendIndividually)
                {
                    // The combined report is saved once, to the caller's outputFile.
                    if (fileFormat == ReportFileFormats.Word)
                        doc.SaveToFile(outputFile, Spire.Doc.FileFormat.Docx2010);
                    else if (fileFormat == ReportFileFormats.PDF)
                        doc.SaveToFile(outputFile, Spire.Doc.FileFormat.PDF);
                    else if (fileFormat == ReportFileFormats.XPS)
                        doc.SaveToFile(outputFile, Spire.Doc.FileFormat.XPS);
                    else if (fileFormat == ReportFileFormats.Image)
                    {
                        var image = doc.SaveToImages(0, ImageType.Bitmap);
                        image.Save(outputFile, System.Drawing.Imaging.ImageFormat.Png);
                    }

                    doc.Close();
                }

                return (true, attachedFileIDs);
            }
            catch (IOException)
            {
                // Catches file errors such as a target file held open elsewhere. The dialog is
                // created through the dispatcher because WPF windows must be built on the UI
                // thread. Any IDs collected so far are still returned.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    new CustomErrorView(JWSchedulerDataObject.ProgramUI.FileAlreadyExistsPleaseClose)
                    {
                        Owner = Application.Current.MainWindow,
                        DataContext = this,
                    }.ShowDialog();
                });
                return (false, attachedFileIDs);
            }
            catch (Exception ex)
            {
                // Reads the line number from the last frame of the exception's stack trace. This
                // is 0 when no debug symbols are available.
                var line = new StackTrace(ex, true).GetFrame(new StackTrace(ex, true).FrameCount - 1).GetFileLineNumber();
                Application.Current.Dispatcher.Invoke(() =>
                {
                    new CustomErrorLargeView("SaveSchedule() - Line: " + line.ToString() + Environment.NewLine + ex.ToString())
                    {
                        Owner = Application.Current.MainWindow,
                        DataContext = this,
                    }.ShowDialog();
                });
                return (false, attachedFileIDs);
            }
        }

        /// <summary>
        /// A linked contact, meaning a non-zero CongregationMemberID, uses that member's reversed
        /// name; otherwise the contact's own name is used. Either way the relationship follows in
        /// parentheses. If the linked member is missing, the result is empty and the bold paragraph
        /// stays blank.
        /// </summary>
        private string GetEmergencyContactName(EmergencyContact emergencyContact)
        {
            if (emergencyContact.CongregationMemberID != 0)
            {
                var bethelFamilyMember = JWSchedulerDataObject.MembersListHere.FirstOrDefault(x => x.MemberID == emergencyContact.CongregationMemberID);
                if (bethelFamilyMember != null)
                {
                    return bethelFamilyMember.FullNameReverseComma + " (" + emergencyContact.Relationship + ")";
                }
            }
            else
            {
                return emergencyContact.Name + " (" + emergencyContact.Relationship + ")";
            }
            return "";
        }

        /// <summary>
        /// A linked contact shows the member's address, home, mobile, work phone and email, plus
        /// the contact's own notes. An unlinked contact uses its own address, mobile, phone and
        /// email. The address ends its own line and the notes start a new one. A linked member that
        /// cannot be found yields an empty string.
        /// </summary>
        private string GetEmergencyContactText(EmergencyContact emergencyContact)
        {
            var contactText = "";
            if (emergencyContact.CongregationMemberID != 0)
            {
                var bethelFamilyMember = JWSchedulerDataObject.MembersListHere.FirstOrDefault(x => x.MemberID == emergencyContact.CongregationMemberID);
                if (bethelFamilyMember != null)
                {
                    if (bethelFamilyMember.Address != "")
                        contactText += bethelFamilyMember.Address.Replace(Environment.NewLine, " ") + Environment.NewLine;

                    if (bethelFamilyMember.PhoneHome != "")
                        contactText += JWSchedulerDataObject.CongregationLanguageUI.Home + ": " + bethelFamilyMember.PhoneHome + " ";
                    if (bethelFamilyMember.PhoneCell != "")
                        contactText += JWSchedulerDataObject.CongregationLanguageUI.Mobile + ": " + bethelFamilyMember.PhoneCell + " ";
                    if (bethelFamilyMember.PhoneWork != "")
                        contactText += JWSchedulerDataObject.CongregationLanguageUI.Work + ": " + bethelFamilyMember.PhoneWork + " ";
                    if (bethelFamilyMember.Email != "")
                        contactText += JWSchedulerDataObject.CongregationLanguageUI.Email + ": " + bethelFamilyMember.Email + " ";

                    if (emergencyContact.Notes != "")
                        contactText += Environment.NewLine + emergencyContact.Notes;
                }
            }
            else
            {
                if (emergencyContact.Address != "")
                    contactText += emergencyContact.Address.Replace(Environment.NewLine, " ") + Environment.NewLine;

                if (emergencyContact.Mobile != "")
                    contactText += JWSchedulerDataObject.CongregationLanguageUI.Mobile + ": " + emergencyContact.Mobile + " ";
                if (emergencyContact.Phone != "")
                    contactText += JWSchedulerDataObject.CongregationLanguageUI.Phone + ": " + emergencyContact.Phone + " ";
                if (emergencyContact.Email != "")
                    contactText += JWSchedulerDataObject.CongregationLanguageUI.Email + ": " + emergencyContact.Email + " ";

                if (emergencyContact.Notes != "")
                    contactText += Environment.NewLine + emergencyContact.Notes;
            }

            return contactText;
        }
    }
}
