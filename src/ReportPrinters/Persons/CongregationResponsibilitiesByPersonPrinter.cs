/*
 * Builds a report, from a Word template loaded with Spire.Doc, that lists each given person with
 * the congregation responsibilities they hold, then saves it as Word, PDF, XPS or a PNG image.
 * SaveSchedule fills the template's placeholder tokens and then appends every member's name and
 * responsibility lines into the first paragraph of the first section. For each member it asks
 * GetCongregationResponsibilitiesText for that text, which compares the member's PersonID against
 * each role slot on the shared JWSchedulerDataObject's Congregation. Failures are shown in modal
 * dialogs run on the UI dispatcher, and the caller sees them only as a false return.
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
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows;

namespace JW_Scheduler.ReportPrinters.Persons
{
    /// <summary>
    /// Stateless apart from the data object passed in, so one instance can produce several reports.
    /// Each call to SaveSchedule reads the current congregation, language and settings values at
    /// that moment.
    /// </summary>
    internal class CongregationResponsibilitiesByPersonPrinter
    {
        #region Variables & Constructors
        /// <summary>
        /// Source of the congregation role assignments, localized labels, field service groups and
        /// the date format used when the report is built.
        /// </summary>
        private readonly JWSchedulerDataObject JWSchedulerDataObject;

        /// <summary>
        /// Keeps the reference as given. Every later read goes through it, so changes made to the
        /// object after construction show up in reports saved afterwards.
        /// </summary>
        public CongregationResponsibilitiesByPersonPrinter(JWSchedulerDataObject jWSchedulerDataObject)
        {
            this.JWSchedulerDataObject = jWSchedulerDataObject;
        }
        #endregion

        #region Save
        /// <summary>
        /// Returns true once the chosen format has been written and the document closed, and false
        /// after any exception has been shown to the user. The members are sorted here, so callers
        /// may pass them in any order. filterText is printed as given into the FILTER placeholder.
        /// </summary>
        public bool SaveSchedule(List<Person> members, string filterText, bool includeGroupResponsibilities, string templateFilePath, string outputFile, ReportFileFormats fileFormat)
        {
            try
            {
                // A fresh Document per call, so placeholders replaced in one report never leak
                // into the next.
                Document doc = new Document();
                // The template must contain the tokens replaced below. A token that is absent is
                // simply not replaced, and a missing or unreadable file lands in one of the catch
                // blocks.
                doc.LoadFromFile(templateFilePath);
                // The two true flags make each replacement case-sensitive and whole-word, so only
                // the exact upper-case tokens in the template are swapped.
                doc.Replace("<CONGREGATION_NAME>", JWSchedulerDataObject.Congregation.Name, true, true);
                doc.Replace("<REPORT_NAME>", JWSchedulerDataObject.CongregationLanguageUI.CongregationResponsibilitiesByPerson, true, true);
                doc.Replace("<FILTER>", filterText, true, true);
                // The printed stamp is the localized "Printed" label, a space, and the current
                // local time formatted with the user's DateFormat setting.
                doc.Replace("<PRINTED_DATE>", JWSchedulerDataObject.CongregationLanguageUI.Printed + " " + DateTime.Now.ToString(JWSchedulerDataObject.Settings.DateFormat), true, true);

                // All member text is appended to this single paragraph, so the template needs at
                // least one section with at least one paragraph. Otherwise the indexing throws and
                // the general catch reports it.
                Paragraph paragraph = doc.Sections[0].Paragraphs[0];

                // Sorted by FullNameReverse. OrderBy is stable, so people with equal keys keep
                // their input order. An empty list appends nothing and still saves the filled
                // template.
                foreach (var member in members.OrderBy(x => x.FullNameReverse))
                {
                    // U+000B is Word's manual line break. The name and the lines after it
                    // therefore stay in the one paragraph, each on its own line.
                    TextRange textRange = paragraph.AppendText(member.DisplayName + "\u000B");
                    // Only this run is bold at 12 points. The responsibility text appended below
                    // keeps the paragraph's own formatting.
                    textRange.CharacterFormat.Bold = true;
                    textRange.CharacterFormat.FontSize = 12;

                    // The text comes back either empty or as lines that each end in a line break.
                    var congregationResponsibilities = GetCongregationResponsibilitiesText(member, includeGroupResponsibilities);
                    // A member with no responsibilities gets "\n" after the name. A member with
                    // responsibilities gets one extra line break, which leaves a blank line before
                    // the next name. For example, a sole secretary produces the Secretary label
                    // followed by two line breaks.
                    if (string.IsNullOrWhiteSpace(congregationResponsibilities))
                        congregationResponsibilities += "\n";
                    else
                        congregationResponsibilities += "\u000B";

                    // Appended as a separate run, after the bold name run has been formatted.
                    paragraph.AppendText(congregationResponsibilities);
                }

                // Word, PDF and XPS are written straight from the document. A format value not
                // matched by any branch writes no file, and the method still closes the document
                // and returns true.
                if (fileFormat == ReportFileFormats.Word)
                    doc.SaveToFile(outputFile, FileFormat.Docx);
                else if (fileFormat == ReportFileFormats.PDF)
                    doc.SaveToFile(outputFile, FileFormat.PDF);
                else if (fileFormat == ReportFileFormats.XPS)
                    doc.SaveToFile(outputFile, FileFormat.XPS);
                else if (fileFormat == ReportFileFormats.Image)
                {
                    // Renders only page index 0. A report longer than one page therefore loses its
                    // later pages in the image output.
                    var images = doc.SaveToImages(0, ImageType.Bitmap);
                    // Written as PNG whatever extension outputFile has.
                    images.Save(outputFile, ImageFormat.Png);
                }

                // Reached only on success. Both catch blocks return without this call.
                doc.Close();
                // True here means the save calls returned without throwing.
                return true;
            }
            catch (IOException)
            {
                // An IOException usually means the output file is held open by another program, so
                // the user is asked to close it. Dispatcher.Invoke builds the dialog on the UI
                // thread even when saving runs elsewhere, and it blocks until the dialog is
                // dismissed.
                Application.Current.Dispatcher.Invoke(delegate
                {
                    // Owned by the main window, so the dialog stays modal over it. The message
                    // text is the program's localized file-in-use string.
                    var view = new CustomErrorView(JWSchedulerDataObject.ProgramUI.FileAlreadyExistsPleaseClose) { Owner = Application.Current.MainWindow, DataContext = this };
                    view.ShowDialog();
                });
                // The caller cannot tell this case from the general failure below, since both
                // return false.
                return false;
            }
            catch (Exception ex)
            {
                // Get stack trace for the exception with source file information
                var st = new StackTrace(ex, true);
                // Get the top stack frame
                var frame = st.GetFrame(st.FrameCount - 1);
                // Get the line number from the stack frame
                var line = frame.GetFileLineNumber();
                // GetFileLineNumber returns 0 when no symbol information is loaded, so the
                // reported line may be 0.
                Application.Current.Dispatcher.Invoke(delegate
                {
                    // ex.ToString() carries the exception type, message, inner exceptions and
                    // stack trace, giving more detail than the line number alone.
                    var view = new CustomErrorLargeView("SaveSchedule() - Line: " + line + Environment.NewLine + ex.ToString()) { Owner = Application.Current.MainWindow, DataContext = this };
                    view.ShowDialog();
                });
                // Reached after the user closes the error dialog, because Invoke waits for
                // ShowDialog to return.
                return false;
            }
        }
        /// <summary>
        /// Every check below is independent. A person who fills several slots gets one line per
        /// slot, in the fixed order of the checks, and each line ends in U+000B. If nothing
        /// matches, the result is an empty string.
        /// </summary>
        private string GetCongregationResponsibilitiesText(Person member, bool includeGroupResponsibilities)
        {
            // Starting from an empty string means the result is never null, which the whitespace
            // check in SaveSchedule relies on.
            string text = "";
            // A principal slot adds just the localized role label. For example, a member who is
            // the coordinator gets that label plus a line break.
            text += member.PersonID == JWSchedulerDataObject.Congregation.COBEPersonID ? JWSchedulerDataObject.CongregationLanguageUI.CoordinatorOfTheBodyOfElders + "\u000B" : "";
            // An assistant slot adds the same role label, SPACECHAR, then the bracketed assistant
            // label. Assistant 1 and Assistant 2 give identical text, so a person in both gets the
            // line twice.
            text += member.PersonID == JWSchedulerDataObject.Congregation.COBEAssistant1PersonID ? JWSchedulerDataObject.CongregationLanguageUI.CoordinatorOfTheBodyOfElders + JWSchedulerDataObject.CongregationLanguageUI.SPACECHAR + JWSchedulerDataObject.CongregationLanguageUI.AssistantWithBrackets + "\u000B" : "";
            text += member.PersonID == JWSchedulerDataObject.Congregation.COBEAssistant2PersonID ? JWSchedulerDataObject.CongregationLanguageUI.CoordinatorOfTheBodyOfElders + JWSchedulerDataObject.CongregationLanguageUI.SPACECHAR + JWSchedulerDataObject.CongregationLanguageUI.AssistantWithBrackets + "\u000B" : "";
            // Secretary slots follow the same principal-then-two-assistants pattern as the
            // coordinator slots above.
            text += member.PersonID == JWSchedulerDataObject.Congregation.SecretaryPersonID ? JWSchedulerDataObject.CongregationLanguageUI.Secretary + "\u000B" : "";
            text += member.PersonID == JWSchedulerDataObject.Congregation.SecretaryAssistant1PersonID ? JWSchedulerDataObject.CongregationLanguageUI.Secretary + JWSchedulerDataObject.CongregationLanguageUI.SPACECHAR + JWSchedulerDataObject.CongregationLanguageUI.AssistantWithBrackets + "\u000B" : "";
            text += member.PersonID == JWSchedulerDataObject.Congregation.SecretaryAssistant2PersonID ? JWSchedulerDataObject.CongregationLanguageUI.Secretary + JWSchedulerDataObject.CongregationLanguageUI.SPACECHAR + JWSchedulerDataObject.CongregationLanguageUI.AssistantWithBrackets + "\u000B" : "";
            // Service overseer slots, again one principal line and two bracketed assistant
            // variants.
            text += member.PersonID == JWSchedulerDataObject.Congregation.ServiceOverseerPersonID ? JWSchedulerDataObject.CongregationLanguageUI.ServiceOverseer + "\u000B" : "";
            text += member.PersonID == JWSchedulerDataObject.Congregation.ServiceOverseerAssistant1PersonID ? JWSchedulerDataObject.CongregationLanguageUI.ServiceOverseer + JWSchedulerDataObject.CongregationLanguageUI.SPACECHAR + JWSchedulerDataObject.CongregationLanguageUI.AssistantWithBrackets + "\u000B" : "";
            text += member.PersonID == JWSchedulerDataObject.Congregation.ServiceOverseerAssistant2PersonID ? JWSchedulerDataObject.CongregationLanguageUI.ServiceOverseer + JWSchedulerDataObject.CongregationLanguageUI.SPACECHAR + JWSchedulerDataObject.CongregationLanguageUI.AssistantWithBrackets + "\u000B" : "";
            // Life and ministry meeting overseer slots, same pattern.
            text += member.PersonID == JWSchedulerDataObject.Congregation.LMMOPersonID ? JWSchedulerDataObject.CongregationLanguageUI.LifeAndMinistryMeetingOverseer + "\u000B" : "";
            text += member.PersonID == JWSchedulerDataObject.Congregation.LMMOAssistant1PersonID ? JWSchedulerDataObject.CongregationLanguageUI.LifeAndMinistryMeetingOverseer + JWSchedulerDataObject.CongregationLanguageUI.SPACECHAR + JWSchedulerDataObject.CongregationLanguageUI.AssistantWithBrackets + "\u000B" : "";
            text += member.PersonID == JWSchedulerDataObject.Congregation.LMMOAssistant2PersonID ? JWSchedulerDataObject.CongregationLanguageUI.LifeAndMinistryMeetingOverseer + JWSchedulerDataObject.CongregationLanguageUI.SPACECHAR + JWSchedulerDataObject.CongregationLanguageUI.AssistantWithBrackets + "\u000B" : "";
            // Auxiliary counselor slots, same pattern.
            text += member.PersonID == JWSchedulerDataObject.Congregation.AuxiliaryCounselorPersonID ? JWSchedulerDataObject.CongregationLanguageUI.AuxiliaryCounselor + "\u000B" : "";
            text += member.PersonID == JWSchedulerDataObject.Congregation.AuxiliaryCounselorAssistant1PersonID ? JWSchedulerDataObject.CongregationLanguageUI.AuxiliaryCounselor + JWSchedulerDataObject.CongregationLanguageUI.SPACECHAR + JWSchedulerDataObject.CongregationLanguageUI.AssistantWithBrackets + "\u000B" : "";
            text += member.PersonID == JWSchedulerDataObject.Congregation.AuxiliaryCounselorAssistant2PersonID ? JWSchedulerDataObject.CongregationLanguageUI.AuxiliaryCounselor + JWSchedulerDataObject.CongregationLanguageUI.SPACECHAR + JWSchedulerDataObject.CongregationLanguageUI.AssistantWithBrackets + "\u000B" : "";
            // The Watchtower study conductor's two extra slots use the bracketed backup label
            // instead of the assistant label.
            text += member.PersonID == JWSchedulerDataObject.Congregation.WatchtowerStudyConductorPersonID ? JWSchedulerDataObject.CongregationLanguageUI.WatchtowerStudyConductor + "\u000B" : "";
            text += member.PersonID == JWSchedulerDataObject.Congregation.WatchtowerStudyConductorAssistant1PersonID ? JWSchedulerDataObject.CongregationLanguageUI.WatchtowerStudyConductor + JWSchedulerDataObject.CongregationLanguageUI.SPACECHAR + JWSchedulerDataObject.CongregationLanguageUI.BackupWithBrackets + "\u000B" : "";
            text += member.PersonID == JWSchedulerDataObject.Congregation.WatchtowerStudyConductorAssistant2PersonID ? JWSchedulerDataObject.CongregationLanguageUI.WatchtowerStudyConductor + JWSchedulerDataObject.CongregationLanguageUI.SPACECHAR + JWSchedulerDataObject.CongregationLanguageUI.BackupWithBrackets + "\u000B" : "";
            // Public talk coordinator slots, principal plus assistant variants.
            text += member.PersonID == JWSchedulerDataObject.Congregation.PublicTalkCoordinatorPersonID ? JWSchedulerDataObject.CongregationLanguageUI.PublicTalkCoordinator + "\u000B" : "";
            text += member.PersonID == JWSchedulerDataObject.Congregation.PublicTalkCoordinatorAssistant1PersonID ? JWSchedulerDataObject.CongregationLanguageUI.PublicTalkCoordinator + JWSchedulerDataObject.CongregationLanguageUI.SPACECHAR + JWSchedulerDataObject.CongregationLanguageUI.AssistantWithBrackets + "\u000B" : "";
            text += member.PersonID == JWSchedulerDataObject.Congregation.PublicTalkCoordinatorAssistant2PersonID ? JWSchedulerDataObject.CongregationLanguageUI.PublicTalkCoordinator + JWSchedulerDataObject.CongregationLanguageUI.SPACECHAR + JWSchedulerDataObject.CongregationLanguageUI.AssistantWithBrackets + "\u000B" : "";
            // Attendants servant slots, principal plus assistant variants.
            text += member.PersonID == JWSchedulerDataObject.Congregation.AttendantsServantPersonID ? JWSchedulerDataObject.CongregationLanguageUI.AttendantsServant + "\u000B" : "";
            text += member.PersonID == JWSchedulerDataObject.Congregation.AttendantsServantAssistant1PersonID ? JWSchedulerDataObject.CongregationLanguageUI.AttendantsServant + JWSchedulerDataObject.CongregationLanguageUI.SPACECHAR + JWSchedulerDataObject.CongregationLanguageUI.AssistantWithBrackets + "\u000B" : "";
            text += member.PersonID == JWSchedulerDataObject.Congregation.AttendantsServantAssistant2PersonID ? JWSchedulerDataObject.CongregationLanguageUI.AttendantsServant + JWSchedulerDataObject.CongregationLanguageUI.SPACECHAR + JWSchedulerDataObject.CongregationLanguageUI.AssistantWithBrackets + "\u000B" : "";
            // Accounts servant slots, principal plus assistant variants.
            text += member.PersonID == JWSchedulerDataObject.Congregation.AccountsServantPersonID ? JWSchedulerDataObject.CongregationLanguageUI.AccountsServant + "\u000B" : "";
            text += member.PersonID == JWSchedulerDataObject.Congregation.AccountsServantAssistant1PersonID ? JWSchedulerDataObject.CongregationLanguageUI.AccountsServant + JWSchedulerDataObject.CongregationLanguageUI.SPACECHAR + JWSchedulerDataObject.CongregationLanguageUI.AssistantWithBrackets + "\u000B" : "";
            text += member.PersonID == JWSchedulerDataObject.Congregation.AccountsServantAssistant2PersonID ? JWSchedulerDataObject.CongregationLanguageUI.AccountsServant + JWSchedulerDataObject.CongregationLanguageUI.SPACECHAR + JWSchedulerDataObject.CongregationLanguageUI.AssistantWithBrackets + "\u000B" : "";
            // The three operating committee slots have no principal or assistant split. Each one
            // adds the same plain label.
            text += member.PersonID == JWSchedulerDataObject.Congregation.KingdomHallOperatingCommittee1PersonID ? JWSchedulerDataObject.CongregationLanguageUI.KingdomHallOperatingCommittee + "\u000B" : "";
            text += member.PersonID == JWSchedulerDataObject.Congregation.KingdomHallOperatingCommittee2PersonID ? JWSchedulerDataObject.CongregationLanguageUI.KingdomHallOperatingCommittee + "\u000B" : "";
            text += member.PersonID == JWSchedulerDataObject.Congregation.KingdomHallOperatingCommittee3PersonID ? JWSchedulerDataObject.CongregationLanguageUI.KingdomHallOperatingCommittee + "\u000B" : "";
            // Maintenance coordinator slots, principal plus assistant variants.
            text += member.PersonID == JWSchedulerDataObject.Congregation.MaintenanceCoordinatorPersonID ? JWSchedulerDataObject.CongregationLanguageUI.MaintenanceCoordinator + "\u000B" : "";
            text += member.PersonID == JWSchedulerDataObject.Congregation.MaintenanceCoordinatorAssistant1PersonID ? JWSchedulerDataObject.CongregationLanguageUI.MaintenanceCoordinator + JWSchedulerDataObject.CongregationLanguageUI.SPACECHAR + JWSchedulerDataObject.CongregationLanguageUI.AssistantWithBrackets + "\u000B" : "";
            text += member.PersonID == JWSchedulerDataObject.Congregation.MaintenanceCoordinatorAssistant2PersonID ? JWSchedulerDataObject.CongregationLanguageUI.MaintenanceCoordinator + JWSchedulerDataObject.CongregationLanguageUI.SPACECHAR + JWSchedulerDataObject.CongregationLanguageUI.AssistantWithBrackets + "\u000B" : "";
            // Cleaning coordinator slots, principal plus assistant variants.
            text += member.PersonID == JWSchedulerDataObject.Congregation.CleaningCoordinatorPersonID ? JWSchedulerDataObject.CongregationLanguageUI.CleaningCoordinator + "\u000B" : "";
            text += member.PersonID == JWSchedulerDataObject.Congregation.CleaningCoordinatorAssistant1PersonID ? JWSchedulerDataObject.CongregationLanguageUI.CleaningCoordinator + JWSchedulerDataObject.CongregationLanguageUI.SPACECHAR + JWSchedulerDataObject.CongregationLanguageUI.AssistantWithBrackets + "\u000B" : "";
            text += member.PersonID == JWSchedulerDataObject.Congregation.CleaningCoordinatorAssistant2PersonID ? JWSchedulerDataObject.CongregationLanguageUI.CleaningCoordinator + JWSchedulerDataObject.CongregationLanguageUI.SPACECHAR + JWSchedulerDataObject.CongregationLanguageUI.AssistantWithBrackets + "\u000B" : "";
            // Literature servant slots, principal plus assistant variants.
            text += member.PersonID == JWSchedulerDataObject.Congregation.LiteratureServantPersonID ? JWSchedulerDataObject.CongregationLanguageUI.LiteratureServant + "\u000B" : "";
            text += member.PersonID == JWSchedulerDataObject.Congregation.LiteratureServantAssistant1PersonID ? JWSchedulerDataObject.CongregationLanguageUI.LiteratureServant + JWSchedulerDataObject.CongregationLanguageUI.SPACECHAR + JWSchedulerDataObject.CongregationLanguageUI.AssistantWithBrackets + "\u000B" : "";
            text += member.PersonID == JWSchedulerDataObject.Congregation.LiteratureServantAssistant2PersonID ? JWSchedulerDataObject.CongregationLanguageUI.LiteratureServant + JWSchedulerDataObject.CongregationLanguageUI.SPACECHAR + JWSchedulerDataObject.CongregationLanguageUI.AssistantWithBrackets + "\u000B" : "";
            // Territory servant slots, principal plus assistant variants.
            text += member.PersonID == JWSchedulerDataObject.Congregation.TerritoryServantPersonID ? JWSchedulerDataObject.CongregationLanguageUI.TerritoryServant + "\u000B" : "";
            text += member.PersonID == JWSchedulerDataObject.Congregation.TerritoryServantAssistant1PersonID ? JWSchedulerDataObject.CongregationLanguageUI.TerritoryServant + JWSchedulerDataObject.CongregationLanguageUI.SPACECHAR + JWSchedulerDataObject.CongregationLanguageUI.AssistantWithBrackets + "\u000B" : "";
            text += member.PersonID == JWSchedulerDataObject.Congregation.TerritoryServantAssistant2PersonID ? JWSchedulerDataObject.CongregationLanguageUI.TerritoryServant + JWSchedulerDataObject.CongregationLanguageUI.SPACECHAR + JWSchedulerDataObject.CongregationLanguageUI.AssistantWithBrackets + "\u000B" : "";
            // Sound and video servant slots, principal plus assistant variants.
            text += member.PersonID == JWSchedulerDataObject.Congregation.SoundAndVideoServantPersonID ? JWSchedulerDataObject.CongregationLanguageUI.SoundAndVideoServant + "\u000B" : "";
            text += member.PersonID == JWSchedulerDataObject.Congregation.SoundAndVideoServantAssistant1PersonID ? JWSchedulerDataObject.CongregationLanguageUI.SoundAndVideoServant + JWSchedulerDataObject.CongregationLanguageUI.SPACECHAR + JWSchedulerDataObject.CongregationLanguageUI.AssistantWithBrackets + "\u000B" : "";
            text += member.PersonID == JWSchedulerDataObject.Congregation.SoundAndVideoServantAssistant2PersonID ? JWSchedulerDataObject.CongregationLanguageUI.SoundAndVideoServant + JWSchedulerDataObject.CongregationLanguageUI.SPACECHAR + JWSchedulerDataObject.CongregationLanguageUI.AssistantWithBrackets + "\u000B" : "";
            // Reports servant slots, principal plus assistant variants.
            text += member.PersonID == JWSchedulerDataObject.Congregation.ReportsServantPersonID ? JWSchedulerDataObject.CongregationLanguageUI.ReportsServant + "\u000B" : "";
            text += member.PersonID == JWSchedulerDataObject.Congregation.ReportsServantAssistant1PersonID ? JWSchedulerDataObject.CongregationLanguageUI.ReportsServant + JWSchedulerDataObject.CongregationLanguageUI.SPACECHAR + JWSchedulerDataObject.CongregationLanguageUI.AssistantWithBrackets + "\u000B" : "";
            text += member.PersonID == JWSchedulerDataObject.Congregation.ReportsServantAssistant2PersonID ? JWSchedulerDataObject.CongregationLanguageUI.ReportsServant + JWSchedulerDataObject.CongregationLanguageUI.SPACECHAR + JWSchedulerDataObject.CongregationLanguageUI.AssistantWithBrackets + "\u000B" : "";
            // Custom responsibilities print the congregation's own stored title rather than a
            // localized label. Their assistant slots add SPACECHAR and the assistant label to that
            // title.
            text += member.PersonID == JWSchedulerDataObject.Congregation.CustomResponsibility1PersonID ? JWSchedulerDataObject.Congregation.CustomResponsibility1Title + "\u000B" : "";
            text += member.PersonID == JWSchedulerDataObject.Congregation.CustomResponsibility1Assistant1PersonID ? JWSchedulerDataObject.Congregation.CustomResponsibility1Title + JWSchedulerDataObject.CongregationLanguageUI.SPACECHAR + JWSchedulerDataObject.CongregationLanguageUI.AssistantWithBrackets + "\u000B" : "";
            text += member.PersonID == JWSchedulerDataObject.Congregation.CustomResponsibility1Assistant2PersonID ? JWSchedulerDataObject.Congregation.CustomResponsibility1Title + JWSchedulerDataObject.CongregationLanguageUI.SPACECHAR + JWSchedulerDataObject.CongregationLanguageUI.AssistantWithBrackets + "\u000B" : "";
            // Second custom responsibility, built the same way from its own stored title.
            text += member.PersonID == JWSchedulerDataObject.Congregation.CustomResponsibility2PersonID ? JWSchedulerDataObject.Congregation.CustomResponsibility2Title + "\u000B" : "";
            text += member.PersonID == JWSchedulerDataObject.Congregation.CustomResponsibility2Assistant1PersonID ? JWSchedulerDataObject.Congregation.CustomResponsibility2Title + JWSchedulerDataObject.CongregationLanguageUI.SPACECHAR + JWSchedulerDataObject.CongregationLanguageUI.AssistantWithBrackets + "\u000B" : "";
            text += member.PersonID == JWSchedulerDataObject.Congregation.CustomResponsibility2Assistant2PersonID ? JWSchedulerDataObject.Congregation.CustomResponsibility2Title + JWSchedulerDataObject.CongregationLanguageUI.SPACECHAR + JWSchedulerDataObject.CongregationLanguageUI.AssistantWithBrackets + "\u000B" : "";
            // Third custom responsibility, built the same way from its own stored title.
            text += member.PersonID == JWSchedulerDataObject.Congregation.CustomResponsibility3PersonID ? JWSchedulerDataObject.Congregation.CustomResponsibility3Title + "\u000B" : "";
            text += member.PersonID == JWSchedulerDataObject.Congregation.CustomResponsibility3Assistant1PersonID ? JWSchedulerDataObject.Congregation.CustomResponsibility3Title + JWSchedulerDataObject.CongregationLanguageUI.SPACECHAR + JWSchedulerDataObject.CongregationLanguageUI.AssistantWithBrackets + "\u000B" : "";
            text += member.PersonID == JWSchedulerDataObject.Congregation.CustomResponsibility3Assistant2PersonID ? JWSchedulerDataObject.Congregation.CustomResponsibility3Title + JWSchedulerDataObject.CongregationLanguageUI.SPACECHAR + JWSchedulerDataObject.CongregationLanguageUI.AssistantWithBrackets + "\u000B" : "";

            // The group role line is added only when the caller asks for it and the member has a
            // group responsibility other than None.
            if (includeGroupResponsibilities && member.GroupResponsibility != GroupResponsibilities.None)
            {
                // The member's group is found by matching FieldServiceGroupID. If no group
                // matches, no group line is added, even for an overseer, servant or assistant.
                var group = JWSchedulerDataObject.FieldServiceGroups.FirstOrDefault(x => x.ID == member.FieldServiceGroupID);
                if (group != null)
                {
                    // Each group role adds its localized label followed by the group name in
                    // parentheses. A member who is overseer of a group named North gets the
                    // overseer label, then " (North)", then a line break.
                    if (member.GroupResponsibility == GroupResponsibilities.Overseer)
                        text += JWSchedulerDataObject.CongregationLanguageUI.GroupOverseer + " (" + group.Name + ")" + "\u000B";
                    if (member.GroupResponsibility == GroupResponsibilities.Servant)
                        text += JWSchedulerDataObject.CongregationLanguageUI.GroupServant + " (" + group.Name + ")" + "\u000B";
                    if (member.GroupResponsibility == GroupResponsibilities.Assistant)
                        text += JWSchedulerDataObject.CongregationLanguageUI.GroupAssistant + " (" + group.Name + ")" + "\u000B";
                }
            }

            // Either empty or made of lines that each end in U+000B. SaveSchedule uses this to
            // decide which separator to add before the next person.
            return text;
        }
        #endregion
    }
}
