/*
 * Holds a congregation's settings and its announcements as two bindable models, each derived from
 * ObservableObject so that views can follow edits. Each property with a backing field follows one
 * pattern. The getter returns the field. The setter stores the new value and raises a change
 * notification with the property's name, but only when the new value differs from the stored one.
 * The two classes share no state and need no call order, and an instance is ready as soon as it is
 * built, with field initializers supplying its starting values. The two auto-properties raise no
 * notification at all.
 */
using MicroMvvm;
using RandomNameGeneratorLibrary;
using System;
using System.ComponentModel;
using System.Security.Cryptography;

namespace JW_Scheduler.Models
{
    /// <summary>
    /// Stores one congregation's identity, its meeting schedule for the current year and the next
    /// year, online meeting and contact details, sharing and import flags, role holders by person
    /// ID, and custom labels. Properties can be set in any order. No setter validates, normalizes
    /// or cross-checks its value, so an empty name, a negative day index or a duplicate person ID
    /// is stored exactly as given.
    /// </summary>
    public class CongregationOLD : ObservableObject
    {
        /// <summary>
        /// Starts as an empty string rather than null, so ID can be read and compared without a
        /// null check until someone assigns null.
        /// </summary>
        private string _id = "";
        public string ID
        {
            get { return _id; }
            // The inequality check means that re-assigning the current value, as a two-way binding
            // may do, raises nothing. The name passed is a string literal, so if the property is
            // renamed and the string is not, listeners keyed on the new name are never notified.
            set { if (_id != value) { _id = value; this.RaisePropertyChanged("ID"); } }
        }
        private string _name = "";
        /// <summary>
        /// DefaultValue only declares metadata for tools such as designers and serializers. It does
        /// not assign the field, which gets its starting value from the initializer above.
        /// </summary>
        [DefaultValue("")]
        public string Name
        {
            // Assigning null passes the inequality check against the empty string, so null is
            // stored and a notification is raised; the getter then returns null.
            get { return _name; }
            set { if (_name != value) { _name = value; this.RaisePropertyChanged("Name"); } }
        }
        private string _number = "";
        [DefaultValue("")]
        public string Number
        {
            get { return _number; }
            set { if (_number != value) { _number = value; this.RaisePropertyChanged("Number"); } }
        }
        /// <summary>
        /// Starts as E while its DefaultValue attribute declares an empty string. The two are
        /// independent, so anything that compares values against the attribute treats E as a
        /// non-default value.
        /// </summary>
        private string _languageCode = "E";
        [DefaultValue("")]
        public string LanguageCode
        {
            get { return _languageCode; }
            set { if (_languageCode != value) { _languageCode = value; this.RaisePropertyChanged("LanguageCode"); } }
        }
        /// <summary>
        /// Taken from the machine's local time zone when the object is built, so an instance
        /// created on a machine set to another zone starts with that zone.
        /// </summary>
        private TimeZoneInfo _timeZone = TimeZoneInfo.Local;
        public TimeZoneInfo TimeZone
        {
            get { return _timeZone; }
            set { if (_timeZone != value) { _timeZone = value; this.RaisePropertyChanged("TimeZone"); } }
        }
        /// <summary>
        /// Has no initializer, so the weekend day index starts at 0, while the midweek index below
        /// starts at 3. Neither setter limits the range.
        /// </summary>
        private int _weekendMeetingDayIndex;
        public int WeekendMeetingDayIndex
        {
            get { return _weekendMeetingDayIndex; }
            // Ints compare by value, so setting the same index twice in a row raises at most one
            // notification.
            set { if (_weekendMeetingDayIndex != value) { _weekendMeetingDayIndex = value; this.RaisePropertyChanged("WeekendMeetingDayIndex"); } }
        }
        /// <summary>
        /// Convert.ToDateTime parses this time-only string with the current culture and fills the
        /// date part with the current date, so only the time of day is fixed. Two instances built
        /// on different days therefore hold different DateTime values for the same 09:30.
        /// </summary>
        private DateTime _weekendMeetingTime = Convert.ToDateTime("09:30:00");
        public DateTime WeekendMeetingTime
        {
            get { return _weekendMeetingTime; }
            // DateTime compares the date and the time together, so a value with the same time of
            // day but a different date still counts as a change and raises a notification.
            set { if (_weekendMeetingTime != value) { _weekendMeetingTime = value; this.RaisePropertyChanged("WeekendMeetingTime"); } }
        }
        private int _midweekMeetingDayIndex = 3;
        public int MidweekMeetingDayIndex
        {
            get { return _midweekMeetingDayIndex; }
            set { if (_midweekMeetingDayIndex != value) { _midweekMeetingDayIndex = value; this.RaisePropertyChanged("MidweekMeetingDayIndex"); } }
        }
        /// <summary>
        /// Parsed the same way as the weekend time, giving 19:30 on the date the object is built.
        /// </summary>
        private DateTime _midweekMeetingTime = Convert.ToDateTime("19:30:00");
        public DateTime MidweekMeetingTime
        {
            get { return _midweekMeetingTime; }
            set { if (_midweekMeetingTime != value) { _midweekMeetingTime = value; this.RaisePropertyChanged("MidweekMeetingTime"); } }
        }
        /// <summary>
        /// A plain auto-property with no initializer and no notification, so it starts at 0 and
        /// changing it does not tell bound views, unlike the next-year schedule properties that
        /// follow.
        /// </summary>
        public int NextYear { get; set; }
        /// <summary>
        /// The next-year schedule mirrors the current-year fields above with the same starting
        /// values: day indexes 0 and 3, times 09:30 and 19:30. Setting one set never changes the
        /// other.
        /// </summary>
        private int _weekendMeetingDayIndexNextYear;
        public int WeekendMeetingDayIndexNextYear
        {
            get { return _weekendMeetingDayIndexNextYear; }
            set { if (_weekendMeetingDayIndexNextYear != value) { _weekendMeetingDayIndexNextYear = value; this.RaisePropertyChanged("WeekendMeetingDayIndexNextYear"); } }
        }
        private DateTime _weekendMeetingTimeNextYear = Convert.ToDateTime("09:30:00");
        public DateTime WeekendMeetingTimeNextYear
        {
            get { return _weekendMeetingTimeNextYear; }
            set { if (_weekendMeetingTimeNextYear != value) { _weekendMeetingTimeNextYear = value; this.RaisePropertyChanged("WeekendMeetingTimeNextYear"); } }
        }
        private int _midweekMeetingDayIndexNextYear = 3;
        public int MidweekMeetingDayIndexNextYear
        {
            get { return _midweekMeetingDayIndexNextYear; }
            set { if (_midweekMeetingDayIndexNextYear != value) { _midweekMeetingDayIndexNextYear = value; this.RaisePropertyChanged("MidweekMeetingDayIndexNextYear"); } }
        }
        private DateTime _midweekMeetingTimeNextYear = Convert.ToDateTime("19:30:00");
        public DateTime MidweekMeetingTimeNextYear
        {
            get { return _midweekMeetingTimeNextYear; }
            set { if (_midweekMeetingTimeNextYear != value) { _midweekMeetingTimeNextYear = value; this.RaisePropertyChanged("MidweekMeetingTimeNextYear"); } }
        }

