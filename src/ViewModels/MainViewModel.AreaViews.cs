/*
 * Builds the navigation commands that switch the main window between the congregation, persons and
 * schedule screens. Each command property returns a RelayCommand that pairs an execute method with
 * a guard. Nearly every guard requires a screen to be showing other than the welcome or
 * getting-started screen, plus a valid congregation ID. Top-level commands set MainHeading from a
 * ProgramUI string, replace SelectedViewModel, and set SelectedMainView to CongregationView,
 * PersonsView or ScheduleView; some first tell the target view model to rebuild its data. Areas
 * with inner panes remember the last pane in a Selected…View enum. Pane commands write that enum
 * together with the pane view model, and the area command reads it back through a switch, so
 * returning to an area reopens the same pane.
 */
using JW_Scheduler.Helpers;
using JW_Scheduler.Models;
using static JW_Scheduler.UI_Objects.Enums;
using MicroMvvm;
using System.Windows;
using System.Windows.Input;

namespace JW_Scheduler.ViewModels
{
    partial class MainViewModel : ObservableObject
    {
        #region O Command Properties

        #region Congregation - Crong
        /// <summary>
        /// The property is expression-bodied, so every read builds a new RelayCommand. The
        /// congregation-area commands down to the field service panes all reuse
        /// CanSelectCongregationViewExecute as their guard rather than having one each.
        /// </summary>
        public ICommand SelectCongregationView => new RelayCommand(SelectCongregationViewExecute, CanSelectCongregationViewExecute);
        /// <summary>
        /// The guard of the congregation screens below: a view must be showing that is neither the
        /// welcome nor the getting-started screen, and the congregation ID must be valid.
        /// </summary>
        private bool CanSelectCongregationViewExecute()
        {
            // The null check comes first, so the command is also disabled when no screen has been
            // set yet. The ?. chain hands IsCongregationIDValid a null ID when either the data
            // object or its congregation is absent.
            if (SelectedViewModel != null && SelectedViewModel != WelcomeViewModel && SelectedViewModel != GettingStartedViewModel)
            {
                return HelperMethods.IsCongregationIDValid(JWSchedulerDataObject?.Congregation?.ID);
            }
            // No screen, or only the welcome or getting-started screen, means the command is
            // disabled whatever the congregation holds.
            return false;
        }
        /// <summary>
        /// Sets the heading first, then the view model, then the host view. Every congregation-area
        /// screen uses MainViews.CongregationView, so only the heading and SelectedViewModel tell
        /// them apart.
        /// </summary>
        private void SelectCongregationViewExecute()
        {
            // The heading text is read from ProgramUI, so it follows whichever strings the data
            // object holds at the moment the command runs.
            MainHeading = JWSchedulerDataObject.ProgramUI.Congregation;
            SelectedViewModel = CongregationViewModel;
            SelectedMainView = MainViews.CongregationView;
        }

        /// <summary>
        /// Uses the same guard as the congregation screen, so it is enabled and disabled together
        /// with it.
        /// </summary>
        public ICommand SelectCongregationSharingView => new RelayCommand(SelectCongregationSharingViewExecute, CanSelectCongregationViewExecute);
        /// <summary>
        /// Shares the CongregationView host, so changing only SelectedViewModel is enough to swap
        /// the displayed content.
        /// </summary>
        private void SelectCongregationSharingViewExecute()
        {
            MainHeading = JWSchedulerDataObject.ProgramUI.CongregationSharing;
            SelectedViewModel = CongregationSharingViewModel;
            SelectedMainView = MainViews.CongregationView;
        }

        /// <summary>
        /// Another congregation-area entry under the shared guard; each read of the property
        /// creates a new command object.
        /// </summary>
        public ICommand SelectInformationBoardView => new RelayCommand(SelectInformationBoardViewExecute, CanSelectCongregationViewExecute);
        /// <summary>
        /// Same three-step switch as the other congregation screens: heading, view model, then
        /// CongregationView host.
        /// </summary>
        private void SelectInformationBoardViewExecute()
        {
            MainHeading = JWSchedulerDataObject.ProgramUI.InformationBoard;
            SelectedViewModel = InformationBoardViewModel;
            SelectedMainView = MainViews.CongregationView;
        }

        /// <summary>
        /// Guarded by CanSelectCongregationViewExecute like its neighbours.
        /// </summary>
        public ICommand SelectCongregationEventsView => new RelayCommand(SelectCongregationEventsViewExecute, CanSelectCongregationViewExecute);
        /// <summary>
        /// The heading comes from ProgramUI.Events, while the view model shown is
        /// CongregationEventsViewModel.
        /// </summary>
        private void SelectCongregationEventsViewExecute()
        {
            MainHeading = JWSchedulerDataObject.ProgramUI.Events;
            SelectedViewModel = CongregationEventsViewModel;
            SelectedMainView = MainViews.CongregationView;
        }

        /// <summary>
        /// Shares the congregation guard.
        /// </summary>
        public ICommand SelectGroupsAndFamiliesView => new RelayCommand(SelectGroupsAndFamiliesViewExecute, CanSelectCongregationViewExecute);
        /// <summary>
        /// Swaps in GroupsAndFamiliesViewModel inside the CongregationView host.
        /// </summary>
        private void SelectGroupsAndFamiliesViewExecute()
        {
            MainHeading = JWSchedulerDataObject.ProgramUI.GroupsAndFamilies;
            SelectedViewModel = GroupsAndFamiliesViewModel;
            SelectedMainView = MainViews.CongregationView;
        }

