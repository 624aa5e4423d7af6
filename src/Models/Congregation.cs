/*
 * Keeps one congregation's settings in a bindable model. Most values sit in a private field behind
 * a property whose setter compares the incoming value with the stored one and, only when they
 * differ, stores it and then calls the inherited RaisePropertyChanged with the property's name.
 * Newtonsoft.Json attributes give almost every property a short JSON key such as "a", "cj" or
 * "dx1". JsonIgnore keeps IsDeleted and the two HasCustomPublicTalksLocal flags out of the JSON.
 * Field initializers set the defaults, which stay in place for any key missing from JSON being
 * read. No setter validates or normalizes what it receives.
 */
using MicroMvvm;
using Newtonsoft.Json;
using System;

namespace JW_Scheduler.Models
{
    /// <summary>
    /// Current congregation.
    /// </summary>
    public class Congregation : ObservableObject
    {
        #region Key

        /// <summary>
        /// A new instance has ID equal to the empty string until something assigns it. The setter
        /// compares strings by value, so assigning an equal but separate string instance raises
        /// nothing.
        /// </summary>
        string _id = "";
        /// <summary>
        /// Database identifier.
        /// </summary>
        public string ID
        {
            // This property has no JsonProperty attribute, so Newtonsoft reads and writes it under
            // its own name, "ID", not under a short key like most of the others.
            get { return _id; }
            // Newtonsoft fills properties through their setters when reading JSON, after the
            // constructor has run the field initializers. Every value read that differs from its
            // default therefore passes through this compare and the RaisePropertyChanged call,
            // before any handler attached afterwards exists.
            set
            {
                // Every backed setter in the class uses this compare-then-assign pattern.
                // Assigning the current value does nothing, so repeated writes from bindings or
                // from deserialization do not call RaisePropertyChanged.
                if (_id != value)
                {
                    _id = value;
                    // This is called after the field is updated, so a handler that reads ID back
                    // sees the new value. The name is a string literal and must match the property
                    // name exactly; a handler filtering on "ID" would miss a change announced
                    // under any other text.
                    RaisePropertyChanged("ID");
                }
            }
        }

        /// <summary>
        /// JsonIgnore drops IsDeleted from both writing and reading, so a deserialized instance
        /// always starts with false. It is an auto-property, so assigning it never calls
        /// RaisePropertyChanged.
        /// </summary>
        [JsonIgnore]
        public bool IsDeleted { get; set; }

        /// <summary>
        /// This value is written under "ts". It is also an auto-property, so assigning it calls no
        /// RaisePropertyChanged, and a new instance holds 0 until it is set.
        /// </summary>
        [JsonProperty(PropertyName = "ts")]
        public long Timestamp { get; set; }
        #endregion

        #region Details

        /// <summary>
        /// Name uses key "a". If a key in this class changes, JSON written under the old key no
        /// longer maps to that property, which then keeps its initializer value after reading.
        /// </summary>
        string _name = "";
        /// <summary>
        /// Name of congregation.
        /// </summary>
        [JsonProperty(PropertyName = "a")]
        public string Name
        {
            get { return _name; }
            set
            {
                if (_name != value)
                {
                    // Null over the empty default counts as a change because null != "". The
                    // property then returns null; nothing here maps it back to an empty string.
                    _name = value;
                    RaisePropertyChanged("Name");
                }
            }
        }

        /// <summary>
        /// DefaultValue("") only matters when the serializer settings use DefaultValueHandling
        /// Ignore or Populate. With the default Include setting it changes neither what is written
        /// nor what is read.
        /// </summary>
        string _number = "";
        /// <summary>
        /// Number of congregation.
        /// </summary>
        [System.ComponentModel.DefaultValue("")]
        [JsonProperty(PropertyName = "b")]
        public string Number
        {
            get { return _number; }
            set
            {
                if (_number != value)
                {
                    // Example: replacing "12345" with "12345" raises nothing, but replacing it
                    // with "012345" stores the new text and calls RaisePropertyChanged("Number").
                    _number = value;
                    RaisePropertyChanged("Number");
                }
            }
        }

        /// <summary>
        /// This starts as "E", the same value its DefaultValue attribute names, so reading JSON
        /// without key "c" leaves "E" in place.
        /// </summary>
        string _languageCode = "E";
        /// <summary>
        /// The language code for this congregation.
        /// Default is 'E' for "English".
        /// </summary>
        [System.ComponentModel.DefaultValue("E")]
        [JsonProperty(PropertyName = "c")]
        public string LanguageCode
        {
            get { return _languageCode; }
            set
            {
                // C# string inequality is ordinal and case-sensitive. Replacing "E" with "e"
                // therefore counts as a change: the new value is stored and RaisePropertyChanged
                // is called.
                if (_languageCode != value)
                {
                    _languageCode = value;
                    RaisePropertyChanged("LanguageCode");
                }
            }
        }

        /// <summary>
        /// This captures TimeZoneInfo.Local when the instance is constructed. Instances built on
        /// machines in different zones therefore start with different values until TimeZone is
        /// assigned or read from key "d".
        /// </summary>
        TimeZoneInfo _timeZone = TimeZoneInfo.Local;

        [JsonProperty(PropertyName = "d")]
        public TimeZoneInfo TimeZone
        {
            get { return _timeZone; }
            set
            {
                // The setter keeps the TimeZoneInfo reference it is given. No conversion of the
                // meeting times below happens when the zone changes; those DateTime fields stay
                // exactly as stored.
                if (_timeZone != value)
                {
                    _timeZone = value;
                    RaisePropertyChanged("TimeZone");
                }
            }
        }

        /// <summary>
        /// There is no initializer, so this starts as default(DayOfWeek), which is Sunday (0). The
        /// midweek day further down starts at Wednesday instead.
        /// </summary>
        DayOfWeek _weekendMeetingDay;
        /// <summary>
        /// The day that the weekend meeting is held.
        /// </summary>
        [JsonProperty(PropertyName = "cj")]
        public DayOfWeek WeekendMeetingDay
        {
            get { return _weekendMeetingDay; }
            set
            {
                // DayOfWeek is an enum, so the comparison uses the underlying numbers. A cast
                // value such as (DayOfWeek)7 is not rejected and is stored like any named day.
                if (_weekendMeetingDay != value)
                {
                    _weekendMeetingDay = value;
                    RaisePropertyChanged("WeekendMeetingDay");
                }
            }
        }

        /// <summary>
        /// Convert.ToDateTime on a time-only string fills in the date part with the current date.
        /// The default is therefore 09:30 on the day the instance is created; per the summary, only
        /// the time of day is meant.
        /// </summary>
        DateTime _weekendMeetingTime = Convert.ToDateTime("09:30:00");
        /// <summary>
        /// The time that the weekend meeting is held, ignoring date.
        /// </summary>
        [JsonProperty(PropertyName = "f")]
        public DateTime WeekendMeetingTime
        {
            get { return _weekendMeetingTime; }
            set
            {
                // DateTime inequality compares ticks only. 09:30 today against 09:30 tomorrow is a
                // change, so it is stored and notified. Two values that differ only in Kind count
                // as equal and leave the field untouched.
                if (_weekendMeetingTime != value)
                {
                    _weekendMeetingTime = value;
                    RaisePropertyChanged("WeekendMeetingTime");
                }
            }
        }

        /// <summary>
        /// The initializer and DefaultValue both say Wednesday. Under DefaultValueHandling.Ignore a
        /// Wednesday value would be left out of the JSON, and this initializer would restore it on
        /// reading.
        /// </summary>
        DayOfWeek _midweekMeetingDay = DayOfWeek.Wednesday;
        /// <summary>
        /// The day that the midweek meeting is held.
        /// </summary>
        [System.ComponentModel.DefaultValue(DayOfWeek.Wednesday)]
        [JsonProperty(PropertyName = "ck")]
        public DayOfWeek MidweekMeetingDay
        {
            get { return _midweekMeetingDay; }
            set
            {
                if (_midweekMeetingDay != value)
                {
                    _midweekMeetingDay = value;
                    RaisePropertyChanged("MidweekMeetingDay");
                }
            }
        }

        /// <summary>
        /// This is 19:30 paired with the construction date, built the same way as the weekend
        /// default above.
        /// </summary>
        DateTime _midweekMeetingTime = Convert.ToDateTime("19:30:00");
        /// <summary>
        /// The time that the midweek meeting is held, ignoring date.
        /// </summary>
        [JsonProperty(PropertyName = "h")]
        public DateTime MidweekMeetingTime
        {
            get { return _midweekMeetingTime; }
            set
            {
                // The same tick comparison applies here: re-entering 19:30 taken from a different
                // date still replaces the stored value and calls RaisePropertyChanged.
                if (_midweekMeetingTime != value)
                {
                    _midweekMeetingTime = value;
                    RaisePropertyChanged("MidweekMeetingTime");
                }
            }
        }

        /// <summary>
        /// NextYear, under key "i", is an auto-property that starts at 0. Unlike the next-year day
        /// and time properties around it, assigning it calls no RaisePropertyChanged.
        /// </summary>
        [JsonProperty(PropertyName = "i")]
        public int NextYear { get; set; }

        /// <summary>
        /// This also starts at Sunday (0) because it has no initializer, mirroring the current-year
        /// weekend day.
        /// </summary>
        DayOfWeek _weekendMeetingDayNextYear;
        /// <summary>
        /// The day that the weekend meeting is held next year.
        /// </summary>
        [JsonProperty(PropertyName = "cl")]
        public DayOfWeek WeekendMeetingDayNextYear
        {
            get { return _weekendMeetingDayNextYear; }
            set
            {
                // Changing the next-year weekend day leaves WeekendMeetingDay alone. The two are
                // separate fields with separate keys, "cl" and "cj", and separate notification
                // names.
                if (_weekendMeetingDayNextYear != value)
                {
                    _weekendMeetingDayNextYear = value;
                    RaisePropertyChanged("WeekendMeetingDayNextYear");
                }
            }
        }

        /// <summary>
        /// This is a separate field with the same 09:30 default as WeekendMeetingTime. Changing the
        /// current-year time never alters this one, and changing this one never alters the
        /// current-year time.
        /// </summary>
        DateTime _weekendMeetingTimeNextYear = Convert.ToDateTime("09:30:00");
        /// <summary>
        /// The time that the weekend meeting is held next year, ignoring date.
        /// </summary>
        [JsonProperty(PropertyName = "k")]
        public DateTime WeekendMeetingTimeNextYear
        {
            get { return _weekendMeetingTimeNextYear; }
            set
            {
                if (_weekendMeetingTimeNextYear != value)
                {
                    _weekendMeetingTimeNextYear = value;
                    RaisePropertyChanged("WeekendMeetingTimeNextYear");
                }
            }
        }

