/*
 * Holds one congregation field service report as a bindable model. It has five reporting groups:
 * publishers, auxiliary, regular and special pioneers, and reports to branch. Each group has a
 * count, placements, video showings, hours, return visits and Bible studies, plus string lists of
 * the contributing values; congregation-wide figures follow. Each settable property stores into
 * its backing field and raises a change notification only when the value actually differs. The six
 * Total properties are computed on each read from the first three groups, so those groups' setters
 * also announce the matching Total, and ClearValues resets figures and lists through the setters
 * so bound views are told.
 */
using MicroMvvm;
using Newtonsoft.Json;
using System;
using System.ComponentModel;

namespace JW_Scheduler.Models
{
    /// <summary>
    /// There is no constructor. String fields start at "", numeric fields at 0, and the
    /// auto-property lists at null until ClearValues or a caller sets them.
    /// </summary>
    public class CongregationFieldServiceReportOLD : ObservableObject
    {
        /// <summary>
        /// Carries no JSON key attribute, so it is serialized under its own name. ClearValues does
        /// not touch it, so a cleared report keeps its date.
        /// </summary>
        private DateTime _date;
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

        /// <summary>
        /// ClearValues leaves this flag unchanged as well.
        /// </summary>
        private bool _submitted;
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
        /// Json.NET consults DefaultValue only when a DefaultValueHandling setting asks it to. The
        /// field initialiser is what gives "" on construction. ClearValues resets this list to ""
        /// together with the publisher figures.
        /// </summary>
        private string _publishersList = "";
        [DefaultValue("")]
        public string PublishersList
        {
            get { return _publishersList; }
            set
            {
                if (_publishersList != value)
                {
                    _publishersList = value;
                    RaisePropertyChanged("PublishersList");
                }
            }
        }

        private string _auxiliaryPioneersList = "";
        [DefaultValue("")]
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

        private string _regularPioneersList = "";
        [DefaultValue("")]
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

        private string _specialPioneersList = "";
        [DefaultValue("")]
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

        private string _reportsToBranchList = "";
        [DefaultValue("")]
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
        /// ClearValues does not reset ActiveList, IrregularList or InactiveList. It does reset the
        /// group lists and the new-inactive and reactivated lists.
        /// </summary>
        private string _activeList = "";
        [DefaultValue("")]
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

        private string _irregularList = "";
        [DefaultValue("")]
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
        
        private string _inactiveList = "";
        [DefaultValue("")]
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

        /// <summary>
        /// Paired with NewInactivePublishersCount. ClearValues empties both, but nothing here keeps
        /// the count equal to the number of entries in the list.
        /// </summary>
        private string _newInactivePublishersList = "";
        [DefaultValue("")]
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

        private string _reactivatedPublishersList = "";
        [DefaultValue("")]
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

        // Publishers
        private int _publishersCount;
        /// <summary>
        /// Also raises TotalCount, because TotalCount has no field and is rebuilt from this value
        /// on every read. Without the second call, a bound total would keep showing the old sum.
        /// </summary>
        public int PublishersCount
        {
            get { return _publishersCount; }
            set
            {
                if (_publishersCount != value)
                {
                    _publishersCount = value;
                    RaisePropertyChanged("PublishersCount");
                    RaisePropertyChanged("TotalCount");
                }
            }
        }
        /// <summary>
        /// Same pattern as PublishersCount: both the group value and TotalPlacements are announced.
        /// </summary>
        private int _publishersPlacements;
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
        /// <summary>
        /// Changing this also refreshes TotalVideoShowings.
        /// </summary>
        private int _publishersVideoShowings;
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
        /// Hours are float, so fractional hours such as 2.5 can be stored. The inequality check is
        /// exact: setting 2.5 over 2.5 raises nothing, while any tiny difference raises both
        /// PublishersHours and TotalHours.
        /// </summary>
        private float _publishersHours;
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
        /// <summary>
        /// Raises TotalReturnVisits along with its own name.
        /// </summary>
        private int _publishersReturnVisits;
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
        /// <summary>
        /// Raises TotalBibleStudies along with its own name.
        /// </summary>
        private int _publishersBibleStudies;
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
        /// The five per-figure lists are plain auto-properties with short JSON keys ("ppl", "pvl",
        /// "phl", "prvl", "pbsl"). Setting them raises no notification, and nothing here derives
        /// the matching numbers from them, so list and number stay in step only through whoever
        /// writes them.
        /// </summary>
        [JsonProperty(PropertyName = "ppl")]
        public string PublishersPlacementsList { get; set; }
        [JsonProperty(PropertyName = "pvl")]
        public string PublishersVideosList { get; set; }
        [JsonProperty(PropertyName = "phl")]
        public string PublishersHoursList { get; set; }
        [JsonProperty(PropertyName = "prvl")]
        public string PublishersRVList { get; set; }
        [JsonProperty(PropertyName = "pbsl")]
        public string PublishersBSList { get; set; }

