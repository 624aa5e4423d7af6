/*
 * Command handlers and setup for the main window's view model. Most commands show a modal dialog
 * owned by the main window, with this view model as its DataContext, and act only if the dialog
 * returns true. They read and write the shared JWSchedulerDataObject and its Settings. The
 * quick-step command fills the month range, hands the choices to SaveAndPrintViewModel and
 * EmailViewModel, then sends the email on a worker thread. CreateViewModels builds every child
 * view model, and SelectInitialViewModel and the navigation handlers assign those instances, so
 * CreateViewModels must run first. The property-changed handlers switch SelectedViewModel when
 * sharing, email or update state changes.
 */
using CsvHelper;
using JW_Scheduler.DataConnection;
using JW_Scheduler.Helpers;
using JW_Scheduler.Models;
using JW_Scheduler.UI_Objects;
using static JW_Scheduler.UI_Objects.Enums;
using JW_Scheduler.Views.MeViews;
using JW_Scheduler.Views.OtherViews;
using JW_Scheduler.Views.PrintingViews;
using MicroMvvm;
using Microsoft.Win32;
using Microsoft.WindowsAPICodePack.Dialogs;
using Google.Cloud.Firestore;
using Ionic.Zip;
using Microsoft.WindowsAPICodePack.Shell;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Mail;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Input;
using JW_Scheduler.ViewModels.CongregationViewModels;
using JW_Scheduler.ViewModels.MeViewModels;
using JW_Scheduler.ViewModels.Printing;
using JW_Scheduler.ViewModels.ScheduleViewModels;

namespace JW_Scheduler.ViewModels
{
    partial class MainViewModel : ObservableObject
    {
        /// <summary>
        /// Offers the current month and the three after it as the range, asks the user to confirm,
        /// then emails the cleaning schedule as a PDF to everyone in the report.
        /// </summary>
        async private void QuickStepSendCleaningAndGardenCareScheduleExecute()
        {
            QuickStepOption = QuickStepOptions.CleaningGardenCareSchedule;
            QuickStepMonthsList.Clear();
            var startMonth = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
            // The loop stops after the month three months ahead, so it adds four entries. If the
            // current month is January, the list holds January to April.
            while (startMonth <= new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1).AddMonths(3))
            {
                QuickStepMonthsList.Add(new Month { Date = startMonth, Number = startMonth.Month, Name = startMonth.Date.ToString("MMMM yyyy", JWSchedulerDataObject.CongregationLanguageCultureInfo) });
                startMonth = startMonth.AddMonths(1);
            }

            // By default the range is the whole list: the first entry starts it and the last ends
            // it. The user can change both in the options dialog.
            QuickStepSelectedStartMonth = QuickStepMonthsList.FirstOrDefault();
            QuickStepSelectedEndMonth = QuickStepMonthsList.LastOrDefault();

            var stepOptions = new QuickStepOptionsView { Owner = Application.Current.MainWindow, DataContext = this };
            if (stepOptions.ShowDialog() == true)
            {
                IsProcessingQuickStep = true;
                // The report settings must be set on SaveAndPrintViewModel before the email runs,
                // because EmailExecute builds the report from them.
                SaveAndPrintViewModel.SelectedFileFormatIndex = (int)ReportFileFormats.PDF;
                SaveAndPrintViewModel.SelectedReportType = ReportTypes.CleaningSchedule;
                SaveAndPrintViewModel.SelectedStartMonth = QuickStepSelectedStartMonth;
                SaveAndPrintViewModel.SelectedEndMonth = QuickStepSelectedEndMonth;
                // The template is loaded before the email is sent, so the send uses that
                // template's content.
                QuickStepLoadEmailTemplate(100051);
                // EmailExecute runs on a thread-pool thread and is awaited, so the UI stays
                // responsive while the report is built and sent.
                await Task.Run(() => SaveAndPrintViewModel.EmailExecute(EmailSpecialFilterTypes.EveryoneInReport));
            }
        }

