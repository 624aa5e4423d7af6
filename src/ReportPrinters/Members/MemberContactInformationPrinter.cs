/*
 * Builds a member contact report from a Word template with Spire.Doc and saves it as Word, PDF,
 * XPS or a PNG image. SaveSchedule first picks the groups to loop through: either every field
 * service group or one group standing for the whole filtered list. For each group it filters and
 * orders the members, optionally keeping families together, then fills the template's text
 * placeholders and contact table. It then either saves one file per group or appends a fresh
 * template section for the next group. Progress goes through the shared CurrentProgress, and
 * errors are shown in dialogs on the UI thread instead of being thrown.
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

namespace JW_Scheduler.ReportPrinters.Members
{
    /// <summary>
    /// Holds only the shared data object; each SaveSchedule call builds its own Document, so report
    /// state isn't kept between calls.
    /// </summary>
    class MemberContactInformationPrinter
    {
        /// <summary>
        /// Main data object
        /// </summary>
        private readonly JWSchedulerDataObject JWSchedulerDataObject;

        /// <summary>
        /// Create an instance of the MemberContactInformationPrinter
        /// </summary>
        /// <param name="jwSchedulerDataObject"></param>
        public MemberContactInformationPrinter(JWSchedulerDataObject jwSchedulerDataObject)
        {
            JWSchedulerDataObject = jwSchedulerDataObject;
        }

        /// <summary>
        /// Store an output schedule
        /// </summary>
        /// <param name="filterText"></param>
        /// <param name="separateByGroup"></param>
        /// <param name="templateFilePath"></param>
        /// <param name="outputFile"></param>
        /// <returns></returns>
        public (bool, List<string>) SaveSchedule(List<Member> members, string filterText, bool separateByGroup, bool groupByFamily, bool sendIndividually, string templateFilePath, string outputFile, ReportFileFormats fileFormat)
        {
            // Collects one "congregationId-memberId" string per group that has both an overseer or
            // servant and at least one selected member; these identify overseers for the caller
            // and are not file paths.
            List<string> ReportFilesCreated = new List<string>();

            // Index of the document section being filled; it goes back to 0 whenever the template
            // is loaded fresh.
            int i = 0;
            // Stays true until the first group with members is written, so that group always
            // starts from a freshly loaded template.
            bool loadTemplate = true;

            try
            {
                JWSchedulerDataObject.CurrentProgress = 0;

                // Each written member advances progress by an equal share, e.g. 4 members give 25
                // per member.
                double ProgressIncrement = (100 / (double)members.Count());

                Document document = new Document();
                document.LoadFromFile(templateFilePath);

                // Without group separation there is one pseudo group. Its ID of -100 is never used
                // for filtering; only its Name is used, to put filterText into the <FILTER>
                // placeholder.
                List<FieldServiceGroup> LoopThroughFilters = new List<FieldServiceGroup>
                {
                    new FieldServiceGroup
                    {
                        ID = -100,
                        Name = filterText
                    }
                };

                if (separateByGroup)
                {
                    LoopThroughFilters = JWSchedulerDataObject.FieldServiceGroupsList;
                }

                foreach (FieldServiceGroup group in LoopThroughFilters)
                {
                    List<Member> displayOnly = new List<Member>();
                    Member TheOverseer = null;

                    if (separateByGroup)
                    {
                        // Searched in the whole member list, not just the selected members: the
                        // first member of this group whose responsibility is Overseer or Servant.
                        // In individual mode a group's file is written only when one is found.
                        TheOverseer = JWSchedulerDataObject.MembersListHere.FirstOrDefault(x => x.FieldServiceGroupID == group.ID && (x.GroupResponsibility == GroupResponsibilities.Overseer || x.GroupResponsibility == GroupResponsibilities.Servant));

                        if (TheOverseer != null && members.Any(x => x.FieldServiceGroupID == group.ID))
                        {
                            ReportFilesCreated.Add(JWSchedulerDataObject.Congregation.ID + "-" + TheOverseer.MemberID.ToString());
                        }

                        displayOnly = members.Where(x => x.FieldServiceGroupID == group.ID).OrderBy(x => x.FullNameReverse).ToList();
                    }
                    else
                    {
                        // Without separation the caller's list is used as given, including members
                        // of any group.
                        displayOnly = members;
                    }

                    if (displayOnly.Count != 0)
                    {
                        List<Member> FinalMembersList = new List<Member>();

                        foreach (Member member in displayOnly.OrderBy(x => x.FullNameReverseComma))
                        {
                            // A member already placed, as part of an earlier family head's block,
                            // is skipped so nobody is listed twice.
                            if (!FinalMembersList.Any(x => x.MemberID == member.MemberID))
                            {
                                // Make sure that families are grouped if they group by family
                                if (groupByFamily)
                                {
                                    if (member.FamilyHead)
                                    {
                                        FinalMembersList.Add(member);

                                        // The head is followed by every member of the same family
                                        // in this group, ordered by date of birth; the head
                                        // matches again but the check below skips it. Example: if
                                        // "Adams, Ann" (family 5) sorts before her head "Brown,
                                        // Bob" (family 5), Ann adds nothing at her own turn and is
                                        // placed right after Bob.
                                        foreach (Member familyMember in displayOnly.Where(x => x.FamilyID > 0 && x.FamilyID == member.FamilyID).OrderBy(x => x.DOB))
                                        {
                                            if (!FinalMembersList.Any(x => x.MemberID == familyMember.MemberID))
                                            {
                                                FinalMembersList.Add(familyMember);
                                            }
                                        }
                                    }
                                    else if (member.FamilyID <= 0)
                                    {
                                        // Members with no family (ID 0 or less) are listed on
                                        // their own at their sorted place.
                                        FinalMembersList.Add(member);
                                    }
                                    else if (member.FamilyID > 0 && !displayOnly.Any(x => x.FamilyHead && x.FamilyID == member.FamilyID))
                                    {
                                        // family head isn't in this group so just display
                                        // this member as an individual
                                        FinalMembersList.Add(member);
                                    }
                                }
                                else
                                {
                                    FinalMembersList.Add(member);
                                }
                            }
                        }

                        // Individual mode needs a clean template for every group because the
                        // previous group's document was closed after saving. Combined mode loads
                        // it only for the first group.
                        if (sendIndividually || loadTemplate)
                        {
                            // Can't send individually without loading the template again
                            document.LoadFromFile(templateFilePath);
                            i = 0;

                            loadTemplate = false;
                        }
                        // Add section if needed
                        else if (i != 0)
                        {
                            // Combined mode: each later group appends another copy of the
                            // template, so Sections[i] below refers to the copy just added.
                            document.InsertTextFromFile(templateFilePath, FileFormat.Docx);
                        }

                        // Replace works over the whole document, but earlier sections already had
                        // their placeholders replaced, so only the newest copy changes. The two
                        // true flags make matching case-sensitive and whole-word.
                        document.Replace("<REPORT_NAME>", JWSchedulerDataObject.CongregationLanguageUI.MemberContactInformation, true, true);
                        document.Replace("<CONGREGATION_NAME>", JWSchedulerDataObject.Congregation.Name, true, true);
                        document.Replace("<FILTER>", group.Name, true, true);
                        document.Replace("<PRINTED_DATE>", JWSchedulerDataObject.CongregationLanguageUI.Printed + " by PRILARIX Scheduler " + DateTime.Now.ToString(JWSchedulerDataObject.Settings.DateFormat), true, true);

                        document.Replace("<NAME>", JWSchedulerDataObject.CongregationLanguageUI.Name, true, true);
                        document.Replace("<ADDRESS>", JWSchedulerDataObject.CongregationLanguageUI.Address, true, true);
                        document.Replace("<EMAIL>", JWSchedulerDataObject.CongregationLanguageUI.Email, true, true);
                        document.Replace("<PHONE>", JWSchedulerDataObject.CongregationLanguageUI.Phone, true, true);

                        // Rows go into the second table (index 1) of the current section, so the
                        // template needs at least two tables there.
                        Spire.Doc.Table mainTable = document.Sections[i].Tables[1] as Table;

                        // Table row index; it starts at 1 so row 0 stays the header, and it
                        // restarts for each group's table.
                        int j = 1;
                        foreach (Member member in FinalMembersList)
                        {
                            JWSchedulerDataObject.CurrentProgress += ProgressIncrement;

                            string MemberAddress = "";

                            // A member linked to the family address, other than the head, shows
                            // the head's address; if no head is found it stays empty. Line breaks
                            // become spaces so the address reads as one line.
                            if (member.LinkAddressToFamily && !member.FamilyHead)
                            {
                                Member head = JWSchedulerDataObject.GetFamilyHead(member);

                                if (head != null)
                                {
                                    MemberAddress = head.Address.Replace(Environment.NewLine, " ");
                                }
                            }
                            else
                            {
                                MemberAddress = member.Address.Replace(Environment.NewLine, " ");
                            }

                            string displayPhones = "";

                            // Each non-blank phone becomes its own line prefixed by its localized
                            // abbreviation, e.g. mobile 555 and work 777 give two lines, mobile
                            // then work. The trailing line break is trimmed when the cell is
                            // written.
                            if (!string.IsNullOrWhiteSpace(member.PhoneCell))
                            {
                                displayPhones += JWSchedulerDataObject.CongregationLanguageUI.MobilePhoneAbbreviation + " " + member.PhoneCell + Environment.NewLine;
                            }
                            if (!string.IsNullOrWhiteSpace(member.PhoneHome))
                            {
                                displayPhones += JWSchedulerDataObject.CongregationLanguageUI.HomePhoneAbbreviation + " " + member.PhoneHome + Environment.NewLine;
                            }
                            if (!string.IsNullOrWhiteSpace(member.PhoneWork))
                            {
                                displayPhones += JWSchedulerDataObject.CongregationLanguageUI.WorkPhoneAbbreviation + " " + member.PhoneWork + Environment.NewLine;
                            }

                            string email = member.Email;

                            // A second address is joined to the first with " & ".
                            if (!string.IsNullOrWhiteSpace(member.Email2))
                            {
                                email += " & " + member.Email2;
                            }

                            // The first member fills the row already in the template by setting
                            // its first paragraph, keeping the template's formatting. Later
                            // members get a new row added with format copied, and their text goes
                            // into a new paragraph in each cell.
                            if (j == 1)
                            {
                                mainTable.Rows[j].Cells[0].Paragraphs[0].Text = member.FullNameReverseComma;
                                mainTable.Rows[j].Cells[1].Paragraphs[0].Text = MemberAddress;
                                mainTable.Rows[j].Cells[2].Paragraphs[0].Text = displayPhones.TrimEnd('\r', '\n');
                                mainTable.Rows[j].Cells[3].Paragraphs[0].Text = email;
                            }
                            else
                            {
                                mainTable.AddRow(true);
                                mainTable.Rows[j].Cells[0].AddParagraph().AppendText(member.FullNameReverseComma);
                                mainTable.Rows[j].Cells[1].AddParagraph().AppendText(MemberAddress);
                                mainTable.Rows[j].Cells[2].AddParagraph().AppendText(displayPhones.TrimEnd('\r', '\n'));
                                mainTable.Rows[j].Cells[3].AddParagraph().AppendText(email);
                            }

                            j++;
                        }

                        if (sendIndividually)
                        {
                            if (TheOverseer != null)
                            {
                                // The name joins the overseer's ID, the group name and the
                                // localized report name with the format's extension, and is passed
                                // through CleanFileName. The file goes in the attachments folder,
                                // and outputFile is overwritten for this group.
                                string OutputFileName = HelperMethods.CleanFileName(TheOverseer.ID + "_" + group.Name + " " + JWSchedulerDataObject.CongregationLanguageUI.MemberContactInformation + HelperMethods.GetAttachmentExtension(fileFormat));

                                outputFile = ProgramConstants.ATTACHMENTS_FOLDER + OutputFileName;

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
                                    // The image format writes only the first page, rendered as a
                                    // bitmap and stored as PNG.
                                    System.Drawing.Image imageStream = document.SaveToImages(0, ImageType.Bitmap);
                                    imageStream.Save(outputFile, ImageFormat.Png);
                                }
                            }

                            // Closed whether or not a file was written, which is why the next
                            // group reloads the template.
                            document.Close();
                        }

                        // Only groups that produced rows advance the section index.
                        i++;
                    }
                }

                // In combined mode all groups share one document, saved once to the caller's
                // outputFile after the loop.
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
                        System.Drawing.Image imageStream = document.SaveToImages(0, ImageType.Bitmap);
                        imageStream.Save(outputFile, ImageFormat.Png);
                    }

                    document.Close();
                }

                return (true, ReportFilesCreated);
            }
            catch (IOException)
            {
                // An IOException is treated as the output file being open elsewhere;
                // Dispatcher.Invoke shows the dialog modally on the UI thread, so this method can
                // run on a worker thread.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    new CustomErrorView(JWSchedulerDataObject.ProgramUI.FileAlreadyExistsPleaseClose) { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog();
                });

                // The list holds the identifiers added before the failure.
                return (false, ReportFilesCreated);
            }
            catch (Exception ex)
            {
                StackTrace st = new StackTrace(ex, true);
                // The last frame of the exception's trace is this method's own frame, so the
                // number is the SaveSchedule line where the failing call was made. It is 0 when no
                // debug symbols are available.
                var line = st.GetFrame(st.FrameCount - 1).GetFileLineNumber();

                Application.Current.Dispatcher.Invoke(() =>
                {
                    new CustomErrorLargeView("SaveSchedule() - Line: " + line.ToString() + Environment.NewLine + ex.ToString()) { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog();
                });

                return (false, ReportFilesCreated);
            }
        }
    }
}