        /// <summary>
        /// The four day properties use keys "cj", "ck", "cl" and "cm", and the four times use "f",
        /// "h", "k" and "m". Every key in the class must stay distinct, because Newtonsoft rejects
        /// two members mapped to one JSON name.
        /// </summary>
        DayOfWeek _midweekMeetingDayNextYear = DayOfWeek.Wednesday;
        /// <summary>
        /// The day that the midweek meeting is held next year.
        /// </summary>
        [System.ComponentModel.DefaultValue(DayOfWeek.Wednesday)]
        [JsonProperty(PropertyName = "cm")]
        public DayOfWeek MidweekMeetingDayNextYear
        {
            get { return _midweekMeetingDayNextYear; }
            set
            {
                if (_midweekMeetingDayNextYear != value)
                {
                    _midweekMeetingDayNextYear = value;
                    RaisePropertyChanged("MidweekMeetingDayNextYear");
                }
            }
        }

        /// <summary>
        /// This has the same 19:30 default as MidweekMeetingTime but is held in its own field under
        /// key "m".
        /// </summary>
        DateTime _midweekMeetingTimeNextYear = Convert.ToDateTime("19:30:00");
        /// <summary>
        /// The time that the midweek meeting is held next year, ignoring date.
        /// </summary>
        [JsonProperty(PropertyName = "m")]
        public DateTime MidweekMeetingTimeNextYear
        {
            get { return _midweekMeetingTimeNextYear; }
            set
            {
                if (_midweekMeetingTimeNextYear != value)
                {
                    _midweekMeetingTimeNextYear = value;
                    RaisePropertyChanged("MidweekMeetingTimeNextYear");
                }
            }
        }

        /// <summary>
        /// The meeting ID is held as text, so leading zeros and spaces survive. The setter neither
        /// trims the value nor checks its format.
        /// </summary>
        string _zoomMeetingID = "";
        /// <summary>
        /// The Zoom meeting ID for this congregation.
        /// </summary>
        [System.ComponentModel.DefaultValue("")]
        [JsonProperty(PropertyName = "n")]
        public string ZoomMeetingID
        {
            get { return _zoomMeetingID; }
            set
            {
                if (_zoomMeetingID != value)
                {
                    _zoomMeetingID = value;
                    RaisePropertyChanged("ZoomMeetingID");
                }
            }
        }

        /// <summary>
        /// The string is stored and serialized exactly as given, under key "o"; nothing in the
        /// setter transforms it.
        /// </summary>
        string _zoomMeetingPassword = "";
        /// <summary>
        /// The Zoom meeting password for this congregation.
        /// </summary>
        [System.ComponentModel.DefaultValue("")]
        [JsonProperty(PropertyName = "o")]
        public string ZoomMeetingPassword
        {
            get { return _zoomMeetingPassword; }
            set
            {
                if (_zoomMeetingPassword != value)
                {
                    _zoomMeetingPassword = value;
                    RaisePropertyChanged("ZoomMeetingPassword");
                }
            }
        }

        /// <summary>
        /// The link is not parsed as a URI. Any string, null included, is accepted and passed to
        /// RaisePropertyChanged.
        /// </summary>
        string _zoomMeetingLink = "";
        /// <summary>
        /// The Zoom meeting link for this congregation.
        /// </summary>
        [System.ComponentModel.DefaultValue("")]
        [JsonProperty(PropertyName = "p")]
        public string ZoomMeetingLink
        {
            get { return _zoomMeetingLink; }
            set
            {
                if (_zoomMeetingLink != value)
                {
                    _zoomMeetingLink = value;
                    RaisePropertyChanged("ZoomMeetingLink");
                }
            }
        }

        /// <summary>
        /// The dial-in number is kept as text under key "q", so formatting such as plus signs or
        /// spaces stays as entered.
        /// </summary>
        string _dialInNumber = "";
        /// <summary>
        /// The Zoom dialIn number for this congregation.
        /// </summary>
        [System.ComponentModel.DefaultValue("")]
        [JsonProperty(PropertyName = "q")]
        public string DialInNumber
        {
            get { return _dialInNumber; }
            set
            {
                if (_dialInNumber != value)
                {
                    _dialInNumber = value;
                    RaisePropertyChanged("DialInNumber");
                }
            }
        }

        /// <summary>
        /// This field backs KingdomHallAddress below. PrivilegeAccessRights, declared in between,
        /// is an auto-property with no JsonProperty attribute. It is therefore serialized under its
        /// own name, starts as an empty string, and calls no RaisePropertyChanged when assigned.
        /// </summary>
        string _kingdomHallAddress = "";
        /// <summary>
        /// The access rights of each privilege, as JSON text.
        /// </summary>
        public string PrivilegeAccessRights { get; set; } = "";

        /// <summary>
        /// Street address of this congregation's kingdom hall.
        /// </summary>
        [System.ComponentModel.DefaultValue("")]
        [JsonProperty(PropertyName = "r")]
        public string KingdomHallAddress
        {
            get { return _kingdomHallAddress; }
            set
            {
                // The address is free text under key "r". Multi-line text is kept as given, since
                // the setter does no trimming or splitting.
                if (_kingdomHallAddress != value)
                {
                    _kingdomHallAddress = value;
                    RaisePropertyChanged("KingdomHallAddress");
                }
            }
        }

        /// <summary>
        /// This starts at 2. The setter takes any int, so 0 or negative counts are stored without a
        /// check.
        /// </summary>
        private int _usualSchools = 2;
        /// <summary>
        /// The usual number of schools for this congregation.
        /// </summary>
        [System.ComponentModel.DefaultValue(2)]
        [JsonProperty(PropertyName = "s")]
        public int UsualSchools
        {
            get { return _usualSchools; }
            set
            {
                // Example: 2 to 3 stores the value and calls RaisePropertyChanged("UsualSchools");
                // assigning 3 again afterwards raises nothing.
                if (_usualSchools != value)
                {
                    _usualSchools = value;
                    RaisePropertyChanged("UsualSchools");
                }
            }
        }
        #endregion

        #region Language
        /// <summary>
        /// This starts as "0000-0000", not empty. Without a DefaultValue attribute,
        /// DefaultValueHandling.Ignore compares against null, so this initial text would still be
        /// written out.
        /// </summary>
        string _circuitID = "0000-0000";
        /// <summary>
        /// The congregation's circuit ID.
        /// </summary>
        [JsonProperty(PropertyName = "t")]
        public string CircuitID
        {
            get { return _circuitID; }
            set
            {
                // The circuit ID is compared as an ordinal string, so "0000-0000" and "0000 0000"
                // are different values and the change is notified.
                if (_circuitID != value)
                {
                    _circuitID = value;
                    RaisePropertyChanged("CircuitID");
                }
            }
        }

        /// <summary>
        /// The circuit overseer name is stored under key "v" and is empty until set.
        /// </summary>
        string _circuitOverseerName = "";
        /// <summary>
        /// Name of circuit overseer.
        /// </summary>
        [System.ComponentModel.DefaultValue("")]
        [JsonProperty(PropertyName = "v")]
        public string CircuitOverseerName
        {
            get { return _circuitOverseerName; }
            set
            {
                if (_circuitOverseerName != value)
                {
                    _circuitOverseerName = value;
                    RaisePropertyChanged("CircuitOverseerName");
                }
            }
        }

        /// <summary>
        /// The contact text goes under key "w". It is free text with no format check, so a phone
        /// number and an email address are stored the same way.
        /// </summary>
        string _circuitOverseerContact = "";
        /// <summary>
        /// Contact information for circuit overseer.
        /// </summary>
        [System.ComponentModel.DefaultValue("")]
        [JsonProperty(PropertyName = "w")]
        public string CircuitOverseerContact
        {
            get { return _circuitOverseerContact; }
            set
            {
                if (_circuitOverseerContact != value)
                {
                    _circuitOverseerContact = value;
                    RaisePropertyChanged("CircuitOverseerContact");
                }
            }
        }

        /// <summary>
        /// Receive Beta version updates for Software Updates.
        /// </summary>
        [JsonProperty(PropertyName = "x")]
        public bool ReceiveBetaVersionUpdates
        {
            // The backing field sits after the property, which C# permits. It starts false, so
            // this flag is off for a new instance until set.
            get { return _receiveBetaVersionUpdates; }
            set
            {
                if (_receiveBetaVersionUpdates != value)
                {
                    _receiveBetaVersionUpdates = value;
                    RaisePropertyChanged("ReceiveBetaVersionUpdates");
                }
            }
        }
        private bool _receiveBetaVersionUpdates;
        #endregion

        #region Cloud
        /// <summary>
        /// Congregation sharing is enabled.
        /// </summary>
        [JsonProperty(PropertyName = "y")]
        public bool CongregationSharingEnabled
        {
            // This starts false through the field below and is stored under key "y".
            get { return _congregationSharingEnabled; }
            set
            {
                if (_congregationSharingEnabled != value)
                {
                    _congregationSharingEnabled = value;
                    RaisePropertyChanged("CongregationSharingEnabled");
                }
            }
        }
        private bool _congregationSharingEnabled;

        /// <summary>
        /// Data center server region used (1-Australia, 2-Brazil, 3-Europe, 4-India, 5-Japan, 6-South Africa, 7-USA).
        /// </summary>
        [JsonProperty(PropertyName = "z")]
        public int SharingServerRegion
        {
            get { return _sharingServerRegion; }
            set
            {
                if (_sharingServerRegion != value)
                {
                    _sharingServerRegion = value;
                    RaisePropertyChanged("SharingServerRegion");
                }
            }
        }
        /// <summary>
        /// A new instance holds 7. The setter accepts any int, so values outside the summary's list
        /// are stored as given.
        /// </summary>
        private int _sharingServerRegion = 7; // default United States

        /// <summary>
        /// The user has set the data center server region.
        /// </summary>
        [JsonProperty(PropertyName = "aa")]
        public bool SharingServerRegionSet
        {
            // This flag is independent of SharingServerRegion. Changing the region does not set
            // the flag, setting the flag does not change the region, and each setter raises only
            // its own name.
            get { return _sharingServerRegionSet; }
            set
            {
                if (_sharingServerRegionSet != value)
                {
                    _sharingServerRegionSet = value;
                    RaisePropertyChanged("SharingServerRegionSet");
                }
            }
        }
        private bool _sharingServerRegionSet;