        /// <summary>
        /// Picks the template that matches templateID. A custom template is matched by its LinkID
        /// and takes priority. If none matches, a default template is matched by its ID. If neither
        /// matches, SelectedDefaultEmailTemplate is left null.
        /// </summary>
        private void QuickStepLoadEmailTemplate(int templateID)
        {
            // Each quick step starts a new email, without the recipients and attachments of the last.
            EmailViewModel.ClearExistingEmails();
            // Resets the group selection to the first index, so the quick step does not inherit a
            // group chosen earlier.
            JWSchedulerDataObject.SelectedGroupIndex = 0;

            EmailViewModel.EmailTemplatesCustomSelected = true;
            EmailViewModel.SelectedCustomEmailTemplate = JWSchedulerDataObject.CustomEmailTemplates.FirstOrDefault(x => x.LinkID == templateID);
            if (EmailViewModel.SelectedCustomEmailTemplate == null)
            {
                // The flag is switched back before the default template is chosen, so
                // LoadEmailTemplateExecute reads from the default list.
                EmailViewModel.EmailTemplatesCustomSelected = false;
                EmailViewModel.SelectedDefaultEmailTemplate = JWSchedulerDataObject.DefaultEmailTemplates.FirstOrDefault(x => x.ID == templateID);
            }

            EmailViewModel.LoadEmailTemplateExecute();
        }

        /// <summary>
        /// Every read of this property, like the other command properties here, returns a new
        /// RelayCommand.
        /// </summary>
        public ICommand SendDataToApp { get { return new RelayCommand(SendDataToAppExecute); } }
        private void SendDataToAppExecute()
        {
            SelectSendAppDataViewExecute();
        }

        public ICommand ClearAppData { get { return new RelayCommand(ClearAppDataExecute); } }
        /// <summary>
        /// Clears the app data only after the user confirms in the are-you-sure dialog.
        /// </summary>
        private void ClearAppDataExecute()
        {
            var areYouSure = new CustomAreYouSure { Owner = Application.Current.MainWindow, DataContext = this };
            if (areYouSure.ShowDialog() == true) { JWSchedulerDataObject.ClearAppData(); }
        }

        public ICommand EnterPassword { get { return new RelayCommand(EnterPasswordExecuteAsync, CanEnterPasswordExecute); } }
        /// <summary>
        /// The command is enabled only when the entered password contains a character other than
        /// whitespace.
        /// </summary>
        private bool CanEnterPasswordExecute()
        {
            return !string.IsNullOrWhiteSpace(Password);
        }
        /// <summary>
        /// Compares the SHA-256 hash of the entered text with the stored hash. On a match it
        /// unlocks the program, clears the entry, checks for updates and shows the updates view if
        /// the version has changed. On a mismatch it waits two seconds before reporting failure.
        /// </summary>
        private async void EnterPasswordExecuteAsync()
        {
            // Clears the previous failure flag at once, so an earlier error does not stay on
            // screen while this attempt is checked.
            JWSchedulerDataObject.PasswordIncorrect = false;
            if (HelperMethods.GetStringSha256Hash(Password) == JWSchedulerDataObject.Settings.ProgramPassword)
            {
                // The plain-text entry is cleared as soon as it matches, so it no longer stays in
                // the bound property.
                Password = "";
                JWSchedulerDataObject.PasswordValid = true;
                try
                {
                    if (UpdateConnector != null)
                    {
                        // The update check runs on a worker thread and is awaited. The empty catch
                        // means a failed check does not stop the version comparison below.
                        await Task.Run(() => UpdateConnector.CheckForUpdates());
                    }
                }
                catch (Exception) { }

                // The version is recorded before the updates view opens, so the view is shown once
                // per version change and not on every login.
                if (JWSchedulerDataObject.Settings.CurrentProgramVersion != JWSchedulerDataObject.Settings.ProgramVersion)
                {
                    JWSchedulerDataObject.Settings.CurrentProgramVersion = JWSchedulerDataObject.Settings.ProgramVersion;
                    SelectUpdatesViewExecute();
                }
            }
            else
            {
                // PasswordWaiting stays true for the two-second delay, and only after it does
                // PasswordIncorrect become true. Every wrong attempt therefore takes at least two
                // seconds.
                JWSchedulerDataObject.PasswordWaiting = true;
                await Task.Delay(2000);
                JWSchedulerDataObject.PasswordWaiting = false;
                JWSchedulerDataObject.PasswordIncorrect = true;
            }
        }