        // Auxiliary Pioneers
        private int _auxiliaryPioneersCount;
        /// <summary>
        /// The auxiliary pioneer setters repeat the publisher pattern, each also announcing its
        /// Total property.
        /// </summary>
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
        private int _auxiliaryPioneersPlacements;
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
        private int _auxiliaryPioneersVideoShowings;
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
        /// Float like the other hours, and part of TotalHours.
        /// </summary>
        private float _auxiliaryPioneersHours;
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
        private int _auxiliaryPioneersReturnVisits;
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
        private int _auxiliaryPioneersBibleStudies;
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
        /// <summary>
        /// JSON keys for the auxiliary lists use an "ap" prefix, and stored data must use these
        /// keys to round-trip.
        /// </summary>
        [JsonProperty(PropertyName = "appl")]
        public string AuxiliaryPioneersPlacementsList { get; set; }
        [JsonProperty(PropertyName = "apvl")]
        public string AuxiliaryPioneersVideosList { get; set; }
        [JsonProperty(PropertyName = "aphl")]
        public string AuxiliaryPioneersHoursList { get; set; }
        [JsonProperty(PropertyName = "aprvl")]
        public string AuxiliaryPioneersRVList { get; set; }
        [JsonProperty(PropertyName = "apbsl")]
        public string AuxiliaryPioneersBSList { get; set; }

        // Regular Pioneers
        private int _regularPioneersCount;
        /// <summary>
        /// Regular pioneers are the third and last group summed into the totals, so each setter
        /// here also announces the matching Total.
        /// </summary>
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
        private int _regularPioneersPlacements;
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
        private int _regularPioneersVideoShowings;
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
        /// <summary>
        /// Float hours, included in TotalHours.
        /// </summary>
        private float _regularPioneersHours;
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
        private int _regularPioneersReturnVisits;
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
        private int _regularPioneersBibleStudies;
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
        /// <summary>
        /// Keys for the regular pioneer lists use an "rp" prefix.
        /// </summary>
        [JsonProperty(PropertyName = "rppl")]
        public string RegularPioneersPlacementsList { get; set; }
        [JsonProperty(PropertyName = "rpvl")]
        public string RegularPioneersVideosList { get; set; }
        [JsonProperty(PropertyName = "rphl")]
        public string RegularPioneersHoursList { get; set; }
        [JsonProperty(PropertyName = "rprvl")]
        public string RegularPioneersRVList { get; set; }
        [JsonProperty(PropertyName = "rpbsl")]
        public string RegularPioneersBSList { get; set; }

        // Special Pioneers
        private int _specialPioneersCount;
        /// <summary>
        /// Special pioneer setters raise only their own name. These figures are not part of any
        /// Total property, so no total notification is needed when they change.
        /// </summary>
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
        private int _specialPioneersPlacements;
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
        private int _specialPioneersVideoShowings;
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
        /// Float, but not included in TotalHours.
        /// </summary>
        private float _specialPioneersHours;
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
        private int _specialPioneersReturnVisits;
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
        private int _specialPioneersBibleStudies;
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
        /// <summary>
        /// Keys for the special pioneer lists use an "sp" prefix.
        /// </summary>
        [JsonProperty(PropertyName = "sppl")]
        public string SpecialPioneersPlacementsList { get; set; }
        [JsonProperty(PropertyName = "spvl")]
        public string SpecialPioneersVideosList { get; set; }
        [JsonProperty(PropertyName = "sphl")]
        public string SpecialPioneersHoursList { get; set; }
        [JsonProperty(PropertyName = "sprvl")]
        public string SpecialPioneersRVList { get; set; }
        [JsonProperty(PropertyName = "spbsl")]
        public string SpecialPioneersBSList { get; set; }