        /// <summary>
        /// The top-level field service report entry; the three pane commands below use the same
        /// guard.
        /// </summary>
        public ICommand SelectCongregationFieldServiceReportView => new RelayCommand(SelectCongregationFieldServiceReportViewExecute, CanSelectCongregationViewExecute);
        /// <summary>
        /// This restores the last field service report pane. Every value other than JWorg and
        /// Publishers opens the congregation pane.
        /// </summary>
        private void SelectCongregationFieldServiceReportViewExecute()
        {
            // The heading is set once here; the pane commands further down never touch
            // MainHeading.
            MainHeading = JWSchedulerDataObject.ProgramUI.FieldServiceReports;

            // SelectedCongregationFieldServiceReportView is the remembered pane, written by the
            // three pane commands below. For example, after
            // SelectCongregationFieldServiceReportPublishersView has run, re-entering this screen
            // picks the Publishers view model.
            switch (SelectedCongregationFieldServiceReportView)
            {
                case CongregationFieldServiceReportViews.JWorg:
                    SelectedCongregationFieldServiceReportViewModel = CongregationFieldServiceReportJWorgViewModel;
                    break;
                case CongregationFieldServiceReportViews.Publishers:
                    SelectedCongregationFieldServiceReportViewModel = CongregationFieldServiceReportPublishersViewModel;
                    break;
                default:
                    SelectedCongregationFieldServiceReportViewModel = CongregationFieldServiceReportCongregationViewModel;
                    break;
            }
            // The outer field service view model is what the main window shows; the switch above
            // only decided which inner pane it hosts.
            SelectedViewModel = CongregationFieldServiceReportViewModel;
            SelectedMainView = MainViews.CongregationView;
        }

        /// <summary>
        /// Pane commands change only the inner pane. MainHeading, SelectedViewModel and
        /// SelectedMainView keep their current values.
        /// </summary>
        public ICommand SelectCongregationFieldServiceReportCongregationView => new RelayCommand(SelectCongregationFieldServiceReportCongregationViewExecute, CanSelectCongregationViewExecute);
        private void SelectCongregationFieldServiceReportCongregationViewExecute()
        {
            // The view model is assigned before the enum. The enum is the value
            // SelectCongregationFieldServiceReportViewExecute later reads to restore this pane.
            SelectedCongregationFieldServiceReportViewModel = CongregationFieldServiceReportCongregationViewModel;
            SelectedCongregationFieldServiceReportView = CongregationFieldServiceReportViews.Congregation;
        }

        /// <summary>
        /// Switches the inner field service pane to the JWorg view model under the shared guard.
        /// </summary>
        public ICommand SelectCongregationFieldServiceReportJWorgView => new RelayCommand(SelectCongregationFieldServiceReportJWorgViewExecute, CanSelectCongregationViewExecute);
        private void SelectCongregationFieldServiceReportJWorgViewExecute()
        {
            // Writing JWorg to the enum makes the next entry into field service reports reopen
            // this pane through the switch's JWorg case.
            SelectedCongregationFieldServiceReportViewModel = CongregationFieldServiceReportJWorgViewModel;
            SelectedCongregationFieldServiceReportView = CongregationFieldServiceReportViews.JWorg;
        }

        /// <summary>
        /// Switches the inner field service pane to the publishers view model.
        /// </summary>
        public ICommand SelectCongregationFieldServiceReportPublishersView => new RelayCommand(SelectCongregationFieldServiceReportPublishersViewExecute, CanSelectCongregationViewExecute);
        private void SelectCongregationFieldServiceReportPublishersViewExecute()
        {
            // Stores Publishers so the top-level field service command restores this pane.
            SelectedCongregationFieldServiceReportViewModel = CongregationFieldServiceReportPublishersViewModel;
            SelectedCongregationFieldServiceReportView = CongregationFieldServiceReportViews.Publishers;
        }

        /// <summary>
        /// The getter is block-bodied but behaves the same as the expression-bodied properties:
        /// each read returns a new RelayCommand.
        /// </summary>
        public ICommand SelectCongregationMeetingAttendanceView
        {
            get
            {
                return new RelayCommand(
                    SelectCongregationMeetingAttendanceViewExecute,
                    CanSelectCongregationMeetingAttendanceViewExecute);
            }
        }
        /// <summary>
        /// Performs the same check as CanSelectCongregationViewExecute, written out as a separate
        /// method.
        /// </summary>
        private bool CanSelectCongregationMeetingAttendanceViewExecute()
        {
            if (SelectedViewModel != null && SelectedViewModel != WelcomeViewModel && SelectedViewModel != GettingStartedViewModel)
            {
                return HelperMethods.IsCongregationIDValid(JWSchedulerDataObject?.Congregation?.ID);
            }
            return false;
        }
        /// <summary>
        /// Shows the attendance view model in the shared CongregationView host.
        /// </summary>
        private void SelectCongregationMeetingAttendanceViewExecute()
        {
            MainHeading = JWSchedulerDataObject.ProgramUI.MeetingAttendance;
            SelectedViewModel = CongregationMeetingAttendanceViewModel;
            SelectedMainView = MainViews.CongregationView;
        }

        /// <summary>
        /// From here on each command has its own guard method. Except for public speaker sharing,
        /// they all run the standard screen and congregation-ID check.
        /// </summary>
        public ICommand SelectCircuitsLocationsAndAreasView
        {
            get
            {
                return new RelayCommand(
                    SelectCircuitsLocationsAndAreasViewExecute,
                    CanSelectCircuitsLocationsAndAreasViewExecute);
            }
        }
        /// <summary>
        /// Standard guard: a non-welcome, non-getting-started screen and a valid congregation ID.
        /// </summary>
        private bool CanSelectCircuitsLocationsAndAreasViewExecute()
        {
            if (SelectedViewModel != null && SelectedViewModel != WelcomeViewModel && SelectedViewModel != GettingStartedViewModel)
            {
                return HelperMethods.IsCongregationIDValid(JWSchedulerDataObject?.Congregation?.ID);
            }
            return false;
        }
        /// <summary>
        /// The heading comes from ProgramUI.CircuitsAndLocations, and the view model is
        /// CircuitsLocationsAndAreasViewModel.
        /// </summary>
        private void SelectCircuitsLocationsAndAreasViewExecute()
        {
            MainHeading = JWSchedulerDataObject.ProgramUI.CircuitsAndLocations;
            SelectedViewModel = CircuitsLocationsAndAreasViewModel;
            SelectedMainView = MainViews.CongregationView;
        }

