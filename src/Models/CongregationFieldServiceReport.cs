/*
 * Holds one congregation field service report as a bindable object that is saved to and loaded
 * from JSON under short keys. Each figure sits in a private field behind a property. The setter
 * stores a new value only when it differs from the old one, then raises a change event named after
 * the property. The publisher, auxiliary pioneer and regular pioneer setters also raise the event
 * of the matching Total property, which sums those three groups whenever it is read. ClearValues
 * zeroes most of the report through the same setters, so bound views hear of each change.
 */
namespace JW_Scheduler.Models
{
    using MicroMvvm;
    using Newtonsoft.Json;
    using System;
    using System.ComponentModel;

    /// <summary>
    /// Calls the inherited RaisePropertyChanged with literal property names. A string that does not
    /// match a property name exactly leaves bound views showing stale values. Renaming a property
    /// therefore means updating its own setter and every setter that raises that name, such as the
    /// Total names.
    /// </summary>
    public class CongregationFieldServiceReport : ObservableObject
    {
        /// <summary>
        /// These fields are written only through their properties, which keeps the change events in
        /// step with the stored values. Writing a field directly would change what the getter
        /// returns without telling any listener.
        /// </summary>
        private DateTime _date;
        private bool _submitted;
        /// <summary>
        /// The eleven list fields start as "", not null, so a new report reads empty text for these
        /// properties. The per-group PlacementsList, VideosList, HoursList, RVList and BSList
        /// auto-properties have no initializer and read null until something sets them.
        /// </summary>
        private string _publishersList = "";
        private string _auxiliaryPioneersList = "";
        private string _regularPioneersList = "";
        private string _specialPioneersList = "";
        private string _reportsToBranchList = "";
        private string _activeList = "";
        private string _irregularList = "";
        private string _inactiveList = "";
        private string _newInactivePublishersList = "";
        private string _reactivatedPublishersList = "";
        /// <summary>
        /// Each of the five groups (publishers, auxiliary, regular and special pioneers, reports to
        /// branch) keeps the same six figures: count, placements, video showings, hours, return
        /// visits and Bible studies. Hours are float and the other five are int.
        /// </summary>
        private int _publishersCount;
        private int _publishersPlacements;
        private int _publishersVideoShowings;
        private float _publishersHours;
        private int _publishersReturnVisits;
        private int _publishersBibleStudies;
        private int _auxiliaryPioneersCount;
        private int _auxiliaryPioneersPlacements;
        private int _auxiliaryPioneersVideoShowings;
        private float _auxiliaryPioneersHours;
        private int _auxiliaryPioneersReturnVisits;
        private int _auxiliaryPioneersBibleStudies;
        private int _regularPioneersCount;
        private int _regularPioneersPlacements;
        private int _regularPioneersVideoShowings;
        private float _regularPioneersHours;
        private int _regularPioneersReturnVisits;
        private int _regularPioneersBibleStudies;
        private int _specialPioneersCount;
        private int _specialPioneersPlacements;
        private int _specialPioneersVideoShowings;
        private float _specialPioneersHours;
        private int _specialPioneersReturnVisits;
        private int _specialPioneersBibleStudies;
        private int _reportsToBranchCount;
        private int _reportsToBranchPlacements;
        private int _reportsToBranchVideoShowings;
        private float _reportsToBranchHours;
        private int _reportsToBranchReturnVisits;
        private int _reportsToBranchBibleStudies;
        /// <summary>
        /// The first four ints here and the six *PublishersCount ints below are separate values
        /// with separate JSON keys. Nothing in this class keeps a pair such as ActivePublishers and
        /// ActivePublishersCount equal, so each must be set on its own.
        /// </summary>
        private int _activePublishers;
        private int _inactivePublishers;
        private int _irregularPublishers;
        private int _unbaptisedPublishers;
        private int _activePublishersCount;
        private int _inactivePublishersCount;
        private int _newInactivePublishersCount;
        private int _reactivatedPublishersCount;
        private int _irregularPublishersCount;
        private int _unbaptisedPublishersCount;
        private int _elders;
        private int _ms;
        private int _fSGroups;
        private int _baptised;
        private int _disfellowshipped;
        private int _averageWeekendMeetingAttendance;

        /// <summary>
        /// Plain auto-property. It raises no change event, ClearValues never touches it, and it is
        /// saved and read only under the "ts" key.
        /// </summary>
        [JsonProperty("ts")]
        public long Timestamp { get; set; }