        /// <summary>
        /// Congregation password reminder.
        /// </summary>
        [System.ComponentModel.DefaultValue("")]
        [JsonProperty(PropertyName = "cf")]
        public string SharingPasswordHint
        {
            get { return _sharingPasswordHint; }
            set
            {
                if (_sharingPasswordHint != value)
                {
                    _sharingPasswordHint = value;
                    RaisePropertyChanged("SharingPasswordHint");
                }
            }
        }
        /// <summary>
        /// This starts as "-", not empty, so a new instance holds a one-character hint until it is
        /// set or read from key "cf".
        /// </summary>
        private string _sharingPasswordHint = "-";

        /// <summary>
        /// Sharing password was last changed date (machine local time).
        /// </summary>
        [JsonProperty(PropertyName = "ct")]
        public DateTime SharingPasswordLastChangedDate
        {
            // Without an initializer the date starts as DateTime.MinValue. The summary says
            // machine local time, but the setter neither checks nor converts Kind.
            get { return _sharingPasswordLastChangedDate; }
            set
            {
                if (_sharingPasswordLastChangedDate != value)
                {
                    _sharingPasswordLastChangedDate = value;
                    RaisePropertyChanged("SharingPasswordLastChangedDate");
                }
            }
        }
        private DateTime _sharingPasswordLastChangedDate;

        /// <summary>
        /// Person ID of who last changed the congregation sharing password.
        /// </summary>
        [JsonProperty(PropertyName = "cu")]
        public int SharingPasswordLastChangedByPersonID
        {
            // Person IDs here are plain ints starting at 0. They are stored without any check that
            // such a person exists.
            get { return _sharingPasswordLastChangedByPersonID; }
            set
            {
                if (_sharingPasswordLastChangedByPersonID != value)
                {
                    _sharingPasswordLastChangedByPersonID = value;
                    RaisePropertyChanged("SharingPasswordLastChangedByPersonID");
                }
            }
        }
        private int _sharingPasswordLastChangedByPersonID;

        /// <summary>
        /// Sharing period in months that data processing verification by a person is valid.
        /// </summary>
        [JsonProperty(PropertyName = "eu")]
        public int SharingPersonsMustReVerifyPeriod
        {
            // This period in months starts at 0, and the setter makes no range check.
            get { return _sharingPersonsMustReVerifyPeriod; }
            set
            {
                if (_sharingPersonsMustReVerifyPeriod != value)
                {
                    _sharingPersonsMustReVerifyPeriod = value;
                    RaisePropertyChanged("SharingPersonsMustReVerifyPeriod");
                }
            }
        }
        private int _sharingPersonsMustReVerifyPeriod;
        #endregion

        #region App

        /// <summary>
        /// The App is enabled for this congregation.
        /// </summary>
        [JsonProperty(PropertyName = "ab")]
        public bool AppEnabled
        {
            // This flag is stored under key "ab" and is false for a new instance.
            get { return _appEnabled; }
            set
            {
                if (_appEnabled != value)
                {
                    _appEnabled = value;
                    RaisePropertyChanged("AppEnabled");
                }
            }
        }
        private bool _appEnabled;

        /// <summary>
        /// PIN for congregation to sign in to App.
        /// </summary>
        [System.ComponentModel.DefaultValue("")]
        [JsonProperty(PropertyName = "ac")]
        public string CongregationPIN
        {
            // The PIN is held as a string, so leading zeros are kept; for example "0042" stays
            // four characters. There is no length or digit check.
            get { return _congregationPIN; }
            set
            {
                if (_congregationPIN != value)
                {
                    _congregationPIN = value;
                    RaisePropertyChanged("CongregationPIN");
                }
            }
        }
        private string _congregationPIN = "";

        /// <summary>
        /// App is allowed to submit a report.
        /// </summary>
        [System.ComponentModel.DefaultValue(true)]
        [JsonProperty(PropertyName = "ad")]
        public bool AllowAppSubmitReport
        {
            get { return _allowAppSubmitReport; }
            set
            {
                if (_allowAppSubmitReport != value)
                {
                    _allowAppSubmitReport = value;
                    RaisePropertyChanged("AllowAppSubmitReport");
                }
            }
        }
        /// <summary>
        /// This starts true, matching its DefaultValue(true); most other flags in the class start
        /// false.
        /// </summary>
        private bool _allowAppSubmitReport = true;

        /// <summary>
        /// Show App allow data processing interface and notification.
        /// </summary>
        [JsonProperty(PropertyName = "cv")]
        public bool AppShowAllowDataProcessingMessage
        {
            // This flag under key "cv" is independent of AppAllowDataProcessingMessage, which
            // holds the text. Either may change without the other being touched or notified.
            get { return _appShowAllowDataProcessingMessage; }
            set
            {
                if (_appShowAllowDataProcessingMessage != value)
                {
                    _appShowAllowDataProcessingMessage = value;
                    RaisePropertyChanged("AppShowAllowDataProcessingMessage");
                }
            }
        }
        private bool _appShowAllowDataProcessingMessage;

        /// <summary>
        /// Allow data processing and storage explanation.
        /// </summary>
        [System.ComponentModel.DefaultValue("")]
        [JsonProperty(PropertyName = "cw")]
        public string AppAllowDataProcessingMessage
        {
            get { return _appAllowDataProcessingMessage; }
            set
            {
                if (_appAllowDataProcessingMessage != value)
                {
                    _appAllowDataProcessingMessage = value;
                    RaisePropertyChanged("AppAllowDataProcessingMessage");
                }
            }
        }
        /// <summary>
        /// The explanation text is empty by default and accepts any string.
        /// </summary>
        private string _appAllowDataProcessingMessage = "";

        /// <summary>
        /// Show publishers' contact information to App Territory assignment and field service report dialogs.
        /// </summary>
        [JsonProperty(PropertyName = "ed")]
        public bool AppShowPublishersContactInformation
        {
            get { return _appShowPublishersContactInformation; }
            set
            {
                if (_appShowPublishersContactInformation != value)
                {
                    _appShowPublishersContactInformation = value;
                    RaisePropertyChanged("AppShowPublishersContactInformation");
                }
            }
        }
        /// <summary>
        /// This starts false. AppShowPublisherContactInformationType below is a separate value that
        /// picks which contact detail the summary refers to.
        /// </summary>
        bool _appShowPublishersContactInformation;

        /// <summary>
        /// Show publishers' home phone (0), mobile phone (1), home address (2) or mobile email (3).
        /// </summary>
        [JsonProperty(PropertyName = "ee")]
        public int AppShowPublisherContactInformationType
        {
            // The summary lists 0 to 3, but any int is stored. 0 is both the initial value and the
            // first listed choice, home phone.
            get { return _appShowPublisherContactInformationType; }
            set
            {
                if (_appShowPublisherContactInformationType != value)
                {
                    _appShowPublisherContactInformationType = value;
                    RaisePropertyChanged("AppShowPublisherContactInformationType");
                }
            }
        }
        int _appShowPublisherContactInformationType;

        /// <summary>
        /// Show publisher field service hisotry in App and field service report dialogs.
        /// </summary>
        [System.ComponentModel.DefaultValue(true)]
        [JsonProperty(PropertyName = "ch")]
        public bool AppShowFieldServiceHistory
        {
            get { return _appShowFieldServiceHistory; }
            set
            {
                if (_appShowFieldServiceHistory != value)
                {
                    _appShowFieldServiceHistory = value;
                    RaisePropertyChanged("AppShowFieldServiceHistory");
                }
            }
        }
        /// <summary>
        /// This starts true, matching DefaultValue(true), and is stored under "ch".
        /// </summary>
        private bool _appShowFieldServiceHistory = true;

        /// <summary>
        /// Show field service public witnessing in App Assignments.
        /// </summary>
        [JsonProperty(PropertyName = "el")]
        public bool AppShowPublicWitnessing
        {
            // This flag is stored under key "el" and is false for a new instance.
            get { return _appShowPublicWitnessing; }
            set
            {
                if (_appShowPublicWitnessing != value)
                {
                    _appShowPublicWitnessing = value;
                    RaisePropertyChanged("AppShowPublicWitnessing");
                }
            }
        }
        bool _appShowPublicWitnessing;

        /// <summary>
        /// Allow App User to schedule away periods so they are automatically not be asigned.
        /// </summary>
        [JsonProperty(PropertyName = "cy")]
        public bool AppAllowAwayPeriods
        {
            // This flag is stored under key "cy" and is false for a new instance.
            get { return _appAllowAwayPeriods; }
            set
            {
                if (_appAllowAwayPeriods != value)
                {
                    _appAllowAwayPeriods = value;
                    RaisePropertyChanged("AppAllowAwayPeriods");
                }
            }
        }
        bool _appAllowAwayPeriods;

        /// <summary>
        /// Show Territory Servants a link to an external service to automatically email territory assignments to an Android device user.
        /// </summary>
        [JsonProperty(PropertyName = "cz")]
        public bool AppAllowTerritoryAssignments
        {
            // This flag is stored under key "cz" and is false for a new instance.
            get { return _appAllowTerritoryAssignments; }
            set
            {
                if (_appAllowTerritoryAssignments != value)
                {
                    _appAllowTerritoryAssignments = value;
                    RaisePropertyChanged("AppAllowTerritoryAssignments");
                }
            }
        }
        bool _appAllowTerritoryAssignments;

        /// <summary>
        /// Allow App Users to sign in and request literature on behalf of their household.
        /// </summary>
        [JsonProperty(PropertyName = "eg")]
        public bool AppAllowLiteratureRequests
        {
            // This flag is stored under key "eg" and is false for a new instance.
            get { return _appAllowLiteratureRequests; }
            set
            {
                if (_appAllowLiteratureRequests != value)
                {
                    _appAllowLiteratureRequests = value;
                    RaisePropertyChanged("AppAllowLiteratureRequests");
                }
            }
        }
        bool _appAllowLiteratureRequests;

        /// <summary>
        /// Send field service group assignment emails.
        /// </summary>
        [System.ComponentModel.DefaultValue(true)]
        [JsonProperty(PropertyName = "ae")]
        public bool SendFieldServiceAssignments
        {
            get { return _sendFieldServiceAssignments; }
            set
            {
                if (_sendFieldServiceAssignments != value)
                {
                    _sendFieldServiceAssignments = value;
                    RaisePropertyChanged("SendFieldServiceAssignments");
                }
            }
        }
        /// <summary>
        /// This starts true, matching DefaultValue(true), and is stored under "ae".
        /// </summary>
        bool _sendFieldServiceAssignments = true;

