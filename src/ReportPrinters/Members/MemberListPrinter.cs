/*
 * Builds a plain member list report from a Word template with Spire.Doc and saves it as Word, PDF,
 * XPS or a PNG image. SaveSchedule fills the header placeholders and orders the members by the
 * members view filter selected in the shared data object. It then joins all names into one text
 * that replaces the <MEMBERS_LIST> placeholder, with GetMemberTags supplying the optional
 * privilege and pioneer tags. Progress goes through CurrentProgress, and errors are shown in
 * dialogs on the UI thread and reported as a false return.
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
using System.Linq;
using System.Windows;

namespace JW_Scheduler.ReportPrinters.Members
{
    class MemberListPrinter
    {
        /// <summary>
        /// Main data object
        /// </summary>
        private readonly JWSchedulerDataObject JWSchedulerDataObject;

        /// <summary>
        /// Create an instance of the MemberListPrinter
        /// </summary>
        /// <param name="jwSchedulerDataObject"></param>
        public MemberListPrinter(JWSchedulerDataObject jwSchedulerDataObject)
        {
            JWSchedulerDataObject = jwSchedulerDataObject;
        }

        /// <summary>
        /// Store an output schedule
        /// </summary>
        /// <param name="filterText"></param>
        /// <param name="includePrivilegeTags"></param>
        /// <param name="templateFilePath"></param>
        /// <param name="outputFile"></param>
        /// <returns></returns>
        public bool SaveSchedule(List<Member> members, string filterText, bool includePrivilegeTags, string templateFilePath, string outputFile, ReportFileFormats fileFormat)
        {
            try
            {
                JWSchedulerDataObject.CurrentProgress = 0;

                // Each member advances progress by an equal share, e.g. 5 members give 20 per
                // member.
                double ProgressIncrement = (100 / (double)members.Count());

                Document document = new Document();
                document.LoadFromFile(templateFilePath);

                // The report title is the localized label of the selected members view filter,
                // looked up by its index.
                document.Replace("<REPORT_NAME>", JWSchedulerDataObject.MembersViewFiltersCongregationUI[JWSchedulerDataObject.SelectedFilter], true, true);
                document.Replace("<CONGREGATION_NAME>", JWSchedulerDataObject.Congregation.Name, true, true);
                document.Replace("<FILTER>", filterText, true, true);
                document.Replace("<PRINTED_DATE>", JWSchedulerDataObject.CongregationLanguageUI.Printed + " " + DateTime.Now.ToString(JWSchedulerDataObject.Settings.DateFormat), true, true);

                string GeneratedMembersList = "";

                // In family view members are ordered by family ID, then heads first within each
                // family (descending puts true before false), then by name, so each family forms
                // one block.
                if (JWSchedulerDataObject.SelectedFilter == (int)MembersViewFilters.FamilyGroup)
                {
                    // Group by family
                    members = members.OrderBy(x => x.FamilyID).ThenByDescending(x => x.FamilyHead).ThenBy(x => x.FullNameReverse).ToList();
                }
                else
                {
                    members = members.OrderBy(x => x.FullNameReverse).ToList();
                }

                foreach (Member member in members)
                {
                    JWSchedulerDataObject.CurrentProgress += ProgressIncrement;

                    // Non-heads in family view get three leading spaces so they appear indented
                    // under their head.
                    if (JWSchedulerDataObject.SelectedFilter == (int)MembersViewFilters.FamilyGroup && !member.FamilyHead)
                    {
                        // Indent sub members
                        GeneratedMembersList += "   " + member.DisplayName;
                    }
                    else
                    {
                        GeneratedMembersList += member.DisplayName;
                    }

                    if (includePrivilegeTags)
                    {
                        GeneratedMembersList += " " + GetMemberTags(member) + "\u000b";
                    }
                    else
                    {
                        GeneratedMembersList += "\u000b";
                    }
                }

                // Replacing the placeholder once with the whole joined text keeps all members in
                // the paragraph and formatting where <MEMBERS_LIST> sits in the template.
                document.Replace("<MEMBERS_LIST>", GeneratedMembersList, true, true);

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
                    // The image format writes only the first page, rendered as a bitmap and stored
                    // as PNG.
                    System.Drawing.Image imageStream = document.SaveToImages(0, ImageType.Bitmap);
                    imageStream.Save(outputFile, ImageFormat.Png);
                }

                document.Close();

                return true;
            }
            catch (System.IO.IOException)
            {
                // An IOException is treated as the output file being open elsewhere; the dialog
                // runs modally on the UI thread through the dispatcher.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    new CustomErrorView(JWSchedulerDataObject.ProgramUI.FileAlreadyExistsPleaseClose) { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog();
                });

                return false;
            }
            catch (Exception ex)
            {
                StackTrace st = new StackTrace(ex, true);
                // The last frame of the exception's trace is this method's own frame, so the
                // number is the SaveSchedule line of the failing call, or 0 without debug symbols.
                var line = st.GetFrame(st.FrameCount - 1).GetFileLineNumber();

                Application.Current.Dispatcher.Invoke(() =>
                {
                    new CustomErrorLargeView("SaveSchedule() - Line: " + line.ToString() + Environment.NewLine + ex.ToString()) { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog();
                });

                return false;
            }
        }

        /// <summary>
        /// Get member tags for member list
        /// </summary>
        /// <param name="member"></param>
        /// <returns></returns>
        private string GetMemberTags(Member member)
        {
            // Adds at most one privilege tag and one pioneer tag, each in parentheses. Example:
            // Privilege E with RegularPioneer gives "(" + ElderAbbreviation + ") (" +
            // RegularPioneerAbbreviation + ")". A pioneer with none of the four privileges gets a
            // leading space, and a member with neither gets an empty string, leaving only the
            // space added by the caller.
            string memberTags = "";

            if (member.Privilege == Privilege.E)
            {
                memberTags += "(" + JWSchedulerDataObject.CongregationLanguageUI.ElderAbbreviation + ")";
            }
            else if (member.Privilege == Privilege.MS)
            {
                memberTags += "(" + JWSchedulerDataObject.CongregationLanguageUI.MinisterialServantAbbreviation + ")";
            }
            else if (member.Privilege == Privilege.P)
            {
                memberTags += "(" + JWSchedulerDataObject.CongregationLanguageUI.PublisherAbbreviation + ")";
            }
            else if (member.Privilege == Privilege.UBP)
            {
                memberTags += "(" + JWSchedulerDataObject.CongregationLanguageUI.UnbaptisedPublisherAbbreviation + ")";
            }

            if (member.PioneerStatus == PioneerStatusTypes.SpecialPioneer)
            {
                memberTags += " (" + JWSchedulerDataObject.CongregationLanguageUI.SpecialPioneerAbbreviation + ")";
            }
            else if (member.PioneerStatus == PioneerStatusTypes.RegularPioneer)
            {
                memberTags += " (" + JWSchedulerDataObject.CongregationLanguageUI.RegularPioneerAbbreviation + ")";
            }
            else if (member.PioneerStatus == PioneerStatusTypes.AuxiliaryPioneer)
            {
                memberTags += " (" + JWSchedulerDataObject.CongregationLanguageUI.AuxiliaryPioneerAbbreviation + ")";
            }

            return memberTags;
        }
    }
}