        /// <summary>
        /// Entry point for neighbouring congregations and public speakers.
        /// </summary>
        public ICommand SelectPublicSpeakersView
        {
            get
            {
                return new RelayCommand(
                    SelectPublicSpeakersViewExecute,
                    CanSelectPublicSpeakersViewExecute);
            }
        }
        /// <summary>
        /// Standard guard, the same as the congregation screen.
        /// </summary>
        private bool CanSelectPublicSpeakersViewExecute()
        {
            if (SelectedViewModel != null && SelectedViewModel != WelcomeViewModel && SelectedViewModel != GettingStartedViewModel)
            {
                return HelperMethods.IsCongregationIDValid(JWSchedulerDataObject?.Congregation?.ID);
            }
            return false;
        }
        /// <summary>
        /// Plain switch with no data refresh; the view model is shown as it already stands.
        /// </summary>
        private void SelectPublicSpeakersViewExecute()
        {
            MainHeading = JWSchedulerDataObject.ProgramUI.NeighborCongregationsAndPublicSpeakers;
            SelectedViewModel = PublicSpeakersViewModel;
            SelectedMainView = MainViews.CongregationView;
        }

        /// <summary>
        /// The only top-level command here with an extra condition in its guard.
        /// </summary>
        public ICommand SelectPublicSpeakerSharingView
        {
            get
            {
                return new RelayCommand(
                    SelectPublicSpeakerSharingViewExecute,
                    CanSelectPublicSpeakerSharingViewExecute);
            }
        }
        /// <summary>
        /// Adds a second requirement on top of the standard check: the congregation must not be
        /// marked ExportedForCO.
        /// </summary>
        private bool CanSelectPublicSpeakerSharingViewExecute()
        {
            if (SelectedViewModel != null && SelectedViewModel != WelcomeViewModel && SelectedViewModel != GettingStartedViewModel)
            {
                // The && short-circuits, so ExportedForCO is read only when the ID is valid. The
                // comparison is against false, not a negation. For example, if Congregation is
                // null the chain yields null, and null == false is false, so only an explicit
                // false enables the command.
                return HelperMethods.IsCongregationIDValid(JWSchedulerDataObject?.Congregation?.ID) &&
                    JWSchedulerDataObject?.Congregation?.ExportedForCO == false;
            }
            return false;
        }
        /// <summary>
        /// Shows PublicSpeakerSharingViewModel. Its inner pane is chosen by the three pane commands
        /// that follow.
        /// </summary>
        private void SelectPublicSpeakerSharingViewExecute()
        {
            MainHeading = JWSchedulerDataObject.ProgramUI.PublicSpeakerSharing;
            SelectedViewModel = PublicSpeakerSharingViewModel;
            SelectedMainView = MainViews.CongregationView;
        }

        /// <summary>
        /// Pane command inside public speaker sharing; its guard does not repeat the ExportedForCO
        /// condition.
        /// </summary>
        public ICommand SelectPublicSpeakerSharingCongregationsView
        {
            get
            {
                return new RelayCommand(
                    SelectPublicSpeakerSharingCongregationsViewExecute,
                    CanSelectPublicSpeakerSharingCongregationsViewExecute);
            }
        }
        /// <summary>
        /// Standard guard only. It checks neither ExportedForCO nor PublicSpeakerSharingEnabled.
        /// </summary>
        private bool CanSelectPublicSpeakerSharingCongregationsViewExecute()
        {
            if (SelectedViewModel != null && SelectedViewModel != WelcomeViewModel && SelectedViewModel != GettingStartedViewModel)
            {
                return HelperMethods.IsCongregationIDValid(JWSchedulerDataObject?.Congregation?.ID);
            }
            return false;
        }
        /// <summary>
        /// Picks the congregations pane and may restore its location before recording the pane in
        /// the enum.
        /// </summary>
        private void SelectPublicSpeakerSharingCongregationsViewExecute()
        {
            SelectedPublicSpeakerSharingViewModel = PublicSpeakerSharingCongregationsViewModel;
            // The saved region is applied only when LastRegionID is non-zero and
            // PublicSpeakerSharingEnabled is exactly true. For example, with LastRegionID 5 and
            // sharing enabled, SelectedLocationID becomes 5. With LastRegionID 0, or with sharing
            // false or null, the pane keeps its current location.
            if (JWSchedulerDataObject.Settings.LastRegionID != 0 && JWSchedulerDataObject?.Congregation?.PublicSpeakerSharingEnabled == true)
            {
                PublicSpeakerSharingCongregationsViewModel.SelectedLocationID = JWSchedulerDataObject.Settings.LastRegionID;
            }
            // The pane enum is written last, after the view model and location have been set.
            SelectedPublicSpeakerSharingView = PublicSpeakerViews.Congregations;
        }

        /// <summary>
        /// Pane command for sent requests within public speaker sharing.
        /// </summary>
        public ICommand SelectPublicSpeakerSharingRequestsSentView
        {
            get
            {
                return new RelayCommand(
                    SelectPublicSpeakerSharingRequestsSentViewExecute,
                    CanSelectPublicSpeakerSharingRequestsSentViewExecute);
            }
        }
        /// <summary>
        /// Standard guard.
        /// </summary>
        private bool CanSelectPublicSpeakerSharingRequestsSentViewExecute()
        {
            if (SelectedViewModel != null && SelectedViewModel != WelcomeViewModel && SelectedViewModel != GettingStartedViewModel)
            {
                return HelperMethods.IsCongregationIDValid(JWSchedulerDataObject?.Congregation?.ID);
            }
            return false;
        }
        /// <summary>
        /// Sets the pane view model, then records RequestsSent as the current pane.
        /// </summary>
        private void SelectPublicSpeakerSharingRequestsSentViewExecute()
        {
            SelectedPublicSpeakerSharingViewModel = PublicSpeakerSharingRequestsSentViewModel;
            SelectedPublicSpeakerSharingView = PublicSpeakerViews.RequestsSent;
        }