        /// <summary>
        /// The JSON keys are short to keep stored reports small, and each must be unique within the
        /// class. If a key is renamed, reports saved under the old key read back with this property
        /// left at its initial value.
        /// </summary>
        [JsonProperty("dt")]
        public DateTime Date
        {
            get { return _date; }
            set
            {
                // DateTime equality compares only ticks and ignores Kind. Assigning the same
                // instant with a different Kind therefore counts as no change: the old value, with
                // its old Kind, stays stored and no event fires.
                if (_date != value)
                {
                    _date = value;
                    RaisePropertyChanged("Date");
                }
            }
        }

        /// <summary>
        /// Stored under the single-letter key "a". Like every other setter here, assigning the
        /// value it already holds raises nothing.
        /// </summary>
        [JsonProperty("a")]
        public bool Submitted
        {
            get { return _submitted; }
            set
            {
                if (_submitted != value)
                {
                    _submitted = value;
                    RaisePropertyChanged("Submitted");
                }
            }
        }

        /// <summary>
        /// DefaultValue("") matters only when the serializer's DefaultValueHandling setting
        /// consults it, for example to skip writing "" or to fill a missing key. Under the default
        /// settings it has no effect, and the field initializer supplies "".
        /// </summary>
        [DefaultValue("")]
        [JsonProperty("b")]
        public string PublishersList
        {
            get { return _publishersList; }
            set
            {
                // String != compares values ordinally. "" and null are different values, so
                // assigning null to a property that holds "" stores null and raises the event.
                if (_publishersList != value)
                {
                    _publishersList = value;
                    RaisePropertyChanged("PublishersList");
                }
            }
        }

        /// <summary>
        /// Same guarded pattern as PublishersList. This setter raises only its own name, because no
        /// computed property depends on list text.
        /// </summary>
        [DefaultValue("")]
        [JsonProperty("c")]
        public string AuxiliaryPioneersList
        {
            get { return _auxiliaryPioneersList; }
            set
            {
                if (_auxiliaryPioneersList != value)
                {
                    _auxiliaryPioneersList = value;
                    RaisePropertyChanged("AuxiliaryPioneersList");
                }
            }
        }

        [DefaultValue("")]
        [JsonProperty("d")]
        public string RegularPioneersList
        {
            get { return _regularPioneersList; }
            set
            {
                if (_regularPioneersList != value)
                {
                    _regularPioneersList = value;
                    RaisePropertyChanged("RegularPioneersList");
                }
            }
        }

        [DefaultValue("")]
        [JsonProperty("e")]
        public string SpecialPioneersList
        {
            get { return _specialPioneersList; }
            set
            {
                if (_specialPioneersList != value)
                {
                    _specialPioneersList = value;
                    RaisePropertyChanged("SpecialPioneersList");
                }
            }
        }

        [DefaultValue("")]
        [JsonProperty("f")]
        public string ReportsToBranchList
        {
            get { return _reportsToBranchList; }
            set
            {
                if (_reportsToBranchList != value)
                {
                    _reportsToBranchList = value;
                    RaisePropertyChanged("ReportsToBranchList");
                }
            }
        }

        /// <summary>
        /// ActiveList, IrregularList and InactiveList follow the same setter pattern as the other
        /// lists but are not reset by ClearValues.
        /// </summary>
        [DefaultValue("")]
        [JsonProperty("g")]
        public string ActiveList
        {
            get { return _activeList; }
            set
            {
                if (_activeList != value)
                {
                    _activeList = value;
                    RaisePropertyChanged("ActiveList");
                }
            }
        }

        [DefaultValue("")]
        [JsonProperty("h")]
        public string IrregularList
        {
            get { return _irregularList; }
            set
            {
                if (_irregularList != value)
                {
                    _irregularList = value;
                    RaisePropertyChanged("IrregularList");
                }
            }
        }

        [DefaultValue("")]
        [JsonProperty("i")]
        public string InactiveList
        {
            get { return _inactiveList; }
            set
            {
                if (_inactiveList != value)
                {
                    _inactiveList = value;
                    RaisePropertyChanged("InactiveList");
                }
            }
        }

        [DefaultValue("")]
        [JsonProperty("j")]
        public string NewInactivePublishersList
        {
            get { return _newInactivePublishersList; }
            set
            {
                if (_newInactivePublishersList != value)
                {
                    _newInactivePublishersList = value;
                    RaisePropertyChanged("NewInactivePublishersList");
                }
            }
        }

