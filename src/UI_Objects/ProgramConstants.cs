/*
 * Holds the program's shared settings as static members: version strings, prices, timing and
 * retention limits, folder and file locations, remote addresses, payment links keyed by payment
 * type, and colour themes. Values are set once, in declaration order, before first use. That order
 * matters: the remote addresses read DATA_FORMAT_VERSION and MAPS_FOLDER reads MY_DATA_FOLDER, so
 * both sources must stay above their users, or the users are built from null. Most folder paths
 * end in a backslash so a bare file-name constant can be appended directly. Most members are
 * readonly, but the two record-keeping dates and the payment-link dictionary can be reassigned or
 * changed by any caller.
 */
using System;

namespace JW_Scheduler.UI_Objects
{
    public static class ProgramConstants
    {
        /// <summary>
        /// Kept as a string while BUILD_VERSION is an int, so the two must be compared in different
        /// ways; IS_BETA is a separate flag and is not part of either value.
        /// </summary>
        public static readonly string PROGRAM_VERSION = "6.3";
        public static readonly int BUILD_VERSION = 1220;
        public static readonly bool IS_BETA = false;
        /// <summary>
        /// Version values padded with leading zeros stay strings, so "005" keeps its three
        /// characters; at a fixed width, ordinal string order matches numeric order.
        /// </summary>
        public static readonly string DATA_VERSION = "005";
        public static readonly string SCHEDULE_VERSION = "20221005";
        /// <summary>
        /// One compiled pattern shared by all callers. It accepts exactly three groups of three
        /// digits joined by hyphens: "123-456-789" matches, while "123456789", "12-345-6789" and
        /// text with surrounding spaces do not.
        /// </summary>
        public static readonly System.Text.RegularExpressions.Regex CONGREGATION_ID_REGEX = new System.Text.RegularExpressions.Regex("^([0-9]{3}-[0-9]{3}-[0-9]{3})$");

        /// <summary>
        /// Every versioned remote address below is built from this value when the class is set up,
        /// so a change here moves all of those addresses to a new path segment; it must stay
        /// declared above them.
        /// </summary>
        public static readonly string DATA_FORMAT_VERSION = "003";
        /// <summary>
        /// Each plan has a USD amount and a separately stored AUD amount; nothing here converts
        /// between them, so a price change means editing both currencies.
        /// </summary>
        public static readonly double INDIVIDUAL_COST_USD = 11;
        public static readonly double CONGREGATION_STANDARD_COST_USD = 30;
        public static readonly double CONGREGATION_PREMIUM_COST_USD = 40;
        public static readonly double INDIVIDUAL_COST_AUD = 15.50;
        public static readonly double CONGREGATION_STANDARD_COST_AUD = 42.50;
        public static readonly double CONGREGATION_PREMIUM_COST_AUD = 56.50;
        /// <summary>
        /// Same three tiers as the prices above, each again held in both currencies.
        /// </summary>
        public static readonly double INDIVIDUAL_LFM_COST_USD = 2;
        public static readonly double CONGREGATION_STANDARD_LFM_COST_USD = 6;
        public static readonly double CONGREGATION_PREMIUM_LFM_COST_USD = 8;
        public static readonly double INDIVIDUAL_LFM_COST_AUD = 2.50;
        public static readonly double CONGREGATION_STANDARD_LFM_COST_AUD = 8.50;
        public static readonly double CONGREGATION_PREMIUM_LFM_COST_AUD = 11;

        /// <summary>
        /// Whole days and minutes; the units are fixed only by the names, so callers must convert
        /// with the matching TimeSpan unit.
        /// </summary>
        public static readonly int TRIAL_PERIOD_DAYS = 60;
        public static readonly int LEFT_OPEN_WARNING_MINUTES = 60;
        /// <summary>
        /// Two separate delays in seconds; changing one does not affect the other.
        /// </summary>
        public static readonly int WRITE_TO_FILE_DELAY_SECONDS = 4;
        public static readonly int SEND_SHARING_DATA_DELAY_SECONDS = 10;
        /// <summary>
        /// A count of backups, not days.
        /// </summary>
        public static readonly int BACKUPS_TO_KEEP = 40;
        /// <summary>
        /// No unit is stated in the shown code; a caller compares against this number as it stands.
        /// </summary>
        public static readonly int LOCAL_DOWNLOAD_LOG_MAX_SIZE = 300000;