        /// <summary>
        /// Show App user assignment CLM timing.
        /// </summary>
        [JsonProperty(PropertyName = "cn")]
        public bool AppShowCLMTimingOnSchedule
        {
            // This flag is stored under key "cn" and is false for a new instance.
            get { return _appShowCLMTimingOnSchedule; }
            set
            {
                if (_appShowCLMTimingOnSchedule != value)
                {
                    _appShowCLMTimingOnSchedule = value;
                    RaisePropertyChanged("AppShowCLMTimingOnSchedule");
                }
            }
        }
        bool _appShowCLMTimingOnSchedule;

        [JsonProperty(PropertyName = "ci")]
        public bool AppShowContactDetailsOnCLM
        {
            // Unlike its neighbours, this property uses this. qualifiers and nameof. nameof
            // follows a rename at compile time, whereas the string literals elsewhere keep their
            // old text if a property is renamed.
            get { return this._appShowContactDetailsOnCLM; }
            set
            {
                if (this._appShowContactDetailsOnCLM != value)
                {
                    this._appShowContactDetailsOnCLM = value;
                    this.RaisePropertyChanged(nameof(AppShowContactDetailsOnCLM));
                }
            }
        }
        bool _appShowContactDetailsOnCLM;

        /// <summary>
        /// Allow data sharing of public speakers and their talks.
        /// </summary>
        [JsonProperty(PropertyName = "af")]
        public bool PublicSpeakerSharingEnabled
        {
            // This flag is stored under key "af" and is false for a new instance.
            get { return _publicSpeakerSharingEnabled; }
            set
            {
                if (_publicSpeakerSharingEnabled != value)
                {
                    _publicSpeakerSharingEnabled = value;
                    RaisePropertyChanged("PublicSpeakerSharingEnabled");
                }
            }
        }
        private bool _publicSpeakerSharingEnabled;

        /// <summary>
        /// Congregation is a sample.
        /// </summary>
        [JsonProperty(PropertyName = "ag")]
        public bool Sample
        {
            // This flag is stored under key "ag" and is false for a new instance.
            get { return _sample; }
            set
            {
                if (_sample != value)
                {
                    _sample = value;
                    RaisePropertyChanged("Sample");
                }
            }
        }
        private bool _sample;

        /// <summary>
        /// Congregation has sent data to CO via CLM-PRILARIX.ORG.
        /// </summary>
        [JsonProperty(PropertyName = "co")]
        public bool ExportedForCO
        {
            // This flag is stored under key "co" and is false for a new instance.
            get { return _exportedForCO; }
            set
            {
                if (_exportedForCO != value)
                {
                    _exportedForCO = value;
                    RaisePropertyChanged("ExportedForCO");
                }
            }
        }
        private bool _exportedForCO;

        /// <summary>
        /// Congregation has been imported from KHS software.
        /// </summary>
        [JsonProperty(PropertyName = "ah")]
        public bool ImportedFromKHS
        {
            // Each import source has its own flag, under keys "ah" to "ak". Setting one does not
            // clear the others, so several may be true together.
            get { return _importedFromKHS; }
            set
            {
                if (_importedFromKHS != value)
                {
                    _importedFromKHS = value;
                    RaisePropertyChanged("ImportedFromKHS");
                }
            }
        }
        private bool _importedFromKHS;

        /// <summary>
        /// Congregation has been imported from CLM Explorer software.
        /// </summary>
        [JsonProperty(PropertyName = "ai")]
        public bool ImportedFromCLMExplorer
        {
            get { return _importedFromCLMExplorer; }
            set
            {
                if (_importedFromCLMExplorer != value)
                {
                    _importedFromCLMExplorer = value;
                    RaisePropertyChanged("ImportedFromCLMExplorer");
                }
            }
        }
        private bool _importedFromCLMExplorer;

        /// <summary>
        /// Congregation has been imported from TS Win software.
        /// </summary>
        [JsonProperty(PropertyName = "aj")]
        public bool ImportedFromTSWin
        {
            get { return _importedFromTSWin; }
            set
            {
                if (_importedFromTSWin != value)
                {
                    _importedFromTSWin = value;
                    RaisePropertyChanged("ImportedFromTSWin");
                }
            }
        }
        private bool _importedFromTSWin;

        /// <summary>
        /// Congregation has been imported from Hourglass software.
        /// </summary>
        [JsonProperty(PropertyName = "ak")]
        public bool ImportedFromHourglass
        {
            get { return _importedFromHourglass; }
            set
            {
                if (_importedFromHourglass != value)
                {
                    _importedFromHourglass = value;
                    RaisePropertyChanged("ImportedFromHourglass");
                }
            }
        }
        private bool _importedFromHourglass;

        [JsonProperty(PropertyName = "cp")]
        public DateTime? ImportedDate
        {
            get { return _importedDate; }
            set
            {
                // The lifted != on DateTime? treats null to null as no change, and null to a date
                // or a date to null as a change. Clearing a set date therefore calls
                // RaisePropertyChanged; clearing one that is already null does not.
                if (_importedDate != value)
                {
                    _importedDate = value;
                    RaisePropertyChanged("ImportedDate");
                }
            }
        }
        /// <summary>
        /// This is null on a new instance. With Newtonsoft's default settings a null value is still
        /// written under "cp".
        /// </summary>
        private DateTime? _importedDate;

        /// <summary>
        /// Registration key for the app.
        /// </summary>
        [System.ComponentModel.DefaultValue("")]
        [JsonProperty(PropertyName = "al")]
        public string RegistrationKey
        {
            get { return _registrationKey; }
            set
            {
                if (_registrationKey != value)
                {
                    _registrationKey = value;
                    RaisePropertyChanged("RegistrationKey");
                }
            }
        }
        /// <summary>
        /// The registration key text is empty by default and stored as given.
        /// </summary>
        private string _registrationKey = "";
        #endregion

        #region Senior responsibilities

        /// <summary>
        /// Circuit overseer's person ID.
        /// </summary>
        [JsonProperty(PropertyName = "am")]
        public int COBEPersonID
        {
            // The CO person ID starts at 0, as does every person ID in this region.
            get { return _cOBEPersonID; }
            set
            {
                if (_cOBEPersonID != value)
                {
                    // Assigning 0 over a nonzero ID is a change and is notified. Assigning 0 again
                    // afterwards does nothing.
                    _cOBEPersonID = value;
                    RaisePropertyChanged("COBEPersonID");
                }
            }
        }
        private int _cOBEPersonID;

        /// <summary>
        /// This slot uses key "an" and the second assistant uses "dg". Every slot is independent,
        /// so one person ID may be stored in several slots at once.
        /// </summary>
        [JsonProperty(PropertyName = "an")]
        public int COBEAssistant1PersonID
        {
            get { return _cOBEAssistant1PersonID; }
            set
            {
                if (_cOBEAssistant1PersonID != value)
                {
                    _cOBEAssistant1PersonID = value;
                    RaisePropertyChanged("COBEAssistant1PersonID");
                }
            }
        }
        private int _cOBEAssistant1PersonID;

        /// <summary>
        /// The second CO assistant is stored under "dg".
        /// </summary>
        [JsonProperty(PropertyName = "dg")]
        public int COBEAssistant2PersonID
        {
            get { return _cOBEAssistant2PersonID; }
            set
            {
                if (_cOBEAssistant2PersonID != value)
                {
                    _cOBEAssistant2PersonID = value;
                    RaisePropertyChanged("COBEAssistant2PersonID");
                }
            }
        }
        private int _cOBEAssistant2PersonID;

        /// <summary>
        /// The attendants servant and two assistants use keys "as", "at" and "dh".
        /// </summary>
        [JsonProperty(PropertyName = "as")]
        public int AttendantsServantPersonID
        {
            get { return _attendantsServantPersonID; }
            set
            {
                if (_attendantsServantPersonID != value)
                {
                    _attendantsServantPersonID = value;
                    RaisePropertyChanged("AttendantsServantPersonID");
                }
            }
        }
        private int _attendantsServantPersonID;

        [JsonProperty(PropertyName = "at")]
        public int AttendantsServantAssistant1PersonID
        {
            get { return _attendantsServantAssistant1PersonID; }
            set
            {
                if (_attendantsServantAssistant1PersonID != value)
                {
                    _attendantsServantAssistant1PersonID = value;
                    RaisePropertyChanged("AttendantsServantAssistant1PersonID");
                }
            }
        }
        private int _attendantsServantAssistant1PersonID;

        [JsonProperty(PropertyName = "dh")]
        public int AttendantsServantAssistant2PersonID
        {
            get { return _attendantsServantAssistant2PersonID; }
            set
            {
                if (_attendantsServantAssistant2PersonID != value)
                {
                    _attendantsServantAssistant2PersonID = value;
                    RaisePropertyChanged("AttendantsServantAssistant2PersonID");
                }
            }
        }
        private int _attendantsServantAssistant2PersonID;

        /// <summary>
        /// The sound and video servant slots use keys "au", "av" and "di".
        /// </summary>
        [JsonProperty(PropertyName = "au")]
        public int SoundAndVideoServantPersonID
        {
            get { return _soundAndVideoServantPersonID; }
            set
            {
                if (_soundAndVideoServantPersonID != value)
                {
                    _soundAndVideoServantPersonID = value;
                    RaisePropertyChanged("SoundAndVideoServantPersonID");
                }
            }
        }
        private int _soundAndVideoServantPersonID;

        [JsonProperty(PropertyName = "av")]
        public int SoundAndVideoServantAssistant1PersonID
        {
            get { return _soundAndVideoServantAssistant1PersonID; }
            set
            {
                if (_soundAndVideoServantAssistant1PersonID != value)
                {
                    _soundAndVideoServantAssistant1PersonID = value;
                    RaisePropertyChanged("SoundAndVideoServantAssistant1PersonID");
                }
            }
        }
        private int _soundAndVideoServantAssistant1PersonID;

        [JsonProperty(PropertyName = "di")]
        public int SoundAndVideoServantAssistant2PersonID
        {
            get { return _soundAndVideoServantAssistant2PersonID; }
            set
            {
                if (_soundAndVideoServantAssistant2PersonID != value)
                {
                    _soundAndVideoServantAssistant2PersonID = value;
                    RaisePropertyChanged("SoundAndVideoServantAssistant2PersonID");
                }
            }
        }
        private int _soundAndVideoServantAssistant2PersonID;

        /// <summary>
        /// The public talk coordinator slots use keys "aw", "ax" and "dj".
        /// </summary>
        [JsonProperty(PropertyName = "aw")]
        public int PublicTalkCoordinatorPersonID
        {
            get { return _publicTalkCoordinatorPersonID; }
            set
            {
                if (_publicTalkCoordinatorPersonID != value)
                {
                    _publicTalkCoordinatorPersonID = value;
                    RaisePropertyChanged("PublicTalkCoordinatorPersonID");
                }
            }
        }
        private int _publicTalkCoordinatorPersonID;