        [DefaultValue("")]
        [JsonProperty("k")]
        public string ReactivatedPublishersList
        {
            get { return _reactivatedPublishersList; }
            set
            {
                if (_reactivatedPublishersList != value)
                {
                    _reactivatedPublishersList = value;
                    RaisePropertyChanged("ReactivatedPublishersList");
                }
            }
        }

        /// <summary>
        /// TotalCount is computed, not stored, so it learns of changes only through this extra
        /// event. Example: publishers 40, auxiliary 5, regular 3. Setting this property to 42
        /// raises PublishersCount and then TotalCount, whose getter now returns 50.
        /// </summary>
        [JsonProperty("l")]
        public int PublishersCount
        {
            get { return _publishersCount; }
            set
            {
                if (_publishersCount != value)
                {
                    _publishersCount = value;
                    RaisePropertyChanged("PublishersCount");
                    // Both events fire after the field is written. A listener handling either
                    // event therefore reads the new sum.
                    RaisePropertyChanged("TotalCount");
                }
            }
        }

        /// <summary>
        /// Placements, video showings, return visits and Bible studies follow the same pattern as
        /// the count. Each raises its own name and then the matching Total name.
        /// </summary>
        [JsonProperty("m")]
        public int PublishersPlacements
        {
            get { return _publishersPlacements; }
            set
            {
                if (_publishersPlacements != value)
                {
                    _publishersPlacements = value;
                    RaisePropertyChanged("PublishersPlacements");
                    RaisePropertyChanged("TotalPlacements");
                }
            }
        }

        [JsonProperty("n")]
        public int PublishersVideoShowings
        {
            get { return _publishersVideoShowings; }
            set
            {
                if (_publishersVideoShowings != value)
                {
                    _publishersVideoShowings = value;
                    RaisePropertyChanged("PublishersVideoShowings");
                    RaisePropertyChanged("TotalVideoShowings");
                }
            }
        }

        /// <summary>
        /// Hours are float and compared exactly, with no tolerance. Assigning 7.5 again raises
        /// nothing, but any value that differs as a float counts as a change and refreshes
        /// TotalHours.
        /// </summary>
        [JsonProperty("o")]
        public float PublishersHours
        {
            get { return _publishersHours; }
            set
            {
                if (_publishersHours != value)
                {
                    _publishersHours = value;
                    RaisePropertyChanged("PublishersHours");
                    RaisePropertyChanged("TotalHours");
                }
            }
        }

        [JsonProperty("p")]
        public int PublishersReturnVisits
        {
            get { return _publishersReturnVisits; }
            set
            {
                if (_publishersReturnVisits != value)
                {
                    _publishersReturnVisits = value;
                    RaisePropertyChanged("PublishersReturnVisits");
                    RaisePropertyChanged("TotalReturnVisits");
                }
            }
        }

        [JsonProperty("q")]
        public int PublishersBibleStudies
        {
            get { return _publishersBibleStudies; }
            set
            {
                if (_publishersBibleStudies != value)
                {
                    _publishersBibleStudies = value;
                    RaisePropertyChanged("PublishersBibleStudies");
                    RaisePropertyChanged("TotalBibleStudies");
                }
            }
        }

        /// <summary>
        /// These five strings per group are auto-properties with no change event, so a bound view
        /// does not refresh when they change. ClearValues sets them to "" silently.
        /// </summary>
        [JsonProperty("r")]
        public string PublishersPlacementsList { get; set; }

        [JsonProperty("s")]
        public string PublishersVideosList { get; set; }

        [JsonProperty("t")]
        public string PublishersHoursList { get; set; }

        [JsonProperty("u")]
        public string PublishersRVList { get; set; }

        [JsonProperty("v")]
        public string PublishersBSList { get; set; }

        /// <summary>
        /// Auxiliary pioneer setters mirror the publisher setters. Each also raises the matching
        /// Total event, because these figures are the second group in every sum.
        /// </summary>
        [JsonProperty("w")]
        public int AuxiliaryPioneersCount
        {
            get { return _auxiliaryPioneersCount; }
            set
            {
                if (_auxiliaryPioneersCount != value)
                {
                    _auxiliaryPioneersCount = value;
                    RaisePropertyChanged("AuxiliaryPioneersCount");
                    RaisePropertyChanged("TotalCount");
                }
            }
        }

        [JsonProperty("x")]
        public int AuxiliaryPioneersPlacements
        {
            get { return _auxiliaryPioneersPlacements; }
            set
            {
                if (_auxiliaryPioneersPlacements != value)
                {
                    _auxiliaryPioneersPlacements = value;
                    RaisePropertyChanged("AuxiliaryPioneersPlacements");
                    RaisePropertyChanged("TotalPlacements");
                }
            }
        }

