/*
 * Builds the email, preview, print and save commands for the report screen, plus select-all and
 * clear-all commands for persons and territories; each command property returns a new RelayCommand
 * on every read. Every output command follows one path: ShowWarningAndStop may end it, a target
 * path is chosen, IsProcessing is raised while ProcessReport writes the file on a worker task, and
 * the boolean result leads either to an error dialog or to the follow-up step. That step hands an
 * attachment to the email flow, opens the file, or shows a print dialog. CanProcessReport is the
 * shared gate inside all four can-execute checks. SaveDefaultTemplate stores the chosen template
 * name in the setting that matches the report type.
 */
using JW_Scheduler.DataConnection;
using JW_Scheduler.Models;
using JW_Scheduler.UI_Objects;
using static JW_Scheduler.UI_Objects.Enums;
using JW_Scheduler.Views.OtherViews;
using Microsoft.Win32;
using MicroMvvm;
using Spire.Doc;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

using System.Windows.Forms;
using System.Drawing.Printing;
using JW_Scheduler.Helpers;
using Enums = JW_Scheduler.UI_Objects.Enums;

namespace JW_Scheduler.ViewModels.Printing
{
    partial class SaveAndPrintViewModel : ObservableObject
    {
        #region Commands

        /// <summary>
        /// The command takes an optional EmailSpecialFilterTypes argument from its binding and
        /// passes it to both the execute method and the can-execute check.
        /// </summary>
        public ICommand Email
        {
            get
            {
                return new RelayCommand<EmailSpecialFilterTypes?>(EmailExecute, CanEmailExecute);
            }
        }

        /// <summary>
        /// Allowed whenever the report can be processed, except for S21PublisherCardsForCO with
        /// OneFilePerGroup on; the filter argument plays no part in the check.
        /// </summary>
        private bool CanEmailExecute(EmailSpecialFilterTypes? emailPersonFilter = EmailSpecialFilterTypes.EveryoneInReport)
        {
            return CanProcessReport() && !(SelectedReportType == ReportTypes.S21PublisherCardsForCO
                && SelectedReportType == ReportTypes.S21PublisherCardsForCO && OneFilePerGroup);
        }

        /// <summary>
        /// The method is async void so it can await report generation from a command handler; the
        /// UI thread stays free while ProcessReport runs.
        /// </summary>
        public async void EmailExecute(EmailSpecialFilterTypes? emailPersonFilter = EmailSpecialFilterTypes.EveryoneInReport)
        {
            if (ShowWarningAndStop())
                return;

            // make sure they review the check box
            if (CanSendIndividually && !SendIndividually)
            {
                // When individual sending is available but switched off, the user has to confirm
                // that choice. Closing or cancelling the dialog returns anything but true, and the
                // command ends before the attachments folder is touched.
                var result = new CustomQuestionBigView(JWSchedulerDataObject.ProgramUI.NotSendIndividually, JWSchedulerDataObject.ProgramUI.AreYouSure)
                {
                    Owner = System.Windows.Application.Current.MainWindow,
                    DataContext = this
                }.ShowDialog();

                if (result != true)
                    return;
            }

            // The attachments folder is emptied before generation, so the only files in it are the
            // ones written by this run.
            FileWriter.ClearAttachmentsFolder();

            // if group to group email set attachment name here
            string outputFile = ProgramConstants.ATTACHMENTS_FOLDER;
            // With individual sending on, outputFile stays the bare folder path and ProcessReport
            // receives the folder. Otherwise it names one file in that folder, built from the
            // report name plus the extension for the selected format.
            if (!SendIndividually)
            {
                outputFile = ProgramConstants.ATTACHMENTS_FOLDER + GetReportName() + HelperMethods.GetAttachmentExtension(SelectedFileFormat);
            }

            // result2 is assigned inside the lambda and read only after the await, so the check
            // below sees the value the worker produced.
            bool result2 = false;
            IsProcessing = true;
            // IsProcessing is true only while ProcessReport runs on the thread pool, and it drops
            // back to false whether generation succeeds or fails.
            await Task.Run(() => { result2 = ProcessReport(outputFile, SelectedFileFormat); });
            IsProcessing = false;

            if (result2)
            {
                // Only the default EveryoneInReport filter is narrowed, and only for
                // VisitingSpeakerInvitations, where it becomes PublicTalkCoordinatorsInReport; any
                // other filter passed in is kept as given.
                if (emailPersonFilter == Enums.EmailSpecialFilterTypes.EveryoneInReport && SelectedReportType == ReportTypes.VisitingSpeakerInvitations)
                    emailPersonFilter = Enums.EmailSpecialFilterTypes.PublicTalkCoordinatorsInReport;

                // The filter and the attachment are both set before NewEmail turns true, so both
                // are in place when the flag changes.
                EmailSpecialFilter = (EmailSpecialFilterTypes)emailPersonFilter;
                // A single file goes under the report name with its extension, which the
                // recipient's mail program needs to open it.
                Attachment = new EmailAttachment
                {
                    Name = GetReportName() + (SendIndividually ? "" : HelperMethods.GetAttachmentExtension(SelectedFileFormat)),
                    FilePath = outputFile,
                    MultiplePersons = SendIndividually,
                    ShowGroupName = SeparateByGroup
                };

                // NewEmail goes true here and back to false before the method returns, so it acts
                // as a brief pulse rather than a lasting state.
                NewEmail = true;
            }
            else
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() => { new CustomErrorView(JWSchedulerDataObject.ProgramUI.ErrorProcessingYourRequest) { Owner = System.Windows.Application.Current.MainWindow }.ShowDialog(); }));

