/*
 * Builds a "member away periods" report from a Word template with Spire.Doc and saves it as Word,
 * PDF, XPS or a PNG image. Members are split per field service group or kept in one filtered
 * group, and optionally ordered family by family. Each group's list fills a table in a fresh
 * template section. All sections go into one output file, or each group is written to its own
 * attachment named after the group's overseer. The method returns a success flag with the report
 * IDs collected for each overseer found.
 */
using JW_Scheduler.Helpers;
using JW_Scheduler.Models;
using JW_Scheduler.UI_Objects;
using static JW_Scheduler.UI_Objects.Enums;
using JW_Scheduler.Views.OtherViews;
using Spire.Doc;
using Spire.Doc.Documents;
using Spire.Doc.Fields;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows;

namespace JW_Scheduler.ReportPrinters.Members {
    internal class MemberAwayPeriodsPrinter
    {
        /// <summary>
        /// Shared application state: it supplies the member, group and away-period lists, the UI
        /// text, the settings and the progress value that this printer updates.
        /// </summary>
        private readonly JWSchedulerDataObject JWSchedulerDataObject;
        public MemberAwayPeriodsPrinter(JWSchedulerDataObject jwSchedulerDataObject)
        {
            JWSchedulerDataObject = jwSchedulerDataObject;
        }
        /// <summary>
        /// Returns (true, IDs) after saving, or (false, IDs gathered so far) after showing an error
        /// dialog. The outputFile argument is used only for combined output; individual output
        /// builds its own path per group.
        /// </summary>
        public (bool Success, List<string> ReportIDs) SaveSchedule(List<Member> members, string filterText, bool separateByGroup, bool groupByFamily, bool sendIndividually, bool shortDateFormat, string templateFilePath, string outputFile, ReportFileFormats fileFormat)
        {
            List<string> reportIDs = new List<string>();
            try
            {
                JWSchedulerDataObject.CurrentProgress = 0;
                // Each listed member later adds this share, so four members add 25 each and
                // progress reaches 100 once all are written.
                double progressAmount = 100d / members.Count();

                Spire.Doc.Document document = new();
                document.LoadFromFile(templateFilePath);

                // Without group separation, one placeholder group with ID -100 holds every member,
                // and its name is the filter text shown in <FILTER>.
                List<FieldServiceGroup> groups = new() { new FieldServiceGroup { ID = -100, Name = filterText } };
                if (separateByGroup)
                {
                    // Members whose group ID is not in this list are never printed.
                    groups = JWSchedulerDataObject.FieldServiceGroupsList;
                }

                // True until the first group with members loads the template; later groups append
                // a new template copy instead.
                bool leave = true;
                int i = 0;
                foreach (FieldServiceGroup group in groups)
                {
                    List<Member> groupedMembers = new();
                    Member overseer = null;
                    if (separateByGroup)
                    {
                        // The overseer is looked up among all members, not only the filtered ones,
                        // so a group can have an overseer even when none of its members were
                        // passed in.
                        overseer = JWSchedulerDataObject.MembersListHere.FirstOrDefault(x => x.FieldServiceGroupID == group.ID && (x.GroupResponsibility == GroupResponsibilities.Overseer || x.GroupResponsibility == GroupResponsibilities.Servant));
                        if (overseer != null && (!sendIndividually || members.Any(x => x.FieldServiceGroupID == group.ID)))
                        {
                            // IDs follow overseer order across groups, one per group that has an
                            // overseer; with individual files, only if the group has members to
                            // list.
                            reportIDs.Add(JWSchedulerDataObject.Congregation.ID + "-" + overseer.MemberID);
                        }
                        groupedMembers = members.Where(x => x.FieldServiceGroupID == group.ID).OrderBy(x => x.FullNameReverse).ToList();
                    }
                    else
                    {
                        groupedMembers = members;
                    }

                    if (groupedMembers.Count != 0)
                    {
                        List<Member> sortedMemberList = new();
                        // With family grouping, the list follows name order, but a family head
                        // pulls in the rest of the family by date of birth. For example, with
                        // Adams (no family), Brown Jane (family 5), and Brown John (head of family
                        // 5), Jane is skipped at her turn, then John and family 5 are added,
                        // giving Adams, John, Jane or a DOB-ordered variant.
                        foreach (Member member in groupedMembers.OrderBy(x => x.FullNameReverseComma))
                        {
                            // A member already added through their family head is skipped here.
                            if (!sortedMemberList.Any(x => x.MemberID == member.MemberID))
                            {
                                if (groupByFamily)
                                {
                                    if (member.FamilyHead)
                                    {
                                        sortedMemberList.Add(member);
                                        foreach (Member familyMember in groupedMembers.Where(x => x.FamilyID == member.FamilyID).OrderBy(x => x.DOB))
                                        {
                                            if (!sortedMemberList.Any(x => x.MemberID == familyMember.MemberID))
                                            {
                                                sortedMemberList.Add(familyMember);
                                            }
                                        }
                                    }
                                    else if (member.FamilyID <= 0)
                                    {
                                        sortedMemberList.Add(member);
                                    }
                                    else if (member.FamilyID > 0 && !groupedMembers.Any(x => x.FamilyHead && x.FamilyID == member.FamilyID))
                                    {
                                        sortedMemberList.Add(member);
                                    }
                                }
                                else
                                {
                                    sortedMemberList.Add(member);
                                }
                            }
                        }

                        // Individual files always restart from a clean template and section 0;
                        // combined output reloads only for the first group that has members.
                        if (leave || sendIndividually)
                        {
                            document.LoadFromFile(templateFilePath);
                            i = 0;
                            leave = false;
                        }
                        else if (i != 0)
                        {
                            // Appends another template copy for this group, which becomes section
                            // i.
                            document.InsertTextFromFile(templateFilePath, FileFormat.Docx);
                        }

                        // Replace works on the whole document, but earlier sections no longer
                        // contain the tags, so only the copy just added is filled.
                        document.Replace("<REPORT_NAME>", JWSchedulerDataObject.CongregationLanguageUI.MemberAwayPeriods, true, true);
                        document.Replace("<CONGREGATION_NAME>", JWSchedulerDataObject.Congregation.Name, true, true);
                        document.Replace("<PRINTED_DATE>", $"{JWSchedulerDataObject.CongregationLanguageUI.Printed} by PRILARIX Scheduler {DateTime.Now.ToString(JWSchedulerDataObject.Settings.DateFormat)}", true, true);
                        document.Replace("<FILTER>", group.Name, true, true);

                        document.Replace("<NAME>", JWSchedulerDataObject.CongregationLanguageUI.Name, true, true);
                        document.Replace("<AWAY>", JWSchedulerDataObject.CongregationLanguageUI.Away, true, true);

                        Section section = document.Sections[i];
                        // The second table in the section is the member table. Row 0 is its header
                        // and row 1 is an existing empty data row, which is why r starts at 1.
                        Table table = section.Tables[1] as Table;

                        int r = 1;

                        string dateFormat = JWSchedulerDataObject.Settings.DateFormat;
                        if (shortDateFormat)
                        {
                            dateFormat = JWSchedulerDataObject.Settings.ShortDateFormat;
                        }

                        foreach (Member memberInfo in sortedMemberList)
                        {
                            JWSchedulerDataObject.CurrentProgress += progressAmount;

                            string awayPeriods = "";
                            // Each of the member's own away periods becomes one "from – to" line,
                            // ordered by start date; a member without any gets an empty cell.
                            List<UnavailablePeriod> unavailablePeriods = JWSchedulerDataObject.UnavailablePeriods.Where(x => x.Type == UnavailablePeriodTypes.Member && x.MemberID == memberInfo.ID).OrderBy(x => x.FromDate).ToList();
                            foreach (UnavailablePeriod unavailablePeriod in unavailablePeriods)
                            {
                                awayPeriods += $"{unavailablePeriod.FromDate.ToString(dateFormat)} – {unavailablePeriod.ToDate.ToString(dateFormat)}";
                                // The newline goes between entries only, so the last period has no
                                // trailing break.
                                if (unavailablePeriod != unavailablePeriods.Last())
                                {
                                    awayPeriods += Environment.NewLine;
                                }
                            }

                            if (r == 1)
                            {
                                // The template's first data row already has a paragraph, so its
                                // text is set in place.
                                table.Rows[r].Cells[0].Paragraphs[0].Text = $"{memberInfo.DisplayName}";
                                table.Rows[r].Cells[1].Paragraphs[0].Text = $"{awayPeriods}";
                            }
                            else
                            {
                                // Later rows are added to the table, and the text goes into new
                                // 12-point paragraphs.
                                table.AddRow(true);
                                table.Rows[r].Cells[0].AddParagraph().AppendText($"{memberInfo.DisplayName}").CharacterFormat.FontSize = 12f;
                                table.Rows[r].Cells[1].AddParagraph().AppendText($"{awayPeriods}").CharacterFormat.FontSize = 12f;
                            }
                            r++;
                        }

                        if (sendIndividually)
                        {
                            // An attachment file is written only when the group has an overseer.
                            // Either way the document is closed, and the next group reloads the
                            // template.
                            if (overseer != null)
                            {
                                // The file name combines the overseer ID, the group name and the
                                // report title. It is passed through CleanFileName and stored in
                                // the attachments folder.
                                string attachmentFileName = HelperMethods.CleanFileName($"{overseer.ID}_{group.Name} {JWSchedulerDataObject.CongregationLanguageUI.MemberAwayPeriods}{HelperMethods.GetAttachmentExtension(fileFormat)}");
                                outputFile = $@"{ProgramConstants.ATTACHMENTS_FOLDER}{attachmentFileName}";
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
                                    // Only the first page is rendered, and the bitmap is saved as
                                    // PNG.
                                    System.Drawing.Image image = document.SaveToImages(0, ImageType.Bitmap);
                                    image.Save(outputFile, ImageFormat.Png);
                                }
                            }
                            document.Close();
                        }
                        // i counts sections only for groups that produced output, so it stays in
                        // step with document.Sections.
                        i++;
                    }
                }

                // Combined output is saved once, after all groups have added their sections.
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
                        System.Drawing.Image image = document.SaveToImages(0, ImageType.Bitmap);
                        image.Save(outputFile, ImageFormat.Png);
                    }
                    document.Close();
                }

                return (true, reportIDs);
            }
            catch (IOException)
            {
                // An IOException is reported as a file-in-use message. The dialog is shown through
                // the application dispatcher, so it opens on the UI thread whatever thread this
                // method runs on.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    new CustomErrorView(JWSchedulerDataObject.ProgramUI.FileAlreadyExistsPleaseClose)
                    {
                        Owner = Application.Current.MainWindow,
                        DataContext = this
                    }.ShowDialog();
                });
                return (false, reportIDs);
            }
            catch (Exception ex)
            {
                StackTrace st = new StackTrace(ex, true);
                // For a caught exception, the last stack frame is the one in this method, so the
                // line reported is where the failure left SaveSchedule.
                int line = st.GetFrame(st.FrameCount - 1).GetFileLineNumber();
                Application.Current.Dispatcher.Invoke(() =>
                {
                    new CustomErrorLargeView("SaveSchedule() - Line: " + line + Environment.NewLine + ex.ToString())
                    {
                        Owner = Application.Current.MainWindow,
                        DataContext = this
                    }.ShowDialog();
                });
                return (false, reportIDs);
            }
        }
    }
}