        /// <summary>
        /// Pane command for received requests within public speaker sharing.
        /// </summary>
        public ICommand SelectPublicSpeakerSharingRequestsReceivedView
        {
            get
            {
                return new RelayCommand(
                    SelectPublicSpeakerSharingRequestsReceivedViewExecute,
                    CanSelectPublicSpeakerSharingRequestsReceivedViewExecute);
            }
        }
        /// <summary>
        /// Standard guard.
        /// </summary>
        private bool CanSelectPublicSpeakerSharingRequestsReceivedViewExecute()
        {
            if (SelectedViewModel != null && SelectedViewModel != WelcomeViewModel && SelectedViewModel != GettingStartedViewModel)
            {
                return HelperMethods.IsCongregationIDValid(JWSchedulerDataObject?.Congregation?.ID);
            }
            return false;
        }
        /// <summary>
        /// Sets the pane view model, then records RequestsReceived as the current pane.
        /// </summary>
        private void SelectPublicSpeakerSharingRequestsReceivedViewExecute()
        {
            SelectedPublicSpeakerSharingViewModel = PublicSpeakerSharingRequestsReceivedViewModel;
            SelectedPublicSpeakerSharingView = PublicSpeakerViews.RequestsReceived;
        }

        /// <summary>
        /// Top-level territories entry. Its three pane commands follow below.
        /// </summary>
        public ICommand SelectTerritoriesView
        {
            get
            {
                return new RelayCommand(
                    SelectTerritoriesViewExecute,
                    CanSelectTerritoriesViewExecute);
            }
        }
        /// <summary>
        /// Standard guard.
        /// </summary>
        private bool CanSelectTerritoriesViewExecute()
        {
            if (SelectedViewModel != null && SelectedViewModel != WelcomeViewModel && SelectedViewModel != GettingStartedViewModel)
            {
                return HelperMethods.IsCongregationIDValid(JWSchedulerDataObject?.Congregation?.ID);
            }
            return false;
        }
        /// <summary>
        /// Restores the remembered territories pane, then shows the outer TerritoriesViewModel.
        /// </summary>
        private void SelectTerritoriesViewExecute()
        {
            MainHeading = JWSchedulerDataObject.ProgramUI.Territories;

            // Only TerritoryInformation and TerritoryAssignmentRecords have their own cases.
            // TerritoryMap, or any other value, falls to the default and opens the map pane.
            switch (SelectedTerritoriesView)
            {
                case TerritoriesViews.TerritoryInformation:
                    SelectedTerritoriesViewModel = TerritoryInformationViewModel;
                    break;
                case TerritoriesViews.TerritoryAssignmentRecords:
                    SelectedTerritoriesViewModel = TerritoryAssignmentRecordsViewModel;
                    break;
                default:
                    SelectedTerritoriesViewModel = TerritoryMapViewModel;
                    break;
            }
            // The outer territories view model is shown; the switch above only chose its inner
            // pane.
            SelectedViewModel = TerritoriesViewModel;
            SelectedMainView = MainViews.CongregationView;
        }

        /// <summary>
        /// Pane command; it leaves the heading and the outer view model unchanged.
        /// </summary>
        public ICommand SelectTerritoryInformationView
        {
            get
            {
                return new RelayCommand(
                    SelectTerritoryInformationViewExecute,
                    CanSelectTerritoryInformationViewExecute);
            }
        }
        /// <summary>
        /// Standard guard.
        /// </summary>
        private bool CanSelectTerritoryInformationViewExecute()
        {
            if (SelectedViewModel != null && SelectedViewModel != WelcomeViewModel && SelectedViewModel != GettingStartedViewModel)
            {
                return HelperMethods.IsCongregationIDValid(JWSchedulerDataObject?.Congregation?.ID);
            }
            return false;
        }
        /// <summary>
        /// The enum is written after the view model so the territories command reopens this pane
        /// next time.
        /// </summary>
        private void SelectTerritoryInformationViewExecute()
        {
            SelectedTerritoriesViewModel = TerritoryInformationViewModel;
            SelectedTerritoriesView = TerritoriesViews.TerritoryInformation;
        }

        /// <summary>
        /// Pane command for assignment records.
        /// </summary>
        public ICommand SelectTerritoryAssignmentRecordsView
        {
            get
            {
                return new RelayCommand(
                    SelectTerritoryAssignmentRecordsViewExecute,
                    CanSelectTerritoryAssignmentRecordsViewExecute);
            }
        }
        /// <summary>
        /// Standard guard.
        /// </summary>
        private bool CanSelectTerritoryAssignmentRecordsViewExecute()
        {
            if (SelectedViewModel != null && SelectedViewModel != WelcomeViewModel && SelectedViewModel != GettingStartedViewModel)
            {
                return HelperMethods.IsCongregationIDValid(JWSchedulerDataObject?.Congregation?.ID);
            }
            return false;
        }
        /// <summary>
        /// Records TerritoryAssignmentRecords for the territories switch to restore.
        /// </summary>
        private void SelectTerritoryAssignmentRecordsViewExecute()
        {
            SelectedTerritoriesViewModel = TerritoryAssignmentRecordsViewModel;
            SelectedTerritoriesView = TerritoriesViews.TerritoryAssignmentRecords;
        }

        /// <summary>
        /// Pane command for the map, which is also the switch's default.
        /// </summary>
        public ICommand SelectTerritoryMapView
        {
            get
            {
                return new RelayCommand(
                    SelectTerritoryMapViewExecute,
                    CanSelectTerritoryMapViewExecute);
            }
        }
        /// <summary>
        /// Standard guard.
        /// </summary>
        private bool CanSelectTerritoryMapViewExecute()
        {
            if (SelectedViewModel != null && SelectedViewModel != WelcomeViewModel && SelectedViewModel != GettingStartedViewModel)
            {
                return HelperMethods.IsCongregationIDValid(JWSchedulerDataObject?.Congregation?.ID);
            }
            return false;
        }
        /// <summary>
        /// Stores TerritoryMap explicitly, although the territories switch would fall back to the
        /// map for any unlisted value anyway.
        /// </summary>
        private void SelectTerritoryMapViewExecute()
        {
            SelectedTerritoriesViewModel = TerritoryMapViewModel;
            SelectedTerritoriesView = TerritoriesViews.TerritoryMap;
        }

