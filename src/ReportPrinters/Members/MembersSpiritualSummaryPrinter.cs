/*
 * Builds a members spiritual summary report with Spire.Doc from a template file and saves it as
 * RTF, PDF, XPS or a PNG image. SaveSchedule walks either the shared list of FieldServiceGroup
 * objects or one group named by the filter text. With separation it sorts each group's members by
 * FullNameReverse; with groupByFamily it also pulls family members up under their family head. It
 * then fills the template's member table row by row and reports progress through the shared data
 * object. The private Get...String and Get...Color helpers turn a member's fields into localized
 * cell text and its colour. Either every group goes into one multi-section document saved once at
 * the end, or each group with members and an overseer is saved to its own attachment file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Spire.Doc;
using System.Drawing;
using JW_Scheduler.Views.OtherViews;
using System.Windows;
using JW_Scheduler.UI_Objects;
using JW_Scheduler.Helpers;
using static JW_Scheduler.UI_Objects.Enums;
using JW_Scheduler.Models;

namespace JW_Scheduler.ReportPrinters.Members
{
    /// <summary>
    /// Keeps only the shared data object, which supplies the localized labels, settings,
    /// congregation, groups and full member list, and which receives the progress updates.
    /// </summary>
    class MembersSpiritualSummaryPrinter
    {
        private readonly JWSchedulerDataObject JWSchedulerDataObject;

        public MembersSpiritualSummaryPrinter(JWSchedulerDataObject jwSchedulerDataObject)
        {
            JWSchedulerDataObject = jwSchedulerDataObject;
        }

        /// <summary>
        /// Returns (true, IDs) when the report is written and (false, IDs gathered so far) when an
        /// exception was caught and shown in a dialog. outputFile is used as given only when
        /// sendIndividually is false. The template must have a second table (index 1) with a header
        /// row and one data row of eight cells, each holding at least one paragraph.
        /// </summary>
        public (bool, List<string>) SaveSchedule(List<Member> members, string filterText, bool separateByGroup, bool groupByFamily, bool sendIndividually, string templateFilePath, string outputFile, ReportFileFormats fileFormat)
        {
            List<string> attachmentIDs = new List<string>();

            try
            {
                // Progress runs from 0 to 100, and each member written later adds an equal share.
                JWSchedulerDataObject.CurrentProgress = 0;

                // Share of progress per member: with 8 members each adds 12.5. An empty list gives
                // positive infinity under double division, but then no row is written, so it is
                // never added.
                double memberCount = (double)100 / members.Count();

                Document document = new Document();

                // Without group separation the report has one section whose <FILTER> placeholder
                // shows filterText. This group's ID is never compared with members, because that
                // branch takes the whole list.
                List<FieldServiceGroup> groups = new List<FieldServiceGroup> { new FieldServiceGroup { ID = -100, Name = filterText } };
                
                if (separateByGroup)
                {
                    // Only groups in the shared list are visited, so with separation a member
                    // whose FieldServiceGroupID matches none of them is left out.
                    groups = JWSchedulerDataObject.FieldServiceGroupsList;
                }

                // True means the next group with members must start from a freshly loaded
                // template. It is cleared after the first load, and afterwards only individual
                // mode reloads.
                bool hasBeenSaved = true;

                // Index of the section for the group being written. It rises by one per group with
                // members and resets to 0 whenever the template is reloaded.
                int sectionCount = 0;

                foreach (FieldServiceGroup group in groups)
                {
                    List<Member> membersForThisGroup = new List<Member>();

                    Member groupOverseer = null;

                    if (separateByGroup)
                    {
                        // The first member with Overseer or Servant responsibility, searched in
                        // the full member list rather than the selected members. That member owns
                        // the group's attachment ID and, in individual mode, its file name.
                        groupOverseer = JWSchedulerDataObject.MembersListHere.FirstOrDefault(x => x.FieldServiceGroupID == group.ID && (x.GroupResponsibility == GroupResponsibilities.Overseer || x.GroupResponsibility == GroupResponsibilities.Servant));

                        if (groupOverseer != null && (!sendIndividually || members.Any(x => x.FieldServiceGroupID == group.ID)))
                        {
                            // The ID is added whenever an overseer exists; with individual files,
                            // only if the group has selected members, for whom a file is written.
                            attachmentIDs.Add(JWSchedulerDataObject.Congregation.ID + "-" + groupOverseer.MemberID);
                        }

                        // Without separation the caller's order is kept instead of this sort.
                        membersForThisGroup = members.Where(x => x.FieldServiceGroupID == group.ID).OrderBy(x => x.FullNameReverse).ToList();
                    }
                    else
                    {
                        membersForThisGroup = members;
                    }

                    if (membersForThisGroup.Count() != 0)
                    {
                        // Members in printed order. The MemberID checks stop anyone being printed
                        // twice when a family is pulled forward under its head.
                        List<Member> selectedMembers = new List<Member>();

                        foreach (var member in membersForThisGroup)
                        {
                            if (!selectedMembers.Any(x => x.MemberID == member.MemberID))
                            {
                                // Example: the order is Adams (family 5), Brown (head of family
                                // 5), Clark (no family). Adams is skipped because Brown heads
                                // family 5 in this group. Brown is then added together with family
                                // 5 by DOB, which brings in Adams, and Clark follows. The result
                                // is Brown, Adams, Clark.
                                if (groupByFamily)
                                {
                                    if (member.FamilyHead)
                                    {
                                        selectedMembers.Add(member);

                                        // The head matches this filter too but is already
                                        // selected. Family members outside this group are not in
                                        // the list, so they never appear here. OrderBy on DOB puts
                                        // the earliest date first.
                                        foreach (var familyMember in membersForThisGroup.Where(x => x.FamilyID > 0 && x.FamilyID == member.FamilyID).OrderBy(x => x.DOB))
                                        {
                                            if (!selectedMembers.Any(x => x.MemberID == familyMember.MemberID))
                                            {
                                                selectedMembers.Add(familyMember);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // A member without a family (FamilyID 0 or less) is added
                                        // at once. A member whose family head is not in this group
                                        // is added in its own sorted position. Any other member
                                        // waits to be added with its head.
                                        if (member.FamilyID <= 0)
                                        {
                                            selectedMembers.Add(member);
                                        }
                                        else if (member.FamilyID > 0 && !membersForThisGroup.Any(x => x.FamilyHead && x.FamilyID == member.FamilyID))
                                        {
                                            selectedMembers.Add(member);
                                        }
                                    }
                                }
                                else
                                {
                                    selectedMembers.Add(member);
                                }
                            }
                        }

                        // In individual mode every group reloads the template, so each file holds
                        // one section. Otherwise only the first group with members loads it, and
                        // later groups append another copy.
                        if (hasBeenSaved || sendIndividually)
                        {
                            document.LoadFromFile(templateFilePath);
                            sectionCount = 0;
                            hasBeenSaved = false;
                        }
                        else if (sectionCount != 0)
                        {
                            // When reached, sectionCount is at least 1, because a group was
                            // written after the first load. The copy is read as RTF and must add
                            // exactly one section, which Sections[sectionCount] below relies on.
                            document.InsertTextFromFile(templateFilePath, FileFormat.Rtf);
                        }

                        // Replace runs over the whole document, case-sensitive and whole word.
                        // Earlier sections have already lost their placeholders, so only the
                        // newest template copy changes.
                        document.Replace("<REPORT_NAME>", JWSchedulerDataObject.CongregationLanguageUI.MembersSpiritualSummary, true, true);
                        document.Replace("<CONGREGATION_NAME>", JWSchedulerDataObject.Congregation.Name, true, true);
                        document.Replace("<FILTER>", group.Name, true, true);
                        document.Replace("<NAME>", JWSchedulerDataObject.CongregationLanguageUI.Name, true, true);
                        document.Replace("<PRIVILEGE>", JWSchedulerDataObject.CongregationLanguageUI.Privilege, true, true);
                        document.Replace("<STATUS>", JWSchedulerDataObject.CongregationLanguageUI.Status, true, true);
                        document.Replace("<PIONEER>", JWSchedulerDataObject.CongregationLanguageUI.Pioneer, true, true);
                        document.Replace("<BAPTISM>", JWSchedulerDataObject.CongregationLanguageUI.BaptismDate, true, true);
                        document.Replace("<YEARS>", JWSchedulerDataObject.CongregationLanguageUI.Years, true, true);
                        document.Replace("<CLM_STUDENT>", JWSchedulerDataObject.CongregationLanguageUI.CLMStudent, true, true);
                        document.Replace("<ANOINTED>", JWSchedulerDataObject.CongregationLanguageUI.Anointed, true, true);
                        document.Replace("<OTHER>", JWSchedulerDataObject.CongregationLanguageUI.Other, true, true);
                        document.Replace("<DATE>", JWSchedulerDataObject.CongregationLanguageUI.Date, true, true);

                        // Uses Settings.DateFormat, while the baptism, pioneer and other dates use
                        // ShortDateFormat.
                        document.Replace("<PRINTED_DATE>", JWSchedulerDataObject.CongregationLanguageUI.Printed + " " + DateTime.Now.ToString(JWSchedulerDataObject.Settings.DateFormat), true, true);

                        // The second table of this group's section. Row 0 is the header and row 1
                        // the first data row.
                        Spire.Doc.Table tableMemberInfo = document.Sections[sectionCount].Tables[1] as Spire.Doc.Table;

                        // Starts at 1 so the first member fills the template's existing data row
                        // and each later member gets a new row.
                        int rowCount = 1;

                        foreach (var member in selectedMembers)
                        {
                            JWSchedulerDataObject.CurrentProgress += memberCount;

                            if (rowCount == 1)
                            {
                                // This row's paragraphs keep the template's alignment. Coloured
                                // values are appended as a text run, so the colour applies to that
                                // run only.
                                tableMemberInfo.Rows[rowCount].Cells[0].Paragraphs[0].Text = member.DisplayName;

                                tableMemberInfo.Rows[rowCount].Cells[1].Paragraphs[0].AppendText(GetPrivilegeString(member)).CharacterFormat.TextColor = GetPrivilegeColor(member);
                                tableMemberInfo.Rows[rowCount].Cells[2].Paragraphs[0].AppendText(GetActiveString(member)).CharacterFormat.TextColor = GetActiveColor(member);

                                if (member.DateOfBaptism.HasValue)
                                {
                                    // Shows the baptism date and the years since it to one
                                    // decimal: 3653 days / 365.25 = 10.0014, printed as (10.0).
                                    // The cell stays empty when no date is set.
                                    tableMemberInfo.Rows[rowCount].Cells[3].Paragraphs[0].Text = member.DateOfBaptism.Value.ToString(JWSchedulerDataObject.Settings.ShortDateFormat) + Environment.NewLine + "(" + (DateTime.Now.Subtract(member.DateOfBaptism.Value).Days / 365.25).ToString("0.0") + ")";
                                }

                                tableMemberInfo.Rows[rowCount].Cells[4].Paragraphs[0].AppendText(GetPioneerString(member)).CharacterFormat.TextColor = GetPioneerColor(member);
                                tableMemberInfo.Rows[rowCount].Cells[5].Paragraphs[0].AppendText(GetCLMString(member)).CharacterFormat.TextColor = GetCLMColor(member);
                                tableMemberInfo.Rows[rowCount].Cells[6].Paragraphs[0].Text = (member.Anointed ? JWSchedulerDataObject.CongregationLanguageUI.Anointed : JWSchedulerDataObject.CongregationLanguageUI.OtherSheep);
                                tableMemberInfo.Rows[rowCount].Cells[7].Paragraphs[0].Text = GetOtherSpiritualString(member);
                            }
                            else
                            {
                                // The new row lands at index rowCount, provided the template table
                                // holds just the header and one data row.
                                tableMemberInfo.AddRow();

                                // New paragraphs get their alignment set here: name left, every
                                // other column centred.
                                var paragraph = tableMemberInfo.Rows[rowCount].Cells[0].AddParagraph();
                                paragraph.Format.HorizontalAlignment = Spire.Doc.Documents.HorizontalAlignment.Left;
                                paragraph.Text = member.FullName;

                                paragraph = tableMemberInfo.Rows[rowCount].Cells[1].AddParagraph();
                                paragraph.Format.HorizontalAlignment = Spire.Doc.Documents.HorizontalAlignment.Center;
                                paragraph.AppendText(GetPrivilegeString(member)).CharacterFormat.TextColor = GetPrivilegeColor(member);

                                paragraph = tableMemberInfo.Rows[rowCount].Cells[2].AddParagraph();
                                paragraph.Format.HorizontalAlignment = Spire.Doc.Documents.HorizontalAlignment.Center;
                                paragraph.AppendText(GetActiveString(member)).CharacterFormat.TextColor = GetActiveColor(member);

                                paragraph = tableMemberInfo.Rows[rowCount].Cells[3].AddParagraph();
                                paragraph.Format.HorizontalAlignment = Spire.Doc.Documents.HorizontalAlignment.Center;
                                if (member.DateOfBaptism.HasValue)
                                {
                                    paragraph.Text = member.DateOfBaptism.Value.ToString(JWSchedulerDataObject.Settings.ShortDateFormat) + Environment.NewLine + "(" + (DateTime.Now.Subtract(member.DateOfBaptism.Value).Days / 365.25).ToString("0.0") + ")";
                                }

                                paragraph = tableMemberInfo.Rows[rowCount].Cells[4].AddParagraph();
                                paragraph.Format.HorizontalAlignment = Spire.Doc.Documents.HorizontalAlignment.Center;
                                paragraph.AppendText(GetPioneerString(member)).CharacterFormat.TextColor = GetPioneerColor(member);

                                paragraph = tableMemberInfo.Rows[rowCount].Cells[5].AddParagraph();
                                paragraph.Format.HorizontalAlignment = Spire.Doc.Documents.HorizontalAlignment.Center;
                                paragraph.AppendText(GetCLMString(member)).CharacterFormat.TextColor = GetCLMColor(member);

                                paragraph = tableMemberInfo.Rows[rowCount].Cells[6].AddParagraph();
                                paragraph.Format.HorizontalAlignment = Spire.Doc.Documents.HorizontalAlignment.Center;
                                paragraph.Text = (member.Anointed ? JWSchedulerDataObject.CongregationLanguageUI.Anointed : JWSchedulerDataObject.CongregationLanguageUI.OtherSheep);

                                paragraph = tableMemberInfo.Rows[rowCount].Cells[7].AddParagraph();
                                paragraph.Format.HorizontalAlignment = Spire.Doc.Documents.HorizontalAlignment.Center;
                                paragraph.Text = GetOtherSpiritualString(member);
                            }

                            rowCount++;
                        }

                        // Here a group's document is saved only if it has an overseer. Without
                        // one, including every group when separateByGroup is false, the section is
                        // built and then dropped by Close.
                        if (sendIndividually)
                        {
                            if (groupOverseer != null)
                            {
                                // Replaces the outputFile value with a name in the attachments
                                // folder built from the overseer's ID, the group name, the
                                // localized report name and the extension for the chosen format.
                                outputFile = ProgramConstants.ATTACHMENTS_FOLDER + groupOverseer.ID + "_" + group.Name + " " + JWSchedulerDataObject.CongregationLanguageUI.MembersSpiritualSummary + HelperMethods.GetAttachmentExtension(fileFormat);

                                if (fileFormat == ReportFileFormats.Word)
                                {
                                    document.SaveToFile(outputFile, FileFormat.Rtf);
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
                                    // Only page 0 is rendered as a metafile and stored as PNG, so
                                    // an image report holds the first page alone.
                                    document.SaveToImages(0, Spire.Doc.Documents.ImageType.Metafile).Save(outputFile, System.Drawing.Imaging.ImageFormat.Png);
                                }
                            }

                            document.Close();
                        }

                        // Counted only for groups that had members, matching the sections the
                        // document actually holds.
                        sectionCount++;
                    }
                }

                // Combined mode saves the multi-section document once after the loop. If no group
                // had members, the template was never loaded and the new empty document is saved.
                if (!sendIndividually)
                {
                    if (fileFormat == ReportFileFormats.Word)
                    {
                        document.SaveToFile(outputFile, FileFormat.Rtf);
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
                        document.SaveToImages(0, Spire.Doc.Documents.ImageType.Metafile).Save(outputFile, System.Drawing.Imaging.ImageFormat.Png);
                    }

                    document.Close();
                }

                return (true, attachmentIDs);
            }
            catch (System.IO.IOException)
            {
                // IO failures, such as a target file held open elsewhere, get a short localized
                // message. Dispatcher.Invoke creates the dialog on the UI thread.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    CustomErrorView customErrorView = new CustomErrorView(JWSchedulerDataObject.ProgramUI.FileAlreadyExistsPleaseClose)
                    {
                        Owner = Application.Current.MainWindow,
                        DataContext = this
                    };
                    customErrorView.ShowDialog();
                });
            }
            catch (Exception ex)
            {
                // The last frame of the exception's trace is this method, so the line shown is
                // where SaveSchedule made the failing call. It is 0 when no debug symbols are
                // available.
                System.Diagnostics.StackTrace trace = new System.Diagnostics.StackTrace(ex, true);
                int line = trace.GetFrame(trace.FrameCount - 1).GetFileLineNumber();

                Application.Current.Dispatcher.Invoke(() =>
                {
                    CustomErrorLargeView customErrorView = new CustomErrorLargeView("SaveSchedule() - Line: " + line.ToString() + Environment.NewLine + ex.ToString())
                    {
                        Owner = Application.Current.MainWindow,
                        DataContext = this
                    };
                    customErrorView.ShowDialog();
                });
            }

            // Reached only after one of the catches. attachmentIDs may already hold IDs from
            // groups handled before the failure.
            return (false, attachmentIDs);
        }

        /// <summary>
        /// Maps Privilege E, MS, P and UBP to localized labels. Any other value leaves the cell
        /// empty.
        /// </summary>
        private string GetPrivilegeString(Member member)
        {
            if (member.Privilege == Privilege.E)
            {
                return JWSchedulerDataObject.CongregationLanguageUI.Elder;
            }
            else if (member.Privilege == Privilege.MS)
            {
                return JWSchedulerDataObject.CongregationLanguageUI.MinisterialServant;
            }
            else if (member.Privilege == Privilege.P)
            {
                return JWSchedulerDataObject.CongregationLanguageUI.Publisher;
            }
            else if (member.Privilege == Privilege.UBP)
            {
                return JWSchedulerDataObject.CongregationLanguageUI.UnbaptisedPublisher;
            }

            return "";
        }

        /// <summary>
        /// Builds up to three lines: the pioneer label, or No for None and any other status, then
        /// the date and last pioneer school lines. For a status other than None, a non-empty number
        /// is appended in brackets and the dates are shown when set. Example: RegularPioneer with
        /// number 42 and both dates gives the label with (Number: 42), then a Date line and a
        /// LastPioneerSchool line.
        /// </summary>
        private string GetPioneerString(Member member)
        {
            string stringOfType = "";

            if (member.PioneerStatus == PioneerStatusTypes.SpecialPioneer)
            {
                stringOfType += JWSchedulerDataObject.CongregationLanguageUI.SpecialPioneer;
            }
            else if (member.PioneerStatus == PioneerStatusTypes.RegularPioneer)
            {
                stringOfType += JWSchedulerDataObject.CongregationLanguageUI.RegularPioneer;
            }
            else if (member.PioneerStatus == PioneerStatusTypes.AuxiliaryPioneer)
            {
                stringOfType += JWSchedulerDataObject.CongregationLanguageUI.AuxiliaryPioneer;
            }
            else
            {
                stringOfType += JWSchedulerDataObject.CongregationLanguageUI.No;
            }

            if (member.PioneerStatus != PioneerStatusTypes.None && member.RPNumber != "")
            {
                stringOfType += " (" + JWSchedulerDataObject.CongregationLanguageUI.Number + ": " + member.RPNumber + ")";
            }

            if (member.PioneerStatus != PioneerStatusTypes.None)
            {
                if (member.DateOfRP.HasValue)
                {
                    stringOfType += Environment.NewLine + JWSchedulerDataObject.CongregationLanguageUI.Date + ": " + member.DateOfRP.Value.ToString(JWSchedulerDataObject.Settings.ShortDateFormat);
                }
            }

            if (member.PioneerStatus != PioneerStatusTypes.None)
            {
                if (member.DateOfPioneerSchool.HasValue)
                {
                    stringOfType += Environment.NewLine + JWSchedulerDataObject.CongregationLanguageUI.LastPioneerSchool + ": " + member.DateOfPioneerSchool.Value.ToString(JWSchedulerDataObject.Settings.ShortDateFormat);
                }
            }

            return stringOfType;
        }

        /// <summary>
        /// Inactive takes precedence, so a member who is both inactive and irregular shows
        /// Inactive.
        /// </summary>
        private string GetActiveString(Member member)
        {
            if (!member.Active)
            {
                return JWSchedulerDataObject.CongregationLanguageUI.Inactive;
            }
            else if (!member.Regular)
            {
                return JWSchedulerDataObject.CongregationLanguageUI.Irregular;
            }

            return JWSchedulerDataObject.CongregationLanguageUI.Active;
        }

        /// <summary>
        /// Yes carries the allowed hall in brackets for Both, MainOnly and AuxOnly. Any other
        /// AllowedHall value leaves a plain Yes.
        /// </summary>
        private string GetCLMString(Member member)
        {
            string stringOfType;

            if (member.CLMStudent)
            {
                stringOfType = JWSchedulerDataObject.CongregationLanguageUI.Yes;

                if (member.AllowedHall == HallTypes.Both)
                {
                    stringOfType += " (" + JWSchedulerDataObject.CongregationLanguageUI.AllSchools + ")";
                }
                else if (member.AllowedHall == HallTypes.MainOnly)
                {
                    stringOfType += " (" + JWSchedulerDataObject.CongregationLanguageUI.MainOnly + ")";
                }
                else if (member.AllowedHall == HallTypes.AuxOnly)
                {
                    stringOfType += " (" + JWSchedulerDataObject.CongregationLanguageUI.AuxOnly + ")";
                }
            }
            else
            {
                stringOfType = JWSchedulerDataObject.CongregationLanguageUI.No;
            }

            return stringOfType;
        }

        /// <summary>
        /// Each set flag adds one line, with its date or text in brackets when present, and each
        /// line ends with a newline. The final Trim strips CR and LF from both ends, so no trailing
        /// break remains and a member with no flags gets an empty string. Example: LDCVolunteer
        /// with a date plus KingdomHallKey number 7 gives two lines, the second ending in (7).
        /// </summary>
        private string GetOtherSpiritualString(Member member)
        {
            string stringOfType = string.Empty;

            if (member.LDCVolunteer)
            {
                stringOfType += JWSchedulerDataObject.CongregationLanguageUI.LDCVolunteer;

                if (member.LDCVolunteerDate.HasValue)
                {
                    stringOfType += " (" + member.LDCVolunteerDate.Value.ToString(JWSchedulerDataObject.Settings.ShortDateFormat) + ")";
                }

                stringOfType += Environment.NewLine;
            }

            if (member.KingdomHallKey)
            {
                stringOfType += JWSchedulerDataObject.CongregationLanguageUI.KingdomHallKey;

                if (!string.IsNullOrWhiteSpace(member.KHKeyNumber))
                {
                    stringOfType += " (" + member.KHKeyNumber + ")";
                }

                stringOfType += Environment.NewLine;
            }

            if (member.CustomSpiritual1)
            {
                stringOfType += JWSchedulerDataObject.Congregation.CustomMemberSpiritual1;

                if (member.CustomSpiritual1Date.HasValue)
                {
                    stringOfType += " (" + member.CustomSpiritual1Date.Value.ToString(JWSchedulerDataObject.Settings.ShortDateFormat) + ")";
                }

                stringOfType += Environment.NewLine;
            }

            if (member.CustomSpiritual2)
            {
                stringOfType += JWSchedulerDataObject.Congregation.CustomMemberSpiritual2;

                if (member.CustomSpiritual2Date.HasValue)
                {
                    stringOfType += " (" + member.CustomSpiritual2Date.Value.ToString(JWSchedulerDataObject.Settings.ShortDateFormat) + ")";
                }

                stringOfType += Environment.NewLine;
            }

            if (member.CustomSpiritual3)
            {
                stringOfType += JWSchedulerDataObject.Congregation.CustomMemberSpiritual3;

                if (!string.IsNullOrWhiteSpace(member.CustomSpiritual3Text))
                {
                    stringOfType += " (" + member.CustomSpiritual3Text + ")";
                }

                stringOfType += Environment.NewLine;
            }

            if (member.CustomSpiritual4)
            {
                stringOfType += JWSchedulerDataObject.Congregation.CustomMemberSpiritual4;

                if (!string.IsNullOrWhiteSpace(member.CustomSpiritual4Text))
                {
                    stringOfType += " (" + member.CustomSpiritual4Text + ")";
                }

                stringOfType += Environment.NewLine;
            }

            return stringOfType.Trim(new char[] { '\r', '\n' });
        }

        /// <summary>
        /// Privilege E is blue, MS deep sky blue and P black. UBP and any other value fall through
        /// to gray.
        /// </summary>
        private Color GetPrivilegeColor(Member member)
        {
            if (member.Privilege == Privilege.E)
            {
                return Color.Blue;
            }
            else if (member.Privilege == Privilege.MS)
            {
                return Color.DeepSkyBlue;
            }
            else if (member.Privilege == Privilege.P)
            {
                return Color.Black;
            }

            return Color.Gray;
        }

        /// <summary>
        /// Follows the same precedence as GetActiveString so text and colour agree: red for
        /// inactive, dark orange for irregular, dark green otherwise.
        /// </summary>
        private Color GetActiveColor(Member member)
        {
            if (!member.Active)
            {
                return Color.Red;
            }
            else if (!member.Regular)
            {
                return Color.DarkOrange;
            }

            return Color.DarkGreen;
        }

        /// <summary>
        /// Special and regular pioneers share dark green and auxiliary gets green. None and any
        /// other status stay black, matching the No text.
        /// </summary>
        private Color GetPioneerColor(Member member)
        {
            if (member.PioneerStatus == PioneerStatusTypes.SpecialPioneer || member.PioneerStatus == PioneerStatusTypes.RegularPioneer)
            {
                return Color.DarkGreen;
            }
            else if (member.PioneerStatus == PioneerStatusTypes.AuxiliaryPioneer)
            {
                return Color.Green;
            }

            return Color.Black;
        }

        /// <summary>
        /// Dark green for a CLM student and black otherwise, matching the Yes or No text.
        /// </summary>
        private Color GetCLMColor(Member member)
        {
            if (member.CLMStudent)
            {
                return Color.DarkGreen;
            }

            return Color.Black;
        }
    }
}
