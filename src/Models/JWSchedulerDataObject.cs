/*
 * Holds the scheduler's in-memory data and startup sequence: one delegate field per kind of record
 * for PropertyChanged subscriptions, a flag per data set for saving, and an observable collection
 * or object per data set. The constructor binds every handler field to its change method, creates
 * two one-second dispatcher timers and then hands the finished instance to a FileWriter and a
 * FileReader. LoadProgramData runs a fixed chain of load steps, stops at the first one that
 * reports failure and returns a trail of the step names reached. LoadConnections is a separate
 * call that opens the diagnostics and license server connections.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using MicroMvvm;
using System.ComponentModel;
using System.Windows;
using JW_Scheduler.DataConnection;
using JW_Scheduler.UI_Objects;
using static JW_Scheduler.UI_Objects.Enums;
using Ionic.Zip;
using Newtonsoft.Json.Linq;
using Syncfusion.Licensing;
using Firebase.Auth;
using System.Windows.Threading;
using System.Globalization;
using System.Windows.Documents;
using RandomNameGeneratorLibrary;
using System.Net.Mail;
using WinForms = System.Windows.Forms;
using CsvHelper;
using JW_Scheduler.ViewModels;
using Microsoft.Win32;

namespace JW_Scheduler.Models
{
    public partial class JWSchedulerDataObject : ObservableObject
    {
        /// <summary>
        /// Starts as an empty list rather than null, so it can be enumerated before anything is
        /// loaded into it.
        /// </summary>
        public List<Tip> Tips { get; set; } = new List<Tip>();

        /// <summary>
        /// Defaults to true until some other code sets it to false.
        /// </summary>
        public bool FeedbackAgreeWebsite { get; set; } = true;

        /// <summary>
        /// Starts empty, like Tips, and is replaced or filled by whatever code assigns it.
        /// </summary>
        public List<SharingRegion> SharingRegions { get; set; } = new List<SharingRegion>();


        
        #region Handlers
        /// <summary>
        /// Each handler field is assigned exactly once, in the constructor, to a delegate bound to
        /// its matching change method; keeping the delegate in a field lets the same instance be
        /// attached to and detached from item PropertyChanged events.
        /// </summary>
        readonly PropertyChangedEventHandler _congregationChangedEventHandler;
        readonly PropertyChangedEventHandler _congregationEventChangedEventHandler;
        readonly PropertyChangedEventHandler _congregationAnnouncementChangedEventHandler;
        readonly PropertyChangedEventHandler _congregationDocumentChangedEventHandler;
        readonly PropertyChangedEventHandler _fieldServiceGroupChangedEventHandler;
        readonly PropertyChangedEventHandler _otherGroupChangedEventHandler;
        readonly PropertyChangedEventHandler _familyChangedEventHandler;
        readonly PropertyChangedEventHandler _circuitChangedEventHandler;
        readonly PropertyChangedEventHandler _publicSpeakerCongregationChangedEventHandler;
        readonly PropertyChangedEventHandler _publicSpeakerChangedEventHandler;
        readonly PropertyChangedEventHandler _publicSpeakerRequestChangedEventHandler;
        readonly PropertyChangedEventHandler _congregationFieldServiceReportChangedEventHandler;
        readonly PropertyChangedEventHandler _meetingAttendanceRecordChangedEventHandler;
        readonly PropertyChangedEventHandler _territoryAreaChangedEventHandler;
        readonly PropertyChangedEventHandler _territoryTypeChangedEventHandler;
        readonly PropertyChangedEventHandler _territoryChangedEventHandler;
        readonly PropertyChangedEventHandler _territoryAssignmentChangedEventHandler;
        readonly PropertyChangedEventHandler _literatureRequestChangedEventHandler;
        readonly PropertyChangedEventHandler _literatureItemChangedEventHandler;
        readonly PropertyChangedEventHandler _personChangedEventHandler;
        readonly PropertyChangedEventHandler _unavailablePeriodChangedEventHandler;
        readonly PropertyChangedEventHandler _emergencyContactChangedEventHandler;
        readonly PropertyChangedEventHandler _publisherReportChangedEventHandler;
        readonly PropertyChangedEventHandler _CLMScheduleChangedEventHandler;
        readonly PropertyChangedEventHandler _CLMAssignmentChangedEventHandler;
        readonly PropertyChangedEventHandler _assignmentChangedEventHandler;
        readonly PropertyChangedEventHandler _dutiesChangedEventHandler;
        readonly PropertyChangedEventHandler _fieldServiceLocationChangedEventHandler;
        readonly PropertyChangedEventHandler _fieldServiceMeetingChangedEventHandler;
        readonly PropertyChangedEventHandler _fieldServiceTemplateChangedEventHandler;
        readonly PropertyChangedEventHandler _publicWitnessingLocationChangedEventHandler;
        readonly PropertyChangedEventHandler _publicWitnessingReservationChangedEventHandler;
        readonly PropertyChangedEventHandler _maintenanceTaskChangedEventHandler;
        readonly PropertyChangedEventHandler _maintenanceTaskCategoryChangedEventHandler;
        readonly PropertyChangedEventHandler _cOVisitActivityChangedEventHandler;
        readonly PropertyChangedEventHandler _emailTemplateChangedEventHandler;
        readonly PropertyChangedEventHandler _customTaskChangedEventHandler;
        readonly PropertyChangedEventHandler _lastUpdatedRecordChangedEventHandler;
        /// <summary>
        /// Although declared near the end of this list, this is the first handler the constructor
        /// creates; creation order has no effect because creating a delegate calls nothing.
        /// </summary>
        readonly PropertyChangedEventHandler _settingsChangedEventHandler;
        readonly PropertyChangedEventHandler _userAccessChangedEventHandler;
        #endregion
        #region Fields
        /// <summary>
        /// Public so other code can reach the writer directly; it is built in the constructor with
        /// a reference to this object.
        /// </summary>
        public readonly FileWriter FileWriter;
        /// <summary>
        /// Private counterpart of FileWriter, also built in the constructor with a reference to
        /// this object.
        /// </summary>
        readonly FileReader FileReader;
        /// <summary>
        /// Both timers are created in the constructor with a one-second interval and a Tick
        /// handler, but the constructor does not start either of them.
        /// </summary>
        readonly DispatcherTimer _saveDataTimer, _sendDataTimer;
        /// <summary>
        /// Both counters start at zero when the object is created.
        /// </summary>
        int _counter = 0, _sendDataCounter = 0;
        /// <summary>
        /// Being readonly and never assigned in the constructor, its value can change only by
        /// editing this initializer.
        /// </summary>
        readonly bool _showDebugDataLoadedCount = false;    //always false unless program debugging to get counters of loaded data
        /// <summary>
        /// One flag per saved data set, every one starting false; the names pair each flag with the
        /// collection or record of the same name below.
        /// </summary>
        bool _savingSettings = false;
        bool _savingCongregation = false;
        bool _savingCongregationEvents = false;
        bool _savingCongregationAnnouncements = false;
        bool _savingCongregationDocuments = false;
        bool _savingCongregationFieldServiceReports = false;
        bool _savingFieldServiceGroups = false;
        bool _savingOtherGroups = false;
        bool _savingFamilies = false;
        bool _savingMeetingAttendanceRecords = false;
        bool _savingLiteratureRequests = false;
        bool _savingLiteratureItems = false;
        bool _savingCircuits = false;
        bool _savingPublicSpeakerCongregations = false;
        bool _savingPublicSpeakers = false;
        bool _savingPublicSpeakerRequests = false;
        bool _savingTerritoryAreas = false;
        bool _savingTerritoryTypes = false;
        bool _savingTerritories = false;
        bool _savingTerritoryAssignments = false;
        bool _savingPersons = false;
        bool _savingUnavailablePeriods = false;
        bool _savingEmergencyContacts = false;
        bool _savingPublisherReports = false;
        bool _savingCLMSchedules = false;
        bool _savingCLMAssignments = false;
        bool _savingAssignments = false;
        bool _savingDuties = false;
        bool _savingFieldServiceLocations = false;
        bool _savingFieldServiceMeetings = false;
        bool _savingFieldServiceTemplates = false;
        bool _savingPublicWitnessingLocations = false;
        bool _savingPublicWitnessingReservations = false;
        bool _savingMaintenanceTasks = false;
        bool _savingMaintenanceTaskCategories = false;
        bool _savingCOVisitActivities = false;
        bool _savingDevices = false;
        bool _savingEmailTemplates = false;
        bool _savingCustomTasks = false;
        bool _savingLastUpdatedRecord = false;
        bool _savingAppNotificationsLog = false;
        bool _savingPTSharingLog = false;
        bool _savingEmailLog = false;
        bool _savingUserAccess = false;
        bool _savingSharedDataToSend = false;
        bool _savingAppData = false;
        bool _savingMapsToDelete = false;
        /// <summary>
        /// Starts false; nothing in the constructor or LoadProgramData sets it.
        /// </summary>
        bool convertRegistrationKey = false;
        /// <summary>
        /// Progress value starts at zero.
        /// </summary>
        double _currentProgress = 0;
        /// <summary>
        /// Unlike most string fields here it has no initializer, so it is null rather than empty
        /// until assigned.
        /// </summary>
        string _currentProgressText;
        /// <summary>
        /// The three selection indexes all start at zero, the first entry of whatever list they
        /// index.
        /// </summary>
        int _selectedGroupIndex = 0;
        int _selectedFilter = 0;
        int _selectedAssignFilter = 0;
        /// <summary>
        /// Null until a tip is selected, even though Tips itself is never null at construction.
        /// </summary>
        Tip _selectedTip;
        /// <summary>
        /// Three separate password state flags, all false at construction, so a new instance
        /// reports neither valid, waiting nor incorrect.
        /// </summary>
        bool _passwordValid = false;
        bool _passwordWaiting = false;
        bool _passwordIncorrect = false;
        /// <summary>
        /// Program, build and beta update flags are independent booleans, all false until something
        /// sets them.
        /// </summary>
        bool _programUpdateAvailable = false;
        bool _buildUpdateAvailable = false;
        bool _betaUpdateAvailable = false;
        /// <summary>
        /// Public and not assigned in the constructor, so it stays null until other code sets it.
        /// </summary>
        public LicenseServerConnector LicenseServerConnector;
        /// <summary>
        /// Holds the enum's default value until a registration key refresh assigns a result.
        /// </summary>
        GetRegistrationKeyResultTypes _refreshRegistrationKeyResult;
        /// <summary>
        /// Starts as an empty list of integer IDs.
        /// </summary>
        List<int> fieldServiceGroupIDsConveted = new List<int>();
        /// <summary>
        /// Has no initializer, so it holds DateTime.MinValue until assigned; LoadProgramData calls
        /// SetFreeTrialExpiry as its very first step.
        /// </summary>
        DateTime _freeTrialExpiryDate;
        /// <summary>
        /// The three connectors are explicitly null at construction and stay so until other code
        /// assigns them.
        /// </summary>
        SharingConnector _sharingConnector = null;
        AppConnector _appConnector = null;
        PublicSpeakerSharingConnector _publicSpeakerSharingConnector = null;
        /// <summary>
        /// Public field, false at construction.
        /// </summary>
        public bool _publicSpeakerSharingDataWaitingToSend = false;
        /// <summary>
        /// No initializer, so this list is null, unlike the other lists in this class, until
        /// something assigns it.
        /// </summary>
        List<AutomaticBackup> _automaticBackups;

        /// <summary>
        /// Null at construction, like the connectors above.
        /// </summary>
        DiagnosticsSender _diagnosticsReportSender = null;
        /// <summary>
        /// No initializer, so the selected country code is null until chosen.
        /// </summary>
        string _feedbackSelectedCountryCode;
        #endregion

        /// <summary>
        /// Field initializers run before this body, so every collection and object in the
        /// Properties region already exists by the time FileWriter and FileReader receive this
        /// instance at the end.
        /// </summary>
        public JWSchedulerDataObject()
        {
            _settingsChangedEventHandler = new PropertyChangedEventHandler(SettingsChanged);
            _congregationChangedEventHandler = new PropertyChangedEventHandler(CongregationChanged);
            _congregationEventChangedEventHandler = new PropertyChangedEventHandler(CongregationEventChanged);
            _congregationAnnouncementChangedEventHandler = new PropertyChangedEventHandler(CongregationAnnouncementChanged);
            _congregationDocumentChangedEventHandler = new PropertyChangedEventHandler(CongregationDocumentChanged);
            _fieldServiceGroupChangedEventHandler = new PropertyChangedEventHandler(FieldServiceGroupChanged);
            _otherGroupChangedEventHandler = new PropertyChangedEventHandler(OtherGroupChanged);
            _familyChangedEventHandler = new PropertyChangedEventHandler(FamilyChanged);
            _circuitChangedEventHandler = new PropertyChangedEventHandler(CircuitChanged);
            _publicSpeakerCongregationChangedEventHandler = new PropertyChangedEventHandler(PublicSpeakerCongregationChanged);
            _publicSpeakerChangedEventHandler = new PropertyChangedEventHandler(PublicSpeakerChanged);
            _publicSpeakerRequestChangedEventHandler = new PropertyChangedEventHandler(PublicSpeakerRequestChanged);
            _congregationFieldServiceReportChangedEventHandler = new PropertyChangedEventHandler(CongregationFieldServiceReportChanged);
            _meetingAttendanceRecordChangedEventHandler = new PropertyChangedEventHandler(MeetingAttendanceRecordChanged);
            _territoryAreaChangedEventHandler = new PropertyChangedEventHandler(TerritoryAreaChanged);
            _territoryTypeChangedEventHandler = new PropertyChangedEventHandler(TerritoryTypeChanged);
            _territoryChangedEventHandler = new PropertyChangedEventHandler(TerritoryChanged);
            _territoryAssignmentChangedEventHandler = new PropertyChangedEventHandler(TerritoryAssignmentChanged);
            _literatureRequestChangedEventHandler = new PropertyChangedEventHandler(LiteratureRequestChanged);
            _literatureItemChangedEventHandler = new PropertyChangedEventHandler(LiteratureItemChanged);
            _personChangedEventHandler = new PropertyChangedEventHandler(PersonChanged);
            _unavailablePeriodChangedEventHandler = new PropertyChangedEventHandler(UnavailablePeriodChanged);
            _emergencyContactChangedEventHandler = new PropertyChangedEventHandler(EmergencyContactChanged);
            _publisherReportChangedEventHandler = new PropertyChangedEventHandler(PublisherReportChanged);
            _CLMScheduleChangedEventHandler = new PropertyChangedEventHandler(CLMScheduleChanged);
            _CLMAssignmentChangedEventHandler = new PropertyChangedEventHandler(CLMAssignmentChanged);
            _assignmentChangedEventHandler = new PropertyChangedEventHandler(AssignmentChanged);
            _dutiesChangedEventHandler = new PropertyChangedEventHandler(DutyChanged);
            _fieldServiceLocationChangedEventHandler = new PropertyChangedEventHandler(FieldServiceLocationChanged);
            _fieldServiceMeetingChangedEventHandler = new PropertyChangedEventHandler(FieldServiceMeetingChanged);
            _fieldServiceTemplateChangedEventHandler = new PropertyChangedEventHandler(FieldServiceTemplateChanged);
            _publicWitnessingLocationChangedEventHandler = new PropertyChangedEventHandler(PublicWitnessingLocationChanged);
            _publicWitnessingReservationChangedEventHandler = new PropertyChangedEventHandler(PublicWitnessingReservationChanged);
            _maintenanceTaskChangedEventHandler = new PropertyChangedEventHandler(MaintenanceTaskChanged);
            _maintenanceTaskCategoryChangedEventHandler = new PropertyChangedEventHandler(MaintenanceTaskCategoryChanged);
            _cOVisitActivityChangedEventHandler = new PropertyChangedEventHandler(COVisitActivityChanged);
            _emailTemplateChangedEventHandler = new PropertyChangedEventHandler(EmailTemplateChanged);
            _customTaskChangedEventHandler = new PropertyChangedEventHandler(CustomTaskChanged);
            _lastUpdatedRecordChangedEventHandler = new PropertyChangedEventHandler(LastUpdatedRecordChanged);
            _userAccessChangedEventHandler = new PropertyChangedEventHandler(UserAccessChanged);
            // TimeSpan(0, 0, 1) is zero hours, zero minutes and one second, so each timer ticks
            // once a second once started.
            _saveDataTimer = new DispatcherTimer { Interval = new TimeSpan(0, 0, 1) };
            // Tick is wired now but the timer is not started here; ticks begin only after some
            // other code calls Start.
            _saveDataTimer.Tick += new EventHandler(SaveDataTimerTick);
            _sendDataTimer = new DispatcherTimer { Interval = new TimeSpan(0, 0, 1) };
            _sendDataTimer.Tick += new EventHandler(SendDataTimerTick);
            // Writer and reader are created last, after all handlers and timers exist, so they
            // receive a fully populated instance.
            FileWriter = new FileWriter(this);
            FileReader = new FileReader(this);
        }
        /// <summary>
        /// Returns (true, "") when every step succeeds; otherwise returns false with a message
        /// built from the step trail, so callers can see how far loading got.
        /// </summary>
        public (bool success, string error) LoadProgramData()
        {
            // Each step name is appended with no separator before the step runs, giving a trail
            // such as "SetFreeTrialExpiry()LoadConfig()LoadSettings()".
            string loadProgramDataLog = "";
            try
            {
                bool success;
                string error = "";
                loadProgramDataLog += "SetFreeTrialExpiry()";
                // Returns nothing, so its only failure path is an exception, which the catch below
                // reports.
                SetFreeTrialExpiry();
                loadProgramDataLog += "LoadConfig()";
                (success, error) = LoadConfig();
                // On failure the step's error is appended on a new line after the trail; if
                // LoadSettings returns (false, "x"), the result is (false,
                // "SetFreeTrialExpiry()LoadConfig()LoadSettings()" + newline + "LoadSettings
                // ERROR: x") and no later step runs.
                if (!success)
                    return (success, loadProgramDataLog += Environment.NewLine + "LoadConfig ERROR: " + error);

                // Runs only after LoadConfig has succeeded, because each failure returns before
                // the next step starts.
                loadProgramDataLog += "LoadSettings()";
                (success, error) = LoadSettings();
                if (!success)
                    return (success, loadProgramDataLog += Environment.NewLine + "LoadSettings ERROR: " + error);

                // Congregation data is loaded before the registration key, user access and
                // languages.
                loadProgramDataLog += "LoadCongregation()";
                (success, error) = LoadCongregation();
                if (!success)
                    return (success, loadProgramDataLog += Environment.NewLine + "LoadCongregation ERROR: " + error);

                // Registration key and user access are loaded after the congregation and before
                // any language or UI step.
                loadProgramDataLog += "LoadLocalRegistrationKey()";
                (success, error) = LoadLocalRegistrationKey();
                if (!success)
                    return (success, loadProgramDataLog += Environment.NewLine + "LoadLocalRegistrationKey ERROR: " + error);

                loadProgramDataLog += "LoadUserAccess()";
                (success, error) = LoadUserAccess();
                if (!success)
                    return (success, loadProgramDataLog += Environment.NewLine + "LoadUserAccess ERROR: " + error);

                // Languages load before both UI steps, which follow immediately.
                loadProgramDataLog += "LoadLanguages()";
                (success, error) = LoadLanguages();
                if (!success)
                    return (success, loadProgramDataLog += Environment.NewLine + "LoadLanguages ERROR: " + error);

                // The program UI loads before the congregation UI.
                loadProgramDataLog += "LoadProgramUI()";
                (success, error) = LoadProgramUI();
                if (!success)
                    return (success, loadProgramDataLog += Environment.NewLine + "LoadProgramUI ERROR: " + error);

                loadProgramDataLog += "LoadCongregationUI()";
                (success, error) = LoadCongregationUI();
                if (!success)
                    return (success, loadProgramDataLog += Environment.NewLine + "LoadCongregationUI ERROR: " + error);

                // The three connector steps run in the order sharing, app and public speaker
                // sharing, each only if the previous one succeeded.
                loadProgramDataLog += "LoadSharing()";
                (success, error) = LoadSharing();
                if (!success)
                    return (success, loadProgramDataLog += Environment.NewLine + "LoadSharing ERROR: " + error);

                loadProgramDataLog += "LoadAppConnector()";
                (success, error) = LoadAppConnector();
                if (!success)
                    return (success, loadProgramDataLog += Environment.NewLine + "LoadAppConnector ERROR: " + error);

                loadProgramDataLog += "LoadPublicSpeakerSharingConnector()";
                (success, error) = LoadPublicSpeakerSharingConnector();
                if (!success)
                    return (success, loadProgramDataLog += Environment.NewLine + "LoadPublicSpeakerSharingConnector ERROR: " + error);

                // Version information is the final step; reaching its success check means every
                // earlier step reported success.
                loadProgramDataLog += "LoadVersionInformation()";
                (success, error) = LoadVersionInformation();
                if (!success)
                    return (success, loadProgramDataLog += Environment.NewLine + "LoadVersionInformation ERROR: " + error);

                // On success the accumulated trail is dropped and an empty error string returned.
                return (true, "");
            }
            catch (Exception err)
            {
                // Because each name is appended before its step runs, the last name in the trail
                // is the step that threw; an exception in LoadLanguages yields a trail ending in
                // "LoadUserAccess()LoadLanguages()".
                return (false, "LoadProgramData() ERROR: " + err.ToString() + Environment.NewLine + "loadProgramDataLog: " + loadProgramDataLog);
            }
        }
        /// <summary>
        /// Not called by LoadProgramData, so callers must invoke it separately; the diagnostics
        /// connection is started before the license server connection.
        /// </summary>
        public void LoadConnections()
        {
            LoadDiagnosticsConnection();
            LoadLicenseServerConnectionAsync();
        }

        #region Properties
        /// <summary>
        /// Every backing field in this region is initialized to an empty collection or a new
        /// default object, so none of them is null at construction.
        /// </summary>
        private Config _config = new Config();
        private Settings _settings = new Settings();
        private Congregation _congregation = new Congregation();
        private ObservableCollection<CongregationEvent> _congregationEvents = new ObservableCollection<CongregationEvent>();
        private ObservableCollection<CongregationAnnouncement> _congregationAnnouncements = new ObservableCollection<CongregationAnnouncement>();
        private ObservableCollection<CongregationDocument> _congregationDocuments = new ObservableCollection<CongregationDocument>();
        private ObservableCollection<CongregationFieldServiceReport> _congregationFieldServiceReports = new ObservableCollection<CongregationFieldServiceReport>();
        private ObservableCollection<FieldServiceGroup> _fieldServiceGroups = new ObservableCollection<FieldServiceGroup>();
        private ObservableCollection<OtherGroup> _otherGroups = new ObservableCollection<OtherGroup>();
        private ObservableCollection<Family> _families = new ObservableCollection<Family>();
        private ObservableCollection<Circuit> _circuits = new ObservableCollection<Circuit>();
        private ObservableCollection<PublicSpeakerCongregation> _publicSpeakerCongregations = new ObservableCollection<PublicSpeakerCongregation>();
        /// <summary>
        /// A single speaker congregation object kept apart from the _publicSpeakerCongregations
        /// collection.
        /// </summary>
        private PublicSpeakerCongregation _myPublicSpeakerCongregation = new PublicSpeakerCongregation();
        /// <summary>
        /// Holds Person items like _persons below, but is a separate collection instance.
        /// </summary>
        private ObservableCollection<Person> _publicSpeakers = new ObservableCollection<Person>();
        private ObservableCollection<PublicSpeakerRequest> _publicSpeakerRequests = new ObservableCollection<PublicSpeakerRequest>();
        private ObservableCollection<MeetingAttendanceRecord> _meetingAttendanceRecords = new ObservableCollection<MeetingAttendanceRecord>();
        private ObservableCollection<TerritoryArea> _territoryAreas = new ObservableCollection<TerritoryArea>();
        private ObservableCollection<TerritoryType> _territoryTypes = new ObservableCollection<TerritoryType>();
        private ObservableCollection<Territory> _territories = new ObservableCollection<Territory>();
        private ObservableCollection<TerritoryAssignment> _territoryAssignments = new ObservableCollection<TerritoryAssignment>();
        private ObservableCollection<LiteratureItem> _literatureItems = new ObservableCollection<LiteratureItem>();
        private ObservableCollection<LiteratureRequest> _literatureRequests = new ObservableCollection<LiteratureRequest>();
        private ObservableCollection<Person> _persons = new ObservableCollection<Person>();
        /// <summary>
        /// Public list of strings, empty at construction.
        /// </summary>
        public List<string> PersonsWithPart = new List<string>();
        /// <summary>
        /// Starts as the empty string rather than null.
        /// </summary>
        private string _personSearchText = "";
        private ObservableCollection<UnavailablePeriod> _unavailablePeriods = new ObservableCollection<UnavailablePeriod>();
        private ObservableCollection<EmergencyContact> _emergencyContacts = new ObservableCollection<EmergencyContact>(); 
        private ObservableCollection<PublisherReport> _publisherReports = new ObservableCollection<PublisherReport>();
        private ObservableCollection<CLMSchedule> _CLMSchedules = new ObservableCollection<CLMSchedule>();
        private ObservableCollection<CLMAssignment> _CLMAssignments = new ObservableCollection<CLMAssignment>();
        private ObservableCollection<Assignment> _assignments = new ObservableCollection<Assignment>();
        private ObservableCollection<Duty> _duties = new ObservableCollection<Duty>();
        private ObservableCollection<FieldServiceLocation> _fieldServiceLocations = new ObservableCollection<FieldServiceLocation>();
        private ObservableCollection<FieldServiceMeeting> _fieldServiceMeetings = new ObservableCollection<FieldServiceMeeting>();
        private ObservableCollection<FieldServiceTemplate> _fieldServiceTemplates = new ObservableCollection<FieldServiceTemplate>();
        private ObservableCollection<PublicWitnessingLocation> _publicWitnessingLocations = new ObservableCollection<PublicWitnessingLocation>();
        private ObservableCollection<PublicWitnessingReservation> _publicWitnessingReservations = new ObservableCollection<PublicWitnessingReservation>();
        private ObservableCollection<MaintenanceTask> _maintenanceTasks = new ObservableCollection<MaintenanceTask>();
        private ObservableCollection<MaintenanceTaskCategory> _maintenanceTaskCategories = new ObservableCollection<MaintenanceTaskCategory>();
        private ObservableCollection<COVisitActivity> _cOVisitActivities = new ObservableCollection<COVisitActivity>();
        private ObservableCollection<Device> _devices = new ObservableCollection<Device>();
        private ObservableCollection<EmailTemplate> _emailTemplates = new ObservableCollection<EmailTemplate>();
        private ObservableCollection<CustomTask> _customTasks = new ObservableCollection<CustomTask>();
        /// <summary>
        /// Meetings, UI text, language, culture, study numbers and outlines are each kept in two
        /// parallel copies, one for the program language and one for the congregation language.
        /// </summary>
        private List<Meeting> _meetingsProgramLanguage = new List<Meeting>();
        private List<Meeting> _meetingsCongregationLanguage = new List<Meeting>();
        private UserInterface _ui = new UserInterface();
        private List<Language> _languages = new List<Language>();
        private List<Template> _templates = new List<Template>();
        private ProgramUI _programUI = new ProgramUI();
        private ProgramUI _congregationLanguageUI = new ProgramUI();
        private Language _programLanguage = new Language();
        /// <summary>
        /// Both culture fields start as en-US and stay so until changed.
        /// </summary>
        private CultureInfo _programLanguageCultureInfo = new CultureInfo("en-US");
        private Language _congregationLanguage = new Language();
        private CultureInfo _congregationLanguageCultureInfo = new CultureInfo("en-US");
        private List<StudyNumber> _programLanguageStudyNumbers = new List<StudyNumber>();
        private List<StudyNumber> _congregationLanguageStudyNumbers = new List<StudyNumber>();
        private List<Outline> _programLanguageOutlines = new List<Outline>();
        private List<Outline> _congregationLanguageOutlines = new List<Outline>();
        /// <summary>
        /// The three local and four online version strings all start empty.
        /// </summary>
        private string _versionOverview = "";
        private string _versionImportantInformation = "";
        private string _versionInformation = "";
        private string _onlineNewVersionOverview = "";
        private string _onlineNewVersionImportantInformation = "";
        private string _onlineNewVersionInformation = "";
        private string _onlineNewVersionNumber = "";
        /// <summary>
        /// User access, registration key and last-updated record each start as a new default
        /// object.
        /// </summary>
        private UserAccess _userAccess = new UserAccess();
        private RegistrationKey _registrationKey = new RegistrationKey();
        private LastUpdatedRecord _lastUpdatedRecord = new LastUpdatedRecord();
        /// <summary>
        /// Shared persons are an observable collection, while the outgoing and received sharing
        /// data below are plain lists.
        /// </summary>
        private ObservableCollection<SharedPerson> _sharedPersons = new ObservableCollection<SharedPerson>();
        /// <summary>
        /// Shared data to send, maps to upload and map identifiers to delete all start empty.
        /// </summary>
        private List<SharedData> _sharedDataToSend = new List<SharedData>();
        private List<Territory> _mapsToUpload = new List<Territory>();
        private List<string> _mapsToDelete = new List<string>();
        /// <summary>
        /// Received errors and each received list start empty at construction.
        /// </summary>
        private List<SharedData> _receivedDataErrors = new List<SharedData>();
        private List<AppData> _appDataList = new List<AppData>();
        private List<PublisherReport> _receivedPublisherReports = new List<PublisherReport>();
        private List<ContactInformation> _receivedContactInformation = new List<ContactInformation>();
        private List<UnavailablePeriod> _receivedAwayPeriods = new List<UnavailablePeriod>();
        private List<Territory> _receivedCompletedTerritories = new List<Territory>();
        private List<LiteratureRequest> _receivedLiteratureRequests = new List<LiteratureRequest>();
        private AppAccess _appAccess = new AppAccess();
        /// <summary>
        /// The notification, sharing and email logs are plain strings that start empty.
        /// </summary>
        private string _appNotificationsLog = "";
        private string _pTSharingLog = "";
        private string _emailLog = "";
        /// <summary>
        /// A default diagnostics report exists from construction, separate from the null
        /// _diagnosticsReportSender field.
        /// </summary>
        private DiagnosticsReport _diagnosticsReport = new DiagnosticsReport();
        /// <summary>
        /// Feedback text starts as the empty string rather than null.
        /// </summary>
        private string _feedbackPositiveText = "";
        #endregion
    }
}