        [JsonProperty("y")]
        public int AuxiliaryPioneersVideoShowings
        {
            get { return _auxiliaryPioneersVideoShowings; }
            set
            {
                if (_auxiliaryPioneersVideoShowings != value)
                {
                    _auxiliaryPioneersVideoShowings = value;
                    RaisePropertyChanged("AuxiliaryPioneersVideoShowings");
                    RaisePropertyChanged("TotalVideoShowings");
                }
            }
        }

        /// <summary>
        /// Auxiliary pioneer hours feed TotalHours. A change here raises both
        /// AuxiliaryPioneersHours and TotalHours.
        /// </summary>
        [JsonProperty("z")]
        public float AuxiliaryPioneersHours
        {
            get { return _auxiliaryPioneersHours; }
            set
            {
                if (_auxiliaryPioneersHours != value)
                {
                    _auxiliaryPioneersHours = value;
                    RaisePropertyChanged("AuxiliaryPioneersHours");
                    RaisePropertyChanged("TotalHours");
                }
            }
        }

        [JsonProperty("aa")]
        public int AuxiliaryPioneersReturnVisits
        {
            get { return _auxiliaryPioneersReturnVisits; }
            set
            {
                if (_auxiliaryPioneersReturnVisits != value)
                {
                    _auxiliaryPioneersReturnVisits = value;
                    RaisePropertyChanged("AuxiliaryPioneersReturnVisits");
                    RaisePropertyChanged("TotalReturnVisits");
                }
            }
        }

        [JsonProperty("ab")]
        public int AuxiliaryPioneersBibleStudies
        {
            get { return _auxiliaryPioneersBibleStudies; }
            set
            {
                if (_auxiliaryPioneersBibleStudies != value)
                {
                    _auxiliaryPioneersBibleStudies = value;
                    RaisePropertyChanged("AuxiliaryPioneersBibleStudies");
                    RaisePropertyChanged("TotalBibleStudies");
                }
            }
        }

        [JsonProperty("ac")]
        public string AuxiliaryPioneersPlacementsList { get; set; }

        [JsonProperty("ad")]
        public string AuxiliaryPioneersVideosList { get; set; }

        [JsonProperty("ae")]
        public string AuxiliaryPioneersHoursList { get; set; }

        [JsonProperty("af")]
        public string AuxiliaryPioneersRVList { get; set; }

        [JsonProperty("ag")]
        public string AuxiliaryPioneersBSList { get; set; }

        /// <summary>
        /// Regular pioneer figures are the third and last group added into the Total properties.
        /// </summary>
        [JsonProperty("ah")]
        public int RegularPioneersCount
        {
            get { return _regularPioneersCount; }
            set
            {
                if (_regularPioneersCount != value)
                {
                    _regularPioneersCount = value;
                    RaisePropertyChanged("RegularPioneersCount");
                    RaisePropertyChanged("TotalCount");
                }
            }
        }

        [JsonProperty("ai")]
        public int RegularPioneersPlacements
        {
            get { return _regularPioneersPlacements; }
            set
            {
                if (_regularPioneersPlacements != value)
                {
                    _regularPioneersPlacements = value;
                    RaisePropertyChanged("RegularPioneersPlacements");
                    RaisePropertyChanged("TotalPlacements");
                }
            }
        }

        [JsonProperty("aj")]
        public int RegularPioneersVideoShowings
        {
            get { return _regularPioneersVideoShowings; }
            set
            {
                if (_regularPioneersVideoShowings != value)
                {
                    _regularPioneersVideoShowings = value;
                    RaisePropertyChanged("RegularPioneersVideoShowings");
                    RaisePropertyChanged("TotalVideoShowings");
                }
            }
        }

        [JsonProperty("ak")]
        public float RegularPioneersHours
        {
            get { return _regularPioneersHours; }
            set
            {
                if (_regularPioneersHours != value)
                {
                    _regularPioneersHours = value;
                    RaisePropertyChanged("RegularPioneersHours");
                    RaisePropertyChanged("TotalHours");
                }
            }
        }

        [JsonProperty("al")]
        public int RegularPioneersReturnVisits
        {
            get { return _regularPioneersReturnVisits; }
            set
            {
                if (_regularPioneersReturnVisits != value)
                {
                    _regularPioneersReturnVisits = value;
                    RaisePropertyChanged("RegularPioneersReturnVisits");
                    RaisePropertyChanged("TotalReturnVisits");
                }
            }
        }