        /// <summary>
        /// The online meeting details are free text, each starting empty. Nothing here checks the
        /// format of the meeting ID, the link or the dial-in number.
        /// </summary>
        private string _zoomMeetingID = "";
        [DefaultValue("")]
        public string ZoomMeetingID
        {
            get { return _zoomMeetingID; }
            set { if (_zoomMeetingID != value) { _zoomMeetingID = value; this.RaisePropertyChanged("ZoomMeetingID"); } }
        }
        private string _zoomMeetingPassword = "";
        [DefaultValue("")]
        public string ZoomMeetingPassword
        {
            get { return _zoomMeetingPassword; }
            set { if (_zoomMeetingPassword != value) { _zoomMeetingPassword = value; this.RaisePropertyChanged("ZoomMeetingPassword"); } }
        }
        private string _zoomMeetingLink = "";
        [DefaultValue("")]
        public string ZoomMeetingLink
        {
            get { return _zoomMeetingLink; }
            set { if (_zoomMeetingLink != value) { _zoomMeetingLink = value; this.RaisePropertyChanged("ZoomMeetingLink"); } }
        }
        private string _dialInNumber = "";
        [DefaultValue("")]
        public string DialInNumber
        {
            get { return _dialInNumber; }
            set { if (_dialInNumber != value) { _dialInNumber = value; this.RaisePropertyChanged("DialInNumber"); } }
        }
        /// <summary>
        /// The address is a single free-text string, stored as given.
        /// </summary>
        private string _kingdomHallAddress = "";
        [DefaultValue("")]
        public string KingdomHallAddress
        {
            get { return _kingdomHallAddress; }
            set { if (_kingdomHallAddress != value) { _kingdomHallAddress = value; this.RaisePropertyChanged("KingdomHallAddress"); } }
        }
        /// <summary>
        /// Starts at 2 and accepts any int, including zero or a negative value.
        /// </summary>
        private int _usualSchools = 2;
        public int UsualSchools
        {
            get { return _usualSchools; }
            set { if (_usualSchools != value) { _usualSchools = value; this.RaisePropertyChanged("UsualSchools"); } }
        }
        private string _circuitID = "";
        [DefaultValue("")]
        public string CircuitID
        {
            get { return _circuitID; }
            set { if (_circuitID != value) { _circuitID = value; this.RaisePropertyChanged("CircuitID"); } }
        }
        private string _circuitName = "";
        [DefaultValue("")]
        public string CircuitName
        {
            get { return _circuitName; }
            set { if (_circuitName != value) { _circuitName = value; this.RaisePropertyChanged("CircuitName"); } }
        }
        private string _circuitOverseerName = "";
        [DefaultValue("")]
        public string CircuitOverseerName
        {
            get { return _circuitOverseerName; }
            set { if (_circuitOverseerName != value) { _circuitOverseerName = value; this.RaisePropertyChanged("CircuitOverseerName"); } }
        }
        private string _circuitOverseerContact = "";
        [DefaultValue("")]
        public string CircuitOverseerContact
        {
            get { return _circuitOverseerContact; }
            set { if (_circuitOverseerContact != value) { _circuitOverseerContact = value; this.RaisePropertyChanged("CircuitOverseerContact"); } }
        }
        /// <summary>
        /// The flags that follow start false, except AllowAppSubmitReport, which starts true. Each
        /// flag is independent, and no setter changes another.
        /// </summary>
        private bool _receiveBetaVersionUpdates = false;
        public bool ReceiveBetaVersionUpdates
        {
            get { return _receiveBetaVersionUpdates; }
            // Bools compare by value, so turning a flag on and then off raises two notifications,
            // while assigning the value it already holds raises none.
            set { if (_receiveBetaVersionUpdates != value) { _receiveBetaVersionUpdates = value; this.RaisePropertyChanged("ReceiveBetaVersionUpdates"); } }
        }
        private bool _congregationSharingEnabled = false;
        public bool CongregationSharingEnabled
        {
            get { return _congregationSharingEnabled; }
            set { if (_congregationSharingEnabled != value) { _congregationSharingEnabled = value; this.RaisePropertyChanged("CongregationSharingEnabled"); } }
        }
        /// <summary>
        /// The region is a plain number starting at 1. The separate SharingServerRegionSet flag
        /// starts false, and setting the region does not set the flag, so a caller that wants both
        /// updated must assign both.
        /// </summary>
        private int _sharingServerRegion = 1;
        public int SharingServerRegion
        {
            get { return _sharingServerRegion; }
            set { if (_sharingServerRegion != value) { _sharingServerRegion = value; this.RaisePropertyChanged("SharingServerRegion"); } }
        }
        private bool _sharingServerRegionSet = false;
        public bool SharingServerRegionSet
        {
            get { return _sharingServerRegionSet; }
            set { if (_sharingServerRegionSet != value) { _sharingServerRegionSet = value; this.RaisePropertyChanged("SharingServerRegionSet"); } }
        }
        private bool _appEnabled = false;
        public bool AppEnabled
        {
            get { return _appEnabled; }
            set { if (_appEnabled != value) { _appEnabled = value; this.RaisePropertyChanged("AppEnabled"); } }
        }
        /// <summary>
        /// Stored as given with no length or format check, and starts empty.
        /// </summary>
        private string _congregationPIN = "";
        [DefaultValue("")]
        public string CongregationPIN
        {
            get { return _congregationPIN; }
            set { if (_congregationPIN != value) { _congregationPIN = value; this.RaisePropertyChanged("CongregationPIN"); } }
        }
        /// <summary>
        /// The only flag in this model that starts true, so it reads true on a new instance until
        /// it is set to false.
        /// </summary>
        private bool _allowAppSubmitReport = true;
        public bool AllowAppSubmitReport
        {
            get { return _allowAppSubmitReport; }
            set { if (_allowAppSubmitReport != value) { _allowAppSubmitReport = value; this.RaisePropertyChanged("AllowAppSubmitReport"); } }
        }
        private bool _sendFieldServiceAssignments = false;
        public bool SendFieldServiceAssignments
        {
            get { return _sendFieldServiceAssignments; }
            set { if (_sendFieldServiceAssignments != value) { _sendFieldServiceAssignments = value; this.RaisePropertyChanged("SendFieldServiceAssignments"); } }
        }
        private bool _publicSpeakerSharingEnabled = false;
        public bool PublicSpeakerSharingEnabled
        {
            get { return _publicSpeakerSharingEnabled; }
            set { if (_publicSpeakerSharingEnabled != value) { _publicSpeakerSharingEnabled = value; this.RaisePropertyChanged("PublicSpeakerSharingEnabled"); } }
        }
        private bool _sample = false;
        public bool Sample
        {
            get { return _sample; }
            set { if (_sample != value) { _sample = value; this.RaisePropertyChanged("Sample"); } }
        }
        /// <summary>
        /// The four import flags are independent booleans, so more than one can be true at the same
        /// time.
        /// </summary>
        private bool _importedFromKHS = false;
        public bool ImportedFromKHS
        {
            get { return _importedFromKHS; }
            set { if (_importedFromKHS != value) { _importedFromKHS = value; this.RaisePropertyChanged("ImportedFromKHS"); } }
        }
        private bool _importedFromCLMExplorer = false;
        public bool ImportedFromCLMExplorer
        {
            get { return _importedFromCLMExplorer; }
            set { if (_importedFromCLMExplorer != value) { _importedFromCLMExplorer = value; this.RaisePropertyChanged("ImportedFromCLMExplorer"); } }
        }
        private bool _importedFromTSWin = false;
        public bool ImportedFromTSWin
        {
            get { return _importedFromTSWin; }
            set { if (_importedFromTSWin != value) { _importedFromTSWin = value; this.RaisePropertyChanged("ImportedFromTSWin"); } }
        }
        private bool _importedFromHourglass = false;
        public bool ImportedFromHourglass
        {
            get { return _importedFromHourglass; }
            set { if (_importedFromHourglass != value) { _importedFromHourglass = value; this.RaisePropertyChanged("ImportedFromHourglass"); } }
        }
        /// <summary>
        /// Stored as given with no format check, and starts empty.
        /// </summary>
        private string _registrationKey = "";
        [DefaultValue("")]
        public string RegistrationKey
        {
            get { return _registrationKey; }
            set { if (_registrationKey != value) { _registrationKey = value; this.RaisePropertyChanged("RegistrationKey"); } }
        }
        /// <summary>
        /// Role holders are stored as int person IDs, all starting at 0. Nothing ties a value to an
        /// existing person, or stops one ID from filling several roles, or stops a role's servant
        /// and assistant from being the same ID.
        /// </summary>
        private int _cOBEPersonID = 0;
        public int COBEPersonID
        {
            get { return _cOBEPersonID; }
            set { if (_cOBEPersonID != value) { _cOBEPersonID = value; this.RaisePropertyChanged("COBEPersonID"); } }
        }
        private int _cOBEAssistantPersonID = 0;
        public int COBEAssistantPersonID
        {
            get { return _cOBEAssistantPersonID; }
            set { if (_cOBEAssistantPersonID != value) { _cOBEAssistantPersonID = value; this.RaisePropertyChanged("COBEAssistantPersonID"); } }
        }
        private int _secretaryPersonID = 0;
        public int SecretaryPersonID
        {
            get { return _secretaryPersonID; }
            set { if (_secretaryPersonID != value) { _secretaryPersonID = value; this.RaisePropertyChanged("SecretaryPersonID"); } }
        }
        private int _secretaryAssistantPersonID = 0;
        public int SecretaryAssistantPersonID
        {
            get { return _secretaryAssistantPersonID; }
            set { if (_secretaryAssistantPersonID != value) { _secretaryAssistantPersonID = value; this.RaisePropertyChanged("SecretaryAssistantPersonID"); } }
        }
        private int _fSOPersonID = 0;
        public int FSOPersonID
        {
            get { return _fSOPersonID; }
            set { if (_fSOPersonID != value) { _fSOPersonID = value; this.RaisePropertyChanged("FSOPersonID"); } }
        }
        private int _fSOAssistantPersonID = 0;
        public int FSOAssistantPersonID
        {
            get { return _fSOAssistantPersonID; }
            set { if (_fSOAssistantPersonID != value) { _fSOAssistantPersonID = value; this.RaisePropertyChanged("FSOAssistantPersonID"); } }
        }
        private int _attendantServantPersonID = 0;
        public int AttendantServantPersonID
        {
            get { return _attendantServantPersonID; }
            set { if (_attendantServantPersonID != value) { _attendantServantPersonID = value; this.RaisePropertyChanged("AttendantServantPersonID"); } }
        }
        private int _attendantAssistantPersonID = 0;
        public int AttendantAssistantPersonID
        {
            get { return _attendantAssistantPersonID; }
            set { if (_attendantAssistantPersonID != value) { _attendantAssistantPersonID = value; this.RaisePropertyChanged("AttendantAssistantPersonID"); } }
        }
        private int _soundVideoServantPersonID = 0;
        public int SoundVideoServantPersonID
        {
            get { return _soundVideoServantPersonID; }
            set { if (_soundVideoServantPersonID != value) { _soundVideoServantPersonID = value; this.RaisePropertyChanged("SoundVideoServantPersonID"); } }
        }
        private int _soundVideoAssistantPersonID = 0;
        public int SoundVideoAssistantPersonID
        {
            get { return _soundVideoAssistantPersonID; }
            set { if (_soundVideoAssistantPersonID != value) { _soundVideoAssistantPersonID = value; this.RaisePropertyChanged("SoundVideoAssistantPersonID"); } }
        }
        private int _publicTalkCoordinatorPersonID = 0;
        public int PublicTalkCoordinatorPersonID
        {
            get { return _publicTalkCoordinatorPersonID; }
            // Like the other role IDs, a new value raises a notification only when it differs from
            // the stored one, so reassigning the same person does nothing.
            set { if (_publicTalkCoordinatorPersonID != value) { _publicTalkCoordinatorPersonID = value; this.RaisePropertyChanged("PublicTalkCoordinatorPersonID"); } }
        }
        private int _publicTalkAssistantPersonID = 0;
        public int PublicTalkAssistantPersonID
        {
            get { return _publicTalkAssistantPersonID; }
            set { if (_publicTalkAssistantPersonID != value) { _publicTalkAssistantPersonID = value; this.RaisePropertyChanged("PublicTalkAssistantPersonID"); } }
        }
        private int _reportsServantPersonID = 0;
        public int ReportsServantPersonID
        {
            get { return _reportsServantPersonID; }
            set { if (_reportsServantPersonID != value) { _reportsServantPersonID = value; this.RaisePropertyChanged("ReportsServantPersonID"); } }
        }
        private int _reportsAssistantPersonID = 0;
        public int ReportsAssistantPersonID
        {
            get { return _reportsAssistantPersonID; }
            set { if (_reportsAssistantPersonID != value) { _reportsAssistantPersonID = value; this.RaisePropertyChanged("ReportsAssistantPersonID"); } }
        }
        private int _accountsServantPersonID = 0;
        public int AccountsServantPersonID
        {
            get { return _accountsServantPersonID; }
            set { if (_accountsServantPersonID != value) { _accountsServantPersonID = value; this.RaisePropertyChanged("AccountsServantPersonID"); } }
        }
        private int _accountsAssistantPersonID = 0;
        public int AccountsAssistantPersonID
        {
            get { return _accountsAssistantPersonID; }
            set { if (_accountsAssistantPersonID != value) { _accountsAssistantPersonID = value; this.RaisePropertyChanged("AccountsAssistantPersonID"); } }
        }
        private int _literatureMagazineServantPersonID = 0;
        public int LiteratureMagazineServantPersonID
        {
            get { return _literatureMagazineServantPersonID; }
            set { if (_literatureMagazineServantPersonID != value) { _literatureMagazineServantPersonID = value; this.RaisePropertyChanged("LiteratureMagazineServantPersonID"); } }
        }
        private int _literatureMagazineAssistantPersonID = 0;
        public int LiteratureMagazineAssistantPersonID
        {
            get { return _literatureMagazineAssistantPersonID; }
            set { if (_literatureMagazineAssistantPersonID != value) { _literatureMagazineAssistantPersonID = value; this.RaisePropertyChanged("LiteratureMagazineAssistantPersonID"); } }
        }
        private int _territoryServantPersonID = 0;
        public int TerritoryServantPersonID
        {
            get { return _territoryServantPersonID; }
            set { if (_territoryServantPersonID != value) { _territoryServantPersonID = value; this.RaisePropertyChanged("TerritoryServantPersonID"); } }
        }
        private int _territoryAssistantPersonID = 0;
        public int TerritoryAssistantPersonID
        {
            get { return _territoryAssistantPersonID; }
            set { if (_territoryAssistantPersonID != value) { _territoryAssistantPersonID = value; this.RaisePropertyChanged("TerritoryAssistantPersonID"); } }
        }
        private int _cLMOverseerPersonID = 0;
        public int CLMOverseerPersonID
        {
            get { return _cLMOverseerPersonID; }
            set { if (_cLMOverseerPersonID != value) { _cLMOverseerPersonID = value; this.RaisePropertyChanged("CLMOverseerPersonID"); } }
        }
        private int _cLMAssistantPersonID = 0;
        public int CLMAssistantPersonID
        {
            get { return _cLMAssistantPersonID; }
            set { if (_cLMAssistantPersonID != value) { _cLMAssistantPersonID = value; this.RaisePropertyChanged("CLMAssistantPersonID"); } }
        }
        private int _auxiliaryCounselorPersonID = 0;
        public int AuxiliaryCounselorPersonID
        {
            get { return _auxiliaryCounselorPersonID; }
            set { if (_auxiliaryCounselorPersonID != value) { _auxiliaryCounselorPersonID = value; this.RaisePropertyChanged("AuxiliaryCounselorPersonID"); } }
        }
        private int _watchtowerConductorPersonID = 0;
        public int WatchtowerConductorPersonID
        {
            get { return _watchtowerConductorPersonID; }
            set { if (_watchtowerConductorPersonID != value) { _watchtowerConductorPersonID = value; this.RaisePropertyChanged("WatchtowerConductorPersonID"); } }
        }
        private int _watchtowerBackupPersonID = 0;
        public int WatchtowerBackupPersonID
        {
            get { return _watchtowerBackupPersonID; }
            set { if (_watchtowerBackupPersonID != value) { _watchtowerBackupPersonID = value; this.RaisePropertyChanged("WatchtowerBackupPersonID"); } }
        }
        private int _kingdomHallServantPersonID = 0;
        public int KingdomHallServantPersonID
        {
            get { return _kingdomHallServantPersonID; }
            set { if (_kingdomHallServantPersonID != value) { _kingdomHallServantPersonID = value; this.RaisePropertyChanged("KingdomHallServantPersonID"); } }
        }
        private int _kingdomHallAssistantPersonID = 0;
        public int KingdomHallAssistantPersonID
        {
            get { return _kingdomHallAssistantPersonID; }
            set { if (_kingdomHallAssistantPersonID != value) { _kingdomHallAssistantPersonID = value; this.RaisePropertyChanged("KingdomHallAssistantPersonID"); } }
        }
        private int _cleaningServantPersonID = 0;
        public int CleaningServantPersonID
        {
            get { return _cleaningServantPersonID; }
            set { if (_cleaningServantPersonID != value) { _cleaningServantPersonID = value; this.RaisePropertyChanged("CleaningServantPersonID"); } }
        }
        private int _cleaningAssistantPersonID = 0;
        public int CleaningAssistantPersonID
        {
            get { return _cleaningAssistantPersonID; }
            set { if (_cleaningAssistantPersonID != value) { _cleaningAssistantPersonID = value; this.RaisePropertyChanged("CleaningAssistantPersonID"); } }
        }
        /// <summary>
        /// The label fields start with English text from their initializers, while each
        /// DefaultValue attribute declares an empty string. The attribute never replaces the
        /// initializer, so a new instance shows these words.
        /// </summary>
        private string _customPublicTalksLocal1 = "Closing Prayer";
        [DefaultValue("")]
        public string CustomPublicTalksLocal1
        {
            get { return _customPublicTalksLocal1; }
            set { if (_customPublicTalksLocal1 != value) { _customPublicTalksLocal1 = value; this.RaisePropertyChanged("CustomPublicTalksLocal1"); } }
        }
        private string _customPublicTalksLocal2 = "Custom";
        [DefaultValue("")]
        public string CustomPublicTalksLocal2
        {
            get { return _customPublicTalksLocal2; }
            set { if (_customPublicTalksLocal2 != value) { _customPublicTalksLocal2 = value; this.RaisePropertyChanged("CustomPublicTalksLocal2"); } }
        }
        /// <summary>
        /// The two cleaning type labels start as distinct texts, and either can be changed or
        /// emptied on its own.
        /// </summary>
        private string _cleaningType1 = "Weekly Hall Clean";
        [DefaultValue("")]
        public string CleaningType1
        {
            get { return _cleaningType1; }
            set { if (_cleaningType1 != value) { _cleaningType1 = value; this.RaisePropertyChanged("CleaningType1"); } }
        }
        private string _cleaningType2 = "After Meeting Clean";
        [DefaultValue("")]
        public string CleaningType2
        {
            get { return _cleaningType2; }
            set { if (_cleaningType2 != value) { _cleaningType2 = value; this.RaisePropertyChanged("CleaningType2"); } }
        }
        /// <summary>
        /// Starts as Security and can be renamed to any text, including an empty string.
        /// </summary>
        private string _securityName = "Security";
        [DefaultValue("")]
        public string SecurityName
        {
            get { return _securityName; }
            set { if (_securityName != value) { _securityName = value; this.RaisePropertyChanged("SecurityName"); } }
        }
        /// <summary>
        /// The four custom duty names start as Sound, Video, Platform and Custom and can be renamed
        /// freely. An empty name is accepted.
        /// </summary>
        private string _customDuty1Name = "Sound";
        [DefaultValue("")]
        public string CustomDuty1Name
        {
            get { return _customDuty1Name; }
            set { if (_customDuty1Name != value) { _customDuty1Name = value; this.RaisePropertyChanged("CustomDuty1Name"); } }
        }
        private string _customDuty2Name = "Video";
        [DefaultValue("")]
        public string CustomDuty2Name
        {
            get { return _customDuty2Name; }
            set { if (_customDuty2Name != value) { _customDuty2Name = value; this.RaisePropertyChanged("CustomDuty2Name"); } }
        }
        private string _customDuty3Name = "Platform";
        [DefaultValue("")]
        public string CustomDuty3Name
        {
            get { return _customDuty3Name; }
            set { if (_customDuty3Name != value) { _customDuty3Name = value; this.RaisePropertyChanged("CustomDuty3Name"); } }
        }
        private string _customDuty4Name = "Custom";
        [DefaultValue("")]
        public string CustomDuty4Name
        {
            get { return _customDuty4Name; }
            set { if (_customDuty4Name != value) { _customDuty4Name = value; this.RaisePropertyChanged("CustomDuty4Name"); } }
        }
        /// <summary>
        /// The person information label and the four spiritual labels follow the same pattern, each
        /// starting with its own numbered text.
        /// </summary>
        private string _customPersonInformation1 = "Custom Information";
        [DefaultValue("")]
        public string CustomPersonInformation1
        {
            get { return _customPersonInformation1; }
            set { if (_customPersonInformation1 != value) { _customPersonInformation1 = value; this.RaisePropertyChanged("CustomPersonInformation1"); } }
        }
        private string _customPersonSpiritual1 = "Custom Spiritual 1";
        [DefaultValue("")]
        public string CustomPersonSpiritual1
        {
            get { return _customPersonSpiritual1; }
            set { if (_customPersonSpiritual1 != value) { _customPersonSpiritual1 = value; this.RaisePropertyChanged("CustomPersonSpiritual1"); } }
        }
        private string _customPersonSpiritual2 = "Custom Spiritual 2";
        [DefaultValue("")]
        public string CustomPersonSpiritual2
        {
            get { return _customPersonSpiritual2; }
            set { if (_customPersonSpiritual2 != value) { _customPersonSpiritual2 = value; this.RaisePropertyChanged("CustomPersonSpiritual2"); } }
        }
        private string _customPersonSpiritual3 = "Custom Spiritual 3";
        [DefaultValue("")]
        public string CustomPersonSpiritual3
        {
            get { return _customPersonSpiritual3; }
            set { if (_customPersonSpiritual3 != value) { _customPersonSpiritual3 = value; this.RaisePropertyChanged("CustomPersonSpiritual3"); } }
        }
        private string _customPersonSpiritual4 = "Custom Spiritual 4";
        [DefaultValue("")]
        public string CustomPersonSpiritual4
        {
            get { return _customPersonSpiritual4; }
            set { if (_customPersonSpiritual4 != value) { _customPersonSpiritual4 = value; this.RaisePropertyChanged("CustomPersonSpiritual4"); } }
        }
        /// <summary>
        /// The only string in this group that starts empty, matching its DefaultValue attribute.
        /// </summary>
        private string _publicTalkNotes = "";
        [DefaultValue("")]
        public string PublicTalkNotes
        {
            get { return _publicTalkNotes; }
            set { if (_publicTalkNotes != value) { _publicTalkNotes = value; this.RaisePropertyChanged("PublicTalkNotes"); } }
        }
    }

