/*
 * Fills a Word template with the congregation's responsibility headings and the people assigned to
 * each role, then saves it as Word, PDF, XPS or a PNG of the first page. SaveSchedule runs in a
 * fixed order: load the template, replace the heading tokens with the congregation-language
 * labels, look up each role holder and assistant by the IDs stored on Congregation, replace the
 * member tokens, strip any token still left, and save. Failures never reach the caller as
 * exceptions. They end in an error dialog and a false result, and a missing template file also
 * gives false, but with no dialog.
 */
using System;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using JW_Scheduler.Models;
using static JW_Scheduler.UI_Objects.Enums;
using JW_Scheduler.Views.OtherViews;
using Spire.Doc;

namespace JW_Scheduler.ReportPrinters.Congregation
{
    /// <summary>
    /// Builds the congregation responsibilities report from the shared JWSchedulerDataObject. It
    /// keeps no state of its own apart from that object, so one instance can print the report more
    /// than once.
    /// </summary>
    class CongregationResponsibilitiesPrinter
    {
        /// <summary>
        /// The data source for every label, person and setting the report reads. It is also used
        /// for the error dialog texts.
        /// </summary>
        private readonly JWSchedulerDataObject JWSchedulerDataObject;

        /// <summary>
        /// Keeps the data object for later SaveSchedule calls. Nothing is read from it until then,
        /// so it may still be filled in after construction.
        /// </summary>
        public CongregationResponsibilitiesPrinter(JWSchedulerDataObject jwSchedulerDataObject)
        {
            this.JWSchedulerDataObject = jwSchedulerDataObject;
        }