        /// <summary>
        /// Two characters, so a split on this value must use the whole string and not a single
        /// char.
        /// </summary>
        public static readonly string TOKEN_DELIMITER = "||";
        public static readonly string TOKEN_IV = "CHANGEME";

        /// <summary>
        /// The local application-data path comes back without a trailing separator, hence the
        /// leading backslash; the trailing one lets file names be appended.
        /// </summary>
        public static readonly string JW_SCHEDULER_FOLDER = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\PRILARIX Scheduler\";
        /// <summary>
        /// The application base directory normally ends with a separator already, so the folder and
        /// file names built from it add none.
        /// </summary>
        public static readonly string PROGRAM_DATA_FOLDER = AppDomain.CurrentDomain.BaseDirectory + @"ProgramData\";
        public static readonly string CONFIG_FILE = AppDomain.CurrentDomain.BaseDirectory + "Config.json";
        public static readonly string NEW_VERSION_OVERVIEW_FILE = AppDomain.CurrentDomain.BaseDirectory + "NEW_VERSION_OVERVIEW.html";
        public static readonly string NEW_VERSION_IMPORTANT_INFORMATION_FILE = AppDomain.CurrentDomain.BaseDirectory + "NEW_VERSION_IMPORTANT_INFORMATION.html";
        public static readonly string NEW_VERSION_INFORMATION_FILE = AppDomain.CurrentDomain.BaseDirectory + "NEW_VERSION_INFORMATION.html";
        public static readonly string REFUND_POLICY_FILENAME = AppDomain.CurrentDomain.BaseDirectory + "REFUND_POLICY.rtf";
        public static readonly string LICENSE_AGREEMENT_FILENAME = AppDomain.CurrentDomain.BaseDirectory + "LICENSE_AGREEMENT.rtf";
        public static readonly string PRIVACY_POLICY_FILENAME = AppDomain.CurrentDomain.BaseDirectory + "PRIVACY_POLICY.rtf";
        public static readonly string FONT_AWESOME_FILE = AppDomain.CurrentDomain.BaseDirectory + @"FontAwesomeSvg.solid.json";
        public static readonly string SEVEN_ZIP = AppDomain.CurrentDomain.BaseDirectory + @"7za.exe";
        /// <summary>
        /// This and the other per-user folders below repeat the full root instead of building on
        /// JW_SCHEDULER_FOLDER, so changing the root means editing each line.
        /// </summary>
        public static readonly string MEETING_DATA_FOLDER = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\PRILARIX Scheduler\MeetingData\";
        /// <summary>
        /// Points inside MEETING_DATA_FOLDER but is spelled out in full, so it does not follow a
        /// change to that folder.
        /// </summary>
        public static readonly string MIDWEEK_MEETING_DATA_STRUCTURES_FILE = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\PRILARIX Scheduler\MeetingData\E\MidweekMeetingDataStructures.json";
        public static readonly string IMPORTED_MEETING_DATA_FOLDER = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\PRILARIX Scheduler\ImportedMeetingData\";
        /// <summary>
        /// Mirrors the layout of the meeting-data file above under a separate imported-data root.
        /// </summary>
        public static readonly string IMPORTED_MIDWEEK_MEETING_DATA_STRUCTURES_FILE = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\PRILARIX Scheduler\ImportedMeetingData\E\MidweekMeetingDataStructures.json";
        public static readonly string MY_DATA_FOLDER = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\PRILARIX Scheduler\MyData\";
        public static readonly string TEMPLATES_FOLDER = AppDomain.CurrentDomain.BaseDirectory + @"Templates\";
        public static readonly string MY_TEMPLATES_FOLDER = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\PRILARIX Scheduler\MyTemplates\";
        public static readonly string UPDATES_FOLDER = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\PRILARIX Scheduler\Updates\";
        public static readonly string BACKUP_FOLDER = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\PRILARIX Scheduler\Backups\";
        public static readonly string LOG_FOLDER = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\PRILARIX Scheduler\Logs\";
        public static readonly string SHARING_LOG_FOLDER = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\PRILARIX Scheduler\SharingLogs\";
        public static readonly string ATTACHMENTS_FOLDER = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\PRILARIX Scheduler\Attachments\";
        /// <summary>
        /// The one folder built from another constant here; it depends on MY_DATA_FOLDER being set
        /// first, which declaration order ensures.
        /// </summary>
        public static readonly string MAPS_FOLDER = MY_DATA_FOLDER + @"Maps\";