        [JsonProperty("am")]
        public int RegularPioneersBibleStudies
        {
            get { return _regularPioneersBibleStudies; }
            set
            {
                if (_regularPioneersBibleStudies != value)
                {
                    _regularPioneersBibleStudies = value;
                    RaisePropertyChanged("RegularPioneersBibleStudies");
                    RaisePropertyChanged("TotalBibleStudies");
                }
            }
        }

        [JsonProperty("an")]
        public string RegularPioneersPlacementsList { get; set; }

        [JsonProperty("ao")]
        public string RegularPioneersVideosList { get; set; }

        [JsonProperty("ap")]
        public string RegularPioneersHoursList { get; set; }

        [JsonProperty("aq")]
        public string RegularPioneersRVList { get; set; }

        [JsonProperty("ar")]
        public string RegularPioneersBSList { get; set; }

        /// <summary>
        /// Special pioneer setters raise only their own event. These figures are not part of any
        /// Total property. Example: 40 publishers, 5 auxiliary, 3 regular and 2 special pioneers
        /// give TotalCount 48, and any change to this count leaves that result unchanged.
        /// </summary>
        [JsonProperty("as")]
        public int SpecialPioneersCount
        {
            get { return _specialPioneersCount; }
            set
            {
                if (_specialPioneersCount != value)
                {
                    _specialPioneersCount = value;
                    RaisePropertyChanged("SpecialPioneersCount");
                }
            }
        }

        [JsonProperty("at")]
        public int SpecialPioneersPlacements
        {
            get { return _specialPioneersPlacements; }
            set
            {
                if (_specialPioneersPlacements != value)
                {
                    _specialPioneersPlacements = value;
                    RaisePropertyChanged("SpecialPioneersPlacements");
                }
            }
        }

        [JsonProperty("au")]
        public int SpecialPioneersVideoShowings
        {
            get { return _specialPioneersVideoShowings; }
            set
            {
                if (_specialPioneersVideoShowings != value)
                {
                    _specialPioneersVideoShowings = value;
                    RaisePropertyChanged("SpecialPioneersVideoShowings");
                }
            }
        }

        /// <summary>
        /// Special pioneer hours are compared exactly, like the other hour values, but the change
        /// does not reach TotalHours.
        /// </summary>
        [JsonProperty("av")]
        public float SpecialPioneersHours
        {
            get { return _specialPioneersHours; }
            set
            {
                if (_specialPioneersHours != value)
                {
                    _specialPioneersHours = value;
                    RaisePropertyChanged("SpecialPioneersHours");
                }
            }
        }

        [JsonProperty("aw")]
        public int SpecialPioneersReturnVisits
        {
            get { return _specialPioneersReturnVisits; }
            set
            {
                if (_specialPioneersReturnVisits != value)
                {
                    _specialPioneersReturnVisits = value;
                    RaisePropertyChanged("SpecialPioneersReturnVisits");
                }
            }
        }

        [JsonProperty("ax")]
        public int SpecialPioneersBibleStudies
        {
            get { return _specialPioneersBibleStudies; }
            set
            {
                if (_specialPioneersBibleStudies != value)
                {
                    _specialPioneersBibleStudies = value;
                    RaisePropertyChanged("SpecialPioneersBibleStudies");
                }
            }
        }

        [JsonProperty("ay")]
        public string SpecialPioneersPlacementsList { get; set; }

        [JsonProperty("az")]
        public string SpecialPioneersVideosList { get; set; }

        [JsonProperty("ba")]
        public string SpecialPioneersHoursList { get; set; }

        [JsonProperty("bb")]
        public string SpecialPioneersRVList { get; set; }

        [JsonProperty("bc")]
        public string SpecialPioneersBSList { get; set; }

        /// <summary>
        /// Reports-to-branch figures are also kept out of the totals. None of their setters raises
        /// a Total event.
        /// </summary>
        [JsonProperty("bd")]
        public int ReportsToBranchCount
        {
            get { return _reportsToBranchCount; }
            set
            {
                if (_reportsToBranchCount != value)
                {
                    _reportsToBranchCount = value;
                    RaisePropertyChanged("ReportsToBranchCount");
                }
            }
        }

        [JsonProperty("be")]
        public int ReportsToBranchPlacements
        {
            get { return _reportsToBranchPlacements; }
            set
            {
                if (_reportsToBranchPlacements != value)
                {
                    _reportsToBranchPlacements = value;
                    RaisePropertyChanged("ReportsToBranchPlacements");
                }
            }
        }