        public ICommand ResetPassword { get { return new RelayCommand(ResetPasswordExecute); } }
        /// <summary>
        /// After the user confirms, makes a random eight-character password and emails it to the
        /// address in Settings. The stored hash is replaced only if the email was sent.
        /// </summary>
        private void ResetPasswordExecute()
        {
            var areYouSure = new CustomAreYouSure { Owner = Application.Current.MainWindow, DataContext = this };
            if (areYouSure.ShowDialog() == true)
            {
                if (HelperMethods.EmailAddressValid(JWSchedulerDataObject.Settings.Email))
                {
                    // The alphabet has 31 characters: 23 letters and the digits 2 to 9.
                    var characters = "abcdefghijkmnpqrstvwxyz23456789";
                    string newPassword;
                    using (var rng = new RNGCryptoServiceProvider())
                    {
                        var buffer = new byte[1];
                        newPassword = new string(Enumerable.Repeat(characters, 8)
                        .Select(s =>
                        {
                            int value;
                            // Rejection sampling keeps the characters evenly likely. 256 % 31 is
                            // 8, so bytes from 248 to 255 are drawn again, and each remaining byte
                            // maps onto the alphabet the same number of times. For example, byte
                            // 40 gives 40 % 31 = 9, which is 'j'.
                            do { rng.GetBytes(buffer); value = buffer[0]; } while (value >= 256 - 256 % s.Length);
                            return s[value % s.Length];
                        }).ToArray());
                    }

                    // The send uses the SMTP settings from Config. If it does not return Sent, the
                    // old password hash stays in place, so the user can still log in with the
                    // current password.
                    var emailResult = SMTPEmailer.SendResetPasswordEmail(JWSchedulerDataObject.Config.SMTP_HOST, JWSchedulerDataObject.Config.SMTP_USERNAME, JWSchedulerDataObject.Config.SMTP_PASSWORD, JWSchedulerDataObject.Config.SMTP_PORT, JWSchedulerDataObject.Settings.Email, newPassword);
                    if (emailResult.ResultType == EmailResultTypes.Sent)
                    {
                        JWSchedulerDataObject.Settings.ProgramPassword = HelperMethods.GetStringSha256Hash(newPassword);
                        // The dialogs are shown through the dispatcher, so they open on the UI
                        // thread.
                        Application.Current.Dispatcher.Invoke(delegate
                        {
                            var messageInformationBig = new CustomMessageInformationBig(JWSchedulerDataObject.ProgramUI.PasswordResetMessage, JWSchedulerDataObject.ProgramUI.PasswordRecoveryEmail + ": " + JWSchedulerDataObject.Settings.Email) { Owner = Application.Current.MainWindow, DataContext = this };
                            messageInformationBig.ShowDialog();
                        });
                    }
                    else
                    {
                        Application.Current.Dispatcher.Invoke(delegate
                        {
                            var errorView = new CustomErrorView(emailResult.ErrorMessage) { Owner = Application.Current.MainWindow, DataContext = this };
                            errorView.ShowDialog();
                        });
                    }
                }
                else
                {
                    // Reached when the recovery email in Settings is not a valid address. No
                    // password is generated or changed in that case.
                    Application.Current.Dispatcher.Invoke(delegate
                    {
                        var errorView = new CustomErrorView(JWSchedulerDataObject.ProgramUI.ValidPasswordRecoveryEmailNotFound) { Owner = Application.Current.MainWindow, DataContext = this };
                        errorView.ShowDialog();
                    });
                }
            }
        }

        public ICommand CheckUpdates { get { return new RelayCommand(CheckUpdatesExecute, CanCheckUpdatesExecute); } }
        /// <summary>
        /// Update checking and refreshing meeting data are both disabled while Updating is true, so
        /// a second run cannot start during one in progress.
        /// </summary>
        private bool CanCheckUpdatesExecute()
        {
            return !Updating;
        }
        private void CheckUpdatesExecute()
        {
            try
            {
                if (UpdateConnector != null)
                {
                    // The task is not awaited, so the command returns at once. The catch covers
                    // only starting the task, not exceptions thrown inside CheckForUpdates.
                    Task.Run(() => UpdateConnector.CheckForUpdates());
                }
            }
            catch (Exception) { }
        }