        /// <summary>
        /// These sit under a different root folder from JW_SCHEDULER_FOLDER, so code that reads
        /// them never touches the current data tree.
        /// </summary>
        public static readonly string OLD_CLM_DATA_FOLDER = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\PRILARIX CLM Scheduler\";
        public static readonly string OLD_MY_DATA_FOLDER = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\PRILARIX CLM Scheduler\MyData\";
        public static readonly string OLD_MY_DATA_MEMBERS_FOLDER = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\PRILARIX CLM Scheduler\MyData\Persons\";
        public static readonly string OLD_MY_DATA_SCHEDULE_FOLDER = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\PRILARIX CLM Scheduler\MyData\Schedules\";
        public static readonly string OLD_BACKUP_FOLDER = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\PRILARIX CLM Scheduler\Backups\";
        /// <summary>
        /// Uses the roaming ApplicationData folder, while every other per-user folder here uses
        /// LocalApplicationData.
        /// </summary>
        public static readonly string CLM_EXPLORER_FOLDER = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\CLM Explorer\Data\";

        /// <summary>
        /// A fixed absolute path with no trailing backslash, unlike the other folders, so callers
        /// must add a separator before a file name.
        /// </summary>
        public static readonly string TSWIN_DATA_FOLDER = @"C:\Tswin";

        /// <summary>
        /// Bare file names with no folder; a caller joins them to one of the folder constants
        /// above.
        /// </summary>
        public static readonly string PROGRAM_UI_FILENAME = "ProgramUI.xml";
        public static readonly string STUDY_NUMBERS_FILENAME = "StudyNumbers.xml";
        public static readonly string LITERATURE_ITEMS_PRELOADED_FILENAME = "Literature.xml";
        public static readonly string OUTLINES_FILENAME = "Outlines.xml";
        public static readonly string TIPS_FILENAME = "Tips.xml";
        public static readonly string REGION_DATA_FILENAME = "RegionData.txt";
        public static readonly string LANGUAGES_FILENAME = "Languages.xml";
        public static readonly string WHATS_NEW_FILENAME = "WhatsNewMessage.txt";
        public static readonly string SERVER_MESSAGE_FILENAME = "ServerMessage.txt";
        public static readonly string CONGREGATION_FILENAME = "Congregation.json";
        /// <summary>
        /// Many file names come in pairs that differ only by a trailing "1" before the extension.
        /// Some have no pair (Documents, TerritoryTypes, LiteratureItems), and OtherGroups, Devices
        /// and Settings appear here only in the "1" form.
        /// </summary>
        public static readonly string CONGREGATION_NEW_FILENAME = "Congregation1.json";
        public static readonly string CONGREGATION_EVENTS_FILENAME = "Events.json";
        public static readonly string CONGREGATION_EVENTS_NEW_FILENAME = "Events1.json";
        public static readonly string CONGREGATION_ANNOUNCEMENTS_FILENAME = "Announcements.json";
        public static readonly string CONGREGATION_ANNOUNCEMENTS_NEW_FILENAME = "Announcements1.json";
        public static readonly string CONGREGATION_DOCUMENTS_FILENAME = "Documents.json";
        public static readonly string CONGREGATION_FIELD_SERVICE_REPORTS_FILENAME = "FSR.json";
        public static readonly string CONGREGATION_FIELD_SERVICE_REPORTS_NEW_FILENAME = "FSR1.json";
        public static readonly string FIELD_SERVICE_GROUPS_FILENAME = "FSGroups.json";
        public static readonly string FIELD_SERVICE_GROUPS_NEW_FILENAME = "FSGroups1.json";
        public static readonly string OTHER_GROUPS_NEW_FILENAME = "OtherGroups1.json";