        /// <summary>
        /// Top-level literature entry with two panes.
        /// </summary>
        public ICommand SelectLiteratureView
        {
            get
            {
                return new RelayCommand(
                    SelectLiteratureViewExecute,
                    CanSelectLiteratureViewExecute);
            }
        }
        /// <summary>
        /// Standard guard.
        /// </summary>
        private bool CanSelectLiteratureViewExecute()
        {
            if (SelectedViewModel != null && SelectedViewModel != WelcomeViewModel && SelectedViewModel != GettingStartedViewModel)
            {
                return HelperMethods.IsCongregationIDValid(JWSchedulerDataObject?.Congregation?.ID);
            }
            return false;
        }
        /// <summary>
        /// Restores the remembered literature pane, then shows the outer LiteratureViewModel.
        /// </summary>
        private void SelectLiteratureViewExecute()
        {
            MainHeading = JWSchedulerDataObject.ProgramUI.Literature;

            // Only LiteratureRequests gets its own case. LiteratureItems and every other value
            // open the items pane.
            switch (SelectedLiteratureView)
            {
                case LiteratureViews.LiteratureRequests:
                    SelectedLiteratureViewModel = LiteratureRequestsViewModel;
                    break;
                default:
                    SelectedLiteratureViewModel = LiteratureItemsViewModel;
                    break;
            }
            // Shows the outer literature view model, which hosts the pane chosen above.
            SelectedViewModel = LiteratureViewModel;
            SelectedMainView = MainViews.CongregationView;
        }

        /// <summary>
        /// Pane command for literature requests.
        /// </summary>
        public ICommand SelectLiteratureRequestsView
        {
            get
            {
                return new RelayCommand(
                    SelectLiteratureRequestsViewExecute,
                    CanSelectLiteratureRequestsViewExecute);
            }
        }
        /// <summary>
        /// Standard guard.
        /// </summary>
        private bool CanSelectLiteratureRequestsViewExecute()
        {
            if (SelectedViewModel != null && SelectedViewModel != WelcomeViewModel && SelectedViewModel != GettingStartedViewModel)
            {
                return HelperMethods.IsCongregationIDValid(JWSchedulerDataObject?.Congregation?.ID);
            }
            return false;
        }
        /// <summary>
        /// Records LiteratureRequests so the literature command reopens the requests pane.
        /// </summary>
        private void SelectLiteratureRequestsViewExecute()
        {
            SelectedLiteratureViewModel = LiteratureRequestsViewModel;
            SelectedLiteratureView = LiteratureViews.LiteratureRequests;
        }

        /// <summary>
        /// Pane command for literature items.
        /// </summary>
        public ICommand SelectLiteratureItemsView
        {
            get
            {
                return new RelayCommand(
                    SelectLiteratureItemsViewExecute,
                    CanSelectLiteratureItemsViewExecute);
            }
        }
        /// <summary>
        /// Standard guard.
        /// </summary>
        private bool CanSelectLiteratureItemsViewExecute()
        {
            if (SelectedViewModel != null && SelectedViewModel != WelcomeViewModel && SelectedViewModel != GettingStartedViewModel)
            {
                return HelperMethods.IsCongregationIDValid(JWSchedulerDataObject?.Congregation?.ID);
            }
            return false;
        }
        /// <summary>
        /// Records LiteratureItems, which the literature switch also reaches through its default.
        /// </summary>
        private void SelectLiteratureItemsViewExecute()
        {
            SelectedLiteratureViewModel = LiteratureItemsViewModel;
            SelectedLiteratureView = LiteratureViews.LiteratureItems;
        }

        /// <summary>
        /// Last congregation-area entry.
        /// </summary>
        public ICommand SelectCongregationResponsibilitiesView
        {
            get
            {
                return new RelayCommand(
                    SelectCongregationResponsibilitiesViewExecute,
                    CanSelectCongregationResponsibilitiesViewExecute);
            }
        }
        /// <summary>
        /// Standard guard.
        /// </summary>
        private bool CanSelectCongregationResponsibilitiesViewExecute()
        {
            if (SelectedViewModel != null && SelectedViewModel != WelcomeViewModel && SelectedViewModel != GettingStartedViewModel)
            {
                return HelperMethods.IsCongregationIDValid(JWSchedulerDataObject?.Congregation?.ID);
            }
            return false;
        }
        /// <summary>
        /// Plain switch into the CongregationView host, with no data refresh.
        /// </summary>
        private void SelectCongregationResponsibilitiesViewExecute()
        {
            MainHeading = JWSchedulerDataObject.ProgramUI.CongregationResponsibilities;
            SelectedViewModel = CongregationResponsibilitiesViewModel;
            SelectedMainView = MainViews.CongregationView;
        }
        #endregion Congregation