        public ICommand RefreshMeetingDataButton { get { return new RelayCommand(RefreshMeetingDataButtonExecute, CanRefreshMeetingDataButtonExecute); } }
        private bool CanRefreshMeetingDataButtonExecute()
        {
            return !Updating;
        }
        private void RefreshMeetingDataButtonExecute()
        {
            try
            {
                if (UpdateConnector != null)
                {
                    // Like CheckUpdatesExecute, this starts the refresh without waiting for it to
                    // finish.
                    Task.Run(() => UpdateConnector.RefreshMeetingData());
                }
            }
            catch (Exception) { }
        }

        public ICommand OpenBetaAttachments { get { return new RelayCommand(OpenBetaAttachmentsExecute); } }
        private void OpenBetaAttachmentsExecute()
        {
            var emailView = new EmailAttachmentsView { Owner = Application.Current.MainWindow, DataContext = this };
            emailView.ShowDialog();
            // Raised after the dialog closes, so anything bound to AttachmentsText updates to
            // reflect attachments added or removed in the dialog.
            RaisePropertyChanged("AttachmentsText");
        }

        public ICommand AddEmailAttachmentFromFile { get { return new RelayCommand(AddEmailAttachmentFromFileExecute, CanAddEmailAttachmentFromFileExecute); } }
        private bool CanAddEmailAttachmentFromFileExecute()
        {
            // Adding is allowed while there are five or fewer attachments, so a sixth can be added
            // when five exist.
            return EmailAttachments.Count <= 5;
        }
        private void AddEmailAttachmentFromFileExecute()
        {
            var openFileDialog = new Microsoft.Win32.OpenFileDialog();
            if (openFileDialog.ShowDialog() == true)
            {
                // Only a file that still exists is added. The attachment stores the file's name
                // for display and its full path.
                if (openFileDialog.FileName != "" && File.Exists(openFileDialog.FileName))
                {
                    EmailAttachments.Add(new EmailAttachment { Name = Path.GetFileName(openFileDialog.FileName), FilePath = openFileDialog.FileName });
                }
            }
        }

        public ICommand RemoveEmailAttachment { get { return new RelayCommand(RemoveEmailAttachmentExecute, CanRemoveEmailAttachmentExecute); } }
        private bool CanRemoveEmailAttachmentExecute()
        {
            return SelectedEmailAttachment != null;
        }
        private void RemoveEmailAttachmentExecute()
        {
            // The command is enabled only when an attachment is selected, so a null is never
            // passed to Remove.
            EmailAttachments.Remove(SelectedEmailAttachment);
        }

        public ICommand OpenSendBetaReportView { get { return new RelayCommand(OpenSendBetaReportViewExecute); } }
        private void OpenSendBetaReportViewExecute()
        {
            var view = new BetaVersionTestingSendView { Owner = Application.Current.MainWindow, DataContext = this };
            view.ShowDialog();
        }

        public ICommand SendBetaReport { get { return new RelayCommand(SendBetaReportExecute, CanSendBetaReportExecute); } }
        private bool CanSendBetaReportExecute()
        {
            // Enabled when either the problems text or the comments text has content. Both can't
            // be blank.
            return !(string.IsNullOrWhiteSpace(BetaProblemsFoundText) && string.IsNullOrWhiteSpace(BetaCommentsText));
        }
        private void SendBetaReportExecute()
        {
            // If the stored email address is not valid, the method returns without sending and
            // without showing a message.
            if (HelperMethods.EmailAddressValid(JWSchedulerDataObject.Settings.Email))
            {
                // The success message is shown and the report is marked as sent only when the
                // send reports Sent.
                var emailResult = SMTPEmailer.SendBetaReportEmail(JWSchedulerDataObject.Config.SMTP_HOST, JWSchedulerDataObject.Config.SMTP_USERNAME, JWSchedulerDataObject.Config.SMTP_PASSWORD, JWSchedulerDataObject.Config.SMTP_PORT, JWSchedulerDataObject.Settings.FirstName, JWSchedulerDataObject.Settings.Email, BetaProblemsFoundText, BetaCommentsText, EmailAttachments.ToList());
                if (emailResult.ResultType == EmailResultTypes.Sent)
                {
                    // Records the version the report was sent from in Settings.LastBetaReportSent.
                    JWSchedulerDataObject.Settings.LastBetaReportSent = ProgramConstants.PROGRAM_VERSION;
                    Application.Current.Dispatcher.Invoke(delegate
                    {
                        var messageInformationSmall = new CustomMessageInformationSmallView(JWSchedulerDataObject.ProgramUI.SentSuccessfully) { Owner = Application.Current.MainWindow, DataContext = this };
                        messageInformationSmall.ShowDialog();
                    });
                }
                else
                {
                    Application.Current.Dispatcher.Invoke(delegate
                    {
                        var errorView = new CustomErrorView(emailResult.ErrorMessage) { Owner = Application.Current.MainWindow, DataContext = this };
                        errorView.ShowDialog();
                    });
                }
            }
        }