        public static readonly string MEETING_ATTENDANCE_RECORDS_FILENAME = "MeetingAttendanceRecords.json";
        public static readonly string MEETING_ATTENDANCE_RECORDS_NEW_FILENAME = "MeetingAttendanceRecords1.json";

        public static readonly string CIRCUITS_FILENAME = "Circuits.json";
        public static readonly string CIRCUITS_NEW_FILENAME = "Circuits1.json";
        public static readonly string PUBLIC_SPEAKER_CONGREGATIONS_FILENAME = "PublicSpeakerCongregations.json";
        public static readonly string PUBLIC_SPEAKER_CONGREGATIONS_NEW_FILENAME = "PublicSpeakerCongregations1.json";
        public static readonly string PUBLIC_SPEAKERS_FILENAME = "PublicSpeakers.json";
        public static readonly string PUBLIC_SPEAKERS_NEW_FILENAME = "PublicSpeakers1.json";
        public static readonly string PUBLIC_SPEAKER_REQUESTS_FILENAME = "PublicSpeakerRequests.json";
        public static readonly string PUBLIC_SPEAKER_REQUESTS_NEW_FILENAME = "PublicSpeakerRequests1.json";
        public static readonly string TERRITORY_AREAS_FILENAME = "TerritoryAreas.json";
        public static readonly string TERRITORY_AREAS_NEW_FILENAME = "TerritoryAreas1.json";
        public static readonly string TERRITORY_TYPES_FILENAME = "TerritoryTypes.json";
        public static readonly string TERRITORIES_FILENAME = "Territories.json";
        public static readonly string TERRITORIES_NEW_FILENAME = "Territories1.json";
        public static readonly string TERRITORY_ASSIGNMENTS_FILENAME = "TerritoryAssignments.json";
        public static readonly string TERRITORY_ASSIGNMENTS_NEW_FILENAME = "TerritoryAssignments1.json";
        public static readonly string LITERATURE_ITEMS_FILENAME = "LiteratureItems.json";
        public static readonly string LITERATURE_REQUESTS_FILENAME = "LiteratureRequests.json";
        public static readonly string MEMBERS_FILENAME = "Members.json";
        public static readonly string MEMBERS_NEW_FILENAME = "Members1.json";
        public static readonly string MEMBERS_TO_DELETE_FILENAME = "MembersToDelete.json";
        public static readonly string UNAVAILABLE_PERIODS_FILENAME = "UnavailablePeriods.json";
        public static readonly string UNAVAILABLE_PERIODS_NEW_FILENAME = "UnavailablePeriods1.json";
        public static readonly string EMERGENCY_CONTACTS_FILENAME = "EmergencyContacts.json";
        public static readonly string EMERGENCY_CONTACTS_NEW_FILENAME = "EmergencyContacts1.json";
        public static readonly string FAMILIES_FILENAME = "Families.json";
        public static readonly string FAMILIES_NEW_FILENAME = "Families1.json";
        /// <summary>
        /// Some stored names are short forms of the field names (PRC, FSR, FS), so searching the
        /// disk needs the value, not the field name.
        /// </summary>
        public static readonly string PUBLISHER_RECORD_CARDS_FILENAME = "PRC.json";
        public static readonly string PUBLISHER_REPORTS_FILENAME = "PublisherReports.json";
        public static readonly string PUBLISHER_REPORTS_NEW_FILENAME = "PublisherReports1.json";
        public static readonly string CLM_SCHEDULES_FILENAME = "CLMSchedules.json";
        public static readonly string CLM_SCHEDULES_NEW_FILENAME = "CLMSchedules1.json";
        public static readonly string CLM_ASSIGNMENTS_FILENAME = "CLMAssignments.json";
        public static readonly string CLM_ASSIGNMENTS_NEW_FILENAME = "CLMAssignments1.json";
        public static readonly string PT_ASSIGNMENTS_FILENAME = "PTAssignments.json";
        public static readonly string ASSIGNMENTS_FILENAME = "Assignments.json";
        public static readonly string ASSIGNMENTS_NEW_FILENAME = "Assignments1.json";
        public static readonly string DUTIES_SCHEDULES_FILENAME = "DutiesSchedules.json";
        public static readonly string DUTIES_FILENAME = "Duties.json";
        public static readonly string DUTIES_NEW_FILENAME = "Duties1.json";
        public static readonly string FIELD_SERVICE_LOCATIONS_FILENAME = "FSLocations.json";
        public static readonly string FIELD_SERVICE_LOCATIONS_NEW_FILENAME = "FSLocations1.json";
        public static readonly string FIELD_SERVICE_MEETINGS_FILENAME = "FSMeetings.json";
        public static readonly string FIELD_SERVICE_MEETINGS_NEW_FILENAME = "FSMeetings1.json";
        public static readonly string FIELD_SERVICE_TEMPLATES_FILENAME = "FSTemplates.json";
        public static readonly string FIELD_SERVICE_TEMPLATES_NEW_FILENAME = "FSTemplates1.json";
        public static readonly string PUBLIC_WITNESSING_LOCATIONS_FILENAME = "PublicWitnessingLocations.json";
        public static readonly string PUBLIC_WITNESSING_RESERVATIONS_FILENAME = "PublicWitnessingReservations.json";
        public static readonly string MAINTENANCE_TASKS_FILENAME = "MaintenanceTasks.json";
        public static readonly string MAINTENANCE_TASK_CATEGORIES_FILENAME = "MaintenanceTaskCategories.json";
        public static readonly string CO_VISIT_ACTIVITIES_FILENAME = "COVisitActivities.json";
        public static readonly string CO_VISIT_ACTIVITIES_NEW_FILENAME = "COVisitActivities1.json";