        [JsonProperty("bf")]
        public int ReportsToBranchVideoShowings
        {
            get { return _reportsToBranchVideoShowings; }
            set
            {
                if (_reportsToBranchVideoShowings != value)
                {
                    _reportsToBranchVideoShowings = value;
                    RaisePropertyChanged("ReportsToBranchVideoShowings");
                }
            }
        }

        [JsonProperty("bg")]
        public float ReportsToBranchHours
        {
            get { return _reportsToBranchHours; }
            set
            {
                if (_reportsToBranchHours != value)
                {
                    _reportsToBranchHours = value;
                    RaisePropertyChanged("ReportsToBranchHours");
                }
            }
        }

        [JsonProperty("bh")]
        public int ReportsToBranchReturnVisits
        {
            get { return _reportsToBranchReturnVisits; }
            set
            {
                if (_reportsToBranchReturnVisits != value)
                {
                    _reportsToBranchReturnVisits = value;
                    RaisePropertyChanged("ReportsToBranchReturnVisits");
                }
            }
        }

        [JsonProperty("bi")]
        public int ReportsToBranchBibleStudies
        {
            get { return _reportsToBranchBibleStudies; }
            set
            {
                if (_reportsToBranchBibleStudies != value)
                {
                    _reportsToBranchBibleStudies = value;
                    RaisePropertyChanged("ReportsToBranchBibleStudies");
                }
            }
        }

        /// <summary>
        /// Reports-to-branch text auto-properties read null on a new instance until set.
        /// ClearValues sets them to "".
        /// </summary>
        [JsonProperty("bj")]
        public string ReportsToBranchPlacementsList { get; set; }

        [JsonProperty("bk")]
        public string ReportsToBranchVideosList { get; set; }

        [JsonProperty("bl")]
        public string ReportsToBranchHoursList { get; set; }

        [JsonProperty("bm")]
        public string ReportsToBranchRVList { get; set; }

        [JsonProperty("bn")]
        public string ReportsToBranchBSList { get; set; }

        /// <summary>
        /// The totals are computed on every read and marked JsonIgnore, so they are never saved or
        /// loaded. After deserialization they simply reflect whatever the component properties
        /// hold.
        /// </summary>
        [JsonIgnore]
        public int TotalCount => PublishersCount + AuxiliaryPioneersCount + RegularPioneersCount;

        /// <summary>
        /// Sums placements of publishers, auxiliary pioneers and regular pioneers. Example: 120 +
        /// 35 + 60 gives 215.
        /// </summary>
        [JsonIgnore]
        public int TotalPlacements => PublishersPlacements + AuxiliaryPioneersPlacements + RegularPioneersPlacements;

        [JsonIgnore]
        public int TotalVideoShowings => PublishersVideoShowings + AuxiliaryPioneersVideoShowings + RegularPioneersVideoShowings;

        /// <summary>
        /// Adds three floats, for example 120.5 + 50.25 + 200 = 370.75. Fractional hours can pick
        /// up float rounding in the sum, so displays may need formatting.
        /// </summary>
        [JsonIgnore]
        public float TotalHours => PublishersHours + AuxiliaryPioneersHours + RegularPioneersHours;

        [JsonIgnore]
        public int TotalReturnVisits => PublishersReturnVisits + AuxiliaryPioneersReturnVisits + RegularPioneersReturnVisits;

        [JsonIgnore]
        public int TotalBibleStudies => PublishersBibleStudies + AuxiliaryPioneersBibleStudies + RegularPioneersBibleStudies;

        /// <summary>
        /// The first of four plain counts with single-letter-pair keys. Each setter raises only its
        /// own event, and no other property is derived from them.
        /// </summary>
        [JsonProperty("bo")]
        public int ActivePublishers
        {
            get { return _activePublishers; }
            set
            {
                if (_activePublishers != value)
                {
                    _activePublishers = value;
                    RaisePropertyChanged("ActivePublishers");
                }
            }
        }

        [JsonProperty("bp")]
        public int InactivePublishers
        {
            get { return _inactivePublishers; }
            set
            {
                if (_inactivePublishers != value)
                {
                    _inactivePublishers = value;
                    RaisePropertyChanged("InactivePublishers");
                }
            }
        }

        [JsonProperty("bs")]
        public int IrregularPublishers
        {
            get { return _irregularPublishers; }
            set
            {
                if (_irregularPublishers != value)
                {
                    _irregularPublishers = value;
                    RaisePropertyChanged("IrregularPublishers");
                }
            }
        }