        public ICommand FeedbackRemindLater { get { return new RelayCommand(FeedbackRemindLaterExecute); } }
        /// <summary>
        /// Sets FeedbackProvided back to false and clears the positive feedback text.
        /// </summary>
        private void FeedbackRemindLaterExecute()
        {
            JWSchedulerDataObject.Settings.FeedbackProvided = false;
            JWSchedulerDataObject.FeedbackPositiveText = "";
        }

        /// <summary>
        /// Chooses the first screen, and the order of checks matters. Missing first name or email
        /// leads to Welcome, an invalid congregation ID to Getting Started, and a changed version
        /// with a valid password to Updates. Otherwise the InitialView setting decides, with the Me
        /// view as the fallback for any other value.
        /// </summary>
        private void SelectInitialViewModel()
        {
            if (string.IsNullOrWhiteSpace(JWSchedulerDataObject.Settings.FirstName) || string.IsNullOrWhiteSpace(JWSchedulerDataObject.Settings.Email))
            {
                SelectedViewModel = WelcomeViewModel;
                // The version is recorded here, so a new user does not see the updates view on
                // their next start.
                JWSchedulerDataObject.Settings.CurrentProgramVersion = JWSchedulerDataObject.Settings.ProgramVersion;
            }
            else if (!HelperMethods.IsCongregationIDValid(JWSchedulerDataObject?.Congregation?.ID))
            {
                SelectedViewModel = GettingStartedViewModel;
                SelectedMainView = MainViews.CongregationView;
            }
            else if (JWSchedulerDataObject.Settings.CurrentProgramVersion != JWSchedulerDataObject.Settings.ProgramVersion && JWSchedulerDataObject.PasswordValid)
            {
                JWSchedulerDataObject.Settings.CurrentProgramVersion = JWSchedulerDataObject.Settings.ProgramVersion;
                SelectUpdatesViewExecute();
            }
            else if (JWSchedulerDataObject.Settings.InitialView == (int)InitialViewTypes.CongregationView)
            {
                SelectCongregationViewExecute();
            }
            else if (JWSchedulerDataObject.Settings.InitialView == (int)InitialViewTypes.ScheduleView)
            {
                SelectScheduleViewExecute();
            }
            else
            {
                SelectMeViewExecute();
            }
        }