        [JsonProperty(PropertyName = "ax")]
        public int PublicTalkCoordinatorAssistant1PersonID
        {
            get { return _publicTalkCoordinatorAssistant1PersonID; }
            set
            {
                if (_publicTalkCoordinatorAssistant1PersonID != value)
                {
                    _publicTalkCoordinatorAssistant1PersonID = value;
                    RaisePropertyChanged("PublicTalkCoordinatorAssistant1PersonID");
                }
            }
        }
        private int _publicTalkCoordinatorAssistant1PersonID;

        [JsonProperty(PropertyName = "dj")]
        public int PublicTalkCoordinatorAssistant2PersonID
        {
            get { return _publicTalkCoordinatorAssistant2PersonID; }
            set
            {
                if (_publicTalkCoordinatorAssistant2PersonID != value)
                {
                    _publicTalkCoordinatorAssistant2PersonID = value;
                    RaisePropertyChanged("PublicTalkCoordinatorAssistant2PersonID");
                }
            }
        }
        private int _publicTalkCoordinatorAssistant2PersonID;

        /// <summary>
        /// The secretary slots use keys "ao", "ap" and "dk".
        /// </summary>
        [JsonProperty(PropertyName = "ao")]
        public int SecretaryPersonID
        {
            get { return _secretaryPersonID; }
            set
            {
                if (_secretaryPersonID != value)
                {
                    _secretaryPersonID = value;
                    RaisePropertyChanged("SecretaryPersonID");
                }
            }
        }
        private int _secretaryPersonID;

        [JsonProperty(PropertyName = "ap")]
        public int SecretaryAssistant1PersonID
        {
            get { return _secretaryAssistant1PersonID; }
            set
            {
                if (_secretaryAssistant1PersonID != value)
                {
                    _secretaryAssistant1PersonID = value;
                    RaisePropertyChanged("SecretaryAssistant1PersonID");
                }
            }
        }
        private int _secretaryAssistant1PersonID;

        [JsonProperty(PropertyName = "dk")]
        public int SecretaryAssistant2PersonID
        {
            get { return _secretaryAssistant2PersonID; }
            set
            {
                if (_secretaryAssistant2PersonID != value)
                {
                    _secretaryAssistant2PersonID = value;
                    RaisePropertyChanged("SecretaryAssistant2PersonID");
                }
            }
        }
        private int _secretaryAssistant2PersonID;

        /// <summary>
        /// The reports servant slots use keys "ay", "az" and "dl".
        /// </summary>
        [JsonProperty(PropertyName = "ay")]
        public int ReportsServantPersonID
        {
            get { return _reportsServantPersonID; }
            set
            {
                if (_reportsServantPersonID != value)
                {
                    _reportsServantPersonID = value;
                    RaisePropertyChanged("ReportsServantPersonID");
                }
            }
        }
        private int _reportsServantPersonID;

        [JsonProperty(PropertyName = "az")]
        public int ReportsServantAssistant1PersonID
        {
            get { return _reportsServantAssistant1PersonID; }
            set
            {
                if (_reportsServantAssistant1PersonID != value)
                {
                    _reportsServantAssistant1PersonID = value;
                    RaisePropertyChanged("ReportsServantAssistant1PersonID");
                }
            }
        }
        private int _reportsServantAssistant1PersonID;

        [JsonProperty(PropertyName = "dl")]
        public int ReportsServantAssistant2PersonID
        {
            get { return _reportsServantAssistant2PersonID; }
            set
            {
                if (_reportsServantAssistant2PersonID != value)
                {
                    _reportsServantAssistant2PersonID = value;
                    RaisePropertyChanged("ReportsServantAssistant2PersonID");
                }
            }
        }
        private int _reportsServantAssistant2PersonID;

        /// <summary>
        /// The accounts servant slots use keys "ba", "bb" and "dm".
        /// </summary>
        [JsonProperty(PropertyName = "ba")]
        public int AccountsServantPersonID
        {
            get { return _accountsServantPersonID; }
            set
            {
                if (_accountsServantPersonID != value)
                {
                    _accountsServantPersonID = value;
                    RaisePropertyChanged("AccountsServantPersonID");
                }
            }
        }
        private int _accountsServantPersonID;

        [JsonProperty(PropertyName = "bb")]
        public int AccountsServantAssistant1PersonID
        {
            get { return _accountsServantAssistant1PersonID; }
            set
            {

                if (_accountsServantAssistant1PersonID != value)
                {
                    _accountsServantAssistant1PersonID = value;
                    RaisePropertyChanged("AccountsServantAssistant1PersonID");
                }
            }
        }
        private int _accountsServantAssistant1PersonID;

        [JsonProperty(PropertyName = "dm")]
        public int AccountsServantAssistant2PersonID
        {
            get { return _accountsServantAssistant2PersonID; }
            set
            {
                if (_accountsServantAssistant2PersonID != value)
                {
                    _accountsServantAssistant2PersonID = value;
                    RaisePropertyChanged("AccountsServantAssistant2PersonID");
                }
            }
        }
        private int _accountsServantAssistant2PersonID;

        /// <summary>
        /// The service overseer slots use keys "aq", "ar" and "dn".
        /// </summary>
        [JsonProperty(PropertyName = "aq")]
        public int ServiceOverseerPersonID
        {
            get { return _serviceOverseerPersonID; }
            set
            {
                if (_serviceOverseerPersonID != value)
                {
                    _serviceOverseerPersonID = value;
                    RaisePropertyChanged("ServiceOverseerPersonID");
                }
            }
        }
        private int _serviceOverseerPersonID;

        [JsonProperty(PropertyName = "ar")]
        public int ServiceOverseerAssistant1PersonID
        {
            get { return _serviceOverseerAssistant1PersonID; }
            set
            {
                if (_serviceOverseerAssistant1PersonID != value)
                {
                    _serviceOverseerAssistant1PersonID = value;
                    RaisePropertyChanged("ServiceOverseerAssistant1PersonID");
                }
            }
        }
        private int _serviceOverseerAssistant1PersonID;

        [JsonProperty(PropertyName = "dn")]
        public int ServiceOverseerAssistant2PersonID
        {
            get { return _serviceOverseerAssistant2PersonID; }
            set
            {
                if (_serviceOverseerAssistant2PersonID != value)
                {
                    _serviceOverseerAssistant2PersonID = value;
                    RaisePropertyChanged("ServiceOverseerAssistant2PersonID");
                }
            }
        }
        private int _serviceOverseerAssistant2PersonID;

        /// <summary>
        /// The literature servant slots use keys "bc", "bd" and "do".
        /// </summary>
        [JsonProperty(PropertyName = "bc")]
        public int LiteratureServantPersonID
        {
            get { return _literatureServantPersonID; }
            set
            {
                if (_literatureServantPersonID != value)
                {
                    _literatureServantPersonID = value;
                    RaisePropertyChanged("LiteratureServantPersonID");
                }
            }
        }
        private int _literatureServantPersonID;

        [JsonProperty(PropertyName = "bd")]
        public int LiteratureServantAssistant1PersonID
        {
            get { return _literatureServantAssistant1PersonID; }
            set
            {
                if (_literatureServantAssistant1PersonID != value)
                {
                    _literatureServantAssistant1PersonID = value;
                    RaisePropertyChanged("LiteratureServantAssistant1PersonID");
                }
            }
        }
        private int _literatureServantAssistant1PersonID;

        [JsonProperty(PropertyName = "do")]
        public int LiteratureServantAssistant2PersonID
        {
            get { return _literatureServantAssistant2PersonID; }
            set
            {
                if (_literatureServantAssistant2PersonID != value)
                {
                    _literatureServantAssistant2PersonID = value;
                    RaisePropertyChanged("LiteratureServantAssistant2PersonID");
                }
            }
        }
        private int _literatureServantAssistant2PersonID;

        /// <summary>
        /// The territory servant slots use keys "be", "bf" and "dp".
        /// </summary>
        [JsonProperty(PropertyName = "be")]
        public int TerritoryServantPersonID
        {
            get { return _territoryServantPersonID; }
            set
            {
                if (_territoryServantPersonID != value)
                {
                    _territoryServantPersonID = value;
                    RaisePropertyChanged("TerritoryServantPersonID");
                }
            }
        }
        private int _territoryServantPersonID;

        [JsonProperty(PropertyName = "bf")]
        public int TerritoryServantAssistant1PersonID
        {
            get { return _territoryServantAssistant1PersonID; }
            set
            {
                if (_territoryServantAssistant1PersonID != value)
                {
                    _territoryServantAssistant1PersonID = value;
                    RaisePropertyChanged("TerritoryServantAssistant1PersonID");
                }
            }
        }
        private int _territoryServantAssistant1PersonID;

        [JsonProperty(PropertyName = "dp")]
        public int TerritoryServantAssistant2PersonID
        {
            get { return _territoryServantAssistant2PersonID; }
            set
            {
                if (_territoryServantAssistant2PersonID != value)
                {
                    _territoryServantAssistant2PersonID = value;
                    RaisePropertyChanged("TerritoryServantAssistant2PersonID");
                }
            }
        }
        private int _territoryServantAssistant2PersonID;

        /// <summary>
        /// The LMMO slots use keys "bg", "bh" and "dq".
        /// </summary>
        [JsonProperty(PropertyName = "bg")]
        public int LMMOPersonID
        {
            get { return _lMMOPersonID; }
            set
            {
                if (_lMMOPersonID != value)
                {
                    _lMMOPersonID = value;
                    RaisePropertyChanged("LMMOPersonID");
                }
            }
        }
        private int _lMMOPersonID;

        [JsonProperty(PropertyName = "bh")]
        public int LMMOAssistant1PersonID
        {
            get { return _lMMOAssistant1PersonID; }
            set
            {
                if (_lMMOAssistant1PersonID != value)
                {
                    _lMMOAssistant1PersonID = value;
                    RaisePropertyChanged("LMMOAssistant1PersonID");
                }
            }
        }
        private int _lMMOAssistant1PersonID;

        [JsonProperty(PropertyName = "dq")]
        public int LMMOAssistant2PersonID
        {
            get { return _lMMOAssistant2PersonID; }
            set
            {
                if (_lMMOAssistant2PersonID != value)
                {
                    _lMMOAssistant2PersonID = value;
                    RaisePropertyChanged("LMMOAssistant2PersonID");
                }
            }
        }
        private int _lMMOAssistant2PersonID;

