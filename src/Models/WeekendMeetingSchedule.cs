/*
 * Builds and holds one weekend meeting's schedule for one date and language group as flat,
 * bindable display strings and IDs that serialize to JSON under short keys. CreateSchedule fills
 * the fields from the JWSchedulerDataObject given to the constructor. It copies meeting details
 * from the group or the congregation, picks the assignments and duties whose date matches, and
 * turns each into a name through that object's lookup methods. Duty, cleaning and garden-care
 * slots can be matched on a week-start or month-start date instead. HideAll later rewrites names
 * and meeting details through HelperMethods.HideString.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using JW_Scheduler.Helpers;
using JW_Scheduler.UI_Objects;
using static JW_Scheduler.UI_Objects.Enums;
using MicroMvvm;
using Newtonsoft.Json;

namespace JW_Scheduler.Models
{
    /// <summary>
    /// Settable display properties share one pattern. The setter compares the new value with its
    /// backing field and raises PropertyChanged only when they differ, so assigning the same value
    /// again is silent. Setters whose value feeds a Visibility property also raise that property's
    /// name. The strings passed to RaisePropertyChanged must match the property names exactly, or
    /// bound views will not refresh.
    /// </summary>
    public class WeekendMeetingSchedule : ObservableObject
    {
        /// <summary>
        /// The data source for every lookup in CreateSchedule and HideAll. Being readonly, it stays
        /// the instance passed at construction. Both methods dereference it and its Congregation
        /// without a null check, so both must be non-null before either method is called.
        /// </summary>
        private readonly JWSchedulerDataObject JWSchedulerDataObject;
        /// <summary>
        /// Stores the data-source reference and nothing else. Every field keeps its initial value
        /// until CreateSchedule runs: "" for strings, 0 for ints and DateTime.MinValue for Date.
        /// </summary>
        public WeekendMeetingSchedule(JWSchedulerDataObject jwSchedulerDataObject)
        {
            JWSchedulerDataObject = jwSchedulerDataObject;
        }

        /// <summary>
        /// CreateSchedule writes this from the group's int ID by string concatenation, so a group
        /// with ID 0 is stored as "0", not "". Plain auto-properties like this one raise no change
        /// notification. The DefaultValue("") attribute affects Newtonsoft only when the
        /// serializer's DefaultValueHandling setting makes use of default values.
        /// </summary>
        [JsonProperty(PropertyName = "lGID")]
        [DefaultValue("")]
        public string LanguageGroupID { get; set; } = "";

        private DateTime _date;
        /// <summary>
        /// CreateSchedule sets Date first, but its lookups all use the method's own date parameter.
        /// Changing this property later does not re-run any lookup or change any other field.
        /// </summary>
        [JsonProperty(PropertyName = "date")]
        public DateTime Date
        {
            get { return _date; }
            set
            {
                if (_date != value)
                {
                    _date = value;
                    RaisePropertyChanged("Date");
                }
            }
        }

        private string _languageGroupName = "";
        /// <summary>
        /// CreateSchedule leaves this "" for a group whose ID is 0 or below, and copies the group's
        /// Name for a positive ID.
        /// </summary>
        [JsonProperty(PropertyName = "lGN")]
        [DefaultValue("")]
        public string LanguageGroupName
        {
            get { return _languageGroupName; }
            set
            {
                if (_languageGroupName != value)
                {
                    _languageGroupName = value;
                    RaisePropertyChanged("LanguageGroupName");
                }
            }
        }

        /// <summary>
        /// This property has the same name as the EventTypes enum. Inside the class the bare name
        /// means the property, which is why CreateSchedule has to write UI_Objects.Enums.EventTypes
        /// to reach the enum's members. CreateSchedule replaces the whole list with one entry per
        /// event, so two events of the same type give two equal entries.
        /// </summary>
        [JsonProperty(PropertyName = "eTs")]
        public List<EventTypes> EventTypes { get; set; } = new List<EventTypes>();

        private string _publicTalkTitle = "";
        /// <summary>
        /// Holds the title of the matching outline when languageOutlines has one. Otherwise
        /// CreateSchedule falls back to the assignment's OutlineName, so this text may come from
        /// either source.
        /// </summary>
        [JsonProperty(PropertyName = "pTT")]
        [DefaultValue("")]
        public string PublicTalkTitle
        {
            get { return _publicTalkTitle; }
            set
            {
                if (_publicTalkTitle != value)
                {
                    _publicTalkTitle = value;
                    RaisePropertyChanged("PublicTalkTitle");
                }
            }
        }
        private int _publicTalkNumber;
        /// <summary>
        /// JsonIgnore keeps the talk number out of the stored JSON, so an object read back from
        /// JSON keeps 0 here. Only an outline match in CreateSchedule sets a non-zero value.
        /// </summary>
        [JsonIgnore]
        public int PublicTalkNumber
        {
            get { return _publicTalkNumber; }
            set
            {
                if (_publicTalkNumber != value)
                {
                    _publicTalkNumber = value;
                    RaisePropertyChanged("PublicTalkNumber");
                }
            }
        }
        private int _publicTalkSong;
        /// <summary>
        /// 0 stands for no song. The setter also raises PublicTalkSongVisibility because that
        /// getter reads this value. For example, going from 0 to 12 flips the song line from
        /// Collapsed to Visible in bound views.
        /// </summary>
        [JsonProperty(PropertyName = "pTS")]
        public int PublicTalkSong
        {
            get { return _publicTalkSong; }
            set
            {
                if (_publicTalkSong != value)
                {
                    _publicTalkSong = value;
                    RaisePropertyChanged("PublicTalkSong");
                    RaisePropertyChanged("PublicTalkSongVisibility");
                }
            }
        }

        private string _publicSpeakerName = "";
        /// <summary>
        /// For a speaker from the home congregation the name comes from GetPersonDisplayName. For
        /// any other speaker it comes from GetPublicSpeakerFullName, which is also given the
        /// assignment itself.
        /// </summary>
        [JsonProperty(PropertyName = "pSN")]
        [DefaultValue("")]
        public string PublicSpeakerName
        {
            get { return _publicSpeakerName; }
            set
            {
                if (_publicSpeakerName != value)
                {
                    _publicSpeakerName = value;
                    RaisePropertyChanged("PublicSpeakerName");
                }
            }
        }

        /// <summary>
        /// Stores the assignment's PersonID as text, or "" when there is no public-talk assignment
        /// for the date and group. Being an auto-property, it raises no notification.
        /// </summary>
        [JsonProperty(PropertyName = "pSID")]
        [DefaultValue("")]
        public string PublicSpeakerPersonID { get; set; } = "";

        private string _publicSpeakerCongregation = "";
        /// <summary>
        /// Filled by GetPublicSpeakerCongregationName from the assignment's
        /// PublicSpeakerCongregationID. This happens whether or not the speaker belongs to the home
        /// congregation.
        /// </summary>
        [JsonProperty(PropertyName = "pSC")]
        [DefaultValue("")]
        public string PublicSpeakerCongregation
        {
            get { return _publicSpeakerCongregation; }
            set
            {
                if (_publicSpeakerCongregation != value)
                {
                    _publicSpeakerCongregation = value;
                    RaisePropertyChanged("PublicSpeakerCongregation");
                }
            }
        }

        private string _cOServiceTalkThemeAndSong = "";
        /// <summary>
        /// Can span two lines. CreateSchedule appends Environment.NewLine, the localized
        /// closing-song label and the song number when the event's WeekendClosingSong is non-zero.
        /// Bound views therefore need to allow a line break here.
        /// </summary>
        [JsonProperty(PropertyName = "cOT")]
        [DefaultValue("")]
        public string COServiceTalkThemeAndSong
        {
            get { return _cOServiceTalkThemeAndSong; }
            set
            {
                if (_cOServiceTalkThemeAndSong != value)
                {
                    _cOServiceTalkThemeAndSong = value;
                    RaisePropertyChanged("COServiceTalkThemeAndSong");
                }
            }
        }

        private string _weekendAwaySpeakersName = "";
        /// <summary>
        /// Can hold several speakers, with each entry using two lines (name, then congregation in
        /// parentheses). The setter also raises AwayPublicSpeakersVisibility, whose getter depends
        /// on this text being blank or not.
        /// </summary>
        [JsonProperty(PropertyName = "wASN")]
        [DefaultValue("")]
        public string WeekendAwaySpeakersName
        {
            get { return _weekendAwaySpeakersName; }
            set
            {
                if (_weekendAwaySpeakersName != value)
                {
                    _weekendAwaySpeakersName = value;
                    RaisePropertyChanged("WeekendAwaySpeakersName");
                    RaisePropertyChanged("AwayPublicSpeakersVisibility");
                }
            }
        }

        private string _weekendChairmanName = "";
        /// <summary>
        /// Filled from the Chairman assignment whose date and language group match, or set to ""
        /// when there is none.
        /// </summary>
        [JsonProperty(PropertyName = "cN")]
        [DefaultValue("")]
        public string WeekendChairmanName
        {
            get { return _weekendChairmanName; }
            set
            {
                if (_weekendChairmanName != value)
                {
                    _weekendChairmanName = value;
                    RaisePropertyChanged("WeekendChairmanName");
                }
            }
        }

        /// <summary>
        /// Chairman's PersonID as text; cleared to "" together with the name when no Chairman
        /// assignment matches.
        /// </summary>
        [JsonProperty(PropertyName = "cID")]
        [DefaultValue("")]
        public string WeekendChairmanPersonID { get; set; } = "";

        private string _weekendReaderName = "";
        /// <summary>
        /// Filled from the WatchtowerReader assignment for the same date and language group.
        /// </summary>
        [JsonProperty(PropertyName = "rN")]
        [DefaultValue("")]
        public string WeekendReaderName
        {
            get { return _weekendReaderName; }
            set
            {
                if (_weekendReaderName != value)
                {
                    _weekendReaderName = value;
                    RaisePropertyChanged("WeekendReaderName");
                }
            }
        }

        /// <summary>
        /// Reader's PersonID as text, or "" when there is no reader assignment.
        /// </summary>
        [JsonProperty(PropertyName = "rID")]
        [DefaultValue("")]
        public string WeekendReaderPersonID { get; set; } = "";

        private string _weekendCustom1Name = "";
        /// <summary>
        /// The setter raises Custom1Visibility as well, because that getter hides the row when this
        /// name is blank. CreateSchedule can fill the name from a person lookup or from the
        /// assignment's free-text PersonName.
        /// </summary>
        [JsonProperty(PropertyName = "c1N")]
        [DefaultValue("")]
        public string WeekendCustom1Name
        {
            get { return _weekendCustom1Name; }
            set
            {
                if (_weekendCustom1Name != value)
                {
                    _weekendCustom1Name = value;
                    RaisePropertyChanged("WeekendCustom1Name");
                    RaisePropertyChanged("Custom1Visibility");
                }
            }
        }

        private string _weekendCustom2Name = "";
        /// <summary>
        /// Works like WeekendCustom1Name for the Custom2 assignment, and also raises
        /// Custom2Visibility.
        /// </summary>
        [JsonProperty(PropertyName = "c2N")]
        [DefaultValue("")]
        public string WeekendCustom2Name
        {
            get { return _weekendCustom2Name; }
            set
            {
                if (_weekendCustom2Name != value)
                {
                    _weekendCustom2Name = value;
                    RaisePropertyChanged("WeekendCustom2Name");
                    RaisePropertyChanged("Custom2Visibility");
                }
            }
        }

        /// <summary>
        /// Set only when the Custom1 assignment names a person through a non-zero PersonID. A
        /// free-text name leaves this ID untouched.
        /// </summary>
        [JsonProperty(PropertyName = "c1ID")]
        [DefaultValue("")]
        public string WeekendCustom1PersonID { get; set; } = "";

        /// <summary>
        /// Set only when the Custom2 assignment has a non-zero PersonID. A free-text name leaves
        /// this ID untouched.
        /// </summary>
        [JsonProperty(PropertyName = "c2ID")]
        [DefaultValue("")]
        public string WeekendCustom2PersonID { get; set; } = "";

        private string _weekendCustom1Title = "";
        /// <summary>
        /// Copied from the congregation's CustomPublicTalksLocal1 setting, so every schedule built
        /// from the same congregation data gets the same title.
        /// </summary>
        [JsonProperty(PropertyName = "c1T")]
        [DefaultValue("")]
        public string WeekendCustom1Title
        {
            get { return _weekendCustom1Title; }
            set
            {
                if (_weekendCustom1Title != value)
                {
                    _weekendCustom1Title = value;
                    RaisePropertyChanged("WeekendCustom1Title");
                }
            }
        }

        private string _weekendCustom2Title = "";
        /// <summary>
        /// Copied from CustomPublicTalksLocal2 in the same way as the first custom title.
        /// </summary>
        [JsonProperty(PropertyName = "c2T")]
        [DefaultValue("")]
        public string WeekendCustom2Title
        {
            get { return _weekendCustom2Title; }
            set
            {
                if (_weekendCustom2Title != value)
                {
                    _weekendCustom2Title = value;
                    RaisePropertyChanged("WeekendCustom2Title");
                }
            }
        }

        private string _weekendHospitalityName = "";
        /// <summary>
        /// Can hold a person's name, a field-service-group name or an other-group name, depending
        /// on the hospitality duty's AssignTo. The setter raises HospitalityVisibility because that
        /// getter reads this text.
        /// </summary>
        [JsonProperty(PropertyName = "hN")]
        [DefaultValue("")]
        public string WeekendHospitalityName
        {
            get { return _weekendHospitalityName; }
            set
            {
                if (_weekendHospitalityName != value)
                {
                    _weekendHospitalityName = value;
                    RaisePropertyChanged("WeekendHospitalityName");
                    RaisePropertyChanged("HospitalityVisibility");
                }
            }
        }

        /// <summary>
        /// Holds the duty's UserID as text. Depending on AssignTo, that number is a person ID or a
        /// group ID, so readers of this field need AssignTo to interpret it.
        /// </summary>
        [JsonProperty(PropertyName = "hID")]
        [DefaultValue("")]
        public string WeekendHospitalityPersonID { get; set; } = "";

        [JsonIgnore]
        public Visibility HospitalityVisibility
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(WeekendHospitalityName))
                {
                    return Visibility.Visible;
                }
                return Visibility.Collapsed;
            }
        }

        [JsonIgnore]
        public Visibility AwayPublicSpeakersVisibility
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(WeekendAwaySpeakersName))
                {
                    return Visibility.Visible;
                }
                return Visibility.Collapsed;
            }
        }

        private string _duty1P1Name = "";
        /// <summary>
        /// The duty slots are numbered by duty and then by person. Duties 1–3 and 5–7 have two
        /// person slots, while duties 4 and 8 have four, which makes 20 name and ID pairs in all.
        /// Each name is filled from the duty's UserID through GetPersonDisplayName, whatever the
        /// duty's AssignTo is.
        /// </summary>
        [JsonProperty(PropertyName = "d1P1N")]
        [DefaultValue("")]
        public string Duty1P1Name
        {
            get { return _duty1P1Name; }
            set
            {
                if (_duty1P1Name != value)
                {
                    _duty1P1Name = value;
                    RaisePropertyChanged("Duty1P1Name");
                }
            }
        }
        /// <summary>
        /// Duty IDs are strings holding UserID as text, with "" for an empty slot. The cleaning and
        /// garden-care IDs further down are ints that use 0 for empty. Code that reads both kinds
        /// must check for each form.
        /// </summary>
        [JsonProperty(PropertyName = "d1P1ID")]
        [DefaultValue("")]
        public string Duty1P1ID { get; set; } = "";

        private string _duty1P2Name = "";
        /// <summary>
        /// Second person slot of duty 1, filled from the duty record whose type is Duty1P2.
        /// </summary>
        [JsonProperty(PropertyName = "d1P2N")]
        [DefaultValue("")]
        public string Duty1P2Name
        {
            get { return _duty1P2Name; }
            set
            {
                if (_duty1P2Name != value)
                {
                    _duty1P2Name = value;
                    RaisePropertyChanged("Duty1P2Name");
                }
            }
        }
        [JsonProperty(PropertyName = "d1P2ID")]
        [DefaultValue("")]
        public string Duty1P2ID { get; set; } = "";

        private string _duty2P1Name = "";
        /// <summary>
        /// First person slot of duty 2, matched by type Duty2P1 on the same duty date as every
        /// other duty slot.
        /// </summary>
        [JsonProperty(PropertyName = "d2P1N")]
        [DefaultValue("")]
        public string Duty2P1Name
        {
            get { return _duty2P1Name; }
            set
            {
                if (_duty2P1Name != value)
                {
                    _duty2P1Name = value;
                    RaisePropertyChanged("Duty2P1Name");
                }
            }
        }
        [JsonProperty(PropertyName = "d2P1ID")]
        [DefaultValue("")]
        public string Duty2P1ID { get; set; } = "";

        private string _duty2P2Name = "";
        [JsonProperty(PropertyName = "d2P2N")]
        [DefaultValue("")]
        public string Duty2P2Name
        {
            get { return _duty2P2Name; }
            set
            {
                if (_duty2P2Name != value)
                {
                    _duty2P2Name = value;
                    RaisePropertyChanged("Duty2P2Name");
                }
            }
        }
        [JsonProperty(PropertyName = "d2P2ID")]
        [DefaultValue("")]
        public string Duty2P2ID { get; set; } = "";

        private string _duty3P1Name = "";
        /// <summary>
        /// Duty 3 slots work the same way as those of duties 1 and 2. They are looked up on the
        /// same duty date, so they share the week-or-day rule.
        /// </summary>
        [JsonProperty(PropertyName = "d3P1N")]
        [DefaultValue("")]
        public string Duty3P1Name
        {
            get { return _duty3P1Name; }
            set
            {
                if (_duty3P1Name != value)
                {
                    _duty3P1Name = value;
                    RaisePropertyChanged("Duty3P1Name");
                }
            }
        }
        [JsonProperty(PropertyName = "d3P1ID")]
        [DefaultValue("")]
        public string Duty3P1ID { get; set; } = "";

        private string _duty3P2Name = "";
        [JsonProperty(PropertyName = "d3P2N")]
        [DefaultValue("")]
        public string Duty3P2Name
        {
            get { return _duty3P2Name; }
            set
            {
                if (_duty3P2Name != value)
                {
                    _duty3P2Name = value;
                    RaisePropertyChanged("Duty3P2Name");
                }
            }
        }
        [JsonProperty(PropertyName = "d3P2ID")]
        [DefaultValue("")]
        public string Duty3P2ID { get; set; } = "";

        private string _duty4P1Name = "";
        /// <summary>
        /// Duty 4 is one of the two duties with four person slots. P1 to P4 are looked up
        /// separately, and each is blank when its own record is missing.
        /// </summary>
        [JsonProperty(PropertyName = "d4P1N")]
        [DefaultValue("")]
        public string Duty4P1Name
        {
            get { return _duty4P1Name; }
            set
            {
                if (_duty4P1Name != value)
                {
                    _duty4P1Name = value;
                    RaisePropertyChanged("Duty4P1Name");
                }
            }
        }
        [JsonProperty(PropertyName = "d4P1ID")]
        [DefaultValue("")]
        public string Duty4P1ID { get; set; } = "";

        private string _duty4P2Name = "";
        [JsonProperty(PropertyName = "d4P2N")]
        [DefaultValue("")]
        public string Duty4P2Name
        {
            get { return _duty4P2Name; }
            set
            {
                if (_duty4P2Name != value)
                {
                    _duty4P2Name = value;
                    RaisePropertyChanged("Duty4P2Name");
                }
            }
        }
        [JsonProperty(PropertyName = "d4P2ID")]
        [DefaultValue("")]
        public string Duty4P2ID { get; set; } = "";

        private string _duty4P3Name = "";
        /// <summary>
        /// Third slot of duty 4. Only duties 4 and 8 have third and fourth slots, so code that
        /// walks all duties generically must not assume two slots for each.
        /// </summary>
        [JsonProperty(PropertyName = "d4P3N")]
        [DefaultValue("")]
        public string Duty4P3Name
        {
            get { return _duty4P3Name; }
            set
            {
                if (_duty4P3Name != value)
                {
                    _duty4P3Name = value;
                    RaisePropertyChanged("Duty4P3Name");
                }
            }
        }
        [JsonProperty(PropertyName = "d4P3ID")]
        [DefaultValue("")]
        public string Duty4P3ID { get; set; } = "";

        private string _duty4P4Name = "";
        [JsonProperty(PropertyName = "d4P4N")]
        [DefaultValue("")]
        public string Duty4P4Name
        {
            get { return _duty4P4Name; }
            set
            {
                if (_duty4P4Name != value)
                {
                    _duty4P4Name = value;
                    RaisePropertyChanged("Duty4P4Name");
                }
            }
        }
        [JsonProperty(PropertyName = "d4P4ID")]
        [DefaultValue("")]
        public string Duty4P4ID { get; set; } = "";

        private string _duty5P1Name = "";
        /// <summary>
        /// Duty 5, like duties 1–3, has two person slots.
        /// </summary>
        [JsonProperty(PropertyName = "d5P1N")]
        [DefaultValue("")]
        public string Duty5P1Name
        {
            get { return _duty5P1Name; }
            set
            {
                if (_duty5P1Name != value)
                {
                    _duty5P1Name = value;
                    RaisePropertyChanged("Duty5P1Name");
                }
            }
        }
        [JsonProperty(PropertyName = "d5P1ID")]
        [DefaultValue("")]
        public string Duty5P1ID { get; set; } = "";

        private string _duty5P2Name = "";
        [JsonProperty(PropertyName = "d5P2N")]
        [DefaultValue("")]
        public string Duty5P2Name
        {
            get { return _duty5P2Name; }
            set
            {
                if (_duty5P2Name != value)
                {
                    _duty5P2Name = value;
                    RaisePropertyChanged("Duty5P2Name");
                }
            }
        }
        [JsonProperty(PropertyName = "d5P2ID")]
        [DefaultValue("")]
        public string Duty5P2ID { get; set; } = "";

        private string _duty6P1Name = "";
        /// <summary>
        /// Duty 6 has two person slots, both matched on the shared duty date.
        /// </summary>
        [JsonProperty(PropertyName = "d6P1N")]
        [DefaultValue("")]
        public string Duty6P1Name
        {
            get { return _duty6P1Name; }
            set
            {
                if (_duty6P1Name != value)
                {
                    _duty6P1Name = value;
                    RaisePropertyChanged("Duty6P1Name");
                }
            }
        }
        [JsonProperty(PropertyName = "d6P1ID")]
        [DefaultValue("")]
        public string Duty6P1ID { get; set; } = "";

        private string _duty6P2Name = "";
        [JsonProperty(PropertyName = "d6P2N")]
        [DefaultValue("")]
        public string Duty6P2Name
        {
            get { return _duty6P2Name; }
            set
            {
                if (_duty6P2Name != value)
                {
                    _duty6P2Name = value;
                    RaisePropertyChanged("Duty6P2Name");
                }
            }
        }
        [JsonProperty(PropertyName = "d6P2ID")]
        [DefaultValue("")]
        public string Duty6P2ID { get; set; } = "";

        private string _duty7P1Name = "";
        /// <summary>
        /// Duty 7 has two person slots, both matched on the shared duty date.
        /// </summary>
        [JsonProperty(PropertyName = "d7P1N")]
        [DefaultValue("")]
        public string Duty7P1Name
        {
            get { return _duty7P1Name; }
            set
            {
                if (_duty7P1Name != value)
                {
                    _duty7P1Name = value;
                    RaisePropertyChanged("Duty7P1Name");
                }
            }
        }
        [JsonProperty(PropertyName = "d7P1ID")]
        [DefaultValue("")]
        public string Duty7P1ID { get; set; } = "";

        private string _duty7P2Name = "";
        [JsonProperty(PropertyName = "d7P2N")]
        [DefaultValue("")]
        public string Duty7P2Name
        {
            get { return _duty7P2Name; }
            set
            {
                if (_duty7P2Name != value)
                {
                    _duty7P2Name = value;
                    RaisePropertyChanged("Duty7P2Name");
                }
            }
        }
        [JsonProperty(PropertyName = "d7P2ID")]
        [DefaultValue("")]
        public string Duty7P2ID { get; set; } = "";

        private string _duty8P1Name = "";
        /// <summary>
        /// Duty 8 is the second duty with four person slots.
        /// </summary>
        [JsonProperty(PropertyName = "d8P1N")]
        [DefaultValue("")]
        public string Duty8P1Name
        {
            get { return _duty8P1Name; }
            set
            {
                if (_duty8P1Name != value)
                {
                    _duty8P1Name = value;
                    RaisePropertyChanged("Duty8P1Name");
                }
            }
        }
        [JsonProperty(PropertyName = "d8P1ID")]
        [DefaultValue("")]
        public string Duty8P1ID { get; set; } = "";

        private string _duty8P2Name = "";
        [JsonProperty(PropertyName = "d8P2N")]
        [DefaultValue("")]
        public string Duty8P2Name
        {
            get { return _duty8P2Name; }
            set
            {
                if (_duty8P2Name != value)
                {
                    _duty8P2Name = value;
                    RaisePropertyChanged("Duty8P2Name");
                }
            }
        }
        [JsonProperty(PropertyName = "d8P2ID")]
        [DefaultValue("")]
        public string Duty8P2ID { get; set; } = "";

        private string _duty8P3Name = "";
        /// <summary>
        /// Third slot of duty 8. Like Duty4P3, it has no counterpart in the two-slot duties.
        /// </summary>
        [JsonProperty(PropertyName = "d8P3N")]
        [DefaultValue("")]
        public string Duty8P3Name
        {
            get { return _duty8P3Name; }
            set
            {
                if (_duty8P3Name != value)
                {
                    _duty8P3Name = value;
                    RaisePropertyChanged("Duty8P3Name");
                }
            }
        }
        [JsonProperty(PropertyName = "d8P3ID")]
        [DefaultValue("")]
        public string Duty8P3ID { get; set; } = "";

        private string _duty8P4Name = "";
        [JsonProperty(PropertyName = "d8P4N")]
        [DefaultValue("")]
        public string Duty8P4Name
        {
            get { return _duty8P4Name; }
            set
            {
                if (_duty8P4Name != value)
                {
                    _duty8P4Name = value;
                    RaisePropertyChanged("Duty8P4Name");
                }
            }
        }
        [JsonProperty(PropertyName = "d8P4ID")]
        [DefaultValue("")]
        public string Duty8P4ID { get; set; } = "";

        /// <summary>
        /// The duty titles are plain auto-properties copied from Congregation.Duty1Name through
        /// Duty8Name, and they raise no PropertyChanged. A binding that has already read a title
        /// does not refresh when CreateSchedule changes it; the cleaning and garden-care titles do
        /// raise notifications.
        /// </summary>
        [JsonProperty(PropertyName = "d1T")]
        [DefaultValue("")]
        public string Duty1Title { get; set; } = "";
        [JsonProperty(PropertyName = "d2T")]
        [DefaultValue("")]
        public string Duty2Title { get; set; } = "";
        [JsonProperty(PropertyName = "d3T")]
        [DefaultValue("")]
        public string Duty3Title { get; set; } = "";
        [JsonProperty(PropertyName = "d4T")]
        [DefaultValue("")]
        public string Duty4Title { get; set; } = "";
        [JsonProperty(PropertyName = "d5T")]
        [DefaultValue("")]
        public string Duty5Title { get; set; } = "";
        [JsonProperty(PropertyName = "d6T")]
        [DefaultValue("")]
        public string Duty6Title { get; set; } = "";
        [JsonProperty(PropertyName = "d7T")]
        [DefaultValue("")]
        public string Duty7Title { get; set; } = "";
        [JsonProperty(PropertyName = "d8T")]
        [DefaultValue("")]
        public string Duty8Title { get; set; } = "";

        private string _cleaningType1Title = "";
        /// <summary>
        /// Copied from Congregation.CleaningType1. The cleaning titles raise change notifications,
        /// unlike the duty titles.
        /// </summary>
        [JsonProperty(PropertyName = "cT1T")]
        [DefaultValue("")]
        public string CleaningType1Title
        {
            get { return _cleaningType1Title; }
            set
            {
                if (_cleaningType1Title != value)
                {
                    _cleaningType1Title = value;
                    RaisePropertyChanged("CleaningType1Title");
                }
            }
        }

        private string _cleaningType2Title = "";
        [JsonProperty(PropertyName = "cT2T")]
        [DefaultValue("")]
        public string CleaningType2Title
        {
            get { return _cleaningType2Title; }
            set
            {
                if (_cleaningType2Title != value)
                {
                    _cleaningType2Title = value;
                    RaisePropertyChanged("CleaningType2Title");
                }
            }
        }

        private string _cleaningType3Title = "";
        [JsonProperty(PropertyName = "cT3T")]
        [DefaultValue("")]
        public string CleaningType3Title
        {
            get { return _cleaningType3Title; }
            set
            {
                if (_cleaningType3Title != value)
                {
                    _cleaningType3Title = value;
                    RaisePropertyChanged("CleaningType3Title");
                }
            }
        }

        private string _cleaningType4Title = "";
        [JsonProperty(PropertyName = "cT4T")]
        [DefaultValue("")]
        public string CleaningType4Title
        {
            get { return _cleaningType4Title; }
            set
            {
                if (_cleaningType4Title != value)
                {
                    _cleaningType4Title = value;
                    RaisePropertyChanged("CleaningType4Title");
                }
            }
        }

        private string _cleaningType1U1Name = "";
        /// <summary>
        /// The JSON key uses G where the property name uses U (cT1G1N for CleaningType1U1Name).
        /// Renaming either the key or the property changes which stored values are read back.
        /// </summary>
        [JsonProperty(PropertyName = "cT1G1N")]
        [DefaultValue("")]
        public string CleaningType1U1Name
        {
            get { return _cleaningType1U1Name; }
            set
            {
                if (_cleaningType1U1Name != value)
                {
                    _cleaningType1U1Name = value;
                    RaisePropertyChanged("CleaningType1U1Name");
                }
            }
        }
        [JsonProperty(PropertyName = "cT1G1ID")]
        public int CleaningType1U1ID { get; set; } = 0;

        private string _cleaningType1U2Name = "";
        /// <summary>
        /// Second unit of cleaning type 1. It is matched on the same cleaning date as the first
        /// unit but with type CleaningType1U2.
        /// </summary>
        [JsonProperty(PropertyName = "cT1G2N")]
        [DefaultValue("")]
        public string CleaningType1U2Name
        {
            get { return _cleaningType1U2Name; }
            set
            {
                if (_cleaningType1U2Name != value)
                {
                    _cleaningType1U2Name = value;
                    RaisePropertyChanged("CleaningType1U2Name");
                }
            }
        }
        [JsonProperty(PropertyName = "cT1G2ID")]
        public int CleaningType1U2ID { get; set; } = 0;

        private string _cleaningType2U1Name = "";
        /// <summary>
        /// Cleaning type 2 has two units, filled in the same way as type 1.
        /// </summary>
        [JsonProperty(PropertyName = "cT2G1N")]
        [DefaultValue("")]
        public string CleaningType2U1Name
        {
            get { return _cleaningType2U1Name; }
            set
            {
                if (_cleaningType2U1Name != value)
                {
                    _cleaningType2U1Name = value;
                    RaisePropertyChanged("CleaningType2U1Name");
                }
            }
        }
        [JsonProperty(PropertyName = "cT2G1ID")]
        public int CleaningType2U1ID { get; set; } = 0;

        private string _cleaningType2U2Name = "";
        [JsonProperty(PropertyName = "cT2G2N")]
        [DefaultValue("")]
        public string CleaningType2U2Name
        {
            get { return _cleaningType2U2Name; }
            set
            {
                if (_cleaningType2U2Name != value)
                {
                    _cleaningType2U2Name = value;
                    RaisePropertyChanged("CleaningType2U2Name");
                }
            }
        }
        [JsonProperty(PropertyName = "cT2G2ID")]
        public int CleaningType2U2ID { get; set; } = 0;

        private string _cleaningType3U1Name = "";
        /// <summary>
        /// Cleaning type 3 has two units, both matched on the shared cleaning date.
        /// </summary>
        [JsonProperty(PropertyName = "cT3G1N")]
        [DefaultValue("")]
        public string CleaningType3U1Name
        {
            get { return _cleaningType3U1Name; }
            set
            {
                if (_cleaningType3U1Name != value)
                {
                    _cleaningType3U1Name = value;
                    RaisePropertyChanged("CleaningType3U1Name");
                }
            }
        }
        [JsonProperty(PropertyName = "cT3G1ID")]
        public int CleaningType3U1ID { get; set; } = 0;

        private string _cleaningType3U2Name = "";
        [JsonProperty(PropertyName = "cT3G2N")]
        [DefaultValue("")]
        public string CleaningType3U2Name
        {
            get { return _cleaningType3U2Name; }
            set
            {
                if (_cleaningType3U2Name != value)
                {
                    _cleaningType3U2Name = value;
                    RaisePropertyChanged("CleaningType3U2Name");
                }
            }
        }
        [JsonProperty(PropertyName = "cT3G2ID")]
        public int CleaningType3U2ID { get; set; } = 0;

        private string _cleaningType4U1Name = "";
        /// <summary>
        /// Cleaning type 4 has two units, both matched on the shared cleaning date.
        /// </summary>
        [JsonProperty(PropertyName = "cT4G1N")]
        [DefaultValue("")]
        public string CleaningType4U1Name
        {
            get { return _cleaningType4U1Name; }
            set
            {
                if (_cleaningType4U1Name != value)
                {
                    _cleaningType4U1Name = value;
                    RaisePropertyChanged("CleaningType4U1Name");
                }
            }
        }
        [JsonProperty(PropertyName = "cT4G1ID")]
        public int CleaningType4U1ID { get; set; } = 0;

        private string _cleaningType4U2Name = "";
        [JsonProperty(PropertyName = "cT4G2N")]
        [DefaultValue("")]
        public string CleaningType4U2Name
        {
            get { return _cleaningType4U2Name; }
            set
            {
                if (_cleaningType4U2Name != value)
                {
                    _cleaningType4U2Name = value;
                    RaisePropertyChanged("CleaningType4U2Name");
                }
            }
        }
        [JsonProperty(PropertyName = "cT4G2ID")]
        public int CleaningType4U2ID { get; set; } = 0;

        private string _gardenCareType1Title = "";
        /// <summary>
        /// Copied from Congregation.GardenCareType1. The setter raises a notification so bound
        /// headers update.
        /// </summary>
        [JsonProperty(PropertyName = "gCT1T")]
        [DefaultValue("")]
        public string GardenCareType1Title
        {
            get { return _gardenCareType1Title; }
            set
            {
                if (_gardenCareType1Title != value)
                {
                    _gardenCareType1Title = value;
                    RaisePropertyChanged("GardenCareType1Title");
                }
            }
        }

        private string _gardenCareType2Title = "";
        [JsonProperty(PropertyName = "gCT2T")]
        [DefaultValue("")]
        public string GardenCareType2Title
        {
            get { return _gardenCareType2Title; }
            set
            {
                if (_gardenCareType2Title != value)
                {
                    _gardenCareType2Title = value;
                    RaisePropertyChanged("GardenCareType2Title");
                }
            }
        }

        private string _gardenCareType1U1Name = "";
        /// <summary>
        /// CreateSchedule first clears this to "" and then fills it only when a matching
        /// garden-care record has someone assigned through one of four AssignTo kinds.
        /// </summary>
        [JsonProperty(PropertyName = "gCT1U1N")]
        [DefaultValue("")]
        public string GardenCareType1U1Name
        {
            get { return _gardenCareType1U1Name; }
            set
            {
                if (_gardenCareType1U1Name != value)
                {
                    _gardenCareType1U1Name = value;
                    RaisePropertyChanged("GardenCareType1U1Name");
                }
            }
        }
        [JsonProperty(PropertyName = "gCT1U1ID")]
        public int GardenCareType1U1ID { get; set; } = 0;

        private string _gardenCareType1U2Name = "";
        [JsonProperty(PropertyName = "gCT1U2N")]
        [DefaultValue("")]
        public string GardenCareType1U2Name
        {
            get { return _gardenCareType1U2Name; }
            set
            {
                if (_gardenCareType1U2Name != value)
                {
                    _gardenCareType1U2Name = value;
                    RaisePropertyChanged("GardenCareType1U2Name");
                }
            }
        }
        /// <summary>
        /// The stored key for this ID is the exact string gCT1U12D. JSON written before is read
        /// back into this property only under that key.
        /// </summary>
        [JsonProperty(PropertyName = "gCT1U12D")]
        public int GardenCareType1U2ID { get; set; } = 0;

        private string _gardenCareType2U1Name = "";
        [JsonProperty(PropertyName = "gCT2U1N")]
        [DefaultValue("")]
        public string GardenCareType2U1Name
        {
            get { return _gardenCareType2U1Name; }
            set
            {
                if (_gardenCareType2U1Name != value)
                {
                    _gardenCareType2U1Name = value;
                    RaisePropertyChanged("GardenCareType2U1Name");
                }
            }
        }
        /// <summary>
        /// Garden-care type 2, unit 1 ID, set from UserID for person and group assignments only.
        /// </summary>
        [JsonProperty(PropertyName = "gCT2U1ID")]
        public int GardenCareType2U1ID { get; set; } = 0;

        private string _gardenCareType2U2Name = "";
        [JsonProperty(PropertyName = "gCT2U2N")]
        [DefaultValue("")]
        public string GardenCareType2U2Name
        {
            get { return _gardenCareType2U2Name; }
            set
            {
                if (_gardenCareType2U2Name != value)
                {
                    _gardenCareType2U2Name = value;
                    RaisePropertyChanged("GardenCareType2U2Name");
                }
            }
        }
        /// <summary>
        /// This ID is stored under the exact key gCT2U12D. Stored JSON maps to this property only
        /// through that string.
        /// </summary>
        [JsonProperty(PropertyName = "gCT2U12D")]
        public int GardenCareType2U2ID { get; set; } = 0;

        [JsonIgnore]
        public Visibility Custom1Visibility
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(WeekendCustom1Name))
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Collapsed;
                }
            }
        }

        [JsonIgnore]
        public Visibility Custom2Visibility
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(WeekendCustom2Name))
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Collapsed;
                }
            }
        }

        [JsonIgnore]
        public Visibility PublicTalkSongVisibility
        {
            get
            {
                if (PublicTalkSong == 0)
                {
                    return Visibility.Collapsed;
                }
                else
                {
                    return Visibility.Visible;
                }
            }
        }

        private string _zoomMeetingID = "";
        /// <summary>
        /// Copied from the language group when its ID is positive, and otherwise from the
        /// congregation. HideAll later passes it through HideString.
        /// </summary>
        [JsonProperty(PropertyName = "zID")]
        [DefaultValue("")]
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

        private string _zoomMeetingPassword = "";
        /// <summary>
        /// Taken from the same source as ZoomMeetingID, and also rewritten by HideAll.
        /// </summary>
        [JsonProperty(PropertyName = "zP")]
        [DefaultValue("")]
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

        private string _zoomMeetingLink = "";
        [JsonProperty(PropertyName = "zL")]
        [DefaultValue("")]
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

        private string _dialInNumber = "";
        /// <summary>
        /// Copied without any change from the group or the congregation, unlike the link, which is
        /// normalized first.
        /// </summary>
        [JsonProperty(PropertyName = "zD")]
        [DefaultValue("")]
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
        /// The steps run in this order: meeting details, event types, the service-talk text,
        /// meeting-part assignments, hospitality, away speakers, duties, cleaning, garden care, and
        /// finally the extra visibility notifications. Each lookup takes the first match in list
        /// order, so later duplicates are ignored. congregationEventsThisWeek must not be null,
        /// because Select and FirstOrDefault are called on it directly.
        /// </summary>
        public void CreateSchedule(DateTime date, OtherGroup languageGroup, ProgramUI languageUI, List<Outline> languageOutlines, List<CongregationEvent> congregationEventsThisWeek)
        {
            // Returns before changing anything when the date is DateTime.MinValue or the group is
            // null, so the object keeps whatever values it held from before.
            if (date == DateTime.MinValue || languageGroup == null)
            {
                return;
            }

            Date = date;
            // Concatenating with "" turns the int into text, so ID 7 becomes "7". The int ID is
            // still used as-is in the assignment filters further down.
            LanguageGroupID = "" + languageGroup.ID;
            // A positive group ID takes the name and meeting details from the group. An ID of 0 or
            // below takes them from the congregation and leaves LanguageGroupName as "".
            if (languageGroup.ID > 0)
            {
                LanguageGroupName = languageGroup.Name;
                ZoomMeetingID = languageGroup.ZoomMeetingID;
                ZoomMeetingPassword = languageGroup.ZoomMeetingPassword;
                if (!string.IsNullOrWhiteSpace(languageGroup.ZoomMeetingLink))
                {
                    if (languageGroup.ZoomMeetingLink.Length > 4)
                    {
                        // This branch is reached only when Length > 4, so Substring(0, 4) cannot
                        // run past the end of the string. The comparison is ordinal and
                        // case-sensitive.
                        if (languageGroup.ZoomMeetingLink.Substring(0, 4) != "http")
                        {
                            ZoomMeetingLink = "http://" + languageGroup.ZoomMeetingLink;
                        }
                        else
                        {
                            ZoomMeetingLink = languageGroup.ZoomMeetingLink;
                        }
                    }
                    else if (languageGroup.ZoomMeetingLink.Length > 0)
                    {
                        ZoomMeetingLink = "http://" + languageGroup.ZoomMeetingLink;
                    }
                }
                else
                {
                    ZoomMeetingLink = "";
                }
                // The dial-in number is copied as-is, without the prefix handling applied to the
                // link.
                DialInNumber = languageGroup.DialInNumber;
            }
            else
            {
                // Without a positive group ID, the congregation's details fill the meeting fields,
                // using the same link rule as the group branch.
                LanguageGroupName = "";
                ZoomMeetingID = JWSchedulerDataObject.Congregation.ZoomMeetingID;
                ZoomMeetingPassword = JWSchedulerDataObject.Congregation.ZoomMeetingPassword;
                if (!string.IsNullOrWhiteSpace(JWSchedulerDataObject.Congregation.ZoomMeetingLink))
                {
                    if (JWSchedulerDataObject.Congregation.ZoomMeetingLink.Length > 4)
                    {
                        if (JWSchedulerDataObject.Congregation.ZoomMeetingLink.Substring(0, 4) != "http")
                        {
                            ZoomMeetingLink = "http://" + JWSchedulerDataObject.Congregation.ZoomMeetingLink;
                        }
                        else
                        {
                            ZoomMeetingLink = JWSchedulerDataObject.Congregation.ZoomMeetingLink;
                        }
                    }
                    else if (JWSchedulerDataObject.Congregation.ZoomMeetingLink.Length > 0)
                    {
                        ZoomMeetingLink = "http://" + JWSchedulerDataObject.Congregation.ZoomMeetingLink;
                    }
                }
                else
                {
                    ZoomMeetingLink = "";
                }
                DialInNumber = JWSchedulerDataObject.Congregation.DialInNumber;
            }

            // Keeps one type per event, in the order the events were given, and replaces any
            // earlier list. No change notification is raised for it.
            EventTypes = congregationEventsThisWeek.Select(x => x.Type).ToList();

            // Only the first CircuitOverseer event of the week is used. Further events of that
            // type add to EventTypes but do not change the service-talk text.
            var circuitOverseerEvent = congregationEventsThisWeek.FirstOrDefault(x => x.Type == UI_Objects.Enums.EventTypes.CircuitOverseer);
            if (circuitOverseerEvent != null)
            {
                COServiceTalkThemeAndSong = circuitOverseerEvent.WeekendServiceTalkTheme;
                if (circuitOverseerEvent.WeekendClosingSong != 0)
                {
                    // For example, a theme T with closing song 5 gives two lines: T, then the
                    // languageUI.ClosingSong label followed by ": 5". A song of 0 leaves just the
                    // theme.
                    COServiceTalkThemeAndSong = COServiceTalkThemeAndSong + Environment.NewLine + languageUI.ClosingSong + ": " + circuitOverseerEvent.WeekendClosingSong;
                }
            }
            else
            {
                COServiceTalkThemeAndSong = "";
            }

            // Each meeting part takes the first assignment whose type matches, whose Date falls on
            // the same calendar day (Date.Date drops the time) and whose LanguageGroupID equals
            // the group's int ID. Assignments of different language groups on the same day
            // therefore never mix.
            Assignment publicTalkAssignment = JWSchedulerDataObject.Assignments.FirstOrDefault(x => x.Type == AssignmentTypes.ServicePublicTalk && (x.Date.Date == date.Date && x.LanguageGroupID == languageGroup.ID));
            Assignment chairmanAssignment = JWSchedulerDataObject.Assignments.FirstOrDefault(x => x.Type == AssignmentTypes.Chairman && (x.Date.Date == date.Date && x.LanguageGroupID == languageGroup.ID));
            Assignment readerAssignment = JWSchedulerDataObject.Assignments.FirstOrDefault(x => x.Type == AssignmentTypes.WatchtowerReader && (x.Date.Date == date.Date && x.LanguageGroupID == languageGroup.ID));
            Assignment custom1Assignment = JWSchedulerDataObject.Assignments.FirstOrDefault(x => x.Type == AssignmentTypes.Custom1 && (x.Date.Date == date.Date && x.LanguageGroupID == languageGroup.ID));
            Assignment custom2Assignment = JWSchedulerDataObject.Assignments.FirstOrDefault(x => x.Type == AssignmentTypes.Custom2 && (x.Date.Date == date.Date && x.LanguageGroupID == languageGroup.ID));
            // Hospitality is matched on type and calendar day alone. Unlike the meeting parts
            // above, it has no language-group condition.
            Duty hospitalityDuty = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Type == DutyTypes.Hospitality && x.Date.Date == date.Date);
            if (publicTalkAssignment != null)
            {
                // The title and number come from the outline whose Number equals the assignment's
                // OutlineNumber. Without such an outline, the title falls back to OutlineName.
                Outline talkOutline = languageOutlines.FirstOrDefault(x => x.Number == publicTalkAssignment.OutlineNumber);
                if (talkOutline != null)
                {
                    PublicTalkTitle = talkOutline.Title;
                    PublicTalkNumber = talkOutline.Number;
                }
                else
                {
                    PublicTalkTitle = publicTalkAssignment.OutlineName;
                }
                // A null Song becomes 0 before it is turned into text and parsed back, so
                // PublicTalkSong ends up 0 and the song line collapses.
                PublicTalkSong = int.Parse((publicTalkAssignment.Song == null ? 0 : publicTalkAssignment.Song).ToString());
                // A speaker whose PublicSpeakerCongregationID equals the home congregation's ID is
                // looked up as a local person. Any other speaker goes through
                // GetPublicSpeakerFullName, which also receives the assignment.
                if (publicTalkAssignment.PublicSpeakerCongregationID == JWSchedulerDataObject.Congregation.ID)
                {
                    PublicSpeakerName = JWSchedulerDataObject.GetPersonDisplayName(publicTalkAssignment.SpeakerID);
                }
                else
                {
                    PublicSpeakerName = JWSchedulerDataObject.GetPublicSpeakerFullName(publicTalkAssignment.SpeakerID, publicTalkAssignment);
                }
                PublicSpeakerPersonID = publicTalkAssignment.PersonID.ToString();
                PublicSpeakerCongregation = JWSchedulerDataObject.GetPublicSpeakerCongregationName(publicTalkAssignment.PublicSpeakerCongregationID, publicTalkAssignment);
            }
            else
            {
                // Without a public-talk assignment, all six public-talk fields are reset. A
                // schedule object reused for another date therefore keeps nothing from the earlier
                // one.
                PublicTalkTitle = "";
                PublicTalkNumber = 0;
                PublicTalkSong = 0;
                PublicSpeakerName = "";
                PublicSpeakerPersonID = "";
                PublicSpeakerCongregation = "";
            }
            if (chairmanAssignment != null)
            {
                // The chairman's name is fetched with the two-argument GetPersonDisplayName
                // passing false, as for the reader, custom parts, hospitality and duties.
                WeekendChairmanName = JWSchedulerDataObject.GetPersonDisplayName(chairmanAssignment.PersonID, false);
                WeekendChairmanPersonID = chairmanAssignment.PersonID.ToString();
            }
            else
            {
                // The chained assignment sets both the name and the ID to "".
                WeekendChairmanName = WeekendChairmanPersonID = "";
            }
            if (readerAssignment != null)
            {
                WeekendReaderName = JWSchedulerDataObject.GetPersonDisplayName(readerAssignment.PersonID, false);
                WeekendReaderPersonID = readerAssignment.PersonID.ToString();
            }
            else
            {
                WeekendReaderName = WeekendReaderPersonID = "";
            }
            // A non-zero PersonID means a listed person, whose name and ID are filled. A PersonID
            // of 0 with non-blank PersonName uses that free text as the name.
            if (custom1Assignment != null)
            {
                if (custom1Assignment.PersonID != 0)
                {
                    WeekendCustom1Name = JWSchedulerDataObject.GetPersonDisplayName(custom1Assignment.PersonID, false);
                    WeekendCustom1PersonID = custom1Assignment.PersonID.ToString();
                }
                else if (!string.IsNullOrWhiteSpace(custom1Assignment.PersonName))
                {
                    WeekendCustom1Name = custom1Assignment.PersonName;
                }
            }
            else
            {
                // Without a Custom1 assignment, both the name and its ID are cleared, which also
                // collapses Custom1Visibility through the setter.
                WeekendCustom1Name = WeekendCustom1PersonID = "";
            }
            if (custom2Assignment != null)
            {
                if (custom2Assignment.PersonID != 0)
                {
                    WeekendCustom2Name = JWSchedulerDataObject.GetPersonDisplayName(custom2Assignment.PersonID, false);
                    WeekendCustom2PersonID = custom2Assignment.PersonID.ToString();
                }
                else if (!string.IsNullOrWhiteSpace(custom2Assignment.PersonName))
                {
                    WeekendCustom2Name = custom2Assignment.PersonName;
                }
            }
            else
            {
                WeekendCustom2Name = WeekendCustom2PersonID = "";
            }

            // The custom titles are set regardless of whether a custom assignment exists for the
            // date.
            WeekendCustom1Title = JWSchedulerDataObject.Congregation.CustomPublicTalksLocal1;
            WeekendCustom2Title = JWSchedulerDataObject.Congregation.CustomPublicTalksLocal2;

            if (hospitalityDuty != null)
            {
                // What UserID means depends on AssignTo. It is a person for FamilyMembers, a
                // field-service-group ID for FieldServiceGroup, and an other-group ID for
                // OtherGroup. Each case has its own name lookup.
                if (hospitalityDuty.AssignTo == DutyAssignedToTypes.FamilyMembers)
                {
                    WeekendHospitalityName = JWSchedulerDataObject.GetPersonDisplayName(hospitalityDuty.UserID, false);
                }
                else if (hospitalityDuty.AssignTo == DutyAssignedToTypes.FieldServiceGroup)
                {
                    WeekendHospitalityName = JWSchedulerDataObject.GetFieldServiceGroupName(hospitalityDuty.UserID);
                }
                else if (hospitalityDuty.AssignTo == DutyAssignedToTypes.OtherGroup)
                {
                    WeekendHospitalityName = JWSchedulerDataObject.GetOtherGroupName(hospitalityDuty.UserID);
                }
                // The ID is stored whichever kind of holder the duty names, so it can be a person
                // ID or a group ID.
                WeekendHospitalityPersonID = hospitalityDuty.UserID.ToString();
            }
            else
            {
                WeekendHospitalityName = WeekendHospitalityPersonID = "";
            }

            // Away talks are matched on calendar day and type only, with no language-group
            // condition. The query is deferred, so it runs again each time it is enumerated,
            // including on each call to Last() inside the loop.
            var awaySpeakerAssignments = JWSchedulerDataObject.Assignments.Where(x => x.Date.Date == date.Date && x.Type == AssignmentTypes.AwayPublicTalk);
            // The text is cleared before the loop so that a rebuild never appends to the previous
            // schedule's speakers. It also ends up "" when there are no away talks.
            WeekendAwaySpeakersName = "";
            foreach (Assignment away in awaySpeakerAssignments)
            {
                // Each entry is the person's name, a line break, and the outgoing congregation in
                // parentheses. For example, two talks give four lines: name A, (congregation A),
                // name B, (congregation B).
                WeekendAwaySpeakersName = WeekendAwaySpeakersName + JWSchedulerDataObject.GetPersonDisplayName(away.PersonID, false) + Environment.NewLine + "(" + JWSchedulerDataObject.GetPublicSpeakerCongregationName(away.OutgoingTalkCongregationID,away) + ")";
                // A line break goes between entries but not after the last one. Last() re-runs the
                // query and is compared by reference. Each += goes through the setter and raises
                // its notifications.
                if (away != awaySpeakerAssignments.Last())
                {
                    WeekendAwaySpeakersName += Environment.NewLine;
                }
            }

            // Duties are normally matched on the meeting date itself.
            DateTime dutyDate = date;
            // When DutiesAssignBy is 0, duties are stored per week, so the meeting date is mapped
            // to a Monday first. Any other setting value keeps the meeting date.
            if (JWSchedulerDataObject.Congregation.DutiesAssignBy == 0)
            {
                // The search starts six days before the meeting. For a Sunday meeting, that is the
                // Monday of the same week, and HelperMethods.GetNextWeekday picks the Monday from
                // there that duty records are matched against.
                dutyDate = HelperMethods.GetNextWeekday(date.AddDays(-6), DayOfWeek.Monday);
            }
            // Each of the 20 slots takes the first duty of its own type on the duty date. The
            // slots have no language-group condition, so every group's schedule for the date shows
            // the same duties.
            Duty duty1P1 = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Type == DutyTypes.Duty1P1 && (x.Date.Date == dutyDate.Date));
            Duty duty1P2 = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Type == DutyTypes.Duty1P2 && (x.Date.Date == dutyDate.Date));
            Duty duty2P1 = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Type == DutyTypes.Duty2P1 && (x.Date.Date == dutyDate.Date));
            Duty duty2P2 = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Type == DutyTypes.Duty2P2 && (x.Date.Date == dutyDate.Date));
            Duty duty3P1 = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Type == DutyTypes.Duty3P1 && (x.Date.Date == dutyDate.Date));
            Duty duty3P2 = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Type == DutyTypes.Duty3P2 && (x.Date.Date == dutyDate.Date));
            Duty duty4P1 = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Type == DutyTypes.Duty4P1 && (x.Date.Date == dutyDate.Date));
            Duty duty4P2 = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Type == DutyTypes.Duty4P2 && (x.Date.Date == dutyDate.Date));
            Duty duty4P3 = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Type == DutyTypes.Duty4P3 && (x.Date.Date == dutyDate.Date));
            Duty duty4P4 = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Type == DutyTypes.Duty4P4 && (x.Date.Date == dutyDate.Date));
            Duty duty5P1 = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Type == DutyTypes.Duty5P1 && (x.Date.Date == dutyDate.Date));
            Duty duty5P2 = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Type == DutyTypes.Duty5P2 && (x.Date.Date == dutyDate.Date));
            Duty duty6P1 = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Type == DutyTypes.Duty6P1 && (x.Date.Date == dutyDate.Date));
            Duty duty6P2 = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Type == DutyTypes.Duty6P2 && (x.Date.Date == dutyDate.Date));
            Duty duty7P1 = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Type == DutyTypes.Duty7P1 && (x.Date.Date == dutyDate.Date));
            Duty duty7P2 = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Type == DutyTypes.Duty7P2 && (x.Date.Date == dutyDate.Date));
            Duty duty8P1 = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Type == DutyTypes.Duty8P1 && (x.Date.Date == dutyDate.Date));
            Duty duty8P2 = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Type == DutyTypes.Duty8P2 && (x.Date.Date == dutyDate.Date));
            Duty duty8P3 = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Type == DutyTypes.Duty8P3 && (x.Date.Date == dutyDate.Date));
            Duty duty8P4 = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Type == DutyTypes.Duty8P4 && (x.Date.Date == dutyDate.Date));

            // A missing record gives "". A present one is named through GetPersonDisplayName from
            // UserID, without looking at the duty's AssignTo.
            Duty1P1Name = duty1P1 != null ? JWSchedulerDataObject.GetPersonDisplayName(duty1P1.UserID, false) : "";
            Duty1P2Name = duty1P2 != null ? JWSchedulerDataObject.GetPersonDisplayName(duty1P2.UserID, false) : "";
            Duty2P1Name = duty2P1 != null ? JWSchedulerDataObject.GetPersonDisplayName(duty2P1.UserID, false) : "";
            Duty2P2Name = duty2P2 != null ? JWSchedulerDataObject.GetPersonDisplayName(duty2P2.UserID, false) : "";
            Duty3P1Name = duty3P1 != null ? JWSchedulerDataObject.GetPersonDisplayName(duty3P1.UserID, false) : "";
            Duty3P2Name = duty3P2 != null ? JWSchedulerDataObject.GetPersonDisplayName(duty3P2.UserID, false) : "";
            Duty4P1Name = duty4P1 != null ? JWSchedulerDataObject.GetPersonDisplayName(duty4P1.UserID, false) : "";
            Duty4P2Name = duty4P2 != null ? JWSchedulerDataObject.GetPersonDisplayName(duty4P2.UserID, false) : "";
            Duty4P3Name = duty4P3 != null ? JWSchedulerDataObject.GetPersonDisplayName(duty4P3.UserID, false) : "";
            Duty4P4Name = duty4P4 != null ? JWSchedulerDataObject.GetPersonDisplayName(duty4P4.UserID, false) : "";
            Duty5P1Name = duty5P1 != null ? JWSchedulerDataObject.GetPersonDisplayName(duty5P1.UserID, false) : "";
            Duty5P2Name = duty5P2 != null ? JWSchedulerDataObject.GetPersonDisplayName(duty5P2.UserID, false) : "";
            Duty6P1Name = duty6P1 != null ? JWSchedulerDataObject.GetPersonDisplayName(duty6P1.UserID, false) : "";
            Duty6P2Name = duty6P2 != null ? JWSchedulerDataObject.GetPersonDisplayName(duty6P2.UserID, false) : "";
            Duty7P1Name = duty7P1 != null ? JWSchedulerDataObject.GetPersonDisplayName(duty7P1.UserID, false) : "";
            Duty7P2Name = duty7P2 != null ? JWSchedulerDataObject.GetPersonDisplayName(duty7P2.UserID, false) : "";
            Duty8P1Name = duty8P1 != null ? JWSchedulerDataObject.GetPersonDisplayName(duty8P1.UserID, false) : "";
            Duty8P2Name = duty8P2 != null ? JWSchedulerDataObject.GetPersonDisplayName(duty8P2.UserID, false) : "";
            Duty8P3Name = duty8P3 != null ? JWSchedulerDataObject.GetPersonDisplayName(duty8P3.UserID, false) : "";
            Duty8P4Name = duty8P4 != null ? JWSchedulerDataObject.GetPersonDisplayName(duty8P4.UserID, false) : "";

            // Duty IDs use "" for a missing record, which matches the string form of the other
            // duty ID properties.
            Duty1P1ID = duty1P1 == null ? "" : duty1P1.UserID.ToString();
            Duty1P2ID = duty1P2 == null ? "" : duty1P2.UserID.ToString();
            Duty2P1ID = duty2P1 == null ? "" : duty2P1.UserID.ToString();
            Duty2P2ID = duty2P2 == null ? "" : duty2P2.UserID.ToString();
            Duty3P1ID = duty3P1 == null ? "" : duty3P1.UserID.ToString();
            Duty3P2ID = duty3P2 == null ? "" : duty3P2.UserID.ToString();
            Duty4P1ID = duty4P1 == null ? "" : duty4P1.UserID.ToString();
            Duty4P2ID = duty4P2 == null ? "" : duty4P2.UserID.ToString();
            Duty4P3ID = duty4P3 == null ? "" : duty4P3.UserID.ToString();
            Duty4P4ID = duty4P4 == null ? "" : duty4P4.UserID.ToString();
            Duty5P1ID = duty5P1 == null ? "" : duty5P1.UserID.ToString();
            Duty5P2ID = duty5P2 == null ? "" : duty5P2.UserID.ToString();
            Duty6P1ID = duty6P1 == null ? "" : duty6P1.UserID.ToString();
            Duty6P2ID = duty6P2 == null ? "" : duty6P2.UserID.ToString();
            Duty7P1ID = duty7P1 == null ? "" : duty7P1.UserID.ToString();
            Duty7P2ID = duty7P2 == null ? "" : duty7P2.UserID.ToString();
            Duty8P1ID = duty8P1 == null ? "" : duty8P1.UserID.ToString();
            Duty8P2ID = duty8P2 == null ? "" : duty8P2.UserID.ToString();
            Duty8P3ID = duty8P3 == null ? "" : duty8P3.UserID.ToString();
            Duty8P4ID = duty8P4 == null ? "" : duty8P4.UserID.ToString();

            // The duty titles are refreshed from the congregation on every run. Because these are
            // auto-properties, no notification is raised.
            Duty1Title = JWSchedulerDataObject.Congregation.Duty1Name;
            Duty2Title = JWSchedulerDataObject.Congregation.Duty2Name;
            Duty3Title = JWSchedulerDataObject.Congregation.Duty3Name;
            Duty4Title = JWSchedulerDataObject.Congregation.Duty4Name;
            Duty5Title = JWSchedulerDataObject.Congregation.Duty5Name;
            Duty6Title = JWSchedulerDataObject.Congregation.Duty6Name;
            Duty7Title = JWSchedulerDataObject.Congregation.Duty7Name;
            Duty8Title = JWSchedulerDataObject.Congregation.Duty8Name;

            // Cleaning titles come from the congregation's CleaningType1 through CleaningType4
            // settings.
            CleaningType1Title = JWSchedulerDataObject.Congregation.CleaningType1;
            CleaningType2Title = JWSchedulerDataObject.Congregation.CleaningType2;
            CleaningType3Title = JWSchedulerDataObject.Congregation.CleaningType3;
            CleaningType4Title = JWSchedulerDataObject.Congregation.CleaningType4;

            // Cleaning has its own week-or-day setting, CleaningAssignBy. A value of 0 maps the
            // date to a Monday the same way as for duties, so cleaning and duties can use
            // different dates.
            DateTime cleaningDate = date;
            if (JWSchedulerDataObject.Congregation.CleaningAssignBy == 0)
            {
                cleaningDate = HelperMethods.GetNextWeekday(date.AddDays(-6), DayOfWeek.Monday);
            }
            // Each of the eight cleaning units takes the first duty of its type on the cleaning
            // date.
            Duty cleaningType1U1 = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == cleaningDate.Date && x.Type == DutyTypes.CleaningType1U1);
            Duty cleaningType1U2 = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == cleaningDate.Date && x.Type == DutyTypes.CleaningType1U2);
            Duty cleaningType2U1 = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == cleaningDate.Date && x.Type == DutyTypes.CleaningType2U1);
            Duty cleaningType2U2 = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == cleaningDate.Date && x.Type == DutyTypes.CleaningType2U2);
            Duty cleaningType3U1 = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == cleaningDate.Date && x.Type == DutyTypes.CleaningType3U1);
            Duty cleaningType3U2 = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == cleaningDate.Date && x.Type == DutyTypes.CleaningType3U2);
            Duty cleaningType4U1 = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == cleaningDate.Date && x.Type == DutyTypes.CleaningType4U1);
            Duty cleaningType4U2 = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == cleaningDate.Date && x.Type == DutyTypes.CleaningType4U2);
            // There are three ways to name a cleaning unit: a field-service-group name, an
            // other-group name, or for every other AssignTo value the neighbor congregation's name
            // from NeighborCongregationID, looked up with a null assignment.
            if (cleaningType1U1 != null)
            {
                if (cleaningType1U1.AssignTo == DutyAssignedToTypes.FieldServiceGroup)
                {
                    CleaningType1U1Name = JWSchedulerDataObject.GetFieldServiceGroupName(cleaningType1U1.UserID);
                }
                else if (cleaningType1U1.AssignTo == DutyAssignedToTypes.OtherGroup)
                {
                    CleaningType1U1Name = JWSchedulerDataObject.GetOtherGroupName(cleaningType1U1.UserID);
                }
                else
                {
                    CleaningType1U1Name = JWSchedulerDataObject.GetPublicSpeakerCongregationName(cleaningType1U1.NeighborCongregationID, null);
                }
                // The ID is copied from UserID on all three paths, so on the neighbor path it
                // holds whatever UserID the record carries.
                CleaningType1U1ID = cleaningType1U1.UserID;
            }
            else
            {
                // A missing unit clears the name to "" and the int ID to 0, so nothing stays from
                // an earlier run.
                CleaningType1U1Name = "";
                CleaningType1U1ID = 0;
            }
            // The U2 branches replace the name outright, as the U1 branches do.
            if (cleaningType1U2 != null)
            {
                if (cleaningType1U2.AssignTo == DutyAssignedToTypes.FieldServiceGroup)
                {
                    CleaningType1U2Name = JWSchedulerDataObject.GetFieldServiceGroupName(cleaningType1U2.UserID);
                }
                else if (cleaningType1U2.AssignTo == DutyAssignedToTypes.OtherGroup)
                {
                    CleaningType1U2Name = JWSchedulerDataObject.GetOtherGroupName(cleaningType1U2.UserID);
                }
                else
                {
                    CleaningType1U2Name = JWSchedulerDataObject.GetPublicSpeakerCongregationName(cleaningType1U2.NeighborCongregationID, null);
                }
                CleaningType1U2ID = cleaningType1U2.UserID;
            }
            else
            {
                CleaningType1U2Name = "";
                CleaningType1U2ID = 0;
            }
            // Type 2, unit 1 uses the same three-way naming, looked up on the same cleaning date.
            if (cleaningType2U1 != null)
            {
                if (cleaningType2U1.AssignTo == DutyAssignedToTypes.FieldServiceGroup)
                {
                    CleaningType2U1Name = JWSchedulerDataObject.GetFieldServiceGroupName(cleaningType2U1.UserID);
                }
                else if (cleaningType2U1.AssignTo == DutyAssignedToTypes.OtherGroup)
                {
                    CleaningType2U1Name = JWSchedulerDataObject.GetOtherGroupName(cleaningType2U1.UserID);
                }
                else
                {
                    CleaningType2U1Name = JWSchedulerDataObject.GetPublicSpeakerCongregationName(cleaningType2U1.NeighborCongregationID, null);
                }
                CleaningType2U1ID = cleaningType2U1.UserID;
            }
            else
            {
                CleaningType2U1Name = "";
                CleaningType2U1ID = 0;
            }
            if (cleaningType2U2 != null)
            {
                if (cleaningType2U2.AssignTo == DutyAssignedToTypes.FieldServiceGroup)
                {
                    CleaningType2U2Name = JWSchedulerDataObject.GetFieldServiceGroupName(cleaningType2U2.UserID);
                }
                else if (cleaningType2U2.AssignTo == DutyAssignedToTypes.OtherGroup)
                {
                    CleaningType2U2Name = JWSchedulerDataObject.GetOtherGroupName(cleaningType2U2.UserID);
                }
                else
                {
                    CleaningType2U2Name = JWSchedulerDataObject.GetPublicSpeakerCongregationName(cleaningType2U2.NeighborCongregationID, null);
                }
                CleaningType2U2ID = cleaningType2U2.UserID;
            }
            else
            {
                CleaningType2U2Name = "";
                CleaningType2U2ID = 0;
            }
            // Type 3 units follow the same rules as types 1 and 2.
            if (cleaningType3U1 != null)
            {
                if (cleaningType3U1.AssignTo == DutyAssignedToTypes.FieldServiceGroup)
                {
                    CleaningType3U1Name = JWSchedulerDataObject.GetFieldServiceGroupName(cleaningType3U1.UserID);
                }
                else if (cleaningType3U1.AssignTo == DutyAssignedToTypes.OtherGroup)
                {
                    CleaningType3U1Name = JWSchedulerDataObject.GetOtherGroupName(cleaningType3U1.UserID);
                }
                else
                {
                    CleaningType3U1Name = JWSchedulerDataObject.GetPublicSpeakerCongregationName(cleaningType3U1.NeighborCongregationID, null);
                }
                CleaningType3U1ID = cleaningType3U1.UserID;
            }
            else
            {
                CleaningType3U1Name = "";
                CleaningType3U1ID = 0;
            }
            if (cleaningType3U2 != null)
            {
                if (cleaningType3U2.AssignTo == DutyAssignedToTypes.FieldServiceGroup)
                {
                    CleaningType3U2Name = JWSchedulerDataObject.GetFieldServiceGroupName(cleaningType3U2.UserID);
                }
                else if (cleaningType3U2.AssignTo == DutyAssignedToTypes.OtherGroup)
                {
                    CleaningType3U2Name = JWSchedulerDataObject.GetOtherGroupName(cleaningType3U2.UserID);
                }
                else
                {
                    CleaningType3U2Name = JWSchedulerDataObject.GetPublicSpeakerCongregationName(cleaningType3U2.NeighborCongregationID, null);
                }
                CleaningType3U2ID = cleaningType3U2.UserID;
            }
            else
            {
                CleaningType3U2Name = "";
                CleaningType3U2ID = 0;
            }
            // Type 4 units follow the same rules and finish the eight cleaning slots.
            if (cleaningType4U1 != null)
            {
                if (cleaningType4U1.AssignTo == DutyAssignedToTypes.FieldServiceGroup)
                {
                    CleaningType4U1Name = JWSchedulerDataObject.GetFieldServiceGroupName(cleaningType4U1.UserID);
                }
                else if (cleaningType4U1.AssignTo == DutyAssignedToTypes.OtherGroup)
                {
                    CleaningType4U1Name = JWSchedulerDataObject.GetOtherGroupName(cleaningType4U1.UserID);
                }
                else
                {
                    CleaningType4U1Name = JWSchedulerDataObject.GetPublicSpeakerCongregationName(cleaningType4U1.NeighborCongregationID, null);
                }
                CleaningType4U1ID = cleaningType4U1.UserID;
            }
            else
            {
                CleaningType4U1Name = "";
                CleaningType4U1ID = 0;
            }
            if (cleaningType4U2 != null)
            {
                if (cleaningType4U2.AssignTo == DutyAssignedToTypes.FieldServiceGroup)
                {
                    CleaningType4U2Name = JWSchedulerDataObject.GetFieldServiceGroupName(cleaningType4U2.UserID);
                }
                else if (cleaningType4U2.AssignTo == DutyAssignedToTypes.OtherGroup)
                {
                    CleaningType4U2Name = JWSchedulerDataObject.GetOtherGroupName(cleaningType4U2.UserID);
                }
                else
                {
                    CleaningType4U2Name = JWSchedulerDataObject.GetPublicSpeakerCongregationName(cleaningType4U2.NeighborCongregationID, null);
                }
                CleaningType4U2ID = cleaningType4U2.UserID;
            }
            else
            {
                CleaningType4U2Name = "";
                CleaningType4U2ID = 0;
            }

            // Garden-care titles come from Congregation.GardenCareType1 and GardenCareType2.
            GardenCareType1Title = JWSchedulerDataObject.Congregation.GardenCareType1;
            GardenCareType2Title = JWSchedulerDataObject.Congregation.GardenCareType2;
            // By default garden care is matched weekly, on the Monday found the same way as for
            // duties. There is no setting for using the plain meeting date.
            DateTime gardenCareDate = HelperMethods.GetNextWeekday(date.AddDays(-6), DayOfWeek.Monday);
            // With a monthly period, every meeting in a month maps to the month's first day. For
            // example, a meeting on day 17 looks up day 1 of the same year and month.
            if (JWSchedulerDataObject.Congregation.GardenCareAssignByPeriod == (int)GardenCareAssignByPeriods.Month)
            {
                gardenCareDate = new DateTime(date.Year, date.Month, 1);
            }
            // Only records with someone assigned count: either UserID is non-zero or
            // NeighborCongregationID differs from "". A null NeighborCongregationID also passes,
            // because null != "" is true. ToList runs the whole filter before the first match is
            // taken.
            Duty gardenCareType1U1 = JWSchedulerDataObject.Duties.Where(x => x.Date.Date == gardenCareDate.Date && ((x.UserID != 0 || x.NeighborCongregationID != "")) && x.Type == DutyTypes.GardenCareType1U1).ToList().FirstOrDefault();
            Duty gardenCareType1U2 = JWSchedulerDataObject.Duties.Where(x => x.Date.Date == gardenCareDate.Date && ((x.UserID != 0 || x.NeighborCongregationID != "")) && x.Type == DutyTypes.GardenCareType1U2).ToList().FirstOrDefault();
            Duty gardenCareType2U1 = JWSchedulerDataObject.Duties.Where(x => x.Date.Date == gardenCareDate.Date && ((x.UserID != 0 || x.NeighborCongregationID != "")) && x.Type == DutyTypes.GardenCareType2U1).ToList().FirstOrDefault();
            Duty gardenCareType2U2 = JWSchedulerDataObject.Duties.Where(x => x.Date.Date == gardenCareDate.Date && ((x.UserID != 0 || x.NeighborCongregationID != "")) && x.Type == DutyTypes.GardenCareType2U2).ToList().FirstOrDefault();

            // All garden-care names and IDs are reset first. Any slot with no matching record, or
            // with an AssignTo outside the four handled kinds, ends as "" with ID 0.
            GardenCareType1U1Name = GardenCareType1U2Name = GardenCareType2U1Name = GardenCareType2U2Name = "";
            GardenCareType1U1ID = GardenCareType1U2ID = GardenCareType2U1ID = GardenCareType2U2ID = 0;

            if (gardenCareType1U1 != null)
            {
                // There are four ways to name a unit. Family members and the two group kinds set
                // both the name and the ID from UserID. A neighbor congregation sets only the name
                // from NeighborCongregationID and leaves the ID 0.
                if (gardenCareType1U1.AssignTo == DutyAssignedToTypes.FamilyMembers)
                {
                    GardenCareType1U1Name = JWSchedulerDataObject.GetPersonDisplayName(gardenCareType1U1.UserID, false);
                    GardenCareType1U1ID = gardenCareType1U1.UserID;
                }
                else if (gardenCareType1U1.AssignTo == DutyAssignedToTypes.FieldServiceGroup)
                {
                    GardenCareType1U1Name = JWSchedulerDataObject.GetFieldServiceGroupName(gardenCareType1U1.UserID);
                    GardenCareType1U1ID = gardenCareType1U1.UserID;
                }
                else if (gardenCareType1U1.AssignTo == DutyAssignedToTypes.OtherGroup)
                {
                    GardenCareType1U1Name = JWSchedulerDataObject.GetOtherGroupName(gardenCareType1U1.UserID);
                    GardenCareType1U1ID = gardenCareType1U1.UserID;
                }
                else if (gardenCareType1U1.AssignTo == DutyAssignedToTypes.NeighborCongregation)
                {
                    // Because of the earlier reset, the ID of a neighbor-congregation assignment
                    // stays 0.
                    GardenCareType1U1Name = JWSchedulerDataObject.GetPublicSpeakerCongregationName(gardenCareType1U1.NeighborCongregationID, null);
                }
            }
            if (gardenCareType1U2 != null)
            {
                // Type 1, unit 2 follows the same four-way naming as unit 1.
                if (gardenCareType1U2.AssignTo == DutyAssignedToTypes.FamilyMembers)
                {
                    GardenCareType1U2Name = JWSchedulerDataObject.GetPersonDisplayName(gardenCareType1U2.UserID, false);
                    GardenCareType1U2ID = gardenCareType1U2.UserID;
                }
                else if (gardenCareType1U2.AssignTo == DutyAssignedToTypes.FieldServiceGroup)
                {
                    GardenCareType1U2Name = JWSchedulerDataObject.GetFieldServiceGroupName(gardenCareType1U2.UserID);
                    GardenCareType1U2ID = gardenCareType1U2.UserID;
                }
                else if (gardenCareType1U2.AssignTo == DutyAssignedToTypes.OtherGroup)
                {
                    GardenCareType1U2Name = JWSchedulerDataObject.GetOtherGroupName(gardenCareType1U2.UserID);
                    GardenCareType1U2ID = gardenCareType1U2.UserID;
                }
                else if (gardenCareType1U2.AssignTo == DutyAssignedToTypes.NeighborCongregation)
                {
                    GardenCareType1U2Name = JWSchedulerDataObject.GetPublicSpeakerCongregationName(gardenCareType1U2.NeighborCongregationID, null);
                }
            }
            // Type 2 units follow the same rules. The lookup uses gardenCareDate, so weekly or
            // monthly matching applies to both types.
            if (gardenCareType2U1 != null)
            {
                if (gardenCareType2U1.AssignTo == DutyAssignedToTypes.FamilyMembers)
                {
                    GardenCareType2U1Name = JWSchedulerDataObject.GetPersonDisplayName(gardenCareType2U1.UserID, false);
                    GardenCareType2U1ID = gardenCareType2U1.UserID;
                }
                else if (gardenCareType2U1.AssignTo == DutyAssignedToTypes.FieldServiceGroup)
                {
                    GardenCareType2U1Name = JWSchedulerDataObject.GetFieldServiceGroupName(gardenCareType2U1.UserID);
                    GardenCareType2U1ID = gardenCareType2U1.UserID;
                }
                else if (gardenCareType2U1.AssignTo == DutyAssignedToTypes.OtherGroup)
                {
                    GardenCareType2U1Name = JWSchedulerDataObject.GetOtherGroupName(gardenCareType2U1.UserID);
                    GardenCareType2U1ID = gardenCareType2U1.UserID;
                }
                else if (gardenCareType2U1.AssignTo == DutyAssignedToTypes.NeighborCongregation)
                {
                    GardenCareType2U1Name = JWSchedulerDataObject.GetPublicSpeakerCongregationName(gardenCareType2U1.NeighborCongregationID, null);
                }
            }
            if (gardenCareType2U2 != null)
            {
                if (gardenCareType2U2.AssignTo == DutyAssignedToTypes.FamilyMembers)
                {
                    GardenCareType2U2Name = JWSchedulerDataObject.GetPersonDisplayName(gardenCareType2U2.UserID, false);
                    GardenCareType2U2ID = gardenCareType2U2.UserID;
                }
                else if (gardenCareType2U2.AssignTo == DutyAssignedToTypes.FieldServiceGroup)
                {
                    GardenCareType2U2Name = JWSchedulerDataObject.GetFieldServiceGroupName(gardenCareType2U2.UserID);
                    GardenCareType2U2ID = gardenCareType2U2.UserID;
                }
                else if (gardenCareType2U2.AssignTo == DutyAssignedToTypes.OtherGroup)
                {
                    GardenCareType2U2Name = JWSchedulerDataObject.GetOtherGroupName(gardenCareType2U2.UserID);
                    GardenCareType2U2ID = gardenCareType2U2.UserID;
                }
                else if (gardenCareType2U2.AssignTo == DutyAssignedToTypes.NeighborCongregation)
                {
                    GardenCareType2U2Name = JWSchedulerDataObject.GetPublicSpeakerCongregationName(gardenCareType2U2.NeighborCongregationID, null);
                }
            }
            // These three are raised unconditionally. Bindings re-read the visibilities even when
            // the setters above raised nothing because the values did not change.
            RaisePropertyChanged("Custom1Visibility");
            RaisePropertyChanged("Custom2Visibility");
            RaisePropertyChanged("PublicTalkSongVisibility");
        }

        /// <summary>
        /// Works on whatever values the fields hold now. Calling it before CreateSchedule processes
        /// only the initial defaults, which CreateSchedule then overwrites. Calling it twice feeds
        /// the returned values back into HideString. IDs, titles, dates and the song number are not
        /// passed through it.
        /// </summary>
        public void HideAll()
        {
            // Every call uses the same second argument, a SHA-256 hash computed from
            // Congregation.ID. It is recomputed on each line, so all fields depend on that one ID.
            ZoomMeetingID = HelperMethods.HideString(ZoomMeetingID, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
            ZoomMeetingPassword = HelperMethods.HideString(ZoomMeetingPassword, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
            ZoomMeetingLink = HelperMethods.HideString(ZoomMeetingLink, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
            DialInNumber = HelperMethods.HideString(DialInNumber, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));

            // Public-talk speaker details and the service-talk text are passed through HideString,
            // while the talk title and number are not.
            PublicSpeakerName = HelperMethods.HideString(PublicSpeakerName, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
            PublicSpeakerCongregation = HelperMethods.HideString(PublicSpeakerCongregation, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
            COServiceTalkThemeAndSong = HelperMethods.HideString(COServiceTalkThemeAndSong, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));

            // Meeting-part, hospitality and away-speaker names are rewritten. Their setters raise
            // the visibility notifications, so visibility follows whatever HideString returns.
            WeekendChairmanName = HelperMethods.HideString(WeekendChairmanName, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
            WeekendReaderName = HelperMethods.HideString(WeekendReaderName, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
            WeekendCustom1Name = HelperMethods.HideString(WeekendCustom1Name, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
            WeekendCustom2Name = HelperMethods.HideString(WeekendCustom2Name, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
            WeekendHospitalityName = HelperMethods.HideString(WeekendHospitalityName, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
            WeekendAwaySpeakersName = HelperMethods.HideString(WeekendAwaySpeakersName, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));

            // All 20 duty slot names are rewritten. Their string ID properties keep their values.
            Duty1P1Name = HelperMethods.HideString(Duty1P1Name, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
            Duty1P2Name = HelperMethods.HideString(Duty1P2Name, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
            Duty2P1Name = HelperMethods.HideString(Duty2P1Name, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
            Duty2P2Name = HelperMethods.HideString(Duty2P2Name, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
            Duty3P1Name = HelperMethods.HideString(Duty3P1Name, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
            Duty3P2Name = HelperMethods.HideString(Duty3P2Name, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
            Duty4P1Name = HelperMethods.HideString(Duty4P1Name, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
            Duty4P2Name = HelperMethods.HideString(Duty4P2Name, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
            Duty4P3Name = HelperMethods.HideString(Duty4P3Name, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
            Duty4P4Name = HelperMethods.HideString(Duty4P4Name, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
            Duty5P1Name = HelperMethods.HideString(Duty5P1Name, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
            Duty5P2Name = HelperMethods.HideString(Duty5P2Name, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
            Duty6P1Name = HelperMethods.HideString(Duty6P1Name, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
            Duty6P2Name = HelperMethods.HideString(Duty6P2Name, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
            Duty7P1Name = HelperMethods.HideString(Duty7P1Name, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
            Duty7P2Name = HelperMethods.HideString(Duty7P2Name, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
            Duty8P1Name = HelperMethods.HideString(Duty8P1Name, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
            Duty8P2Name = HelperMethods.HideString(Duty8P2Name, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
            Duty8P3Name = HelperMethods.HideString(Duty8P3Name, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
            Duty8P4Name = HelperMethods.HideString(Duty8P4Name, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));

            // The eight cleaning unit names are rewritten. The int IDs and titles keep their
            // values.
            CleaningType1U1Name = HelperMethods.HideString(CleaningType1U1Name, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
            CleaningType1U2Name = HelperMethods.HideString(CleaningType1U2Name, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
            CleaningType2U1Name = HelperMethods.HideString(CleaningType2U1Name, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
            CleaningType2U2Name = HelperMethods.HideString(CleaningType2U2Name, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
            CleaningType3U1Name = HelperMethods.HideString(CleaningType3U1Name, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
            CleaningType3U2Name = HelperMethods.HideString(CleaningType3U2Name, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
            CleaningType4U1Name = HelperMethods.HideString(CleaningType4U1Name, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
            CleaningType4U2Name = HelperMethods.HideString(CleaningType4U2Name, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));

            // The four garden-care unit names are rewritten, which covers the last group of
            // assigned names.
            GardenCareType1U1Name = HelperMethods.HideString(GardenCareType1U1Name, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
            GardenCareType1U2Name = HelperMethods.HideString(GardenCareType1U2Name, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
            GardenCareType2U1Name = HelperMethods.HideString(GardenCareType2U1Name, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
            GardenCareType2U2Name = HelperMethods.HideString(GardenCareType2U2Name, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
        }
    }
}