        /// <summary>
        /// Returns true once a known format has been written to outputFile. Returns false when
        /// templateFilePath does not exist, or after showing an error dialog. The template is
        /// expected to contain the angle-bracket tokens that the method replaces below.
        /// </summary>
        public bool SaveSchedule(string templateFilePath, string outputFile, ReportFileFormats fileFormat)
        {
            try
            {
                Document doc = new Document(); //Create Word document

                // A missing template file skips all work and falls through to the plain false
                // below, so the user sees no message for that case.
                if (doc != null && File.Exists(templateFilePath))
                {
                    // The template is read from disk on each call, so template edits are picked up
                    // without restarting the program.
                    doc.LoadFromFile(templateFilePath);

                    // Heading tokens come first and take texts from CongregationLanguageUI, so the
                    // headings follow the congregation's language rather than the program's. In
                    // Spire.Doc the two trailing true arguments ask for a case-sensitive,
                    // whole-word match, so "<SOUND>" must appear in the template exactly as
                    // written.
                    doc.Replace("<CONGREGATION_NAME>", JWSchedulerDataObject.Congregation.Name, true, true);
                    doc.Replace("<REPORT_NAME>", JWSchedulerDataObject.CongregationLanguageUI.CongregationResponsibilities, true, true);
                    doc.Replace("<COBE>", JWSchedulerDataObject.CongregationLanguageUI.CoordinatorOfTheBodyOfElders, true, true);
                    doc.Replace("<SECRETARY>", JWSchedulerDataObject.CongregationLanguageUI.Secretary, true, true);
                    doc.Replace("<SERVICE_OVERSEER>", JWSchedulerDataObject.CongregationLanguageUI.ServiceOverseer, true, true);
                    doc.Replace("<ATTENDANTS>", JWSchedulerDataObject.CongregationLanguageUI.Attendants, true, true);
                    doc.Replace("<REPORTS>", JWSchedulerDataObject.CongregationLanguageUI.Reports, true, true);
                    doc.Replace("<LITERATURE_AND_MAGAZINES>", JWSchedulerDataObject.CongregationLanguageUI.LiteratureAndMagazines, true, true);
                    doc.Replace("<SOUND>", JWSchedulerDataObject.CongregationLanguageUI.Sound, true, true);
                    doc.Replace("<VIDEO>", JWSchedulerDataObject.CongregationLanguageUI.Video, true, true);
                    doc.Replace("<ACCOUNTS>", JWSchedulerDataObject.CongregationLanguageUI.Accounts, true, true);
                    doc.Replace("<TERRITORY>", JWSchedulerDataObject.CongregationLanguageUI.Territory, true, true);
                    doc.Replace("<PUBLIC_TALKS>", JWSchedulerDataObject.CongregationLanguageUI.PublicTalks, true, true);
                    doc.Replace("<LIFE_AND_MINISTRY_MEETING>", JWSchedulerDataObject.CongregationLanguageUI.LifeAndMinistryMeeting, true, true);
                    doc.Replace("<AUXILIARY_COUNSELOR>", JWSchedulerDataObject.CongregationLanguageUI.AuxiliaryCounselor, true, true);
                    doc.Replace("<WATCHTOWER>", JWSchedulerDataObject.CongregationLanguageUI.Watchtower, true, true);
                    doc.Replace("<MAINTENANCE>", JWSchedulerDataObject.CongregationLanguageUI.Maintenance, true, true);
                    doc.Replace("<KH_OPERATING_COMMITTEE>", JWSchedulerDataObject.CongregationLanguageUI.KHOperatingCommittee, true, true);
                    doc.Replace("<CLEANING>", JWSchedulerDataObject.CongregationLanguageUI.Cleaning, true, true);
                    // The format string comes from Settings.DateFormat, but no culture is passed,
                    // so month and day names follow the current thread culture.
                    doc.Replace("<PRINTED_DATE>", JWSchedulerDataObject.CongregationLanguageUI.Printed + " " + DateTime.Now.ToString(JWSchedulerDataObject.Settings.DateFormat), true, true);

                    //--ADD MEMBERS TO DOCUMENT--

                    #region Coordinator of the Body of Elders & Assistant

                    Person cobeMember = JWSchedulerDataObject.PersonsListHere.FirstOrDefault(x => x.PersonID == JWSchedulerDataObject.Congregation.COBEPersonID);
                    // FirstOrDefault gives null when no person has the stored ID, for example when
                    // the ID points to someone no longer in PersonsListHere. The null checks below
                    // rely on this.
                    Person cobeAssistantMember = JWSchedulerDataObject.PersonsListHere.FirstOrDefault(x => x.PersonID == JWSchedulerDataObject.Congregation.COBEAssistant1PersonID);

                    // With both people found, the cell reads "Name" on one line and "Assistant:
                    // Name2" on the next. With only the coordinator found, it shows just the name.
                    // If the coordinator is missing, the token is left alone and removed by the
                    // final regex, even when an assistant exists, so the assistant is not printed.
                    if (cobeMember != null && cobeAssistantMember != null)
                    {
                        doc.Replace("<COBE_MEMBER>", cobeMember.DisplayName + Environment.NewLine + JWSchedulerDataObject.CongregationLanguageUI.Assistant + ": " + cobeAssistantMember.DisplayName, true, true);
                    }
                    else if (cobeMember != null)
                    {
                        doc.Replace("<COBE_MEMBER>", cobeMember.DisplayName, true, true);
                    }

                    #endregion

                    #region Secretary & Assistant

                    // Secretary and assistant follow the same lookup pattern as the coordinator
                    // block above.
                    Person secretaryMember = JWSchedulerDataObject.PersonsListHere.FirstOrDefault(x => x.PersonID == JWSchedulerDataObject.Congregation.SecretaryPersonID);
                    Person secretaryAssistantMember = JWSchedulerDataObject.PersonsListHere.FirstOrDefault(x => x.PersonID == JWSchedulerDataObject.Congregation.SecretaryAssistant1PersonID);

                    // Same three outcomes as the coordinator block: two lines, one name, or an
                    // empty cell once the regex has removed the unfilled token.
                    if (secretaryMember != null && secretaryAssistantMember != null)
                    {
                        doc.Replace("<SECRETARY_MEMBER>", secretaryMember.DisplayName + Environment.NewLine + JWSchedulerDataObject.CongregationLanguageUI.Assistant + ": " + secretaryAssistantMember.DisplayName, true, true);
                    }
                    else if (secretaryMember != null)
                    {
                        doc.Replace("<SECRETARY_MEMBER>", secretaryMember.DisplayName, true, true);
                    }

                    #endregion

                    #region Service Overseer & Assistant

                    // Service overseer and assistant are found by their own ID pair on
                    // Congregation.
                    Person soMember = JWSchedulerDataObject.PersonsListHere.FirstOrDefault(x => x.PersonID == JWSchedulerDataObject.Congregation.ServiceOverseerPersonID);
                    Person soAssistantMember = JWSchedulerDataObject.PersonsListHere.FirstOrDefault(x => x.PersonID == JWSchedulerDataObject.Congregation.ServiceOverseerAssistant1PersonID);

                    // The first name carries no role label, unlike the servant blocks further
                    // down.
                    if (soMember != null && soAssistantMember != null)
                    {
                        doc.Replace("<SO_MEMBER>", soMember.DisplayName + Environment.NewLine + JWSchedulerDataObject.CongregationLanguageUI.Assistant + ": " + soAssistantMember.DisplayName, true, true);
                    }
                    else if (soMember != null)
                    {
                        doc.Replace("<SO_MEMBER>", soMember.DisplayName, true, true);
                    }

                    #endregion

                    #region Attendants Servant & Assistant

                    // From here on, the main person's line gets a role label such as Servant,
                    // Coordinator, Overseer or Conductor when an assistant is also shown.
                    Person attendantsServantMember = JWSchedulerDataObject.PersonsListHere.FirstOrDefault(x => x.PersonID == JWSchedulerDataObject.Congregation.AttendantsServantPersonID);
                    Person attendantsAssistantMember = JWSchedulerDataObject.PersonsListHere.FirstOrDefault(x => x.PersonID == JWSchedulerDataObject.Congregation.AttendantsServantAssistant1PersonID);

                    if (attendantsServantMember != null && attendantsAssistantMember != null)
                    {
                        // For example, with both found the cell reads "Servant: A" then
                        // "Assistant: B". With only the servant found, it shows just "A", without
                        // the "Servant:" label.
                        doc.Replace("<ATTENDANTS_MEMBERS>", JWSchedulerDataObject.CongregationLanguageUI.Servant + ": " + attendantsServantMember.DisplayName + Environment.NewLine
                            + JWSchedulerDataObject.CongregationLanguageUI.Assistant + ": " + attendantsAssistantMember.DisplayName, true, true);
                    }
                    else if (attendantsServantMember != null)
                    {
                        doc.Replace("<ATTENDANTS_MEMBERS>", attendantsServantMember.DisplayName, true, true);
                    }

                    #endregion

                    #region Reports Servant & Assistant

                    // Reports servant and assistant use the same labelled pattern as the
                    // attendants.
                    Person reportsServantMember = JWSchedulerDataObject.PersonsListHere.FirstOrDefault(x => x.PersonID == JWSchedulerDataObject.Congregation.ReportsServantPersonID);
                    Person reportsAssistantMember = JWSchedulerDataObject.PersonsListHere.FirstOrDefault(x => x.PersonID == JWSchedulerDataObject.Congregation.ReportsServantAssistant1PersonID);

                    if (reportsServantMember != null && reportsAssistantMember != null)
                    {
                        doc.Replace("<REPORTS_MEMBERS>", JWSchedulerDataObject.CongregationLanguageUI.Servant + ": " + reportsServantMember.DisplayName + Environment.NewLine
                            + JWSchedulerDataObject.CongregationLanguageUI.Assistant + ": " + reportsAssistantMember.DisplayName, true, true);
                    }
                    else if (reportsServantMember != null)
                    {
                        doc.Replace("<REPORTS_MEMBERS>", reportsServantMember.DisplayName, true, true);
                    }

                    #endregion

                    #region Literature & Magazines

                    // Literature servant and assistant fill the literature-and-magazines token.
                    Person literatureMagazineServantMember = JWSchedulerDataObject.PersonsListHere.FirstOrDefault(x => x.PersonID == JWSchedulerDataObject.Congregation.LiteratureServantPersonID);
                    Person literatureMagazineAssistantMember = JWSchedulerDataObject.PersonsListHere.FirstOrDefault(x => x.PersonID == JWSchedulerDataObject.Congregation.LiteratureServantAssistant1PersonID);

                    if (literatureMagazineServantMember != null && literatureMagazineAssistantMember != null)
                    {
                        // Labelled Servant and Assistant lines, as for attendants and reports.
                        doc.Replace("<LITERATURE_AND_MAGAZINES_MEMBERS>", JWSchedulerDataObject.CongregationLanguageUI.Servant + ": " + literatureMagazineServantMember.DisplayName + Environment.NewLine + 
                            JWSchedulerDataObject.CongregationLanguageUI.Assistant + ": " + literatureMagazineAssistantMember.DisplayName, true, true);
                    }
                    else if (literatureMagazineServantMember != null)
                    {
                        doc.Replace("<LITERATURE_AND_MAGAZINES_MEMBERS>", literatureMagazineServantMember.DisplayName, true, true);
                    }

                    #endregion

                    #region Sound & Video

                    // A single servant ID pair fills the combined sound-and-video token.
                    Person soundVideoServantMember = JWSchedulerDataObject.PersonsListHere.FirstOrDefault(x => x.PersonID == JWSchedulerDataObject.Congregation.SoundAndVideoServantPersonID);
                    Person soundVideoAssistantMember = JWSchedulerDataObject.PersonsListHere.FirstOrDefault(x => x.PersonID == JWSchedulerDataObject.Congregation.SoundAndVideoServantAssistant1PersonID);

                    if (soundVideoServantMember != null && soundVideoAssistantMember != null)
                    {
                        // Both lines go into one cell, separated by Environment.NewLine.
                        doc.Replace("<SOUND_AND_VIDEO_MEMBERS>", JWSchedulerDataObject.CongregationLanguageUI.Servant + ": " + soundVideoServantMember.DisplayName + Environment.NewLine + JWSchedulerDataObject.CongregationLanguageUI.Assistant + ": " + soundVideoAssistantMember.DisplayName, true, true);
                    }
                    else if (soundVideoServantMember != null)
                    {
                        doc.Replace("<SOUND_AND_VIDEO_MEMBERS>", soundVideoServantMember.DisplayName, true, true);
                    }

                    #endregion

                    #region Accounts

                    // Accounts servant and assistant follow the same pattern.
                    Person accountsServantMember = JWSchedulerDataObject.PersonsListHere.FirstOrDefault(x => x.PersonID == JWSchedulerDataObject.Congregation.AccountsServantPersonID);
                    Person accountsAssistantMember = JWSchedulerDataObject.PersonsListHere.FirstOrDefault(x => x.PersonID == JWSchedulerDataObject.Congregation.AccountsServantAssistant1PersonID);

                    if (accountsServantMember != null && accountsAssistantMember != null)
                    {
                        doc.Replace("<ACCOUNTS_MEMBERS>", JWSchedulerDataObject.CongregationLanguageUI.Servant + ": " + accountsServantMember.DisplayName + Environment.NewLine + JWSchedulerDataObject.CongregationLanguageUI.Assistant + ": " + accountsAssistantMember.DisplayName, true, true);
                    }
                    else if (accountsServantMember != null)
                    {
                        doc.Replace("<ACCOUNTS_MEMBERS>", accountsServantMember.DisplayName, true, true);
                    }

                    #endregion

                    #region Territory

                    // Territory servant and assistant follow the same pattern.
                    Person territoryServantMember = JWSchedulerDataObject.PersonsListHere.FirstOrDefault(x => x.PersonID == JWSchedulerDataObject.Congregation.TerritoryServantPersonID);
                    Person territoryAssistantMember = JWSchedulerDataObject.PersonsListHere.FirstOrDefault(x => x.PersonID == JWSchedulerDataObject.Congregation.TerritoryServantAssistant1PersonID);

                    if (territoryServantMember != null && territoryAssistantMember != null)
                    {
                        doc.Replace("<TERRITORY_MEMBERS>", JWSchedulerDataObject.CongregationLanguageUI.Servant + ": " + territoryServantMember.DisplayName + Environment.NewLine
                            + JWSchedulerDataObject.CongregationLanguageUI.Assistant + ": " + territoryAssistantMember.DisplayName, true, true);
                    }
                    else if (territoryServantMember != null)
                    {
                        doc.Replace("<TERRITORY_MEMBERS>", territoryServantMember.DisplayName, true, true);
                    }

                    #endregion

                    #region Public Talks

                    // The public talk coordinator's line is labelled Coordinator rather than
                    // Servant when an assistant is shown.
                    Person publicTalkCoordinator = JWSchedulerDataObject.PersonsListHere.FirstOrDefault(x => x.PersonID == JWSchedulerDataObject.Congregation.PublicTalkCoordinatorPersonID);
                    Person publicTalkAssistant = JWSchedulerDataObject.PersonsListHere.FirstOrDefault(x => x.PersonID == JWSchedulerDataObject.Congregation.PublicTalkCoordinatorAssistant1PersonID);

                    if (publicTalkCoordinator != null && publicTalkAssistant != null)
                    {
                        doc.Replace("<PUBLIC_TALKS_MEMBERS>", JWSchedulerDataObject.CongregationLanguageUI.Coordinator + ": " + publicTalkCoordinator.DisplayName + Environment.NewLine
                            + JWSchedulerDataObject.CongregationLanguageUI.Assistant + ": " + publicTalkAssistant.DisplayName, true, true);
                    }
                    else if (publicTalkCoordinator != null)
                    {
                        doc.Replace("<PUBLIC_TALKS_MEMBERS>", publicTalkCoordinator.DisplayName, true, true);
                    }

                    #endregion

                    #region Life and Ministry Meeting

                    // The life and ministry meeting block labels its main person Overseer.
                    Person clmOverseer = JWSchedulerDataObject.PersonsListHere.FirstOrDefault(x => x.PersonID == JWSchedulerDataObject.Congregation.LMMOPersonID);
                    Person clmAssistant = JWSchedulerDataObject.PersonsListHere.FirstOrDefault(x => x.PersonID == JWSchedulerDataObject.Congregation.LMMOAssistant1PersonID);

                    if (clmOverseer != null && clmAssistant != null)
                    {
                        doc.Replace("<LIFE_AND_MINISTRY_MEETING_MEMBERS>", JWSchedulerDataObject.CongregationLanguageUI.Overseer + ": " + clmOverseer.DisplayName + Environment.NewLine + JWSchedulerDataObject.CongregationLanguageUI.Assistant + ": " + clmAssistant.DisplayName, true, true);
                    }
                    else if (clmOverseer != null)
                    {
                        doc.Replace("<LIFE_AND_MINISTRY_MEETING_MEMBERS>", clmOverseer.DisplayName, true, true);
                    }

                    #endregion

                    #region Auxiliary Counselor

                    // This role has only one person and no assistant lookup. An unknown ID leaves
                    // the token for the regex to clear.
                    Person auxiliaryCounselor = JWSchedulerDataObject.PersonsListHere.FirstOrDefault(x => x.PersonID == JWSchedulerDataObject.Congregation.AuxiliaryCounselorPersonID);

                    if (auxiliaryCounselor != null)
                    {
                        doc.Replace("<AUXILIARY_COUNSELOR_MEMBERS>", auxiliaryCounselor.DisplayName, true, true);
                    }

                    #endregion

                    #region Watchtower

                    // The Watchtower block labels its main person Conductor. The second person
                    // still appears under the Assistant label.
                    Person watchtowerConductor = JWSchedulerDataObject.PersonsListHere.FirstOrDefault(x => x.PersonID == JWSchedulerDataObject.Congregation.WatchtowerStudyConductorPersonID);
                    Person watchtowerBackup = JWSchedulerDataObject.PersonsListHere.FirstOrDefault(x => x.PersonID == JWSchedulerDataObject.Congregation.WatchtowerStudyConductorAssistant1PersonID);

                    if (watchtowerConductor != null && watchtowerBackup != null)
                    {
                        doc.Replace("<WATCHTOWER_MEMBERS>", JWSchedulerDataObject.CongregationLanguageUI.Conductor + ": " + watchtowerConductor.DisplayName + Environment.NewLine
                            + JWSchedulerDataObject.CongregationLanguageUI.Assistant + ": " + watchtowerBackup.DisplayName, true, true);
                    }
                    else if (watchtowerConductor != null)
                    {
                        doc.Replace("<WATCHTOWER_MEMBERS>", watchtowerConductor.DisplayName, true, true);
                    }

                    #endregion

                    #region Maintenance

                    Person kingdomHallServantMember = JWSchedulerDataObject.PersonsListHere.FirstOrDefault(x => x.PersonID == JWSchedulerDataObject.Congregation.MaintenanceCoordinatorPersonID);
                    Person kingdomHallAssistantMember = JWSchedulerDataObject.PersonsListHere.FirstOrDefault(x => x.PersonID == JWSchedulerDataObject.Congregation.MaintenanceCoordinatorAssistant1PersonID);

                    if (kingdomHallServantMember != null && kingdomHallAssistantMember != null)
                    {
                        doc.Replace("<MAINTENANCE_MEMBERS>", JWSchedulerDataObject.CongregationLanguageUI.Coordinator + ": " + kingdomHallServantMember.DisplayName + Environment.NewLine
                            + JWSchedulerDataObject.CongregationLanguageUI.Assistant + ": " + kingdomHallAssistantMember.DisplayName, true, true);
                    }
                    else if (kingdomHallServantMember != null)
                    {
                        doc.Replace("<MAINTENANCE_MEMBERS>", kingdomHallServantMember.DisplayName, true, true);
                    }

                    #endregion

                    #region KH Operating Committee

                    // The two committee members are peers, so no role labels are added.
                    Person operatingCommitteeMember1 = JWSchedulerDataObject.PersonsListHere.FirstOrDefault(x => x.PersonID == JWSchedulerDataObject.Congregation.KingdomHallOperatingCommittee1PersonID);
                    Person operatingCommitteeMember2 = JWSchedulerDataObject.PersonsListHere.FirstOrDefault(x => x.PersonID == JWSchedulerDataObject.Congregation.KingdomHallOperatingCommittee2PersonID);

                    // Both found gives the two names on separate lines. Only the first found gives
                    // one name. If the first is missing, the token is left for the regex, so
                    // member 2 alone is never printed.
                    if (operatingCommitteeMember1 != null && operatingCommitteeMember2 != null)
                    {
                        doc.Replace("<KH_OPERATING_COMMITTEE_MEMBERS>", operatingCommitteeMember1.DisplayName + Environment.NewLine + operatingCommitteeMember2.DisplayName, true, true);
                    }
                    else if (operatingCommitteeMember1 != null)
                    {
                        doc.Replace("<KH_OPERATING_COMMITTEE_MEMBERS>", operatingCommitteeMember1.DisplayName, true, true);
                    }

                    #endregion

                    #region Cleaning

                    // The cleaning coordinator and assistant use the Coordinator label like
                    // maintenance.
                    Person cleaningServantMember = JWSchedulerDataObject.PersonsListHere.FirstOrDefault(x => x.PersonID == JWSchedulerDataObject.Congregation.CleaningCoordinatorPersonID);
                    Person cleaningAssistantMember = JWSchedulerDataObject.PersonsListHere.FirstOrDefault(x => x.PersonID == JWSchedulerDataObject.Congregation.CleaningCoordinatorAssistant1PersonID);

                    if (cleaningServantMember != null && cleaningAssistantMember != null)
                    {
                        doc.Replace("<CLEANING_MEMBERS>", JWSchedulerDataObject.CongregationLanguageUI.Coordinator + ": " + cleaningServantMember.DisplayName + Environment.NewLine
                            + JWSchedulerDataObject.CongregationLanguageUI.Assistant + ": " + cleaningAssistantMember.DisplayName, true, true);
                    }
                    else if (cleaningServantMember != null)
                    {
                        doc.Replace("<CLEANING_MEMBERS>", cleaningServantMember.DisplayName, true, true);
                    }

                    #endregion

                    // The lazy pattern "<.*?>" matches the shortest run from "<" to the next ">",
                    // so each leftover token such as "<CLEANING_MEMBERS>" is removed on its own
                    // instead of one match spanning from the first token to the last. This must
                    // come after every Replace above, or filled tokens would be erased too. Any
                    // other angle-bracketed text in the template is removed as well.
                    Regex regex = new Regex("<.*?>");
                    doc.Replace(regex, "");

                    // Only these four formats write a file. Any other value writes nothing, yet
                    // the method still reaches the true return.
                    if (fileFormat == ReportFileFormats.Word)
                    {
                        doc.SaveToFile(outputFile, FileFormat.Docx);
                    }
                    else if (fileFormat == ReportFileFormats.PDF)
                    {
                        doc.SaveToFile(outputFile, FileFormat.PDF);
                    }
                    else if (fileFormat == ReportFileFormats.XPS)
                    {
                        doc.SaveToFile(outputFile, FileFormat.XPS);
                    }
                    else if (fileFormat == ReportFileFormats.Image)
                    {
                        // SaveToImages(0, ...) renders only page index 0. A report longer than one
                        // page loses the rest in the image output.
                        doc.SaveToImages(0, Spire.Doc.Documents.ImageType.Bitmap).Save(outputFile, ImageFormat.Png);
                    }

                    // Closing releases the loaded document once it has been saved.
                    doc.Close();

                    return true;
                }

                // Reached only when the template file does not exist.
                return false;
            }
            catch (IOException) //If the file is already opened, this error will be caught
            {
                // The dialog is built through the application dispatcher so that it is created on
                // the UI thread even when SaveSchedule runs elsewhere. Invoke blocks until the
                // user closes it.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    // The message asks the user to close the file, since an IOException here
                    // usually means the output file is open in another program.
                    new CustomErrorView(this.JWSchedulerDataObject.ProgramUI.FileAlreadyExistsPleaseClose)
                    {
                        Owner = Application.Current.MainWindow,
                        DataContext = this
                    }.ShowDialog();
                });

                return false;
            }
            catch (Exception ex)
            {
                // Passing true asks the trace for file and line data. GetFileLineNumber gives 0
                // when no symbol file is present.
                var st = new StackTrace(ex, true);
                // The last frame in an exception's trace is the one nearest the catch. Here that
                // is the line inside SaveSchedule whose call led to the throw.
                var frame = st.GetFrame(st.FrameCount - 1);
                var line = frame.GetFileLineNumber();

                Application.Current.Dispatcher.Invoke(() =>
                {
                    // The large view shows the method name, that line and the full exception text,
                    // so the user can pass on enough detail to locate the failure.
                    new CustomErrorLargeView("SaveSchedule() - Line: " + line + Environment.NewLine + ex.ToString())
                    {
                        Owner = Application.Current.MainWindow,
                        DataContext = this
                    }.ShowDialog();
                });

                // Every exception path returns false after its dialog, so callers only need to
                // check the result.
                return false;
            }
        }
    }
}