        /// <summary>
        /// Exists only as the "1" name; no unnumbered counterpart is declared.
        /// </summary>
        public static readonly string DEVICES_NEW_FILENAME = "Devices1.json";

        public static readonly string EMAIL_TEMPLATES_FILENAME = "EmailTemplates.json";
        public static readonly string EMAIL_TEMPLATES_NEW_FILENAME = "EmailTemplates1.json";

        public static readonly string CUSTOM_TASKS_FILENAME = "CustomTasks.json";
        public static readonly string WEEKEND_SCHEDULES_FILENAME = "WeekendSchedules.json";
        /// <summary>
        /// Used as spelled; the stored name is "FSSchedules.json".
        /// </summary>
        public static readonly string FIELS_SERVICE_SCHEDULES_FILENAME = "FSSchedules.json";

        public static readonly string EXPORT_PUBLIC_SPEAKER_CONGREGATIONS_FILENAME = "ExportPublicSpeakerCongregations.json";
        public static readonly string EXPORT_PUBLIC_SPEAKERS_FILENAME = "ExportPublicSpeakers.json";

        /// <summary>
        /// The field names say Member while the files are named Person, as with
        /// SHARED_MEMBERS_FILENAME below.
        /// </summary>
        public static readonly string TRANSFER_MEMBER_FILENAME = "TransferPerson.json";
        public static readonly string TRANSFER_PUBLISHER_REPORTS_FILENAME = "TransferPublisherReports.json";

