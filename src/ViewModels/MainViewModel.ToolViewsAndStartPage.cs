/*
 * Provides the commands that switch the main window between its tool screens, the start page links
 * and the report shortcuts. Most commands pair a guard with an execute method: the guard blocks
 * navigation while no view, the welcome screen or the getting-started screen is showing, and many
 * guards also need a valid congregation ID. The execute method sets MainHeading from ProgramUI
 * text and may first prepare the target view model. It then assigns SelectedViewModel and
 * SelectedMainView, which together pick the screen shown. Start page, congregation and report
 * commands forward to other Select...Execute methods of this partial class, sometimes setting a
 * type index before the shared view opens and a row selection after it.
 */
using JW_Scheduler.Helpers;
using JW_Scheduler.Models;
using JW_Scheduler.UI_Objects;
using static JW_Scheduler.UI_Objects.Enums;
using MicroMvvm;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace JW_Scheduler.ViewModels
{
    internal partial class MainViewModel : ObservableObject
    {
        #region Public Witnessing Views

        /// <summary>
        /// Switches the public witnessing area to the carts sub-view, setting the view model and
        /// the matching PublicWitnessingViews value together so the two stay paired.
        /// </summary>
        private void SelectPublicWitnessingCartsViewExecute()
        {
            SelectedPublicWitnessingViewModel = PublicWitnessingCartsViewModel;
            SelectedPublicWitnessingView = PublicWitnessingViews.Carts;
        }
        #endregion

        #region Assignments Screens

        /// <summary>
        /// The property is expression-bodied, so every read builds a new RelayCommand around the
        /// same execute and guard methods.
        /// </summary>
        public ICommand SelectDutiesScheduleView => new RelayCommand(SelectDutiesScheduleViewExecute, CanSelectDutiesScheduleViewExecute);
        /// <summary>
        /// Returns true only when a view is selected, it is neither the welcome nor the
        /// getting-started view model, and IsCongregationIDValid accepts the congregation ID. For
        /// example, while the welcome screen is showing this returns false whatever the ID. The
        /// other schedule guards below repeat this same test.
        /// </summary>
        bool CanSelectDutiesScheduleViewExecute()
        {
            if (SelectedViewModel != null && SelectedViewModel != WelcomeViewModel && SelectedViewModel != GettingStartedViewModel && HelperMethods.IsCongregationIDValid(JWSchedulerDataObject?.Congregation?.ID))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// The duty schedule is rebuilt and its default index chosen before SelectedViewModel
        /// changes, so the screen opens on prepared data.
        /// </summary>
        void SelectDutiesScheduleViewExecute()
        {
            MainHeading = JWSchedulerDataObject.ProgramUI.Duties;
            // SetDefaultDutyScheduleIndex runs after SetDutiesSchedule because the index refers to
            // rows of the schedule just built.
            DutiesScheduleViewModel.SetDutiesSchedule();
            DutiesScheduleViewModel.SetDefaultDutyScheduleIndex();
            SelectedViewModel = DutiesScheduleViewModel;
            SelectedMainView = MainViews.ScheduleView;
        }

        public ICommand SelectCleaningScheduleView => new RelayCommand(SelectCleaningScheduleViewExecute, CanSelectCleaningScheduleViewExecute);
        bool CanSelectCleaningScheduleViewExecute()
        {
            if (SelectedViewModel != null && SelectedViewModel != WelcomeViewModel && SelectedViewModel != GettingStartedViewModel && HelperMethods.IsCongregationIDValid(JWSchedulerDataObject?.Congregation?.ID))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// The cleaning schedule is refreshed through SetCleaningSchedule before the view model
        /// becomes the selected one.
        /// </summary>
        void SelectCleaningScheduleViewExecute()
        {
            MainHeading = JWSchedulerDataObject.ProgramUI.Cleaning;
            CleaningScheduleViewModel.SetCleaningSchedule();
            SelectedViewModel = CleaningScheduleViewModel;
            SelectedMainView = MainViews.ScheduleView;
        }

        public ICommand SelectMaintenanceScheduleView => new RelayCommand(SelectMaintenanceScheduleViewExecute, CanSelectMaintenanceScheduleViewExecute);
        bool CanSelectMaintenanceScheduleViewExecute()
        {
            if (SelectedViewModel != null && SelectedViewModel != WelcomeViewModel && SelectedViewModel != GettingStartedViewModel && HelperMethods.IsCongregationIDValid(JWSchedulerDataObject?.Congregation?.ID))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Unlike the other schedule screens, no refresh method is called here; the maintenance
        /// view model is shown as it stands.
        /// </summary>
        void SelectMaintenanceScheduleViewExecute()
        {
            MainHeading = JWSchedulerDataObject.ProgramUI.Maintenance;
            SelectedViewModel = MaintenanceViewModel;
            SelectedMainView = MainViews.ScheduleView;
        }

        public ICommand SelectGardenCareScheduleView => new RelayCommand(SelectGardenCareScheduleViewExecute, CanSelectGardenCareScheduleViewExecute);
        bool CanSelectGardenCareScheduleViewExecute()
        {
            if (SelectedViewModel != null && SelectedViewModel != WelcomeViewModel && SelectedViewModel != GettingStartedViewModel && HelperMethods.IsCongregationIDValid(JWSchedulerDataObject?.Congregation?.ID))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// The garden care schedule is rebuilt before the view is selected; the heading, view model
        /// and ScheduleView slot follow the same pattern as cleaning.
        /// </summary>
        void SelectGardenCareScheduleViewExecute()
        {
            MainHeading = JWSchedulerDataObject.ProgramUI.GardenCare;
            GardenCareViewModel.SetGardenCareSchedule();
            SelectedViewModel = GardenCareViewModel;
            SelectedMainView = MainViews.ScheduleView;
        }

        public ICommand SelectCOVisitScheduleView => new RelayCommand(SelectCOVisitScheduleViewExecute, CanSelectCOVisitScheduleViewExecute);
        bool CanSelectCOVisitScheduleViewExecute()
        {
            if (SelectedViewModel != null && SelectedViewModel != WelcomeViewModel && SelectedViewModel != GettingStartedViewModel && HelperMethods.IsCongregationIDValid(JWSchedulerDataObject?.Congregation?.ID))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// SetCOEvent prepares the circuit overseer visit data before the view model is selected
        /// into the shared ScheduleView slot.
        /// </summary>
        void SelectCOVisitScheduleViewExecute()
        {
            MainHeading = JWSchedulerDataObject.ProgramUI.CircuitOverseerVisit;
            COVisitScheduleViewModel.SetCOEvent();
            SelectedViewModel = COVisitScheduleViewModel;
            SelectedMainView = MainViews.ScheduleView;
        }

        #endregion

        #region Printing Tools

        public ICommand SelectPrintingView => new RelayCommand(SelectPrintingViewExecute, CanSelectPrintingViewExecute);
        bool CanSelectPrintingViewExecute()
        {
            // This guard compares the congregation ID only with the empty string instead of
            // calling IsCongregationIDValid.
            if (SelectedViewModel != null && SelectedViewModel != WelcomeViewModel && SelectedViewModel != GettingStartedViewModel && JWSchedulerDataObject?.Congregation?.ID != "")
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// CreateSelectedGraph runs before the switch so the printing screen opens with its graph
        /// already built.
        /// </summary>
        void SelectPrintingViewExecute()
        {
            MainHeading = JWSchedulerDataObject.ProgramUI.Printing;
            PrintingViewModel.CreateSelectedGraph();
            SelectedViewModel = PrintingViewModel;
            SelectedMainView = MainViews.PrintingView;
        }

        public ICommand SelectSaveAndPrintView => new RelayCommand(SelectSaveAndPrintViewExecute, CanSelectSaveAndPrintViewExecute);
        bool CanSelectSaveAndPrintViewExecute()
        {
            if (SelectedViewModel != null && SelectedViewModel != WelcomeViewModel && SelectedViewModel != GettingStartedViewModel && JWSchedulerDataObject?.Congregation?.ID != "")
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Save-and-print shares the PrintingView slot with printing and email; only the selected
        /// view model tells them apart.
        /// </summary>
        void SelectSaveAndPrintViewExecute()
        {
            MainHeading = JWSchedulerDataObject.ProgramUI.SavePrintAndEmailReports;
            SelectedViewModel = SaveAndPrintViewModel;
            SelectedMainView = MainViews.PrintingView;
        }

        public ICommand SelectEmailView => new RelayCommand(SelectEmailViewExecute, CanSelectEmailViewExecute);
        bool CanSelectEmailViewExecute()
        {
            // Adds ExportedForCO == false to the usual test. With a null congregation the lifted
            // comparison gives null, which is not equal to false, so the guard returns false.
            if (SelectedViewModel != null && SelectedViewModel != WelcomeViewModel && SelectedViewModel != GettingStartedViewModel && HelperMethods.IsCongregationIDValid(JWSchedulerDataObject?.Congregation?.ID) && JWSchedulerDataObject?.Congregation?.ExportedForCO == false)
            {
                return true;
            }
            return false;
        }
        void SelectEmailViewExecute()
        {
            MainHeading = JWSchedulerDataObject.ProgramUI.Email;
            SelectedViewModel = EmailViewModel;
            SelectedMainView = MainViews.PrintingView;
        }
        #endregion

        #region App Screens
        public ICommand SelectAppView => new RelayCommand(SelectAppViewExecute, CanSelectAppViewExecute);
        bool CanSelectAppViewExecute()
        {
            if (SelectedViewModel != null && SelectedViewModel != WelcomeViewModel && SelectedViewModel != GettingStartedViewModel && HelperMethods.IsCongregationIDValid(JWSchedulerDataObject?.Congregation?.ID) && JWSchedulerDataObject?.Congregation?.ExportedForCO == false)
            {
                return true;
            }
            return false;
        }
        void SelectAppViewExecute()
        {
            MainHeading = JWSchedulerDataObject.ProgramUI.NWPublisherApp;

            // A connection is started only when the app is enabled, AppStatus is still Unset, and
            // the congregation is not exported for CO; in every other case the current app view is
            // shown with SetAppView.
            if (JWSchedulerDataObject?.Congregation?.AppEnabled == true && AppViewModel.AppStatus == AppStatus.Unset && JWSchedulerDataObject?.Congregation?.ExportedForCO == false)
            {
                // Task.Run starts Connect on a worker thread and the task is not awaited, so the
                // summary update and view switch below run while the connection may still be in
                // progress.
                Task.Run(() => { return AppViewModel.Connect(JWSchedulerDataObject?.Congregation?.CongregationPIN); });
            }
            else
            {
                AppViewModel.SetAppView();
            }

            // UpdateSummaryText runs on both branches, before the app view model is selected.
            AppViewModel.UpdateSummaryText();
            SelectedViewModel = AppViewModel;
            SelectedMainView = MainViews.AppView;
        }

        public ICommand SelectAppPersonsView => new RelayCommand(SelectAppPersonsViewExecuteAsync, CanSelectAppPersonsViewExecute);
        bool CanSelectAppPersonsViewExecute()
        {
            // Unlike the app screen, this guard does not check the congregation ID or the CO
            // export flag.
            if (SelectedViewModel != null && SelectedViewModel != WelcomeViewModel && SelectedViewModel != GettingStartedViewModel)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// The view switches at once, and the download then runs only for users with Edit access to
        /// the publisher app. AppStatus is set to Connecting before the await so the screen can
        /// show progress. When the background download finishes, its returned status and error
        /// message are written back together through tuple deconstruction.
        /// </summary>
        async void SelectAppPersonsViewExecuteAsync()
        {
            MainHeading = JWSchedulerDataObject.ProgramUI.AppPersons;
            SelectedViewModel = AppPersonsViewModel;
            SelectedMainView = MainViews.AppView;
            if (JWSchedulerDataObject.UserAccess.NWPublisherAppAccess == ViewAccessTypes.Edit)
            {
                AppPersonsViewModel.AppStatus = AppStatus.Connecting;
                (AppPersonsViewModel.AppStatus, AppPersonsViewModel.ErrorMessage) = await Task.Run(() => { return JWSchedulerDataObject.AppConnector.DownloadAppPersonData(); });
                // Runs after the download completes, so the diagnostics count reflects freshly
                // downloaded data: the number of PersonsListApp entries whose IsAppConnected is
                // true.
                JWSchedulerDataObject.DiagnosticsReport.ConnectedAppPersons = JWSchedulerDataObject.PersonsListApp.Count(x => { return x.IsAppConnected; });
            }
        }

        public ICommand SelectSendAppDataView => new RelayCommand(SelectSendAppDataViewExecute, CanSelectSendAppDataViewExecute);
        bool CanSelectSendAppDataViewExecute()
        {
            if (SelectedViewModel != null && SelectedViewModel != WelcomeViewModel && SelectedViewModel != GettingStartedViewModel)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// The summary of data to send is built before the view model is selected into the AppView
        /// slot.
        /// </summary>
        void SelectSendAppDataViewExecute()
        {
            MainHeading = JWSchedulerDataObject.ProgramUI.SendAppData;
            AppSendDataViewModel.CreateAppDataToSendSummary();
            SelectedViewModel = AppSendDataViewModel;
            SelectedMainView = MainViews.AppView;
        }
        #endregion

        #region Me View
        public ICommand SelectMeView => new RelayCommand(SelectMeViewExecute, CanSelectMeViewExecute);
        bool CanSelectMeViewExecute()
        {
            if (SelectedViewModel != null && SelectedViewModel != WelcomeViewModel && SelectedViewModel != GettingStartedViewModel && HelperMethods.IsCongregationIDValid(JWSchedulerDataObject?.Congregation?.ID))
            {
                return true;
            }
            return false;
        }
        void SelectMeViewExecute()
        {
            // SetMe runs first so the display name read below is current. A null, empty or
            // whitespace-only DisplayName leaves the plain heading; otherwise the name is appended
            // in parentheses after the Me text.
            MeViewModel.SetMe();
            MainHeading = JWSchedulerDataObject.ProgramUI.Me;
            if (!string.IsNullOrWhiteSpace(MeViewModel.Me?.DisplayName))
            {
                MainHeading += $" ({MeViewModel.Me.DisplayName})";
            }
            SelectedViewModel = MeViewModel;
            SelectedMainView = MainViews.MeView;
        }
        public ICommand SelectTasksView => new RelayCommand(SelectTasksViewExecute, CanSelectTasksViewExecute);
        bool CanSelectTasksViewExecute()
        {
            if (SelectedViewModel != null && SelectedViewModel != WelcomeViewModel && SelectedViewModel != GettingStartedViewModel && HelperMethods.IsCongregationIDValid(JWSchedulerDataObject?.Congregation?.ID))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Tasks, registration, settings and updates all share the MeView slot with the Me screen.
        /// </summary>
        void SelectTasksViewExecute()
        {
            MainHeading = JWSchedulerDataObject.ProgramUI.Tasks;
            SelectedViewModel = TasksViewModel;
            SelectedMainView = MainViews.MeView;
        }

        public ICommand SelectRegistrationView => new RelayCommand(SelectRegistrationViewExecute, CanSelectRegistrationViewExecute);
        bool CanSelectRegistrationViewExecute()
        {
            if (SelectedViewModel != null && SelectedViewModel != WelcomeViewModel && SelectedViewModel != GettingStartedViewModel && HelperMethods.IsCongregationIDValid(JWSchedulerDataObject?.Congregation?.ID))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// UpdatePaymentData refreshes the registration payment details before the view is shown.
        /// </summary>
        void SelectRegistrationViewExecute()
        {
            MainHeading = JWSchedulerDataObject.ProgramUI.Registration;
            RegistrationViewModel.UpdatePaymentData();
            SelectedViewModel = RegistrationViewModel;
            SelectedMainView = MainViews.MeView;
        }

        public ICommand SelectSettingsView => new RelayCommand(SelectSettingsViewExecute, CanSelectSettingsViewExecute);
        bool CanSelectSettingsViewExecute()
        {
            if (SelectedViewModel != null && SelectedViewModel != WelcomeViewModel && SelectedViewModel != GettingStartedViewModel && HelperMethods.IsCongregationIDValid(JWSchedulerDataObject?.Congregation?.ID))
            {
                return true;
            }
            return false;
        }
        void SelectSettingsViewExecute()
        {
            MainHeading = JWSchedulerDataObject.ProgramUI.Settings;
            SelectedViewModel = SettingsViewModel;
            SelectedMainView = MainViews.MeView;
        }

        public ICommand SelectUpdatesView => new RelayCommand(SelectUpdatesViewExecute, CanSelectUpdatesViewExecute);
        bool CanSelectUpdatesViewExecute()
        {
            // No congregation ID check here, so updates are reachable even when
            // IsCongregationIDValid would fail.
            if (SelectedViewModel != null && SelectedViewModel != WelcomeViewModel && SelectedViewModel != GettingStartedViewModel)
            {
                return true;
            }
            return false;
        }
        void SelectUpdatesViewExecute()
        {
            MainHeading = JWSchedulerDataObject.ProgramUI.Updates;
            SelectedViewModel = UpdatesViewModel;
            SelectedMainView = MainViews.MeView;
        }

        #endregion

        #region Help
        public ICommand SelectHelpView => new RelayCommand(SelectHelpViewExecute, CanSelectHelpViewExecute);
        bool CanSelectHelpViewExecute()
        {
            // Help is the only guard here that allows the getting-started screen; only a missing
            // view or the welcome screen blocks it.
            if (SelectedViewModel != null && SelectedViewModel != WelcomeViewModel)
            {
                return true;
            }
            return false;
        }
        void SelectHelpViewExecute()
        {
            MainHeading = JWSchedulerDataObject.ProgramUI.Help;
            SelectedViewModel = HelpViewModel;
            SelectedMainView = MainViews.HelpView;
        }
        #endregion

        #region Reports
        public ICommand NavigateSelectedSentRequest => new RelayCommand<PublicSpeakerRequest>(NavigateSelectedSentRequestExecute, CanNavigateSelectedSentRequestExecute);
        bool CanNavigateSelectedSentRequestExecute(PublicSpeakerRequest request)
        {
            // Checks the sent-requests view model's own selected request, not the command
            // parameter. The request must exist and be neither Cancelled nor Denied.
            if (PublicSpeakerSharingRequestsSentViewModel.SelectedPublicSpeakerRequest != null && PublicSpeakerSharingRequestsSentViewModel.SelectedPublicSpeakerRequest.Status != PublicSpeakerRequestStatus.Cancelled && PublicSpeakerSharingRequestsSentViewModel.SelectedPublicSpeakerRequest.Status != PublicSpeakerRequestStatus.Denied)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// The order is needed: the incoming schedule view is selected first, then its row index is
        /// set, then the speaker-talk selection runs on that row.
        /// </summary>
        void NavigateSelectedSentRequestExecute(PublicSpeakerRequest request)
        {
            SelectPublicTalkIncomingScheduleViewExecute();
            // The requested date, moved back two days, goes through GetNextWeekday for Saturday,
            // and the matching calendar date is searched in a list copy of the incoming schedule.
            // FindIndex gives -1 when no row has that date.
            PublicTalkIncomingScheduleViewModel.SelectedDisplayWeekendScheduleIndex = PublicTalkIncomingScheduleViewModel.PublicTalkIncomingSchedule.ToList().FindIndex(x => { return x.Date.Date == HelperMethods.GetNextWeekday(request.DateRequested.AddDays(-2), DayOfWeek.Saturday).Date; });
            PublicTalkIncomingScheduleViewModel.SelectPublicSpeakerTalkExecute();
        }

        public ICommand NavigateSelectedReceivedRequest => new RelayCommand<PublicSpeakerRequest>(NavigateSelectedReceivedRequestExecute, CanNavigateSelectedReceivedRequestExecute);
        /// <summary>
        /// Same test as the sent-request guard, but against the received-requests view model's
        /// selection.
        /// </summary>
        bool CanNavigateSelectedReceivedRequestExecute(PublicSpeakerRequest request)
        {
            if (PublicSpeakerSharingRequestsReceivedViewModel.SelectedPublicSpeakerRequest != null && PublicSpeakerSharingRequestsReceivedViewModel.SelectedPublicSpeakerRequest.Status != PublicSpeakerRequestStatus.Cancelled && PublicSpeakerSharingRequestsReceivedViewModel.SelectedPublicSpeakerRequest.Status != PublicSpeakerRequestStatus.Denied)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Opens the outgoing schedule, then fills the date, speaker and away-talk row before
        /// AssignTalkExecute runs with those selections.
        /// </summary>
        void NavigateSelectedReceivedRequestExecute(PublicSpeakerRequest request)
        {
            SelectPublicTalkOutgoingScheduleViewExecute();
            // Uses the same Saturday mapping as the sent-request path, computed once and reused
            // for both SelectedDate and the away-talk lookup.
            DateTime date = HelperMethods.GetNextWeekday(request.DateRequested.AddDays(-2), DayOfWeek.Saturday);
            PublicTalkOutgoingScheduleViewModel.SelectedDate = date;
            // The speaker is matched by SpeakerID in Persons and is null when no person has that
            // ID; the away-talk row is likewise null when no entry falls on that date.
            PublicTalkOutgoingScheduleViewModel.SelectedPublicSpeaker = JWSchedulerDataObject.Persons.FirstOrDefault(x => { return x.ID == request.SpeakerID; });
            PublicTalkOutgoingScheduleViewModel.SelectedDisplayAwayPublicTalks = PublicTalkOutgoingScheduleViewModel.PublicTalkAwaySchedule.FirstOrDefault(x => { return x.Date.Date == date.Date; });
            PublicTalkOutgoingScheduleViewModel.AssignTalkExecute();
        }
        #endregion

        #region Starting Page
        public ICommand NavigatePreviousTip => new RelayCommand(NavigatePreviousTipExecute);
        void NavigatePreviousTipExecute()
        {
            // Assumes Tips is not empty. With no tip selected IndexOf gives -1, and the last tip
            // is shown, as Next shows the first.
            int index = JWSchedulerDataObject.Tips.IndexOf(JWSchedulerDataObject.SelectedTip);

            // Index 0 wraps to the last tip: with five tips, Previous on the first shows the
            // fifth, index 4.
            if (index <= 0)
            {
                index = JWSchedulerDataObject.Tips.Count - 1;
            }
            else
            {
                index--;
            }

            JWSchedulerDataObject.SelectedTip = JWSchedulerDataObject.Tips.ElementAt(index);
        }

        public ICommand NavigateNextTip => new RelayCommand(NavigateNextTipExecute);
        /// <summary>
        /// Tips must hold at least one item, since ElementAt throws on an out-of-range index.
        /// </summary>
        void NavigateNextTipExecute()
        {
            int index = JWSchedulerDataObject.Tips.IndexOf(JWSchedulerDataObject.SelectedTip);

            // With five tips, Next on index 4 wraps to 0. A SelectedTip not in the list gives -1,
            // which becomes 0, the first tip.
            if (index == JWSchedulerDataObject.Tips.Count - 1)
            {
                index = 0;
            }
            else
            {
                index++;
            }

            JWSchedulerDataObject.SelectedTip = JWSchedulerDataObject.Tips.ElementAt(index);
        }

        public ICommand NavigateCongregationView => new RelayCommand(NavigateCongregationViewExecute);
        /// <summary>
        /// This command and the two sharing and events commands below forward start page links to
        /// the matching congregation view selectors.
        /// </summary>
        void NavigateCongregationViewExecute()
        {
            SelectCongregationViewExecute();
        }

        public ICommand NavigateCongregationSharing => new RelayCommand(NavigateCongregationSharingExecute);
        void NavigateCongregationSharingExecute()
        {
            SelectCongregationSharingViewExecute();
        }

        public ICommand NavigateCongregationEvents => new RelayCommand(NavigateCongregationEventsExecute);
        void NavigateCongregationEventsExecute()
        {
            SelectCongregationEventsViewExecute();
        }

        public ICommand NavigateCongregationFieldServiceReportsView => new RelayCommand<DateTime?>(NavigateCongregationFieldServiceReportsViewExecute);
        /// <summary>
        /// Opens the congregation field service report area, then the report view inside it, in
        /// that order.
        /// </summary>
        void NavigateCongregationFieldServiceReportsViewExecute(DateTime? date = null)
        {
            SelectCongregationFieldServiceReportCongregationViewExecute();
            SelectCongregationFieldServiceReportViewExecute();

            // With no date the view keeps its own selection. Otherwise the report whose date has
            // the same calendar day is selected, or null when none matches.
            if (date != null)
            {
                CongregationFieldServiceReportViewModel.SelectedCongregationFieldServiceReport =
                    JWSchedulerDataObject.CongregationFieldServiceReports
                    .FirstOrDefault(x => { return x.Date.Date == ((DateTime)date).Date; });
            }
        }
        #endregion

        #region Congregation
        public ICommand NavigateCircuitsView => new RelayCommand(NavigateCircuitsViewExecute);
        void NavigateCircuitsViewExecute()
        {
            // The index has to be set before the shared view is selected.
            CircuitsLocationsAndAreasViewModel.SelectedTypeIndex = (int)CircuitsLocationsAreasTypes.Circuits;
            SelectCircuitsLocationsAndAreasViewExecute();
        }

        public ICommand NavigateAreasView => new RelayCommand(NavigateAreasViewExecute);
        void NavigateAreasViewExecute()
        {
            // Follows the same order as circuits: type index first, then the shared view.
            CircuitsLocationsAndAreasViewModel.SelectedTypeIndex = (int)CircuitsLocationsAreasTypes.Areas;
            SelectCircuitsLocationsAndAreasViewExecute();
        }

        public ICommand NavigateLocationsView => new RelayCommand(NavigateLocationsViewExecute);
        void NavigateLocationsViewExecute()
        {
            // Selects the locations tab of the same shared circuits, locations and areas view.
            CircuitsLocationsAndAreasViewModel.SelectedTypeIndex = (int)CircuitsLocationsAreasTypes.Locations;
            SelectCircuitsLocationsAndAreasViewExecute();
        }

        public ICommand NavigateFieldServiceGroupsView => new RelayCommand<int?>(NavigateFieldServiceGroupsViewExecute);
        void NavigateFieldServiceGroupsViewExecute(int? groupID = 0)
        {
            // The group type index is set before the view is selected, so the view opens on field
            // service groups.
            GroupsAndFamiliesViewModel.SelectedGroupTypeIndex = (int)GroupTypes.FieldServiceGroups;
            SelectGroupsAndFamiliesViewExecute();
            // Runs after the view is selected. The row is found by ID in the list that includes
            // unassigned, and FindIndex gives -1 when no group matches groupID.
            GroupsAndFamiliesViewModel.SelectedGroupOrFamilyIndex = JWSchedulerDataObject.FieldServiceGroupsListWithUnassigned.FindIndex(x => x.ID == groupID);
        }

        public ICommand NavigateFamiliesView => new RelayCommand<int?>(NavigateFamiliesViewExecute);
        void NavigateFamiliesViewExecute(int? personID = 0)
        {
            // A null personID leaves NavigatePersonID unchanged. The value is stored before the
            // families view is selected.
            if (personID != null)
            {
                GroupsAndFamiliesViewModel.NavigatePersonID = (int)personID;
            }

            GroupsAndFamiliesViewModel.SelectedGroupTypeIndex = (int)GroupTypes.Families;
            SelectGroupsAndFamiliesViewExecute();
        }

        public ICommand NavigateOtherGroupsView => new RelayCommand(NavigateOtherGroupsViewExecute);
        void NavigateOtherGroupsViewExecute()
        {
            // Sets the other-groups type before opening the shared groups and families view.
            GroupsAndFamiliesViewModel.SelectedGroupTypeIndex = (int)GroupTypes.OtherGroups;
            SelectGroupsAndFamiliesViewExecute();
        }

        public ICommand NavigatePublicSpeakersView => new RelayCommand(NavigatePublicSpeakersViewExecute);
        /// <summary>
        /// Forwards the start page link straight to the public speakers view selector.
        /// </summary>
        void NavigatePublicSpeakersViewExecute()
        {
            SelectPublicSpeakersViewExecute();
        }
        #endregion
    }
}