        #region Persons - Person
        /// <summary>
        /// Top-level persons entry. It is the only command in this set that uses the PersonsView
        /// host.
        /// </summary>
        public ICommand SelectPersonsView
        {
            get
            {
                return new RelayCommand(
                    SelectPersonsViewExecute,
                    CanSelectPersonsViewExecute);
            }
        }
        /// <summary>
        /// Standard guard.
        /// </summary>
        private bool CanSelectPersonsViewExecute()
        {
            if (SelectedViewModel != null && SelectedViewModel != WelcomeViewModel && SelectedViewModel != GettingStartedViewModel)
            {
                return HelperMethods.IsCongregationIDValid(JWSchedulerDataObject?.Congregation?.ID);
            }
            return false;
        }
        /// <summary>
        /// Restores the remembered persons pane, refreshes person data, then shows the persons
        /// screen.
        /// </summary>
        private void SelectPersonsViewExecute()
        {
            MainHeading = JWSchedulerDataObject.ProgramUI.Persons;

            // This switch has no default branch. If SelectedPersonsView holds a value outside the
            // four cases, SelectedPersonsViewModel keeps whatever pane it held before.
            switch (SelectedPersonsView)
            {
                case PersonsViews.Information:
                    SelectedPersonsViewModel = PersonsInformationViewModel;
                    break;
                case PersonsViews.Spiritual:
                    SelectedPersonsViewModel = PersonsSpiritualViewModel;
                    break;
                case PersonsViews.Assign:
                    SelectedPersonsViewModel = PersonsAssignViewModel;
                    break;
                case PersonsViews.PublisherRecord:
                    SelectedPersonsViewModel = PersonsPublisherRecordViewModel;
                    break;
            }
            // The refresh runs before SelectedViewModel changes, so the screen becomes visible
            // only after its data has been reloaded.
            PersonsViewModel.RefreshPersonData();
            SelectedViewModel = PersonsViewModel;
            // Persons is the one area that uses MainViews.PersonsView rather than the congregation
            // or schedule hosts.
            SelectedMainView = MainViews.PersonsView;
        }

        /// <summary>
        /// Pane command; it sets neither the heading nor the outer view model, and it does not
        /// refresh person data.
        /// </summary>
        public ICommand SelectPersonsInformationView
        {
            get
            {
                return new RelayCommand(
                    SelectPersonsInformationViewExecute,
                    CanSelectPersonsInformationViewExecute);
            }
        }
        /// <summary>
        /// Standard guard.
        /// </summary>
        private bool CanSelectPersonsInformationViewExecute()
        {
            if (SelectedViewModel != null && SelectedViewModel != WelcomeViewModel && SelectedViewModel != GettingStartedViewModel)
            {
                return HelperMethods.IsCongregationIDValid(JWSchedulerDataObject?.Congregation?.ID);
            }
            return false;
        }
        /// <summary>
        /// Sets the pane, then records Information for the persons switch.
        /// </summary>
        private void SelectPersonsInformationViewExecute()
        {
            SelectedPersonsViewModel = PersonsInformationViewModel;
            SelectedPersonsView = PersonsViews.Information;
        }

        /// <summary>
        /// Pane command for the spiritual tab.
        /// </summary>
        public ICommand SelectPersonsSpiritualView
        {
            get
            {
                return new RelayCommand(
                    SelectPersonsSpiritualViewExecute,
                    CanSelectPersonsSpiritualViewExecute);
            }
        }
        /// <summary>
        /// Standard guard.
        /// </summary>
        private bool CanSelectPersonsSpiritualViewExecute()
        {
            if (SelectedViewModel != null && SelectedViewModel != WelcomeViewModel && SelectedViewModel != GettingStartedViewModel)
            {
                return HelperMethods.IsCongregationIDValid(JWSchedulerDataObject?.Congregation?.ID);
            }
            return false;
        }
        /// <summary>
        /// Records Spiritual so the persons switch restores this pane.
        /// </summary>
        private void SelectPersonsSpiritualViewExecute()
        {
            SelectedPersonsViewModel = PersonsSpiritualViewModel;
            SelectedPersonsView = PersonsViews.Spiritual;
        }

        /// <summary>
        /// Pane command for the assign tab.
        /// </summary>
        public ICommand SelectPersonsAssignView
        {
            get
            {
                return new RelayCommand(
                    SelectPersonsAssignViewExecute,
                    CanSelectPersonsAssignViewExecute);
            }
        }
        /// <summary>
        /// Standard guard.
        /// </summary>
        private bool CanSelectPersonsAssignViewExecute()
        {
            if (SelectedViewModel != null && SelectedViewModel != WelcomeViewModel && SelectedViewModel != GettingStartedViewModel)
            {
                return HelperMethods.IsCongregationIDValid(JWSchedulerDataObject?.Congregation?.ID);
            }
            return false;
        }
        /// <summary>
        /// Records Assign so the persons switch restores this pane.
        /// </summary>
        private void SelectPersonsAssignViewExecute()
        {
            SelectedPersonsViewModel = PersonsAssignViewModel;
            SelectedPersonsView = PersonsViews.Assign;
        }

        /// <summary>
        /// Pane command for the publisher record tab.
        /// </summary>
        public ICommand SelectPersonsPublisherRecordView
        {
            get
            {
                return new RelayCommand(
                    SelectPersonsPublisherRecordViewExecute,
                    CanSelectPersonsPublisherRecordViewExecute);
            }
        }
        /// <summary>
        /// Standard guard.
        /// </summary>
        private bool CanSelectPersonsPublisherRecordViewExecute()
        {
            if (SelectedViewModel != null && SelectedViewModel != WelcomeViewModel && SelectedViewModel != GettingStartedViewModel)
            {
                return HelperMethods.IsCongregationIDValid(JWSchedulerDataObject?.Congregation?.ID);
            }
            return false;
        }
        /// <summary>
        /// Records PublisherRecord so the persons switch restores this pane.
        /// </summary>
        private void SelectPersonsPublisherRecordViewExecute()
        {
            SelectedPersonsViewModel = PersonsPublisherRecordViewModel;
            SelectedPersonsView = PersonsViews.PublisherRecord;
        }
        #endregion Person

        #region Schedules - Sched

        #region Sched Bundles - FS,PT
        /// <summary>
        /// Schedule-area commands below all use MainViews.ScheduleView as their host.
        /// </summary>
        public ICommand SelectScheduleView
        {
            get
            {
                return new RelayCommand(
                    SelectScheduleViewExecute,
                    CanSelectScheduleViewExecute);
            }
        }
        /// <summary>
        /// Standard guard.
        /// </summary>
        private bool CanSelectScheduleViewExecute()
        {
            if (SelectedViewModel != null && SelectedViewModel != WelcomeViewModel && SelectedViewModel != GettingStartedViewModel)
            {
                return HelperMethods.IsCongregationIDValid(JWSchedulerDataObject?.Congregation?.ID);
            }
            return false;
        }
        /// <summary>
        /// Rebuilds the schedule before showing it, so the view model is current when it becomes
        /// visible.
        /// </summary>
        private void SelectScheduleViewExecute()
        {
            MainHeading = JWSchedulerDataObject.ProgramUI.Schedule;
            // Called before SelectedViewModel is assigned, so the visible screen never shows the
            // data from before the rebuild.
            ScheduleViewModel.SetSchedule();
            SelectedViewModel = ScheduleViewModel;
            SelectedMainView = MainViews.ScheduleView;
        }