        [JsonProperty("bt")]
        public int UnbaptisedPublishers
        {
            get { return _unbaptisedPublishers; }
            set
            {
                if (_unbaptisedPublishers != value)
                {
                    _unbaptisedPublishers = value;
                    RaisePropertyChanged("UnbaptisedPublishers");
                }
            }
        }

        /// <summary>
        /// Key "bbo" is separate from the "bo" key of ActivePublishers. The two values are saved
        /// and read back independently.
        /// </summary>
        [JsonProperty("bbo")]
        public int ActivePublishersCount
        {
            get { return _activePublishersCount; }
            set
            {
                if (_activePublishersCount != value)
                {
                    _activePublishersCount = value;
                    RaisePropertyChanged("ActivePublishersCount");
                }
            }
        }

        [JsonProperty("bbp")]
        public int InactivePublishersCount
        {
            get { return _inactivePublishersCount; }
            set
            {
                if (_inactivePublishersCount != value)
                {
                    _inactivePublishersCount = value;
                    RaisePropertyChanged("InactivePublishersCount");
                }
            }
        }

        /// <summary>
        /// NewInactivePublishersCount and ReactivatedPublishersCount sit beside the
        /// NewInactivePublishersList and ReactivatedPublishersList strings. No code here derives
        /// either count from its list, so callers must keep them in step.
        /// </summary>
        [JsonProperty("bq")]
        public int NewInactivePublishersCount
        {
            get { return _newInactivePublishersCount; }
            set
            {
                if (_newInactivePublishersCount != value)
                {
                    _newInactivePublishersCount = value;
                    RaisePropertyChanged("NewInactivePublishersCount");
                }
            }
        }

        [JsonProperty("br")]
        public int ReactivatedPublishersCount
        {
            get { return _reactivatedPublishersCount; }
            set
            {
                if (_reactivatedPublishersCount != value)
                {
                    _reactivatedPublishersCount = value;
                    RaisePropertyChanged("ReactivatedPublishersCount");
                }
            }
        }

        [JsonProperty("bbs")]
        public int IrregularPublishersCount
        {
            get { return _irregularPublishersCount; }
            set
            {
                if (_irregularPublishersCount != value)
                {
                    _irregularPublishersCount = value;
                    RaisePropertyChanged("IrregularPublishersCount");
                }
            }
        }

        [JsonProperty("bbt")]
        public int UnbaptisedPublishersCount
        {
            get { return _unbaptisedPublishersCount; }
            set
            {
                if (_unbaptisedPublishersCount != value)
                {
                    _unbaptisedPublishersCount = value;
                    RaisePropertyChanged("UnbaptisedPublishersCount");
                }
            }
        }

        /// <summary>
        /// Elders, MS, FSGroups, Baptised and Disfellowshipped are standalone ints, each raising
        /// only its own name.
        /// </summary>
        [JsonProperty("bu")]
        public int Elders
        {
            get { return _elders; }
            set
            {
                if (_elders != value)
                {
                    _elders = value;
                    RaisePropertyChanged("Elders");
                }
            }
        }

        [JsonProperty("bv")]
        public int MS
        {
            get { return _ms; }
            set
            {
                if (_ms != value)
                {
                    _ms = value;
                    RaisePropertyChanged("MS");
                }
            }
        }

        [JsonProperty("bw")]
        public int FSGroups
        {
            get { return _fSGroups; }
            set
            {
                if (_fSGroups != value)
                {
                    _fSGroups = value;
                    RaisePropertyChanged("FSGroups");
                }
            }
        }

        [JsonProperty("bx")]
        public int Baptised
        {
            get { return _baptised; }
            set
            {
                if (_baptised != value)
                {
                    _baptised = value;
                    RaisePropertyChanged("Baptised");
                }
            }
        }

        [JsonProperty("by")]
        public int Disfellowshipped
        {
            get { return _disfellowshipped; }
            set
            {
                if (_disfellowshipped != value)
                {
                    _disfellowshipped = value;
                    RaisePropertyChanged("Disfellowshipped");
                }
            }
        }

        /// <summary>
        /// Stored as an int, so it holds only whole numbers. Any averaging and rounding must happen
        /// before the value is assigned.
        /// </summary>
        [JsonProperty("bz")]
        public int AverageWeekendMeetingAttendance
        {
            get { return _averageWeekendMeetingAttendance; }
            set
            {
                if (_averageWeekendMeetingAttendance != value)
                {
                    _averageWeekendMeetingAttendance = value;
                    RaisePropertyChanged("AverageWeekendMeetingAttendance");
                }
            }
        }