    /// <summary>
    /// Represents one announcement: a date, a title, body text, an optional attachment described by
    /// its name, local path, storage folder and storage name, and a link. All string fields start
    /// empty, so a new announcement has no attachment until those fields are set.
    /// </summary>
    public class CongregationAnnouncementOLD : ObservableObject
    {
        /// <summary>
        /// An int auto-property without notification, unlike the string ID of the congregation
        /// model, so bound views are not told when it changes.
        /// </summary>
        public int ID { get; set; }
        /// <summary>
        /// Has no initializer, so Date starts at DateTime.MinValue, midnight on 1 January of year
        /// 1, until it is assigned.
        /// </summary>
        private DateTime _date;
        public DateTime Date
        {
            get { return _date; }
            // DateTime compares the date and the time together, so changing only the time of day
            // still raises a notification.
            set { if (_date != value) { _date = value; this.RaisePropertyChanged("Date"); } }
        }
        private string _title = "";
        [DefaultValue("")]
        public string Title
        {
            get { return _title; }
            set { if (_title != value) { _title = value; this.RaisePropertyChanged("Title"); } }
        }
        /// <summary>
        /// The body text is one free-form string with no length limit checked here.
        /// </summary>
        private string _announcement = "";
        [DefaultValue("")]
        public string Announcement
        {
            get { return _announcement; }
            set { if (_announcement != value) { _announcement = value; this.RaisePropertyChanged("Announcement"); } }
        }
        private string _attachmentName = "";
        [DefaultValue("")]
        public string AttachmentName
        {
            get { return _attachmentName; }
            set { if (_attachmentName != value) { _attachmentName = value; this.RaisePropertyChanged("AttachmentName"); } }
        }
        /// <summary>
        /// The local path, storage folder and storage name are separate strings, and setting one
        /// does not update the others. Callers that move or replace an attachment must keep all
        /// three consistent themselves.
        /// </summary>
        private string _attachmentLocalPath = "";
        [DefaultValue("")]
        public string AttachmentLocalPath
        {
            get { return _attachmentLocalPath; }
            set { if (_attachmentLocalPath != value) { _attachmentLocalPath = value; this.RaisePropertyChanged("AttachmentLocalPath"); } }
        }
        private string _attachmentStorageFolder = "";
        [DefaultValue("")]
        public string AttachmentStorageFolder
        {
            get { return _attachmentStorageFolder; }
            set { if (_attachmentStorageFolder != value) { _attachmentStorageFolder = value; this.RaisePropertyChanged("AttachmentStorageFolder"); } }
        }
        private string _attachmentStorageName = "";
        [DefaultValue("")]
        public string AttachmentStorageName
        {
            get { return _attachmentStorageName; }
            set { if (_attachmentStorageName != value) { _attachmentStorageName = value; this.RaisePropertyChanged("AttachmentStorageName"); } }
        }
        /// <summary>
        /// Starts empty and is stored without any URL check.
        /// </summary>
        private string _link = "";
        [DefaultValue("")]
        public string Link
        {
            get { return _link; }
            set { if (_link != value) { _link = value; this.RaisePropertyChanged("Link"); } }
        }
    }
}
