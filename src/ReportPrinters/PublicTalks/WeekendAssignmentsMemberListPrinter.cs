/*
 * Fills a Word template with the congregation name, localized headings and a printed date. It then
 * fills five list/count placeholder pairs with the active persons flagged for each weekend role,
 * and saves the result in the chosen format. Each role section repeats one pattern: filter
 * PersonsListActive by a single boolean flag, join the DisplayName values with newlines, then
 * replace that role's list and count placeholders. The only state is the data object given to the
 * constructor, which is read on every call. Failures are shown in a modal window on the UI thread
 * and reported to the caller as false.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using static JW_Scheduler.UI_Objects.Enums;
using JW_Scheduler.Models;
using JW_Scheduler.Views.OtherViews;
using Spire.Doc;
using Spire.Doc.Documents;
using System.Windows;
using System.Drawing.Imaging;

namespace JW_Scheduler.ReportPrinters.PublicTalks
{
    class WeekendAssignmentsMemberListPrinter
    {
        /// <summary>
        /// Source of the congregation, localized labels, settings and persons; it is read, never
        /// changed, by SaveSchedule.
        /// </summary>
        private readonly JWSchedulerDataObject JWSchedulerDataObject;
        public WeekendAssignmentsMemberListPrinter(JWSchedulerDataObject jwSchedulerDataObject)
        {
            JWSchedulerDataObject = jwSchedulerDataObject;
        }

        /// <summary>
        /// Returns true once the switch on fileFormat finishes and the document is closed. If
        /// fileFormat matches none of the four branches, nothing is written yet true is still
        /// returned.
        /// </summary>
        public bool SaveSchedule(string templateFilePath, string outputFile, ReportFileFormats fileFormat)
        {
            try
            {
                var document = new Document();
                document.LoadFromFile(templateFilePath);

                //Replace Text
                document.Replace("<CONGREGATION_NAME>", JWSchedulerDataObject.Congregation.Name, true, true);
                // Each Replace passes true, true, so a placeholder matches only with exact case
                // and as a whole word.
                document.Replace("<SCHEDULE_NAME>", JWSchedulerDataObject.CongregationLanguageUI.WeekendAssignmentsMemberList, true, true);
                document.Replace("<CHAIRMAN>", JWSchedulerDataObject.CongregationLanguageUI.Chairman, true, true);
                document.Replace("<LOCAL_PUBLIC_SPEAKER>", JWSchedulerDataObject.CongregationLanguageUI.LocalPublicSpeaker, true, true);
                document.Replace("<AWAY_PUBLIC_SPEAKER>", JWSchedulerDataObject.CongregationLanguageUI.AwayPublicSpeaker, true, true);
                document.Replace("<WT_READER>", JWSchedulerDataObject.CongregationLanguageUI.WatchtowerReader, true, true);
                document.Replace("<HOSPITALITY>", JWSchedulerDataObject.CongregationLanguageUI.Hospitality, true, true);

                // Uses the current local time in the user's date format, e.g. the Printed label, a
                // space, then the formatted date.
                document.Replace("<PRINTED_DATE>", JWSchedulerDataObject.CongregationLanguageUI.Printed + " " + DateTime.Now.ToString(JWSchedulerDataObject.Settings.DateFormat), true, true);

                //Chairmen
                string stringMembers = "";
                // Only persons whose chairman flag is exactly true are kept, in PersonsListActive
                // order.
                List<Person> memberList = JWSchedulerDataObject.PersonsListActive.Where(x => x.UseForWeekendChairman == true).ToList();
                foreach (var member in memberList)
                {
                    stringMembers += member.DisplayName;
                    // A newline goes between names but not after the last, so A, B, C becomes
                    // three lines with no trailing break. An empty list leaves the placeholder
                    // replaced by an empty string and the count by 0. Last() is compared by
                    // reference on each pass.
                    if (member != memberList.Last())
                    {
                        stringMembers += Environment.NewLine;
                    }
                }

                document.Replace("<CHAIRMAN_LIST>", stringMembers, true, true);
                // The count always equals the number of names joined above because both come from
                // the same filtered list.
                document.Replace("<CHAIRMAN_COUNT>", memberList.Count().ToString(), true, true);

                //Local Public Speakers
                stringMembers = "";
                // Same join pattern as the chairmen, filtered on the local public talks flag.
                memberList = JWSchedulerDataObject.PersonsListActive.Where(x => x.UseForPublicTalksLocal == true).ToList();
                foreach (var member in memberList)
                {
                    stringMembers += member.DisplayName;
                    if (member != memberList.Last())
                    {
                        stringMembers += Environment.NewLine;
                    }
                }

                document.Replace("<LOCAL_PUBLIC_SPEAKER_LIST>", stringMembers, true, true);
                document.Replace("<LOCAL_PUBLIC_SPEAKER_COUNT>", memberList.Count().ToString(), true, true);

                //Away Public Speakers
                stringMembers = "";
                // Same pattern for speakers flagged for away talks.
                memberList = JWSchedulerDataObject.PersonsListActive.Where(x => x.UseForPublicTalksAway == true).ToList();
                foreach (var member in memberList)
                {
                    stringMembers += member.DisplayName;
                    if (member != memberList.Last())
                    {
                        stringMembers += Environment.NewLine;
                    }
                }

                document.Replace("<AWAY_PUBLIC_SPEAKER_LIST>", stringMembers, true, true);
                document.Replace("<AWAY_PUBLIC_SPEAKER_COUNT>", memberList.Count().ToString(), true, true);

                //Watchtower Readers
                stringMembers = "";
                // Same pattern for Watchtower readers.
                memberList = JWSchedulerDataObject.PersonsListActive.Where(x => x.UseForWatchtowerReader == true).ToList();
                foreach (var member in memberList)
                {
                    stringMembers += member.DisplayName;
                    if (member != memberList.Last())
                    {
                        stringMembers += Environment.NewLine;
                    }
                }

                document.Replace("<WT_READER_LIST>", stringMembers, true, true);
                document.Replace("<WT_READER_COUNT>", memberList.Count().ToString(), true, true);

                //Hospitality
                stringMembers = "";
                // Same pattern for hospitality.
                memberList = JWSchedulerDataObject.PersonsListActive.Where(x => x.UseForHospitality == true).ToList();
                foreach (var member in memberList)
                {
                    stringMembers += member.DisplayName;
                    if (member != memberList.Last())
                    {
                        stringMembers += Environment.NewLine;
                    }
                }

                document.Replace("<HOSPITALITY_LIST>", stringMembers, true, true);
                document.Replace("<HOSPITALITY_COUNT>", memberList.Count().ToString(), true, true);

                //Save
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
                    // Only page index 0 is rendered, so pages after the first are absent from the
                    // image. The bitmap is then written as PNG.
                    System.Drawing.Image image = document.SaveToImages(0, ImageType.Bitmap);
                    image.Save(outputFile, ImageFormat.Png);
                }

                // Reached only on success; on either catch path the document is not closed here.
                document.Close();
                return true;
            }
            catch (IOException)
            {
                // An IOException is reported as the output file being open elsewhere. Invoke runs
                // the dialog on the UI thread whatever thread called SaveSchedule, and blocks
                // until it is dismissed.
                Application.Current.Dispatcher.Invoke((Action)(() =>
                {
                    var customWindow = new CustomErrorView(JWSchedulerDataObject.ProgramUI.FileAlreadyExistsPleaseClose);
                    customWindow.Owner = Application.Current.MainWindow;
                    customWindow.DataContext = this;
                    customWindow.ShowDialog();
                }));
                return false;
            }
            catch (Exception ex)
            {
                // Passing true captures file and line data. The last frame of the exception's
                // trace is the outermost one, the call inside this method that failed. Its line
                // number is 0 when no debug symbols are present.
                StackTrace st = new StackTrace(ex, true);
                var line = st.GetFrame(st.FrameCount - 1).GetFileLineNumber();

                Application.Current.Dispatcher.Invoke((Action)(() =>
                {
                    // Shows the method name, that line and the full exception text in the larger
                    // error window.
                    var customWindow = new CustomErrorLargeView("SaveSchedule() - Line: " + line + Environment.NewLine + ex.ToString());
                    customWindow.Owner = Application.Current.MainWindow;
                    customWindow.DataContext = this;
                    customWindow.ShowDialog();
                }));
                return false;
            }
        }
    }
}