        /// <summary>
        /// The AuxiliaryCounselor slots use keys "bi", "dr" and "ds".
        /// </summary>
        [JsonProperty(PropertyName = "bi")]
        public int AuxiliaryCounselorPersonID
        {
            get { return _auxiliaryCounselorPersonID; }
            set
            {
                if (_auxiliaryCounselorPersonID != value)
                {
                    _auxiliaryCounselorPersonID = value;
                    RaisePropertyChanged("AuxiliaryCounselorPersonID");
                }
            }
        }
        private int _auxiliaryCounselorPersonID;

        [JsonProperty(PropertyName = "dr")]
        public int AuxiliaryCounselorAssistant1PersonID
        {
            get { return _auxiliaryCounselorAssistant1PersonID; }
            set
            {
                if (_auxiliaryCounselorAssistant1PersonID != value)
                {
                    _auxiliaryCounselorAssistant1PersonID = value;
                    RaisePropertyChanged("AuxiliaryCounselorAssistant1PersonID");
                }
            }
        }
        private int _auxiliaryCounselorAssistant1PersonID;

        [JsonProperty(PropertyName = "ds")]
        public int AuxiliaryCounselorAssistant2PersonID
        {
            get { return _auxiliaryCounselorAssistant2PersonID; }
            set
            {
                if (_auxiliaryCounselorAssistant2PersonID != value)
                {
                    _auxiliaryCounselorAssistant2PersonID = value;
                    RaisePropertyChanged("AuxiliaryCounselorAssistant2PersonID");
                }
            }
        }
        private int _auxiliaryCounselorAssistant2PersonID;

        /// <summary>
        /// The WatchtowerStudyConductor slots use keys "bj", "bk" and "dt".
        /// </summary>
        [JsonProperty(PropertyName = "bj")]
        public int WatchtowerStudyConductorPersonID
        {
            get { return _watchtowerStudyConductorPersonID; }
            set
            {
                if (_watchtowerStudyConductorPersonID != value)
                {
                    _watchtowerStudyConductorPersonID = value;
                    RaisePropertyChanged("WatchtowerStudyConductorPersonID");
                }
            }
        }
        private int _watchtowerStudyConductorPersonID;

        [JsonProperty(PropertyName = "bk")]
        public int WatchtowerStudyConductorAssistant1PersonID
        {
            get { return _watchtowerStudyConductorAssistant1PersonID; }
            set
            {
                if (_watchtowerStudyConductorAssistant1PersonID != value)
                {
                    _watchtowerStudyConductorAssistant1PersonID = value;
                    RaisePropertyChanged("WatchtowerStudyConductorAssistant1PersonID");
                }
            }
        }
        private int _watchtowerStudyConductorAssistant1PersonID;

        [JsonProperty(PropertyName = "dt")]
        public int WatchtowerStudyConductorAssistant2PersonID
        {
            get { return _watchtowerStudyConductorAssistant2PersonID; }
            set
            {
                if (_watchtowerStudyConductorAssistant2PersonID != value)
                {
                    _watchtowerStudyConductorAssistant2PersonID = value;
                    RaisePropertyChanged("WatchtowerStudyConductorAssistant2PersonID");
                }
            }
        }
        private int _watchtowerStudyConductorAssistant2PersonID;

        /// <summary>
        /// Kingdom Hall operating committee first member's person ID.
        /// </summary>
        [JsonProperty(PropertyName = "cr")]
        public int KingdomHallOperatingCommittee1PersonID
        {
            // The three operating committee member IDs use keys "cr", "cs" and "du" and start at
            // 0.
            get { return _kingdomHallOperatingCommittee1PersonID; }
            set
            {
                if (_kingdomHallOperatingCommittee1PersonID != value)
                {
                    _kingdomHallOperatingCommittee1PersonID = value;
                    RaisePropertyChanged("KingdomHallOperatingCommittee1PersonID");
                }
            }
        }
        private int _kingdomHallOperatingCommittee1PersonID;

        /// <summary>
        /// Kingdom Hall operating committee second member's person ID.
        /// </summary>
        [JsonProperty(PropertyName = "cs")]
        public int KingdomHallOperatingCommittee2PersonID
        {
            get { return _kingdomHallOperatingCommittee2PersonID; }
            set
            {
                if (_kingdomHallOperatingCommittee2PersonID != value)
                {
                    _kingdomHallOperatingCommittee2PersonID = value;
                    RaisePropertyChanged("KingdomHallOperatingCommittee2PersonID");
                }
            }
        }
        private int _kingdomHallOperatingCommittee2PersonID;

        /// <summary>
        /// Kingdom Hall operating committee third member's person ID.
        /// </summary>
        [JsonProperty(PropertyName = "du")]
        public int KingdomHallOperatingCommittee3PersonID
        {
            get { return _kingdomHallOperatingCommittee3PersonID; }
            set
            {
                if (_kingdomHallOperatingCommittee3PersonID != value)
                {
                    _kingdomHallOperatingCommittee3PersonID = value;
                    RaisePropertyChanged("KingdomHallOperatingCommittee3PersonID");
                }
            }
        }
        private int _kingdomHallOperatingCommittee3PersonID;

        /// <summary>
        /// The maintenance coordinator slots use keys "bl", "bm" and "dv".
        /// </summary>
        [JsonProperty(PropertyName = "bl")]
        public int MaintenanceCoordinatorPersonID
        {
            get { return _maintenanceCoordinatorPersonID; }
            set
            {
                if (_maintenanceCoordinatorPersonID != value)
                {
                    _maintenanceCoordinatorPersonID = value;
                    RaisePropertyChanged("MaintenanceCoordinatorPersonID");
                }
            }
        }
        private int _maintenanceCoordinatorPersonID;

        [JsonProperty(PropertyName = "bm")]
        public int MaintenanceCoordinatorAssistant1PersonID
        {
            get { return _maintenanceCoordinatorAssistant1PersonID; }
            set
            {
                if (_maintenanceCoordinatorAssistant1PersonID != value)
                {
                    _maintenanceCoordinatorAssistant1PersonID = value;
                    RaisePropertyChanged("MaintenanceCoordinatorAssistant1PersonID");
                }
            }
        }
        private int _maintenanceCoordinatorAssistant1PersonID;

        [JsonProperty(PropertyName = "dv")]
        public int MaintenanceCoordinatorAssistant2PersonID
        {
            get { return _maintenanceCoordinatorAssistant2PersonID; }
            set
            {
                if (_maintenanceCoordinatorAssistant2PersonID != value)
                {
                    _maintenanceCoordinatorAssistant2PersonID = value;
                    RaisePropertyChanged("MaintenanceCoordinatorAssistant2PersonID");
                }
            }
        }
        private int _maintenanceCoordinatorAssistant2PersonID;

        /// <summary>
        /// The cleaning coordinator slots use keys "bn", "bo" and "dw".
        /// </summary>
        [JsonProperty(PropertyName = "bn")]
        public int CleaningCoordinatorPersonID
        {
            get { return _cleaningCoordinatorPersonID; }
            set
            {
                if (_cleaningCoordinatorPersonID != value)
                {
                    _cleaningCoordinatorPersonID = value;
                    RaisePropertyChanged("CleaningCoordinatorPersonID");
                }
            }
        }
        private int _cleaningCoordinatorPersonID;

        [JsonProperty(PropertyName = "bo")]
        public int CleaningCoordinatorAssistant1PersonID
        {
            get { return _cleaningCoordinatorAssistant1PersonID; }
            set
            {
                if (_cleaningCoordinatorAssistant1PersonID != value)
                {
                    _cleaningCoordinatorAssistant1PersonID = value;
                    RaisePropertyChanged("CleaningCoordinatorAssistant1PersonID");
                }
            }
        }
        private int _cleaningCoordinatorAssistant1PersonID;

        [JsonProperty(PropertyName = "dw")]
        public int CleaningCoordinatorAssistant2PersonID
        {
            get { return _cleaningCoordinatorAssistant2PersonID; }
            set
            {
                if (_cleaningCoordinatorAssistant2PersonID != value)
                {
                    _cleaningCoordinatorAssistant2PersonID = value;
                    RaisePropertyChanged("CleaningCoordinatorAssistant2PersonID");
                }
            }
        }
        private int _cleaningCoordinatorAssistant2PersonID;

        #endregion

        #region Custom Senior responsibilities

        /// <summary>
        /// Custom responsibility 1 uses key "dx", and its assistants use "dx1" and "dx2";
        /// responsibilities 2 and 3 follow the same suffix scheme with "dy" and "dz". The display
        /// title for this slot is CustomResponsibility1Title further down, a separate property set
        /// independently.
        /// </summary>
        [JsonProperty(PropertyName = "dx")]
        public int CustomResponsibility1PersonID
        {
            get { return _customResponsibility1PersonID; }
            set
            {
                if (_customResponsibility1PersonID != value)
                {
                    _customResponsibility1PersonID = value;
                    RaisePropertyChanged("CustomResponsibility1PersonID");
                }
            }
        }
        private int _customResponsibility1PersonID;

        [JsonProperty(PropertyName = "dx1")]
        public int CustomResponsibility1Assistant1PersonID
        {
            get { return _customResponsibility1Assistant1PersonID; }
            set
            {
                if (_customResponsibility1Assistant1PersonID != value)
                {
                    _customResponsibility1Assistant1PersonID = value;
                    RaisePropertyChanged("CustomResponsibility1Assistant1PersonID");
                }
            }
        }
        private int _customResponsibility1Assistant1PersonID;

        [JsonProperty(PropertyName = "dx2")]
        public int CustomResponsibility1Assistant2PersonID
        {
            get { return _customResponsibility1Assistant2PersonID; }
            set
            {
                if (_customResponsibility1Assistant2PersonID != value)
                {
                    _customResponsibility1Assistant2PersonID = value;
                    RaisePropertyChanged("CustomResponsibility1Assistant2PersonID");
                }
            }
        }
        private int _customResponsibility1Assistant2PersonID;

        /// <summary>
        /// The person ID for custom responsibility 2 starts at 0, under key "dy".
        /// </summary>
        [JsonProperty(PropertyName = "dy")]
        public int CustomResponsibility2PersonID
        {
            get { return _customResponsibility2PersonID; }
            set
            {
                if (_customResponsibility2PersonID != value)
                {
                    _customResponsibility2PersonID = value;
                    RaisePropertyChanged("CustomResponsibility2PersonID");
                }
            }
        }
        private int _customResponsibility2PersonID;

        [JsonProperty(PropertyName = "dy1")]
        public int CustomResponsibility2Assistant1PersonID
        {
            get { return _customResponsibility2Assistant1PersonID; }
            set
            {
                if (_customResponsibility2Assistant1PersonID != value)
                {
                    _customResponsibility2Assistant1PersonID = value;
                    RaisePropertyChanged("CustomResponsibility2Assistant1PersonID");
                }
            }
        }
        private int _customResponsibility2Assistant1PersonID;