        /// <summary>
        /// Creates one instance of each child view model. Most of them receive the shared
        /// JWSchedulerDataObject, and the publishers report view model also receives its parent
        /// field service report view model, so that one is created first.
        /// </summary>
        private void CreateViewModels()
        {
            WelcomeViewModel = new WelcomeViewModel();
            GettingStartedViewModel = new GettingStartedViewModel(JWSchedulerDataObject);

            CongregationViewModel = new CongregationViewModel(JWSchedulerDataObject);
            CongregationSharingViewModel = new CongregationSharingViewModel(JWSchedulerDataObject);
            InformationBoardViewModel = new InformationBoardViewModel(JWSchedulerDataObject);
            CongregationEventsViewModel = new CongregationEventsViewModel(JWSchedulerDataObject);
            CongregationFieldServiceReportViewModel = new CongregationFieldServiceReportViewModel(JWSchedulerDataObject);
            CongregationFieldServiceReportCongregationViewModel = new CongregationFieldServiceReportCongregationViewModel();
            CongregationFieldServiceReportJWorgViewModel = new CongregationFieldServiceReportJWorgViewModel();
            CongregationFieldServiceReportPublishersViewModel = new CongregationFieldServiceReportPublishersViewModel(JWSchedulerDataObject, CongregationFieldServiceReportViewModel);
            GroupsAndFamiliesViewModel = new GroupsAndFamiliesViewModel(JWSchedulerDataObject);
            CongregationMeetingAttendanceViewModel = new CongregationMeetingAttendanceViewModel(JWSchedulerDataObject);
            CircuitsLocationsAndAreasViewModel = new CircuitsLocationsAndAreasViewModel(JWSchedulerDataObject);
            PublicSpeakersViewModel = new PublicSpeakersViewModel(JWSchedulerDataObject);
            PublicSpeakerSharingViewModel = new PublicSpeakerSharingViewModel(JWSchedulerDataObject);
            PublicSpeakerSharingRequestsSentViewModel = new PublicSpeakerSharingRequestsSentViewModel(JWSchedulerDataObject);
            PublicSpeakerSharingRequestsReceivedViewModel = new PublicSpeakerSharingRequestsReceivedViewModel(JWSchedulerDataObject);
            PublicSpeakerSharingCongregationsViewModel = new PublicSpeakerSharingCongregationsViewModel(JWSchedulerDataObject);
            CongregationResponsibilitiesViewModel = new CongregationResponsibilitiesViewModel(JWSchedulerDataObject);
            TerritoriesViewModel = new TerritoriesViewModel(JWSchedulerDataObject);
            TerritoryInformationViewModel = new TerritoryInformationViewModel();
            TerritoryAssignmentRecordsViewModel = new TerritoryAssignmentRecordsViewModel();
            TerritoryMapViewModel = new TerritoryMapViewModel();
            LiteratureViewModel = new LiteratureViewModel(JWSchedulerDataObject);
            LiteratureRequestsViewModel = new LiteratureRequestsViewModel();
            LiteratureItemsViewModel = new LiteratureItemsViewModel();

            PersonsViewModel = new PersonsViewModel(JWSchedulerDataObject);
            PersonsInformationViewModel = new PersonsInformationViewModel();
            PersonsSpiritualViewModel = new PersonsSpiritualViewModel();
            PersonsAssignViewModel = new PersonsAssignViewModel();
            PersonsPublisherRecordViewModel = new PersonsPublisherRecordViewModel();
            ScheduleViewModel = new ScheduleViewModel(JWSchedulerDataObject);
            CLMViewModel = new CLMViewModel(JWSchedulerDataObject);
            PublicTalkIncomingScheduleViewModel = new PublicTalkIncomingScheduleViewModel(JWSchedulerDataObject);
            PublicTalkOutgoingScheduleViewModel = new PublicTalkOutgoingScheduleViewModel(JWSchedulerDataObject);
            PublicTalksCombinedViewModel = new PublicTalksCombinedViewModel();
            DutiesScheduleViewModel = new DutiesScheduleViewModel(JWSchedulerDataObject);
            CleaningScheduleViewModel = new CleaningScheduleViewModel(JWSchedulerDataObject);
            MaintenanceViewModel = new MaintenanceViewModel(JWSchedulerDataObject);
            GardenCareViewModel = new GardenCareViewModel(JWSchedulerDataObject);
            FieldServiceScheduleViewModel = new FieldServiceScheduleViewModel(JWSchedulerDataObject);
            PublicWitnessingViewModel = new PublicWitnessingViewModel(JWSchedulerDataObject);
            PublicWitnessingScheduleViewModel = new PublicWitnessingScheduleViewModel();
            PublicWitnessingCartsViewModel = new PublicWitnessingCartsViewModel();
            COVisitScheduleViewModel = new COVisitScheduleViewModel(JWSchedulerDataObject);

            PrintingViewModel = new PrintingViewModel(JWSchedulerDataObject);
            SaveAndPrintViewModel = new SaveAndPrintViewModel(JWSchedulerDataObject);
            // Subscribes as soon as SaveAndPrintViewModel exists, so its property changes reach
            // the handler stored in _newEmailChangedEventHandler.
            SaveAndPrintViewModel.PropertyChanged += _newEmailChangedEventHandler;
            EmailViewModel = new EmailViewModel(JWSchedulerDataObject);

            AppViewModel = new AppViewModel(JWSchedulerDataObject);
            AppPersonsViewModel = new AppPersonsViewModel(JWSchedulerDataObject);
            AppSendDataViewModel = new AppSendDataViewModel(JWSchedulerDataObject);

            HelpViewModel = new HelpViewModel();

            MeViewModel = new MeViewModel(JWSchedulerDataObject);
            TasksViewModel = new TasksViewModel(JWSchedulerDataObject);
            RegistrationViewModel = new RegistrationViewModel(JWSchedulerDataObject);
            SettingsViewModel = new SettingsViewModel(JWSchedulerDataObject);
            UpdatesViewModel = new UpdatesViewModel(JWSchedulerDataObject);
            UpdateAvailableViewModel = new UpdateAvailableViewModel(JWSchedulerDataObject);
        }