        /// <summary>
        /// Life and ministry meeting entry.
        /// </summary>
        public ICommand SelectCLMView
        {
            get
            {
                return new RelayCommand(
                    SelectCLMViewExecute,
                    CanSelectCLMViewExecute);
            }
        }
        /// <summary>
        /// Standard guard.
        /// </summary>
        private bool CanSelectCLMViewExecute()
        {
            if (SelectedViewModel != null && SelectedViewModel != WelcomeViewModel && SelectedViewModel != GettingStartedViewModel)
            {
                return HelperMethods.IsCongregationIDValid(JWSchedulerDataObject?.Congregation?.ID);
            }
            return false;
        }
        /// <summary>
        /// Each entry resets the language group to the first one and rebuilds the meetings.
        /// </summary>
        private void SelectCLMViewExecute()
        {
            MainHeading = JWSchedulerDataObject.ProgramUI.LifeAndMinistryMeeting;
            // The setter is invoked only when the index is not already 0, so re-entering with
            // group 0 selected does not reassign the property.
            if (CLMViewModel.SelectedLanguageGroupIndex != 0)
            {
                CLMViewModel.SelectedLanguageGroupIndex = 0;
            }
            // Runs after the reset, so the meetings are built for language group 0.
            CLMViewModel.SetMeetings();
            SelectedViewModel = CLMViewModel;
            SelectedMainView = MainViews.ScheduleView;
        }

        /// <summary>
        /// Local (incoming) public talks entry.
        /// </summary>
        public ICommand SelectPublicTalkIncomingScheduleView
        {
            get
            {
                return new RelayCommand(
                    SelectPublicTalkIncomingScheduleViewExecute,
                    CanSelectPublicTalkIncomingScheduleViewExecute);
            }
        }
        /// <summary>
        /// Standard guard.
        /// </summary>
        private bool CanSelectPublicTalkIncomingScheduleViewExecute()
        {
            if (SelectedViewModel != null && SelectedViewModel != WelcomeViewModel && SelectedViewModel != GettingStartedViewModel)
            {
                return HelperMethods.IsCongregationIDValid(JWSchedulerDataObject?.Congregation?.ID);
            }
            return false;
        }
        /// <summary>
        /// Resets the screen's state in order before rebuilding: language group, UpdatedDate, the
        /// default weekend display index, and then the schedule itself.
        /// </summary>
        private void SelectPublicTalkIncomingScheduleViewExecute()
        {
            MainHeading = JWSchedulerDataObject.ProgramUI.PublicTalksLocal;
            if (PublicTalkIncomingScheduleViewModel.SelectedLanguageGroupIndex != 0)
            {
                PublicTalkIncomingScheduleViewModel.SelectedLanguageGroupIndex = 0;
            }
            // UpdatedDate is cleared on every entry, so whatever date it held from a previous
            // visit does not carry over.
            PublicTalkIncomingScheduleViewModel.UpdatedDate = null;
            // The default display index is set before the schedule is built, so the build uses it.
            PublicTalkIncomingScheduleViewModel.SetDefaultSelectedDisplayWeekendScheduleIndex();
            PublicTalkIncomingScheduleViewModel.SetPublicTalkIncomingSchedule();
            SelectedViewModel = PublicTalkIncomingScheduleViewModel;
            SelectedMainView = MainViews.ScheduleView;
        }

        /// <summary>
        /// Away (outgoing) public talks entry.
        /// </summary>
        public ICommand SelectPublicTalkOutgoingScheduleView
        {
            get
            {
                return new RelayCommand(
                    SelectPublicTalkOutgoingScheduleViewExecute,
                    CanSelectPublicTalkOutgoingScheduleViewExecute);
            }
        }
        /// <summary>
        /// Standard guard.
        /// </summary>
        private bool CanSelectPublicTalkOutgoingScheduleViewExecute()
        {
            if (SelectedViewModel != null && SelectedViewModel != WelcomeViewModel && SelectedViewModel != GettingStartedViewModel)
            {
                return HelperMethods.IsCongregationIDValid(JWSchedulerDataObject?.Congregation?.ID);
            }
            return false;
        }
        /// <summary>
        /// Rebuilds the away schedule, then shows it. Unlike the incoming screen, it has no
        /// language group or date reset.
        /// </summary>
        private void SelectPublicTalkOutgoingScheduleViewExecute()
        {
            MainHeading = JWSchedulerDataObject.ProgramUI.PublicTalksAway;
            PublicTalkOutgoingScheduleViewModel.SetPublicTalkAwaySchedule();
            SelectedViewModel = PublicTalkOutgoingScheduleViewModel;
            SelectedMainView = MainViews.ScheduleView;
        }