        /// <summary>
        /// Resets the report for new entry. It works through the public setters, so each changed
        /// value raises its event, including the Total* events. Some values are left unchanged:
        /// Date, Submitted, Timestamp, ActiveList, IrregularList, InactiveList, ActivePublishers,
        /// InactivePublishers, IrregularPublishers and UnbaptisedPublishers.
        /// </summary>
        public void ClearValues()
        {
            // Chained assignment runs right to left, and each assignment yields "", so all six
            // properties end as "". Only PublishersList, the leftmost, raises an event, and only
            // if it was not already "".
            PublishersList = PublishersPlacementsList = PublishersVideosList = PublishersHoursList = PublishersRVList = PublishersBSList = "";
            AuxiliaryPioneersList = AuxiliaryPioneersPlacementsList = AuxiliaryPioneersVideosList = AuxiliaryPioneersHoursList = AuxiliaryPioneersRVList = AuxiliaryPioneersBSList = "";
            RegularPioneersList = RegularPioneersPlacementsList = RegularPioneersVideosList = RegularPioneersHoursList = RegularPioneersRVList = RegularPioneersBSList = "";
            SpecialPioneersList = SpecialPioneersPlacementsList = SpecialPioneersVideosList = SpecialPioneersHoursList = SpecialPioneersRVList = SpecialPioneersBSList = "";
            ReportsToBranchList = ReportsToBranchPlacementsList = ReportsToBranchVideosList = ReportsToBranchHoursList = ReportsToBranchRVList = ReportsToBranchBSList = "";
            // Assigning "" to a list that is already empty raises nothing. Clearing an empty
            // report therefore produces no events for these two properties.
            NewInactivePublishersList = "";
            ReactivatedPublishersList = "";

            // Going through the setters means each nonzero value raises its own event and then the
            // matching Total event. If the publisher, auxiliary and regular counts are all
            // nonzero, TotalCount is raised three times, reading the partly cleared sum each time
            // and 0 after the third.
            PublishersCount = 0;
            PublishersPlacements = 0;
            PublishersVideoShowings = 0;
            PublishersHours = 0;
            PublishersReturnVisits = 0;
            PublishersBibleStudies = 0;

            // After this block, every Total property has fallen by the auxiliary pioneer share.
            // The regular pioneer block that follows brings the totals to 0.
            AuxiliaryPioneersCount = 0;
            AuxiliaryPioneersPlacements = 0;
            AuxiliaryPioneersVideoShowings = 0;
            AuxiliaryPioneersHours = 0;
            AuxiliaryPioneersReturnVisits = 0;
            AuxiliaryPioneersBibleStudies = 0;

            // This is the last group that feeds the totals. Once it is zeroed, every Total getter
            // returns 0.
            RegularPioneersCount = 0;
            RegularPioneersPlacements = 0;
            RegularPioneersVideoShowings = 0;
            RegularPioneersHours = 0;
            RegularPioneersReturnVisits = 0;
            RegularPioneersBibleStudies = 0;

            // Zeroing the special pioneer and reports-to-branch figures raises only their own
            // events, and only for values that were not already 0.
            SpecialPioneersCount = 0;
            SpecialPioneersPlacements = 0;
            SpecialPioneersVideoShowings = 0;
            SpecialPioneersHours = 0;
            SpecialPioneersReturnVisits = 0;
            SpecialPioneersBibleStudies = 0;

            // Same as the block above. None of these assignments touches a Total property.
            ReportsToBranchCount = 0;
            ReportsToBranchPlacements = 0;
            ReportsToBranchVideoShowings = 0;
            ReportsToBranchHours = 0;
            ReportsToBranchReturnVisits = 0;
            ReportsToBranchBibleStudies = 0;

            // Only the membership counts listed here are reset. Elders, MS, FSGroups, Baptised and
            // Disfellowshipped are zeroed together with attendance.
            ActivePublishersCount = 0;
            InactivePublishersCount = 0;
            NewInactivePublishersCount = 0;
            ReactivatedPublishersCount = 0;
            IrregularPublishersCount = 0;
            // None of these properties feeds another, so the order of the assignments in this
            // block does not affect the result or the events raised.
            AverageWeekendMeetingAttendance = 0;
            UnbaptisedPublishersCount = 0;
            Elders = 0;
            MS = 0;
            FSGroups = 0;
            Baptised = 0;
            Disfellowshipped = 0;
        }
    }
}