        [JsonProperty(PropertyName = "dy2")]
        public int CustomResponsibility2Assistant2PersonID
        {
            get { return _customResponsibility2Assistant2PersonID; }
            set
            {
                if (_customResponsibility2Assistant2PersonID != value)
                {
                    _customResponsibility2Assistant2PersonID = value;
                    RaisePropertyChanged("CustomResponsibility2Assistant2PersonID");
                }
            }
        }
        private int _customResponsibility2Assistant2PersonID;

        /// <summary>
        /// The person ID for custom responsibility 3 starts at 0, under key "dz".
        /// </summary>
        [JsonProperty(PropertyName = "dz")]
        public int CustomResponsibility3PersonID
        {
            get { return _customResponsibility3PersonID; }
            set
            {
                if (_customResponsibility3PersonID != value)
                {
                    _customResponsibility3PersonID = value;
                    RaisePropertyChanged("CustomResponsibility3PersonID");
                }
            }
        }
        private int _customResponsibility3PersonID;

        [JsonProperty(PropertyName = "dz1")]
        public int CustomResponsibility3Assistant1PersonID
        {
            get { return _customResponsibility3Assistant1PersonID; }
            set
            {
                if (_customResponsibility3Assistant1PersonID != value)
                {
                    _customResponsibility3Assistant1PersonID = value;
                    RaisePropertyChanged("CustomResponsibility3Assistant1PersonID");
                }
            }
        }
        private int _customResponsibility3Assistant1PersonID;

        [JsonProperty(PropertyName = "dz2")]
        public int CustomResponsibility3Assistant2PersonID
        {
            get { return _customResponsibility3Assistant2PersonID; }
            set
            {
                if (_customResponsibility3Assistant2PersonID != value)
                {
                    _customResponsibility3Assistant2PersonID = value;
                    RaisePropertyChanged("CustomResponsibility3Assistant2PersonID");
                }
            }
        }
        private int _customResponsibility3Assistant2PersonID;

        /// <summary>
        /// The titles use keys "ea", "eb" and "ec" and start empty. Nothing ties a title to its
        /// person IDs, so an ID can be set while the title is still empty.
        /// </summary>
        [System.ComponentModel.DefaultValue("")]
        [JsonProperty(PropertyName = "ea")]
        public string CustomResponsibility1Title
        {
            get { return _customResponsibility1Title; }
            set
            {
                if (_customResponsibility1Title != value)
                {
                    _customResponsibility1Title = value;
                    RaisePropertyChanged("CustomResponsibility1Title");
                }
            }
        }
        private string _customResponsibility1Title = "";

        [System.ComponentModel.DefaultValue("")]
        [JsonProperty(PropertyName = "eb")]
        public string CustomResponsibility2Title
        {
            get { return _customResponsibility2Title; }
            set
            {
                if (_customResponsibility2Title != value)
                {
                    _customResponsibility2Title = value;
                    RaisePropertyChanged("CustomResponsibility2Title");
                }
            }
        }
        private string _customResponsibility2Title = "";

        [System.ComponentModel.DefaultValue("")]
        [JsonProperty(PropertyName = "ec")]
        public string CustomResponsibility3Title
        {
            get { return _customResponsibility3Title; }
            set
            {
                if (_customResponsibility3Title != value)
                {
                    _customResponsibility3Title = value;
                    RaisePropertyChanged("CustomResponsibility3Title");
                }
            }
        }
        private string _customResponsibility3Title = "";
        #endregion

        #region Custom Public talk assignment
        /// <summary>
        /// This uses key "bp". There is no DefaultValue attribute here, unlike
        /// CustomPublicTalksLocal2.
        /// </summary>
        [JsonProperty(PropertyName = "bp")]
        public string CustomPublicTalksLocal1
        {
            get { return _customPublicTalksLocal1; }
            set
            {
                if (_customPublicTalksLocal1 != value)
                {
                    _customPublicTalksLocal1 = value;
                    RaisePropertyChanged("CustomPublicTalksLocal1");
                    // HasCustomPublicTalksLocal1 is computed from this value and has no setter, so
                    // this setter also raises its name. Without this second call, listeners on the
                    // flag would not learn that it may have changed.
                    RaisePropertyChanged("HasCustomPublicTalksLocal1");
                }
            }
        }
        /// <summary>
        /// This starts as "Closing Prayer", so HasCustomPublicTalksLocal1 is true for a new
        /// instance.
        /// </summary>
        private string _customPublicTalksLocal1 = "Closing Prayer";

        /// <summary>
        /// JsonIgnore keeps the computed flag out of the JSON; it has no setter to receive a value
        /// on reading.
        /// </summary>
        [JsonIgnore]
        public bool HasCustomPublicTalksLocal1
        {
            // IsNullOrWhiteSpace gives false for null, "" and "   " alike, so all three make this
            // flag false, while "Closing Prayer" makes it true.
            get { return !String.IsNullOrWhiteSpace(CustomPublicTalksLocal1); }
        }

        [System.ComponentModel.DefaultValue("")]
        [JsonProperty(PropertyName = "bq")]
        public string CustomPublicTalksLocal2
        {
            get { return _customPublicTalksLocal2; }
            set
            {
                if (_customPublicTalksLocal2 != value)
                {
                    _customPublicTalksLocal2 = value;
                    RaisePropertyChanged("CustomPublicTalksLocal2");
                    // Both names are raised even when the flag's value stays the same, for example
                    // changing "A" to "B" keeps it true but still calls RaisePropertyChanged for
                    // it.
                    RaisePropertyChanged("HasCustomPublicTalksLocal2");
                }
            }
        }
        /// <summary>
        /// This starts empty, so HasCustomPublicTalksLocal2 begins false. Setting it to any text
        /// that is not blank flips the flag to true, and both names are raised in that one
        /// assignment.
        /// </summary>
        private string _customPublicTalksLocal2 = "";

        [JsonIgnore]
        public bool HasCustomPublicTalksLocal2
        {
            get { return !String.IsNullOrWhiteSpace(CustomPublicTalksLocal2); }
        }
        #endregion

        #region Custom Cleaning type

        /// <summary>
        /// The cleaning type names use keys "br", "bs", "da" and "db". The defaults are ordinary
        /// text and can be replaced by any string, including an empty one.
        /// </summary>
        [JsonProperty(PropertyName = "br")]
        public string CleaningType1
        {
            get { return _cleaningType1; }
            set
            {
                if (_cleaningType1 != value)
                {
                    _cleaningType1 = value;
                    RaisePropertyChanged("CleaningType1");
                }
            }
        }
        /// <summary>
        /// A new instance holds "Weekly Hall Clean" here until it is set or read from key "br".
        /// </summary>
        private string _cleaningType1 = "Weekly Hall Clean";

        [JsonProperty(PropertyName = "bs")]
        public string CleaningType2
        {
            get { return _cleaningType2; }
            set
            {
                if (_cleaningType2 != value)
                {
                    _cleaningType2 = value;
                    RaisePropertyChanged("CleaningType2");
                }
            }
        }
        private string _cleaningType2 = "After Meeting Clean";

        [JsonProperty(PropertyName = "da")]
        public string CleaningType3
        {
            get { return _cleaningType3; }
            set
            {
                if (_cleaningType3 != value)
                {
                    _cleaningType3 = value;
                    RaisePropertyChanged("CleaningType3");
                }
            }
        }
        private string _cleaningType3 = "Monthly Hall Clean";

        [JsonProperty(PropertyName = "db")]
        public string CleaningType4
        {
            get { return _cleaningType4; }
            set
            {
                if (_cleaningType4 != value)
                {
                    _cleaningType4 = value;
                    RaisePropertyChanged("CleaningType4");
                }
            }
        }
        private string _cleaningType4 = "Quarterly Hall Clean";

        /// <summary>
        /// The descriptions use keys "dc" to "df" and all start empty. Each one is independent of
        /// its type name.
        /// </summary>
        [System.ComponentModel.DefaultValue("")]
        [JsonProperty(PropertyName = "dc")]
        public string CleaningType1Description
        {
            get { return _cleaningType1Description; }
            set
            {
                if (_cleaningType1Description != value)
                {
                    _cleaningType1Description = value;
                    RaisePropertyChanged("CleaningType1Description");
                }
            }
        }
        private string _cleaningType1Description = "";

        [System.ComponentModel.DefaultValue("")]
        [JsonProperty(PropertyName = "dd")]
        public string CleaningType2Description
        {
            get { return _cleaningType2Description; }
            set
            {
                if (_cleaningType2Description != value)
                {
                    _cleaningType2Description = value;
                    RaisePropertyChanged("CleaningType2Description");
                }
            }
        }
        private string _cleaningType2Description = "";

        [System.ComponentModel.DefaultValue("")]
        [JsonProperty(PropertyName = "de")]
        public string CleaningType3Description
        {
            get { return _cleaningType3Description; }
            set
            {
                if (_cleaningType3Description != value)
                {
                    _cleaningType3Description = value;
                    RaisePropertyChanged("CleaningType3Description");
                }
            }
        }
        private string _cleaningType3Description = "";

        [System.ComponentModel.DefaultValue("")]
        [JsonProperty(PropertyName = "df")]
        public string CleaningType4Description
        {
            get { return _cleaningType4Description; }
            set
            {
                if (_cleaningType4Description != value)
                {
                    _cleaningType4Description = value;
                    RaisePropertyChanged("CleaningType4Description");
                }
            }
        }
        private string _cleaningType4Description = "";
        #endregion

        #region Custom Grounds

        /// <summary>
        /// The garden care names use keys "ep" and "eq".
        /// </summary>
        [System.ComponentModel.DefaultValue("")]
        [JsonProperty(PropertyName = "ep")]
        public string GardenCareType1
        {
            get { return _gardenCareType1; }
            set
            {
                if (_gardenCareType1 != value)
                {
                    _gardenCareType1 = value;
                    RaisePropertyChanged("GardenCareType1");
                }
            }
        }
        /// <summary>
        /// The initial text is "Garden Care", while the second garden type starts as "Lawn".
        /// </summary>
        private string _gardenCareType1 = "Garden Care";

        [System.ComponentModel.DefaultValue("")]
        [JsonProperty(PropertyName = "eq")]
        public string GardenCareType2
        {
            get { return _gardenCareType2; }
            set
            {
                if (_gardenCareType2 != value)
                {
                    _gardenCareType2 = value;
                    RaisePropertyChanged("GardenCareType2");
                }
            }
        }
        private string _gardenCareType2 = "Lawn";
        #endregion

