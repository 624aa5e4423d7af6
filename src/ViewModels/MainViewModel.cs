using CsvHelper;
using CsvHelper.Configuration;
using Ionic.Zip;
using JW_Scheduler.Functions;
using JW_Scheduler.UI_Objects.Enums;
using JW_Scheduler.ViewModels.CongregationViewModels;
using JW_Scheduler.ViewModels.MeViewModels;
using JW_Scheduler.ViewModels.Printing;
using JW_Scheduler.ViewModels.ScheduleViewModels;
using MicroMvvm;
using Newtonsoft.Json;
using Spire.Doc;
using Spire.Doc.Fields;
using System;
using System.ComponentModel;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace JW_Scheduler.ViewModels
{
    partial class MainViewModel : ObservableObject
    {
        /// <summary>
        /// Returns false only when every restore flag is off; the caller can skip the restore
        /// entirely in that case.
        /// </summary>
        private bool HasDataToRestore()
        {            
            //return true if any of the Restore properties are true
            return RestoreEverything || RestoreCongregationData || RestoreAnnouncements || RestoreDocuments || RestoreEvents || 
                RestoreFSR || RestoreFieldServiceGroups || RestoreOtherGroups || RestoreCircuits || RestoreLocations || RestoreNeighborCongregationsAndSpeakers || 
                RestorePublicSpeakerRequests || RestoreMeetingAttendanceRecords || RestoreTerritories || RestoreTerritoryAssignmentRecords || RestoreLiterature ||
                RestorePersons || RestorePublisherReports || RestoreFamilies || RestoreCLMAssignments || RestorePublicTalks || RestoreOtherAssignments || RestoreDuties || RestoreMaintenance || 
                RestoreFieldServiceSchedules || RestorePublicWitnessing || RestoreCOVisitSchedules || RestoreEmailTemplates;
        }

        #region Properties
        public WelcomeViewModel WelcomeViewModel
        {
            get { return _welcomeViewModel; }
            set
            {
                if (_welcomeViewModel != value)
                {
                    _welcomeViewModel = value;
                    RaisePropertyChanged("WelcomeViewModel");
                }
            }
        }

        public ErrorLoadingViewModel ErrorLoadingViewModel
        {
            get { return _errorLoadingViewModel; }
            set
            {
                if (_errorLoadingViewModel != value)
                {
                    _errorLoadingViewModel = value;
                    RaisePropertyChanged("ErrorLoadingViewModel");
                }
            }
        }

        public GettingStartedViewModel GettingStartedViewModel
        {
            get { return _gettingStartedViewModel; }
            set
            {
                if (_gettingStartedViewModel != value)
                {
                    _gettingStartedViewModel = value;
                    RaisePropertyChanged("GettingStartedViewModel");
                }
            }
        }

        public CongregationViewModel CongregationViewModel
        {
            get { return _congregationViewModel; }
            set
            {
                if (_congregationViewModel != value)
                {
                    _congregationViewModel = value;
                    RaisePropertyChanged("CongregationViewModel");
                }
            }
        }

        public CongregationSharingViewModel CongregationSharingViewModel
        {
            get { return _congregationSharingViewModel; }
            set
            {
                if (_congregationSharingViewModel != value)
                {
                    _congregationSharingViewModel = value;
                    RaisePropertyChanged("CongregationSharingViewModel");
                }
            }
        }

        public InformationBoardViewModel InformationBoardViewModel
        {
            get { return _InformationBoardViewModel; }
            set
            {
                if (_InformationBoardViewModel != value)
                {
                    _InformationBoardViewModel = value;
                    RaisePropertyChanged("InformationBoardViewModel");
                }
            }
        }

        public CongregationEventsViewModel CongregationEventsViewModel
        {
            get { return _congregationEventsViewModel; }
            set
            {
                if (_congregationEventsViewModel != value)
                {
                    _congregationEventsViewModel = value;
                    RaisePropertyChanged("CongregationEventsViewModel");
                }
            }
        }

        public GroupsAndFamiliesViewModel GroupsAndFamiliesViewModel
        {
            get { return _groupsAndFamiliesViewModel; }
            set
            {
                if (_groupsAndFamiliesViewModel != value)
                {
                    _groupsAndFamiliesViewModel = value;
                    RaisePropertyChanged("GroupsAndFamiliesViewModel");
                }
            }
        }

        public CircuitsLocationsAndAreasViewModel CircuitsLocationsAndAreasViewModel
        {
            get { return _circuitsLocationsAndAreasViewModel; }
            set
            {
                if (_circuitsLocationsAndAreasViewModel != value)
                {
                    _circuitsLocationsAndAreasViewModel = value;
                    RaisePropertyChanged("CircuitsLocationsAndAreasViewModel");
                }
            }
        }

        public PublicSpeakersViewModel PublicSpeakersViewModel
        {
            get { return _publicSpeakersViewModel; }
            set
            {
                if (_publicSpeakersViewModel != value)
                {
                    _publicSpeakersViewModel = value;
                    RaisePropertyChanged("PublicSpeakersViewModel");
                }
            }
        }

        public PublicSpeakerSharingViewModel PublicSpeakerSharingViewModel
        {
            get { return _publicSpeakerSharingViewModel; }
            set
            {
                if (_publicSpeakerSharingViewModel != value)
                {
                    _publicSpeakerSharingViewModel = value;
                    RaisePropertyChanged("PublicSpeakerSharingViewModel");
                }
            }
        }

        public PublicSpeakerSharingRequestsSentViewModel PublicSpeakerSharingRequestsSentViewModel
        {
            get { return _publicSpeakerSharingRequestsSentViewModel; }
            set
            {
                if (_publicSpeakerSharingRequestsSentViewModel != value)
                {
                    _publicSpeakerSharingRequestsSentViewModel = value;
                    RaisePropertyChanged("PublicSpeakerSharingRequestsSentViewModel");
                }
            }
        }

        public PublicSpeakerSharingRequestsReceivedViewModel PublicSpeakerSharingRequestsReceivedViewModel
        {
            get { return _publicSpeakerSharingRequestsReceivedViewModel; }
            set
            {
                if (_publicSpeakerSharingRequestsReceivedViewModel != value)
                {
                    _publicSpeakerSharingRequestsReceivedViewModel = value;
                    RaisePropertyChanged("PublicSpeakerSharingRequestsReceivedViewModel");
                }
            }
        }

        public PublicSpeakerSharingCongregationsViewModel PublicSpeakerSharingCongregationsViewModel
        {
            get { return _publicSpeakerSharingCongregationsViewModel; }
            set
            {
                if (_publicSpeakerSharingCongregationsViewModel != value)
                {
                    _publicSpeakerSharingCongregationsViewModel = value;
                    RaisePropertyChanged("PublicSpeakerSharingCongregationsViewModel");
                }
            }
        }

        public CongregationMeetingAttendanceViewModel CongregationMeetingAttendanceViewModel
        {
            get { return _congregationMeetingAttendanceViewModel; }
            set
            {
                if (_congregationMeetingAttendanceViewModel != value)
                {
                    _congregationMeetingAttendanceViewModel = value;
                    RaisePropertyChanged("CongregationMeetingAttendanceViewModel");
                }
            }
        }

        public CongregationFieldServiceReportViewModel CongregationFieldServiceReportViewModel
        {
            get { return _congregationFieldServiceReportViewModel; }
            set
            {
                if (_congregationFieldServiceReportViewModel != value)
                {
                    _congregationFieldServiceReportViewModel = value;
                    RaisePropertyChanged("CongregationFieldServiceReportViewModel");
                }
            }
        }

        public CongregationFieldServiceReportCongregationViewModel CongregationFieldServiceReportCongregationViewModel
        {
            get { return _congregationFieldServiceReportCongregationViewModel; }
            set
            {
                if (_congregationFieldServiceReportCongregationViewModel != value)
                {
                    _congregationFieldServiceReportCongregationViewModel = value;
                    RaisePropertyChanged("CongregationFieldServiceReportCongregationViewModel");
                }
            }
        }

        public CongregationFieldServiceReportJWorgViewModel CongregationFieldServiceReportJWorgViewModel
        {
            get { return _congregationFieldServiceReportJWorgViewModel; }
            set
            {
                if (_congregationFieldServiceReportJWorgViewModel != value)
                {
                    _congregationFieldServiceReportJWorgViewModel = value;
                    RaisePropertyChanged("CongregationFieldServiceReportJWorgViewModel");
                }
            }
        }

        public CongregationFieldServiceReportPublishersViewModel CongregationFieldServiceReportPublishersViewModel
        {
            get { return _congregationFieldServiceReportPublishersViewModel; }
            set
            {
                if (_congregationFieldServiceReportPublishersViewModel != value)
                {
                    _congregationFieldServiceReportPublishersViewModel = value;
                    RaisePropertyChanged("CongregationFieldServiceReportPublishersViewModel");
                }
            }
        }

        public CongregationResponsibilitiesViewModel CongregationResponsibilitiesViewModel
        {
            get { return _congregationAssignmentsViewModel; }
            set
            {
                if (_congregationAssignmentsViewModel != value)
                {
                    _congregationAssignmentsViewModel = value;
                    RaisePropertyChanged("CongregationResponsibilitiesViewModel");
                }
            }
        }

        public TerritoriesViewModel TerritoriesViewModel
        {
            get { return _territoriesViewModel; }
            set
            {
                if (_territoriesViewModel != value)
                {
                    _territoriesViewModel = value;
                    RaisePropertyChanged("TerritoriesViewModel");
                }
            }
        }

        public TerritoryInformationViewModel TerritoryInformationViewModel
        {
            get { return _territoryInformationViewModel; }
            set
            {
                if (_territoryInformationViewModel != value)
                {
                    _territoryInformationViewModel = value;
                    RaisePropertyChanged("TerritoryInformationViewModel");
                }
            }
        }

        public TerritoryAssignmentRecordsViewModel TerritoryAssignmentRecordsViewModel
        {
            get { return _territoryAssignmentRecordsViewModel; }
            set
            {
                if (_territoryAssignmentRecordsViewModel != value)
                {
                    _territoryAssignmentRecordsViewModel = value;
                    RaisePropertyChanged("TerritoryAssignmentRecordsViewModel");
                }
            }
        }

        public TerritoryMapViewModel TerritoryMapViewModel
        {
            get { return _territoryMapViewModel; }
            set
            {
                if (_territoryMapViewModel != value)
                {
                    _territoryMapViewModel = value;
                    RaisePropertyChanged("TerritoryMapViewModel");
                }
            }
        }

        public LiteratureViewModel LiteratureViewModel
        {
            get { return _literatureViewModel; }
            set
            {
                if (_literatureViewModel != value)
                {
                    _literatureViewModel = value;
                    RaisePropertyChanged("LiteratureViewModel");
                }
            }
        }

        public LiteratureRequestsViewModel LiteratureRequestsViewModel
        {
            get { return _literatureRequestsViewModel; }
            set
            {
                if (_literatureRequestsViewModel != value)
                {
                    _literatureRequestsViewModel = value;
                    RaisePropertyChanged("LiteratureRequestsViewModel");
                }
            }
        }

        public LiteratureItemsViewModel LiteratureItemsViewModel
        {
            get { return _literatureItemsViewModel; }
            set
            {
                if (_literatureItemsViewModel != value)
                {
                    _literatureItemsViewModel = value;
                    RaisePropertyChanged("LiteratureItemsViewModel");
                }
            }
        }

        public PersonsViewModel PersonsViewModel
        {
            get { return _personsViewModel; }
            set
            {
                if (_personsViewModel != value)
                {
                    _personsViewModel = value;
                    RaisePropertyChanged("PersonsViewModel");
                }
            }
        }

        public PersonsInformationViewModel PersonsInformationViewModel
        {
            get { return _personsInformationViewModel; }
            set
            {
                if (_personsInformationViewModel != value)
                {
                    _personsInformationViewModel = value;
                    RaisePropertyChanged("PersonsInformationViewModel");
                }
            }
        }

        public PersonsSpiritualViewModel PersonsSpiritualViewModel
        {
            get { return _personsSpiritualViewModel; }
            set
            {
                if (_personsSpiritualViewModel != value)
                {
                    _personsSpiritualViewModel = value;
                    RaisePropertyChanged("PersonsSpiritualViewModel");
                }
            }
        }

        public PersonsAssignViewModel PersonsAssignViewModel
        {
            get { return _personsAssignViewModel; }
            set
            {
                if (_personsAssignViewModel != value)
                {
                    _personsAssignViewModel = value;
                    RaisePropertyChanged("PersonsAssignViewModel");
                }
            }
        }

        public PersonsPublisherRecordViewModel PersonsPublisherRecordViewModel
        {
            get { return _personsPublisherRecordViewModel; }
            set
            {
                if (_personsPublisherRecordViewModel != value)
                {
                    _personsPublisherRecordViewModel = value;
                    RaisePropertyChanged("PersonsPublisherRecordViewModel");
                }
            }
        }

        public ScheduleViewModel ScheduleViewModel
        {
            get { return _scheduleViewModel; }
            set
            {
                if (_scheduleViewModel != value)
                {
                    _scheduleViewModel = value;
                    RaisePropertyChanged("ScheduleViewModel");
                }
            }
        }

        public CLMViewModel CLMViewModel
        {
            get { return _cLMViewModel; }
            set
            {
                if (_cLMViewModel != value)
                {
                    _cLMViewModel = value;
                    RaisePropertyChanged("CLMViewModel");
                }
            }
        }

        public PublicTalkIncomingScheduleViewModel PublicTalkIncomingScheduleViewModel
        {
            get { return _publicTalkIncomingScheduleViewModel; }
            set
            {
                if (_publicTalkIncomingScheduleViewModel != value)
                {
                    _publicTalkIncomingScheduleViewModel = value;
                    RaisePropertyChanged("PublicTalkIncomingScheduleViewModel");
                }
            }
        }

        public PublicTalkOutgoingScheduleViewModel PublicTalkOutgoingScheduleViewModel
        {
            get { return _publicTalkOutgoingScheduleViewModel; }
            set
            {
                if (_publicTalkOutgoingScheduleViewModel != value)
                {
                    _publicTalkOutgoingScheduleViewModel = value;
                    RaisePropertyChanged("PublicTalkOutgoingScheduleViewModel");
                }
            }
        }

        public PublicTalksCombinedViewModel PublicTalksCombinedViewModel
        {
            get { return _publicTalksCombinedViewModel; }
            set
            {
                if (_publicTalksCombinedViewModel != value)
                {
                    _publicTalksCombinedViewModel = value;
                    RaisePropertyChanged("PublicTalksCombinedViewModel");
                }
            }
        }

        public DutiesScheduleViewModel DutiesScheduleViewModel
        {
            get { return _dutiesScheduleViewModel; }
            set
            {
                if (_dutiesScheduleViewModel != value)
                {
                    _dutiesScheduleViewModel = value;
                    RaisePropertyChanged("DutiesScheduleViewModel");
                }
            }
        }

        public CleaningScheduleViewModel CleaningScheduleViewModel
        {
            get { return _cleaningScheduleViewModel; }
            set
            {
                if (_cleaningScheduleViewModel != value)
                {
                    _cleaningScheduleViewModel = value;
                    RaisePropertyChanged("CleaningScheduleViewModel");
                }
            }
        }

        public MaintenanceViewModel MaintenanceViewModel
        {
            get { return _maintenanceViewModel; }
            set
            {
                if (_maintenanceViewModel != value)
                {
                    _maintenanceViewModel = value;
                    RaisePropertyChanged("MaintenanceViewModel");
                }
            }
        }

        public GardenCareViewModel GardenCareViewModel
        {
            get { return _gardenCareViewModel; }
            set
            {
                if (_gardenCareViewModel != value)
                {
                    _gardenCareViewModel = value;
                    RaisePropertyChanged("GardenCareViewModel");
                }
            }
        }

        public FieldServiceScheduleViewModel FieldServiceScheduleViewModel
        {
            get { return _fieldServiceScheduleViewModel; }
            set
            {
                if (_fieldServiceScheduleViewModel != value)
                {
                    _fieldServiceScheduleViewModel = value;
                    RaisePropertyChanged("FieldServiceScheduleViewModel");
                }
            }
        }

        public PublicWitnessingViewModel PublicWitnessingViewModel
        {
            get { return _publicWitnessingViewModel; }
            set
            {
                if (_publicWitnessingViewModel != value)
                {
                    _publicWitnessingViewModel = value;
                    RaisePropertyChanged("PublicWitnessingViewModel");
                }
            }
        }

        public PublicWitnessingScheduleViewModel PublicWitnessingScheduleViewModel
        {
            get { return _publicWitnessingScheduleViewModel; }
            set
            {
                if (_publicWitnessingScheduleViewModel != value)
                {
                    _publicWitnessingScheduleViewModel = value;
                    RaisePropertyChanged("PublicWitnessingScheduleViewModel");
                }
            }
        }

        public PublicWitnessingCartsViewModel PublicWitnessingCartsViewModel
        {
            get { return _publicWitnessingCartsViewModel; }
            set
            {
                if (_publicWitnessingCartsViewModel != value)
                {
                    _publicWitnessingCartsViewModel = value;
                    RaisePropertyChanged("PublicWitnessingCartsViewModel");
                }
            }
        }

        public COVisitScheduleViewModel COVisitScheduleViewModel
        {
            get { return _cOVisitScheduleViewModel; }
            set
            {
                if (_cOVisitScheduleViewModel != value)
                {
                    _cOVisitScheduleViewModel = value;
                    RaisePropertyChanged("COVisitScheduleViewModel");
                }
            }
        }

        public PrintingViewModel PrintingViewModel
        {
            get { return _printingViewModel; }
            set
            {
                if (_printingViewModel != value)
                {
                    _printingViewModel = value;
                    RaisePropertyChanged("PrintingViewModel");
                }
            }
        }

        public SaveAndPrintViewModel SaveAndPrintViewModel
        {
            get { return _saveAndPrintViewModel; }
            set
            {
                if (_saveAndPrintViewModel != value)
                {
                    _saveAndPrintViewModel = value;
                    RaisePropertyChanged("SaveAndPrintViewModel");
                }
            }
        }

        public EmailViewModel EmailViewModel
        {
            get { return _emailViewModel; }
            set
            {
                if (_emailViewModel != value)
                {
                    _emailViewModel = value;
                    RaisePropertyChanged("EmailViewModel");
                }
            }
        }

        public AppViewModel AppViewModel
        {
            get { return _appViewModel; }
            set
            {
                if (_appViewModel != value)
                {
                    _appViewModel = value;
                    RaisePropertyChanged("AppViewModel");
                }
            }
        }

        public AppPersonsViewModel AppPersonsViewModel
        {
            get { return _appPersonsViewModel; }
            set
            {
                if (_appPersonsViewModel != value)
                {
                    _appPersonsViewModel = value;
                    RaisePropertyChanged("AppPersonsViewModel");
                }
            }
        }

        public AppSendDataViewModel AppSendDataViewModel
        {
            get { return _appSendDataViewModel; }
            set
            {
                if (_appSendDataViewModel != value)
                {
                    _appSendDataViewModel = value;
                    RaisePropertyChanged("AppSendDataViewModel");
                }
            }
        }

        public HelpViewModel HelpViewModel
        {
            get { return _helpViewModel; }
            set
            {
                if (_helpViewModel != value)
                {
                    _helpViewModel = value;
                    RaisePropertyChanged("HelpViewModel");
                }
            }
        }

        public MeViewModel MeViewModel
        {
            get { return _meViewModel; }
            set
            {
                if (_meViewModel != value)
                {
                    _meViewModel = value;
                    RaisePropertyChanged("MeViewModel");
                }
            }
        }

        public TasksViewModel TasksViewModel
        {
            get { return _tasksViewModel; }
            set
            {
                if (_tasksViewModel != value)
                {
                    _tasksViewModel = value;
                    RaisePropertyChanged("TasksViewModel");
                }
            }
        }

        public RegistrationViewModel RegistrationViewModel
        {
            get { return _registrationViewModel; }
            set
            {
                if (_registrationViewModel != value)
                {
                    _registrationViewModel = value;
                    RaisePropertyChanged("RegistrationViewModel");
                }
            }
        }

        public SettingsViewModel SettingsViewModel
        {
            get { return _settingsViewModel; }
            set
            {
                if (_settingsViewModel != value)
                {
                    _settingsViewModel = value;
                    RaisePropertyChanged("SettingsViewModel");
                }
            }
        }

        public UpdatesViewModel UpdatesViewModel
        {
            get { return _updatesViewModel; }
            set
            {
                if (_updatesViewModel != value)
                {
                    _updatesViewModel = value;
                    RaisePropertyChanged("UpdatesViewModel");
                }
            }
        }

        public UpdateAvailableViewModel UpdateAvailableViewModel
        {
            get { return _updateAvailableViewModel; }
            set
            {
                if (_updateAvailableViewModel != value)
                {
                    _updateAvailableViewModel = value;
                    RaisePropertyChanged("UpdateAvailableViewModel");
                }
            }
        }

        public object SelectedViewModel
        {
            get
            {
                return selectedViewModel;
            }
            set
            {
                if (selectedViewModel != value)
                {
                    selectedViewModel = value;
                    RaisePropertyChanged("SelectedViewModel");
                    // HideCongregationSharingErrorMessage is computed from SelectedViewModel, so
                    // its change has to be raised here for the binding to refresh.
                    RaisePropertyChanged("HideCongregationSharingErrorMessage");
                }
            }
        }

        //used to show the Error message or not
        public bool HideCongregationSharingErrorMessage
        {
            get
            {
                // The error message is hidden on the sharing, welcome, getting-started and update
                // screens. SelectedViewModel's setter raises a change for this property because
                // its value depends on the selection.
                return SelectedViewModel == CongregationSharingViewModel || SelectedViewModel == WelcomeViewModel || SelectedViewModel == GettingStartedViewModel || SelectedViewModel == UpdateAvailableViewModel;
            }
        }

        public MainViews SelectedMainView
        {
            get { return _selectedMainView; }
            set
            {
                if (_selectedMainView != value)
                {
                    _selectedMainView = value;
                    RaisePropertyChanged("SelectedMainView");
                }
            }
        }

        //used as a way to keep track of which view is selected while moving from one Main View to the next
        public object SelectedCongregationFieldServiceReportViewModel
        {
            get { return _selectedCongregationFieldServiceReportViewModel; }
            set
            {
                if (_selectedCongregationFieldServiceReportViewModel != value)
                {
                    _selectedCongregationFieldServiceReportViewModel = value;
                    RaisePropertyChanged("SelectedCongregationFieldServiceReportViewModel");
                }
            }
        }

        //used as a way to keep track of which view is selected while moving from one Main View to the next
        public object SelectedPublicSpeakerSharingViewModel
        {
            get { return _selectedPublicSpeakerSharingViewModel; }
            set
            {
                if (_selectedPublicSpeakerSharingViewModel != value)
                {
                    _selectedPublicSpeakerSharingViewModel = value;
                    RaisePropertyChanged("SelectedPublicSpeakerSharingViewModel");
                }
            }
        }

        //used as a way to keep track of which view is selected while moving from one Main View to the next
        public object SelectedTerritoriesViewModel
        {
            get { return _selectedTerritoriesViewModel; }
            set
            {
                if (_selectedTerritoriesViewModel != value)
                {
                    _selectedTerritoriesViewModel = value;
                    RaisePropertyChanged("SelectedTerritoriesViewModel");
                }
            }
        }

        //used as a way to keep track of which view is selected while moving from one Main View to the next
        public object SelectedLiteratureViewModel
        {
            get { return _selectedLiteratureViewModel; }
            set
            {
                if (_selectedLiteratureViewModel != value)
                {
                    _selectedLiteratureViewModel = value;
                    RaisePropertyChanged("SelectedLiteratureViewModel");
                }
            }
        }

        //used as a way to keep track of which view is selected while moving from one Main View to the next
        public object SelectedPersonsViewModel
        {
            get { return _selectedPersonsViewModel; }
            set
            {
                if (_selectedPersonsViewModel != value)
                {
                    _selectedPersonsViewModel = value;
                    RaisePropertyChanged("SelectedPersonsViewModel");
                }
            }
        }

        //used as a way to keep track of which view is selected while moving from one Main View to the next
        public object SelectedPublicWitnessingViewModel
        {
            get { return _selectedPublicWitnessingViewModel; }
            set
            {
                if (_selectedPublicWitnessingViewModel != value)
                {
                    _selectedPublicWitnessingViewModel = value;
                    RaisePropertyChanged("SelectedPublicWitnessingViewModel");
                }
            }
        }

        public CongregationFieldServiceReportViews SelectedCongregationFieldServiceReportView
        {
            get { return _selectedCongregationFieldServiceReportView; }
            set
            {
                if (_selectedCongregationFieldServiceReportView != value)
                {
                    _selectedCongregationFieldServiceReportView = value;
                    RaisePropertyChanged("SelectedCongregationFieldServiceReportView");
                }
            }
        }

        public PublicSpeakerViews SelectedPublicSpeakerSharingView
        {
            get { return _selectedPublicSpeakerSharingView; }
            set
            {
                if (_selectedPublicSpeakerSharingView != value)
                {
                    _selectedPublicSpeakerSharingView = value;
                    RaisePropertyChanged("SelectedPublicSpeakerSharingView");
                }
            }
        }

        public TerritoriesViews SelectedTerritoriesView
        {
            get { return _selectedTerritoriesView; }
            set
            {
                if (_selectedTerritoriesView != value)
                {
                    _selectedTerritoriesView = value;
                    RaisePropertyChanged("SelectedTerritoriesView");
                }
            }
        }

        public LiteratureViews SelectedLiteratureView
        {
            get { return _selectedLiteratureView; }
            set
            {
                if (_selectedLiteratureView != value)
                {
                    _selectedLiteratureView = value;
                    RaisePropertyChanged("SelectedLiteratureView");
                }
            }
        }

        public PersonsViews SelectedPersonsView
        {
            get { return _selectedPersonsView; }
            set
            {
                if (_selectedPersonsView != value)
                {
                    _selectedPersonsView = value;
                    RaisePropertyChanged("SelectedPersonsView");
                }
            }
        }

        public PublicWitnessingViews SelectedPublicWitnessingView
        {
            get { return _selectedPublicWitnessingView; }
            set
            {
                if (_selectedPublicWitnessingView != value)
                {
                    _selectedPublicWitnessingView = value;
                    RaisePropertyChanged("SelectedPublicWitnessingView");
                }
            }
        }


        #endregion Properties


        //AUTOMATICALLY SAVE WHEN CLOSING THE WINDOW
        /// <summary>
        /// This will get executed when the user closes the window, saving the current state before shutting down.
        /// </summary>
        private async void MainWindow_Closing(object sender, CancelEventArgs e)
        {
            // make sure anything in a textbox has been saved
            Keyboard.ClearFocus();

            #region REMOVE SHARED CONGREGATION FROM FIRESTORE

            // Shared data is withdrawn from Firestore on close only when this copy is not flagged
            // as running on two computers; with that flag set the shared record stays in place for
            // the other machine.
            if (JWSchedulerDataObject.Congregation.ShareData && !JWSchedulerDataObject.GlobalProperty.RunningOnTwoComputers)
                await CongregationDataFunction.RemoveUnsharedCongregation();

            #endregion

            #region SAVE CONFIGURATION

            JWSchedulerDataObject.GlobalProperty.SaveWindowPosition = SaveWindowPosition;
            JWSchedulerDataObject.GlobalProperty.WindowPositionLeft = Convert.ToInt32(System.Windows.Application.Current.MainWindow.Left);
            JWSchedulerDataObject.GlobalProperty.WindowPositionTop = Convert.ToInt32(System.Windows.Application.Current.MainWindow.Top);

            JWSchedulerDataObject.GlobalProperty.ApplyCurrentWeekSelectedDate = ApplyCurrentWeekSelectedDate;
            JWSchedulerDataObject.GlobalProperty.ActivateAutomaticSwitchToNewWeek = ActivateAutomaticSwitchToNewWeek;
            JWSchedulerDataObject.GlobalProperty.ActivateAutomaticSwitchToNewWeekPublicTalks = ActivateAutomaticSwitchToNewWeekPublicTalks;
            JWSchedulerDataObject.GlobalProperty.ActivateAutomaticSwitchToNewWeekDutiesMeeting = ActivateAutomaticSwitchToNewWeekDutiesMeeting;
            JWSchedulerDataObject.GlobalProperty.ActivateAutomaticSwitchToNewWeekFieldService = ActivateAutomaticSwitchToNewWeekFieldService;
            JWSchedulerDataObject.GlobalProperty.ActivateAutomaticSwitchToNewWeekPublicWitnessing = ActivateAutomaticSwitchToNewWeekPublicWitnessing;
            JWSchedulerDataObject.GlobalProperty.ActivateAutomaticSwitchToNewMonthFieldService = ActivateAutomaticSwitchToNewMonthFieldService;

            // Each block below follows the same rule. On a Saturday, a selection still on week 0
            // stores 1, and it moves to week 1 if the current-week radio button is checked. On
            // other days the stored value is 2 when that radio button is checked and 1 otherwise.
            // On a Saturday, a selection on any week other than week 0 leaves the stored value
            // unchanged.
            if (SelectedSchedule[0] != null)
            {
                //If Saturday and next week radio button is selected, must select next week with Saturday
                if (System.DateTime.Today.Date.DayOfWeek.ToString() == "Saturday")
                {
                    // Week 0 is compared by its Week text, so the match depends on
                    // ScheduleWeeksText producing the same string as the one held in the
                    // selection.
                    if (SelectedSchedule[0].Week == ScheduleFunction.ScheduleWeeksText(0).Week)
                    {
                        JWSchedulerDataObject.GlobalProperty.CurrentWeekSelectedDate = 1;
                        if (CurrentWeekSelectedDate.IsChecked == true)
                        {
                            // Blanking the cached week text makes the next load treat the
                            // current-week schedule as not yet loaded, so its values are rebuilt
                            // for the new week.
                            SelectedSchedule[0] = ScheduleFunction.ScheduleWeeksText(1);
                            // Used to reset the values in this week's schedule
                            ScheduleData.CurrentWeek.WeeklySchedule.Week = "";
                        }
                        else
                        {
                            SelectedSchedule[0] = ScheduleFunction.ScheduleWeeksText(0);
                        }
                    }

                }
                else
                {

                    if (CurrentWeekSelectedDate.IsChecked == true)
                        JWSchedulerDataObject.GlobalProperty.CurrentWeekSelectedDate = 2;
                    else
                        JWSchedulerDataObject.GlobalProperty.CurrentWeekSelectedDate = 1; ;
                }
            }

            if (SelectedScheduleForPublicTalks[0] != null)
            {
                //If Saturday and next week radio button is selected and the Saturday, must select next week with Saturday
                if (System.DateTime.Today.Date.DayOfWeek.ToString() == "Saturday")
                {
                    if (SelectedScheduleForPublicTalks[0].Week == ScheduleFunction.ScheduleWeeksText(0).Week)
                    {
                        JWSchedulerDataObject.GlobalProperty.CurrentWeekSelectedDatePublicTalks = 1;
                        if (CurrentWeekSelectedDatePublicTalk.IsChecked == true)
                        {
                            SelectedScheduleForPublicTalks[0] = ScheduleFunction.ScheduleWeeksText(1);
                            // Used to reset the values in this week's schedule for Public Talks
                            Public_Talk.CurrentWeek.PublicTalkSchedule.Week = "";
                        }
                        else
                        {
                            SelectedScheduleForPublicTalks[0] = ScheduleFunction.ScheduleWeeksText(0);
                        }
                    }

                }
                else
                {

                    if (CurrentWeekSelectedDatePublicTalk.IsChecked == true)
                        JWSchedulerDataObject.GlobalProperty.CurrentWeekSelectedDatePublicTalks = 2;
                    else
                        JWSchedulerDataObject.GlobalProperty.CurrentWeekSelectedDatePublicTalks = 1; ;
                }
            }

            if (SelectedScheduleForOtherMeetings[0] != null)
            {
                //If Saturday and next month radio button is selected and the Saturday, must select next month with Saturday
                if (System.DateTime.Today.Date.DayOfWeek.ToString() == "Saturday")
                {
                    if (SelectedScheduleForOtherMeetings[0].Week == ScheduleFunction.ScheduleWeeksText(0).Week)
                    {
                        JWSchedulerDataObject.GlobalProperty.CurrentWeekSelectedDateOtherMeetings = 1;
                        if (CurrentWeekSelectedDateOtherMeeting.IsChecked == true)
                        {
                            SelectedScheduleForOtherMeetings[0] = ScheduleFunction.ScheduleWeeksText(1);
                            // Used to reset the values in this Month's schedule for Duties
                            Duty.CurrentWeek.DutySchedule.Week = "";
                        }
                        else
                        {
                            SelectedScheduleForOtherMeetings[0] = ScheduleFunction.ScheduleWeeksText(0);
                        }
                    }

                }
                else
                {

                    if (CurrentWeekSelectedDateOtherMeeting.IsChecked == true)
                        JWSchedulerDataObject.GlobalProperty.CurrentWeekSelectedDateOtherMeetings = 2;
                    else
                        JWSchedulerDataObject.GlobalProperty.CurrentWeekSelectedDateOtherMeetings = 1; ;
                }
            }

            if (SelectedScheduleForMonthFieldService[0] != null)
            {
                //If Saturday and next month radio button is selected and the Saturday, must select next month with Saturday
                if (System.DateTime.Today.Date.DayOfWeek.ToString() == "Saturday")
                {
                    // Field service runs by month, so this block compares against
                    // ScheduleMonthsText rather than the week text, but it keeps the same 1/2
                    // storage rule.
                    if (SelectedScheduleForMonthFieldService[0].Week == ScheduleFunction.ScheduleMonthsText(0).Week)
                    {
                        JWSchedulerDataObject.GlobalProperty.CurrentWeekSelectedDateMonthFieldService = 1;
                        if (CurrentWeekSelectedDateMonthFieldService.IsChecked == true)
                        {
                            SelectedScheduleForMonthFieldService[0] = ScheduleFunction.ScheduleMonthsText(1);
                            // Used to reset the values in this Month's schedule for FieldService
                            FieldServiceSchedule.CurrentWeek.CurrentMonth.Month = "";
                        }
                        else
                        {
                            SelectedScheduleForMonthFieldService[0] = ScheduleFunction.ScheduleMonthsText(0);
                        }
                    }

                }
                else
                {

                    if (CurrentWeekSelectedDateMonthFieldService.IsChecked == true)
                        JWSchedulerDataObject.GlobalProperty.CurrentWeekSelectedDateMonthFieldService = 2;
                    else
                        JWSchedulerDataObject.GlobalProperty.CurrentWeekSelectedDateMonthFieldService = 1;
                }
            }

            if (SelectedScheduleForPublicWitnessing[0] != null)
            {
                //If Saturday and next week radio button is selected and the Saturday, must select next week with Saturday
                if (System.DateTime.Today.Date.DayOfWeek.ToString() == "Saturday")
                {
                    if (SelectedScheduleForPublicWitnessing[0].Week == ScheduleFunction.ScheduleWeeksText(0).Week)
                    {
                        JWSchedulerDataObject.GlobalProperty.CurrentWeekSelectedDatePublicWitnessing = 1;
                        if (CurrentWeekSelectedDatePublicWitnessing.IsChecked == true)
                        {
                            SelectedScheduleForPublicWitnessing[0] = ScheduleFunction.ScheduleWeeksText(1);
                            // Used to reset the values in this week's schedule
                            PublicWitnessingSchedule.CurrentWeek.WeeklySchedule.Week = "";
                        }
                        else
                        {
                            SelectedScheduleForPublicWitnessing[0] = ScheduleFunction.ScheduleWeeksText(0);
                        }
                    }

                }
                else
                {

                    if (CurrentWeekSelectedDatePublicWitnessing.IsChecked == true)
                        JWSchedulerDataObject.GlobalProperty.CurrentWeekSelectedDatePublicWitnessing = 2;
                    else
                        JWSchedulerDataObject.GlobalProperty.CurrentWeekSelectedDatePublicWitnessing = 1;
                }
            }

            #endregion

            #region SAVE CONGREGATION

            //save the congregation
            if (IncludeAnnouncements && InformationBoard_MyGroupProvidedAnnouncementsSelected == false)
            {
                // Every write below goes into AvailableCongregations at SelectedCongregationIndex,
                // so that index must be valid for the list when the window closes or the indexer
                // throws.
                JWSchedulerDataObject.AvailableCongregations[SelectedCongregationIndex].Congregation.Announcements = Announcements;
            }

            if (IncludeGroups)
            {
                JWSchedulerDataObject.AvailableCongregations[SelectedCongregationIndex].Congregation.AdditionalFSGroup = AdditionalFieldServiceGroup;
                JWSchedulerDataObject.AvailableCongregations[SelectedCongregationIndex].Congregation.OtherGroup = OtherGroup;
            }

            if (IncludeDocuments)
            {
                JWSchedulerDataObject.AvailableCongregations[SelectedCongregationIndex].Congregation.Documents = Documents;
            }

            if (IncludeEvents)
            {
                JWSchedulerDataObject.AvailableCongregations[SelectedCongregationIndex].Congregation.Events = Events;
            }

            if (IncludeCircuits && Location_MyCongregationCircuitSelected == false)
            {
                JWSchedulerDataObject.AvailableCongregations[SelectedCongregationIndex].Congregation.CircuitVisits = CircuitVisits;
            }

            // Locations are saved when either locations or neighboring congregations are included,
            // because neighboring congregations also rely on the location list.
            if (IncludeLocations || IncludeNeighboringCongregations)
            {
                JWSchedulerDataObject.AvailableCongregations[SelectedCongregationIndex].Congregation.Locations = Locations;
            }

            if (IncludeLocations && Location_MyCongregationCircuitSelected == false)
            {
                JWSchedulerDataObject.AvailableCongregations[SelectedCongregationIndex].Congregation.Boundaries = Boundaries;
            }

            if (IncludeNeighboringCongregations && PublicSpeaker_MyNeighborCongregationsSelected == false)
            {
                JWSchedulerDataObject.AvailableCongregations[SelectedCongregationIndex].Congregation.NeighboringCongregations = NeighboringCongregations;
            }

            //called when the MainWindow is being closed (in MainViewModel.cs)
            if (Helper.IsLiveCongregation())
            {
                SaveToExcel.SaveFieldServiceReportToExcel();

                // used to delete all of the other reports in the collection
                Helper.GetFieldServiceReportDataSource().LocalFieldServiceReports.LoadAllMonths();
                Helper.GetFieldServiceReportDataSource().LocalFieldServiceReports.SaveToExcelQueryForCurrentMonth(Helper.GetFieldServiceReportDataSource().LocalFieldServiceReports);

                if (IncludeMeetingAttendance && MeetingAttendance_MyCongregationSelected == true)
                {
                    Helper.GetMeetingAttendanceDataSource().LocalMeetingAttendanceRecords.SaveToExcel();
                }

                if (IncludePublicSpeakers && PublicSpeaker_MyCongregationSelected == true)
                {
                    Helper.GetSpeakersCongregationDataSource().LocalSpeakerCongregations.SaveToExcelQuery();
                }

                if (IncludeTerritories)
                {
                    Helper.GetTerritoryDataSource().LocalTerritories.SaveToExcel();
                }

                if (IncludeTerritoryRecords)
                {
                    Helper.GetTerritoryRecordDataSource().TerritoryRecords.SaveToExcel();
                }

                if (IncludeLiterature)
                {
                    Helper.GetLiteratureDataSource().Literature.SaveToExcelQuery();
                    Helper.GetLiteratureDataSource().LocalLiteratureRequests.SaveToExcelQuery();
                }

            }
            #endregion

            #region GANGE LANGUAGE BACK TO THE ORIGINAL LANGUAGE

            // A flag set for a session without internet means English was substituted for the
            // session. The real language was kept in MetaLanguageID, so it is restored before
            // saving and MetaLanguageID is reset to 0.
            if (JWSchedulerDataObject.GlobalProperty.NoInternetConnectionLanguageEnglish)
            {
                JWSchedulerDataObject.GlobalProperty.NoInternetConnectionLanguageEnglish = false;

                JWSchedulerDataObject.GlobalProperty.LanguageID = JWSchedulerDataObject.GlobalProperty.MetaLanguageID;
                ProgramLanguageFunction.SetProgramLanguage(JWSchedulerDataObject.GlobalProperty.MetaLanguageID);

                JWSchedulerDataObject.GlobalProperty.MetaLanguageID = 0;
            }

            #endregion

            #region MOVE ICON FROM COMMON DOCUMENTS TO ROAMING

            // This runs only while an icon still sits in the public documents folder and the
            // configured path points elsewhere. The jpg and ico are copied over any existing files
            // and then deleted, so the move happens once.
            if (JWSchedulerDataObject.GlobalProperty.IconJPGPath != @"C:\Users\Public\Documents\QM_Program\icon.jpg" && File.Exists(@"C:\Users\Public\Documents\QM_Program\icon.jpg"))
            {
                File.Copy(@"C:\Users\Public\Documents\QM_Program\icon.jpg", JWSchedulerDataObject.GlobalProperty.IconJPGPath, true);
                JWSchedulerDataObject.GlobalProperty.IconJPGPath = Helper.SaveGlobalVariable() + @"\icon.jpg";
                // The ico is copied without checking that it exists; a missing ico throws here
                // after the jpg has already been copied.
                File.Copy(@"C:\Users\Public\Documents\QM_Program\icon.ico", JWSchedulerDataObject.GlobalProperty.IconPath, true);
                File.Delete(@"C:\Users\Public\Documents\QM_Program\icon.jpg");
                File.Delete(@"C:\Users\Public\Documents\QM_Program\icon.ico");
                // The old global configuration file is deleted only if importing it returns
                // something.
                if (ImportExportConfigurationOptions.ImportGlobalProperty(true) != null)
                    File.Delete(@"C:\Users\Public\Documents\QM_Program\Configuration\Global_Property.json");
            }

            #endregion

            #region SAVE BACKUP FILE LOCATION

            JWSchedulerDataObject.GlobalProperty.AutomaticSaveOnCloseLocation = AutomaticSaveOnCloseLocation;
            JWSchedulerDataObject.GlobalProperty.IncludeBackupFileDate = IncludeBackupFileDate;

            #endregion

            #region CHECK TO SEE IF USER NEEDS TO BE SIGNED OUT            

            CheckIfUserNeedsToBeSignedOut();

            #endregion

            #region REMOVE ERROR LOG

            // The error log sits beside the executable. Deletion failures, such as a missing file
            // or no write access, are ignored so that closing continues.
            string errorFileName = System.AppDomain.CurrentDomain.BaseDirectory + "MainWindowErrorLog.txt";
            try
            {
                File.Delete(errorFileName);
            }
            catch (Exception)
            {
                //file doesn't need to be deleted
            }

            #endregion

            //CLOSE DATABASE
            if (JWSchedulerDataObject.Person.PersonData != null)
            {
                // The database is disconnected only when person data was loaded.
                await DatabaseFunction.DisconnectFromWatchTowerDatabase();
            }

            //SAVE TO CLOUD
            var customTask = Task.Factory.StartNew(async () =>
            {
                #region UPLOAD CLOUD CONFIGURATION FILE

                // With no persons loaded there is nothing to upload or clear, so both cloud calls
                // are skipped.
                if (JWSchedulerDataObject.Person.Persons.Count != 0)
                    await DatabaseFunction.UploadCloudConfigurationFileToCloud();

                #endregion

                #region CLEAN UP FIRESTORE PERSONS

                if (JWSchedulerDataObject.Person.Persons.Count != 0)
                    await DatabaseFunction.ClearTempCollection();

                #endregion

                #region CLEAN UP TEMP PIC IN USER'S TEMPPATH

                CleanUpTempPicture();

                #endregion
            });

            // Waits at most 500 ms for the cloud work before carrying on to shutdown. Whatever has
            // not finished by then is cut off when the application shuts down, so the upload and
            // cleanup are best effort.
            await Task.WhenAny(customTask, Task.Delay(500));

            // The monitor thread is aborted so it cannot keep the process alive after shutdown.
            if (MonitorTask.IsAlive)
            {
                MonitorTask.Abort();
            }

            Application.Current.Shutdown();
        }

        #region Commands       
        public ICommand UpdateGettingStartedMessage
        {
            // A new command object is built on each get, so bindings that read this property more
            // than once get separate instances.
            get { return new RelayCommand<string>(UpdateGettingStartedMessageExecute); }
        }

        /// <summary>
        /// Unrecognized type strings leave the current message unchanged, and the strings must
        /// match the command parameters exactly, including case.
        /// </summary>
        private void UpdateGettingStartedMessageExecute(string type)
        {
            if (type == "New")
            {
                GettingStartedMessage = JWSchedulerDataObject.ProgramUI.CreateNewCongregationMessage;
            }
            else if (type == "Sample")
            {
                GettingStartedMessage = JWSchedulerDataObject.ProgramUI.CreateSampleCongregationMessage;
            }
            else if (type == "OpenSharing")
            {
                GettingStartedMessage = JWSchedulerDataObject.ProgramUI.OpenCongregationFromSharingMessage;
            }
            else if (type == "OpenFile")
            {
                GettingStartedMessage = JWSchedulerDataObject.ProgramUI.OpenCongregationFromFileMessage;
            }
            else if (type == "OpenBackup")
            {
                GettingStartedMessage = JWSchedulerDataObject.ProgramUI.OpenCongregationFromAutomaticBackupMessage;
            }
            else if (type == "ImportKHS")
            {
                GettingStartedMessage = JWSchedulerDataObject.ProgramUI.ImportCongregationFromKHS;
            }
            else if (type == "ImportHourglass")
            {
                GettingStartedMessage = JWSchedulerDataObject.ProgramUI.ImportCongregationFromHourglass;
            }
            else if (type == "ImportTSWin")
            {
                GettingStartedMessage = JWSchedulerDataObject.ProgramUI.ImportCongregationFromTSWin;
            }
            else if (type == "ImportCLMExplorer")
            {
                GettingStartedMessage = JWSchedulerDataObject.ProgramUI.ImportCongregationFromCLMExplorer;
            }
            else if (type == "ImportCSV")
            {
                GettingStartedMessage = JWSchedulerDataObject.ProgramUI.ImportCongregationFromCSVFile;
            }
        }

        public ICommand ClearGettingStartedMessage
        {
            get { return new RelayCommand(ClearGettingStartedMessageExecute); }
        }

        private void ClearGettingStartedMessageExecute()
        {
            GettingStartedMessage = "";
        }

        public ICommand WelcomeViewStart
        {
            // CanExecute requires a non-blank first name and email before the welcome screen can
            // start.
            get { return new RelayCommand(WelcomeViewStartExecute, CanWelcomeViewStartExecute); }
        }

        private bool CanWelcomeViewStartExecute()
        {
            // Email.Trim() throws if Email is null, because the null check runs after the trim;
            // FirstName alone is checked safely.
            if (!String.IsNullOrWhiteSpace(FirstName) && !String.IsNullOrWhiteSpace(Email.Trim()))
                return true;
            return false;
        }
        #endregion Commands
    }
}