            outputFile = "";

            NewEmail = false;
        }

        /// <summary>
        /// Preview always produces a PDF, whatever format is selected on the screen.
        /// </summary>
        public ICommand Preview
        {
            get
            {
                return new RelayCommand(PreviewExecute, CanPreviewExecute);
            }
        }
        /// <summary>
        /// Preview requires CanProcessReport, excludes S21PublisherCardsForCO, and rejects
        /// DutiesSchedule when the template path contains "Columns"; every other report type passes
        /// that last clause. The FilePath read is safe because CanProcessReport is false for a null
        /// template, so &amp;&amp; stops first. Example: DutiesSchedule with a path containing
        /// "Columns" gives false, and the same path with PersonList gives true.
        /// </summary>
        private bool CanPreviewExecute()
        {
            return CanProcessReport() && SelectedReportType != ReportTypes.S21PublisherCardsForCO &&

                (SelectedReportType == ReportTypes.DutiesSchedule &&
                !SelectedTemplate.FilePath.Contains("Columns") ||

                SelectedReportType != ReportTypes.DutiesSchedule);
        }

        /// <summary>
        /// Writes a PDF to the updates folder and then starts it, so it opens in a separate
        /// program.
        /// </summary>
        private async void PreviewExecute()
        {
            if (ShowWarningAndStop())
                return;

            // Preview writes a single file, so individual sending is switched off before
            // processing, and it stays off afterwards on this view model.
            SendIndividually = false;

            // A numeric suffix from JWSchedulerDataObject.Random is added to the file name, so
            // repeated previews of the same report usually go to different files in the updates
            // folder.
            string outputFile = ProgramConstants.UPDATES_FOLDER + GetReportName() + "-" + JWSchedulerDataObject.Random.Next(999).ToString() + ".pdf";

            bool result = false;
            IsProcessing = true;
            await Task.Run(() => { result = ProcessReport(outputFile, ReportFileFormats.PDF); });
            IsProcessing = false;

            if (result)
            {
                // The PDF path itself is given as the process file name with an empty Verb, so
                // opening it depends on the system's handler for the file. Any exception from
                // Start shows the PDF reader message.
                var p = new Process();
                p.StartInfo.FileName = outputFile;

                p.StartInfo.Verb = "";
                try
                {
                    p.Start();
                }
                catch (Exception)
                {
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() => { new CustomErrorView(JWSchedulerDataObject.ProgramUI.YourPDFReaderProgramIsOutdated) { Owner = System.Windows.Application.Current.MainWindow }.ShowDialog(); }));
                }
            }
            else
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() => { new CustomErrorView(JWSchedulerDataObject.ProgramUI.ErrorProcessingYourRequest) { Owner = System.Windows.Application.Current.MainWindow }.ShowDialog(); }));
        }

        /// <summary>
        /// Print always goes through a Word file, whatever format is selected.
        /// </summary>
        public ICommand Print
        {
            get
            {
                return new RelayCommand(PrintExecute, CanPrintExecute);
            }
        }

        /// <summary>
        /// Only CanProcessReport gates printing, so the DutiesSchedule "Columns" templates and
        /// S21PublisherCardsForCO, which preview excludes, can still be printed.
        /// </summary>
        private bool CanPrintExecute()
        {
            return CanProcessReport();
        }

        /// <summary>
        /// Generates a .docx, loads it back with Spire.Doc, and prints it through a Windows Forms
        /// print dialog. The updates folder is cleared afterwards.
        /// </summary>
        private async void PrintExecute()
        {
            // Here SendIndividually is cleared before the warning check, so it ends up off even
            // when ShowWarningAndStop ends the command.
            SendIndividually = false;

            if (ShowWarningAndStop())
                return;

            // The name has no random suffix, so each print of the same report writes to the same
            // path in the updates folder.
            string outputFile = ProgramConstants.UPDATES_FOLDER + GetReportName() + ".docx";

            bool result = false;
            IsProcessing = true;
            await Task.Run(() => { result = ProcessReport(outputFile, ReportFileFormats.Word); });
            IsProcessing = false;

            if (result)
            {
                try
                {
                    // The generated file is reopened as a Spire.Doc Document, whose PrintDocument
                    // supplies the pages for printing.
                    var doc = new Document();
                    doc.LoadFromFile(outputFile);

                    // Configure the dialog
                    var dialog = new PrintDialog
                    {
                        AllowPrintToFile = true,
                        AllowCurrentPage = true,
                        AllowSomePages = true,
                        UseEXDialog = true,
                    };

                    // The dialog is attached to the document before its PrintDocument is read.
                    // Print runs only when the dialog returns OK, and any other result ends
                    // quietly.
                    doc.PrintDialog = dialog;
                    var printDoc = doc.PrintDocument;

                    // Print the document
                    if (dialog.ShowDialog() == DialogResult.OK)
                        printDoc.Print();
                }
                catch
                {
                    // default printer has issues?
                    new CustomErrorView(JWSchedulerDataObject.ProgramUI.DefaultPrinterHasProblems) { Owner = System.Windows.Application.Current.MainWindow, DataContext = this }.ShowDialog();
                }
            }
            else
                new CustomErrorView(JWSchedulerDataObject.ProgramUI.ErrorReportCouldNotBeCreated) { Owner = System.Windows.Application.Current.MainWindow, DataContext = this }.ShowDialog();

            // The five-second wait and ClearUpdatesFolder run on both the success and the failure
            // paths. They act on the same folder that preview writes its PDFs to.
            await Task.Delay(5000);

            FileWriter.ClearUpdatesFolder();
        }

        /// <summary>
        /// Save writes to a path the user picks, in the selected format.
        /// </summary>
        public ICommand Save
        {
            get
            {
                return new RelayCommand(SaveExecute, CanSaveExecute);
            }
        }

        /// <summary>
        /// Save uses the same gate as print: only CanProcessReport.
        /// </summary>
        private bool CanSaveExecute()
        {
            return CanProcessReport();
        }

        /// <summary>
        /// Asks for a target path, generates the report there, then offers to open the result.
        /// </summary>
        private async void SaveExecute()
        {
            if (ShowWarningAndStop())
                return;

            // Saving writes a single file, so individual sending is switched off the same way
            // preview does it.
            SendIndividually = false;

            string outputFile = GetOutputFilePath();
            // GetOutputFilePath returns "" both when the dialog is cancelled and when it throws.
            // In either case nothing is generated and no message follows.
            if (outputFile != "")
            {
                bool result = false;
                IsProcessing = true;
                await Task.Run(() => { result = ProcessReport(outputFile, SelectedFileFormat); });
                IsProcessing = false;

                if (result)
                {
                    var result2 = new CustomQuestionBigView(JWSchedulerDataObject.ProgramUI.SavedSuccessfully, JWSchedulerDataObject.ProgramUI.OpenNow) { Owner = System.Windows.Application.Current.MainWindow, DataContext = this }.ShowDialog();
                    // ShowDialog returns a nullable bool here, so a closed or cancelled question
                    // dialog gives null or false and the file is not opened.
                    if (result2 == true)
                    {
					    var p = new Process();
					    // For S21PublisherCardsForCO with OneFilePerGroup, the folder holding the
					    // chosen path is opened instead of the file. For example,
					    // "C:\Reports\Cards.pdf" opens "C:\Reports".
					    if (OneFilePerGroup && SelectedReportType == ReportTypes.S21PublisherCardsForCO)
                            p.StartInfo.FileName = Path.GetDirectoryName(outputFile);
                        else
						    p.StartInfo.FileName = outputFile;

					    // As in preview, an empty Verb and a path as FileName leave opening to the
					    // system's handler, and a failure to start shows the PDF reader message.
					    p.StartInfo.Verb = "";
					    try
					    {
						    p.Start();
					    }
					    catch (Exception)
					    {
						    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() => { new CustomErrorView(JWSchedulerDataObject.ProgramUI.YourPDFReaderProgramIsOutdated) { Owner = System.Windows.Application.Current.MainWindow }.ShowDialog(); }));
					    }
				    }
                }
                else
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() => { new CustomErrorView(JWSchedulerDataObject.ProgramUI.ErrorProcessingYourRequest) { Owner = System.Windows.Application.Current.MainWindow, DataContext = this }.ShowDialog(); }));
            }

            outputFile = "";
        }

        #endregion Commands

        /// <summary>
        /// Records the chosen template name in the Settings property for the current report type.
        /// S88MeetingAttendanceRecord, PersonsNoReport and any type with no case store nothing.
        /// Some setting names differ from the enum: JWOrgSummary writes LastPublisherJWOrgSummary,
        /// and CircuitOverseerVisitSchedule writes LastCOVisitSchedule. A new report type needs its
        /// own case here, or its template choice is not kept.
        /// </summary>
        private void SaveDefaultTemplate(string selectedTemplateName)
        {
            switch (SelectedReportType)
            {
                default:
                    break;

                case Enums.ReportTypes.WeeklyOverview:
                    JWSchedulerDataObject.Settings.LastWeeklyOverview = selectedTemplateName;
                    break;

                case Enums.ReportTypes.FieldServiceGroups:
                    JWSchedulerDataObject.Settings.LastFieldServiceGroups = selectedTemplateName;
                    break;

                case Enums.ReportTypes.OtherGroups:
                    JWSchedulerDataObject.Settings.LastOtherGroups = selectedTemplateName;
                    break;

                case Enums.ReportTypes.CongregationResponsibilities:
                    JWSchedulerDataObject.Settings.LastCongregationResponsibilities = selectedTemplateName;
                    break;

                case Enums.ReportTypes.CongregationSummary:
                    JWSchedulerDataObject.Settings.LastCongregationSummary = selectedTemplateName;
                    break;

                case Enums.ReportTypes.S88MeetingAttendanceRecord:
                    break;

                case Enums.ReportTypes.TerritoryAssignmentRecords:
                    JWSchedulerDataObject.Settings.LastTerritoryAssignmentRecords = selectedTemplateName;
                    break;

                case Enums.ReportTypes.TerritoriesAssigned:
                    JWSchedulerDataObject.Settings.LastTerritoriesAssigned = selectedTemplateName;
                    break;

                case Enums.ReportTypes.TerritoryCoverage:
                    JWSchedulerDataObject.Settings.LastTerritoryCoverage = selectedTemplateName;
                    break;

                case Enums.ReportTypes.TerritoryCards:
                    JWSchedulerDataObject.Settings.LastTerritoryCards = selectedTemplateName;
                    break;

                case Enums.ReportTypes.LiteratureRequests:
                    JWSchedulerDataObject.Settings.LastLiteratureRequests = selectedTemplateName;
                    break;

                case Enums.ReportTypes.S10CongregationAnalysisReport:
                    JWSchedulerDataObject.Settings.LastS10CongregationAnalysisReport = selectedTemplateName;
                    break;

                case Enums.ReportTypes.S21PublisherCards:
                    JWSchedulerDataObject.Settings.LastS21PublisherCards = selectedTemplateName;
                    break;

                case Enums.ReportTypes.S21PublisherCardsForCO:
                    JWSchedulerDataObject.Settings.LastS21PublisherCardsForCO = selectedTemplateName;
                    break;

                case Enums.ReportTypes.GroupFieldServiceReportsCollection:
                    JWSchedulerDataObject.Settings.LastGroupFieldServiceReportsCollection = selectedTemplateName;
                    break;

                case Enums.ReportTypes.CongregationFieldServiceSummary:
                    JWSchedulerDataObject.Settings.LastCongregationFieldServiceSummary = selectedTemplateName;
                    break;

                case Enums.ReportTypes.PersonsNoReport:
                    break;

                case Enums.ReportTypes.CongregationFieldServiceTotals:
                    JWSchedulerDataObject.Settings.LastCongregationFieldServiceTotals = selectedTemplateName;
                    break;

                case Enums.ReportTypes.PublishersFieldServiceSummary:
                    JWSchedulerDataObject.Settings.LastPublishersFieldServiceSummary = selectedTemplateName;
                    break;

                case Enums.ReportTypes.PublishersFieldServiceDetailed:
                    JWSchedulerDataObject.Settings.LastPublishersFieldServiceDetailed = selectedTemplateName;
                    break;

                case Enums.ReportTypes.JWOrgSummary:
                    JWSchedulerDataObject.Settings.LastPublisherJWOrgSummary = selectedTemplateName;
                    break;

                case Enums.ReportTypes.MissingReports:
                    JWSchedulerDataObject.Settings.LastMissingReports = selectedTemplateName;
                    break;

                case Enums.ReportTypes.MissingAndZeroHourReportsHistory:
                    JWSchedulerDataObject.Settings.LastMissingAndZeroHourReportsHistory = selectedTemplateName;
                    break;

                case Enums.ReportTypes.Pioneers:
                    JWSchedulerDataObject.Settings.LastPioneers = selectedTemplateName;
                    break;

                case Enums.ReportTypes.RegularPioneerHours:
                    JWSchedulerDataObject.Settings.LastRegularPioneerHours = selectedTemplateName;
                    break;

                case Enums.ReportTypes.Baptised1Year:
                    JWSchedulerDataObject.Settings.LastBaptised1Year = selectedTemplateName;
                    break;

                case Enums.ReportTypes.PersonList:
                    JWSchedulerDataObject.Settings.LastPersonList = selectedTemplateName;
                    break;

                case Enums.ReportTypes.PersonContactInformation:
                    JWSchedulerDataObject.Settings.LastPersonContactInformation = selectedTemplateName;
                    break;

                case Enums.ReportTypes.PersonDetailedInformation:
                    JWSchedulerDataObject.Settings.LastPersonDetailedInformation = selectedTemplateName;
                    break;

                case Enums.ReportTypes.PersonInformationCheck:
                    JWSchedulerDataObject.Settings.LastPersonInformationCheck = selectedTemplateName;
                    break;

                case Enums.ReportTypes.PersonsSpiritualSummary:
                    JWSchedulerDataObject.Settings.LastPersonsSpiritualSummary = selectedTemplateName;
                    break;

                case Enums.ReportTypes.EmergencyContactList:
                    JWSchedulerDataObject.Settings.LastEmergencyContactList = selectedTemplateName;
                    break;

                case Enums.ReportTypes.EmergencyContactListCondensed:
                    JWSchedulerDataObject.Settings.LastEmergencyContactListCondensed = selectedTemplateName;
                    break;

                case Enums.ReportTypes.PersonAwayPeriods:
                    JWSchedulerDataObject.Settings.LastPersonAwayPeriods = selectedTemplateName;
                    break;

                case Enums.ReportTypes.CongregationResponsibilitiesByPerson:
                    JWSchedulerDataObject.Settings.LastCongregationResponsibilitiesByPerson = selectedTemplateName;
                    break;

                case Enums.ReportTypes.AssignmentsByPerson:
                    JWSchedulerDataObject.Settings.LastAssignmentsByPerson = selectedTemplateName;
                    break;

                case Enums.ReportTypes.DutiesPersonList:
                    JWSchedulerDataObject.Settings.LastDutiesPersonList = selectedTemplateName;
                    break;

                case Enums.ReportTypes.WeekendAssignmentsPersonList:
                    JWSchedulerDataObject.Settings.LastWeekendAssignmentsPersonList = selectedTemplateName;
                    break;

                case Enums.ReportTypes.FieldServiceAssignmentsPersonList:
                    JWSchedulerDataObject.Settings.LastFieldServiceAssignmentsPersonList = selectedTemplateName;
                    break;

                case Enums.ReportTypes.AppPersons:
                    JWSchedulerDataObject.Settings.LastAppPersons = selectedTemplateName;
                    break;

                case Enums.ReportTypes.LifeAndMinistrySchedule:
                    JWSchedulerDataObject.Settings.LastLifeAndMinistrySchedule = selectedTemplateName;
                    break;

                case Enums.ReportTypes.ChairmanOutline:
                    JWSchedulerDataObject.Settings.LastChairmanOutline = selectedTemplateName;
                    break;

                case Enums.ReportTypes.AssignmentSlips:
                    JWSchedulerDataObject.Settings.LastAssignmentSlips = selectedTemplateName;
                    break;

                case Enums.ReportTypes.SchoolWorksheets:
                    JWSchedulerDataObject.Settings.LastSchoolWorksheets = selectedTemplateName;
                    break;

                case Enums.ReportTypes.CLMAssignmentsByPerson:
                    JWSchedulerDataObject.Settings.LastCLMAssignmentsByPerson = selectedTemplateName;
                    break;

                case Enums.ReportTypes.SchoolUsageHistory:
                    JWSchedulerDataObject.Settings.LastSchoolUsageHistory = selectedTemplateName;
                    break;

                case Enums.ReportTypes.NonSchoolUsageHistory:
                    JWSchedulerDataObject.Settings.LastNonSchoolUsageHistory = selectedTemplateName;
                    break;

                case Enums.ReportTypes.PublicTalkSchedule:
                    JWSchedulerDataObject.Settings.LastPublicTalkSchedule = selectedTemplateName;
                    break;

                case Enums.ReportTypes.PublicTalkAssignments:
                    JWSchedulerDataObject.Settings.LastPublicTalkAssignments = selectedTemplateName;
                    break;

                case Enums.ReportTypes.AwayPublicTalksList:
                    JWSchedulerDataObject.Settings.LastAwayPublicTalksList = selectedTemplateName;
                    break;

                case Enums.ReportTypes.UpcomingPublicSpeakers:
                    JWSchedulerDataObject.Settings.LastUpcomingPublicSpeakers = selectedTemplateName;
                    break;

                case Enums.ReportTypes.VisitingSpeakerInvitations:
                    JWSchedulerDataObject.Settings.LastVisitingSpeakerInvitations = selectedTemplateName;
                    break;

                case Enums.ReportTypes.PublicSpeakersList:
                    JWSchedulerDataObject.Settings.LastPublicSpeakersList = selectedTemplateName;
                    break;

                case Enums.ReportTypes.PublicTalkHistory:
                    JWSchedulerDataObject.Settings.LastPublicTalkHistory = selectedTemplateName;
                    break;

                case Enums.ReportTypes.PublicSpeakersExchangeSummary:
                    JWSchedulerDataObject.Settings.LastPublicSpeakersExchangeSummary = selectedTemplateName;
                    break;

                case Enums.ReportTypes.PublicSpeakersExchangeHistory:
                    JWSchedulerDataObject.Settings.LastPublicSpeakersExchangeHistory = selectedTemplateName;
                    break;

                case Enums.ReportTypes.DutiesSchedule:
                    JWSchedulerDataObject.Settings.LastDutiesSchedule = selectedTemplateName;
                    break;

                case Enums.ReportTypes.CleaningSchedule:
                    JWSchedulerDataObject.Settings.LastCleaningSchedule = selectedTemplateName;
                    break;

                case Enums.ReportTypes.GardenCareSchedule:
                    JWSchedulerDataObject.Settings.LastGardenCareSchedule = selectedTemplateName;
                    break;

                case Enums.ReportTypes.MaintenanceCalendar:
                    JWSchedulerDataObject.Settings.LastMaintenanceCalendar = selectedTemplateName;
                    break;

                case Enums.ReportTypes.MaintenanceScheduleYearly:
                    JWSchedulerDataObject.Settings.LastMaintenanceScheduleYearly = selectedTemplateName;
                    break;

                case Enums.ReportTypes.MaintenanceScheduleMonthly:
                    JWSchedulerDataObject.Settings.LastMaintenanceScheduleMonthly = selectedTemplateName;
                    break;

                case Enums.ReportTypes.MaintenanceDutiesByPerson:
                    JWSchedulerDataObject.Settings.LastMaintenanceDutiesByPerson = selectedTemplateName;
                    break;

                case Enums.ReportTypes.FieldServiceSchedule:
                    JWSchedulerDataObject.Settings.LastFieldServiceSchedule = selectedTemplateName;
                    break;

                case Enums.ReportTypes.PublicWitnessingSchedule:
                    JWSchedulerDataObject.Settings.LastPublicWitnessingSchedule = selectedTemplateName;
                    break;

                case Enums.ReportTypes.CircuitOverseerReport:
                    JWSchedulerDataObject.Settings.LastCircuitOverseerReport = selectedTemplateName;
                    break;

                case Enums.ReportTypes.CircuitOverseerVisitSchedule:
                    JWSchedulerDataObject.Settings.LastCOVisitSchedule = selectedTemplateName;
                    break;

                case Enums.ReportTypes.CODetailsHostShepherdingMeals:
                    JWSchedulerDataObject.Settings.LastCODetailsHostShepherdingMeals = selectedTemplateName;
                    break;

                case Enums.ReportTypes.COListScheduledFieldMinistry:
                    JWSchedulerDataObject.Settings.LastCOListScheduledFieldMinistry = selectedTemplateName;
                    break;
            }
        }

        /// <summary>
        /// Shows the WPF save dialog, prefilled with the report name, and returns the chosen full
        /// path, or "" when the user cancels or an exception occurs.
        /// </summary>
        private string GetOutputFilePath()
        {
            try
            {
                var saveFileDialog = new Microsoft.Win32.SaveFileDialog
                {
                    FileName = GetReportName()
                };

                // Each known format sets a default extension and a one-entry filter; for example,
                // Word gives ".docx" and lists only *.docx files. A format not listed here leaves
                // the dialog without a filter or default extension.
                if (SelectedFileFormat == ReportFileFormats.Word)
                {
                    saveFileDialog.DefaultExt = ".docx";
                    saveFileDialog.Filter = "DOCX (.docx)|*.docx";
                }
                else if (SelectedFileFormat == ReportFileFormats.PDF)
                {
                    saveFileDialog.DefaultExt = ".pdf";
                    saveFileDialog.Filter = "PDF (.pdf)|*.pdf";
                }
                else if (SelectedFileFormat == ReportFileFormats.Image)
                {
                    saveFileDialog.DefaultExt = ".png";
                    saveFileDialog.Filter = "PNG (.png)|*.png";
                }
                else if (SelectedFileFormat == ReportFileFormats.XPS)
                {
                    saveFileDialog.DefaultExt = ".xps";
                    saveFileDialog.Filter = "XPS (.xps)|*.xps";
                }

                var result = saveFileDialog.ShowDialog();
                // ShowDialog returns a nullable bool, so only an explicit true yields the file
                // name and every other result yields "".
                return result == true ? saveFileDialog.FileName : "";
            }
            catch (Exception ex)
            {
                // The full exception text, prefixed with the method name, is shown in the large
                // error view. Returning "" makes SaveExecute behave as if the user had cancelled.
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() => { new CustomErrorLargeView(@"GetOutputFilePath() - " + ex.ToString()) { Owner = System.Windows.Application.Current.MainWindow, DataContext = this }.ShowDialog(); }));
                return "";
            }
        }

        #region Select All/None Commands

        public ICommand SelectAllPersons
        {
            get
            {
                return new RelayCommand(SelectAllPersonsExecute);
            }
        }

        /// <summary>
        /// Selects only the persons in PersonsAssignFilteredBySearch. That is the same collection
        /// CanProcessReport checks for at least one selected person.
        /// </summary>
        private void SelectAllPersonsExecute()
        {
            foreach (var person in JWSchedulerDataObject.PersonsAssignFilteredBySearch)
            {
                person.IsSelected = true;
            }
        }

        public ICommand UnSelectAllPersons
        {
            get
            {
                return new RelayCommand(UnSelectAllPersonsExecute);
            }
        }

        /// <summary>
        /// Clearing walks PersonsListHere, while select-all walks PersonsAssignFilteredBySearch.
        /// </summary>
        private void UnSelectAllPersonsExecute()
        {
            foreach (var person in JWSchedulerDataObject.PersonsListHere)
            {
                person.IsSelected = false;
            }
        }

        public ICommand SelectAllTerritories
        {
            get
            {
                return new RelayCommand(SelectAllTerritoriesExecute);
            }
        }

        private void SelectAllTerritoriesExecute()
        {
            // The loop runs over a ToList copy of TerritoriesList rather than the live collection.
            foreach (var territory in TerritoriesList.ToList())
            {
                territory.IsSelected = true;
            }
        }

        public ICommand UnSelectAllTerritories
        {
            get
            {
                return new RelayCommand(UnSelectAllTerritoriesExecute);
            }
        }

        /// <summary>
        /// Uses the same snapshot approach as select-all. CanProcessReport checks
        /// JWSchedulerDataObject.Territories, not TerritoriesList, when it looks for a selection.
        /// </summary>
        private void UnSelectAllTerritoriesExecute()
        {
            foreach (var territory in TerritoriesList.ToList())
            {
                territory.IsSelected = false;
            }
        }

		#endregion Select All/None Commands

        #region Properties

        #region Selected Report Data

        /// <summary>
        /// Returns true only when none of the blocking conditions holds: no template or an empty
        /// path, or a required year, month, month range, week or territory left unselected. The
        /// per-report rules block S21PublisherCards with no person, S10CongregationAnalysisReport
        /// with no year, an exchange summary for "ALL" or "", "Columns" duty templates in PDF or
        /// XPS, and a "4 Weeks" field service template without exactly four weeks. Screens that
        /// allow person selection block when no person is selected.
        /// </summary>
        private bool CanProcessReport()
        {
            // The null-template test comes first, and || stops at the first true term, so the
            // later SelectedTemplate.FilePath reads never run on a null template. Example:
            // FieldServiceSchedule with a template path containing "4 Weeks" and three weeks
            // selected gives Count 3, which is not 4, so the whole expression inside is true and
            // the method returns false.
            return !((SelectedTemplate == null || SelectedTemplate.FilePath == "" ||

                        (ReportNeedsYears && !YearsList.Any(x => x.IsSelected)) ||
                        (ReportNeedsMonth && SelectedMonth == null) ||
                        (ReportNeedsMultipleMonths && (SelectedStartMonth == null || SelectedEndMonth == null)) ||
                        (ReportNeedsWeeks && !Weeks.Any(x => x.IsSelected)) ||
                        (ReportNeedsTerritories && !JWSchedulerDataObject.Territories.Any(x => x.IsSelected)) ||

                        (SelectedReportType == ReportTypes.S21PublisherCards && !JWSchedulerDataObject.PersonsAssignFilteredBySearch.Any(x => x.IsSelected)) ||
                        (SelectedReportType == ReportTypes.S10CongregationAnalysisReport && SelectedYear == null) ||
                        (SelectedReportType == ReportTypes.PublicSpeakersExchangeSummary && (SelectedPublicSpeakerCongregationID == "ALL" || SelectedPublicSpeakerCongregationID == "")) ||

                        (SelectedReportType == ReportTypes.DutiesSchedule &&
                        (SelectedTemplate.FilePath.Contains("Columns") && (SelectedFileFormat == ReportFileFormats.PDF || SelectedFileFormat == ReportFileFormats.XPS) )) ||
                        
                        (SelectedReportType == ReportTypes.FieldServiceSchedule && SelectedTemplate != null

                        && SelectedTemplate.FilePath.Contains("4 Weeks") && Weeks.Count(x => x.IsSelected) != 4) ||

                        (CanSelectPersons && !JWSchedulerDataObject.PersonsAssignFilteredBySearch.Any(x => x.IsSelected))
                        ));
        }

        #endregion Selected Report Data

        #endregion Properties
    }
}