        #region Custom Duty assignments
        /// <summary>
        /// Each duty name has its own key: Duty1 "ej", Duty2 "bt", Duty3 "eh", Duty4 "ei", then
        /// "bu", "bv", "bw" and "bx" for duties 5 to 8. The keys do not follow the numbering.
        /// </summary>
        [JsonProperty(PropertyName = "ej")]
        public string Duty1Name
        {
            get { return _duty1Name; }
            set
            {
                if (_duty1Name != value)
                {
                    _duty1Name = value;
                    RaisePropertyChanged("Duty1Name");
                }
            }
        }
        /// <summary>
        /// The eight duty defaults are plain labels. A new instance carries them until they are set
        /// or read from JSON.
        /// </summary>
        private string _duty1Name = "Attendants";

        [JsonProperty(PropertyName = "bt")]
        public string Duty2Name
        {
            get { return _duty2Name; }
            set
            {
                if (_duty2Name != value)
                {
                    _duty2Name = value;
                    RaisePropertyChanged("Duty2Name");
                }
            }
        }
        private string _duty2Name = "Security";

        [JsonProperty(PropertyName = "eh")]
        public string Duty3Name
        {
            get { return _duty3Name; }
            set
            {
                if (_duty3Name != value)
                {
                    _duty3Name = value;
                    RaisePropertyChanged("Duty3Name");
                }
            }
        }
        private string _duty3Name = "Zoom Host";

        [JsonProperty(PropertyName = "ei")]
        public string Duty4Name
        {
            get { return _duty4Name; }
            set
            {
                if (_duty4Name != value)
                {
                    _duty4Name = value;
                    RaisePropertyChanged("Duty4Name");
                }
            }
        }
        private string _duty4Name = "Microphones";

        [JsonProperty(PropertyName = "bu")]
        public string Duty5Name
        {
            get { return _duty5Name; }
            set
            {
                if (_duty5Name != value)
                {
                    _duty5Name = value;
                    RaisePropertyChanged("Duty5Name");
                }
            }
        }
        private string _duty5Name = "Sound";

        [JsonProperty(PropertyName = "bv")]
        public string Duty6Name
        {
            get { return _duty6Name; }
            set
            {
                if (_duty6Name != value)
                {
                    _duty6Name = value;
                    RaisePropertyChanged("Duty6Name");
                }
            }
        }
        private string _duty6Name = "Video";

        [JsonProperty(PropertyName = "bw")]
        public string Duty7Name
        {
            get { return _duty7Name; }
            set
            {
                if (_duty7Name != value)
                {
                    _duty7Name = value;
                    RaisePropertyChanged("Duty7Name");
                }
            }
        }
        private string _duty7Name = "Platform";

        [JsonProperty(PropertyName = "bx")]
        public string Duty8Name
        {
            get { return _duty8Name; }
            set
            {
                if (_duty8Name != value)
                {
                    _duty8Name = value;
                    RaisePropertyChanged("Duty8Name");
                }
            }
        }
        private string _duty8Name = "Custom";
        #endregion

        #region Custom Person information
        /// <summary>
        /// This uses key "by", with default "Custom Information".
        /// </summary>
        [JsonProperty(PropertyName = "by")]
        public string CustomPersonInformation1
        {
            get { return _customPersonInformation1; }
            set
            {
                if (_customPersonInformation1 != value)
                {
                    _customPersonInformation1 = value;
                    RaisePropertyChanged("CustomPersonInformation1");
                }
            }
        }
        private string _customPersonInformation1 = "Custom Information";

        /// <summary>
        /// The six spiritual labels use keys "bz", "ca", "es", "cb", "cc" and "et", each starting
        /// with its own numbered default.
        /// </summary>
        [JsonProperty(PropertyName = "bz")]
        public string CustomPersonSpiritual1
        {
            get { return _customPersonSpiritual1; }
            set
            {
                if (_customPersonSpiritual1 != value)
                {
                    _customPersonSpiritual1 = value;
                    RaisePropertyChanged("CustomPersonSpiritual1");
                }
            }
        }
        private string _customPersonSpiritual1 = "Custom Spiritual 1";

        [JsonProperty(PropertyName = "ca")]
        public string CustomPersonSpiritual2
        {
            get { return _customPersonSpiritual2; }
            set
            {
                if (_customPersonSpiritual2 != value)
                {
                    _customPersonSpiritual2 = value;
                    RaisePropertyChanged("CustomPersonSpiritual2");
                }
            }
        }
        private string _customPersonSpiritual2 = "Custom Spiritual 2";

        [JsonProperty(PropertyName = "es")]
        public string CustomPersonSpiritual3
        {
            get { return _customPersonSpiritual3; }
            set
            {
                if (_customPersonSpiritual3 != value)
                {
                    _customPersonSpiritual3 = value;
                    RaisePropertyChanged("CustomPersonSpiritual3");
                }
            }
        }
        private string _customPersonSpiritual3 = "Custom Spiritual 3";

        [JsonProperty(PropertyName = "cb")]
        public string CustomPersonSpiritual4
        {
            get { return _customPersonSpiritual4; }
            set
            {
                if (_customPersonSpiritual4 != value)
                {
                    _customPersonSpiritual4 = value;
                    RaisePropertyChanged("CustomPersonSpiritual4");
                }
            }
        }
        private string _customPersonSpiritual4 = "Custom Spiritual 4";

        [JsonProperty(PropertyName = "cc")]
        public string CustomPersonSpiritual5
        {
            get { return _customPersonSpiritual5; }
            set
            {
                if (_customPersonSpiritual5 != value)
                {
                    _customPersonSpiritual5 = value;
                    RaisePropertyChanged("CustomPersonSpiritual5");
                }
            }
        }
        private string _customPersonSpiritual5 = "Custom Spiritual 5";

        [JsonProperty(PropertyName = "et")]
        public string CustomPersonSpiritual6
        {
            get { return _customPersonSpiritual6; }
            set
            {
                if (_customPersonSpiritual6 != value)
                {
                    _customPersonSpiritual6 = value;
                    RaisePropertyChanged("CustomPersonSpiritual6");
                }
            }
        }
        private string _customPersonSpiritual6 = "Custom Spiritual 6";
        #endregion

        #region Custom Field service assignment

        /// <summary>
        /// First custom Field service assignment name.
        /// </summary>
        [JsonProperty(PropertyName = "cq")]
        public string CustomFSAssignmentName
        {
            // This starts as "Custom", the same text as Duty8Name's default, but the two are
            // separate fields that change independently.
            get { return _customFSAssignmentName; }
            set
            {
                if (_customFSAssignmentName != value)
                {
                    _customFSAssignmentName = value;
                    RaisePropertyChanged("CustomFSAssignmentName");
                }
            }
        }
        private string _customFSAssignmentName = "Custom";
        #endregion

        #region Custom Territory management
        /// <summary>
        /// First custom territory notes field name.
        /// </summary>
        [JsonProperty(PropertyName = "em")]
        public string CustomTerritoryNotes1
        {
            // The territory note labels are stored under "em" and "en", starting as "Notes" and
            // "Do Not Calls".
            get { return _customTerritoryNotes1; }
            set
            {
                if (_customTerritoryNotes1 != value)
                {
                    _customTerritoryNotes1 = value;
                    RaisePropertyChanged("CustomTerritoryNotes1");
                }
            }
        }
        private string _customTerritoryNotes1 = "Notes";

        /// <summary>
        /// Second custom territory notes field name.
        /// </summary>
        [JsonProperty(PropertyName = "en")]
        public string CustomTerritoryNotes2
        {
            get { return _customTerritoryNotes2; }
            set
            {
                if (_customTerritoryNotes2 != value)
                {
                    _customTerritoryNotes2 = value;
                    RaisePropertyChanged("CustomTerritoryNotes2");
                }
            }
        }
        private string _customTerritoryNotes2 = "Do Not Calls";

        /// <summary>
        /// Number of months without completion before a territory becomes overdue.
        /// </summary>
        [JsonProperty(PropertyName = "eo")]
        public int TerritoriesOverduePeriod
        {
            get { return _territoriesOverduePeriod; }
            set
            {
                if (_territoriesOverduePeriod != value)
                {
                    _territoriesOverduePeriod = value;
                    RaisePropertyChanged("TerritoriesOverduePeriod");
                }
            }
        }
        /// <summary>
        /// This starts at 3 months. Any int is accepted, 0 and negatives included.
        /// </summary>
        private int _territoriesOverduePeriod = 3;
        #endregion

        #region Custom Assignment History type lists.

        /// <summary>
        /// Number of months to assign next duty.
        /// </summary>
        [JsonProperty(PropertyName = "cd")]
        public int DutiesAssignBy
        {
            // This starts at 0. Like the cleaning and garden periods below, the setter makes no
            // range check.
            get { return _dutiesAssignBy; }
            set
            {
                if (_dutiesAssignBy != value)
                {
                    _dutiesAssignBy = value;
                    RaisePropertyChanged("DutiesAssignBy");
                }
            }
        }
        int _dutiesAssignBy;


        /// <summary>
        /// Number of months to assign next cleaning.
        /// </summary>
        [JsonProperty(PropertyName = "ek")]
        public int CleaningAssignBy
        {
            get { return _cleaningAssignBy; }
            set
            {
                if (_cleaningAssignBy != value)
                {
                    _cleaningAssignBy = value;
                    RaisePropertyChanged("CleaningAssignBy");
                }
            }
        }
        /// <summary>
        /// The cleaning period starts at 0 under key "ek".
        /// </summary>
        int _cleaningAssignBy;


        /// <summary>
        /// Number of months to assign next garden care.
        /// </summary>
        [JsonProperty(PropertyName = "er")]
        public int GardenCareAssignByPeriod
        {
            get { return _gardenCareAssignByPeriod; }
            set
            {
                if (_gardenCareAssignByPeriod != value)
                {
                    _gardenCareAssignByPeriod = value;
                    RaisePropertyChanged("GardenCareAssignByPeriod");
                }
            }
        }
        /// <summary>
        /// The garden care period starts at 0 under key "er".
        /// </summary>
        int _gardenCareAssignByPeriod;
        #endregion

        #region Public Talk Notes

        /// <summary>
        /// The notes are stored under "ce". They are empty for a new instance and accept any
        /// string.
        /// </summary>
        [System.ComponentModel.DefaultValue("")]
        [JsonProperty(PropertyName = "ce")]
        public string PublicTalkNotes
        {
            get { return _publicTalkNotes; }
            set
            {
                if (_publicTalkNotes != value)
                {
                    _publicTalkNotes = value;
                    RaisePropertyChanged("PublicTalkNotes");
                }
            }
        }
        private string _publicTalkNotes = "";
        #endregion
    }
}