        public static readonly string SHARED_MEMBERS_FILENAME = "SharedPersons.json";
        public static readonly string LAST_UPDATED_RECORD_FILENAME = "LastUpdatedRecord.json";

        /// <summary>
        /// Plain-text logs, unlike the JSON data files around them.
        /// </summary>
        public static readonly string PT_SHARING_LOG_FILENAME = "PTSharingLog.txt";
        public static readonly string EMAIL_SEND_LOG_FILENAME = "EmailSendLog.txt";
        public static readonly string APP_NOTIFICATIONS_LOG_FILENAME = "AppNotificationsLog.txt";

        public static readonly string REGISTRATION_KEY_FILENAME = "RegistrationKey.json";
        public static readonly string SETTINGS_NEW_FILENAME = "Settings1.json";
        public static readonly string USER_ACCESS_FILENAME = "UserAccess.json";
        public static readonly string LAST_TRANSACTION_ID_FILENAME = "transactionID.json";
        public static readonly string SHARED_DATA_TO_SEND_FILENAME = "SharedDataToSend.json";
        public static readonly string APP_DATA_FILENAME = "AppData.json";

        public static readonly string MAPS_TO_UPLOAD_FILENAME = "MapsToUpload.json";
        public static readonly string MAPS_TO_DELETE_FILENAME = "MapsToDelete.json";
        public static readonly string MAPS_TO_DOWNLOAD_FILENAME = "MapsToDownload.json";

        /// <summary>
        /// A file name only; the folder it is saved in is chosen by the caller, and UPDATES_FOLDER
        /// is a likely partner.
        /// </summary>
        public static readonly string NEW_UPDATE_FILENAME = "PRILARIX-Scheduler-Update.exe";

        public static readonly string EMAIL1_NAME = "Email1.dat";
        public static readonly string EMAIL2_NAME = "Email2.dat";

        /// <summary>
        /// Built once from DATA_FORMAT_VERSION, so with "003" every address in this group ends up
        /// under a "003" path segment; the beta variants differ only by a prefix on the file name.
        /// </summary>
        public static readonly string VERSIONS_URL = "http://www.app-updates.example/releases/" + DATA_FORMAT_VERSION + "/Versions.txt";
        public static readonly string NEW_VERSION_OVERVIEW_URL = "http://www.app-updates.example/releases/" + DATA_FORMAT_VERSION + "/NEW_VERSION_OVERVIEW.html";
        public static readonly string NEW_VERSION_IMPORTANT_INFORMATION_URL = "http://www.app-updates.example/releases/" + DATA_FORMAT_VERSION + "/NEW_VERSION_IMPORTANT_INFORMATION.html";
        public static readonly string NEW_VERSION_INFORMATION_URL = "http://www.app-updates.example/releases/" + DATA_FORMAT_VERSION + "/NEW_VERSION_INFORMATION.html";
        public static readonly string BETA_NEW_VERSION_OVERVIEW_URL = "http://www.app-updates.example/releases/" + DATA_FORMAT_VERSION + "/BETA_NEW_VERSION_OVERVIEW.html";
        public static readonly string BETA_NEW_VERSION_IMPORTANT_INFORMATION_URL = "http://www.app-updates.example/releases/" + DATA_FORMAT_VERSION + "/BETA_NEW_VERSION_IMPORTANT_INFORMATION.html";
        public static readonly string BETA_NEW_VERSION_INFORMATION_URL = "http://www.app-updates.example/releases/" + DATA_FORMAT_VERSION + "/BETA_NEW_VERSION_INFORMATION.html";
        /// <summary>
        /// Base addresses ending in a slash, so a caller appends a relative file name such as the
        /// ProgramData names above.
        /// </summary>
        public static readonly string PROGRAM_REMOTE_DATA_URL = "http://www.app-updates.example/releases/" + DATA_FORMAT_VERSION + "/ProgramData/";
        public static readonly string MEETING_REMOTE_DATA_URL = "http://www.app-updates.example/releases/" + DATA_FORMAT_VERSION + "/MeetingData/";
        /// <summary>
        /// Carries no version segment, so every data format version shares the same translations
        /// location.
        /// </summary>
        public static readonly string LANGUAGE_FILE_DATA_URL = "http://www.app-updates.example/releases/Translations/";
        /// <summary>
        /// Pages opened for the user rather than files the program parses.
        /// </summary>
        public static readonly string HELP_URL = "https://app-updates.example/Support/";
        public static readonly string DOWNLOAD_URL = "https://app-updates.example/download-app/";
        public static readonly string REGISTER_URL = "https://app-updates.example/register/";
        /// <summary>
        /// The stable and beta update downloads are two separate fixed addresses; IS_BETA is not
        /// read here to choose between them.
        /// </summary>
        public static readonly string UPDATE_FILE_URL = "https://app-updates.example/download/1998/";
        public static readonly string BETA_UPDATE_FILE_URL = "https://app-updates.example/download/3886/";
        public static readonly string CONFIG = "CONFIG_KEY_PLACEHOLDER";
        public static readonly string GET_LOCATION_URL = "https://api.ipdata.co?api-key=IPDATA_API_KEY_PLACEHOLDER";