        // Reports to Branch
        private int _reportsToBranchCount;
        /// <summary>
        /// Like the special pioneers, the reports-to-branch figures stay out of the totals and
        /// raise only their own names.
        /// </summary>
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
        private int _reportsToBranchPlacements;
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
        private int _reportsToBranchVideoShowings;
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
        /// <summary>
        /// Float hours kept apart from TotalHours.
        /// </summary>
        private float _reportsToBranchHours;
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
        private int _reportsToBranchReturnVisits;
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
        private int _reportsToBranchBibleStudies;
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
        /// Keys here use a bare "b" prefix ("bpl", "bvl", "bhl", "brvl", "bbsl"); saved data must
        /// match these exact keys.
        /// </summary>
        [JsonProperty(PropertyName = "bpl")]
        public string ReportsToBranchPlacementsList { get; set; }
        [JsonProperty(PropertyName = "bvl")]
        public string ReportsToBranchVideosList { get; set; }
        [JsonProperty(PropertyName = "bhl")]
        public string ReportsToBranchHoursList { get; set; }
        [JsonProperty(PropertyName = "brvl")]
        public string ReportsToBranchRVList { get; set; }
        [JsonProperty(PropertyName = "bbsl")]
        public string ReportsToBranchBSList { get; set; }

        // Totals
        [JsonIgnore]
        public int TotalCount
        {
            // Computed on each read from the Publishers, AuxiliaryPioneers and RegularPioneers
            // counts only; special pioneers and reports to branch are left out. For example, 40
            // publishers, 5 auxiliary and 8 regular pioneers give 53, whatever
            // SpecialPioneersCount holds. JsonIgnore keeps it out of saved data, so it is never
            // read back and always reflects the three stored counts.
            get { return PublishersCount + AuxiliaryPioneersCount + RegularPioneersCount; }
        }
        [JsonIgnore]
        public int TotalPlacements
        {
            // Same three-group sum for placements, e.g. 120 + 30 + 60 = 180.
            get { return PublishersPlacements + AuxiliaryPioneersPlacements + RegularPioneersPlacements; }
        }
        [JsonIgnore]
        public int TotalVideoShowings
        {
            // Three-group sum of video showings.
            get { return PublishersVideoShowings + AuxiliaryPioneersVideoShowings + RegularPioneersVideoShowings; }
        }
        [JsonIgnore]
        public float TotalHours
        {
            // Float sum, so fractional hours carry through: 52.5 + 30 + 70.25 gives 152.75.
            get { return PublishersHours + AuxiliaryPioneersHours + RegularPioneersHours; }
        }
        [JsonIgnore]
        public int TotalReturnVisits
        {
            // Three-group sum of return visits.
            get { return PublishersReturnVisits + AuxiliaryPioneersReturnVisits + RegularPioneersReturnVisits; }
        }
        [JsonIgnore]
        public int TotalBibleStudies
        {
            // Three-group sum of Bible studies.
            get { return PublishersBibleStudies + AuxiliaryPioneersBibleStudies + RegularPioneersBibleStudies; }
        }

        // Congregation
        private int _activePublishers;
        /// <summary>
        /// The congregation figures below feed no Total, and each setter raises only its own name.
        /// </summary>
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

        /// <summary>
        /// Set separately from InactiveList; nothing here counts the entries in that list.
        /// </summary>
        private int _inactivePublishers;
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

        /// <summary>
        /// Paired with NewInactivePublishersList, and ClearValues resets both together.
        /// </summary>
        private int _newInactivePublishersCount;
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

        /// <summary>
        /// Paired with ReactivatedPublishersList in the same way.
        /// </summary>
        private int _reactivatedPublishersCount;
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

        /// <summary>
        /// Independent of IrregularList; callers set each one.
        /// </summary>
        private int _irregularPublishers;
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

        private int _unbaptisedPublishers;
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

        private int _elders;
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
        /// <summary>
        /// ClearValues refers to this property as this.MS, which reaches the same setter.
        /// </summary>
        private int _ms;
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

        private int _fSGroups;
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

        /// <summary>
        /// Stored independently of UnbaptisedPublishers; nothing here checks the two against any
        /// other count.
        /// </summary>
        private int _baptised;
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