        /// <summary>
        /// Combined public talks entry, which relies on both the incoming and the outgoing view
        /// models.
        /// </summary>
        public ICommand SelectPublicTalkCombinedScheduleView
        {
            get
            {
                return new RelayCommand(
                    SelectPublicTalkCombinedScheduleViewExecute,
                    CanSelectPublicTalkCombinedScheduleViewExecute);
            }
        }
        /// <summary>
        /// Standard guard.
        /// </summary>
        private bool CanSelectPublicTalkCombinedScheduleViewExecute()
        {
            if (SelectedViewModel != null && SelectedViewModel != WelcomeViewModel && SelectedViewModel != GettingStartedViewModel)
            {
                return HelperMethods.IsCongregationIDValid(JWSchedulerDataObject?.Congregation?.ID);
            }
            return false;
        }
        /// <summary>
        /// Rebuilds both schedules, then shows PublicTalksCombinedViewModel, which is a different
        /// view model from the two that were just rebuilt.
        /// </summary>
        private void SelectPublicTalkCombinedScheduleViewExecute()
        {
            MainHeading = JWSchedulerDataObject.ProgramUI.PublicTalks;
            // Resets the incoming display index and rebuilds the incoming schedule. It does not
            // reset the incoming language group or UpdatedDate as the incoming-only command does.
            PublicTalkIncomingScheduleViewModel.SetDefaultSelectedDisplayWeekendScheduleIndex();
            PublicTalkIncomingScheduleViewModel.SetPublicTalkIncomingSchedule();
            // The outgoing schedule is rebuilt as well, so both halves are refreshed before the
            // combined screen appears.
            PublicTalkOutgoingScheduleViewModel.SetPublicTalkAwaySchedule();
            SelectedViewModel = PublicTalksCombinedViewModel;
            SelectedMainView = MainViews.ScheduleView;
        }

        /// <summary>
        /// Field service schedule entry.
        /// </summary>
        public ICommand SelectFieldServiceScheduleView
        {
            get
            {
                return new RelayCommand(
                    SelectFieldServiceScheduleViewExecute,
                    CanSelectFieldServiceScheduleViewExecute);
            }
        }
        /// <summary>
        /// Standard guard.
        /// </summary>
        private bool CanSelectFieldServiceScheduleViewExecute()
        {
            if (SelectedViewModel != null && SelectedViewModel != WelcomeViewModel && SelectedViewModel != GettingStartedViewModel)
            {
                return HelperMethods.IsCongregationIDValid(JWSchedulerDataObject?.Congregation?.ID);
            }
            return false;
        }
        /// <summary>
        /// Plain switch into the ScheduleView host, with no rebuild call.
        /// </summary>
        private void SelectFieldServiceScheduleViewExecute()
        {
            MainHeading = JWSchedulerDataObject.ProgramUI.FieldServiceSchedule;
            SelectedViewModel = FieldServiceScheduleViewModel;
            SelectedMainView = MainViews.ScheduleView;
        }
        #endregion Sched Bundles

        #region Sched - PW
        /// <summary>
        /// Top-level public witnessing entry with schedule and carts panes.
        /// </summary>
        public ICommand SelectPublicWitnessingView
        {
            get
            {
                return new RelayCommand(
                    SelectPublicWitnessingViewExecute,
                    CanSelectPublicWitnessingViewExecute);
            }
        }
        /// <summary>
        /// Standard guard.
        /// </summary>
        private bool CanSelectPublicWitnessingViewExecute()
        {
            if (SelectedViewModel != null && SelectedViewModel != WelcomeViewModel && SelectedViewModel != GettingStartedViewModel)
            {
                return HelperMethods.IsCongregationIDValid(JWSchedulerDataObject?.Congregation?.ID);
            }
            return false;
        }
        /// <summary>
        /// Restores the remembered public witnessing pane, then shows the outer
        /// PublicWitnessingViewModel.
        /// </summary>
        private void SelectPublicWitnessingViewExecute()
        {
            MainHeading = JWSchedulerDataObject.ProgramUI.PublicWitnessing;

            // Only Schedule gets its own case. Every other value, carts included, opens the carts
            // pane.
            switch (SelectedPublicWitnessingView)
            {
                case PublicWitnessingViews.Schedule:
                    SelectedPublicWitnessingViewModel = PublicWitnessingScheduleViewModel;
                    break;
                default:
                    SelectedPublicWitnessingViewModel = PublicWitnessingCartsViewModel;
                    break;
            }
            // Shows the outer public witnessing view model in the ScheduleView host.
            SelectedViewModel = PublicWitnessingViewModel;
            SelectedMainView = MainViews.ScheduleView;
        }

        /// <summary>
        /// Pane command; it leaves the heading and the outer view model unchanged.
        /// </summary>
        public ICommand SelectPublicWitnessingScheduleView
        {
            get
            {
                return new RelayCommand(
                    SelectPublicWitnessingScheduleViewExecute,
                    CanSelectPublicWitnessingScheduleViewExecute);
            }
        }
        /// <summary>
        /// Standard guard.
        /// </summary>
        private bool CanSelectPublicWitnessingScheduleViewExecute()
        {
            if (SelectedViewModel != null && SelectedViewModel != WelcomeViewModel && SelectedViewModel != GettingStartedViewModel)
            {
                return HelperMethods.IsCongregationIDValid(JWSchedulerDataObject?.Congregation?.ID);
            }
            return false;
        }
        /// <summary>
        /// Records Schedule so the public witnessing switch reopens this pane.
        /// </summary>
        private void SelectPublicWitnessingScheduleViewExecute()
        {
            SelectedPublicWitnessingViewModel = PublicWitnessingScheduleViewModel;
            SelectedPublicWitnessingView = PublicWitnessingViews.Schedule;
        }

        /// <summary>
        /// Pane command for carts. Like the other properties here, each read builds a new
        /// RelayCommand.
        /// </summary>
        public ICommand SelectPublicWitnessingCartsView
        {
            get
            {
                return new RelayCommand(
                    SelectPublicWitnessingCartsViewExecute,
                    CanSelectPublicWitnessingCartsViewExecute);
            }
        }
        /// <summary>
        /// Same standard guard as the schedule pane: a non-welcome, non-getting-started screen and
        /// a valid congregation ID.
        /// </summary>
        private bool CanSelectPublicWitnessingCartsViewExecute()
        {
            if (SelectedViewModel != null && SelectedViewModel != WelcomeViewModel && SelectedViewModel != GettingStartedViewModel)
            {
                return HelperMethods.IsCongregationIDValid(JWSchedulerDataObject?.Congregation?.ID);
            }
            return false;
        }
        #endregion Sched - PW

        #endregion Schedules

        #endregion
    }
}
