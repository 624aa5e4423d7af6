/*
 * Builds, for one meeting date and one language group, a flat record of who holds each midweek
 * meeting part, each duty, each cleaning and garden care slot, and the online meeting details, in
 * a form a WPF view can bind to and Newtonsoft can serialize. CreateSchedule is the entry point.
 * It picks the group's or the congregation's online details, finds the meeting for the date in the
 * list it is given, and resolves every part's name and ID through the private GetPersonName and
 * GetPersonID lookups over the shared data object's CLMAssignments. It then reads that object's
 * Duties for duty, cleaning and garden care slots. Each display property's setter raises
 * PropertyChanged only when its value actually changes, so a bound view refreshes piece by piece
 * as CreateSchedule runs. HideAll rewrites the names and online details in place through
 * HelperMethods.HideString, so it acts on whatever the last CreateSchedule left, and a later
 * CreateSchedule overwrites its results.
 */
using JW_Scheduler.Helpers;
using JW_Scheduler.UI_Objects;
using static JW_Scheduler.UI_Objects.Enums;
using MicroMvvm;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace JW_Scheduler.Models
{
    /// <summary>
    /// Inherits change notification from ObservableObject. Every notifying property passes its own
    /// name to RaisePropertyChanged as a string literal, so renaming a property means renaming that
    /// literal too, or bindings to it stop updating. Members fall into two kinds: ID
    /// auto-properties that never notify, and display properties with backing fields that do. The
    /// short JsonProperty keys define the stored format, so changing a key stops that value from
    /// being read back from data saved earlier.
    /// </summary>
    public class LifeAndMinistryMeetingSchedule : ObservableObject
    {
        #region Variables
        /// <summary>
        /// Shared application data read by CreateSchedule, HideAll, GetPersonName and GetPersonID:
        /// Congregation, CLMSchedules, CLMAssignments, Persons, Duties and the name helper methods.
        /// It is set once in the constructor and never replaced. Nothing checks it for null, so a
        /// null reference only surfaces at the first member that dereferences it.
        /// </summary>
        private readonly JWSchedulerDataObject JWSchedulerDataObject;

        /// <summary>
        /// Date and IsCOVisit start at their type defaults, so a fresh instance reports the minimum
        /// DateTime and false until CreateSchedule assigns them.
        /// </summary>
        private DateTime _date;
        private bool _isCOVisit;
        /// <summary>
        /// String backing fields start as empty strings rather than null. The setters' != checks
        /// and the != "" test in AuxiliaryClassroomVisibility therefore see an empty value on a new
        /// instance, and the first assignment of "" raises no notification.
        /// </summary>
        private string _languageGroupName = "";
        private string _cLMChairmanName = "";
        private string _auxCounselorName = "";
        private string _aux2CounselorName = "";
        /// <summary>
        /// The audience fields hold names of field service groups, resolved by CreateSchedule from
        /// the stored schedule's attendance group IDs, not IDs.
        /// </summary>
        private string _aux1School1Audience = "";
        private string _aux2SchoolAudience = "";
        private string _openingPrayerName = "";
        private string _closingPrayerName = "";
        /// <summary>
        /// TreasuresTheme holds only part of the meeting's talk theme; see CreateSchedule for how
        /// it is cut.
        /// </summary>
        private string _treasuresTheme = "";
        private string _treasuresName = "";
        private string _gemsName = "";
        private string _bibleReadingMainName = "";
        private string _bibleReadingAuxName = "";
        private string _bibleReadingAux2Name = "";
        /// <summary>
        /// The four label fields hold apply part themes taken from the meeting, not person names.
        /// </summary>
        private string _apply1Label = "";
        private string _apply2Label = "";
        private string _apply3Label = "";
        private string _apply4Label = "";
        /// <summary>
        /// default(Visibility) is Visible, so a fresh instance shows apply parts 3 and 4 until
        /// CreateSchedule assigns these from a meeting.
        /// </summary>
        private Visibility _apply3Visibilty;
        private Visibility _apply4Visibilty;
        /// <summary>
        /// The apply name fields form a grid: four parts, each for the Main, Aux and Aux2 schools,
        /// each with a student and an assistant.
        /// </summary>
        private string _apply1MainName = "";
        private string _apply2MainName = "";
        private string _apply3MainName = "";
        private string _apply4MainName = "";
        private string _apply1AuxName = "";
        private string _apply2AuxName = "";
        private string _apply3AuxName = "";
        private string _apply4AuxName = "";
        private string _apply1Aux2Name = "";
        private string _apply2Aux2Name = "";
        private string _apply3Aux2Name = "";
        private string _apply4Aux2Name = "";
        private string _apply1MainAssistName = "";
        private string _apply2MainAssistName = "";
        private string _apply3MainAssistName = "";
        private string _apply4MainAssistName = "";
        private string _apply1AuxAssistName = "";
        private string _apply2AuxAssistName = "";
        private string _apply3AuxAssistName = "";
        private string _apply4AuxAssistName = "";
        private string _apply1Aux2AssistName = "";
        private string _apply2Aux2AssistName = "";
        private string _apply3Aux2AssistName = "";
        private string _apply4Aux2AssistName = "";
        /// <summary>
        /// Living names and themes are kept in separate fields because the names come from
        /// assignments while the themes come from the stored schedule or the meeting.
        /// </summary>
        private string _living1Name = "";
        private string _living2Name = "";
        private string _living1Theme = "";
        private string _living2Theme = "";
        /// <summary>
        /// Living1Length starts at 15 and Living2Length at 0. CreateSchedule overwrites both
        /// whenever a meeting exists for the date, so these starting values only show on an
        /// instance that has not found one.
        /// </summary>
        private int _living1Length = 15;
        private int _living2Length;
        /// <summary>
        /// CBS fields are filled only on weeks without a circuit overseer event.
        /// </summary>
        private string _cBSName = "";
        private string _cBSReaderName = "";
        /// <summary>
        /// Duty slots: duties 4 and 8 have four person fields, the other duties two.
        /// </summary>
        private string _duty1P1Name = "";
        private string _duty1P2Name = "";
        private string _duty2P1Name = "";
        private string _duty2P2Name = "";
        private string _duty3P1Name = "";
        private string _duty3P2Name = "";
        private string _duty4P1Name = "";
        private string _duty4P2Name = "";
        private string _duty4P3Name = "";
        private string _duty4P4Name = "";
        private string _duty5P1Name = "";
        private string _duty5P2Name = "";
        private string _duty6P1Name = "";
        private string _duty6P2Name = "";
        private string _duty7P1Name = "";
        private string _duty7P2Name = "";
        private string _duty8P1Name = "";
        private string _duty8P2Name = "";
        private string _duty8P3Name = "";
        private string _duty8P4Name = "";
        /// <summary>
        /// Cleaning has four types with two slots each, filled from Duties matched on the meeting
        /// day.
        /// </summary>
        private string _cleaningType1U1Name = "";
        private string _cleaningType1U2Name = "";
        private string _cleaningType2U1Name = "";
        private string _cleaningType2U2Name = "";
        private string _cleaningType3U1Name = "";
        private string _cleaningType3U2Name = "";
        private string _cleaningType4U1Name = "";
        private string _cleaningType4U2Name = "";
        /// <summary>
        /// Titles come from congregation settings, not from the duties themselves.
        /// </summary>
        private string _cleaningType1Title = "";
        private string _cleaningType2Title = "";
        private string _cleaningType3Title = "";
        private string _cleaningType4Title = "";
        /// <summary>
        /// Garden care has two types with two slots each, matched on a period start date rather
        /// than the meeting day.
        /// </summary>
        private string _gardenCareType1Title = "";
        private string _gardenCareType2Title = "";
        private string _gardenCareType1U1Name = "";
        private string _gardenCareType1U2Name = "";
        private string _gardenCareType2U1Name = "";
        private string _gardenCareType2U2Name = "";
        /// <summary>
        /// Holds the circuit overseer's talk theme and, optionally, a closing song line.
        /// </summary>
        private string _cOServiceTalkTheme = "";
        /// <summary>
        /// The four online detail fields are filled from either the language group or the
        /// congregation, and HideAll transforms all of them.
        /// </summary>
        private string _zoomMeetingID = "";
        private string _zoomMeetingPassword = "";
        private string _zoomMeetingLink = "";
        private string _dialInNumber = "";
        #endregion

        #region IDs
        /// <summary>
        /// IDs are plain auto-properties that raise no change notification, so a view bound to them
        /// does not refresh when CreateSchedule sets them. Person IDs are strings: an assigned part
        /// holds the PersonID converted with ToString, and an unassigned one holds an empty string.
        /// DefaultValue("") only matters when the Newtonsoft serializer uses a DefaultValueHandling
        /// setting that reads it; with Ignore, empty IDs are left out of the JSON.
        /// </summary>
        [JsonProperty(PropertyName = "lGID")]
        [System.ComponentModel.DefaultValue("")]
        public string LanguageGroupID { get; set; } = "";

        /// <summary>
        /// Holds the Type of each of the week's congregation events, in the order CreateSchedule
        /// received them, duplicates included. The property shares its name with the enum type, so
        /// code in this class that means the enum member has to qualify it, as the circuit overseer
        /// lookup does.
        /// </summary>
        [JsonProperty(PropertyName = "eTs")]
        public List<EventTypes> EventTypes { get; set; } = new List<EventTypes>();

        /// <summary>
        /// The chairman, both prayers, Treasures, Gems, both Living parts and both CBS parts are
        /// all looked up with school number 1.
        /// </summary>
        [JsonProperty(PropertyName = "cID")]
        [System.ComponentModel.DefaultValue("")]
        public string CLMChairmanPersonID { get; set; } = "";

        /// <summary>
        /// There is no school 1 counselor lookup. The first auxiliary counselor uses school 2 and
        /// the second uses school 3, the same numbers as the Aux and Aux2 parts.
        /// </summary>
        [JsonProperty(PropertyName = "acID")]
        [System.ComponentModel.DefaultValue("")]
        public string AuxCounselorPersonID { get; set; } = "";

        [JsonProperty(PropertyName = "ac2ID")]
        [System.ComponentModel.DefaultValue("")]
        public string Aux2CounselorPersonID { get; set; } = "";

        /// <summary>
        /// Opening and closing prayer IDs come from separate part types, so the same person can
        /// hold both.
        /// </summary>
        [JsonProperty(PropertyName = "oPID")]
        [System.ComponentModel.DefaultValue("")]
        public string OpeningPrayerPersonID { get; set; } = "";

        [JsonProperty(PropertyName = "cPID")]
        [System.ComponentModel.DefaultValue("")]
        public string ClosingPrayerPersonID { get; set; } = "";

        /// <summary>
        /// Treasures and Gems IDs each come from their own part type with school 1.
        /// </summary>
        [JsonProperty(PropertyName = "tID")]
        [System.ComponentModel.DefaultValue("")]
        public string TreasuresPersonID { get; set; } = "";

        [JsonProperty(PropertyName = "gID")]
        [System.ComponentModel.DefaultValue("")]
        public string GemsPersonID { get; set; } = "";

        /// <summary>
        /// Bible reading exists once per school, all with the BibleReading part type: Main is
        /// school 1, Aux school 2 and Aux2 school 3.
        /// </summary>
        [JsonProperty(PropertyName = "bRID")]
        [System.ComponentModel.DefaultValue("")]
        public string BibleReadingMainPersonID { get; set; } = "";

        [JsonProperty(PropertyName = "bR1ID")]
        [System.ComponentModel.DefaultValue("")]
        public string BibleReadingAuxPersonID { get; set; } = "";

        /// <summary>
        /// BibleReadingAux2PersonID is filled from school 3 whether or not a second auxiliary
        /// counselor is assigned.
        /// </summary>
        [JsonProperty(PropertyName = "bR2ID")]
        [System.ComponentModel.DefaultValue("")]
        public string BibleReadingAux2PersonID { get; set; } = "";

        /// <summary>
        /// Apply IDs form a grid of four parts by three schools by two roles. The Main row uses
        /// school 1 with the Apply1 to Apply4 part types.
        /// </summary>
        [JsonProperty(PropertyName = "a1MID")]
        [System.ComponentModel.DefaultValue("")]
        public string Apply1MainPersonID { get; set; } = "";

        [JsonProperty(PropertyName = "a2MID")]
        [System.ComponentModel.DefaultValue("")]
        public string Apply2MainPersonID { get; set; } = "";

        [JsonProperty(PropertyName = "a3MID")]
        [System.ComponentModel.DefaultValue("")]
        public string Apply3MainPersonID { get; set; } = "";

        [JsonProperty(PropertyName = "a4MID")]
        [System.ComponentModel.DefaultValue("")]
        public string Apply4MainPersonID { get; set; } = "";

        /// <summary>
        /// The Aux row repeats the Main row's part types with school 2.
        /// </summary>
        [JsonProperty(PropertyName = "a1A1ID")]
        [System.ComponentModel.DefaultValue("")]
        public string Apply1AuxPersonID { get; set; } = "";

        [JsonProperty(PropertyName = "a2A1ID")]
        [System.ComponentModel.DefaultValue("")]
        public string Apply2AuxPersonID { get; set; } = "";

        [JsonProperty(PropertyName = "a3A1ID")]
        [System.ComponentModel.DefaultValue("")]
        public string Apply3AuxPersonID { get; set; } = "";

        [JsonProperty(PropertyName = "a4A1ID")]
        [System.ComponentModel.DefaultValue("")]
        public string Apply4AuxPersonID { get; set; } = "";

        /// <summary>
        /// The Aux2 row repeats the same part types with school 3.
        /// </summary>
        [JsonProperty(PropertyName = "a1A2ID")]
        [System.ComponentModel.DefaultValue("")]
        public string Apply1Aux2PersonID { get; set; } = "";

        [JsonProperty(PropertyName = "a2A2ID")]
        [System.ComponentModel.DefaultValue("")]
        public string Apply2Aux2PersonID { get; set; } = "";

        [JsonProperty(PropertyName = "a3A2ID")]
        [System.ComponentModel.DefaultValue("")]
        public string Apply3Aux2PersonID { get; set; } = "";

        [JsonProperty(PropertyName = "a4A2ID")]
        [System.ComponentModel.DefaultValue("")]
        public string Apply4Aux2PersonID { get; set; } = "";

        /// <summary>
        /// Assistants are told apart from students by the separate Apply1Assistant to
        /// Apply4Assistant part types, not by a different school number. Main assistants use school
        /// 1.
        /// </summary>
        [JsonProperty(PropertyName = "a1MAID")]
        [System.ComponentModel.DefaultValue("")]
        public string Apply1MainAssistPersonID { get; set; } = "";

        [JsonProperty(PropertyName = "a2MAID")]
        [System.ComponentModel.DefaultValue("")]
        public string Apply2MainAssistPersonID { get; set; } = "";

        [JsonProperty(PropertyName = "a3MAID")]
        [System.ComponentModel.DefaultValue("")]
        public string Apply3MainAssistPersonID { get; set; } = "";

        [JsonProperty(PropertyName = "a4MAID")]
        [System.ComponentModel.DefaultValue("")]
        public string Apply4MainAssistPersonID { get; set; } = "";

        /// <summary>
        /// Aux assistants use school 2 with the assistant part types.
        /// </summary>
        [JsonProperty(PropertyName = "a1A1AID")]
        [System.ComponentModel.DefaultValue("")]
        public string Apply1AuxAssistPersonID { get; set; } = "";

        [JsonProperty(PropertyName = "a2A1AID")]
        [System.ComponentModel.DefaultValue("")]
        public string Apply2AuxAssistPersonID { get; set; } = "";

        [JsonProperty(PropertyName = "a3A1AID")]
        [System.ComponentModel.DefaultValue("")]
        public string Apply3AuxAssistPersonID { get; set; } = "";

        [JsonProperty(PropertyName = "a4A1AID")]
        [System.ComponentModel.DefaultValue("")]
        public string Apply4AuxAssistPersonID { get; set; } = "";

        /// <summary>
        /// Aux2 assistants use school 3 with the assistant part types.
        /// </summary>
        [JsonProperty(PropertyName = "a1A2AID")]
        [System.ComponentModel.DefaultValue("")]
        public string Apply1Aux2AssistPersonID { get; set; } = "";

        [JsonProperty(PropertyName = "a2A2AID")]
        [System.ComponentModel.DefaultValue("")]
        public string Apply2Aux2AssistPersonID { get; set; } = "";

        [JsonProperty(PropertyName = "a3A2AID")]
        [System.ComponentModel.DefaultValue("")]
        public string Apply3Aux2AssistPersonID { get; set; } = "";

        [JsonProperty(PropertyName = "a4A2AID")]
        [System.ComponentModel.DefaultValue("")]
        public string Apply4Aux2AssistPersonID { get; set; } = "";

        /// <summary>
        /// Living part IDs use their own part types with school 1; the Living themes and lengths
        /// come from elsewhere.
        /// </summary>
        [JsonProperty(PropertyName = "l1ID")]
        [System.ComponentModel.DefaultValue("")]
        public string Living1PersonID { get; set; } = "";

        [JsonProperty(PropertyName = "l2ID")]
        [System.ComponentModel.DefaultValue("")]
        public string Living2PersonID { get; set; } = "";

        /// <summary>
        /// CBS IDs are written only when the week's events contain no circuit overseer event. On
        /// such a week CreateSchedule neither fills nor clears them.
        /// </summary>
        [JsonProperty(PropertyName = "cBSID")]
        [System.ComponentModel.DefaultValue("")]
        public string CBSPersonID { get; set; } = "";

        [JsonProperty(PropertyName = "cBSRID")]
        [System.ComponentModel.DefaultValue("")]
        public string CBSReaderPersonID { get; set; } = "";

        /// <summary>
        /// Each duty person ID comes from the first Duties entry on the same calendar day with the
        /// matching DutyTypes member. It holds that entry's UserID converted with ToString, or an
        /// empty string when nothing matches.
        /// </summary>
        [JsonProperty(PropertyName = "d1P1ID")]
        [System.ComponentModel.DefaultValue("")]
        public string Duty1P1ID { get; set; } = "";

        [JsonProperty(PropertyName = "d1P2ID")]
        [System.ComponentModel.DefaultValue("")]
        public string Duty1P2ID { get; set; } = "";

        [JsonProperty(PropertyName = "d2P1ID")]
        [System.ComponentModel.DefaultValue("")]
        public string Duty2P1ID { get; set; } = "";

        [JsonProperty(PropertyName = "d2P2ID")]
        [System.ComponentModel.DefaultValue("")]
        public string Duty2P2ID { get; set; } = "";

        [JsonProperty(PropertyName = "d3P1ID")]
        [System.ComponentModel.DefaultValue("")]
        public string Duty3P1ID { get; set; } = "";

        [JsonProperty(PropertyName = "d3P2ID")]
        [System.ComponentModel.DefaultValue("")]
        public string Duty3P2ID { get; set; } = "";

        /// <summary>
        /// Duty 4 has four person slots, Duty4P1 to Duty4P4, each matched by its own DutyTypes
        /// member.
        /// </summary>
        [JsonProperty(PropertyName = "d4P1ID")]
        [System.ComponentModel.DefaultValue("")]
        public string Duty4P1ID { get; set; } = "";

        [JsonProperty(PropertyName = "d4P2ID")]
        [System.ComponentModel.DefaultValue("")]
        public string Duty4P2ID { get; set; } = "";

        [JsonProperty(PropertyName = "d4P3ID")]
        [System.ComponentModel.DefaultValue("")]
        public string Duty4P3ID { get; set; } = "";

        [JsonProperty(PropertyName = "d4P4ID")]
        [System.ComponentModel.DefaultValue("")]
        public string Duty4P4ID { get; set; } = "";

        [JsonProperty(PropertyName = "d5P1ID")]
        [System.ComponentModel.DefaultValue("")]
        public string Duty5P1ID { get; set; } = "";

        [JsonProperty(PropertyName = "d5P2ID")]
        [System.ComponentModel.DefaultValue("")]
        public string Duty5P2ID { get; set; } = "";

        [JsonProperty(PropertyName = "d6P1ID")]
        [System.ComponentModel.DefaultValue("")]
        public string Duty6P1ID { get; set; } = "";

        [JsonProperty(PropertyName = "d6P2ID")]
        [System.ComponentModel.DefaultValue("")]
        public string Duty6P2ID { get; set; } = "";

        [JsonProperty(PropertyName = "d7P1ID")]
        [System.ComponentModel.DefaultValue("")]
        public string Duty7P1ID { get; set; } = "";

        [JsonProperty(PropertyName = "d7P2ID")]
        [System.ComponentModel.DefaultValue("")]
        public string Duty7P2ID { get; set; } = "";

        /// <summary>
        /// Duty 8 likewise has four person slots.
        /// </summary>
        [JsonProperty(PropertyName = "d8P1ID")]
        [System.ComponentModel.DefaultValue("")]
        public string Duty8P1ID { get; set; } = "";

        [JsonProperty(PropertyName = "d8P2ID")]
        [System.ComponentModel.DefaultValue("")]
        public string Duty8P2ID { get; set; } = "";

        [JsonProperty(PropertyName = "d8P3ID")]
        [System.ComponentModel.DefaultValue("")]
        public string Duty8P3ID { get; set; } = "";

        [JsonProperty(PropertyName = "d8P4ID")]
        [System.ComponentModel.DefaultValue("")]
        public string Duty8P4ID { get; set; } = "";

        /// <summary>
        /// Duty titles are copied from the congregation's Duty1Name to Duty8Name settings on every
        /// CreateSchedule, whether or not anyone holds the duty.
        /// </summary>
        [JsonProperty(PropertyName = "d1T")]
        [System.ComponentModel.DefaultValue("")]
        public string Duty1Title { get; set; } = "";

        [JsonProperty(PropertyName = "d2T")]
        [System.ComponentModel.DefaultValue("")]
        public string Duty2Title { get; set; } = "";

        [JsonProperty(PropertyName = "d3T")]
        [System.ComponentModel.DefaultValue("")]
        public string Duty3Title { get; set; } = "";

        [JsonProperty(PropertyName = "d4T")]
        [System.ComponentModel.DefaultValue("")]
        public string Duty4Title { get; set; } = "";

        [JsonProperty(PropertyName = "d5T")]
        [System.ComponentModel.DefaultValue("")]
        public string Duty5Title { get; set; } = "";

        [JsonProperty(PropertyName = "d6T")]
        [System.ComponentModel.DefaultValue("")]
        public string Duty6Title { get; set; } = "";

        [JsonProperty(PropertyName = "d7T")]
        [System.ComponentModel.DefaultValue("")]
        public string Duty7Title { get; set; } = "";

        [JsonProperty(PropertyName = "d8T")]
        [System.ComponentModel.DefaultValue("")]
        public string Duty8Title { get; set; } = "";

        /// <summary>
        /// Cleaning and garden care IDs are ints holding the matched duty's UserID. Depending on
        /// the duty's AssignTo, that UserID names a person, a field service group or another group.
        /// Cleaning IDs are written only when a duty matches and are not reset first, so without a
        /// match they keep their current value.
        /// </summary>
        [JsonProperty(PropertyName = "cT1G1ID")]
        public int CleaningType1U1ID { get; set; }

        [JsonProperty(PropertyName = "cT1G2ID")]
        public int CleaningType1U2ID { get; set; }

        [JsonProperty(PropertyName = "cT2G1ID")]
        public int CleaningType2U1ID { get; set; }

        [JsonProperty(PropertyName = "cT2G2ID")]
        public int CleaningType2U2ID { get; set; }

        [JsonProperty(PropertyName = "cT3G1ID")]
        public int CleaningType3U1ID { get; set; }

        [JsonProperty(PropertyName = "cT3G2ID")]
        public int CleaningType3U2ID { get; set; }

        [JsonProperty(PropertyName = "cT4G1ID")]
        public int CleaningType4U1ID { get; set; }

        [JsonProperty(PropertyName = "cT4G2ID")]
        public int CleaningType4U2ID { get; set; }

        /// <summary>
        /// Garden care IDs are reset to 0 at the start of every garden care lookup. A 0 here means
        /// either no qualifying duty or a neighbor congregation assignment, which sets only the
        /// name.
        /// </summary>
        [JsonProperty(PropertyName = "gCT1U1ID")]
        public int GardenCareType1U1ID { get; set; }

        [JsonProperty(PropertyName = "gCT1U12D")]
        public int GardenCareType1U2ID { get; set; }

        [JsonProperty(PropertyName = "gCT2U1ID")]
        public int GardenCareType2U1ID { get; set; }

        [JsonProperty(PropertyName = "gCT2U12D")]
        public int GardenCareType2U2ID { get; set; }
        #endregion

        #region Constructors
        /// <summary>
        /// Only stores the shared data reference. Every other member keeps its initializer value
        /// until CreateSchedule runs, so a freshly built instance holds empty strings, the default
        /// date and Living1Length 15.
        /// </summary>
        public LifeAndMinistryMeetingSchedule(JWSchedulerDataObject jwSchedulerDataObject)
        {
            JWSchedulerDataObject = jwSchedulerDataObject;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Stored exactly as passed to CreateSchedule, time of day included. Every lookup compares
        /// only the calendar day.
        /// </summary>
        [JsonProperty(PropertyName = "date")]
        public DateTime Date
        {
            get { return _date; }
            set { if (_date != value) { _date = value; RaisePropertyChanged("Date"); } }
        }

        /// <summary>
        /// Excluded from JSON, so it is not restored when an instance is read back. CreateSchedule
        /// sets it only when a meeting exists for the date and the week has a circuit overseer
        /// event.
        /// </summary>
        [JsonIgnore]
        public bool IsCOVisit
        {
            get { return _isCOVisit; }
            set { if (_isCOVisit != value) { _isCOVisit = value; RaisePropertyChanged("IsCOVisit"); } }
        }

        /// <summary>
        /// Set to the group's name when the group ID is above 0 and to an empty string for the main
        /// congregation, so an empty value marks the main congregation's schedule.
        /// </summary>
        [JsonProperty(PropertyName = "lGN")]
        [System.ComponentModel.DefaultValue("")]
        public string LanguageGroupName
        {
            get { return _languageGroupName; }
            set { if (_languageGroupName != value) { _languageGroupName = value; RaisePropertyChanged("LanguageGroupName"); } }
        }

        /// <summary>
        /// Resolved through GetPersonName. It is empty when no assignment matches or when the
        /// assigned PersonID has no entry in Persons.
        /// </summary>
        [JsonProperty(PropertyName = "cCN")]
        [System.ComponentModel.DefaultValue("")]
        public string CLMChairmanName
        {
            get { return _cLMChairmanName; }
            set { if (_cLMChairmanName != value) { _cLMChairmanName = value; RaisePropertyChanged("CLMChairmanName"); } }
        }

        /// <summary>
        /// AuxiliaryClassroomVisibility is computed from this name, but this setter does not notify
        /// that property; CreateSchedule raises that notification once, at its end.
        /// </summary>
        [JsonProperty(PropertyName = "a1CN")]
        [System.ComponentModel.DefaultValue("")]
        public string AuxCounselorName
        {
            get { return _auxCounselorName; }
            set { if (_auxCounselorName != value) { _auxCounselorName = value; RaisePropertyChanged("AuxCounselorName"); } }
        }

        /// <summary>
        /// Second counselor for school 3. It has no visibility property of its own, and
        /// AuxiliaryClassroomVisibility does not read it.
        /// </summary>
        [JsonProperty(PropertyName = "a2CN")]
        [System.ComponentModel.DefaultValue("")]
        public string Aux2CounselorName
        {
            get { return _aux2CounselorName; }
            set { if (_aux2CounselorName != value) { _aux2CounselorName = value; RaisePropertyChanged("Aux2CounselorName"); } }
        }

        /// <summary>
        /// Filled from the stored schedule's School1AttendanceGroupID through
        /// GetFieldServiceGroupName. It is cleared when no stored schedule exists for the date and
        /// group.
        /// </summary>
        [JsonProperty(PropertyName = "a1SA")]
        [System.ComponentModel.DefaultValue("")]
        public string Aux1SchoolAudience
        {
            get { return _aux1School1Audience; }
            set { if (_aux1School1Audience != value) { _aux1School1Audience = value; RaisePropertyChanged("Aux1SchoolAudience"); } }
        }

        /// <summary>
        /// Same as the first audience, using School2AttendanceGroupID.
        /// </summary>
        [JsonProperty(PropertyName = "a2SA")]
        [System.ComponentModel.DefaultValue("")]
        public string Aux2SchoolAudience
        {
            get { return _aux2SchoolAudience; }
            set { if (_aux2SchoolAudience != value) { _aux2SchoolAudience = value; RaisePropertyChanged("Aux2SchoolAudience"); } }
        }

        /// <summary>
        /// Opening prayer name; like every part name it is empty for an unassigned part rather than
        /// null.
        /// </summary>
        [JsonProperty(PropertyName = "oPN")]
        [System.ComponentModel.DefaultValue("")]
        public string OpeningPrayerName
        {
            get { return _openingPrayerName; }
            set { if (_openingPrayerName != value) { _openingPrayerName = value; RaisePropertyChanged("OpeningPrayerName"); } }
        }

        [JsonProperty(PropertyName = "cPN")]
        [System.ComponentModel.DefaultValue("")]
        public string ClosingPrayerName
        {
            get { return _closingPrayerName; }
            set { if (_closingPrayerName != value) { _closingPrayerName = value; RaisePropertyChanged("ClosingPrayerName"); } }
        }

        /// <summary>
        /// Holds only the text before the first colon of the meeting's TreasuresTalkTheme. A theme
        /// without a colon is kept whole.
        /// </summary>
        [JsonProperty(PropertyName = "tT")]
        [System.ComponentModel.DefaultValue("")]
        public string TreasuresTheme
        {
            get { return _treasuresTheme; }
            set { if (_treasuresTheme != value) { _treasuresTheme = value; RaisePropertyChanged("TreasuresTheme"); } }
        }

        /// <summary>
        /// TreasuresName comes from an assignment lookup and is independent of TreasuresTheme,
        /// which comes from the meeting.
        /// </summary>
        [JsonProperty(PropertyName = "tN")]
        [System.ComponentModel.DefaultValue("")]
        public string TreasuresName
        {
            get { return _treasuresName; }
            set { if (_treasuresName != value) { _treasuresName = value; RaisePropertyChanged("TreasuresName"); } }
        }

        [JsonProperty(PropertyName = "gN")]
        [System.ComponentModel.DefaultValue("")]
        public string GemsName
        {
            get { return _gemsName; }
            set { if (_gemsName != value) { _gemsName = value; RaisePropertyChanged("GemsName"); } }
        }

        /// <summary>
        /// Bible reading names exist per school: this one is school 1, Aux is school 2 and Aux2 is
        /// school 3.
        /// </summary>
        [JsonProperty(PropertyName = "bRN")]
        [System.ComponentModel.DefaultValue("")]
        public string BibleReadingMainName
        {
            get { return _bibleReadingMainName; }
            set { if (_bibleReadingMainName != value) { _bibleReadingMainName = value; RaisePropertyChanged("BibleReadingMainName"); } }
        }

        [JsonProperty(PropertyName = "bR1N")]
        [System.ComponentModel.DefaultValue("")]
        public string BibleReadingAuxName
        {
            get { return _bibleReadingAuxName; }
            set { if (_bibleReadingAuxName != value) { _bibleReadingAuxName = value; RaisePropertyChanged("BibleReadingAuxName"); } }
        }

        [JsonProperty(PropertyName = "bR2N")]
        [System.ComponentModel.DefaultValue("")]
        public string BibleReadingAux2Name
        {
            get { return _bibleReadingAux2Name; }
            set { if (_bibleReadingAux2Name != value) { _bibleReadingAux2Name = value; RaisePropertyChanged("BibleReadingAux2Name"); } }
        }

        /// <summary>
        /// Each label holds the meeting's ApplyNTheme and is written only when that part's type is
        /// not None. Only the no-meeting branch of CreateSchedule clears all four at once.
        /// </summary>
        [JsonProperty(PropertyName = "a1L")]
        [System.ComponentModel.DefaultValue("")]
        public string Apply1Label
        {
            get { return _apply1Label; }
            set { if (_apply1Label != value) { _apply1Label = value; RaisePropertyChanged("Apply1Label"); } }
        }

        [JsonProperty(PropertyName = "a2L")]
        [System.ComponentModel.DefaultValue("")]
        public string Apply2Label
        {
            get { return _apply2Label; }
            set { if (_apply2Label != value) { _apply2Label = value; RaisePropertyChanged("Apply2Label"); } }
        }

        /// <summary>
        /// Labels 3 and 4 have matching visibility properties; labels 1 and 2 do not.
        /// </summary>
        [JsonProperty(PropertyName = "a3L")]
        [System.ComponentModel.DefaultValue("")]
        public string Apply3Label
        {
            get { return _apply3Label; }
            set { if (_apply3Label != value) { _apply3Label = value; RaisePropertyChanged("Apply3Label"); } }
        }

        [JsonProperty(PropertyName = "a4L")]
        [System.ComponentModel.DefaultValue("")]
        public string Apply4Label
        {
            get { return _apply4Label; }
            set { if (_apply4Label != value) { _apply4Label = value; RaisePropertyChanged("Apply4Label"); } }
        }

        /// <summary>
        /// Computed on every read from AuxCounselorName. It is Collapsed only when the name is
        /// exactly an empty string, so a whitespace-only name still shows the classroom;
        /// Living2Visibility differs here because it uses IsNullOrWhiteSpace. It is not serialized,
        /// and it is rebuilt from the stored name whenever it is read.
        /// </summary>
        [JsonIgnore]
        public Visibility AuxiliaryClassroomVisibility
        {
            get { return AuxCounselorName != "" ? Visibility.Visible : Visibility.Collapsed; }
        }

        /// <summary>
        /// CreateSchedule sets this from the meeting's Apply3Type: Collapsed for None, Visible
        /// otherwise. It is not serialized, and when no meeting exists for the date it keeps its
        /// current value.
        /// </summary>
        [JsonIgnore]
        public Visibility Apply3Visibilty
        {
            get { return _apply3Visibilty; }
            set { if (_apply3Visibilty != value) { _apply3Visibilty = value; RaisePropertyChanged("Apply3Visibilty"); } }
        }

        /// <summary>
        /// Decided the same way as Apply3Visibilty, from Apply4Type.
        /// </summary>
        [JsonIgnore]
        public Visibility Apply4Visibilty
        {
            get { return _apply4Visibilty; }
            set { if (_apply4Visibilty != value) { _apply4Visibilty = value; RaisePropertyChanged("Apply4Visibilty"); } }
        }

        /// <summary>
        /// Apply names use the same part type and school scheme as their IDs. Each name and its ID
        /// run separate lookups, so an assignment whose person is missing from Persons gives an
        /// empty name but a non-empty ID.
        /// </summary>
        [JsonProperty(PropertyName = "a1MN")]
        [System.ComponentModel.DefaultValue("")]
        public string Apply1MainName
        {
            get { return _apply1MainName; }
            set { if (_apply1MainName != value) { _apply1MainName = value; RaisePropertyChanged("Apply1MainName"); } }
        }

        [JsonProperty(PropertyName = "a2MN")]
        [System.ComponentModel.DefaultValue("")]
        public string Apply2MainName
        {
            get { return _apply2MainName; }
            set { if (_apply2MainName != value) { _apply2MainName = value; RaisePropertyChanged("Apply2MainName"); } }
        }

        [JsonProperty(PropertyName = "a3MN")]
        [System.ComponentModel.DefaultValue("")]
        public string Apply3MainName
        {
            get { return _apply3MainName; }
            set { if (_apply3MainName != value) { _apply3MainName = value; RaisePropertyChanged("Apply3MainName"); } }
        }

        [JsonProperty(PropertyName = "a4MN")]
        [System.ComponentModel.DefaultValue("")]
        public string Apply4MainName
        {
            get { return _apply4MainName; }
            set { if (_apply4MainName != value) { _apply4MainName = value; RaisePropertyChanged("Apply4MainName"); } }
        }

        /// <summary>
        /// Aux apply names use school 2.
        /// </summary>
        [JsonProperty(PropertyName = "a1AN")]
        [System.ComponentModel.DefaultValue("")]
        public string Apply1AuxName
        {
            get { return _apply1AuxName; }
            set { if (_apply1AuxName != value) { _apply1AuxName = value; RaisePropertyChanged("Apply1AuxName"); } }
        }

        [JsonProperty(PropertyName = "a2AN")]
        [System.ComponentModel.DefaultValue("")]
        public string Apply2AuxName
        {
            get { return _apply2AuxName; }
            set { if (_apply2AuxName != value) { _apply2AuxName = value; RaisePropertyChanged("Apply2AuxName"); } }
        }

        [JsonProperty(PropertyName = "a3AN")]
        [System.ComponentModel.DefaultValue("")]
        public string Apply3AuxName
        {
            get { return _apply3AuxName; }
            set { if (_apply3AuxName != value) { _apply3AuxName = value; RaisePropertyChanged("Apply3AuxName"); } }
        }

        [JsonProperty(PropertyName = "a4AN")]
        [System.ComponentModel.DefaultValue("")]
        public string Apply4AuxName
        {
            get { return _apply4AuxName; }
            set { if (_apply4AuxName != value) { _apply4AuxName = value; RaisePropertyChanged("Apply4AuxName"); } }
        }

        /// <summary>
        /// Aux2 apply names use school 3.
        /// </summary>
        [JsonProperty(PropertyName = "a1A2N")]
        [System.ComponentModel.DefaultValue("")]
        public string Apply1Aux2Name
        {
            get { return _apply1Aux2Name; }
            set { if (_apply1Aux2Name != value) { _apply1Aux2Name = value; RaisePropertyChanged("Apply1Aux2Name"); } }
        }

        [JsonProperty(PropertyName = "a2A2N")]
        [System.ComponentModel.DefaultValue("")]
        public string Apply2Aux2Name
        {
            get { return _apply2Aux2Name; }
            set { if (_apply2Aux2Name != value) { _apply2Aux2Name = value; RaisePropertyChanged("Apply2Aux2Name"); } }
        }

        [JsonProperty(PropertyName = "a3A2N")]
        [System.ComponentModel.DefaultValue("")]
        public string Apply3Aux2Name
        {
            get { return _apply3Aux2Name; }
            set { if (_apply3Aux2Name != value) { _apply3Aux2Name = value; RaisePropertyChanged("Apply3Aux2Name"); } }
        }

        [JsonProperty(PropertyName = "a4A2N")]
        [System.ComponentModel.DefaultValue("")]
        public string Apply4Aux2Name
        {
            get { return _apply4Aux2Name; }
            set { if (_apply4Aux2Name != value) { _apply4Aux2Name = value; RaisePropertyChanged("Apply4Aux2Name"); } }
        }

        /// <summary>
        /// Assistant names use the ApplyNAssistant part types, with the same school number as the
        /// student they are paired with.
        /// </summary>
        [JsonProperty(PropertyName = "a1MAN")]
        [System.ComponentModel.DefaultValue("")]
        public string Apply1MainAssistName
        {
            get { return _apply1MainAssistName; }
            set { if (_apply1MainAssistName != value) { _apply1MainAssistName = value; RaisePropertyChanged("Apply1MainAssistName"); } }
        }

        [JsonProperty(PropertyName = "a2MAN")]
        [System.ComponentModel.DefaultValue("")]
        public string Apply2MainAssistName
        {
            get { return _apply2MainAssistName; }
            set { if (_apply2MainAssistName != value) { _apply2MainAssistName = value; RaisePropertyChanged("Apply2MainAssistName"); } }
        }

        [JsonProperty(PropertyName = "a3MAN")]
        [System.ComponentModel.DefaultValue("")]
        public string Apply3MainAssistName
        {
            get { return _apply3MainAssistName; }
            set { if (_apply3MainAssistName != value) { _apply3MainAssistName = value; RaisePropertyChanged("Apply3MainAssistName"); } }
        }

        [JsonProperty(PropertyName = "a4MAN")]
        [System.ComponentModel.DefaultValue("")]
        public string Apply4MainAssistName
        {
            get { return _apply4MainAssistName; }
            set { if (_apply4MainAssistName != value) { _apply4MainAssistName = value; RaisePropertyChanged("Apply4MainAssistName"); } }
        }

        /// <summary>
        /// Aux assistants pair with the Aux students through school 2.
        /// </summary>
        [JsonProperty(PropertyName = "a1AAN")]
        [System.ComponentModel.DefaultValue("")]
        public string Apply1AuxAssistName
        {
            get { return _apply1AuxAssistName; }
            set { if (_apply1AuxAssistName != value) { _apply1AuxAssistName = value; RaisePropertyChanged("Apply1AuxAssistName"); } }
        }

        [JsonProperty(PropertyName = "a2AAN")]
        [System.ComponentModel.DefaultValue("")]
        public string Apply2AuxAssistName
        {
            get { return _apply2AuxAssistName; }
            set { if (_apply2AuxAssistName != value) { _apply2AuxAssistName = value; RaisePropertyChanged("Apply2AuxAssistName"); } }
        }

        [JsonProperty(PropertyName = "a3AAN")]
        [System.ComponentModel.DefaultValue("")]
        public string Apply3AuxAssistName
        {
            get { return _apply3AuxAssistName; }
            set { if (_apply3AuxAssistName != value) { _apply3AuxAssistName = value; RaisePropertyChanged("Apply3AuxAssistName"); } }
        }

        [JsonProperty(PropertyName = "a4AAN")]
        [System.ComponentModel.DefaultValue("")]
        public string Apply4AuxAssistName
        {
            get { return _apply4AuxAssistName; }
            set { if (_apply4AuxAssistName != value) { _apply4AuxAssistName = value; RaisePropertyChanged("Apply4AuxAssistName"); } }
        }

        /// <summary>
        /// Aux2 assistants pair with the Aux2 students through school 3.
        /// </summary>
        [JsonProperty(PropertyName = "a1A2AN")]
        [System.ComponentModel.DefaultValue("")]
        public string Apply1Aux2AssistName
        {
            get { return _apply1Aux2AssistName; }
            set { if (_apply1Aux2AssistName != value) { _apply1Aux2AssistName = value; RaisePropertyChanged("Apply1Aux2AssistName"); } }
        }

        [JsonProperty(PropertyName = "a2A2AN")]
        [System.ComponentModel.DefaultValue("")]
        public string Apply2Aux2AssistName
        {
            get { return _apply2Aux2AssistName; }
            set { if (_apply2Aux2AssistName != value) { _apply2Aux2AssistName = value; RaisePropertyChanged("Apply2Aux2AssistName"); } }
        }

        [JsonProperty(PropertyName = "a3A2AN")]
        [System.ComponentModel.DefaultValue("")]
        public string Apply3Aux2AssistName
        {
            get { return _apply3Aux2AssistName; }
            set { if (_apply3Aux2AssistName != value) { _apply3Aux2AssistName = value; RaisePropertyChanged("Apply3Aux2AssistName"); } }
        }

        [JsonProperty(PropertyName = "a4A2AN")]
        [System.ComponentModel.DefaultValue("")]
        public string Apply4Aux2AssistName
        {
            get { return _apply4Aux2AssistName; }
            set { if (_apply4Aux2AssistName != value) { _apply4Aux2AssistName = value; RaisePropertyChanged("Apply4Aux2AssistName"); } }
        }

        /// <summary>
        /// Living names come from assignment lookups with school 1, apart from the themes, which
        /// come from the stored schedule or the meeting.
        /// </summary>
        [JsonProperty(PropertyName = "l1N")]
        [System.ComponentModel.DefaultValue("")]
        public string Living1Name
        {
            get { return _living1Name; }
            set { if (_living1Name != value) { _living1Name = value; RaisePropertyChanged("Living1Name"); } }
        }

        [JsonProperty(PropertyName = "l2N")]
        [System.ComponentModel.DefaultValue("")]
        public string Living2Name
        {
            get { return _living2Name; }
            set { if (_living2Name != value) { _living2Name = value; RaisePropertyChanged("Living2Name"); } }
        }

        /// <summary>
        /// Living themes come from the stored schedule for the date and language group when one
        /// exists, and otherwise from the meeting. A theme saved in the stored schedule therefore
        /// takes the place of the meeting's.
        /// </summary>
        [JsonProperty(PropertyName = "l1T")]
        [System.ComponentModel.DefaultValue("")]
        public string Living1Theme
        {
            get { return _living1Theme; }
            set { if (_living1Theme != value) { _living1Theme = value; RaisePropertyChanged("Living1Theme"); } }
        }

        /// <summary>
        /// Besides its own notification, this setter also notifies Living2Visibility, which is
        /// computed from this theme. Without that second notification a bound view would not
        /// re-evaluate the visibility.
        /// </summary>
        [JsonProperty(PropertyName = "l2T")]
        [System.ComponentModel.DefaultValue("")]
        public string Living2Theme
        {
            get { return _living2Theme; }
            set
            {
                if (_living2Theme != value)
                {
                    _living2Theme = value;
                    RaisePropertyChanged("Living2Theme");
                    RaisePropertyChanged("Living2Visibility");
                }
            }
        }

        /// <summary>
        /// Collapsed for a null, empty or whitespace-only theme and Visible otherwise; for example,
        /// a theme of a single space hides the second Living part.
        /// </summary>
        [JsonIgnore]
        public Visibility Living2Visibility
        {
            get { return !string.IsNullOrWhiteSpace(Living2Theme) ? Visibility.Visible : Visibility.Collapsed; }
        }

        /// <summary>
        /// Copied unchanged from the stored schedule or the meeting. It is an int, so a JSON value
        /// that is not a whole number fails to load.
        /// </summary>
        [JsonProperty(PropertyName = "l1L")]
        public int Living1Length
        {
            get { return _living1Length; }
            set { if (_living1Length != value) { _living1Length = value; RaisePropertyChanged("Living1Length"); } }
        }

        /// <summary>
        /// Starts at 0. Like Living1Length, it is overwritten whenever a meeting exists for the
        /// date.
        /// </summary>
        [JsonProperty(PropertyName = "l2L")]
        public int Living2Length
        {
            get { return _living2Length; }
            set { if (_living2Length != value) { _living2Length = value; RaisePropertyChanged("Living2Length"); } }
        }

        /// <summary>
        /// Written only on weeks without a circuit overseer event. On such weeks CreateSchedule
        /// neither fills nor clears it.
        /// </summary>
        [JsonProperty(PropertyName = "cBSN")]
        [System.ComponentModel.DefaultValue("")]
        public string CBSName
        {
            get { return _cBSName; }
            set { if (_cBSName != value) { _cBSName = value; RaisePropertyChanged("CBSName"); } }
        }

        [JsonProperty(PropertyName = "cBSRN")]
        [System.ComponentModel.DefaultValue("")]
        public string CBSReaderName
        {
            get { return _cBSReaderName; }
            set { if (_cBSReaderName != value) { _cBSReaderName = value; RaisePropertyChanged("CBSReaderName"); } }
        }

        /// <summary>
        /// Duty names come from GetPersonDisplayName on the matched duty's UserID, or are empty
        /// when no duty matches. Every duty name is rewritten on each CreateSchedule.
        /// </summary>
        [JsonProperty(PropertyName = "d1P1N")]
        [System.ComponentModel.DefaultValue("")]
        public string Duty1P1Name
        {
            get { return _duty1P1Name; }
            set { if (_duty1P1Name != value) { _duty1P1Name = value; RaisePropertyChanged("Duty1P1Name"); } }
        }

        [JsonProperty(PropertyName = "d1P2N")]
        [System.ComponentModel.DefaultValue("")]
        public string Duty1P2Name
        {
            get { return _duty1P2Name; }
            set { if (_duty1P2Name != value) { _duty1P2Name = value; RaisePropertyChanged("Duty1P2Name"); } }
        }

        [JsonProperty(PropertyName = "d2P1N")]
        [System.ComponentModel.DefaultValue("")]
        public string Duty2P1Name
        {
            get { return _duty2P1Name; }
            set { if (_duty2P1Name != value) { _duty2P1Name = value; RaisePropertyChanged("Duty2P1Name"); } }
        }

        [JsonProperty(PropertyName = "d2P2N")]
        [System.ComponentModel.DefaultValue("")]
        public string Duty2P2Name
        {
            get { return _duty2P2Name; }
            set { if (_duty2P2Name != value) { _duty2P2Name = value; RaisePropertyChanged("Duty2P2Name"); } }
        }

        [JsonProperty(PropertyName = "d3P1N")]
        [System.ComponentModel.DefaultValue("")]
        public string Duty3P1Name
        {
            get { return _duty3P1Name; }
            set { if (_duty3P1Name != value) { _duty3P1Name = value; RaisePropertyChanged("Duty3P1Name"); } }
        }

        [JsonProperty(PropertyName = "d3P2N")]
        [System.ComponentModel.DefaultValue("")]
        public string Duty3P2Name
        {
            get { return _duty3P2Name; }
            set { if (_duty3P2Name != value) { _duty3P2Name = value; RaisePropertyChanged("Duty3P2Name"); } }
        }

        /// <summary>
        /// Duty 4 is one of the two duties with four person slots.
        /// </summary>
        [JsonProperty(PropertyName = "d4P1N")]
        [System.ComponentModel.DefaultValue("")]
        public string Duty4P1Name
        {
            get { return _duty4P1Name; }
            set { if (_duty4P1Name != value) { _duty4P1Name = value; RaisePropertyChanged("Duty4P1Name"); } }
        }

        [JsonProperty(PropertyName = "d4P2N")]
        [System.ComponentModel.DefaultValue("")]
        public string Duty4P2Name
        {
            get { return _duty4P2Name; }
            set { if (_duty4P2Name != value) { _duty4P2Name = value; RaisePropertyChanged("Duty4P2Name"); } }
        }

        [JsonProperty(PropertyName = "d4P3N")]
        [System.ComponentModel.DefaultValue("")]
        public string Duty4P3Name
        {
            get { return _duty4P3Name; }
            set { if (_duty4P3Name != value) { _duty4P3Name = value; RaisePropertyChanged("Duty4P3Name"); } }
        }

        [JsonProperty(PropertyName = "d4P4N")]
        [System.ComponentModel.DefaultValue("")]
        public string Duty4P4Name
        {
            get { return _duty4P4Name; }
            set { if (_duty4P4Name != value) { _duty4P4Name = value; RaisePropertyChanged("Duty4P4Name"); } }
        }

        [JsonProperty(PropertyName = "d5P1N")]
        [System.ComponentModel.DefaultValue("")]
        public string Duty5P1Name
        {
            get { return _duty5P1Name; }
            set { if (_duty5P1Name != value) { _duty5P1Name = value; RaisePropertyChanged("Duty5P1Name"); } }
        }

        [JsonProperty(PropertyName = "d5P2N")]
        [System.ComponentModel.DefaultValue("")]
        public string Duty5P2Name
        {
            get { return _duty5P2Name; }
            set { if (_duty5P2Name != value) { _duty5P2Name = value; RaisePropertyChanged("Duty5P2Name"); } }
        }

        [JsonProperty(PropertyName = "d6P1N")]
        [System.ComponentModel.DefaultValue("")]
        public string Duty6P1Name
        {
            get { return _duty6P1Name; }
            set { if (_duty6P1Name != value) { _duty6P1Name = value; RaisePropertyChanged("Duty6P1Name"); } }
        }

        [JsonProperty(PropertyName = "d6P2N")]
        [System.ComponentModel.DefaultValue("")]
        public string Duty6P2Name
        {
            get { return _duty6P2Name; }
            set { if (_duty6P2Name != value) { _duty6P2Name = value; RaisePropertyChanged("Duty6P2Name"); } }
        }

        [JsonProperty(PropertyName = "d7P1N")]
        [System.ComponentModel.DefaultValue("")]
        public string Duty7P1Name
        {
            get { return _duty7P1Name; }
            set { if (_duty7P1Name != value) { _duty7P1Name = value; RaisePropertyChanged("Duty7P1Name"); } }
        }

        [JsonProperty(PropertyName = "d7P2N")]
        [System.ComponentModel.DefaultValue("")]
        public string Duty7P2Name
        {
            get { return _duty7P2Name; }
            set { if (_duty7P2Name != value) { _duty7P2Name = value; RaisePropertyChanged("Duty7P2Name"); } }
        }

        /// <summary>
        /// Duty 8 likewise has four person slots.
        /// </summary>
        [JsonProperty(PropertyName = "d8P1N")]
        [System.ComponentModel.DefaultValue("")]
        public string Duty8P1Name
        {
            get { return _duty8P1Name; }
            set { if (_duty8P1Name != value) { _duty8P1Name = value; RaisePropertyChanged("Duty8P1Name"); } }
        }

        [JsonProperty(PropertyName = "d8P2N")]
        [System.ComponentModel.DefaultValue("")]
        public string Duty8P2Name
        {
            get { return _duty8P2Name; }
            set { if (_duty8P2Name != value) { _duty8P2Name = value; RaisePropertyChanged("Duty8P2Name"); } }
        }

        [JsonProperty(PropertyName = "d8P3N")]
        [System.ComponentModel.DefaultValue("")]
        public string Duty8P3Name
        {
            get { return _duty8P3Name; }
            set { if (_duty8P3Name != value) { _duty8P3Name = value; RaisePropertyChanged("Duty8P3Name"); } }
        }

        [JsonProperty(PropertyName = "d8P4N")]
        [System.ComponentModel.DefaultValue("")]
        public string Duty8P4Name
        {
            get { return _duty8P4Name; }
            set { if (_duty8P4Name != value) { _duty8P4Name = value; RaisePropertyChanged("Duty8P4Name"); } }
        }

        /// <summary>
        /// Cleaning names are cleared at the start of the cleaning lookup and filled only for slots
        /// with a matching duty. The name's source depends on the duty's AssignTo.
        /// </summary>
        [JsonProperty(PropertyName = "cT1G1N")]
        [System.ComponentModel.DefaultValue("")]
        public string CleaningType1U1Name
        {
            get { return _cleaningType1U1Name; }
            set { if (_cleaningType1U1Name != value) { _cleaningType1U1Name = value; RaisePropertyChanged("CleaningType1U1Name"); } }
        }

        [JsonProperty(PropertyName = "cT1G2N")]
        [System.ComponentModel.DefaultValue("")]
        public string CleaningType1U2Name
        {
            get { return _cleaningType1U2Name; }
            set { if (_cleaningType1U2Name != value) { _cleaningType1U2Name = value; RaisePropertyChanged("CleaningType1U2Name"); } }
        }

        [JsonProperty(PropertyName = "cT2G1N")]
        [System.ComponentModel.DefaultValue("")]
        public string CleaningType2U1Name
        {
            get { return _cleaningType2U1Name; }
            set { if (_cleaningType2U1Name != value) { _cleaningType2U1Name = value; RaisePropertyChanged("CleaningType2U1Name"); } }
        }

        [JsonProperty(PropertyName = "cT2G2N")]
        [System.ComponentModel.DefaultValue("")]
        public string CleaningType2U2Name
        {
            get { return _cleaningType2U2Name; }
            set { if (_cleaningType2U2Name != value) { _cleaningType2U2Name = value; RaisePropertyChanged("CleaningType2U2Name"); } }
        }

        [JsonProperty(PropertyName = "cT3G1N")]
        [System.ComponentModel.DefaultValue("")]
        public string CleaningType3U1Name
        {
            get { return _cleaningType3U1Name; }
            set { if (_cleaningType3U1Name != value) { _cleaningType3U1Name = value; RaisePropertyChanged("CleaningType3U1Name"); } }
        }

        [JsonProperty(PropertyName = "cT3G2N")]
        [System.ComponentModel.DefaultValue("")]
        public string CleaningType3U2Name
        {
            get { return _cleaningType3U2Name; }
            set { if (_cleaningType3U2Name != value) { _cleaningType3U2Name = value; RaisePropertyChanged("CleaningType3U2Name"); } }
        }

        [JsonProperty(PropertyName = "cT4G1N")]
        [System.ComponentModel.DefaultValue("")]
        public string CleaningType4U1Name
        {
            get { return _cleaningType4U1Name; }
            set { if (_cleaningType4U1Name != value) { _cleaningType4U1Name = value; RaisePropertyChanged("CleaningType4U1Name"); } }
        }

        /// <summary>
        /// Last cleaning slot; it is filled with the same three-way choice as the others.
        /// </summary>
        [JsonProperty(PropertyName = "cT4G2N")]
        [System.ComponentModel.DefaultValue("")]
        public string CleaningType4U2Name
        {
            get { return _cleaningType4U2Name; }
            set { if (_cleaningType4U2Name != value) { _cleaningType4U2Name = value; RaisePropertyChanged("CleaningType4U2Name"); } }
        }

        /// <summary>
        /// Cleaning and garden care titles copy the congregation's type names on every
        /// CreateSchedule.
        /// </summary>
        [JsonProperty(PropertyName = "cT1T")]
        [System.ComponentModel.DefaultValue("")]
        public string CleaningType1Title
        {
            get { return _cleaningType1Title; }
            set { if (_cleaningType1Title != value) { _cleaningType1Title = value; RaisePropertyChanged("CleaningType1Title"); } }
        }

        [JsonProperty(PropertyName = "cT2T")]
        [System.ComponentModel.DefaultValue("")]
        public string CleaningType2Title
        {
            get { return _cleaningType2Title; }
            set { if (_cleaningType2Title != value) { _cleaningType2Title = value; RaisePropertyChanged("CleaningType2Title"); } }
        }

        [JsonProperty(PropertyName = "cT3T")]
        [System.ComponentModel.DefaultValue("")]
        public string CleaningType3Title
        {
            get { return _cleaningType3Title; }
            set { if (_cleaningType3Title != value) { _cleaningType3Title = value; RaisePropertyChanged("CleaningType3Title"); } }
        }

        [JsonProperty(PropertyName = "cT4T")]
        [System.ComponentModel.DefaultValue("")]
        public string CleaningType4Title
        {
            get { return _cleaningType4Title; }
            set { if (_cleaningType4Title != value) { _cleaningType4Title = value; RaisePropertyChanged("CleaningType4Title"); } }
        }

        /// <summary>
        /// Garden care titles come from the congregation's GardenCareType1 and GardenCareType2
        /// settings.
        /// </summary>
        [JsonProperty(PropertyName = "gCT1T")]
        [System.ComponentModel.DefaultValue("")]
        public string GardenCareType1Title
        {
            get { return _gardenCareType1Title; }
            set { if (_gardenCareType1Title != value) { _gardenCareType1Title = value; RaisePropertyChanged("GardenCareType1Title"); } }
        }

        [JsonProperty(PropertyName = "gCT2T")]
        [System.ComponentModel.DefaultValue("")]
        public string GardenCareType2Title
        {
            get { return _gardenCareType2Title; }
            set { if (_gardenCareType2Title != value) { _gardenCareType2Title = value; RaisePropertyChanged("GardenCareType2Title"); } }
        }

        /// <summary>
        /// Unlike cleaning names, garden care names can also resolve to a person's display name. A
        /// duty whose AssignTo is none of the four handled kinds leaves the name empty.
        /// </summary>
        [JsonProperty(PropertyName = "gCT1U1N")]
        [System.ComponentModel.DefaultValue("")]
        public string GardenCareType1U1Name
        {
            get { return _gardenCareType1U1Name; }
            set { if (_gardenCareType1U1Name != value) { _gardenCareType1U1Name = value; RaisePropertyChanged("GardenCareType1U1Name"); } }
        }

        [JsonProperty(PropertyName = "gCT1U2N")]
        [System.ComponentModel.DefaultValue("")]
        public string GardenCareType1U2Name
        {
            get { return _gardenCareType1U2Name; }
            set { if (_gardenCareType1U2Name != value) { _gardenCareType1U2Name = value; RaisePropertyChanged("GardenCareType1U2Name"); } }
        }

        [JsonProperty(PropertyName = "gCT2U1N")]
        [System.ComponentModel.DefaultValue("")]
        public string GardenCareType2U1Name
        {
            get { return _gardenCareType2U1Name; }
            set { if (_gardenCareType2U1Name != value) { _gardenCareType2U1Name = value; RaisePropertyChanged("GardenCareType2U1Name"); } }
        }

        [JsonProperty(PropertyName = "gCT2U2N")]
        [System.ComponentModel.DefaultValue("")]
        public string GardenCareType2U2Name
        {
            get { return _gardenCareType2U2Name; }
            set { if (_gardenCareType2U2Name != value) { _gardenCareType2U2Name = value; RaisePropertyChanged("GardenCareType2U2Name"); } }
        }

        /// <summary>
        /// Holds the circuit overseer's midweek talk theme, optionally followed by a new line and a
        /// closing song line. It is replaced on circuit overseer weeks and cleared only when no
        /// meeting exists for the date.
        /// </summary>
        [JsonProperty(PropertyName = "cOT")]
        [System.ComponentModel.DefaultValue("")]
        public string COServiceTalkTheme
        {
            get { return _cOServiceTalkTheme; }
            set { if (_cOServiceTalkTheme != value) { _cOServiceTalkTheme = value; RaisePropertyChanged("COServiceTalkTheme"); } }
        }

        /// <summary>
        /// Copied unchanged from the language group or the congregation.
        /// </summary>
        [JsonProperty(PropertyName = "zID")]
        [System.ComponentModel.DefaultValue("")]
        public string ZoomMeetingID
        {
            get { return _zoomMeetingID; }
            set { if (_zoomMeetingID != value) { _zoomMeetingID = value; RaisePropertyChanged("ZoomMeetingID"); } }
        }

        [JsonProperty(PropertyName = "zP")]
        [System.ComponentModel.DefaultValue("")]
        public string ZoomMeetingPassword
        {
            get { return _zoomMeetingPassword; }
            set { if (_zoomMeetingPassword != value) { _zoomMeetingPassword = value; RaisePropertyChanged("ZoomMeetingPassword"); } }
        }

        [JsonProperty(PropertyName = "zL")]
        [System.ComponentModel.DefaultValue("")]
        public string ZoomMeetingLink
        {
            get { return _zoomMeetingLink; }
            set { if (_zoomMeetingLink != value) { _zoomMeetingLink = value; RaisePropertyChanged("ZoomMeetingLink"); } }
        }

        /// <summary>
        /// Copied unchanged from the language group or the congregation, like the meeting ID and
        /// password.
        /// </summary>
        [JsonProperty(PropertyName = "zD")]
        [System.ComponentModel.DefaultValue("")]
        public string DialInNumber
        {
            get { return _dialInNumber; }
            set { if (_dialInNumber != value) { _dialInNumber = value; RaisePropertyChanged("DialInNumber"); } }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Fills every field for the meeting on the given date and for the given language group.
        /// When the date is DateTime.MinValue or the group is null, nothing is changed. Fields this
        /// method does not touch keep whatever they held before, so reusing an instance for another
        /// week can carry values over. This applies to the apply labels and IsCOVisit.
        /// </summary>
        public void CreateSchedule(DateTime date, OtherGroup languageGroup, UI_Objects.ProgramUI languageUI, List<Meeting> meetings, List<CongregationEvent> congregationEventsThisWeek)
        {
            // If either check fails the method returns without touching anything, so the instance
            // keeps all of its earlier data. The meetings and congregationEventsThisWeek lists are
            // not checked; a null list throws at its first LINQ call below.
            if (date != DateTime.MinValue && languageGroup != null)
            {
                // Keeps the caller's time of day. Every lookup below compares calendar days only,
                // so the time never affects which records match.
                Date = date;
                // The int group ID is stored as a string here, while the lookups below keep
                // comparing CLMSchedules and CLMAssignments against the int languageGroup.ID.
                LanguageGroupID = languageGroup.ID.ToString();

                // An ID above 0 selects a separate language group with its own online meeting
                // details. An ID of 0 or below means the main congregation. In that case the
                // congregation's details are used and LanguageGroupName is cleared.
                if (languageGroup.ID > 0)
                {
                    LanguageGroupName = languageGroup.Name;
                    ZoomMeetingID = languageGroup.ZoomMeetingID;
                    ZoomMeetingPassword = languageGroup.ZoomMeetingPassword;
                    // A blank link clears ZoomMeetingLink.
                    if (!string.IsNullOrWhiteSpace(languageGroup.ZoomMeetingLink))
                    {
                        if (languageGroup.ZoomMeetingLink.Length > 4)
                            ZoomMeetingLink = languageGroup.ZoomMeetingLink.Substring(0, 4) != "http" ? "http://" + languageGroup.ZoomMeetingLink : languageGroup.ZoomMeetingLink;
                        else if (languageGroup.ZoomMeetingLink.Length > 0)
                            ZoomMeetingLink = "http://" + languageGroup.ZoomMeetingLink;
                    }
                    else
                        ZoomMeetingLink = "";
                    // Copied unchanged, like the meeting ID and password.
                    DialInNumber = languageGroup.DialInNumber;
                }
                else
                {
                    // For the main congregation the details come from the shared Congregation
                    // settings, with the same link prefixing and blank-link clearing as the group
                    // branch.
                    LanguageGroupName = "";
                    ZoomMeetingID = JWSchedulerDataObject.Congregation.ZoomMeetingID;
                    ZoomMeetingPassword = JWSchedulerDataObject.Congregation.ZoomMeetingPassword;
                    if (!string.IsNullOrWhiteSpace(JWSchedulerDataObject.Congregation.ZoomMeetingLink))
                    {
                        if (JWSchedulerDataObject.Congregation.ZoomMeetingLink.Length > 4)
                            ZoomMeetingLink = JWSchedulerDataObject.Congregation.ZoomMeetingLink.Substring(0, 4) != "http" ? "http://" + JWSchedulerDataObject.Congregation.ZoomMeetingLink : JWSchedulerDataObject.Congregation.ZoomMeetingLink;
                        else if (JWSchedulerDataObject.Congregation.ZoomMeetingLink.Length > 0)
                            ZoomMeetingLink = "http://" + JWSchedulerDataObject.Congregation.ZoomMeetingLink;
                    }
                    else
                        ZoomMeetingLink = "";
                    // Copied unchanged from the congregation.
                    DialInNumber = JWSchedulerDataObject.Congregation.DialInNumber;
                }

                // Replaces the list with the types of this week's events, in their given order. An
                // empty event list yields an empty list.
                EventTypes = congregationEventsThisWeek.Select(x => x.Type).ToList();

                // Takes the first circuit overseer event of the week. The enum is written out in
                // full because the EventTypes property hides the enum's name inside this class.
                // The event is only used when a meeting exists for the date.
                var circuitOverseerEvent = congregationEventsThisWeek.Where(x => x.Type == UI_Objects.Enums.EventTypes.CircuitOverseer).FirstOrDefault();
                // Picks the first meeting whose calendar day equals the requested day, so the
                // caller must pass the meeting's own date, not just any day in that week. With no
                // match, control goes to the clearing branch below.
                var cLMMeeting = meetings.FirstOrDefault(x => x.Date.Date == date.Date);
                if (cLMMeeting != null)
                {
                    // A None part type skips the label write. Visibility is decided separately
                    // below, and only for parts 3 and 4.
                    if (cLMMeeting.Apply1Type != SchoolPartTypes.None)
                        Apply1Label = cLMMeeting.Apply1Theme;
                    if (cLMMeeting.Apply2Type != SchoolPartTypes.None)
                        Apply2Label = cLMMeeting.Apply2Theme;
                    if (cLMMeeting.Apply3Type != SchoolPartTypes.None)
                        Apply3Label = cLMMeeting.Apply3Theme;
                    if (cLMMeeting.Apply4Type != SchoolPartTypes.None)
                        Apply4Label = cLMMeeting.Apply4Theme;

                    // On a week with a circuit overseer event the service talk theme is filled and
                    // the CBS lookups are skipped. Without one, the CBS fields are filled and
                    // COServiceTalkTheme is left as it was.
                    if (circuitOverseerEvent != null)
                    {
                        IsCOVisit = true;
                        // Assigned, not appended, so a theme from an earlier week does not build
                        // up here.
                        COServiceTalkTheme = circuitOverseerEvent.MidweekServiceTalkTheme;
                        // A song number of 0 means no song line is added. With song 5 the result
                        // is the theme, a new line, the language's ClosingSong label, ": " and 5.
                        if (circuitOverseerEvent.MidweekClosingSong != 0)
                            COServiceTalkTheme = COServiceTalkTheme + Environment.NewLine + languageUI.ClosingSong + ": " + circuitOverseerEvent.MidweekClosingSong;
                    }
                    else
                    {
                        // Both CBS parts use school 1 and the current group's ID, like the other
                        // single-school parts.
                        CBSName = GetPersonName(cLMMeeting.Date, PartTypes.CBS, 1, languageGroup.ID);
                        CBSReaderName = GetPersonName(cLMMeeting.Date, PartTypes.CBSReader, 1, languageGroup.ID);
                        CBSPersonID = GetPersonID(cLMMeeting.Date, PartTypes.CBS, 1, languageGroup.ID);
                        CBSReaderPersonID = GetPersonID(cLMMeeting.Date, PartTypes.CBSReader, 1, languageGroup.ID);
                    }

                    // Parts 1 and 2 have no visibility property; only parts 3 and 4 can be
                    // collapsed, and both are recomputed from the meeting on every call.
                    if (cLMMeeting.Apply3Type == SchoolPartTypes.None)
                        Apply3Visibilty = Visibility.Collapsed;
                    else
                        Apply3Visibilty = Visibility.Visible;
                    if (cLMMeeting.Apply4Type == SchoolPartTypes.None)
                        Apply4Visibilty = Visibility.Collapsed;
                    else
                        Apply4Visibilty = Visibility.Visible;
                    // For a non-null string, Split on ':' always yields at least one element, so
                    // this gives the text before the first colon or the whole theme; for example,
                    // "A: B: C" gives "A". A null TreasuresTalkTheme throws here.
                    TreasuresTheme = cLMMeeting.TreasuresTalkTheme.Split(':').FirstOrDefault();

                    // The stored schedule has to match both the meeting's calendar day and the int
                    // group ID. If several match, the first one in the list wins.
                    var cLMSchedule = JWSchedulerDataObject.CLMSchedules.FirstOrDefault(x => x.Date.Date == cLMMeeting.Date.Date && x.LanguageGroupID == languageGroup.ID);
                    if (cLMSchedule != null)
                    {
                        // Values from the stored schedule take precedence over the meeting's own
                        // Living data. Setting Living2Theme also notifies Living2Visibility.
                        Living1Theme = cLMSchedule.Living1Theme;
                        Living2Theme = cLMSchedule.Living2Theme;
                        Living1Length = cLMSchedule.Living1Length;
                        Living2Length = cLMSchedule.Living2Length;
                        // The attendance group IDs are turned into field service group names by
                        // the shared data object.
                        Aux1SchoolAudience = JWSchedulerDataObject.GetFieldServiceGroupName(cLMSchedule.School1AttendanceGroupID);
                        Aux2SchoolAudience = JWSchedulerDataObject.GetFieldServiceGroupName(cLMSchedule.School2AttendanceGroupID);
                    }
                    else
                    {
                        // With no stored schedule, the Living data falls back to the meeting and
                        // both audiences are cleared, so audiences from an earlier week do not
                        // remain.
                        Living1Theme = cLMMeeting.Living1Theme;
                        Living2Theme = cLMMeeting.Living2Theme;
                        Living1Length = cLMMeeting.Living1Length;
                        Living2Length = cLMMeeting.Living2Length;
                        Aux1SchoolAudience = "";
                        Aux2SchoolAudience = "";
                    }

                    // Each name below is a separate GetPersonName lookup with a part type, a
                    // school number and the group ID. School 1 feeds the Main properties, school 2
                    // the Aux ones and school 3 the Aux2 ones.
                    CLMChairmanName = GetPersonName(cLMMeeting.Date, PartTypes.Chairman, 1, languageGroup.ID);
                    OpeningPrayerName = GetPersonName(cLMMeeting.Date, PartTypes.OpeningPrayer, 1, languageGroup.ID);
                    ClosingPrayerName = GetPersonName(cLMMeeting.Date, PartTypes.ClosingPrayer, 1, languageGroup.ID);
                    TreasuresName = GetPersonName(cLMMeeting.Date, PartTypes.TreasuresTalk, 1, languageGroup.ID);
                    GemsName = GetPersonName(cLMMeeting.Date, PartTypes.Gems, 1, languageGroup.ID);
                    Living1Name = GetPersonName(cLMMeeting.Date, PartTypes.Living1, 1, languageGroup.ID);
                    Living2Name = GetPersonName(cLMMeeting.Date, PartTypes.Living2, 1, languageGroup.ID);
                    // Counselors start at school 2; there is no school 1 counselor lookup.
                    AuxCounselorName = GetPersonName(cLMMeeting.Date, PartTypes.AuxiliaryCounselor, 2, languageGroup.ID);
                    Aux2CounselorName = GetPersonName(cLMMeeting.Date, PartTypes.AuxiliaryCounselor, 3, languageGroup.ID);
                    BibleReadingMainName = GetPersonName(cLMMeeting.Date, PartTypes.BibleReading, 1, languageGroup.ID);
                    BibleReadingAuxName = GetPersonName(cLMMeeting.Date, PartTypes.BibleReading, 2, languageGroup.ID);
                    BibleReadingAux2Name = GetPersonName(cLMMeeting.Date, PartTypes.BibleReading, 3, languageGroup.ID);
                    // A student and the assistant for the same part and school share the school
                    // number but use different part types.
                    Apply1MainName = GetPersonName(cLMMeeting.Date, PartTypes.Apply1, 1, languageGroup.ID);
                    Apply1MainAssistName = GetPersonName(cLMMeeting.Date, PartTypes.Apply1Assistant, 1, languageGroup.ID);
                    Apply2MainName = GetPersonName(cLMMeeting.Date, PartTypes.Apply2, 1, languageGroup.ID);
                    Apply2MainAssistName = GetPersonName(cLMMeeting.Date, PartTypes.Apply2Assistant, 1, languageGroup.ID);
                    Apply3MainName = GetPersonName(cLMMeeting.Date, PartTypes.Apply3, 1, languageGroup.ID);
                    Apply3MainAssistName = GetPersonName(cLMMeeting.Date, PartTypes.Apply3Assistant, 1, languageGroup.ID);
                    Apply4MainName = GetPersonName(cLMMeeting.Date, PartTypes.Apply4, 1, languageGroup.ID);
                    Apply4MainAssistName = GetPersonName(cLMMeeting.Date, PartTypes.Apply4Assistant, 1, languageGroup.ID);
                    // Aux students and assistants, all with school 2.
                    Apply1AuxName = GetPersonName(cLMMeeting.Date, PartTypes.Apply1, 2, languageGroup.ID);
                    Apply1AuxAssistName = GetPersonName(cLMMeeting.Date, PartTypes.Apply1Assistant, 2, languageGroup.ID);
                    Apply2AuxName = GetPersonName(cLMMeeting.Date, PartTypes.Apply2, 2, languageGroup.ID);
                    Apply2AuxAssistName = GetPersonName(cLMMeeting.Date, PartTypes.Apply2Assistant, 2, languageGroup.ID);
                    Apply3AuxName = GetPersonName(cLMMeeting.Date, PartTypes.Apply3, 2, languageGroup.ID);
                    Apply3AuxAssistName = GetPersonName(cLMMeeting.Date, PartTypes.Apply3Assistant, 2, languageGroup.ID);
                    Apply4AuxName = GetPersonName(cLMMeeting.Date, PartTypes.Apply4, 2, languageGroup.ID);
                    Apply4AuxAssistName = GetPersonName(cLMMeeting.Date, PartTypes.Apply4Assistant, 2, languageGroup.ID);
                    // Aux2 students and assistants, all with school 3.
                    Apply1Aux2Name = GetPersonName(cLMMeeting.Date, PartTypes.Apply1, 3, languageGroup.ID);
                    Apply1Aux2AssistName = GetPersonName(cLMMeeting.Date, PartTypes.Apply1Assistant, 3, languageGroup.ID);
                    Apply2Aux2Name = GetPersonName(cLMMeeting.Date, PartTypes.Apply2, 3, languageGroup.ID);
                    Apply2Aux2AssistName = GetPersonName(cLMMeeting.Date, PartTypes.Apply2Assistant, 3, languageGroup.ID);
                    Apply3Aux2Name = GetPersonName(cLMMeeting.Date, PartTypes.Apply3, 3, languageGroup.ID);
                    Apply3Aux2AssistName = GetPersonName(cLMMeeting.Date, PartTypes.Apply3Assistant, 3, languageGroup.ID);
                    Apply4Aux2Name = GetPersonName(cLMMeeting.Date, PartTypes.Apply4, 3, languageGroup.ID);
                    Apply4Aux2AssistName = GetPersonName(cLMMeeting.Date, PartTypes.Apply4Assistant, 3, languageGroup.ID);

                    // The IDs repeat the same lookups through GetPersonID, so CLMAssignments is
                    // scanned a second time for each part. The arguments here have to match those
                    // of the name lookups above, or a name and its ID can come from different
                    // assignments.
                    CLMChairmanPersonID = GetPersonID(cLMMeeting.Date, PartTypes.Chairman, 1, languageGroup.ID);
                    OpeningPrayerPersonID = GetPersonID(cLMMeeting.Date, PartTypes.OpeningPrayer, 1, languageGroup.ID);
                    ClosingPrayerPersonID = GetPersonID(cLMMeeting.Date, PartTypes.ClosingPrayer, 1, languageGroup.ID);
                    TreasuresPersonID = GetPersonID(cLMMeeting.Date, PartTypes.TreasuresTalk, 1, languageGroup.ID);
                    GemsPersonID = GetPersonID(cLMMeeting.Date, PartTypes.Gems, 1, languageGroup.ID);
                    Living1PersonID = GetPersonID(cLMMeeting.Date, PartTypes.Living1, 1, languageGroup.ID);
                    Living2PersonID = GetPersonID(cLMMeeting.Date, PartTypes.Living2, 1, languageGroup.ID);
                    // Counselor IDs use schools 2 and 3, as their names do.
                    AuxCounselorPersonID = GetPersonID(cLMMeeting.Date, PartTypes.AuxiliaryCounselor, 2, languageGroup.ID);
                    Aux2CounselorPersonID = GetPersonID(cLMMeeting.Date, PartTypes.AuxiliaryCounselor, 3, languageGroup.ID);
                    BibleReadingMainPersonID = GetPersonID(cLMMeeting.Date, PartTypes.BibleReading, 1, languageGroup.ID);
                    BibleReadingAuxPersonID = GetPersonID(cLMMeeting.Date, PartTypes.BibleReading, 2, languageGroup.ID);
                    BibleReadingAux2PersonID = GetPersonID(cLMMeeting.Date, PartTypes.BibleReading, 3, languageGroup.ID);
                    // The apply ID grid mirrors the name grid above, row by row.
                    Apply1MainPersonID = GetPersonID(cLMMeeting.Date, PartTypes.Apply1, 1, languageGroup.ID);
                    Apply1MainAssistPersonID = GetPersonID(cLMMeeting.Date, PartTypes.Apply1Assistant, 1, languageGroup.ID);
                    Apply2MainPersonID = GetPersonID(cLMMeeting.Date, PartTypes.Apply2, 1, languageGroup.ID);
                    Apply2MainAssistPersonID = GetPersonID(cLMMeeting.Date, PartTypes.Apply2Assistant, 1, languageGroup.ID);
                    Apply3MainPersonID = GetPersonID(cLMMeeting.Date, PartTypes.Apply3, 1, languageGroup.ID);
                    Apply3MainAssistPersonID = GetPersonID(cLMMeeting.Date, PartTypes.Apply3Assistant, 1, languageGroup.ID);
                    Apply4MainPersonID = GetPersonID(cLMMeeting.Date, PartTypes.Apply4, 1, languageGroup.ID);
                    Apply4MainAssistPersonID = GetPersonID(cLMMeeting.Date, PartTypes.Apply4Assistant, 1, languageGroup.ID);
                    Apply1AuxPersonID = GetPersonID(cLMMeeting.Date, PartTypes.Apply1, 2, languageGroup.ID);
                    Apply1AuxAssistPersonID = GetPersonID(cLMMeeting.Date, PartTypes.Apply1Assistant, 2, languageGroup.ID);
                    Apply2AuxPersonID = GetPersonID(cLMMeeting.Date, PartTypes.Apply2, 2, languageGroup.ID);
                    Apply2AuxAssistPersonID = GetPersonID(cLMMeeting.Date, PartTypes.Apply2Assistant, 2, languageGroup.ID);
                    Apply3AuxPersonID = GetPersonID(cLMMeeting.Date, PartTypes.Apply3, 2, languageGroup.ID);
                    Apply3AuxAssistPersonID = GetPersonID(cLMMeeting.Date, PartTypes.Apply3Assistant, 2, languageGroup.ID);
                    Apply4AuxPersonID = GetPersonID(cLMMeeting.Date, PartTypes.Apply4, 2, languageGroup.ID);
                    Apply4AuxAssistPersonID = GetPersonID(cLMMeeting.Date, PartTypes.Apply4Assistant, 2, languageGroup.ID);
                    Apply1Aux2PersonID = GetPersonID(cLMMeeting.Date, PartTypes.Apply1, 3, languageGroup.ID);
                    Apply1Aux2AssistPersonID = GetPersonID(cLMMeeting.Date, PartTypes.Apply1Assistant, 3, languageGroup.ID);
                    Apply2Aux2PersonID = GetPersonID(cLMMeeting.Date, PartTypes.Apply2, 3, languageGroup.ID);
                    Apply2Aux2AssistPersonID = GetPersonID(cLMMeeting.Date, PartTypes.Apply2Assistant, 3, languageGroup.ID);
                    Apply3Aux2PersonID = GetPersonID(cLMMeeting.Date, PartTypes.Apply3, 3, languageGroup.ID);
                    Apply3Aux2AssistPersonID = GetPersonID(cLMMeeting.Date, PartTypes.Apply3Assistant, 3, languageGroup.ID);
                    Apply4Aux2PersonID = GetPersonID(cLMMeeting.Date, PartTypes.Apply4, 3, languageGroup.ID);
                    Apply4Aux2AssistPersonID = GetPersonID(cLMMeeting.Date, PartTypes.Apply4Assistant, 3, languageGroup.ID);
                }
                else
                {
                    // With no meeting for the date, one chained assignment empties every part
                    // name, the four apply labels and the service talk theme. C# evaluates it from
                    // right to left, so each setter runs in turn and raises its own notification
                    // when its value changes. Themes, lengths, audiences and visibility are not
                    // part of this chain.
                    BibleReadingMainName = BibleReadingAuxName = BibleReadingAux2Name = AuxCounselorName = Aux2CounselorName = Living1Name = Living2Name = GemsName = TreasuresName = ClosingPrayerName = OpeningPrayerName = CLMChairmanName = CBSReaderName = CBSName = Apply1Label = Apply2Label = Apply3Label = Apply4Label = Apply4MainName = Apply3MainName = Apply2MainName = Apply1MainName = Apply4AuxName = Apply3AuxName = Apply2AuxName = Apply1AuxName = Apply4Aux2Name = Apply3Aux2Name = Apply2Aux2Name = Apply1Aux2Name = Apply1MainAssistName = Apply2MainAssistName = Apply3MainAssistName = Apply4MainAssistName = Apply1AuxAssistName = Apply2AuxAssistName = Apply3AuxAssistName = Apply4AuxAssistName = Apply1Aux2AssistName = Apply2Aux2AssistName = Apply3Aux2AssistName = Apply4Aux2AssistName = COServiceTalkTheme = "";

                    // The matching chain for the string person IDs. The int cleaning and garden
                    // care IDs are handled in their own sections below.
                    BibleReadingMainPersonID = BibleReadingAuxPersonID = BibleReadingAux2PersonID = Aux2CounselorPersonID = AuxCounselorPersonID = Living2PersonID = Living1PersonID = GemsPersonID = TreasuresPersonID = ClosingPrayerPersonID = OpeningPrayerPersonID = CLMChairmanPersonID = CBSReaderPersonID = CBSPersonID = Apply4Aux2PersonID = Apply3Aux2PersonID = Apply2Aux2PersonID = Apply1Aux2PersonID = Apply4AuxPersonID = Apply3AuxPersonID = Apply2AuxPersonID = Apply1AuxPersonID = Apply4MainPersonID = Apply3MainPersonID = Apply2MainPersonID = Apply1MainPersonID = Apply1MainAssistPersonID = Apply2MainAssistPersonID = Apply3MainAssistPersonID = Apply4MainAssistPersonID = Apply1AuxAssistPersonID = Apply2AuxAssistPersonID = Apply3AuxAssistPersonID = Apply4AuxAssistPersonID = Apply1Aux2AssistPersonID = Apply2Aux2AssistPersonID = Apply3Aux2AssistPersonID = Apply4Aux2AssistPersonID = "";
                }
                // Everything from here on runs whether or not a meeting was found. Duty titles,
                // duties, cleaning and garden care depend only on the date and the shared data,
                // not on the language group.
                Duty1Title = JWSchedulerDataObject.Congregation.Duty1Name;
                Duty2Title = JWSchedulerDataObject.Congregation.Duty2Name;
                Duty3Title = JWSchedulerDataObject.Congregation.Duty3Name;
                Duty4Title = JWSchedulerDataObject.Congregation.Duty4Name;
                Duty5Title = JWSchedulerDataObject.Congregation.Duty5Name;
                Duty6Title = JWSchedulerDataObject.Congregation.Duty6Name;
                Duty7Title = JWSchedulerDataObject.Congregation.Duty7Name;
                Duty8Title = JWSchedulerDataObject.Congregation.Duty8Name;

                // Each slot takes the first Duties entry with its type on the same calendar day;
                // later duplicates are ignored. The whole list is scanned once per slot.
                var duty1P1 = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Type == DutyTypes.Duty1P1 && x.Date.Date == date.Date);
                var duty1P2 = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Type == DutyTypes.Duty1P2 && x.Date.Date == date.Date);
                var duty2P1 = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Type == DutyTypes.Duty2P1 && x.Date.Date == date.Date);
                var duty2P2 = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Type == DutyTypes.Duty2P2 && x.Date.Date == date.Date);
                var duty3P1 = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Type == DutyTypes.Duty3P1 && x.Date.Date == date.Date);
                var duty3P2 = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Type == DutyTypes.Duty3P2 && x.Date.Date == date.Date);
                var duty4P1 = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Type == DutyTypes.Duty4P1 && x.Date.Date == date.Date);
                var duty4P2 = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Type == DutyTypes.Duty4P2 && x.Date.Date == date.Date);
                var duty4P3 = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Type == DutyTypes.Duty4P3 && x.Date.Date == date.Date);
                var duty4P4 = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Type == DutyTypes.Duty4P4 && x.Date.Date == date.Date);
                var duty5P1 = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Type == DutyTypes.Duty5P1 && x.Date.Date == date.Date);
                var duty5P2 = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Type == DutyTypes.Duty5P2 && x.Date.Date == date.Date);
                var duty6P1 = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Type == DutyTypes.Duty6P1 && x.Date.Date == date.Date);
                var duty6P2 = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Type == DutyTypes.Duty6P2 && x.Date.Date == date.Date);
                var duty7P1 = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Type == DutyTypes.Duty7P1 && x.Date.Date == date.Date);
                var duty7P2 = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Type == DutyTypes.Duty7P2 && x.Date.Date == date.Date);
                var duty8P1 = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Type == DutyTypes.Duty8P1 && x.Date.Date == date.Date);
                var duty8P2 = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Type == DutyTypes.Duty8P2 && x.Date.Date == date.Date);
                var duty8P3 = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Type == DutyTypes.Duty8P3 && x.Date.Date == date.Date);
                var duty8P4 = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Type == DutyTypes.Duty8P4 && x.Date.Date == date.Date);

                // A missing duty gives an empty name. A found duty's UserID always goes through
                // GetPersonDisplayName, whatever its AssignTo.
                Duty1P1Name = duty1P1 != null ? JWSchedulerDataObject.GetPersonDisplayName(duty1P1.UserID) : "";
                Duty1P2Name = duty1P2 != null ? JWSchedulerDataObject.GetPersonDisplayName(duty1P2.UserID) : "";
                Duty2P1Name = duty2P1 != null ? JWSchedulerDataObject.GetPersonDisplayName(duty2P1.UserID) : "";
                Duty2P2Name = duty2P2 != null ? JWSchedulerDataObject.GetPersonDisplayName(duty2P2.UserID) : "";
                Duty3P1Name = duty3P1 != null ? JWSchedulerDataObject.GetPersonDisplayName(duty3P1.UserID) : "";
                Duty3P2Name = duty3P2 != null ? JWSchedulerDataObject.GetPersonDisplayName(duty3P2.UserID) : "";
                Duty4P1Name = duty4P1 != null ? JWSchedulerDataObject.GetPersonDisplayName(duty4P1.UserID) : "";
                Duty4P2Name = duty4P2 != null ? JWSchedulerDataObject.GetPersonDisplayName(duty4P2.UserID) : "";
                Duty4P3Name = duty4P3 != null ? JWSchedulerDataObject.GetPersonDisplayName(duty4P3.UserID) : "";
                Duty4P4Name = duty4P4 != null ? JWSchedulerDataObject.GetPersonDisplayName(duty4P4.UserID) : "";
                Duty5P1Name = duty5P1 != null ? JWSchedulerDataObject.GetPersonDisplayName(duty5P1.UserID) : "";
                Duty5P2Name = duty5P2 != null ? JWSchedulerDataObject.GetPersonDisplayName(duty5P2.UserID) : "";
                Duty6P1Name = duty6P1 != null ? JWSchedulerDataObject.GetPersonDisplayName(duty6P1.UserID) : "";
                Duty6P2Name = duty6P2 != null ? JWSchedulerDataObject.GetPersonDisplayName(duty6P2.UserID) : "";
                Duty7P1Name = duty7P1 != null ? JWSchedulerDataObject.GetPersonDisplayName(duty7P1.UserID) : "";
                Duty7P2Name = duty7P2 != null ? JWSchedulerDataObject.GetPersonDisplayName(duty7P2.UserID) : "";
                Duty8P1Name = duty8P1 != null ? JWSchedulerDataObject.GetPersonDisplayName(duty8P1.UserID) : "";
                Duty8P2Name = duty8P2 != null ? JWSchedulerDataObject.GetPersonDisplayName(duty8P2.UserID) : "";
                Duty8P3Name = duty8P3 != null ? JWSchedulerDataObject.GetPersonDisplayName(duty8P3.UserID) : "";
                Duty8P4Name = duty8P4 != null ? JWSchedulerDataObject.GetPersonDisplayName(duty8P4.UserID) : "";

                // The IDs use the same found entries as the names above, so a duty name and its ID
                // always come from one duty record.
                Duty1P1ID = duty1P1 != null ? duty1P1.UserID.ToString() : "";
                Duty1P2ID = duty1P2 != null ? duty1P2.UserID.ToString() : "";
                Duty2P1ID = duty2P1 != null ? duty2P1.UserID.ToString() : "";
                Duty2P2ID = duty2P2 != null ? duty2P2.UserID.ToString() : "";
                Duty3P1ID = duty3P1 != null ? duty3P1.UserID.ToString() : "";
                Duty3P2ID = duty3P2 != null ? duty3P2.UserID.ToString() : "";
                Duty4P1ID = duty4P1 != null ? duty4P1.UserID.ToString() : "";
                Duty4P2ID = duty4P2 != null ? duty4P2.UserID.ToString() : "";
                Duty4P3ID = duty4P3 != null ? duty4P3.UserID.ToString() : "";
                Duty4P4ID = duty4P4 != null ? duty4P4.UserID.ToString() : "";
                Duty5P1ID = duty5P1 != null ? duty5P1.UserID.ToString() : "";
                Duty5P2ID = duty5P2 != null ? duty5P2.UserID.ToString() : "";
                Duty6P1ID = duty6P1 != null ? duty6P1.UserID.ToString() : "";
                Duty6P2ID = duty6P2 != null ? duty6P2.UserID.ToString() : "";
                Duty7P1ID = duty7P1 != null ? duty7P1.UserID.ToString() : "";
                Duty7P2ID = duty7P2 != null ? duty7P2.UserID.ToString() : "";
                Duty8P1ID = duty8P1 != null ? duty8P1.UserID.ToString() : "";
                Duty8P2ID = duty8P2 != null ? duty8P2.UserID.ToString() : "";
                Duty8P3ID = duty8P3 != null ? duty8P3.UserID.ToString() : "";
                Duty8P4ID = duty8P4 != null ? duty8P4.UserID.ToString() : "";

                #region Cleaning
                // Titles come from congregation settings on every call.
                CleaningType1Title = JWSchedulerDataObject.Congregation.CleaningType1;
                CleaningType2Title = JWSchedulerDataObject.Congregation.CleaningType2;
                CleaningType3Title = JWSchedulerDataObject.Congregation.CleaningType3;
                CleaningType4Title = JWSchedulerDataObject.Congregation.CleaningType4;
                // Names are cleared before the lookups so that slots without a matching duty end
                // up blank. The int IDs are not cleared here.
                CleaningType1U2Name = CleaningType1U1Name = CleaningType2U2Name = CleaningType2U1Name = CleaningType3U2Name = CleaningType3U1Name = CleaningType4U2Name = CleaningType4U1Name = "";

                // Cleaning slots use the same first-match rule as the duties, with no check that
                // the matched duty actually names anyone.
                var cleaningType1U1 = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == date.Date && x.Type == DutyTypes.CleaningType1U1);
                var cleaningType1U2 = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == date.Date && x.Type == DutyTypes.CleaningType1U2);
                var cleaningType2U1 = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == date.Date && x.Type == DutyTypes.CleaningType2U1);
                var cleaningType2U2 = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == date.Date && x.Type == DutyTypes.CleaningType2U2);
                var cleaningType3U1 = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == date.Date && x.Type == DutyTypes.CleaningType3U1);
                var cleaningType3U2 = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == date.Date && x.Type == DutyTypes.CleaningType3U2);
                var cleaningType4U1 = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == date.Date && x.Type == DutyTypes.CleaningType4U1);
                var cleaningType4U2 = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == date.Date && x.Type == DutyTypes.CleaningType4U2);

                // AssignTo picks the source. FieldServiceGroup and OtherGroup resolve UserID
                // through their own name lookups, and any other AssignTo value resolves
                // NeighborCongregationID through GetPublicSpeakerCongregationName.
                if (cleaningType1U1 != null)
                {
                    if (cleaningType1U1.AssignTo == DutyAssignedToTypes.FieldServiceGroup)
                        CleaningType1U1Name = JWSchedulerDataObject.GetFieldServiceGroupName(cleaningType1U1.UserID);
                    else if (cleaningType1U1.AssignTo == DutyAssignedToTypes.OtherGroup)
                        CleaningType1U1Name = JWSchedulerDataObject.GetOtherGroupName(cleaningType1U1.UserID);
                    else
                        CleaningType1U1Name = JWSchedulerDataObject.GetPublicSpeakerCongregationName(cleaningType1U1.NeighborCongregationID);
                    // Copied for every AssignTo value, including neighbor congregations, whereas
                    // garden care leaves the ID at 0 in that case.
                    CleaningType1U1ID = cleaningType1U1.UserID;
                }
                // Second slot of cleaning type 1, using the same three-way choice.
                if (cleaningType1U2 != null)
                {
                    if (cleaningType1U2.AssignTo == DutyAssignedToTypes.FieldServiceGroup)
                        CleaningType1U2Name = JWSchedulerDataObject.GetFieldServiceGroupName(cleaningType1U2.UserID);
                    else if (cleaningType1U2.AssignTo == DutyAssignedToTypes.OtherGroup)
                        CleaningType1U2Name = JWSchedulerDataObject.GetOtherGroupName(cleaningType1U2.UserID);
                    else
                        CleaningType1U2Name = JWSchedulerDataObject.GetPublicSpeakerCongregationName(cleaningType1U2.NeighborCongregationID);
                    CleaningType1U2ID = cleaningType1U2.UserID;
                }

                // Cleaning type 2 follows the same pattern as type 1.
                if (cleaningType2U1 != null)
                {
                    if (cleaningType2U1.AssignTo == DutyAssignedToTypes.FieldServiceGroup)
                        CleaningType2U1Name = JWSchedulerDataObject.GetFieldServiceGroupName(cleaningType2U1.UserID);
                    else if (cleaningType2U1.AssignTo == DutyAssignedToTypes.OtherGroup)
                        CleaningType2U1Name = JWSchedulerDataObject.GetOtherGroupName(cleaningType2U1.UserID);
                    else
                        CleaningType2U1Name = JWSchedulerDataObject.GetPublicSpeakerCongregationName(cleaningType2U1.NeighborCongregationID);
                    CleaningType2U1ID = cleaningType2U1.UserID;
                }
                // Second slot of cleaning type 2.
                if (cleaningType2U2 != null)
                {
                    if (cleaningType2U2.AssignTo == DutyAssignedToTypes.FieldServiceGroup)
                        CleaningType2U2Name = JWSchedulerDataObject.GetFieldServiceGroupName(cleaningType2U2.UserID);
                    else if (cleaningType2U2.AssignTo == DutyAssignedToTypes.OtherGroup)
                        CleaningType2U2Name = JWSchedulerDataObject.GetOtherGroupName(cleaningType2U2.UserID);
                    else
                        CleaningType2U2Name = JWSchedulerDataObject.GetPublicSpeakerCongregationName(cleaningType2U2.NeighborCongregationID);
                    CleaningType2U2ID = cleaningType2U2.UserID;
                }

                // Cleaning type 3, first slot.
                if (cleaningType3U1 != null)
                {
                    if (cleaningType3U1.AssignTo == DutyAssignedToTypes.FieldServiceGroup)
                        CleaningType3U1Name = JWSchedulerDataObject.GetFieldServiceGroupName(cleaningType3U1.UserID);
                    else if (cleaningType3U1.AssignTo == DutyAssignedToTypes.OtherGroup)
                        CleaningType3U1Name = JWSchedulerDataObject.GetOtherGroupName(cleaningType3U1.UserID);
                    else
                        CleaningType3U1Name = JWSchedulerDataObject.GetPublicSpeakerCongregationName(cleaningType3U1.NeighborCongregationID);
                    CleaningType3U1ID = cleaningType3U1.UserID;
                }
                // Cleaning type 3, second slot.
                if (cleaningType3U2 != null)
                {
                    if (cleaningType3U2.AssignTo == DutyAssignedToTypes.FieldServiceGroup)
                        CleaningType3U2Name = JWSchedulerDataObject.GetFieldServiceGroupName(cleaningType3U2.UserID);
                    else if (cleaningType3U2.AssignTo == DutyAssignedToTypes.OtherGroup)
                        CleaningType3U2Name = JWSchedulerDataObject.GetOtherGroupName(cleaningType3U2.UserID);
                    else
                        CleaningType3U2Name = JWSchedulerDataObject.GetPublicSpeakerCongregationName(cleaningType3U2.NeighborCongregationID);
                    CleaningType3U2ID = cleaningType3U2.UserID;
                }

                // Cleaning type 4, first slot.
                if (cleaningType4U1 != null)
                {
                    if (cleaningType4U1.AssignTo == DutyAssignedToTypes.FieldServiceGroup)
                        CleaningType4U1Name = JWSchedulerDataObject.GetFieldServiceGroupName(cleaningType4U1.UserID);
                    else if (cleaningType4U1.AssignTo == DutyAssignedToTypes.OtherGroup)
                        CleaningType4U1Name = JWSchedulerDataObject.GetOtherGroupName(cleaningType4U1.UserID);
                    else
                        CleaningType4U1Name = JWSchedulerDataObject.GetPublicSpeakerCongregationName(cleaningType4U1.NeighborCongregationID);
                    CleaningType4U1ID = cleaningType4U1.UserID;
                }
                // Cleaning type 4, second slot; this completes the cleaning slots.
                if (cleaningType4U2 != null)
                {
                    if (cleaningType4U2.AssignTo == DutyAssignedToTypes.FieldServiceGroup)
                        CleaningType4U2Name = JWSchedulerDataObject.GetFieldServiceGroupName(cleaningType4U2.UserID);
                    else if (cleaningType4U2.AssignTo == DutyAssignedToTypes.OtherGroup)
                        CleaningType4U2Name = JWSchedulerDataObject.GetOtherGroupName(cleaningType4U2.UserID);
                    else
                        CleaningType4U2Name = JWSchedulerDataObject.GetPublicSpeakerCongregationName(cleaningType4U2.NeighborCongregationID);
                    CleaningType4U2ID = cleaningType4U2.UserID;
                }
                #endregion

                #region Garden Care
                // Garden care titles, like cleaning titles, come from congregation settings.
                GardenCareType1Title = JWSchedulerDataObject.Congregation.GardenCareType1;
                GardenCareType2Title = JWSchedulerDataObject.Congregation.GardenCareType2;

                // Garden care duties are stored against a period start rather than the meeting
                // day. For weekly periods the key comes from HelperMethods.GetNextWeekday, given
                // the day six days before the meeting and Monday, and duties are matched on that
                // key's calendar day.
                var gardenCareDate = HelperMethods.GetNextWeekday(date.AddDays(-6), DayOfWeek.Monday);
                // Monthly assignment replaces the weekly key with the first day of the meeting's
                // month; for example, a meeting on the 17th matches duties dated the 1st of that
                // month. The int setting is compared with the enum member's int value.
                if (JWSchedulerDataObject.Congregation.GardenCareAssignByPeriod == (int)GardenCareAssignByPeriods.Month)
                    gardenCareDate = new DateTime(date.Year, date.Month, 1);

                // A duty qualifies only when it falls on the key day and names someone, meaning a
                // UserID other than 0 or a non-empty NeighborCongregationID. An emptied slot
                // record earlier in the list therefore does not hide a filled one of the same type
                // further on. The statement lambda followed by ToList and FirstOrDefault gives the
                // same result as FirstOrDefault with that predicate.
                var gardenCareType1U1 = JWSchedulerDataObject.Duties.Where(x => { if (x.Date.Date == gardenCareDate.Date && (x.UserID != 0 || x.NeighborCongregationID != "")) { return x.Type == DutyTypes.GardenCareType1U1; } else { return false; } }).ToList().FirstOrDefault();
                var gardenCareType1U2 = JWSchedulerDataObject.Duties.Where(x => { if (x.Date.Date == gardenCareDate.Date && (x.UserID != 0 || x.NeighborCongregationID != "")) { return x.Type == DutyTypes.GardenCareType1U2; } else { return false; } }).ToList().FirstOrDefault();
                var gardenCareType2U1 = JWSchedulerDataObject.Duties.Where(x => { if (x.Date.Date == gardenCareDate.Date && (x.UserID != 0 || x.NeighborCongregationID != "")) { return x.Type == DutyTypes.GardenCareType2U1; } else { return false; } }).ToList().FirstOrDefault();
                var gardenCareType2U2 = JWSchedulerDataObject.Duties.Where(x => { if (x.Date.Date == gardenCareDate.Date && (x.UserID != 0 || x.NeighborCongregationID != "")) { return x.Type == DutyTypes.GardenCareType2U2; } else { return false; } }).ToList().FirstOrDefault();

                // Names and IDs are reset together, so a slot with no qualifying duty, or with a
                // neighbor congregation assignment, ends with ID 0.
                GardenCareType2U2Name = GardenCareType2U1Name = GardenCareType1U2Name = GardenCareType1U1Name = "";
                GardenCareType2U2ID = GardenCareType2U1ID = GardenCareType1U1ID = GardenCareType1U2ID = 0;
                // Four AssignTo kinds are handled. Person, FieldServiceGroup and OtherGroup each
                // store UserID as the ID and use their own name lookup, while NeighborCongregation
                // sets only the name. Any other kind leaves the slot blank.
                if (gardenCareType1U1 != null)
                {
                    if (gardenCareType1U1.AssignTo == DutyAssignedToTypes.Person)
                    {
                        GardenCareType1U1Name = JWSchedulerDataObject.GetPersonDisplayName(gardenCareType1U1.UserID);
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
                        GardenCareType1U1Name = JWSchedulerDataObject.GetPublicSpeakerCongregationName(gardenCareType1U1.NeighborCongregationID);
                }
                // Second slot of garden care type 1, with the same four-way choice.
                if (gardenCareType1U2 != null)
                {
                    if (gardenCareType1U2.AssignTo == DutyAssignedToTypes.Person)
                    {
                        GardenCareType1U2Name = JWSchedulerDataObject.GetPersonDisplayName(gardenCareType1U2.UserID);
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
                        GardenCareType1U2Name = JWSchedulerDataObject.GetPublicSpeakerCongregationName(gardenCareType1U2.NeighborCongregationID);
                }

                // Garden care type 2, first slot.
                if (gardenCareType2U1 != null)
                {
                    if (gardenCareType2U1.AssignTo == DutyAssignedToTypes.Person)
                    {
                        GardenCareType2U1Name = JWSchedulerDataObject.GetPersonDisplayName(gardenCareType2U1.UserID);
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
                        GardenCareType2U1Name = JWSchedulerDataObject.GetPublicSpeakerCongregationName(gardenCareType2U1.NeighborCongregationID);
                }
                // Garden care type 2, second slot.
                if (gardenCareType2U2 != null)
                {
                    if (gardenCareType2U2.AssignTo == DutyAssignedToTypes.Person)
                    {
                        GardenCareType2U2Name = JWSchedulerDataObject.GetPersonDisplayName(gardenCareType2U2.UserID);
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
                        GardenCareType2U2Name = JWSchedulerDataObject.GetPublicSpeakerCongregationName(gardenCareType2U2.NeighborCongregationID);
                }
                #endregion

                // AuxiliaryClassroomVisibility is computed and has no setter, so this one
                // notification, sent after all assignments, makes bound views re-read it with the
                // final AuxCounselorName. It is raised even when no meeting was found and the name
                // was cleared, but not when the guard at the top skipped the whole body.
                RaisePropertyChanged("AuxiliaryClassroomVisibility");
            }
        }

        /// <summary>
        /// Passes the online details, every display name and COServiceTalkTheme through
        /// HelperMethods.HideString, using a key from HelperMethods.ComputeSha256Hash of the
        /// congregation ID, and writes each result back through the notifying setters. Person IDs,
        /// titles, labels, the other themes, LanguageGroupName and the audiences are left alone. It
        /// works on whatever the properties hold when it is called, so a second call transforms
        /// values that were already transformed.
        /// </summary>
        public void HideAll()
        {
            // Each line recomputes the hash from the same congregation ID, so every property is
            // transformed with one key.
            ZoomMeetingID = HelperMethods.HideString(ZoomMeetingID, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
            ZoomMeetingPassword = HelperMethods.HideString(ZoomMeetingPassword, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
            ZoomMeetingLink = HelperMethods.HideString(ZoomMeetingLink, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
            DialInNumber = HelperMethods.HideString(DialInNumber, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
            // The names follow in the same groups as the properties: meeting parts, counselors and
            // readings, apply parts by school and role, duties, cleaning and garden care.
            CLMChairmanName = HelperMethods.HideString(CLMChairmanName, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
            OpeningPrayerName = HelperMethods.HideString(OpeningPrayerName, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
            ClosingPrayerName = HelperMethods.HideString(ClosingPrayerName, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
            TreasuresName = HelperMethods.HideString(TreasuresName, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
            GemsName = HelperMethods.HideString(GemsName, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
            Living1Name = HelperMethods.HideString(Living1Name, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
            Living2Name = HelperMethods.HideString(Living2Name, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
            CBSName = HelperMethods.HideString(CBSName, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
            CBSReaderName = HelperMethods.HideString(CBSReaderName, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
            // COServiceTalkTheme is transformed along with the names; no other theme or title is.
            COServiceTalkTheme = HelperMethods.HideString(COServiceTalkTheme, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
            AuxCounselorName = HelperMethods.HideString(AuxCounselorName, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
            Aux2CounselorName = HelperMethods.HideString(Aux2CounselorName, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
            BibleReadingMainName = HelperMethods.HideString(BibleReadingMainName, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
            BibleReadingAuxName = HelperMethods.HideString(BibleReadingAuxName, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
            BibleReadingAux2Name = HelperMethods.HideString(BibleReadingAux2Name, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
            // Apply names are transformed in the order Main, Aux, Aux2, then the assistants in the
            // same order.
            Apply1MainName = HelperMethods.HideString(Apply1MainName, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
            Apply2MainName = HelperMethods.HideString(Apply2MainName, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
            Apply3MainName = HelperMethods.HideString(Apply3MainName, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
            Apply4MainName = HelperMethods.HideString(Apply4MainName, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
            Apply1AuxName = HelperMethods.HideString(Apply1AuxName, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
            Apply2AuxName = HelperMethods.HideString(Apply2AuxName, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
            Apply3AuxName = HelperMethods.HideString(Apply3AuxName, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
            Apply4AuxName = HelperMethods.HideString(Apply4AuxName, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
            Apply1Aux2Name = HelperMethods.HideString(Apply1Aux2Name, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
            Apply2Aux2Name = HelperMethods.HideString(Apply2Aux2Name, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
            Apply3Aux2Name = HelperMethods.HideString(Apply3Aux2Name, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
            Apply4Aux2Name = HelperMethods.HideString(Apply4Aux2Name, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
            Apply1MainAssistName = HelperMethods.HideString(Apply1MainAssistName, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
            Apply2MainAssistName = HelperMethods.HideString(Apply2MainAssistName, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
            Apply3MainAssistName = HelperMethods.HideString(Apply3MainAssistName, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
            Apply4MainAssistName = HelperMethods.HideString(Apply4MainAssistName, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
            Apply1AuxAssistName = HelperMethods.HideString(Apply1AuxAssistName, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
            Apply2AuxAssistName = HelperMethods.HideString(Apply2AuxAssistName, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
            Apply3AuxAssistName = HelperMethods.HideString(Apply3AuxAssistName, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
            Apply4AuxAssistName = HelperMethods.HideString(Apply4AuxAssistName, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
            Apply1Aux2AssistName = HelperMethods.HideString(Apply1Aux2AssistName, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
            Apply2Aux2AssistName = HelperMethods.HideString(Apply2Aux2AssistName, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
            Apply3Aux2AssistName = HelperMethods.HideString(Apply3Aux2AssistName, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
            Apply4Aux2AssistName = HelperMethods.HideString(Apply4Aux2AssistName, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
            // Duty names are transformed, while duty titles and IDs stay as they are.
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
            // Cleaning and garden care names are transformed, but their int IDs are not.
            CleaningType1U1Name = HelperMethods.HideString(CleaningType1U1Name, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
            CleaningType1U2Name = HelperMethods.HideString(CleaningType1U2Name, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
            CleaningType2U1Name = HelperMethods.HideString(CleaningType2U1Name, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
            CleaningType2U2Name = HelperMethods.HideString(CleaningType2U2Name, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
            CleaningType3U1Name = HelperMethods.HideString(CleaningType3U1Name, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
            CleaningType3U2Name = HelperMethods.HideString(CleaningType3U2Name, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
            CleaningType4U1Name = HelperMethods.HideString(CleaningType4U1Name, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
            CleaningType4U2Name = HelperMethods.HideString(CleaningType4U2Name, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
            GardenCareType1U1Name = HelperMethods.HideString(GardenCareType1U1Name, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
            GardenCareType1U2Name = HelperMethods.HideString(GardenCareType1U2Name, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
            GardenCareType2U1Name = HelperMethods.HideString(GardenCareType2U1Name, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
            GardenCareType2U2Name = HelperMethods.HideString(GardenCareType2U2Name, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
        }

        /// <summary>
        /// Finds the first CLMAssignments entry matching the calendar day, part type, school number
        /// and int group ID, then the first Persons entry with that PersonID, and returns its
        /// DisplayName. It returns an empty string when either lookup finds nothing; a null
        /// DisplayName is passed back unchanged.
        /// </summary>
        private string GetPersonName(DateTime date, PartTypes partType, int school, int languageGroupID)
        {
            Person person = null;

            // When several assignments share the same day, part, school and group, the first one
            // in the list wins.
            var cLMAssignment = JWSchedulerDataObject.CLMAssignments.FirstOrDefault(x => x.Date.Date == date.Date && x.PartType == partType && x.School == school && x.LanguageGroupID == languageGroupID);
            if (cLMAssignment != null)
                person = JWSchedulerDataObject.Persons.FirstOrDefault(x => x.PersonID == cLMAssignment.PersonID);


            if (person != null)
                return person.DisplayName;
            return "";
        }
        /// <summary>
        /// Uses the same assignment match as GetPersonName but returns the assignment's PersonID as
        /// text without checking Persons. It can therefore return an ID that has no matching person
        /// while the corresponding name is empty.
        /// </summary>
        private string GetPersonID(DateTime date, PartTypes partType, int school, int languageGroupID)
        {
            var cLMAssignment = JWSchedulerDataObject.CLMAssignments.FirstOrDefault(x => x.Date.Date == date.Date && x.PartType == partType && x.School == school && x.LanguageGroupID == languageGroupID);

            if (cLMAssignment != null)
                return cLMAssignment.PersonID.ToString();
            return "";
        }
        #endregion
    }
}