        private int _disfellowshipped;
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
        /// Held as an int, so a fractional average has to be rounded or truncated before it is
        /// stored here.
        /// </summary>
        private int _averageWeekendMeetingAttendance;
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
        /// Resets every group figure to 0 and every group list to "", plus most congregation
        /// figures. It assigns through the properties rather than the fields, so notifications fire
        /// only for values that were non-zero or non-empty, and the Total notifications follow from
        /// the group setters. Date, Submitted, ActiveList, IrregularList and InactiveList are left
        /// as they are.
        /// </summary>
        public void ClearValues()
        {
            // Holds "" for the new-inactive and reactivated lists; the group lists use the literal
            // directly, with the same result.
            string empty = "";

            // Publishers
            PublishersList = PublishersPlacementsList = PublishersVideosList = PublishersHoursList = PublishersRVList = PublishersBSList = "";
            // A chained assignment runs right to left and passes the same 0 down the chain without
            // reading any getter back, so each property's setter runs once.
            PublishersCount = PublishersPlacements = PublishersVideoShowings = 0;
            // Set on its own line because it is a float. Placed to the right of an int property in
            // a chain, it would hand that int a float value, which does not compile without a
            // cast.
            PublishersHours = 0;
            PublishersReturnVisits = PublishersBibleStudies = 0;

            // Auxiliary Pioneers
            AuxiliaryPioneersList = AuxiliaryPioneersPlacementsList = AuxiliaryPioneersVideosList = AuxiliaryPioneersHoursList = AuxiliaryPioneersRVList = AuxiliaryPioneersBSList = "";
            // Same reset for auxiliary pioneers; TotalCount is announced again if this count was
            // non-zero.
            AuxiliaryPioneersCount = AuxiliaryPioneersPlacements = AuxiliaryPioneersVideoShowings = 0;
            AuxiliaryPioneersHours = 0;
            AuxiliaryPioneersReturnVisits = AuxiliaryPioneersBibleStudies = 0;

            // Regular Pioneers
            RegularPioneersList = RegularPioneersPlacementsList = RegularPioneersVideosList = RegularPioneersHoursList = RegularPioneersRVList = RegularPioneersBSList = "";
            // Regular pioneers are the last totalled group, so after this line and the two below,
            // every Total reads 0.
            RegularPioneersCount = RegularPioneersPlacements = RegularPioneersVideoShowings = 0;
            RegularPioneersHours = 0;
            RegularPioneersReturnVisits = RegularPioneersBibleStudies = 0;

            // Special Pioneers
            SpecialPioneersList = SpecialPioneersPlacementsList = SpecialPioneersVideosList = SpecialPioneersHoursList = SpecialPioneersRVList = SpecialPioneersBSList = "";
            // The special pioneer reset raises no Total notifications, matching their setters.
            SpecialPioneersCount = SpecialPioneersPlacements = SpecialPioneersVideoShowings = 0;
            SpecialPioneersHours = 0;
            SpecialPioneersReturnVisits = SpecialPioneersBibleStudies = 0;

            // Reports to Branch
            ReportsToBranchList = ReportsToBranchPlacementsList = ReportsToBranchVideosList = ReportsToBranchHoursList = ReportsToBranchRVList = ReportsToBranchBSList = "";
            // Reports-to-branch reset, with the same shape and likewise no Total notifications.
            ReportsToBranchCount = ReportsToBranchPlacements = ReportsToBranchVideoShowings = 0;
            ReportsToBranchHours = 0;
            ReportsToBranchReturnVisits = ReportsToBranchBibleStudies = 0;

            // Congregation
            ActivePublishers = 0;
            IrregularPublishers = 0;
            InactivePublishers = 0;
            // NewInactivePublishersList and ReactivatedPublishersList are each reset next to their
            // counts.
            NewInactivePublishersList = empty;
            NewInactivePublishersCount = 0;
            ReactivatedPublishersList = empty;
            ReactivatedPublishersCount = 0;
            // The chain sets MS first, then Elders, then UnbaptisedPublishers, each through its
            // own setter.
            UnbaptisedPublishers = Elders = this.MS = 0;
            // Baptised is reset along with the remaining congregation figures.
            FSGroups = Baptised = Disfellowshipped = AverageWeekendMeetingAttendance = 0;
        }
    }
}
