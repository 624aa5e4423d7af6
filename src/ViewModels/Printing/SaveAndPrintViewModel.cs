/*
 * Holds the choices made on a save-and-print screen and derives from them which options the screen
 * should offer. The choices cover the report category, report type, template, years and months,
 * groups, territories and many include or exclude flags. Picking a category clears the report
 * type. Picking a type refreshes the year and month lists where the report needs them, refreshes
 * the view and picks a default template. Changing the template or turning off group separation can
 * clear SendIndividually. All lookups read the shared JWSchedulerDataObject, whose Settings also
 * stores the last category chosen so it is restored when the screen is rebuilt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using JW_Scheduler.DataConnection;
using JW_Scheduler.Models;
using static JW_Scheduler.UI_Objects.Enums;
using Google.Cloud.Firestore;
using System.Collections.ObjectModel;

namespace JW_Scheduler.ViewModels.Printing
{
    internal partial class SaveAndPrintViewModel : MicroMvvm.ObservableObject
    {
        /// <summary>
        /// Built in the constructor from the same JWSchedulerDataObject. It is assigned after the
        /// category index is restored, so anything the category setter reaches runs while this
        /// field and _chartGenerator are still null.
        /// </summary>
        readonly FileWriter FileWriter;
        readonly ChartGenerator _chartGenerator;
        private bool _isProcessing;
        private int _selectedLanguageGroupIndex;
        private int _selectedTerritoryTypeIndex;
        private int _selectedReportCategoryIndex;
        private ReportTypes _selectedReportType;
        /// <summary>
        /// Starts as an empty string so IsProcessingName begins false.
        /// </summary>
        private string _processingName = "";
        /// <summary>
        /// Always replaced as a whole by SetTerritoriesList, never edited in place, so the
        /// TerritoriesList setter's reference check sees every refresh.
        /// </summary>
        private List<Territory> _territoriesList = new List<Territory>();
        private bool _includeGraphs = true;
        private bool _includeFieldService = true;
        private bool _includeFieldServiceMeetings = true;
        private bool _separateByGroup;
        private bool _groupByFamily = true;
        private bool _sendIndividually;
        private Template _selectedTemplate;
        private int _selectedGroupIndex;
        private Year _selectedYear;
        private Month _selectedMonth;
        private Month _selectedStartMonth;
        private Month _selectedEndMonth;
        private int _selectedCongregationFieldServiceTotalsGroupIndex;
        /// <summary>
        /// "ALL" is the starting value for the public speaker congregation filter, before any
        /// single congregation ID is chosen.
        /// </summary>
        private string _selectedPublicSpeakerCongregationID = "ALL";
        private EmailAttachment _attachment;
        private ObservableCollection<Year> _yearsList = new ObservableCollection<Year>();
        private ObservableCollection<Month> _monthsList = new ObservableCollection<Month>();
        private ObservableCollection<Week> _weeks = new ObservableCollection<Week>();
        private bool _newEmail = false;
        private int _selectedSlipOption = 0;
        /// <summary>
        /// Stored as an int index and started at the Hours member of
        /// PublishersFieldServiceDetailedTypes, cast to its numeric value.
        /// </summary>
        private int _selectedPublishersFieldServiceDetailedType = (int)PublishersFieldServiceDetailedTypes.Hours;
        private int _selectedNameFormatIndex;
        private int _selectedFileFormatIndex;
        private CongregationEvent _nextCOVisit;

        /// <summary>
        /// These auto-properties raise no PropertyChanged, so a binding only sees a change made
        /// through the binding itself. Each one starts true.
        /// </summary>
        public bool UseShortDateFormat { get; set; } = true;
        public bool IncludeTotals { get; set; } = true;
        public bool IncludeHospitality { get; set; } = true;
        public bool IncludeAwaySpeakers { get; set; } = true;
        public bool IncludeZoomDetails { get; set; } = true;
        public bool IncludePrivilegeTags { get; set; } = true;
        public bool IncludeSpiritual { get; set; } = true;
        public bool IncludeAssign { get; set; } = true;
        public bool OneFilePerGroup { get; set; } = true;
        public bool ShowOutlineNumbers { get; set; } = true;
        public bool IncludeGroupResponsibilities { get; set; } = true;
        public bool IncludeOtherSpeakers { get; set; } = true;
        public bool IncludeTerritoryCardsQRCode { get; set; } = true;
        public bool IncludeTerritoryCardsNotes1 { get; set; } = true;
        public bool IncludeTerritoryCardsNotes2 { get; set; } = true;

        /// <summary>
        /// Restores the last report category from Settings before building the writer and chart
        /// generator, then fills the territory list for the type at index 0.
        /// </summary>
        public SaveAndPrintViewModel(JWSchedulerDataObject jwSchedulerDataObject)
        {
            JWSchedulerDataObject = jwSchedulerDataObject;
            // Goes through the setter, which only runs its body when the stored value differs from
            // the field's starting 0. With category 0 stored, no reset, UpdateView or
            // SetNextCOVisit happens here. With the CO category stored, SetNextCOVisit runs at
            // construction.
            SelectedReportCategoryIndex = JWSchedulerDataObject.Settings.LastReportCategory;
            FileWriter = new FileWriter(JWSchedulerDataObject);
            _chartGenerator = new ChartGenerator(JWSchedulerDataObject);
            // Needs JWSchedulerDataObject, which is assigned above, because the filter reads
            // TerritoryTypesListWithNone through SelectedTerritoryType.
            SetTerritoriesList();
        }

        public bool IsProcessing
        {
            get { return _isProcessing; }
            set
            {
                if (_isProcessing != value)
                {
                    _isProcessing = value;
                    RaisePropertyChanged(nameof(IsProcessing));
                }
            }
        }

        /// <summary>
        /// A change also raises IsProcessingName, because that flag is computed from this string
        /// and has no setter of its own.
        /// </summary>
        public string ProcessingName
        {
            get { return _processingName; }
            set
            {
                if (_processingName != value)
                {
                    _processingName = value;
                    RaisePropertyChanged(nameof(ProcessingName));
                    RaisePropertyChanged(nameof(IsProcessingName));
                }
            }
        }

        /// <summary>
        /// True for any non-empty name. For example, setting "" hides the name and any other text
        /// shows it.
        /// </summary>
        public bool IsProcessingName
        {
            get { return ProcessingName != ""; }
        }

        /// <summary>
        /// Each report type is checked against the language-group flag for the meeting it covers.
        /// S88 uses HasLanguageGroups. WeeklyOverview accepts either the midweek or the weekend
        /// flag. The midweek schedule, chairman outline, slips and worksheets need the midweek
        /// flag, and PublicTalkSchedule needs the weekend flag.
        /// </summary>
        public bool CanSelectLanguageGroup
        {
            get
            {
                if ((JWSchedulerDataObject.HasLanguageGroups && SelectedReportType == ReportTypes.S88MeetingAttendanceRecord) ||
                    ((JWSchedulerDataObject.HasLanguageGroupsMidweekMeeting || JWSchedulerDataObject.HasLanguageGroupsWeekendMeeting) && SelectedReportType == ReportTypes.WeeklyOverview) ||
                    (JWSchedulerDataObject.HasLanguageGroupsMidweekMeeting && (SelectedReportType == ReportTypes.LifeAndMinistrySchedule || SelectedReportType == ReportTypes.ChairmanOutline ||
                    SelectedReportType == ReportTypes.AssignmentSlips || SelectedReportType == ReportTypes.SchoolWorksheets)) ||
                    (JWSchedulerDataObject.HasLanguageGroupsWeekendMeeting && SelectedReportType == ReportTypes.PublicTalkSchedule))
                {
                    return true;
                }
                return false;
            }
        }

        public int SelectedLanguageGroupIndex
        {
            get { return _selectedLanguageGroupIndex; }
            set
            {
                if (_selectedLanguageGroupIndex != value)
                {
                    _selectedLanguageGroupIndex = value;
                    RaisePropertyChanged(nameof(SelectedLanguageGroupIndex));
                    RaisePropertyChanged(nameof(SelectedLanguageGroup));
                }
            }
        }

        /// <summary>
        /// Looked up by position in LanguageGroupsAll. An index past the end yields the type's
        /// default value instead of throwing.
        /// </summary>
        public OtherGroup SelectedLanguageGroup
        {
            get { return JWSchedulerDataObject.LanguageGroupsAll.ElementAtOrDefault(SelectedLanguageGroupIndex); }
        }

        /// <summary>
        /// Because &amp;&amp; binds tighter than ||, this is true for any Persons-category type
        /// except WeekendAssignmentsPersonList, or for any listed type in any category. For
        /// example, S21PublisherCards enables person selection even outside the Persons category.
        /// </summary>
        public bool CanSelectPersons
        {
            get
            {
                if (SelectedReportCategory == ReportCategories.Persons &&
                    SelectedReportType != ReportTypes.WeekendAssignmentsPersonList ||
                    SelectedReportType == ReportTypes.S21PublisherCards ||
                    SelectedReportType == ReportTypes.PublishersFieldServiceSummary ||
                    SelectedReportType == ReportTypes.PublishersFieldServiceDetailed ||
                    SelectedReportType == ReportTypes.PersonContactInformation ||
                    SelectedReportType == ReportTypes.CongregationResponsibilitiesByPerson ||
                    SelectedReportType == ReportTypes.CLMAssignmentsByPerson ||
                    SelectedReportType == ReportTypes.EmergencyContactList)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Changing the index also rebuilds TerritoriesList, so the territory list always matches
        /// the selected type.
        /// </summary>
        public int SelectedTerritoryTypeIndex
        {
            get { return _selectedTerritoryTypeIndex; }
            set
            {
                if (_selectedTerritoryTypeIndex != value)
                {
                    _selectedTerritoryTypeIndex = value;
                    RaisePropertyChanged(nameof(SelectedTerritoryTypeIndex));
                    RaisePropertyChanged(nameof(SelectedTerritoryType));
                    SetTerritoriesList();
                }
            }
        }

        public TerritoryType SelectedTerritoryType
        {
            // Indexes the list that includes a "none" entry, so index 0 maps to whatever entry
            // that list holds first.
            get { return JWSchedulerDataObject.TerritoryTypesListWithNone.ElementAtOrDefault(SelectedTerritoryTypeIndex); }
        }

        public List<Territory> TerritoriesList
        {
            get { return _territoriesList; }
            // The check compares references, so a freshly built list raises a change even when it
            // holds the same territories.
            set
            {
                if (_territoriesList != value)
                {
                    _territoriesList = value;
                    RaisePropertyChanged(nameof(TerritoriesList));
                }
            }
        }

        private void SetTerritoriesList()
        {
            // Keeps only territories whose TypeID equals the ID of the selected territory type.
            TerritoriesList = JWSchedulerDataObject.TerritoriesList.Where(x => x.TypeID == SelectedTerritoryType.ID).ToList();
        }

        public bool IsReportSelected
        {
            get
            {
                return SelectedReportType != ReportTypes.NotSelected;
            }
        }

        /// <summary>
        /// Multiple years can be picked only for S21 publisher cards printed without graphs. Any
        /// other case, including S21 with graphs, allows a single year. IncludeGraphs raises this
        /// property when it changes.
        /// </summary>
        public SelectionMode SelectedServiceYearsSelectionMode
        {
            get
            {
                if (IncludeGraphs == false && SelectedReportType == ReportTypes.S21PublisherCards)
                {
                    return SelectionMode.Multiple;
                }
                return SelectionMode.Single;
            }
        }

        public bool IsWeeklyOverviewSelected
        {
            get { return SelectedReportType == ReportTypes.WeeklyOverview; }
        }

        /// <summary>
        /// Depends on IncludeFieldService as well as the report type. The IncludeFieldService
        /// setter raises it, but the report type setter does not do so directly.
        /// </summary>
        public bool IsWeeklyOverviewSelectedAndIncludeFSGroups
        {
            get { return SelectedReportType == ReportTypes.WeeklyOverview && IncludeFieldService; }
        }

        public bool IsFieldServiceGroupsSelected
        {
            get { return SelectedReportType == ReportTypes.FieldServiceGroups; }
        }

        public bool IsOtherGroupsSelected
        {
            get { return SelectedReportType == ReportTypes.OtherGroups; }
        }

        /// <summary>
        /// Raised by the IncludeFieldServiceMeetings setter for the same reason as the weekly
        /// overview flag above.
        /// </summary>
        public bool IsFSGroupsSelectedAndIncludeFSMeetings
        {
            get { return SelectedReportType == ReportTypes.FieldServiceGroups && IncludeFieldServiceMeetings; }
        }

        public bool IsS88MeetingAttendanceRecordSelected
        {
            get { return SelectedReportType == ReportTypes.S88MeetingAttendanceRecord; }
        }

        public bool IsTerritoryCoverageSelected
        {
            get { return SelectedReportType == ReportTypes.TerritoryCoverage; }
        }

        public bool IsTerritoryCardsSelected
        {
            get { return SelectedReportType == ReportTypes.TerritoryCards; }
        }

        public bool IsS21PublisherCardsSelected
        {
            get { return SelectedReportType == ReportTypes.S21PublisherCards; }
        }

        public bool IsCOPublisherCardsSelected
        {
            get { return SelectedReportType == ReportTypes.S21PublisherCardsForCO; }
        }

        public bool IsCongregationFieldServiceSummarySelected
        {
            get { return SelectedReportType == ReportTypes.CongregationFieldServiceSummary; }
        }

        public bool IsCongregationFieldServiceTotalsSelected
        {
            get { return SelectedReportType == ReportTypes.CongregationFieldServiceTotals; }
        }

        public bool IsMissingReportsSelected
        {
            get { return SelectedReportType == ReportTypes.MissingReports; }
        }

        public bool IsMissingAndZeroHourReportsHistorySelected
        {
            get { return SelectedReportType == ReportTypes.MissingAndZeroHourReportsHistory; }
        }

        public bool IsPublishersFieldServiceSummarySelected
        {
            get { return SelectedReportType == ReportTypes.PublishersFieldServiceSummary; }
        }

        public bool IsPublishersFieldServiceDetailedSelected
        {
            get { return SelectedReportType == ReportTypes.PublishersFieldServiceDetailed; }
        }

        /// <summary>
        /// Lists the report types for which the screen offers splitting the output by group.
        /// CanSendIndividually checks SeparateByGroup for some of these types.
        /// </summary>
        public bool CanSeparateByGroup
        {
            get
            {
                return SelectedReportType == ReportTypes.PublishersFieldServiceSummary ||
                    SelectedReportType == ReportTypes.PublishersFieldServiceDetailed ||
                    SelectedReportType == ReportTypes.PersonContactInformation ||
                    SelectedReportType == ReportTypes.EmergencyContactList ||
                    SelectedReportType == ReportTypes.EmergencyContactListCondensed ||
                    SelectedReportType == ReportTypes.PersonsSpiritualSummary ||
                    SelectedReportType == ReportTypes.PersonAwayPeriods ||
                    SelectedReportType == ReportTypes.AssignmentsByPerson ||
                    SelectedReportType == ReportTypes.PersonAwayPeriods ||
                    SelectedReportType == ReportTypes.AppPersons ||
                    SelectedReportType == ReportTypes.CLMAssignmentsByPerson;
            }
        }

        public bool IsPersonContactInformation
        {
            get { return SelectedReportType == ReportTypes.PersonContactInformation; }
        }

        public bool IsPersonDetailedInformationSelected
        {
            get { return SelectedReportType == ReportTypes.PersonDetailedInformation; }
        }

        public bool IsPersonsSpiritualSummary
        {
            get { return SelectedReportType == ReportTypes.PersonsSpiritualSummary; }
        }

        public bool IsEmergencyContactListCondensedSelected
        {
            get { return SelectedReportType == ReportTypes.EmergencyContactListCondensed; }
        }

        public bool IsPersonAwayPeriods
        {
            get { return SelectedReportType == ReportTypes.PersonAwayPeriods; }
        }

        public bool IsCongregationResponsibilitiesByPersonSelected
        {
            get { return SelectedReportType == ReportTypes.CongregationResponsibilitiesByPerson; }
        }

        public bool IsAssignmentSlipsSelected
        {
            get { return SelectedReportType == ReportTypes.AssignmentSlips; }
        }

        public bool IsPublicTalkScheduleSelected
        {
            get { return SelectedReportType == ReportTypes.PublicTalkSchedule; }
        }

        public bool IsPublicSpeakersListSelected
        {
            get { return SelectedReportType == ReportTypes.PublicSpeakersList; }
        }

        public bool IsUpcomingPublicSpeakersSelected
        {
            get { return SelectedReportType == ReportTypes.UpcomingPublicSpeakers; }
        }

        public bool IsVisitingSpeakerInvitationsSelected
        {
            get { return SelectedReportType == ReportTypes.VisitingSpeakerInvitations; }
        }

        public bool IsPublicSpeakersExchangeHistorySelected
        {
            get { return SelectedReportType == ReportTypes.PublicSpeakersExchangeHistory; }
        }

        /// <summary>
        /// The three congregation filters are mutually exclusive. Which one shows depends on
        /// whether the report is the speakers list, the exchange history or the exchange summary.
        /// </summary>
        public bool ShowCongregationsFilter
        {
            get { return SelectedReportType == ReportTypes.PublicSpeakersList; }
        }

        public bool ShowCongregationsNoSelfFilter
        {
            get { return SelectedReportType == ReportTypes.PublicSpeakersExchangeHistory; }
        }

        public bool ShowCongregationsNoAllNoSelfFilter
        {
            get { return SelectedReportType == ReportTypes.PublicSpeakersExchangeSummary; }

        }

        public bool IsFieldServiceScheduleSelected
        {
            get { return SelectedReportType == ReportTypes.FieldServiceSchedule; }
        }

        public bool IsDutiesScheduleSelected
        {
            get { return SelectedReportType == ReportTypes.DutiesSchedule; }
        }

        public bool IsCleaningScheduleSelected
        {
            get { return SelectedReportType == ReportTypes.CleaningSchedule; }
        }

        public bool IsCircuitOverseerVisitScheduleSelected
        {
            get { return SelectedReportType == ReportTypes.CircuitOverseerVisitSchedule; }
        }

        public bool IsEmergencyContactListSelected
        {
            get { return SelectedReportType == ReportTypes.EmergencyContactList; }
        }

        public bool IsPersonListSelected
        {
            get { return SelectedReportType == ReportTypes.PersonList; }
        }

        /// <summary>
        /// Only the CO category can show this, and only when NextCOVisit is null. That value is
        /// refreshed by SetNextCOVisit when the CO category is chosen.
        /// </summary>
        public bool ShowNoNextCOVisit
        {
            get { return SelectedReportCategory == ReportCategories.CO && NextCOVisit == null; }
        }

        /// <summary>
        /// Most listed types allow individual sending on their own. EmergencyContactList,
        /// PersonsSpiritualSummary and AppPersons also need SeparateByGroup set. AssignmentSlips
        /// needs a template whose FilePath has no "_4". For example, a slips template whose path
        /// contains "_4" makes this false.
        /// </summary>
        public bool CanSendIndividually
        {
            get
            {
                if (SelectedReportType == ReportTypes.TerritoriesAssigned ||
                    SelectedReportType == ReportTypes.PublishersFieldServiceSummary ||
                    SelectedReportType == ReportTypes.PublishersFieldServiceDetailed ||
                    SelectedReportType == ReportTypes.GroupFieldServiceReportsCollection ||
                    SelectedReportType == ReportTypes.S21PublisherCards ||
                    SelectedReportType == ReportTypes.MissingReports ||
                    SelectedReportType == ReportTypes.MissingAndZeroHourReportsHistory ||
                    SelectedReportType == ReportTypes.PersonInformationCheck ||
                    SelectedReportType == ReportTypes.PersonContactInformation ||
                    SelectedReportType == ReportTypes.PersonAwayPeriods ||
                    SelectedReportType == ReportTypes.ChairmanOutline ||
                    SelectedReportType == ReportTypes.SchoolWorksheets ||
                    SelectedReportType == ReportTypes.PublicTalkAssignments ||
                    SelectedReportType == ReportTypes.VisitingSpeakerInvitations ||
                    ((SelectedReportType == ReportTypes.EmergencyContactList ||
                    SelectedReportType == ReportTypes.PersonsSpiritualSummary ||
                    SelectedReportType == ReportTypes.AppPersons) &&
                    SeparateByGroup == true) ||
                    (SelectedReportType == ReportTypes.AssignmentSlips && SelectedTemplate != null && !SelectedTemplate.FilePath.Contains("_4")))
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// The setter runs its steps in a set order. It stores the index in Settings, clears the
        /// report type, raises notifications and refreshes the view. Only then does it load the
        /// next CO visit for the CO category.
        /// </summary>
        public int SelectedReportCategoryIndex
        {
            get { return _selectedReportCategoryIndex; }
            set
            {
                if (_selectedReportCategoryIndex != value)
                {
                    _selectedReportCategoryIndex = value;
                    JWSchedulerDataObject.Settings.LastReportCategory = value;
                    // Clearing the type runs that setter's own refresh, so a stale type from the
                    // previous category is never shown under the new one.
                    SelectedReportType = ReportTypes.NotSelected; 
                    RaisePropertyChanged(nameof(SelectedReportCategoryIndex));
                    RaisePropertyChanged(nameof(SelectedReportCategory));
                    UpdateView();
                    if (value == (int)ReportCategories.CO)
                    {
                        SetNextCOVisit();
                    }
                }
            }
        }

        /// <summary>
        /// A plain cast, so the position of each entry in the category list must match the numeric
        /// values of ReportCategories.
        /// </summary>
        public ReportCategories SelectedReportCategory
        {
            get { return (ReportCategories)SelectedReportCategoryIndex; }
        }

        public ReportTypes SelectedReportType
        {
            get { return _selectedReportType; }
            // Years and months are refreshed before UpdateView, so the view reads the lists built
            // for the new type. The default template is picked afterwards, and its setter calls
            // UpdateView again.
            set
            {
                if (_selectedReportType != value)
                {
                    _selectedReportType = value;
                    if (ReportNeedsYears)
                    {
                        SetYears();
                    }
                    // One month list serves both single-month and multi-month reports.
                    if (ReportNeedsMonth || ReportNeedsMultipleMonths)
                    {
                        SetMonths();
                    }
                    UpdateView();
                    // Assigning through the setter also applies the "_4" rule, which can clear
                    // SendIndividually for the new type's default template.
                    SelectedTemplate = GetDefaultTemplate();
                    RaisePropertyChanged(nameof(ReportViewAccess));
                }
            }
        }

        public bool IncludeGraphs
        {
            get { return _includeGraphs; }
            // Also raises SelectedServiceYearsSelectionMode, because S21 publisher cards switch
            // between single and multiple year picking on this flag.
            set
            {
                if (_includeGraphs != value)
                {
                    _includeGraphs = value;
                    RaisePropertyChanged(nameof(IncludeGraphs));
                    RaisePropertyChanged(nameof(SelectedServiceYearsSelectionMode));
                }
            }
        }

        public bool IncludeFieldService
        {
            get { return _includeFieldService; }
            set
            {
                if (_includeFieldService != value)
                {
                    _includeFieldService = value;
                    RaisePropertyChanged(nameof(IncludeFieldService));
                    RaisePropertyChanged(nameof(IsWeeklyOverviewSelectedAndIncludeFSGroups));
                }
            }
        }

        public bool IncludeFieldServiceMeetings
        {
            get { return _includeFieldServiceMeetings; }
            set
            {
                if (_includeFieldServiceMeetings != value)
                {
                    _includeFieldServiceMeetings = value;
                    RaisePropertyChanged(nameof(IncludeFieldServiceMeetings));
                    RaisePropertyChanged(nameof(IsFSGroupsSelectedAndIncludeFSMeetings));
                }
            }
        }

        public bool GroupByFamily
        {
            get { return _groupByFamily; }
            set
            {
                if (_groupByFamily != value)
                {
                    _groupByFamily = value;
                    RaisePropertyChanged(nameof(GroupByFamily));
                }
            }
        }

        /// <summary>
        /// These options raise no change notification, so no derived property depends on them.
        /// </summary>
        public bool IncludeAverages { get; set; }
        public bool IncludeInactive { get; set; }
        public bool ShowUnassigned { get; set; }
        public bool ShowFamilyHeadsOnly { get; set; }
        public bool IncludeChildren { get; set; }
        public bool IncludeCLMStudents { get; set; }
        public bool IncludeCleaningDescription { get; set; }
        public bool IncludeAddresses { get; set; }
        public bool FutureDatesOnly { get; set; }
        public bool ShowFirstEmergencyContactOnly { get; set; }
        public bool ShowContactDetails { get; set; }
        public bool IncludeLocalSpeakers { get; set; }
        public bool VisitingSpeakersOnly { get; set; }


        public bool SeparateByGroup
        {
            get { return _separateByGroup; }
            // Turning separation off also clears SendIndividually, because some report types allow
            // individual sending only when the output is separated by group.
            set
            {
                if (_separateByGroup != value)
                {
                    _separateByGroup = value;
                    if (!value)
                    {
                        SendIndividually = false;
                    }
                    RaisePropertyChanged(nameof(SeparateByGroup));
                    // Raised on every change because CanSendIndividually reads SeparateByGroup but
                    // has no setter of its own to notify from.
                    RaisePropertyChanged(nameof(CanSendIndividually));
                }
            }
        }

        public string IncludeTerritoryCardsNotes1Text
        {
            // Builds a checkbox label from the UI word for "include", a space and the
            // congregation's custom name for the first notes field.
            get { return JWSchedulerDataObject.ProgramUI.Include + JWSchedulerDataObject.ProgramUI.SPACECHAR + JWSchedulerDataObject.Congregation.CustomTerritoryNotes1; }
        }

        public string IncludeTerritoryCardsNotes2Text
        {
            get { return JWSchedulerDataObject.ProgramUI.Include + JWSchedulerDataObject.ProgramUI.SPACECHAR + JWSchedulerDataObject.Congregation.CustomTerritoryNotes2; }
        }

        public string SelectedPublicSpeakerCongregationID
        {
            get { return _selectedPublicSpeakerCongregationID; }
            set
            {
                if (_selectedPublicSpeakerCongregationID != value)
                {
                    _selectedPublicSpeakerCongregationID = value;
                    RaisePropertyChanged(nameof(SelectedPublicSpeakerCongregationID));
                }
            }
        }

        public bool SendIndividually
        {
            get { return _sendIndividually; }
            set
            {
                if (_sendIndividually != value)
                {
                    _sendIndividually = value;
                    RaisePropertyChanged(nameof(SendIndividually));
                }
            }
        }

        /// <summary>
        /// Templates are matched by comparing their Type string with the report type's enum name.
        /// CO publisher cards reuse the S21PublisherCards templates. Each read returns a new
        /// filtered list.
        /// </summary>
        public List<Template> TemplatesAvailable
        {
            get
            {
                if (SelectedReportType == ReportTypes.S21PublisherCardsForCO)
                {
                    return JWSchedulerDataObject.Templates.Where(x => x.Type == ReportTypes.S21PublisherCards.ToString()).ToList();
                }
                else
                {
                    return JWSchedulerDataObject.Templates.Where(x => x.Type == SelectedReportType.ToString()).ToList();
                }
            }
        }

        public Template SelectedTemplate
        {
            get { return _selectedTemplate; }
            set
            {
                if (_selectedTemplate != value)
                {
                    _selectedTemplate = value;
                    RaisePropertyChanged(nameof(SelectedTemplate));
                    // A template path containing "_4" forces SendIndividually off. This matches
                    // the AssignmentSlips rule in CanSendIndividually.
                    if (SelectedTemplate != null && SelectedTemplate.FilePath.Contains("_4"))
                    {
                        SendIndividually = false;
                    }
                    UpdateView();
                }
            }
        }

        public int SelectedGroupIndex
        {
            get { return _selectedGroupIndex; }
            set
            {
                if (_selectedGroupIndex != value)
                {
                    _selectedGroupIndex = value;
                    RaisePropertyChanged(nameof(SelectedGroupIndex));
                    RaisePropertyChanged(nameof(SelectedFieldServiceGroup));
                }
            }
        }

        /// <summary>
        /// If the index is out of range or the entry is null, this returns a new group with ID 0.
        /// Each such read creates a fresh object, so callers should compare by ID, not by
        /// reference.
        /// </summary>
        public FieldServiceGroup SelectedFieldServiceGroup
        {
            get
            {
                if (JWSchedulerDataObject.FieldServiceGroupsListWithAll.ElementAtOrDefault(SelectedGroupIndex) == null)
                {
                    return new FieldServiceGroup() { ID = 0 };
                }
                return JWSchedulerDataObject.FieldServiceGroupsListWithAll[SelectedGroupIndex];
            }
        }

        public JWSchedulerDataObject JWSchedulerDataObject { get; }

        /// <summary>
        /// The report type setter reads this to decide whether to rebuild the year list. A type
        /// added here gets fresh years each time it is selected.
        /// </summary>
        public bool ReportNeedsYears
        {
            get
            {
                return SelectedReportType == ReportTypes.S10CongregationAnalysisReport || SelectedReportType == ReportTypes.RegularPioneerHours ||
                    SelectedReportType == ReportTypes.S88MeetingAttendanceRecord || SelectedReportType == ReportTypes.S21PublisherCards ||
                    SelectedReportType == ReportTypes.TerritoryAssignmentRecords || SelectedReportType == ReportTypes.MaintenanceCalendar ||
                    SelectedReportType == ReportTypes.MaintenanceScheduleYearly;
            }
        }

        /// <summary>
        /// Read by the report type setter together with ReportNeedsMultipleMonths. Either flag
        /// being true rebuilds the month list before the view updates.
        /// </summary>
        public bool ReportNeedsMonth
        {
            get
            {
                return SelectedReportType == ReportTypes.WeeklyOverview || SelectedReportType == ReportTypes.CongregationSummary ||
                    SelectedReportType == ReportTypes.LifeAndMinistrySchedule || SelectedReportType == ReportTypes.ChairmanOutline ||
                    SelectedReportType == ReportTypes.CongregationFieldServiceSummary || SelectedReportType == ReportTypes.PublishersFieldServiceDetailed ||
                    SelectedReportType == ReportTypes.PersonsNoReport || SelectedReportType == ReportTypes.JWOrgSummary ||
                    SelectedReportType == ReportTypes.MissingAndZeroHourReportsHistory || SelectedReportType == ReportTypes.Pioneers ||
                    SelectedReportType == ReportTypes.MissingReports || SelectedReportType == ReportTypes.GroupFieldServiceReportsCollection ||
                    SelectedReportType == ReportTypes.MaintenanceScheduleMonthly || SelectedReportType == ReportTypes.AssignmentSlips ||
                    SelectedReportType == ReportTypes.SchoolWorksheets || SelectedReportType == ReportTypes.FieldServiceSchedule ||
                    SelectedReportType == ReportTypes.PublicWitnessingSchedule;
            }
        }
    }
}
