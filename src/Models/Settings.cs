/*
 * Holds the program's settings as one observable object whose read-write properties raise change
 * notifications for data binding and are serialized with Json.NET. Almost every stored setting has
 * a backing field with an initial value and a setter that stores a new value and raises a
 * notification only when it differs. A few setters also reject negative numbers. Read-only
 * properties marked [JsonIgnore] are computed from other settings or from ProgramConstants, so the
 * setters they depend on raise extra notifications for them: a theme change refreshes twelve
 * colors and brushes, and format changes refresh their previews and the combined log format.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using MicroMvvm;
using Newtonsoft.Json;
using JW_Scheduler.UI_Objects;
using static JW_Scheduler.UI_Objects.Enums;

namespace JW_Scheduler.Models
{
    /// <summary>
    /// Declares no constructor, so a new instance gets all its defaults from the field initializers
    /// below. When Json.NET deserializes, it creates the object with those defaults and then sets
    /// only the properties present in the data, so a setting missing from older saved data keeps
    /// its initializer value. RaisePropertyChanged comes from the ObservableObject base class and
    /// takes the property name as a plain string.
    /// </summary>
    public class Settings : ObservableObject
    {
        //---Embedded Settings---//
        #region GUID
        private string _GUID = "";
        /// <summary>
        /// Starts as an empty string. Nothing in this class generates, formats or validates it, so
        /// the setter stores any string it is given, including null.
        /// </summary>
        public string GUID
        {
            // Returns the backing field as it is. The getter does no loading or conversion, and
            // the same holds for every plain getter in this class.
            get { return _GUID; }
            set
            {
                // This inequality test keeps notifications to real changes: assigning the current
                // value again returns without raising anything, which also keeps a two-way binding
                // from echoing its own value back. For strings the == operator compares contents,
                // so a different string instance with the same characters counts as no change.
                if (_GUID != value)
                {
                    _GUID = value;
                    // The name must match the property name exactly, including case. A misspelt
                    // name raises a notification that bindings do not match to this property, so
                    // views keep the old value. The same rule applies to every
                    // RaisePropertyChanged call in the class, and the string must be updated
                    // whenever a property is renamed.
                    RaisePropertyChanged("GUID");
                }
            }
        }
        #endregion

        #region Language Code
        /// <summary>
        /// Starts as the single letter E. The setter stores any string, so nothing here checks it
        /// against a list of known codes or forces a particular case.
        /// </summary>
        private string _programLanguageCode = "E";
        public string ProgramLanguageCode
        {
            get { return _programLanguageCode; }
            set
            {
                if (_programLanguageCode != value)
                {
                    _programLanguageCode = value;
                    RaisePropertyChanged("ProgramLanguageCode");
                }
            }
        }
        #endregion
        #region First Name
        private string _firstName = "";
        /// <summary>
        /// Starts empty like the other text settings. A code path that reads it can use string
        /// members without a null check unless something assigns null.
        /// </summary>
        public string FirstName
        {
            get { return _firstName; }
            set
            {
                if (_firstName != value)
                {
                    _firstName = value;
                    RaisePropertyChanged("FirstName");
                }
            }
        }
        #endregion
        #region Email
        private string _email = "";
        /// <summary>
        /// Accepts any text. No address format is checked here, so an empty or malformed address is
        /// stored and serialized like any other value.
        /// </summary>
        public string Email
        {
            get { return _email; }
            set
            {
                if (_email != value)
                {
                    _email = value;
                    RaisePropertyChanged("Email");
                }
            }
        }
        #endregion
        #region JW Scheduler Account Password
        private string _JWSchedulerAccountPassword = "";
        /// <summary>
        /// Has no [JsonIgnore], so it is serialized along with every other read-write property. The
        /// setter stores the exact string it receives, without trimming or transforming it.
        /// </summary>
        public string JWSchedulerAccountPassword
        {
            get { return _JWSchedulerAccountPassword; }
            set
            {
                if (_JWSchedulerAccountPassword != value)
                {
                    _JWSchedulerAccountPassword = value;
                    RaisePropertyChanged("JWSchedulerAccountPassword");
                }
            }
        }
        #endregion
        #region Program Version
        /// <summary>
        /// Recomputed from ProgramConstants on every read and excluded from serialization. It
        /// therefore always reflects the running build rather than saved data. It has no setter, so
        /// it never raises a notification of its own.
        /// </summary>
        [JsonIgnore]
        public string ProgramVersion => ProgramConstants.PROGRAM_VERSION;
        #endregion
        #region Build Version
        /// <summary>
        /// Puts a hash sign in front of the build constant, so a build constant of 12 reads as
        /// "#12". Like ProgramVersion, it is skipped by Json.NET and cannot be changed through this
        /// object.
        /// </summary>
        [JsonIgnore]
        public string BuildVersion => $"#{ProgramConstants.BUILD_VERSION}";
        #endregion

        //---General Settings---//
        #region Last Window State
        private WindowState _lastWindowState;
        /// <summary>
        /// The field has no initializer, so a new object holds the enum's zero value,
        /// WindowState.Normal, until a stored value or other code assigns a different state.
        /// </summary>
        public WindowState LastWindowState
        {
            get { return _lastWindowState; }
            set
            {
                if (_lastWindowState != value)
                {
                    _lastWindowState = value;
                    RaisePropertyChanged("LastWindowState");
                }
            }
        }
        #endregion
        #region Last Window Height
        /// <summary>
        /// The initial height is used only until a stored or assigned value replaces it. The setter
        /// stores any int, including zero and negative numbers, without clamping.
        /// </summary>
        private int _lastWindowHeight = 718;
        public int LastWindowHeight
        {
            get { return _lastWindowHeight; }
            set
            {
                if (_lastWindowHeight != value)
                {
                    _lastWindowHeight = value;
                    RaisePropertyChanged("LastWindowHeight");
                }
            }
        }
        #endregion
        #region Last Window Width
        /// <summary>
        /// The initial width pairs with the initial height above. The two are stored independently,
        /// so changing one never raises a notification for the other.
        /// </summary>
        private int _lastWindowWidth = 1280;
        public int LastWindowWidth
        {
            get { return _lastWindowWidth; }
            set
            {
                if (_lastWindowWidth != value)
                {
                    _lastWindowWidth = value;
                    RaisePropertyChanged("LastWindowWidth");
                }
            }
        }
        #endregion
        #region Selected Theme
        /// <summary>
        /// Index into ProgramConstants.THEMES. It starts at 0, so the first theme entry supplies
        /// the colors until another index is set.
        /// </summary>
        private int _selectedTheme;
        public int SelectedTheme
        {
            get { return _selectedTheme; }
            set
            {
                // Negative values are dropped silently: the old theme stays and nothing is raised.
                // There is no upper bound check here, so a value at or beyond the number of theme
                // entries is stored and only fails later, when a color or brush getter indexes
                // THEMES with it.
                if (_selectedTheme != value && value >= 0)
                {
                    _selectedTheme = value;
                    // Listeners on SelectedTheme are told about the new index before RefreshColors
                    // runs, so by the time the color and brush notifications arrive, the index
                    // they read is already updated.
                    RaisePropertyChanged("SelectedTheme");
                    RefreshColors();
                }
            }
        }

        /// <summary>
        /// The twelve derived properties below have no fields and no setters, so nothing else tells
        /// bindings that their values changed. This method raises one notification for each of them
        /// so bound targets re-read the getters with the current index. A new derived color or
        /// brush needs its name added here, or it will keep showing the previous theme.
        /// </summary>
        private void RefreshColors()
        {
            RaisePropertyChanged("COLOR_MAIN");
            RaisePropertyChanged("COLOR_LIGHTEST");
            RaisePropertyChanged("COLOR_LIGHT");
            RaisePropertyChanged("COLOR_DARK");
            RaisePropertyChanged("COLOR_ALTERNATE");
            RaisePropertyChanged("COLOR_OPPOSITE");
            // The brush notifications follow the six color notifications. Each one makes a bound
            // target call its getter again, and that call builds a new brush.
            RaisePropertyChanged("BRUSH_MAIN");
            RaisePropertyChanged("BRUSH_LIGHTEST");
            RaisePropertyChanged("BRUSH_LIGHT");
            RaisePropertyChanged("BRUSH_DARK");
            RaisePropertyChanged("BRUSH_ALTERNATE");
            RaisePropertyChanged("BRUSH_OPPOSITE");
        }

        /// <summary>
        /// The six color getters each read one fixed position of the selected theme's entry: 0
        /// here, then 1 to 5 in the order they are declared. Each theme entry must therefore hold
        /// at least six strings that ColorConverter can parse. A string the converter cannot parse
        /// makes the getter throw when it is read.
        /// </summary>
        [JsonIgnore]
        public Color COLOR_MAIN
        {
            // ConvertFromString returns object, which is unboxed to Color here. The string is
            // parsed again on every read, so nothing is cached between reads or theme changes.
            get { return (Color)ColorConverter.ConvertFromString(ProgramConstants.THEMES[SelectedTheme][0]); }
        }
        [JsonIgnore]
        public Color COLOR_LIGHTEST
        {
            // Position 1 of the same entry. It changes only through RefreshColors when
            // SelectedTheme changes.
            get { return (Color)ColorConverter.ConvertFromString(ProgramConstants.THEMES[SelectedTheme][1]); }
        }
        [JsonIgnore]
        public Color COLOR_LIGHT
        {
            get { return (Color)ColorConverter.ConvertFromString(ProgramConstants.THEMES[SelectedTheme][2]); }
        }
        [JsonIgnore]
        public Color COLOR_DARK
        {
            // Position 3. Together with the two brightness-named entries above it, it is read from
            // the same theme row as COLOR_MAIN, so all six always come from one theme.
            get { return (Color)ColorConverter.ConvertFromString(ProgramConstants.THEMES[SelectedTheme][3]); }
        }
        [JsonIgnore]
        public Color COLOR_ALTERNATE
        {
            get { return (Color)ColorConverter.ConvertFromString(ProgramConstants.THEMES[SelectedTheme][4]); }
        }
        [JsonIgnore]
        public Color COLOR_OPPOSITE
        {
            // Position 5, the last slot a theme entry must provide. An entry with only five
            // strings throws here but not in the earlier getters.
            get { return (Color)ColorConverter.ConvertFromString(ProgramConstants.THEMES[SelectedTheme][5]); }
        }

        /// <summary>
        /// The brush getters read the same six positions in the same order as the color getters, so
        /// each BRUSH property and the COLOR property with the same suffix describe the same theme
        /// string. They are skipped by Json.NET just like the colors.
        /// </summary>
        [JsonIgnore]
        public Brush BRUSH_MAIN
        {
            // Each read creates a new BrushConverter and a new brush object, so two reads never
            // return the same instance. The declared type is Brush, and the cast to
            // SolidColorBrush matches what the converter produces from a color string.
            get { return (SolidColorBrush)new BrushConverter().ConvertFrom(ProgramConstants.THEMES[SelectedTheme][0]); }
        }
        [JsonIgnore]
        public Brush BRUSH_LIGHTEST
        {
            get { return (SolidColorBrush)new BrushConverter().ConvertFrom(ProgramConstants.THEMES[SelectedTheme][1]); }
        }
        [JsonIgnore]
        public Brush BRUSH_LIGHT
        {
            // Uses position 2, the same slot as COLOR_LIGHT. Editing a theme string changes both
            // the color and the brush at once.
            get { return (SolidColorBrush)new BrushConverter().ConvertFrom(ProgramConstants.THEMES[SelectedTheme][2]); }
        }
        [JsonIgnore]
        public Brush BRUSH_DARK
        {
            get { return (SolidColorBrush)new BrushConverter().ConvertFrom(ProgramConstants.THEMES[SelectedTheme][3]); }
        }
        [JsonIgnore]
        public Brush BRUSH_ALTERNATE
        {
            get { return (SolidColorBrush)new BrushConverter().ConvertFrom(ProgramConstants.THEMES[SelectedTheme][4]); }
        }
        [JsonIgnore]
        public Brush BRUSH_OPPOSITE
        {
            // Uses position 5, the same slot as COLOR_OPPOSITE. This is the last of the twelve
            // names RefreshColors raises.
            get { return (SolidColorBrush)new BrushConverter().ConvertFrom(ProgramConstants.THEMES[SelectedTheme][5]); }
        }
        #endregion
        #region Country
        private string _country = "";
        /// <summary>
        /// Stored as free text starting empty. No code list or validation is applied here, and it
        /// is separate from LastCountryCode further down.
        /// </summary>
        public string Country
        {
            get { return _country; }
            set
            {
                if (_country != value)
                {
                    _country = value;
                    RaisePropertyChanged("Country");
                }
            }
        }
        #endregion
        #region Password Protect Program
        private bool _passwordProtectProgram;
        /// <summary>
        /// Independent of ProgramPassword below. Setting either one does not touch the other, so
        /// this flag can be true while the password is still an empty string.
        /// </summary>
        public bool PasswordProtectProgram
        {
            get { return _passwordProtectProgram; }
            set
            {
                if (_passwordProtectProgram != value)
                {
                    _passwordProtectProgram = value;
                    RaisePropertyChanged("PasswordProtectProgram");
                }
            }
        }
        #endregion
        #region Program Password
        private string _programPassword = "";
        /// <summary>
        /// Starts empty and, like the other strings, is serialized as part of the settings. The
        /// setter compares and stores the exact text, so a value that differs only in case counts
        /// as a change.
        /// </summary>
        public string ProgramPassword
        {
            get { return _programPassword; }
            set
            {
                if (_programPassword != value)
                {
                    _programPassword = value;
                    RaisePropertyChanged("ProgramPassword");
                }
            }
        }
        #endregion
        #region Last Beta Report Sent
        private string _lastBetaReportSent = "";
        /// <summary>
        /// Kept as a string rather than a DateTime, so whatever text is assigned is stored and
        /// serialized as it is. Nothing in this class parses it.
        /// </summary>
        public string LastBetaReportSent
        {
            get { return _lastBetaReportSent; }
            set
            {
                if (_lastBetaReportSent != value)
                {
                    _lastBetaReportSent = value;
                    RaisePropertyChanged("LastBetaReportSent");
                }
            }
        }
        #endregion
        #region Initial View
        private int _initialView;
        /// <summary>
        /// Int index that starts at 0. No upper limit is checked, so its meaning and valid range
        /// depend on the code that reads it.
        /// </summary>
        public int InitialView
        {
            get { return _initialView; }
            set
            {
                // Uses the same non-negative guard as SelectedTheme: a negative value leaves the
                // current view unchanged and raises nothing, while zero and any positive number
                // are accepted.
                if (_initialView != value && value >= 0)
                {
                    _initialView = value;
                    RaisePropertyChanged("InitialView");
                }
            }
        }
        #endregion
        #region Show Tips On Startup
        private bool _showTipsOnStartup = true;
        /// <summary>
        /// Starts true, so a new settings object shows tips until the user turns them off and that
        /// choice is stored.
        /// </summary>
        public bool ShowTipsOnStartup
        {
            get { return _showTipsOnStartup; }
            set
            {
                if (_showTipsOnStartup != value)
                {
                    _showTipsOnStartup = value;
                    RaisePropertyChanged("ShowTipsOnStartup");
                }
            }
        }
        #endregion

        //---Program Options---//
        #region Date Format
        private string _dateFormat = "yyyy/MM/dd";
        /// <summary>
        /// Starts as year, month and day separated by slashes. Any string is accepted; an invalid
        /// custom pattern is only noticed when DateTime.ToString uses it, for example in
        /// DateFormatExample.
        /// </summary>
        public string DateFormat
        {
            get { return _dateFormat; }
            set
            {
                if (_dateFormat != value)
                {
                    _dateFormat = value;
                    RaisePropertyChanged("DateFormat");
                    // DateFormatExample is computed from this property and has no setter, so it
                    // must be raised here or its preview would keep showing the old pattern.
                    RaisePropertyChanged("DateFormatExample");
                }
            }
        }
        #endregion
        #region Short Date Format
        private string _shortDateFormat = "yyyy/MM/dd";
        /// <summary>
        /// Uses the same initial pattern as DateFormat, but the two are stored separately, so
        /// changing one does not change the other.
        /// </summary>
        public string ShortDateFormat
        {
            get { return _shortDateFormat; }
            set
            {
                if (_shortDateFormat != value)
                {
                    _shortDateFormat = value;
                    // ShortDateFormatExample and LogDateFormat both read this property, so all
                    // three names are raised together whenever it changes.
                    RaisePropertyChanged("ShortDateFormat");
                    RaisePropertyChanged("ShortDateFormatExample");
                    RaisePropertyChanged("LogDateFormat");
                }
            }
        }
        #endregion
        #region Date Range Format
        private string _dateRangeFormat = "MMMM dd";
        /// <summary>
        /// Its initial value is exactly the string DateRangeFormatExample compares against.
        /// Changing this default changes which preview layout a new object shows.
        /// </summary>
        public string DateRangeFormat
        {
            get { return _dateRangeFormat; }
            set
            {
                if (_dateRangeFormat != value)
                {
                    _dateRangeFormat = value;
                    RaisePropertyChanged("DateRangeFormat");
                    RaisePropertyChanged("DateRangeFormatExample");
                }
            }
        }
        #endregion
        #region Day Month Format
        /// <summary>
        /// Starts as day then month. Unlike the other format settings, no example or combined
        /// format in this class reads it, so its setter raises only its own name.
        /// </summary>
        private string _dayMonthFormat = "dd/MM";
        public string DayMonthFormat
        {
            get { return _dayMonthFormat; }
            set
            {
                if (_dayMonthFormat != value)
                {
                    _dayMonthFormat = value;
                    RaisePropertyChanged("DayMonthFormat");
                }
            }
        }
        #endregion

        /// <summary>
        /// Formats one fixed sample date with the user's pattern and wraps it in parentheses.
        /// Because the date never changes, the preview changes only when the pattern does. A
        /// pattern that DateTime.ToString rejects makes this getter throw.
        /// </summary>
        [JsonIgnore]
        public string DateFormatExample => $"({new DateTime(2018, 1, 20).ToString(DateFormat)})";
        /// <summary>
        /// Same fixed sample date and parentheses as DateFormatExample, but using ShortDateFormat,
        /// so the two previews differ only where the patterns differ.
        /// </summary>
        [JsonIgnore]
        public string ShortDateFormatExample => $"({new DateTime(2018, 1, 20).ToString(ShortDateFormat)})";
        /// <summary>
        /// This preview does not apply DateRangeFormat itself. It checks for the exact default
        /// string and picks one of two hard-coded layouts. With the default, it shows the month
        /// name, the start day, a hyphen and the end day on its own. Any other string gives the
        /// start day on its own, a hyphen, then the end day followed by the month name. Whatever
        /// the custom pattern contains never appears in the preview.
        /// </summary>
        [JsonIgnore]
        public string DateRangeFormatExample => DateRangeFormat == "MMMM dd" ? $"({new DateTime(2018, 1, 20).ToString("MMMM dd")}-27)" : $"(20-{new DateTime(2018, 1, 27).ToString("dd MMMM")})";

        #region UserTimeFormat
        private int _userTimeFormat;
        /// <summary>
        /// Stores a TimeFormats choice as an int starting at 0. Only TwentyFourHourTime is tested
        /// anywhere in this class; every other number behaves the same.
        /// </summary>
        public int UserTimeFormat
        {
            get { return _userTimeFormat; }
            set
            {
                // Negative numbers are ignored without a notification. Positive numbers that match
                // no TimeFormats member are still stored and then count as 12-hour time.
                if (_userTimeFormat != value && value >= 0)
                {
                    _userTimeFormat = value;
                    RaisePropertyChanged("UserTimeFormat");
                    // TimeFormat, TimeFormatShort and LogDateFormat are all computed from this
                    // value, so each must be raised here or bound text would keep the old format.
                    RaisePropertyChanged("TimeFormat");
                    RaisePropertyChanged("TimeFormatShort");
                    RaisePropertyChanged("LogDateFormat");
                }
            }
        }
        /// <summary>
        /// Any value other than TwentyFourHourTime, including ints with no enum member, selects the
        /// 12-hour pattern. Under it, a time of 14:05 prints as 2:05 followed by the current
        /// culture's PM designator; under HH:mm it prints 14:05. The interpolated strings contain
        /// no expressions, so they are plain constants.
        /// </summary>
        [JsonIgnore]
        public string TimeFormat => UserTimeFormat != (int)TimeFormats.TwentyFourHourTime ? $"h:mm tt" : $"HH:mm";
        /// <summary>
        /// Makes the same choice without the tt designator. In the 12-hour case, 14:05 and 02:05
        /// both print as 2:05.
        /// </summary>
        [JsonIgnore]
        public string TimeFormatShort => UserTimeFormat != (int)TimeFormats.TwentyFourHourTime ? $"h:mm" : $"HH:mm";
        /// <summary>
        /// Joins ShortDateFormat and TimeFormat with a single space, so the defaults give a
        /// year/month/day pattern followed by h:mm tt. Because it reads both settings, both the
        /// ShortDateFormat and UserTimeFormat setters raise it.
        /// </summary>
        [JsonIgnore]
        public string LogDateFormat => $"{ShortDateFormat} {TimeFormat}";


        #endregion
        #region Paper Size
        private int _paperSize;
        /// <summary>
        /// Int starting at 0 with no guard, so negative values are stored and raised like any other
        /// change.
        /// </summary>
        public int PaperSize
        {
            get { return _paperSize; }
            set
            {
                if (_paperSize != value)
                {
                    _paperSize = value;
                    RaisePropertyChanged("PaperSize");
                }
            }
        }
        #endregion

        #region Current Program Version
        private string _currentProgramVersion = "";
        /// <summary>
        /// Starts empty. It is stored and serialized, unlike ProgramVersion above, which is
        /// computed and never saved; nothing in this class keeps the two in step.
        /// </summary>
        public string CurrentProgramVersion
        {
            get { return _currentProgramVersion; }
            set
            {
                if (_currentProgramVersion != value)
                {
                    _currentProgramVersion = value;
                    RaisePropertyChanged("CurrentProgramVersion");
                }
            }
        }
        #endregion
        #region Data Version
        /// <summary>
        /// Starts at ProgramConstants.DATA_VERSION for a new object. When serialized data contains
        /// the property, Json.NET overwrites it through the setter; data without it leaves the
        /// constant in place.
        /// </summary>
        private string _dataVersion = ProgramConstants.DATA_VERSION;
        public string DataVersion
        {
            get { return _dataVersion; }
            set
            {
                if (_dataVersion != value)
                {
                    _dataVersion = value;
                    RaisePropertyChanged("DataVersion");
                }
            }
        }
        #endregion
        #region Latest App Version
        private string _latestAppVersion = "";
        /// <summary>
        /// Starts empty and is never filled in by this class. Any string, including one that is not
        /// a version number, is stored as it is.
        /// </summary>
        public string LatestAppVersion
        {
            get { return _latestAppVersion; }
            set
            {
                if (_latestAppVersion != value)
                {
                    _latestAppVersion = value;
                    RaisePropertyChanged("LatestAppVersion");
                }
            }
        }
        #endregion
        #region Meeting Version
        /// <summary>
        /// Starts at ProgramConstants.SCHEDULE_VERSION. Like DataVersion, it is replaced only when
        /// a value is assigned or found in serialized data.
        /// </summary>
        private string _meetingVersion = ProgramConstants.SCHEDULE_VERSION;
        public string MeetingVersion
        {
            get { return _meetingVersion; }
            set
            {
                if (_meetingVersion != value)
                {
                    _meetingVersion = value;
                    RaisePropertyChanged("MeetingVersion");
                }
            }
        }
        #endregion

        #region Info Message Seen
        private bool _seenInformationBoardMessage;
        /// <summary>
        /// Starts false. The setter only records the flag; it does not clear or change
        /// DisplayMessageText.
        /// </summary>
        public bool SeenInformationBoardMessage
        {
            get { return _seenInformationBoardMessage; }
            set
            {
                if (_seenInformationBoardMessage != value)
                {
                    _seenInformationBoardMessage = value;
                    RaisePropertyChanged("SeenInformationBoardMessage");
                }
            }
        }
        #endregion
        #region Display Message Text
        /// <summary>
        /// The only string field here with no initializer, so it is null rather than empty until
        /// something assigns it. Code reading it must allow for null, unlike the other text
        /// settings.
        /// </summary>
        private string _displayMessageText;
        public string DisplayMessageText
        {
            get { return _displayMessageText; }
            set
            {
                if (_displayMessageText != value)
                {
                    _displayMessageText = value;
                    RaisePropertyChanged("DisplayMessageText");
                }
            }
        }
        #endregion
        #region Registration Key
        private string _registrationKey = "";
        /// <summary>
        /// Starts empty. The setter neither checks its format nor compares it to anything, so any
        /// text is stored and serialized.
        /// </summary>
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
        #endregion
        #region Beta Feedback Provided
        private bool _feedbackProvided;
        /// <summary>
        /// Starts false. It is a plain flag with no link to LastBetaReportSent; setting one never
        /// updates the other.
        /// </summary>
        public bool FeedbackProvided
        {
            get { return _feedbackProvided; }
            set
            {
                if (_feedbackProvided != value)
                {
                    _feedbackProvided = value;
                    RaisePropertyChanged("FeedbackProvided");
                }
            }
        }
        #endregion
        #region Show Meeting Dates
        private bool _showMeetingDates = true;
        /// <summary>
        /// Starts true, so meeting dates are shown until the user clears the flag and the stored
        /// false is loaded on later runs.
        /// </summary>
        public bool ShowMeetingDates
        {
            get { return _showMeetingDates; }
            set
            {
                if (_showMeetingDates != value)
                {
                    _showMeetingDates = value;
                    RaisePropertyChanged("ShowMeetingDates");
                }
            }
        }
        #endregion

        //---Congregation Sharing---//
        #region Sharing Key
        private string _sharingKey = "";
        /// <summary>
        /// SharingKey, AuthenticationKey and TransferKey are three separate strings starting empty.
        /// Setting one neither clears nor checks the others.
        /// </summary>
        public string SharingKey
        {
            get { return _sharingKey; }
            set
            {
                if (_sharingKey != value)
                {
                    _sharingKey = value;
                    RaisePropertyChanged("SharingKey");
                }
            }
        }
        #endregion
        #region Authentication Key
        private string _authenticationKey = "";
        /// <summary>
        /// Compared and stored as an exact string, so a value differing only in surrounding
        /// whitespace counts as a change and raises a notification.
        /// </summary>
        public string AuthenticationKey
        {
            get { return _authenticationKey; }
            set
            {
                if (_authenticationKey != value)
                {
                    _authenticationKey = value;
                    RaisePropertyChanged("AuthenticationKey");
                }
            }
        }
        #endregion
        #region Transfer Key
        private string _transferKey = "";
        /// <summary>
        /// Kept only as text here. How long it stays valid is not tracked by this class.
        /// </summary>
        public string TransferKey
        {
            get { return _transferKey; }
            set
            {
                if (_transferKey != value)
                {
                    _transferKey = value;
                    RaisePropertyChanged("TransferKey");
                }
            }
        }
        #endregion
        #region Shared Person ID
        private int _sharedPersonID;
        /// <summary>
        /// Int that starts at 0 with no guard. Zero is therefore both the unset value and a
        /// storable ID.
        /// </summary>
        public int SharedPersonID
        {
            get { return _sharedPersonID; }
            set
            {
                if (_sharedPersonID != value)
                {
                    _sharedPersonID = value;
                    RaisePropertyChanged("SharedPersonID");
                }
            }
        }
        #endregion
        #region Verification Token
        private string _verificationToken = "";
        /// <summary>
        /// Starts empty. Its refresh time is stored separately in VerificationTokenRefreshed, and
        /// setting the token does not update that time.
        /// </summary>
        public string VerificationToken
        {
            get { return _verificationToken; }
            set
            {
                if (_verificationToken != value)
                {
                    _verificationToken = value;
                    RaisePropertyChanged("VerificationToken");
                }
            }
        }
        #endregion
        #region Verification Token Refreshed
        private DateTime _verificationTokenRefreshed;
        /// <summary>
        /// Has no initializer, so it holds DateTime.MinValue until set. DateTime equality compares
        /// ticks only, so a value that differs only in Kind counts as unchanged and raises nothing.
        /// </summary>
        public DateTime VerificationTokenRefreshed
        {
            get { return _verificationTokenRefreshed; }
            set
            {
                if (_verificationTokenRefreshed != value)
                {
                    _verificationTokenRefreshed = value;
                    RaisePropertyChanged("VerificationTokenRefreshed");
                }
            }
        }
        #endregion
        #region Sharing Server Region
        private int _sharingServerRegion = 7;
        /// <summary>
        /// Starts at 7 with no range check, so any int is stored and serialized. This class does
        /// not map the number to anything.
        /// </summary>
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
        #endregion

        //---Backups---//
        #region Last Backup Reminder
        private DateTime _lastBackupReminder;
        /// <summary>
        /// Starts at DateTime.MinValue, which is earlier than any real date. An unset reminder time
        /// therefore looks as old as possible to any code that compares it with the current time.
        /// </summary>
        public DateTime LastBackupReminder
        {
            get { return _lastBackupReminder; }
            set
            {
                if (_lastBackupReminder != value)
                {
                    _lastBackupReminder = value;
                    RaisePropertyChanged("LastBackupReminder");
                }
            }
        }
        #endregion
        #region Backup Reminder Weeks
        private int _backupReminderWeeks = 4;
        /// <summary>
        /// Starts at 4. The setter accepts zero and negative values, so any lower limit must be
        /// enforced by the code that offers or uses this value.
        /// </summary>
        public int BackupReminderWeeks
        {
            get { return _backupReminderWeeks; }
            set
            {
                if (_backupReminderWeeks != value)
                {
                    _backupReminderWeeks = value;
                    RaisePropertyChanged("BackupReminderWeeks");
                }
            }
        }
        #endregion

        //---Emails---//
        #region Sender Name
        private string _senderName = "";
        /// <summary>
        /// Starts empty. The stored value is separate from the [SENDER_NAME] token in the default
        /// message, which stays literal text in this class.
        /// </summary>
        public string SenderName
        {
            get { return _senderName; }
            set
            {
                if (_senderName != value)
                {
                    _senderName = value;
                    RaisePropertyChanged("SenderName");
                }
            }
        }
        #endregion
        #region Sender Email
        private string _senderEmail = "";
        /// <summary>
        /// Starts empty with no address validation, so whatever is typed is stored and serialized.
        /// </summary>
        public string SenderEmail
        {
            get { return _senderEmail; }
            set
            {
                if (_senderEmail != value)
                {
                    _senderEmail = value;
                    RaisePropertyChanged("SenderEmail");
                }
            }
        }
        #endregion
        #region Email Message
        /// <summary>
        /// The default message is joined from several interpolated pieces when the object is
        /// created. The bracketed words are stored as literal tokens that this class never
        /// replaces. Environment.NewLine gives the running platform's line ending, and two in a row
        /// leave a blank line between paragraphs.
        /// </summary>
        private string _emailMessage =
            $"Hi [NAME]," +
            $"{Environment.NewLine}" +
            $"{Environment.NewLine}" +
            $"You have a new [CONGREGATION] Congregation Assignment." +
            $"{Environment.NewLine}" +
            $"{Environment.NewLine}" +
            $"Please find the attached [SCHEDULE]" +
            $"{Environment.NewLine}" +
            $"{Environment.NewLine}" +
            $"Kind Regards," +
            $"{Environment.NewLine}" +
            $"[SENDER_NAME]";
        /// <summary>
        /// The setter replaces the whole text. A user edit that deletes or renames a bracketed
        /// token is stored as it is, with no check that the tokens are still present.
        /// </summary>
        public string EmailMessage
        {
            get { return _emailMessage; }
            set
            {
                if (_emailMessage != value)
                {
                    _emailMessage = value;
                    RaisePropertyChanged("EmailMessage");
                }
            }
        }
        #endregion
        #region SMTP Server
        private string _sMTPServer = "";
        /// <summary>
        /// Starts empty. The host name is not resolved or validated here, so an unreachable or
        /// misspelt server is stored like any other text.
        /// </summary>
        public string SMTPServer
        {
            get { return _sMTPServer; }
            set
            {
                if (_sMTPServer != value)
                {
                    _sMTPServer = value;
                    RaisePropertyChanged("SMTPServer");
                }
            }
        }
        #endregion
        #region SMTP Username
        private string _sMTPUsername = "";
        /// <summary>
        /// Starts empty and is kept separate from SenderEmail, so the login name and the From
        /// address can differ.
        /// </summary>
        public string SMTPUsername
        {
            get { return _sMTPUsername; }
            set
            {
                if (_sMTPUsername != value)
                {
                    _sMTPUsername = value;
                    RaisePropertyChanged("SMTPUsername");
                }
            }
        }
        #endregion
        #region SMTP Password
        private string _sMTPPassword = "";
        /// <summary>
        /// Starts empty and is serialized with the other read-write properties. The setter stores
        /// the exact text it receives.
        /// </summary>
        public string SMTPPassword
        {
            get { return _sMTPPassword; }
            set
            {
                if (_sMTPPassword != value)
                {
                    _sMTPPassword = value;
                    RaisePropertyChanged("SMTPPassword");
                }
            }
        }
        #endregion
        #region SMTP Port
        private int _sMTPPort = 587;
        /// <summary>
        /// Starts at 587, the standard mail submission port. The setter does not check the TCP port
        /// range, so 0 or values above 65535 are stored without complaint.
        /// </summary>
        public int SMTPPort
        {
            get { return _sMTPPort; }
            set
            {
                if (_sMTPPort != value)
                {
                    _sMTPPort = value;
                    RaisePropertyChanged("SMTPPort");
                }
            }
        }
        #endregion

        #region Send From Gmail
        private bool _sendFromGmail = true;
        /// <summary>
        /// Starts true. It is stored independently of SendFromGmailSignedIn, so switching this off
        /// leaves the signed-in flag as it was.
        /// </summary>
        public bool SendFromGmail
        {
            get { return _sendFromGmail; }
            set
            {
                if (_sendFromGmail != value)
                {
                    _sendFromGmail = value;
                    RaisePropertyChanged("SendFromGmail");
                }
            }
        }
        #endregion
        #region Send From Gmail Signed In
        private bool _sendFromGmailSignedIn;
        /// <summary>
        /// Starts false. The flag is only stored here; no sign-in or sign-out happens when it
        /// changes.
        /// </summary>
        public bool SendFromGmailSignedIn
        {
            get { return _sendFromGmailSignedIn; }
            set
            {
                if (_sendFromGmailSignedIn != value)
                {
                    _sendFromGmailSignedIn = value;
                    RaisePropertyChanged("SendFromGmailSignedIn");
                }
            }
        }
        #endregion
        #region Send From Other Testing Status Text
        /// <summary>
        /// Holds an EmailResultTypes value despite the name. With no initializer, it starts at the
        /// enum's zero value.
        /// </summary>
        private EmailResultTypes _sendFromOtherTestingStatusText;
        public EmailResultTypes SendFromOtherTestingStatusText
        {
            get { return _sendFromOtherTestingStatusText; }
            set
            {
                if (_sendFromOtherTestingStatusText != value)
                {
                    _sendFromOtherTestingStatusText = value;
                    RaisePropertyChanged("SendFromOtherTestingStatusText");
                }
            }
        }
        #endregion

        //---REPORTS---//
        #region Last Country Code
        private string _lastCountryCode = "";
        /// <summary>
        /// Starts empty. It is a separate setting from Country above, and neither setter updates
        /// the other.
        /// </summary>
        public string LastCountryCode
        {
            get { return _lastCountryCode; }
            set
            {
                if (_lastCountryCode != value)
                {
                    _lastCountryCode = value;
                    RaisePropertyChanged("LastCountryCode");
                }
            }
        }
        #endregion
        #region Last Region ID
        private int _lastRegionID = 0;
        /// <summary>
        /// The explicit 0 is the same value an int field would get anyway, so a new object and one
        /// loaded without this key both start at 0.
        /// </summary>
        public int LastRegionID
        {
            get { return _lastRegionID; }
            set
            {
                if (_lastRegionID != value)
                {
                    _lastRegionID = value;
                    RaisePropertyChanged("LastRegionID");
                }
            }
        }
        #endregion
        #region Last Report Category
        private int _lastReportCategory;
        /// <summary>
        /// Int starting at 0 with no guard, so any number, including a negative one, is stored and
        /// raised.
        /// </summary>
        public int LastReportCategory
        {
            get { return _lastReportCategory; }
            set
            {
                if (_lastReportCategory != value)
                {
                    _lastReportCategory = value;
                    RaisePropertyChanged("LastReportCategory");
                }
            }
        }
        #endregion
        #region Last Weekly Overview
        private string _lastWeeklyOverview = "";
        /// <summary>
        /// From here down to LastCOListScheduledFieldMinistry, each report setting is a serialized
        /// string that starts empty and uses the same guarded setter. Nothing in this class reads,
        /// parses or validates these strings, so the code that assigns them decides their content.
        /// </summary>
        public string LastWeeklyOverview
        {
            get { return _lastWeeklyOverview; }
            set
            {
                if (_lastWeeklyOverview != value)
                {
                    _lastWeeklyOverview = value;
                    RaisePropertyChanged("LastWeeklyOverview");
                }
            }
        }
        #endregion
        #region Last Congregation Responsibilities
        private string _lastCongregationResponsibilities = "";
        /// <summary>
        /// Json.NET stores each of these under its property name by default. Renaming the property
        /// would leave earlier saved values under the old name, and they would no longer load into
        /// it.
        /// </summary>
        public string LastCongregationResponsibilities
        {
            get { return _lastCongregationResponsibilities; }
            set
            {
                if (_lastCongregationResponsibilities != value)
                {
                    _lastCongregationResponsibilities = value;
                    RaisePropertyChanged("LastCongregationResponsibilities");
                }
            }
        }
        #endregion
        #region Last Congregation Summary
        private string _lastCongregationSummary = "";
        public string LastCongregationSummary
        {
            get { return _lastCongregationSummary; }
            set
            {
                if (_lastCongregationSummary != value)
                {
                    _lastCongregationSummary = value;
                    RaisePropertyChanged("LastCongregationSummary");
                }
            }
        }
        #endregion
        #region Last Group Field Service Reports Collection
        private string _lastGroupFieldServiceReportsCollection = "";
        /// <summary>
        /// Same string pattern. An assignment of the current text raises nothing, so repeated saves
        /// of an unchanged value cause no notification.
        /// </summary>
        public string LastGroupFieldServiceReportsCollection
        {
            get { return _lastGroupFieldServiceReportsCollection; }
            set
            {
                if (_lastGroupFieldServiceReportsCollection != value)
                {
                    _lastGroupFieldServiceReportsCollection = value;
                    RaisePropertyChanged("LastGroupFieldServiceReportsCollection");
                }
            }
        }
        #endregion
        #region Last Assignments By Person
        private string _lastAssignmentsByPerson = "";
        public string LastAssignmentsByPerson
        {
            get { return _lastAssignmentsByPerson; }
            set
            {
                if (_lastAssignmentsByPerson != value)
                {
                    _lastAssignmentsByPerson = value;
                    RaisePropertyChanged("LastAssignmentsByPerson");
                }
            }
        }
        #endregion
        #region Last Pioneers
        private string _lastPioneers = "";
        public string LastPioneers
        {
            get { return _lastPioneers; }
            set
            {
                if (_lastPioneers != value)
                {
                    _lastPioneers = value;
                    RaisePropertyChanged("LastPioneers");
                }
            }
        }
        #endregion
        #region Last Regular Pioneer Hours
        private string _lastRegularPioneerHours = "";
        public string LastRegularPioneerHours
        {
            get { return _lastRegularPioneerHours; }
            set
            {
                if (_lastRegularPioneerHours != value)
                {
                    _lastRegularPioneerHours = value;
                    RaisePropertyChanged("LastRegularPioneerHours");
                }
            }
        }
        #endregion
        #region Last Baptised 1 Year
        private string _lastBaptised1Year = "";
        /// <summary>
        /// The digit in the name is part of the property and notification name, and the two must
        /// stay identical for bindings to update.
        /// </summary>
        public string LastBaptised1Year
        {
            get { return _lastBaptised1Year; }
            set
            {
                if (_lastBaptised1Year != value)
                {
                    _lastBaptised1Year = value;
                    RaisePropertyChanged("LastBaptised1Year");
                }
            }
        }
        #endregion
        #region Last Territory Assignment Records
        private string _lastTerritoryAssignmentRecords = "";
        public string LastTerritoryAssignmentRecords
        {
            get { return _lastTerritoryAssignmentRecords; }
            set
            {
                if (_lastTerritoryAssignmentRecords != value)
                {
                    _lastTerritoryAssignmentRecords = value;
                    RaisePropertyChanged("LastTerritoryAssignmentRecords");
                }
            }
        }
        #endregion
        #region Last Territories Assigned
        private string _lastTerritoriesAssigned = "";
        public string LastTerritoriesAssigned
        {
            get { return _lastTerritoriesAssigned; }
            set
            {
                if (_lastTerritoriesAssigned != value)
                {
                    _lastTerritoriesAssigned = value;
                    RaisePropertyChanged("LastTerritoriesAssigned");
                }
            }
        }
        #endregion
        #region Last Territory Coverage
        private string _lastTerritoryCoverage = "";
        public string LastTerritoryCoverage
        {
            get { return _lastTerritoryCoverage; }
            set
            {
                if (_lastTerritoryCoverage != value)
                {
                    _lastTerritoryCoverage = value;
                    RaisePropertyChanged("LastTerritoryCoverage");
                }
            }
        }
        #endregion
        #region Last Territory Cards
        private string _lastTerritoryCards = "";
        /// <summary>
        /// Starts empty like its neighbours. An empty string here means nothing has been assigned
        /// yet, not that a value was cleared, unless other code assigns empty text deliberately.
        /// </summary>
        public string LastTerritoryCards
        {
            get { return _lastTerritoryCards; }
            set
            {
                if (_lastTerritoryCards != value)
                {
                    _lastTerritoryCards = value;
                    RaisePropertyChanged("LastTerritoryCards");
                }
            }
        }
        #endregion
        #region Last Literature Requests
        private string _lastLiteratureRequests = "";
        public string LastLiteratureRequests
        {
            get { return _lastLiteratureRequests; }
            set
            {
                if (_lastLiteratureRequests != value)
                {
                    _lastLiteratureRequests = value;
                    RaisePropertyChanged("LastLiteratureRequests");
                }
            }
        }
        #endregion
        #region Last Duties Person List
        private string _lastDutiesPersonList = "";
        public string LastDutiesPersonList
        {
            get { return _lastDutiesPersonList; }
            set
            {
                if (_lastDutiesPersonList != value)
                {
                    _lastDutiesPersonList = value;
                    RaisePropertyChanged("LastDutiesPersonList");
                }
            }
        }
        #endregion
        #region Last Weekend Assignments Person List
        private string _lastWeekendAssignmentsPersonList = "";
        public string LastWeekendAssignmentsPersonList
        {
            get { return _lastWeekendAssignmentsPersonList; }
            set
            {
                if (_lastWeekendAssignmentsPersonList != value)
                {
                    _lastWeekendAssignmentsPersonList = value;
                    RaisePropertyChanged("LastWeekendAssignmentsPersonList");
                }
            }
        }
        #endregion
        #region Last Field Service Assignments Person List
        private string _lastFieldServiceAssignmentsPersonList = "";
        public string LastFieldServiceAssignmentsPersonList
        {
            get { return _lastFieldServiceAssignmentsPersonList; }
            set
            {
                if (_lastFieldServiceAssignmentsPersonList != value)
                {
                    _lastFieldServiceAssignmentsPersonList = value;
                    RaisePropertyChanged("LastFieldServiceAssignmentsPersonList");
                }
            }
        }
        #endregion
        #region Last App Persons
        private string _lastAppPersons = "";
        /// <summary>
        /// Stored and raised under its own name. Nothing in the class ties it to LastPersonList or
        /// the other person-related strings.
        /// </summary>
        public string LastAppPersons
        {
            get { return _lastAppPersons; }
            set
            {
                if (_lastAppPersons != value)
                {
                    _lastAppPersons = value;
                    RaisePropertyChanged("LastAppPersons");
                }
            }
        }
        #endregion
        #region Last Life And Ministry Schedule
        private string _lastLifeAndMinistrySchedule = "";
        public string LastLifeAndMinistrySchedule
        {
            get { return _lastLifeAndMinistrySchedule; }
            set
            {
                if (_lastLifeAndMinistrySchedule != value)
                {
                    _lastLifeAndMinistrySchedule = value;
                    RaisePropertyChanged("LastLifeAndMinistrySchedule");
                }
            }
        }
        #endregion
        #region Last Chairman Outline
        private string _lastChairmanOutline = "";
        public string LastChairmanOutline
        {
            get { return _lastChairmanOutline; }
            set
            {
                if (_lastChairmanOutline != value)
                {
                    _lastChairmanOutline = value;
                    RaisePropertyChanged("LastChairmanOutline");
                }
            }
        }
        #endregion
        #region Last School Worksheets
        private string _lastSchoolWorksheets = "";
        public string LastSchoolWorksheets
        {
            get { return _lastSchoolWorksheets; }
            set
            {
                if (_lastSchoolWorksheets != value)
                {
                    _lastSchoolWorksheets = value;
                    RaisePropertyChanged("LastSchoolWorksheets");
                }
            }
        }
        #endregion
        #region Last Congregation Responsibilities By Person
        private string _lastCongregationResponsibilitiesByPerson = "";
        public string LastCongregationResponsibilitiesByPerson
        {
            get { return _lastCongregationResponsibilitiesByPerson; }
            set
            {
                if (_lastCongregationResponsibilitiesByPerson != value)
                {
                    _lastCongregationResponsibilitiesByPerson = value;
                    RaisePropertyChanged("LastCongregationResponsibilitiesByPerson");
                }
            }
        }
        #endregion
        #region Last CLM Assignments By Person
        private string _lastCLMAssignmentsByPerson = "";
        /// <summary>
        /// The capitals in the middle of the name are part of the exact string passed to
        /// RaisePropertyChanged. The case must match for bindings to react.
        /// </summary>
        public string LastCLMAssignmentsByPerson
        {
            get { return _lastCLMAssignmentsByPerson; }
            set
            {
                if (_lastCLMAssignmentsByPerson != value)
                {
                    _lastCLMAssignmentsByPerson = value;
                    RaisePropertyChanged("LastCLMAssignmentsByPerson");
                }
            }
        }
        #endregion

        #region School History
        #region Last School Usage By Person
        private string _lastSchoolUsageHistory = "";
        /// <summary>
        /// The property and its notification are both named LastSchoolUsageHistory, and that name,
        /// not the surrounding region title, is what bindings and serialization use.
        /// </summary>
        public string LastSchoolUsageHistory
        {
            get { return _lastSchoolUsageHistory; }
            set
            {
                if (_lastSchoolUsageHistory != value)
                {
                    _lastSchoolUsageHistory = value;
                    RaisePropertyChanged("LastSchoolUsageHistory");
                }
            }
        }
        #endregion
        #endregion

        #region Non-School History
        #region Last Non-School Usage By Person
        private string _lastNonSchoolUsageHistory = "";
        /// <summary>
        /// The same pattern as the school history value above, kept in a separate field. Changing
        /// one never raises the other.
        /// </summary>
        public string LastNonSchoolUsageHistory
        {
            get { return _lastNonSchoolUsageHistory; }
            set
            {
                if (_lastNonSchoolUsageHistory != value)
                {
                    _lastNonSchoolUsageHistory = value;
                    RaisePropertyChanged("LastNonSchoolUsageHistory");
                }
            }
        }
        #endregion
        #endregion

        #region Last Assignment Slips
        private string _lastAssignmentSlips = "";
        /// <summary>
        /// Starts empty and follows the guarded setter. Assigning null is allowed and counts as a
        /// change from the empty default.
        /// </summary>
        public string LastAssignmentSlips
        {
            get { return _lastAssignmentSlips; }
            set
            {
                if (_lastAssignmentSlips != value)
                {
                    _lastAssignmentSlips = value;
                    RaisePropertyChanged("LastAssignmentSlips");
                }
            }
        }
        #endregion
        #region Last Public Talk Schedule
        private string _lastPublicTalkSchedule = "";
        public string LastPublicTalkSchedule
        {
            get { return _lastPublicTalkSchedule; }
            set
            {
                if (_lastPublicTalkSchedule != value)
                {
                    _lastPublicTalkSchedule = value;
                    RaisePropertyChanged("LastPublicTalkSchedule");
                }
            }
        }
        #endregion
        #region Last Away Public Talk Schedule
        private string _lastAwayPublicTalkSchedule = "";
        public string LastAwayPublicTalkSchedule
        {
            get { return _lastAwayPublicTalkSchedule; }
            set
            {
                if (_lastAwayPublicTalkSchedule != value)
                {
                    _lastAwayPublicTalkSchedule = value;
                    RaisePropertyChanged("LastAwayPublicTalkSchedule");
                }
            }
        }
        #endregion
        #region Last Public Talk Assignments
        private string _lastPublicTalkAssignments = "";
        public string LastPublicTalkAssignments
        {
            get { return _lastPublicTalkAssignments; }
            set
            {
                if (_lastPublicTalkAssignments != value)
                {
                    _lastPublicTalkAssignments = value;
                    RaisePropertyChanged("LastPublicTalkAssignments");
                }
            }
        }
        #endregion
        #region Last Away Public Talks List
        private string _lastAwayPublicTalksList = "";
        public string LastAwayPublicTalksList
        {
            get { return _lastAwayPublicTalksList; }
            set
            {
                if (_lastAwayPublicTalksList != value)
                {
                    _lastAwayPublicTalksList = value;
                    RaisePropertyChanged("LastAwayPublicTalksList");
                }
            }
        }
        #endregion
        #region Last Public Speakers List
        private string _lastPublicSpeakersList = "";
        public string LastPublicSpeakersList
        {
            get { return _lastPublicSpeakersList; }
            set
            {
                if (_lastPublicSpeakersList != value)
                {
                    _lastPublicSpeakersList = value;
                    RaisePropertyChanged("LastPublicSpeakersList");
                }
            }
        }
        #endregion
        #region Last Upcoming Public Speakers
        private string _lastUpcomingPublicSpeakers = "";
        /// <summary>
        /// One of several public talk and speaker strings that are stored separately. None of their
        /// setters raise notifications for the others.
        /// </summary>
        public string LastUpcomingPublicSpeakers
        {
            get { return _lastUpcomingPublicSpeakers; }
            set
            {
                if (_lastUpcomingPublicSpeakers != value)
                {
                    _lastUpcomingPublicSpeakers = value;
                    RaisePropertyChanged("LastUpcomingPublicSpeakers");
                }
            }
        }
        #endregion
        #region Last Visiting Speaker Invitations
        private string _lastVisitingSpeakerInvitations = "";
        public string LastVisitingSpeakerInvitations
        {
            get { return _lastVisitingSpeakerInvitations; }
            set
            {
                if (_lastVisitingSpeakerInvitations != value)
                {
                    _lastVisitingSpeakerInvitations = value;
                    RaisePropertyChanged("LastVisitingSpeakerInvitations");
                }
            }
        }
        #endregion
        #region Last Public Talk History
        private string _lastPublicTalkHistory = "";
        public string LastPublicTalkHistory
        {
            get { return _lastPublicTalkHistory; }
            set
            {
                if (_lastPublicTalkHistory != value)
                {
                    _lastPublicTalkHistory = value;
                    RaisePropertyChanged("LastPublicTalkHistory");
                }
            }
        }
        #endregion
        #region Last Public Speakers Exchange Summary
        private string _lastPublicSpeakersExchangeSummary = "";
        public string LastPublicSpeakersExchangeSummary
        {
            get { return _lastPublicSpeakersExchangeSummary; }
            set
            {
                if (_lastPublicSpeakersExchangeSummary != value)
                {
                    _lastPublicSpeakersExchangeSummary = value;
                    RaisePropertyChanged("LastPublicSpeakersExchangeSummary");
                }
            }
        }
        #endregion
        #region Last Public Speakers Exchange History
        private string _lastPublicSpeakersExchangeHistory = "";
        public string LastPublicSpeakersExchangeHistory
        {
            get { return _lastPublicSpeakersExchangeHistory; }
            set
            {
                if (_lastPublicSpeakersExchangeHistory != value)
                {
                    _lastPublicSpeakersExchangeHistory = value;
                    RaisePropertyChanged("LastPublicSpeakersExchangeHistory");
                }
            }
        }
        #endregion
        #region Last Duties Schedule
        private string _lastDutiesSchedule = "";
        /// <summary>
        /// The duty, cleaning, garden and maintenance schedule strings below are separate settings.
        /// Each raises only its own name when it changes.
        /// </summary>
        public string LastDutiesSchedule
        {
            get { return _lastDutiesSchedule; }
            set
            {
                if (_lastDutiesSchedule != value)
                {
                    _lastDutiesSchedule = value;
                    RaisePropertyChanged("LastDutiesSchedule");
                }
            }
        }
        #endregion
        #region Last Cleaning Schedule
        private string _lastCleaningSchedule = "";
        public string LastCleaningSchedule
        {
            get { return _lastCleaningSchedule; }
            set
            {
                if (_lastCleaningSchedule != value)
                {
                    _lastCleaningSchedule = value;
                    RaisePropertyChanged("LastCleaningSchedule");
                }
            }
        }
        #endregion
        #region Last Garden Care Schedule
        private string _lastGardenCareSchedule = "";
        public string LastGardenCareSchedule
        {
            get { return _lastGardenCareSchedule; }
            set
            {
                if (_lastGardenCareSchedule != value)
                {
                    _lastGardenCareSchedule = value;
                    RaisePropertyChanged("LastGardenCareSchedule");
                }
            }
        }
        #endregion
        #region Last Maintenance Calendar
        private string _lastMaintenanceCalendar = "";
        public string LastMaintenanceCalendar
        {
            get { return _lastMaintenanceCalendar; }
            set
            {
                if (_lastMaintenanceCalendar != value)
                {
                    _lastMaintenanceCalendar = value;
                    RaisePropertyChanged("LastMaintenanceCalendar");
                }
            }
        }
        #endregion
        #region Last Maintenance Schedule Yearly
        private string _lastMaintenanceScheduleYearly = "";
        public string LastMaintenanceScheduleYearly
        {
            get { return _lastMaintenanceScheduleYearly; }
            set
            {
                if (_lastMaintenanceScheduleYearly != value)
                {
                    _lastMaintenanceScheduleYearly = value;
                    RaisePropertyChanged("LastMaintenanceScheduleYearly");
                }
            }
        }
        #endregion
        #region Last Maintenance Schedule Monthly
        private string _lastMaintenanceScheduleMonthly = "";
        public string LastMaintenanceScheduleMonthly
        {
            get { return _lastMaintenanceScheduleMonthly; }
            set
            {
                if (_lastMaintenanceScheduleMonthly != value)
                {
                    _lastMaintenanceScheduleMonthly = value;
                    RaisePropertyChanged("LastMaintenanceScheduleMonthly");
                }
            }
        }
        #endregion
        #region Last Maintenance Duties By Person
        private string _lastMaintenanceDutiesByPerson = "";
        /// <summary>
        /// Starts empty. Like every string in this run, it is included in serialization because it
        /// has a public getter and setter and no [JsonIgnore].
        /// </summary>
        public string LastMaintenanceDutiesByPerson
        {
            get { return _lastMaintenanceDutiesByPerson; }
            set
            {
                if (_lastMaintenanceDutiesByPerson != value)
                {
                    _lastMaintenanceDutiesByPerson = value;
                    RaisePropertyChanged("LastMaintenanceDutiesByPerson");
                }
            }
        }
        #endregion

        #region Last Field Service Groups
        private string _lastFieldServiceGroups = "";
        public string LastFieldServiceGroups
        {
            get { return _lastFieldServiceGroups; }
            set
            {
                if (_lastFieldServiceGroups != value)
                {
                    _lastFieldServiceGroups = value;
                    RaisePropertyChanged("LastFieldServiceGroups");
                }
            }
        }
        #endregion
        #region Last Other Groups
        private string _lastOtherGroups = "";
        public string LastOtherGroups
        {
            get { return _lastOtherGroups; }
            set
            {
                if (_lastOtherGroups != value)
                {
                    _lastOtherGroups = value;
                    RaisePropertyChanged("LastOtherGroups");
                }
            }
        }
        #endregion
        #region Last Person List
        private string _lastPersonList = "";
        public string LastPersonList
        {
            get { return _lastPersonList; }
            set
            {
                if (_lastPersonList != value)
                {
                    _lastPersonList = value;
                    RaisePropertyChanged("LastPersonList");
                }
            }
        }
        #endregion
        #region Last Person Contact Information
        private string _lastPersonContactInformation = "";
        public string LastPersonContactInformation
        {
            get { return _lastPersonContactInformation; }
            set
            {
                if (_lastPersonContactInformation != value)
                {
                    _lastPersonContactInformation = value;
                    RaisePropertyChanged("LastPersonContactInformation");
                }
            }
        }
        #endregion
        #region Last Person Detailed Information
        private string _lastPersonDetailedInformation = "";
        public string LastPersonDetailedInformation
        {
            get { return _lastPersonDetailedInformation; }
            set
            {
                if (_lastPersonDetailedInformation != value)
                {
                    _lastPersonDetailedInformation = value;
                    RaisePropertyChanged("LastPersonDetailedInformation");
                }
            }
        }
        #endregion
        #region Last Person Information Check
        private string _lastPersonInformationCheck = "";
        public string LastPersonInformationCheck
        {
            get { return _lastPersonInformationCheck; }
            set
            {
                if (_lastPersonInformationCheck != value)
                {
                    _lastPersonInformationCheck = value;
                    RaisePropertyChanged("LastPersonInformationCheck");
                }
            }
        }
        #endregion
        #region Last Persons Spiritual Summary
        private string _lastPersonsSpiritualSummary = "";
        public string LastPersonsSpiritualSummary
        {
            get { return _lastPersonsSpiritualSummary; }
            set
            {
                if (_lastPersonsSpiritualSummary != value)
                {
                    _lastPersonsSpiritualSummary = value;
                    RaisePropertyChanged("LastPersonsSpiritualSummary");
                }
            }
        }
        #endregion
        #region Last Emergency Contact List
        private string _lastEmergencyContactList = "";
        /// <summary>
        /// The condensed variant after this one has its own field and name. Storing one leaves the
        /// other as it was.
        /// </summary>
        public string LastEmergencyContactList
        {
            get { return _lastEmergencyContactList; }
            set
            {
                if (_lastEmergencyContactList != value)
                {
                    _lastEmergencyContactList = value;
                    RaisePropertyChanged("LastEmergencyContactList");
                }
            }
        }
        #endregion
        #region Last Emergency Contact List Condensed
        private string _lastEmergencyContactListCondensed = "";
        public string LastEmergencyContactListCondensed
        {
            get { return _lastEmergencyContactListCondensed; }
            set
            {
                if (_lastEmergencyContactListCondensed != value)
                {
                    _lastEmergencyContactListCondensed = value;
                    RaisePropertyChanged("LastEmergencyContactListCondensed");
                }
            }
        }
        #endregion
        #region Last Person Away Periods
        private string _lastPersonAwayPeriods = "";
        public string LastPersonAwayPeriods
        {
            get { return _lastPersonAwayPeriods; }
            set
            {
                if (_lastPersonAwayPeriods != value)
                {
                    _lastPersonAwayPeriods = value;
                    RaisePropertyChanged("LastPersonAwayPeriods");
                }
            }
        }
        #endregion
        #region Last S10 Congregation Analysis Report
        private string _lastS10CongregationAnalysisReport = "";
        /// <summary>
        /// Letters and digits in the name belong to the exact property name. The notification
        /// string repeats it character for character.
        /// </summary>
        public string LastS10CongregationAnalysisReport
        {
            get { return _lastS10CongregationAnalysisReport; }
            set
            {
                if (_lastS10CongregationAnalysisReport != value)
                {
                    _lastS10CongregationAnalysisReport = value;
                    RaisePropertyChanged("LastS10CongregationAnalysisReport");
                }
            }
        }
        #endregion
        #region Last S21 Publisher Cards
        private string _lastS21PublisherCards = "";
        public string LastS21PublisherCards
        {
            get { return _lastS21PublisherCards; }
            set
            {
                if (_lastS21PublisherCards != value)
                {
                    _lastS21PublisherCards = value;
                    RaisePropertyChanged("LastS21PublisherCards");
                }
            }
        }
        #endregion
        #region Last S21 Publisher Cards For CO
        private string _lastS21PublisherCardsForCO = "";
        public string LastS21PublisherCardsForCO
        {
            get { return _lastS21PublisherCardsForCO; }
            set
            {
                if (_lastS21PublisherCardsForCO != value)
                {
                    _lastS21PublisherCardsForCO = value;
                    RaisePropertyChanged("LastS21PublisherCardsForCO");
                }
            }
        }
        #endregion
        #region Last Congregation Field Service Summary
        private string _lastCongregationFieldServiceSummary = "";
        public string LastCongregationFieldServiceSummary
        {
            get { return _lastCongregationFieldServiceSummary; }
            set
            {
                if (_lastCongregationFieldServiceSummary != value)
                {
                    _lastCongregationFieldServiceSummary = value;
                    RaisePropertyChanged("LastCongregationFieldServiceSummary");
                }
            }
        }
        #endregion
        #region Last S1 Congregation Field Service Totals
        private string _lastCongregationFieldServiceTotals = "";
        /// <summary>
        /// Bindings and serialization use the property name LastCongregationFieldServiceTotals; its
        /// notification string matches that name, not the surrounding region title.
        /// </summary>
        public string LastCongregationFieldServiceTotals
        {
            get { return _lastCongregationFieldServiceTotals; }
            set
            {
                if (_lastCongregationFieldServiceTotals != value)
                {
                    _lastCongregationFieldServiceTotals = value;
                    RaisePropertyChanged("LastCongregationFieldServiceTotals");
                }
            }
        }
        #endregion
        #region Last Publishers Field Service Summary
        private string _lastPublishersFieldServiceSummary = "";
        public string LastPublishersFieldServiceSummary
        {
            get { return _lastPublishersFieldServiceSummary; }
            set
            {
                if (_lastPublishersFieldServiceSummary != value)
                {
                    _lastPublishersFieldServiceSummary = value;
                    RaisePropertyChanged("LastPublishersFieldServiceSummary");
                }
            }
        }
        #endregion
        #region Last Publishers Field Service Detailed
        private string _lastPublishersFieldServiceDetailed = "";
        public string LastPublishersFieldServiceDetailed
        {
            get { return _lastPublishersFieldServiceDetailed; }
            set
            {
                if (_lastPublishersFieldServiceDetailed != value)
                {
                    _lastPublishersFieldServiceDetailed = value;
                    RaisePropertyChanged("LastPublishersFieldServiceDetailed");
                }
            }
        }
        #endregion
        #region Last Publisher JWOrg Summary
        private string _lastPublisherJWOrgSummary = "";
        public string LastPublisherJWOrgSummary
        {
            get { return _lastPublisherJWOrgSummary; }
            set
            {
                if (_lastPublisherJWOrgSummary != value)
                {
                    _lastPublisherJWOrgSummary = value;
                    RaisePropertyChanged("LastPublisherJWOrgSummary");
                }
            }
        }
        #endregion
        #region Last Missing Reports
        private string _lastMissingReports = "";
        public string LastMissingReports
        {
            get { return _lastMissingReports; }
            set
            {
                if (_lastMissingReports != value)
                {
                    _lastMissingReports = value;
                    RaisePropertyChanged("LastMissingReports");
                }
            }
        }
        #endregion
        #region Last Missing And Zero Hour Reports History
        private string _lastMissingAndZeroHourReportsHistory = "";
        /// <summary>
        /// Starts empty and accepts any text. Zero-length text and null are both stored when
        /// assigned, and only null differs from the default.
        /// </summary>
        public string LastMissingAndZeroHourReportsHistory
        {
            get { return _lastMissingAndZeroHourReportsHistory; }
            set
            {
                if (_lastMissingAndZeroHourReportsHistory != value)
                {
                    _lastMissingAndZeroHourReportsHistory = value;
                    RaisePropertyChanged("LastMissingAndZeroHourReportsHistory");
                }
            }
        }
        #endregion
        #region Last Field Service Schedule
        private string _lastFieldServiceSchedule = "";
        public string LastFieldServiceSchedule
        {
            get { return _lastFieldServiceSchedule; }
            set
            {
                if (_lastFieldServiceSchedule != value)
                {
                    _lastFieldServiceSchedule = value;
                    RaisePropertyChanged("LastFieldServiceSchedule");
                }
            }
        }
        #endregion
        #region Last Public Witnessing Schedule
        private string _lastPublicWitnessingSchedule = "";
        public string LastPublicWitnessingSchedule
        {
            get { return _lastPublicWitnessingSchedule; }
            set
            {
                if (_lastPublicWitnessingSchedule != value)
                {
                    _lastPublicWitnessingSchedule = value;
                    RaisePropertyChanged("LastPublicWitnessingSchedule");
                }
            }
        }
        #endregion
        #region Last Circuit Overseer Report
        private string _lastCircuitOverseerReport = "";
        public string LastCircuitOverseerReport
        {
            get { return _lastCircuitOverseerReport; }
            set
            {
                if (_lastCircuitOverseerReport != value)
                {
                    _lastCircuitOverseerReport = value;
                    RaisePropertyChanged("LastCircuitOverseerReport");
                }
            }
        }
        #endregion
        #region Last CO Visit Schedule
        private string _lastCOVisitSchedule = "";
        public string LastCOVisitSchedule
        {
            get { return _lastCOVisitSchedule; }
            set
            {
                if (_lastCOVisitSchedule != value)
                {
                    _lastCOVisitSchedule = value;
                    RaisePropertyChanged("LastCOVisitSchedule");
                }
            }
        }
        #endregion
        #region Last CO Details Host Shepherding Meals
        private string _lastCODetailsHostShepherdingMeals = "";
        public string LastCODetailsHostShepherdingMeals
        {
            get { return _lastCODetailsHostShepherdingMeals; }
            set
            {
                if (_lastCODetailsHostShepherdingMeals != value)
                {
                    _lastCODetailsHostShepherdingMeals = value;
                    RaisePropertyChanged("LastCODetailsHostShepherdingMeals");
                }
            }
        }
        #endregion
        #region Last CO List Scheduled Field Ministry
        private string _lastCOListScheduledFieldMinistry = "";
        /// <summary>
        /// This is the last of the report strings. Any new report setting added after it needs its
        /// own field, property and matching notification name.
        /// </summary>
        public string LastCOListScheduledFieldMinistry
        {
            get { return _lastCOListScheduledFieldMinistry; }
            set
            {
                if (_lastCOListScheduledFieldMinistry != value)
                {
                    _lastCOListScheduledFieldMinistry = value;
                    RaisePropertyChanged("LastCOListScheduledFieldMinistry");
                }
            }
        }
        #endregion

        //---Horizon---//
        #region Public Talks Not Scheduled Period
        private int _publicTalksNotScheduledPeriod = 6;
        /// <summary>
        /// Five int settings start here with defaults of 6, 4, 2, 8 and 8. None of the setters
        /// enforce a range, so zero and negative values are stored, and the unit is not fixed by
        /// this class.
        /// </summary>
        public int PublicTalksNotScheduledPeriod
        {
            get { return _publicTalksNotScheduledPeriod; }
            set
            {
                if (_publicTalksNotScheduledPeriod != value)
                {
                    _publicTalksNotScheduledPeriod = value;
                    RaisePropertyChanged("PublicTalksNotScheduledPeriod");
                }
            }
        }
        #endregion
        #region Field Service Not Scheduled Period
        private int _fieldServiceNotScheduledPeriod = 4;
        public int FieldServiceNotScheduledPeriod
        {
            get { return _fieldServiceNotScheduledPeriod; }
            set
            {
                if (_fieldServiceNotScheduledPeriod != value)
                {
                    _fieldServiceNotScheduledPeriod = value;
                    RaisePropertyChanged("FieldServiceNotScheduledPeriod");
                }
            }
        }
        #endregion
        #region Shared Persons Not Recently Connected Period
        private int _sharedPersonsNotRecentlyConnectedPeriod = 2;
        /// <summary>
        /// Starts at 2. Like the other periods, changing it raises only its own name; nothing here
        /// recalculates anything that depends on it.
        /// </summary>
        public int SharedPersonsNotRecentlyConnectedPeriod
        {
            get { return _sharedPersonsNotRecentlyConnectedPeriod; }
            set
            {
                if (_sharedPersonsNotRecentlyConnectedPeriod != value)
                {
                    _sharedPersonsNotRecentlyConnectedPeriod = value;
                    RaisePropertyChanged("SharedPersonsNotRecentlyConnectedPeriod");
                }
            }
        }
        #endregion
        #region Weekend Assignments Not Scheduled Period
        private int _weekendAssignmentsNotScheduledPeriod = 8;
        public int WeekendAssignmentsNotScheduledPeriod
        {
            get { return _weekendAssignmentsNotScheduledPeriod; }
            set
            {
                if (_weekendAssignmentsNotScheduledPeriod != value)
                {
                    _weekendAssignmentsNotScheduledPeriod = value;
                    RaisePropertyChanged("WeekendAssignmentsNotScheduledPeriod");
                }
            }
        }
        #endregion
        #region Duties Not Scheduled Period
        private int _dutiesNotScheduledPeriod = 8;
        /// <summary>
        /// Shares its default of 8 with the weekend period above, but the two are separate fields
        /// and change independently.
        /// </summary>
        public int DutiesNotScheduledPeriod
        {
            get { return _dutiesNotScheduledPeriod; }
            set
            {
                if (_dutiesNotScheduledPeriod != value)
                {
                    _dutiesNotScheduledPeriod = value;
                    RaisePropertyChanged("DutiesNotScheduledPeriod");
                }
            }
        }
        #endregion

        #region Person Information Check Fields
        #region First Name
        private bool _missingPersonInformationFieldsFirstName = true;
        /// <summary>
        /// There are eight person-information flags in this group. Seven start true and only Family
        /// starts false. Each setter changes only its own flag.
        /// </summary>
        public bool MissingPersonInformationFieldsFirstName
        {
            get { return _missingPersonInformationFieldsFirstName; }
            set
            {
                if (_missingPersonInformationFieldsFirstName != value)
                {
                    _missingPersonInformationFieldsFirstName = value;
                    RaisePropertyChanged("MissingPersonInformationFieldsFirstName");
                }
            }
        }
        #endregion
        #region Last Name
        private bool _missingPersonInformationFieldsLastName = true;
        public bool MissingPersonInformationFieldsLastName
        {
            get { return _missingPersonInformationFieldsLastName; }
            set
            {
                if (_missingPersonInformationFieldsLastName != value)
                {
                    _missingPersonInformationFieldsLastName = value;
                    RaisePropertyChanged("MissingPersonInformationFieldsLastName");
                }
            }
        }
        #endregion
        #region Phone
        private bool _missingPersonInformationFieldsPhone = true;
        public bool MissingPersonInformationFieldsPhone
        {
            get { return _missingPersonInformationFieldsPhone; }
            set
            {
                if (_missingPersonInformationFieldsPhone != value)
                {
                    _missingPersonInformationFieldsPhone = value;
                    RaisePropertyChanged("MissingPersonInformationFieldsPhone");
                }
            }
        }
        #endregion
        #region Address
        private bool _missingPersonInformationFieldsAddress = true;
        public bool MissingPersonInformationFieldsAddress
        {
            get { return _missingPersonInformationFieldsAddress; }
            set
            {
                if (_missingPersonInformationFieldsAddress != value)
                {
                    _missingPersonInformationFieldsAddress = value;
                    RaisePropertyChanged("MissingPersonInformationFieldsAddress");
                }
            }
        }
        #endregion
        #region Email
        private bool _missingPersonInformationFieldsEmail = true;
        public bool MissingPersonInformationFieldsEmail
        {
            get { return _missingPersonInformationFieldsEmail; }
            set
            {
                if (_missingPersonInformationFieldsEmail != value)
                {
                    _missingPersonInformationFieldsEmail = value;
                    RaisePropertyChanged("MissingPersonInformationFieldsEmail");
                }
            }
        }
        #endregion
        #region Date Of Birth
        private bool _missingPersonInformationFieldsDateOfBirth = true;
        public bool MissingPersonInformationFieldsDateOfBirth
        {
            get { return _missingPersonInformationFieldsDateOfBirth; }
            set
            {
                if (_missingPersonInformationFieldsDateOfBirth != value)
                {
                    _missingPersonInformationFieldsDateOfBirth = value;
                    RaisePropertyChanged("MissingPersonInformationFieldsDateOfBirth");
                }
            }
        }
        #endregion
        #region Family
        private bool _missingPersonInformationFieldsFamily;
        /// <summary>
        /// The only flag in the person-information group without a true initializer, so a new
        /// object starts with it off.
        /// </summary>
        public bool MissingPersonInformationFieldsFamily
        {
            get { return _missingPersonInformationFieldsFamily; }
            set
            {
                if (_missingPersonInformationFieldsFamily != value)
                {
                    _missingPersonInformationFieldsFamily = value;
                    RaisePropertyChanged("MissingPersonInformationFieldsFamily");
                }
            }
        }
        #endregion
        #region Date Immersed
        private bool _missingPersonInformationFieldsDateImmersed = true;
        /// <summary>
        /// Starts true like most flags in this group. A stored false from serialized data replaces
        /// the default on load.
        /// </summary>
        public bool MissingPersonInformationFieldsDateImmersed
        {
            get { return _missingPersonInformationFieldsDateImmersed; }
            set
            {
                if (_missingPersonInformationFieldsDateImmersed != value)
                {
                    _missingPersonInformationFieldsDateImmersed = value;
                    RaisePropertyChanged("MissingPersonInformationFieldsDateImmersed");
                }
            }
        }
        #endregion
        #endregion

        #region Weekend Assignments Not Scheduled Person Types
        #region Chairman
        private bool _weekendAssignmentsNotScheduledChairman = true;
        /// <summary>
        /// Of the four weekend person-type flags, Chairman and WTReader start true, and Custom1 and
        /// Custom2 start false.
        /// </summary>
        public bool WeekendAssignmentsNotScheduledChairman
        {
            get { return _weekendAssignmentsNotScheduledChairman; }
            set
            {
                if (_weekendAssignmentsNotScheduledChairman != value)
                {
                    _weekendAssignmentsNotScheduledChairman = value;
                    RaisePropertyChanged("WeekendAssignmentsNotScheduledChairman");
                }
            }
        }
        #endregion
        #region WT Reader
        private bool _weekendAssignmentsNotScheduledWTReader = true;
        public bool WeekendAssignmentsNotScheduledWTReader
        {
            get { return _weekendAssignmentsNotScheduledWTReader; }
            set
            {
                if (_weekendAssignmentsNotScheduledWTReader != value)
                {
                    _weekendAssignmentsNotScheduledWTReader = value;
                    RaisePropertyChanged("WeekendAssignmentsNotScheduledWTReader");
                }
            }
        }
        #endregion
        #region Custom 1
        /// <summary>
        /// The explicit false matches the default for a bool field. The value is spelled out here
        /// but behaves the same as leaving the initializer off.
        /// </summary>
        private bool _weekendAssignmentsNotScheduledCustom1 = false;
        public bool WeekendAssignmentsNotScheduledCustom1
        {
            get { return _weekendAssignmentsNotScheduledCustom1; }
            set
            {
                if (_weekendAssignmentsNotScheduledCustom1 != value)
                {
                    _weekendAssignmentsNotScheduledCustom1 = value;
                    RaisePropertyChanged("WeekendAssignmentsNotScheduledCustom1");
                }
            }
        }
        #endregion
        #region Custom 2
        private bool _weekendAssignmentsNotScheduledCustom2 = false;
        public bool WeekendAssignmentsNotScheduledCustom2
        {
            get { return _weekendAssignmentsNotScheduledCustom2; }
            set
            {
                if (_weekendAssignmentsNotScheduledCustom2 != value)
                {
                    _weekendAssignmentsNotScheduledCustom2 = value;
                    RaisePropertyChanged("WeekendAssignmentsNotScheduledCustom2");
                }
            }
        }
        #endregion
        #endregion

        #region Duties Not Scheduled Person Types
        #region Duty 1
        private bool _dutiesNotScheduledDuty1 = true;
        /// <summary>
        /// This group has nine flags: Duty1 to Duty8 and Cleaning. All start true and none affects
        /// another.
        /// </summary>
        public bool DutiesNotScheduledDuty1
        {
            get { return _dutiesNotScheduledDuty1; }
            set
            {
                if (_dutiesNotScheduledDuty1 != value)
                {
                    _dutiesNotScheduledDuty1 = value;
                    RaisePropertyChanged("DutiesNotScheduledDuty1");
                }
            }
        }
        #endregion
        #region Duty 2
        private bool _dutiesNotScheduledDuty2 = true;
        public bool DutiesNotScheduledDuty2
        {
            get { return _dutiesNotScheduledDuty2; }
            set
            {
                if (_dutiesNotScheduledDuty2 != value)
                {
                    _dutiesNotScheduledDuty2 = value;
                    RaisePropertyChanged("DutiesNotScheduledDuty2");
                }
            }
        }
        #endregion
        #region Duty 3
        private bool _dutiesNotScheduledDuty3 = true;
        public bool DutiesNotScheduledDuty3
        {
            get { return _dutiesNotScheduledDuty3; }
            set
            {
                if (_dutiesNotScheduledDuty3 != value)
                {
                    _dutiesNotScheduledDuty3 = value;
                    RaisePropertyChanged("DutiesNotScheduledDuty3");
                }
            }
        }
        #endregion
        #region Duty 4
        private bool _dutiesNotScheduledDuty4 = true;
        public bool DutiesNotScheduledDuty4
        {
            get { return _dutiesNotScheduledDuty4; }
            set
            {
                if (_dutiesNotScheduledDuty4 != value)
                {
                    _dutiesNotScheduledDuty4 = value;
                    RaisePropertyChanged("DutiesNotScheduledDuty4");
                }
            }
        }
        #endregion
        #region Duty 5
        private bool _dutiesNotScheduledDuty5 = true;
        public bool DutiesNotScheduledDuty5
        {
            get { return _dutiesNotScheduledDuty5; }
            set
            {
                if (_dutiesNotScheduledDuty5 != value)
                {
                    _dutiesNotScheduledDuty5 = value;
                    RaisePropertyChanged("DutiesNotScheduledDuty5");
                }
            }
        }
        #endregion
        #region Duty 6
        private bool _dutiesNotScheduledDuty6 = true;
        public bool DutiesNotScheduledDuty6
        {
            get { return _dutiesNotScheduledDuty6; }
            set
            {
                if (_dutiesNotScheduledDuty6 != value)
                {
                    _dutiesNotScheduledDuty6 = value;
                    RaisePropertyChanged("DutiesNotScheduledDuty6");
                }
            }
        }
        #endregion
        #region Duty 7
        private bool _dutiesNotScheduledDuty7 = true;
        public bool DutiesNotScheduledDuty7
        {
            get { return _dutiesNotScheduledDuty7; }
            set
            {
                if (_dutiesNotScheduledDuty7 != value)
                {
                    _dutiesNotScheduledDuty7 = value;
                    RaisePropertyChanged("DutiesNotScheduledDuty7");
                }
            }
        }
        #endregion
        #region Duty 8
        private bool _dutiesNotScheduledDuty8 = true;
        public bool DutiesNotScheduledDuty8
        {
            get { return _dutiesNotScheduledDuty8; }
            set
            {
                if (_dutiesNotScheduledDuty8 != value)
                {
                    _dutiesNotScheduledDuty8 = value;
                    RaisePropertyChanged("DutiesNotScheduledDuty8");
                }
            }
        }
        #endregion
        #region Cleaning
        private bool _dutiesNotScheduledCleaning = true;
        /// <summary>
        /// The last of the nine duty flags. It also starts true, so a new object has every duty
        /// type enabled.
        /// </summary>
        public bool DutiesNotScheduledCleaning
        {
            get { return _dutiesNotScheduledCleaning; }
            set
            {
                if (_dutiesNotScheduledCleaning != value)
                {
                    _dutiesNotScheduledCleaning = value;
                    RaisePropertyChanged("DutiesNotScheduledCleaning");
                }
            }
        }
        #endregion
        #endregion

        //---Circuit Overseer---//
        #region Upcoming CO Visit Date
        private DateTime _upcomingCOVisitDate;
        /// <summary>
        /// Has no initializer, so it holds DateTime.MinValue until a date is set. DateTime equality
        /// compares ticks only, and values that differ only in Kind raise no notification.
        /// </summary>
        public DateTime UpcomingCOVisitDate
        {
            get { return _upcomingCOVisitDate; }
            set
            {
                if (_upcomingCOVisitDate != value)
                {
                    _upcomingCOVisitDate = value;
                    RaisePropertyChanged("UpcomingCOVisitDate");
                }
            }
        }
        #endregion

        #region CO Visit CO/BE
        #region CO Visit CO/BE Checkbox 1
        private bool _cOVisitCOBECheckbox1 = false;
        /// <summary>
        /// Seven numbered CO/BE flags follow. All start false explicitly. The numbers are part of
        /// the names, and this class gives them no other meaning.
        /// </summary>
        public bool COVisitCOBECheckbox1
        {
            get { return _cOVisitCOBECheckbox1; }
            set
            {
                if (_cOVisitCOBECheckbox1 != value)
                {
                    _cOVisitCOBECheckbox1 = value;
                    RaisePropertyChanged("COVisitCOBECheckbox1");
                }
            }
        }
        #endregion
        #region CO Visit CO/BE Checkbox 2
        private bool _cOVisitCOBECheckbox2 = false;
        public bool COVisitCOBECheckbox2
        {
            get { return _cOVisitCOBECheckbox2; }
            set
            {
                if (_cOVisitCOBECheckbox2 != value)
                {
                    _cOVisitCOBECheckbox2 = value;
                    RaisePropertyChanged("COVisitCOBECheckbox2");
                }
            }
        }
        #endregion
        #region CO Visit CO/BE Checkbox 3
        private bool _cOVisitCOBECheckbox3 = false;
        public bool COVisitCOBECheckbox3
        {
            get { return _cOVisitCOBECheckbox3; }
            set
            {
                if (_cOVisitCOBECheckbox3 != value)
                {
                    _cOVisitCOBECheckbox3 = value;
                    RaisePropertyChanged("COVisitCOBECheckbox3");
                }
            }
        }
        #endregion
        #region CO Visit CO/BE Checkbox 4
        private bool _cOVisitCOBECheckbox4 = false;
        public bool COVisitCOBECheckbox4
        {
            get { return _cOVisitCOBECheckbox4; }
            set
            {
                if (_cOVisitCOBECheckbox4 != value)
                {
                    _cOVisitCOBECheckbox4 = value;
                    RaisePropertyChanged("COVisitCOBECheckbox4");
                }
            }
        }
        #endregion
        #region CO Visit CO/BE Checkbox 5
        private bool _cOVisitCOBECheckbox5 = false;
        /// <summary>
        /// The fifth of the seven CO/BE flags. Like the others, it is stored, serialized and raised
        /// on its own.
        /// </summary>
        public bool COVisitCOBECheckbox5
        {
            get { return _cOVisitCOBECheckbox5; }
            set
            {
                if (_cOVisitCOBECheckbox5 != value)
                {
                    _cOVisitCOBECheckbox5 = value;
                    RaisePropertyChanged("COVisitCOBECheckbox5");
                }
            }
        }
        #endregion
        #region CO Visit CO/BE Checkbox 6
        private bool _cOVisitCOBECheckbox6 = false;
        public bool COVisitCOBECheckbox6
        {
            get { return _cOVisitCOBECheckbox6; }
            set
            {
                if (_cOVisitCOBECheckbox6 != value)
                {
                    _cOVisitCOBECheckbox6 = value;
                    RaisePropertyChanged("COVisitCOBECheckbox6");
                }
            }
        }
        #endregion
        #region CO Visit CO/BE Checkbox 7
        private bool _cOVisitCOBECheckbox7 = false;
        public bool COVisitCOBECheckbox7
        {
            get { return _cOVisitCOBECheckbox7; }
            set
            {
                if (_cOVisitCOBECheckbox7 != value)
                {
                    _cOVisitCOBECheckbox7 = value;
                    RaisePropertyChanged("COVisitCOBECheckbox7");
                }
            }
        }
        #endregion
        #endregion

        #region CO Visit Congregation Secretary
        #region CO Visit Congregation Secretary Checkbox 1
        private bool _cOVisitSecretaryCheckbox1 = false;
        /// <summary>
        /// Six numbered secretary flags, all starting false. They are separate from the CO/BE flags
        /// even when they share a number.
        /// </summary>
        public bool COVisitSecretaryCheckbox1
        {
            get { return _cOVisitSecretaryCheckbox1; }
            set
            {
                if (_cOVisitSecretaryCheckbox1 != value)
                {
                    _cOVisitSecretaryCheckbox1 = value;
                    RaisePropertyChanged("COVisitSecretaryCheckbox1");
                }
            }
        }
        #endregion
        #region CO Visit Congregation Secretary Checkbox 2
        private bool _cOVisitSecretaryCheckbox2 = false;
        public bool COVisitSecretaryCheckbox2
        {
            get { return _cOVisitSecretaryCheckbox2; }
            set
            {
                if (_cOVisitSecretaryCheckbox2 != value)
                {
                    _cOVisitSecretaryCheckbox2 = value;
                    RaisePropertyChanged("COVisitSecretaryCheckbox2");
                }
            }
        }
        #endregion
        #region CO Visit Congregation Secretary Checkbox 3
        private bool _cOVisitSecretaryCheckbox3 = false;
        public bool COVisitSecretaryCheckbox3
        {
            get { return _cOVisitSecretaryCheckbox3; }
            set
            {
                if (_cOVisitSecretaryCheckbox3 != value)
                {
                    _cOVisitSecretaryCheckbox3 = value;
                    RaisePropertyChanged("COVisitSecretaryCheckbox3");
                }
            }
        }
        #endregion
        #region CO Visit Congregation Secretary Checkbox 4
        private bool _cOVisitSecretaryCheckbox4 = false;
        public bool COVisitSecretaryCheckbox4
        {
            get { return _cOVisitSecretaryCheckbox4; }
            set
            {
                if (_cOVisitSecretaryCheckbox4 != value)
                {
                    _cOVisitSecretaryCheckbox4 = value;
                    RaisePropertyChanged("COVisitSecretaryCheckbox4");
                }
            }
        }
        #endregion
        #region CO Visit Congregation Secretary Checkbox 5
        private bool _cOVisitSecretaryCheckbox5 = false;
        /// <summary>
        /// Setting this flag touches no other checkbox, so the group can be in any mix of checked
        /// and unchecked states.
        /// </summary>
        public bool COVisitSecretaryCheckbox5
        {
            get { return _cOVisitSecretaryCheckbox5; }
            set
            {
                if (_cOVisitSecretaryCheckbox5 != value)
                {
                    _cOVisitSecretaryCheckbox5 = value;
                    RaisePropertyChanged("COVisitSecretaryCheckbox5");
                }
            }
        }
        #endregion
        #region CO Visit Congregation Secretary Checkbox 6
        private bool _cOVisitSecretaryCheckbox6 = false;
        public bool COVisitSecretaryCheckbox6
        {
            get { return _cOVisitSecretaryCheckbox6; }
            set
            {
                if (_cOVisitSecretaryCheckbox6 != value)
                {
                    _cOVisitSecretaryCheckbox6 = value;
                    RaisePropertyChanged("COVisitSecretaryCheckbox6");
                }
            }
        }
        #endregion
        #endregion

        #region CO Visit Service Overseer
        #region CO Visit Service Overseer Checkbox 1
        private bool _cOVisitServiceOverseerCheckbox1 = false;
        /// <summary>
        /// Six numbered service overseer flags, all starting false and each raised under its own
        /// exact name.
        /// </summary>
        public bool COVisitServiceOverseerCheckbox1
        {
            get { return _cOVisitServiceOverseerCheckbox1; }
            set
            {
                if (_cOVisitServiceOverseerCheckbox1 != value)
                {
                    _cOVisitServiceOverseerCheckbox1 = value;
                    RaisePropertyChanged("COVisitServiceOverseerCheckbox1");
                }
            }
        }
        #endregion
        #region CO Visit Service Overseer Checkbox 2
        private bool _cOVisitServiceOverseerCheckbox2 = false;
        public bool COVisitServiceOverseerCheckbox2
        {
            get { return _cOVisitServiceOverseerCheckbox2; }
            set
            {
                if (_cOVisitServiceOverseerCheckbox2 != value)
                {
                    _cOVisitServiceOverseerCheckbox2 = value;
                    RaisePropertyChanged("COVisitServiceOverseerCheckbox2");
                }
            }
        }
        #endregion
        #region CO Visit Service Overseer Checkbox 3
        private bool _cOVisitServiceOverseerCheckbox3 = false;
        public bool COVisitServiceOverseerCheckbox3
        {
            get { return _cOVisitServiceOverseerCheckbox3; }
            set
            {
                if (_cOVisitServiceOverseerCheckbox3 != value)
                {
                    _cOVisitServiceOverseerCheckbox3 = value;
                    RaisePropertyChanged("COVisitServiceOverseerCheckbox3");
                }
            }
        }
        #endregion
        #region CO Visit Service Overseer Checkbox 4
        private bool _cOVisitServiceOverseerCheckbox4 = false;
        public bool COVisitServiceOverseerCheckbox4
        {
            get { return _cOVisitServiceOverseerCheckbox4; }
            set
            {
                if (_cOVisitServiceOverseerCheckbox4 != value)
                {
                    _cOVisitServiceOverseerCheckbox4 = value;
                    RaisePropertyChanged("COVisitServiceOverseerCheckbox4");
                }
            }
        }
        #endregion
        #region CO Visit Service Overseer Checkbox 5
        private bool _cOVisitServiceOverseerCheckbox5 = false;
        public bool COVisitServiceOverseerCheckbox5
        {
            get { return _cOVisitServiceOverseerCheckbox5; }
            set
            {
                if (_cOVisitServiceOverseerCheckbox5 != value)
                {
                    _cOVisitServiceOverseerCheckbox5 = value;
                    RaisePropertyChanged("COVisitServiceOverseerCheckbox5");
                }
            }
        }
        #endregion
        #region CO Visit Service Overseer Checkbox 6
        private bool _cOVisitServiceOverseerCheckbox6 = false;
        /// <summary>
        /// The last setting in the class. Like every flag in the three checkbox groups, it starts
        /// false and changes only through its own setter.
        /// </summary>
        public bool COVisitServiceOverseerCheckbox6
        {
            get { return _cOVisitServiceOverseerCheckbox6; }
            set
            {
                if (_cOVisitServiceOverseerCheckbox6 != value)
                {
                    _cOVisitServiceOverseerCheckbox6 = value;
                    RaisePropertyChanged("COVisitServiceOverseerCheckbox6");
                }
            }
        }
        #endregion
        #endregion
    }
}