        /// <summary>
        /// Port 587 is the standard mail-submission port, which is normally used with STARTTLS
        /// rather than an implicit TLS connection.
        /// </summary>
        public static readonly string GOOGLE_SMTP_SERVER = "smtp.gmail.com";
        public static readonly int GOOGLE_SMTP_PORT = 587;

        /// <summary>
        /// A get-only property holding a string, so a caller that needs a number has to parse it.
        /// </summary>
        public static string TOP_BAR_HEIGHT { get; } = "34";

        /// <summary>
        /// Worked once, when the class is set up, and not readonly, so it stays fixed for the whole
        /// run unless reassigned. The range starts on 1 September: in a month before September of
        /// year Y it is 1 September of Y-2; from September on it is 1 September of Y-1. For
        /// example, month 3 gives Y-2, and month 10 gives Y-1.
        /// </summary>
        public static DateTime PUBLISHER_RECORD_KEEP_START_DATE = DateTime.Now.Month < 9 ? new DateTime(DateTime.Now.Year - 2, 9, 1) : new DateTime(DateTime.Now.Year - 1, 9, 1);
        /// <summary>
        /// Paired with the start above and split on the same month test: before September of year Y
        /// the end is 1 August of Y, and from September on it is 1 August of Y+1. The window
        /// therefore always spans 23 months from one 1 September to a 1 August.
        /// </summary>
        public static DateTime PUBLISHER_RECORD_KEEP_END_DATE = DateTime.Now.Month < 9 ? new DateTime(DateTime.Now.Year, 8, 1) : new DateTime(DateTime.Now.Year + 1, 8, 1);

