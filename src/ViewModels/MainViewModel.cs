/*
 * Serves as the root view model of the main window. It owns the shared JWSchedulerDataObject, the
 * file reader and writer built over it, and one view model per screen, and it changes the
 * displayed screen by assigning SelectedViewModel. Construction loads the program data and then
 * the congregation's data; only when both succeed are the connections, the update connector and
 * the screen view models created. The commands here drive the getting-started flow (new or sample
 * congregation, opening from a backup file, an automatic backup or sharing, and importing another
 * program's data) and the manual backup and selective restore. Long operations set
 * IsProcessingOpenCongregation before their awaited work and clear it before moving to the
 * congregation screen.
 */
using CsvHelper;
using CsvHelper.Configuration;
using Ionic.Zip;
using JW_Scheduler.DataConnection;
using JW_Scheduler.Models;
using static JW_Scheduler.UI_Objects.Enums;
using JW_Scheduler.ViewModels.CongregationViewModels;
using JW_Scheduler.ViewModels.MeViewModels;
using JW_Scheduler.ViewModels.Printing;
using JW_Scheduler.ViewModels.ScheduleViewModels;
using JW_Scheduler.Views.ImportExportViews;
using MicroMvvm;
using Microsoft.WindowsAPICodePack.Dialogs;
using Newtonsoft.Json;
using Spire.Doc;
using Spire.Doc.Fields;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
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
        /// Serves as the can-execute test of RestoreData: the command is enabled as soon as any one
        /// of the bool restore flags is true, and disabled while every flag is false.
        /// RestorePublisherReportsYear, RestorePublisherReportsMonth and
        /// RestorePublisherReportsYears are not part of this test, so setting only those leaves the
        /// command disabled. RestoreEverything is just one more operand here and sets none of the
        /// other flags. A new restore flag has to be added to this expression too, or choosing only
        /// that flag will not enable the command.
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

        #region Fields
        /// <summary>
        /// Built over the same JWSchedulerDataObject in the constructor, so what it reads goes into
        /// the data shared by every screen; AutomaticBackups goes through it on each read.
        /// </summary>
        private readonly FileReader FileReader;
        /// <summary>
        /// Also bound to the shared data object; BackupAllDataExecute calls its WriteBackup(true)
        /// and treats an empty returned path as no backup to copy.
        /// </summary>
        private readonly FileWriter FileWriter;
        /// <summary>
        /// A single delegate over EmailChanged, created once in the constructor even when loading
        /// fails; keeping one instance means the identical delegate can be given to both += and -=.
        /// </summary>
        private readonly PropertyChangedEventHandler _newEmailChangedEventHandler;
        // Set once by the constructor; MainWindow_LoadedAsync runs its start-up steps only when the
        // program data and the congregation's data loaded.
        private readonly bool loadedSuccesfully;

        /// <summary>
        /// Backing fields for the screen view models. The constructor calls CreateViewModels only
        /// after a successful load, so after a failed load it assigns only the error loading view
        /// model and code reading the others must expect null.
        /// </summary>
        private WelcomeViewModel _welcomeViewModel;
        private ErrorLoadingViewModel _errorLoadingViewModel;
        private GettingStartedViewModel _gettingStartedViewModel;
        private CongregationViewModel _congregationViewModel;
        private CongregationSharingViewModel _congregationSharingViewModel;
        private InformationBoardViewModel _InformationBoardViewModel;
        private CongregationEventsViewModel _congregationEventsViewModel;
        private GroupsAndFamiliesViewModel _groupsAndFamiliesViewModel;
        private CircuitsLocationsAndAreasViewModel _circuitsLocationsAndAreasViewModel;
        private PublicSpeakersViewModel _publicSpeakersViewModel;
        private PublicSpeakerSharingViewModel _publicSpeakerSharingViewModel;
        private PublicSpeakerSharingRequestsSentViewModel _publicSpeakerSharingRequestsSentViewModel;
        private PublicSpeakerSharingRequestsReceivedViewModel _publicSpeakerSharingRequestsReceivedViewModel;
        private PublicSpeakerSharingCongregationsViewModel _publicSpeakerSharingCongregationsViewModel;
        private CongregationMeetingAttendanceViewModel _congregationMeetingAttendanceViewModel;
        private CongregationFieldServiceReportViewModel _congregationFieldServiceReportViewModel;
        private CongregationFieldServiceReportCongregationViewModel _congregationFieldServiceReportCongregationViewModel;
        private CongregationFieldServiceReportJWorgViewModel _congregationFieldServiceReportJWorgViewModel;
        private CongregationFieldServiceReportPublishersViewModel _congregationFieldServiceReportPublishersViewModel;
        private CongregationResponsibilitiesViewModel _congregationResponsibilitiesViewModel;
        private TerritoriesViewModel _territoriesViewModel;
        private TerritoryInformationViewModel _territoryInformationViewModel;
        private TerritoryAssignmentRecordsViewModel _territoryAssignmentRecordsViewModel;
        private TerritoryMapViewModel _territoryMapViewModel;
        private LiteratureViewModel _literatureViewModel;
        private LiteratureRequestsViewModel _literatureRequestsViewModel;
        private LiteratureItemsViewModel _literatureItemsViewModel;
        private PersonsViewModel _personsViewModel;
        private PersonsInformationViewModel _personsInformationViewModel;
        private PersonsSpiritualViewModel _personsSpiritualViewModel;
        private PersonsAssignViewModel _personsAssignViewModel;
        private PersonsPublisherRecordViewModel _personsPublisherRecordViewModel;
        private ScheduleViewModel _scheduleViewModel;
        private CLMViewModel _cLMViewModel;
        private PublicTalkIncomingScheduleViewModel _publicTalkIncomingScheduleViewModel;
        private PublicTalkOutgoingScheduleViewModel _publicTalkOutgoingScheduleViewModel;
        private PublicTalksCombinedViewModel _publicTalksCombinedViewModel;
        private DutiesScheduleViewModel _dutiesScheduleViewModel;
        private CleaningScheduleViewModel _cleaningScheduleViewModel;
        private MaintenanceViewModel _maintenanceViewModel;
        private GardenCareViewModel _gardenCareViewModel;
        private FieldServiceScheduleViewModel _fieldServiceScheduleViewModel;
        private PublicWitnessingViewModel _publicWitnessingViewModel;
        private PublicWitnessingScheduleViewModel _publicWitnessingScheduleViewModel;
        private PublicWitnessingCartsViewModel _publicWitnessingCartsViewModel;
        private COVisitScheduleViewModel _cOVisitScheduleViewModel;
        private PrintingViewModel _printingViewModel;
        private SaveAndPrintViewModel _saveAndPrintViewModel;
        private EmailViewModel _emailViewModel;
        private AppViewModel _appViewModel;
        private AppPersonsViewModel _appPersonsViewModel;
        private AppSendDataViewModel _appSendDataViewModel;
        private HelpViewModel _helpViewModel;
        private MeViewModel _meViewModel;
        private TasksViewModel _tasksViewModel;
        private RegistrationViewModel _registrationViewModel;
        private SettingsViewModel _settingsViewModel;
        private UpdatesViewModel _updatesViewModel;
        private UpdateAvailableViewModel _updateAvailableViewModel;

        /// <summary>
        /// Holds the view model of the screen now shown. It is typed object because it can be any
        /// of the screen view models above, and HideCongregationSharingErrorMessage compares it by
        /// reference.
        /// </summary>
        private object selectedViewModel;
        private MainViews _selectedMainView;
        /// <summary>
        /// Each holds the last inner view model of one section that has its own sub-screens; typed
        /// object so any of that section's view models fits.
        /// </summary>
        private object _selectedCongregationFieldServiceReportViewModel;
        private object _selectedPublicSpeakerSharingViewModel;
        private object _selectedTerritoriesViewModel;
        private object _selectedLiteratureViewModel;
        private object _selectedPersonsViewModel;
        private object _selectedPublicWitnessingViewModel;
        /// <summary>
        /// Enum counterparts of the fields above, naming each section's selected sub-screen; each
        /// starts at its enum's default value until assigned.
        /// </summary>
        private CongregationFieldServiceReportViews _selectedCongregationFieldServiceReportView;
        private PublicSpeakerViews _selectedPublicSpeakerSharingView;
        private TerritoriesViews _selectedTerritoriesView;
        private LiteratureViews _selectedLiteratureView;
        private PersonsViews _selectedPersonsView;
        private PublicWitnessingViews _selectedPublicWitnessingView;

        /// <summary>
        /// The strings start as "" rather than null, so the != checks in the setters and any
        /// bindings see an empty string before anything is entered.
        /// </summary>
        private string _mainHeading = "";
        private string _gettingStartedMessage = "";
        private string _password = "";
        /// <summary>
        /// Busy and update flags; all start false and change only through their notifying
        /// properties.
        /// </summary>
        private bool _isProcessingQuickStep;
        private bool _isProcessingOpenCongregation;
        private bool _updating;
        /// <summary>
        /// Quick-step month choices; they hold the Month type's default until the quick-step
        /// options view sets them.
        /// </summary>
        private Month _quickStepSelectedMonth;
        private Month _quickStepSelectedStartMonth;
        private Month _quickStepSelectedEndMonth;
        #endregion Fields

        /// <summary>
        /// Builds the shared data object and loads the program data and then the congregation's
        /// data. When both load, every screen's view model is created and the connectors are
        /// started; otherwise the error loading screen is shown. The main window must already be
        /// Application.Current.MainWindow, because its Loaded event is hooked here (its Closing
        /// handler calls CloseProgram).
        /// </summary>
        public MainViewModel()
        {
            // Created first because the file reader and writer are both constructed over it, and
            // every load call below goes through it.
            JWSchedulerDataObject = new JWSchedulerDataObject();
            FileReader = new FileReader(JWSchedulerDataObject);
            FileWriter = new FileWriter(JWSchedulerDataObject);
            _newEmailChangedEventHandler = new PropertyChangedEventHandler(EmailChanged);

            // LoadProgramData returns a success flag and an error text. LoadMyData runs only when
            // that first step succeeded, so a program-data failure keeps its own error and the
            // congregation's data is never read. If the program data loads but the congregation's
            // data does not, the error comes from LoadMyData.
            var (success, error) = JWSchedulerDataObject.LoadProgramData();
            if (success)
                (success, error) = JWSchedulerDataObject.LoadMyData();
            // A readonly field can be assigned only in the constructor, so the load outcome is
            // fixed for the lifetime of this view model.
            loadedSuccesfully = success;

            if (loadedSuccesfully)
            {
                // LoadConnections runs before SharingConnector is used two lines below and before
                // the update connector is built over the same data object.
                JWSchedulerDataObject.LoadConnections();
                UpdateConnector = new UpdateConnector(JWSchedulerDataObject);
                // Both PropertyChanged subscriptions are made only on the success path. On failure
                // UpdateConnector stays null, because a get-only auto-property can be set only in
                // the constructor.
                UpdateConnector.PropertyChanged += UpdateConnectorChanged;
                JWSchedulerDataObject.SharingConnector.PropertyChanged += SharingStatusChanged;

                // Screen view models are created last, after the connections and handlers exist;
                // the failure path creates none of them.
                CreateViewModels();
            }
            else
            {
                // The error text from whichever load step failed is logged with a fixed prefix
                // before the error screen is chosen.
                LogWriter.WriteLog("======> MainViewModel - Loading Error: " + error);
                ErrorLoadingViewModel = new ErrorLoadingViewModel();
                // Assigning SelectedViewModel raises its own notification and that of
                // HideCongregationSharingErrorMessage. Here the latter is false, since the error
                // view model is none of the four view models it compares against.
                SelectedViewModel = ErrorLoadingViewModel;
            }

            // Attached on both the success and failure paths. The handler is given as a method
            // group, so it is attached once for each MainViewModel built.
            Application.Current.MainWindow.Loaded += MainWindow_LoadedAsync;
        }

        #region Properties
        /// <summary>
        /// Set once in the constructor and shared by the reader, writer, connectors and the screen
        /// view models built there. It is get-only, so bindings can reach the data but cannot
        /// replace the object.
        /// </summary>
        public JWSchedulerDataObject JWSchedulerDataObject { get; }

        /// <summary>
        /// Null when loading failed, since it is assigned only on the success path.
        /// </summary>
        public UpdateConnector UpdateConnector { get; }

        /// <summary>
        /// Follows the setter pattern used throughout this class: the value is stored and
        /// PropertyChanged is raised only when it differs, so assigning the same heading twice
        /// notifies once. The names passed to RaisePropertyChanged are literal strings and must
        /// match the property names, or bindings will not update.
        /// </summary>
        public string MainHeading
        {
            get { return _mainHeading; }
            set
            {
                if (_mainHeading != value)
                {
                    _mainHeading = value;
                    RaisePropertyChanged("MainHeading");
                }
            }
        }

        /// <summary>
        /// Starts false. Only this setter raises the notification, so code must assign the property
        /// rather than the field for views to see the change.
        /// </summary>
        public bool IsProcessingQuickStep
        {
            get { return _isProcessingQuickStep; }
            set
            {
                if (_isProcessingQuickStep != value)
                {
                    _isProcessingQuickStep = value;
                    RaisePropertyChanged("IsProcessingQuickStep");
                }
            }
        }

        /// <summary>
        /// Set true in CreateCongregationExecute and ImportCongregationExecute before their awaited
        /// work, and set false once that work returns and before the next screen is chosen.
        /// </summary>
        public bool IsProcessingOpenCongregation
        {
            get { return _isProcessingOpenCongregation; }
            set
            {
                if (_isProcessingOpenCongregation != value)
                {
                    _isProcessingOpenCongregation = value;
                    RaisePropertyChanged("IsProcessingOpenCongregation");
                }
            }
        }

        /// <summary>
        /// Starts false and, like the other flags, notifies only on an actual change.
        /// </summary>
        public bool Updating
        {
            get { return _updating; }
            set
            {
                if (_updating != value)
                {
                    _updating = value;
                    RaisePropertyChanged("Updating");
                }
            }
        }

        //used by the Welcome view
        public string FirstName { get; set; } = "";
        /// <summary>
        /// Plain auto-properties with no change notification. The welcome view writes them,
        /// CanWelcomeViewStartExecute checks them, and WelcomeViewStartExecute copies them into the
        /// settings. Both start empty, so the start command stays disabled until both hold text
        /// other than whitespace.
        /// </summary>
        public string Email { get; set; } = "";

        /// <summary>
        /// Filled by UpdateGettingStartedMessageExecute from ProgramUI texts and emptied by
        /// ClearGettingStartedMessageExecute. Because of the != check, picking the same option
        /// again raises nothing.
        /// </summary>
        public string GettingStartedMessage
        {
            get { return _gettingStartedMessage; }
            set
            {
                if (_gettingStartedMessage != value)
                {
                    _gettingStartedMessage = value;
                    RaisePropertyChanged("GettingStartedMessage");
                }
            }
        }

        /// <summary>
        /// Compared with ordinary, case-sensitive string inequality, so a change in letter case
        /// alone is stored and raised.
        /// </summary>
        public string Password
        {
            get { return _password; }
            set
            {
                if (_password != value)
                {
                    _password = value;
                    RaisePropertyChanged("Password");
                }
            }
        }

        //used by the Congregation Delete view
        public bool AlsoDeleteFromSharing { get; set; }
        /// <summary>
        /// Plain flags with no change notification; both start false.
        /// </summary>
        public bool AlsoDisableApp { get; set; }

        //used by the Beta Version Testing views
        public string BetaProblemsFoundText { get; set; } = "";
        /// <summary>
        /// Plain text settings without notification, both starting empty.
        /// </summary>
        public string BetaCommentsText { get; set; } = "";
        /// <summary>
        /// Get-only: the collection instance never changes, only its items, so bindings stay
        /// attached to the same object.
        /// </summary>
        public ObservableCollection<EmailAttachment> EmailAttachments { get; } = new ObservableCollection<EmailAttachment>();
        /// <summary>
        /// Plain settable property with no change notification; it is null until a row is chosen.
        /// </summary>
        public EmailAttachment SelectedEmailAttachment { get; set; }
        /// <summary>
        /// Computed on each read by joining the attachment names with a comma and a space. For
        /// attachments named a.pdf and b.txt it returns "a.pdf, b.txt", and for an empty collection
        /// it returns an empty string. It raises no notification of its own, so it reflects the
        /// collection only when it is read again.
        /// </summary>
        public string AttachmentsText => string.Join(", ", EmailAttachments.Select(x => x.Name));

        //used by the Quick Step Options view
        public QuickStepOptions QuickStepOption { get; set; }
        /// <summary>
        /// Get-only collections for the quick-step view. QuickStepWeeks is refilled through
        /// SetQuickStepWeeks whenever QuickStepSelectedMonth changes.
        /// </summary>
        public ObservableCollection<Month> QuickStepMonthsList { get; } = new ObservableCollection<Month>();
        public ObservableCollection<Week> QuickStepWeeks { get; } = new ObservableCollection<Week>();

        /// <summary>
        /// Choosing a month lists that month's meeting weeks in QuickStepWeeks.
        /// </summary>
        public Month QuickStepSelectedMonth
        {
            get { return _quickStepSelectedMonth; }
            set
            {
                if (_quickStepSelectedMonth != value)
                {
                    _quickStepSelectedMonth = value;
                    RaisePropertyChanged("QuickStepSelectedMonth");
                    // Runs after the notification and only on an actual change, so picking the
                    // month already selected leaves QuickStepWeeks as it is.
                    SetQuickStepWeeks();
                }
            }
        }

        /// <summary>
        /// Start and end months are stored independently: setting one touches neither the other nor
        /// the weeks list.
        /// </summary>
        public Month QuickStepSelectedStartMonth
        {
            get { return _quickStepSelectedStartMonth; }
            set
            {
                if (_quickStepSelectedStartMonth != value)
                {
                    _quickStepSelectedStartMonth = value;
                    RaisePropertyChanged("QuickStepSelectedStartMonth");
                }
            }
        }

        public Month QuickStepSelectedEndMonth
        {
            get { return _quickStepSelectedEndMonth; }
            set
            {
                if (_quickStepSelectedEndMonth != value)
                {
                    _quickStepSelectedEndMonth = value;
                    RaisePropertyChanged("QuickStepSelectedEndMonth");
                }
            }
        }

        /// <summary>
        /// Plain quick-step options without notification. The reminder and email types are held as
        /// ints rather than enums.
        /// </summary>
        public ReportFileFormats QuickStepSelectedReportFileFormat { get; set; }
        public int QuickStepSelectedQuickStepCLMReminderType { get; set; }
        public int QuickStepSelectedPublicTalkEmailType { get; set; }
        public bool QuickStepCopyPublicTalkCoordinator { get; set; }
        public bool QuickStepEmergencyContactListCondensed { get; set; }

        //used by the restore in the Congregation view
        public bool RestoreEverything { get; set; }
        /// <summary>
        /// Each restore flag starts false, so RestoreData starts disabled until the restore view
        /// ticks at least one flag.
        /// </summary>
        public bool RestoreCongregationData { get; set; }
        public bool RestoreAnnouncements { get; set; }
        public bool RestoreDocuments { get; set; }
        public bool RestoreEvents { get; set; }
        public bool RestoreFSR { get; set; }
        public bool RestoreFieldServiceGroups { get; set; }
        public bool RestoreOtherGroups { get; set; }
        public bool RestoreCircuits { get; set; }
        public bool RestoreLocations { get; set; }
        public bool RestoreNeighborCongregationsAndSpeakers { get; set; }
        public bool RestorePublicSpeakerRequests { get; set; }
        public bool RestoreMeetingAttendanceRecords { get; set; }
        public bool RestoreTerritories { get; set; }
        public bool RestoreTerritoryAssignmentRecords { get; set; }
        public bool RestoreLiterature { get; set; }
        public bool RestorePersons { get; set; }
        public bool RestorePublisherReports { get; set; }
        /// <summary>
        /// Ints that stay 0 until set, next to a list of year strings that starts empty.
        /// </summary>
        public int RestorePublisherReportsYear { get; set; }
        public int RestorePublisherReportsMonth { get; set; }
        public List<string> RestorePublisherReportsYears { get; set; } = new List<string>();
        public bool RestoreFamilies { get; set; }
        public bool RestoreCLMAssignments { get; set; }
        public bool RestorePublicTalks { get; set; }
        public bool RestoreOtherAssignments { get; set; }
        public bool RestoreDuties { get; set; }
        public bool RestoreMaintenance { get; set; }
        public bool RestoreFieldServiceSchedules { get; set; }
        public bool RestorePublicWitnessing { get; set; }
        public bool RestoreCOVisitSchedules { get; set; }
        public bool RestoreEmailTemplates { get; set; }

        /// <summary>
        /// The screen view model properties share the setter pattern. CreateViewModels fills them
        /// on a successful load, and choosing one as SelectedViewModel changes the screen.
        /// </summary>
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

        /// <summary>
        /// The only screen view model the constructor creates on a failed load.
        /// </summary>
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

        /// <summary>
        /// Used directly by CreateCongregationExecute and ImportCongregationExecute to build new
        /// congregations and run the sample and two of the import steps. It is also one of the four
        /// view models compared in HideCongregationSharingErrorMessage.
        /// </summary>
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

        /// <summary>
        /// One of the four view models for which HideCongregationSharingErrorMessage is true.
        /// </summary>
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

        /// <summary>
        /// ImportCongregationExecute borrows this view model: its SelectedKHSDateFormat sets the
        /// date format for two imports, and its ImportLog property and the view model itself back
        /// the import log window.
        /// </summary>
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
            get { return _congregationResponsibilitiesViewModel; }
            set
            {
                if (_congregationResponsibilitiesViewModel != value)
                {
                    _congregationResponsibilitiesViewModel = value;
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

        /// <summary>
        /// Also one of the four view models compared in HideCongregationSharingErrorMessage.
        /// </summary>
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

        /// <summary>
        /// Raises two notifications on a change: its own, and that of
        /// HideCongregationSharingErrorMessage. That property is computed from this one and has no
        /// setter that could raise it. Any new property derived from SelectedViewModel needs its
        /// own RaisePropertyChanged call here.
        /// </summary>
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
                    RaisePropertyChanged("HideCongregationSharingErrorMessage");
                }
            }
        }

        //used to show the Error message or not
        public bool HideCongregationSharingErrorMessage
        {
            get
            {
                // Reference comparisons against four view models. The result is true when the
                // current screen is sharing, welcome, getting started or update available. If
                // SelectedViewModel and these properties were all still null, null == null would
                // also give true.
                return SelectedViewModel == CongregationSharingViewModel || SelectedViewModel == WelcomeViewModel || SelectedViewModel == GettingStartedViewModel || SelectedViewModel == UpdateAvailableViewModel;
            }
        }

        /// <summary>
        /// Kept separately from SelectedViewModel, which holds the view model itself rather than an
        /// enum value.
        /// </summary>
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

        /// <summary>
        /// The enum selection of each section's sub-screen, paired with the object-typed properties
        /// above that hold the matching view model.
        /// </summary>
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



        #region Commands       
        /// <summary>
        /// Each read of a command property builds a new RelayCommand, so a command carries no state
        /// between reads. This one passes its string parameter to
        /// UpdateGettingStartedMessageExecute.
        /// </summary>
        public ICommand UpdateGettingStartedMessage
        {
            get { return new RelayCommand<string>(UpdateGettingStartedMessageExecute); }
        }

        /// <summary>
        /// Maps an option string to the matching ProgramUI text; for example, "OpenBackup" gives
        /// OpenCongregationFromAutomaticBackupMessage. Matching is exact and case-sensitive, and
        /// null or any other string leaves GettingStartedMessage unchanged.
        /// ImportCongregationExecute uses the same import strings, so a renamed option must change
        /// in both places.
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

        /// <summary>
        /// Resets the message to the empty string it started with.
        /// </summary>
        private void ClearGettingStartedMessageExecute()
        {
            GettingStartedMessage = "";
        }

        public ICommand WelcomeViewStart
        {
            // The second delegate decides whether the start button is enabled.
            get { return new RelayCommand(WelcomeViewStartExecute, CanWelcomeViewStartExecute); }
        }

        private bool CanWelcomeViewStartExecute()
        {
            // Both fields must contain something other than whitespace: a name of spaces only, or
            // an empty email, keeps the command disabled. A null FirstName also counts as empty.
            if (!String.IsNullOrWhiteSpace(FirstName) && !String.IsNullOrWhiteSpace(Email.Trim()))
                return true;
            return false;
        }

        /// <summary>
        /// Keeps the name and email entered on the welcome screen and moves on to the first screen.
        /// </summary>
        private void WelcomeViewStartExecute()
        {
            // Trim removes only leading and trailing whitespace, so spaces inside the name are
            // kept.
            JWSchedulerDataObject.Settings.FirstName = FirstName.Trim();
            JWSchedulerDataObject.Settings.Email = Email.Trim();
            // Navigation comes after the settings are written, so the next screen already sees
            // them.
            SelectInitialViewModel();
        }

        public ICommand CreateNewCongregation
        {
            // Both commands share CreateCongregationExecute and differ only in the sample flag
            // passed through the lambda.
            get { return new RelayCommand(() => CreateCongregationExecute(false)); }
        }

        public ICommand CreateSampleCongregation
        {
            get { return new RelayCommand(() => CreateCongregationExecute(true)); }
        }

        /// <summary>
        /// Gives the new (or sample) congregation a unique ID, makes it the program's congregation
        /// with full access, fills the sample data when asked and shows the congregation screen.
        /// </summary>
        private async void CreateCongregationExecute(bool sample)
        {
            // Set before the first await, so the busy state shows while the ID is generated and
            // any sample data is written.
            IsProcessingOpenCongregation = true;
            // The sample flag is passed to the ID generation as well; ImportCongregationExecute
            // calls it without the flag.
            string congregationID = await GenerateUniqueCongregationID(sample);
            // The ID must exist before the congregation object is built from it.
            // UpdateCongregation gets that object with false as its second argument, the same call
            // the import path makes.
            JWSchedulerDataObject.UpdateCongregation(GettingStartedViewModel.CreateNewCongregation(congregationID, sample), false);
            // Access is set after the congregation is in place and before any sample data is
            // created, the same order as the import path.
            JWSchedulerDataObject.UpdateUserAccess(new UserAccess(Privilege.E));
            // Only the sample path awaits extra data creation; a new congregation starts with just
            // what CreateNewCongregation built.
            if (sample)
                await GettingStartedViewModel.CreateNewSampleCongregation();
            // Cleared before navigating, so the congregation screen is not shown in the busy
            // state.
            IsProcessingOpenCongregation = false;
            SelectCongregationViewExecute();
        }

        public ICommand OpenCongregationFromFile
        {
            get { return new RelayCommand(OpenCongregationFromFileExecute); }
        }

        /// <summary>
        /// Asks for a backup file and opens the congregation in it. Cancelling opens nothing.
        /// </summary>
        private async void OpenCongregationFromFileExecute()
        {
            // Only .zip files are offered, the same extension that BackupAllDataExecute suggests
            // for backups.
            var openFileDialog = new Microsoft.Win32.OpenFileDialog { DefaultExt = ".zip", Filter = "Zip (*.zip)|*.zip" };
            // ShowDialog returns bool?, so comparing with true treats both false and null as a
            // cancel.
            if (openFileDialog.ShowDialog() == true)
            {
                // Awaited inside an async void handler, so control goes back to the UI as soon as
                // OpenCongregation first yields.
                await OpenCongregation(openFileDialog.FileName);
            }
        }

        public ICommand OpenCongregationFromSharing
        {
            // While no congregation is set up the sharing screen takes the congregation ID and
            // password; connecting there brings in the shared congregation's data.
            get { return new RelayCommand(SelectCongregationSharingViewExecute); }
        }

        /// <summary>
        /// The automatic backups in the backup folder, read again each time the list is shown.
        /// </summary>
        public List<AutomaticBackup> AutomaticBackups
        {
            get { return FileReader.LoadAutomaticBackups(); }
        }

        public ICommand OpenCongregationFromAutomaticBackup
        {
            // The can-execute test rejects a null backup, so the execute method can read FilePath
            // without a null check.
            get { return new RelayCommand<AutomaticBackup>(OpenCongregationFromAutomaticBackupExecute, automaticBackup => automaticBackup != null); }
        }

        /// <summary>
        /// Opens the congregation in the chosen automatic backup.
        /// </summary>
        private async void OpenCongregationFromAutomaticBackupExecute(AutomaticBackup automaticBackup)
        {
            // Uses the same opening path as a backup file chosen by hand; only the source of the
            // path differs.
            await OpenCongregation(automaticBackup.FilePath);
        }

        public ICommand ImportCongregation
        {
            get { return new RelayCommand<string>(ImportCongregationExecute); }
        }

        /// <summary>
        /// Asks for the other program's data (a folder, or the Hourglass or CSV file), creates a new
        /// congregation with full access, imports into it, then shows the import log and the
        /// congregation screen. The type strings are those of UpdateGettingStartedMessage.
        /// Cancelling the dialog imports nothing and creates no congregation.
        /// </summary>
        private async void ImportCongregationExecute(string type)
        {
            // Stays empty when a dialog is cancelled, which the check below treats as a cancel.
            string dataPath = "";
            if (type == "ImportHourglass")
            {
                // There are three dialog kinds: a .json file for ImportHourglass, a .csv file for
                // ImportCSV, and a folder picker for every other type string.
                var openFileDialog = new Microsoft.Win32.OpenFileDialog { DefaultExt = ".json", Filter = "JSON (*.json)|*.json" };
                if (openFileDialog.ShowDialog() == true)
                    dataPath = openFileDialog.FileName;
            }
            else if (type == "ImportCSV")
            {
                var openFileDialog = new Microsoft.Win32.OpenFileDialog { Filter = "CSV (.csv)|*.csv" };
                if (openFileDialog.ShowDialog() == true)
                    dataPath = openFileDialog.FileName;
            }
            else
            {
                // The folder picker comes from the Windows API Code Pack. Its result is compared
                // with CommonFileDialogResult.Ok, unlike the bool? result of the file dialogs.
                CommonOpenFileDialog dialog = new CommonOpenFileDialog { IsFolderPicker = true };
                if (dialog.ShowDialog() == CommonFileDialogResult.Ok)
                    dataPath = dialog.FileName;
            }
            // Returns before any state changes: no busy flag, no new ID and no new congregation
            // when nothing was chosen.
            if (dataPath == "")
                return;

            // From here the steps mirror CreateCongregationExecute without the sample data: busy
            // flag, fresh ID, new congregation and access set, then the import fills the
            // congregation.
            IsProcessingOpenCongregation = true;
            string congregationID = await GenerateUniqueCongregationID();
            JWSchedulerDataObject.UpdateCongregation(GettingStartedViewModel.CreateNewCongregation(congregationID), false);
            JWSchedulerDataObject.UpdateUserAccess(new UserAccess(Privilege.E));

            // KHS and CLM Explorer dates are read with the program's KHS date format.
            string importLog;
            // Four import types run on a thread-pool thread through Task.Run and are awaited, so
            // the UI thread stays free. The final branch runs on the calling thread and handles
            // "ImportCSV" along with any type not matched above. Each branch returns the text
            // shown in the import log.
            if (type == "ImportKHS")
                importLog = await Task.Run(() => DataImporterKHS.ImportDataFromKHS(JWSchedulerDataObject, dataPath, ImportTypes.All, PublicSpeakersViewModel.SelectedKHSDateFormat));
            else if (type == "ImportHourglass")
                importLog = await Task.Run(() => DataImporterHourglass.ImportFromHourglass(JWSchedulerDataObject, dataPath));
            else if (type == "ImportTSWin")
                importLog = await Task.Run(() => GettingStartedViewModel.ProcessImportCongregationFromTSWin(dataPath));
            else if (type == "ImportCLMExplorer")
                importLog = await Task.Run(() => DataImporterCLMExplorer.ImportFromCLMExplorer(JWSchedulerDataObject, dataPath, ImportTypes.MembersAndCLM, PublicSpeakersViewModel.SelectedKHSDateFormat));
            else
                importLog = GettingStartedViewModel.ProcessImportCongregationFromCSV(dataPath);
            // Cleared once the import returns and before the log window opens.
            IsProcessingOpenCongregation = false;

            // The import log window and its Save command are those of the public speakers screen.
            PublicSpeakersViewModel.ImportLog = importLog;
            // ShowDialog is modal, so the congregation screen is chosen only after the log window
            // is closed. Making the main window its owner keeps the log window above it.
            new ImportLogView { Owner = Application.Current.MainWindow, DataContext = PublicSpeakersViewModel }.ShowDialog();
            SelectCongregationViewExecute();
        }

        public ICommand DeleteCongregation
        {
            // Deleting goes straight to CloseCongregation with no can-execute test.
            get { return new RelayCommand(CloseCongregation); }
        }

        public ICommand BackupAllData
        {
            get { return new RelayCommand(BackupAllDataExecute); }
        }

        public ICommand RestoreData
        {
            // Only offered once at least one kind of data is chosen to restore.
            get { return new RelayCommand(RestoreDataExecute, HasDataToRestore); }
        }

        /// <summary>
        /// Asks for a backup file and restores the chosen kinds of data from it. Cancelling
        /// restores nothing.
        /// </summary>
        private void RestoreDataExecute()
        {
            // Uses the same zip-only dialog as opening from a file. Only a confirmed choice
            // reaches ProcessRestoreData, which is called synchronously here.
            var openFileDialog = new Microsoft.Win32.OpenFileDialog { DefaultExt = ".zip", Filter = "Zip (*.zip)|*.zip" };
            if (openFileDialog.ShowDialog() == true)
            {
                ProcessRestoreData(openFileDialog.FileName);
            }
        }

        /// <summary>
        /// Saves the data now, writes a manual backup and copies it to the file the user chooses.
        /// Cancelling the file dialog backs up nothing.
        /// </summary>
        private async void BackupAllDataExecute()
        {
            // The suggested name is the current date in year-month-day form plus .zip, so saved
            // backups sort by date; the user can still change the name.
            var saveFileDialog = new Microsoft.Win32.SaveFileDialog { FileName = DateTime.Now.ToString("yyyy-MM-dd") + ".zip", DefaultExt = ".zip", Filter = "Zip (*.zip)|*.zip" };
            if (saveFileDialog.ShowDialog() == true)
            {
                // Saving is awaited first, so the backup written next includes the latest
                // in-memory edits.
                await JWSchedulerDataObject.SaveNow();
                // WriteBackup(true) returns the path of the backup it wrote, or an empty string,
                // in which case the copy is skipped.
                string backupFilePath = FileWriter.WriteBackup(true);
                if (backupFilePath != "")
                {
                    // The third argument allows an existing file at the chosen path to be
                    // overwritten with the new backup.
                    File.Copy(backupFilePath, saveFileDialog.FileName, true);
                }
            }
        }
        #endregion Commands
    }
}