        /// <summary>
        /// Responds only to SharingStatus. When the status is anything other than Connected,
        /// Connecting or NotSet, it opens the sharing view. If the congregation is also marked
        /// deleted, the second check runs after that and replaces the view with Getting Started.
        /// </summary>
        private void SharingStatusChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SharingStatus")
            {
                if (JWSchedulerDataObject.SharingConnector.SharingStatus != SharingStatusTypes.Connected && JWSchedulerDataObject.SharingConnector.SharingStatus != SharingStatusTypes.Connecting && JWSchedulerDataObject.SharingConnector.SharingStatus != SharingStatusTypes.NotSet)
                {
                    SelectCongregationSharingViewExecute();
                }

                if (JWSchedulerDataObject?.Congregation?.IsDeleted == true)
                {
                    SelectedViewModel = GettingStartedViewModel;
                    SelectedMainView = MainViews.CongregationView;
                }
            }
        }

        /// <summary>
        /// When SaveAndPrintViewModel sets NewEmail to true, navigates to the email view. A change
        /// to false is ignored.
        /// </summary>
        private void EmailChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "NewEmail")
            {
                if (SaveAndPrintViewModel.NewEmail)
                {
                    NavigateEmailFromPrintExecute();
                }
            }
        }

        /// <summary>
        /// Opens the update-available view only when that property changes and is now true.
        /// </summary>
        private void UpdateConnectorChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "ProgramOrBetaUpdateAvailable" && UpdateConnector.ProgramOrBetaUpdateAvailable)
            {
                NavigateUpdateAvailableViewExecute();
            }
        }

        /// <summary>
        /// Rebuilds the week list from the meetings whose date falls in the selected month,
        /// comparing year and month as "yyyyMM" strings. Each week starts out selected and is shown
        /// in the user's date format.
        /// </summary>
        private void SetQuickStepWeeks()
        {
            QuickStepWeeks.Clear();
            // With no month selected, the list is left empty.
            if (QuickStepSelectedMonth != null)
            {
                var weeksRetrieved = JWSchedulerDataObject.MeetingsCongregationLanguage.Where(x => x.Date.ToString("yyyyMM") == QuickStepSelectedMonth.Date.ToString("yyyyMM"));
                foreach (var item in weeksRetrieved)
                {
                    QuickStepWeeks.Add(new Week { Date = item.Date, DisplayDate = item.Date.ToString(JWSchedulerDataObject.Settings.DateFormat), IsSelected = true });
                }
            }
            // Raised even when the list is left empty, so bindings to QuickStepWeeks refresh.
            RaisePropertyChanged("QuickStepWeeks");
        }

        /// <summary>
        /// Shows the warning dialog through the dispatcher, so it can be called from any thread.
        /// Any exception from showing it is swallowed, so the caller carries on.
        /// </summary>
        private void ShowProgramLeftOpenWarningView()
        {
            try
            {
                Application.Current.Dispatcher.Invoke(delegate
                {
                    var programLeftOpenWarningView = new ProgramLeftOpenWarningView { Owner = Application.Current.MainWindow, DataContext = this };
                    programLeftOpenWarningView.ShowDialog();
                });
            }
            catch
            {
                //Do Nothing
            }
        }
    }
}