        /// <summary>
        /// Maps each AUD payment type to its checkout link, with 16 entries. Lookup through the
        /// indexer throws KeyNotFoundException for any type not listed, so TryGetValue is the safe
        /// choice for non-AUD types. A repeated key in this initializer would throw during class
        /// setup and make the whole class unusable, and the field is not readonly, so callers can
        /// replace or change it.
        /// </summary>
        public static System.Collections.Generic.Dictionary<Enums.PaymentTypes, string> AUD_PAYMENT_LINKS = new System.Collections.Generic.Dictionary<Enums.PaymentTypes, string>()
        {
            {Enums.PaymentTypes.IndividualAUD,    "https://square.link/u/PAYMENT_LINK_01"},

            {Enums.PaymentTypes.IndividualLFMAUD,    "https://square.link/u/PAYMENT_LINK_02"},

            {Enums.PaymentTypes.IndividualToCongregationStandardPeriod1AUD,  "https://square.link/u/PAYMENT_LINK_03"},
            {Enums.PaymentTypes.IndividualToCongregationStandardPeriod2AUD,  "https://square.link/u/PAYMENT_LINK_04"},
            {Enums.PaymentTypes.IndividualToCongregationStandardPeriod3AUD,  "https://square.link/u/PAYMENT_LINK_05"},

            {Enums.PaymentTypes.IndividualToCongregationPremiumPeriod1AUD, "https://square.link/u/PAYMENT_LINK_06"},
            {Enums.PaymentTypes.IndividualToCongregationPremiumPeriod2AUD, "https://square.link/u/PAYMENT_LINK_07"},
            {Enums.PaymentTypes.IndividualToCongregationPremiumPeriod3AUD, "https://square.link/u/PAYMENT_LINK_08"},

            {Enums.PaymentTypes.CongregationStandardAUD,  "https://square.link/u/PAYMENT_LINK_09"},

            {Enums.PaymentTypes.CongregationStandardLFMAUD,  "https://square.link/u/PAYMENT_LINK_10"},

            {Enums.PaymentTypes.CongregationStandardToPremiumPeriod1AUD,  "https://square.link/u/PAYMENT_LINK_11"},
            {Enums.PaymentTypes.CongregationStandardToPremiumPeriod2AUD,  "https://square.link/u/PAYMENT_LINK_12"},
            {Enums.PaymentTypes.CongregationStandardToPremiumPeriod3AUD,  "https://square.link/u/PAYMENT_LINK_13"},

            {Enums.PaymentTypes.CongregationPremiumAUD, "https://square.link/u/PAYMENT_LINK_14"},
            {Enums.PaymentTypes.CongregationPremium2YearsAUD, "https://square.link/u/PAYMENT_LINK_15"},

            {Enums.PaymentTypes.CongregationPremiumLFMAUD, "https://square.link/u/PAYMENT_LINK_16"},
        };

        /// <summary>
        /// Twelve rows of six colour strings, read by index position, so the order within a row
        /// matters. The first six rows use a different colour in the fifth slot; the last six
        /// repeat the first slot there and otherwise match the first group, except the purple row,
        /// whose first colour also differs. The sixth slot is the same red in every row except the
        /// two orange rows.
        /// </summary>
        public static readonly System.Collections.Generic.List<string[]> THEMES = new System.Collections.Generic.List<string[]>()
        {
            new string[]{"#328FC4", "#ebf4f9", "#add2e7", "#236489", "#4FD0D5", "#e62300"},
            new string[]{"#6b5094", "#f0eef4", "#c4b9d4", "#4b3868", "#8d5094", "#e62300"},
            new string[]{"#337333", "#ebf1eb", "#adc7ad", "#245124", "#699E16", "#e62300"},
            new string[]{"#34818C", "#ebf2f4", "#aecdd1", "#245a62", "#41AF72", "#e62300"},
            new string[]{"#5b6979", "#eff0f2", "#bdc3c9", "#404a55", "#6d82a1", "#e62300"},
            new string[]{"#f39309", "#fef4e6", "#fad49d", "#aa6706", "#F1C809", "#2566e8"},

            new string[]{"#328FC4", "#ebf4f9", "#add2e7", "#236489", "#328FC4", "#e62300"},
            new string[]{"#5b3c88", "#f0eef4", "#c4b9d4", "#4b3868", "#5b3c88", "#e62300"},
            new string[]{"#337333", "#ebf1eb", "#adc7ad", "#245124", "#337333", "#e62300"},
            new string[]{"#34818C", "#ebf2f4", "#aecdd1", "#245a62", "#34818C", "#e62300"},
            new string[]{"#5b6979", "#eff0f2", "#bdc3c9", "#404a55", "#5b6979", "#e62300"},
            new string[]{"#f39309", "#fef4e6", "#fad49d", "#aa6706", "#f39309", "#2566e8"},
        };
    }
}
