/*
 * Plain data record of device, program and congregation details plus flags named after features
 * and reports, with no behaviour of its own; whatever builds it fills the public fields directly.
 */
using System;

namespace JW_Scheduler
{
    /// <summary>
    /// Members are public fields rather than properties, so code that reflects only over properties
    /// will not see them.
    /// </summary>
    public class DiagnosticsReport
    {
        //Device Info
        public string GUID;
        public string Country;
        public string Manufacturer;
        public string Model;

        //Program Info
        public string ProgramLanguage;
        public string ProgramVersion;
        public int ProgramBuild;
        public string ProgramStatus;

        //Congregation
        public string CongregationID;
        public string CongregationLanguage;
        public bool SharingEnabled;
        public string SharingRegion;
        public bool PSSharingEnabled;
        public bool AppEnabled;
        public bool AllowAppSubmitReport;
        public bool AppShowAllowDataProcessingMessage;
        public bool AppShowFieldServiceGroup;
        public bool AppShowPublishersContactInformation;
        public bool AppShowFieldServiceHistory;
        public bool AppAllowAwayPeriods;
        public bool AppAllowTerritoryAssignments;
        public bool SendFieldServiceAssignments;
        public bool AppShowCLMTimingOnSchedule;
        public bool AppShowContactDetailsOnCLM;
        public bool PasswordProtected;
        public bool ReceiveBetaUpdates;
        public string Theme;
        /// <summary>
        /// SharedPersons is a plain int and reads 0 when unset, whereas ConnectedAppPersons is
        /// nullable, so an unset count stays null and can be told apart from zero.
        /// </summary>
        public int SharedPersons;
        public int? ConnectedAppPersons;
        public int CustomTemplates;
        public int CustomEmailTemplates;
        /// <summary>
        /// The import flags and ImportedDate are nullable, so when they are not set they stay null
        /// instead of reading false or a default date.
        /// </summary>
        public bool? ImportedFromKHS;
        public bool? ImportedFromCLMExplorer;
        public bool? ImportedFromTSWin;
        public bool? ImportedFromHourglass;
        public DateTime? ImportedDate;

        //Settings
        public bool? CongregationEvents;
        public bool? CongregationAnnouncements;
        public bool? CongregationDocuments;
        public bool? Groups;
        public bool? MeetingAttendanceRecords;
        public bool? PublicSpeakers;
        public bool? PublisherReports;
        public bool? EmergencyContacts;
        public bool? CLMAssignments;
        public bool? PTLocal;
        public bool? PTAway;
        public bool? FieldServiceMeeting;
        public bool? Duties;
        public bool? Cleaning;
        public bool? GardenCare;
        public bool? COVisitActivity;

        //Email
        public bool? EmailedReports;
        public bool? WeeklyOverview;
        public bool? CongregationResponsibilities;
        public bool? CongregationSummary;
        public bool? S88MeetingAttendanceRecord;
        public bool? Pioneers;
        public bool? RegularPioneerHours;
        public bool? FieldServiceGroups;
        public bool? OtherGroups;
        public bool? Baptised1Year;
        public bool? LiteratureRequests;
        public bool? CongregationFieldServiceSummary;
        public bool? CongregationFieldServiceTotals;
        public bool? PublishersFieldServiceSummary;
        public bool? PublishersFieldServiceDetailed;
        public bool? JWOrgSummary;
        public bool? GroupFieldServiceReportsCollection;
        public bool? MissingReports;
        public bool? MissingAndZeroHourReportsHistory;
        public bool? AppPersons;

        /// <summary>
        /// LifeAndMinistryScheduleType is the only string in this run of output flags; when unset
        /// it is null.
        /// </summary>
        public bool? LifeAndMinistrySchedule;
        public string LifeAndMinistryScheduleType;
        public bool? ChairmanOutline;
        public bool? AssignmentSlips;
        public bool? SchoolWorksheets;
        public bool? CongregationResponsibilitiesByPerson;
        public bool? CLMAssignmentsByPerson;
        public bool? SchoolUsageHistory;
        public bool? NonSchoolUsageHistory;
        
        public bool? PublicTalkSchedule;
        public bool? PublicTalkAssignments;
        public bool? AwayPublicTalksList;
        public bool? PublicSpeakersList;
        public bool? UpcomingPublicSpeakers;
        public bool? VisitingSpeakerInvitations;
        public bool? PublicTalkHistory;
        public bool? PublicSpeakersExchangeSummary;
        public bool? PublicSpeakersExchangeHistory;

        public bool? DutiesSchedule;
        public bool? CleaningSchedule;
        public bool? GardenCareSchedule;
        public bool? MaintenanceCalendar;
        public bool? MaintenanceScheduleYearly;
        public bool? MaintenanceScheduleMonthly;
        public bool? MaintenanceDutiesByPerson;
        
        /// <summary>
        /// From here to the end of the class, the remaining groups follow the same pattern: each
        /// output is one bool? field with no link in this class to the matching setting above, so
        /// nothing here keeps a flag consistent with whether its feature is enabled.
        /// </summary>
        public bool? Persons;
        public bool? PersonContactInformation;
        public bool? PersonDetailedInformation;
        public bool? PersonInformationCheck;
        public bool? PersonsSpiritualSummary;

        public bool? EmergencyContactList;
        public bool? EmergencyContactListCondensed;

        public bool? S10CongregationAnalysisReport;
        public bool? S21PublisherCards;
        public bool? S21PublisherCardsForCO;

        public bool? PersonsNoReport;
        public bool? AssignmentsByPerson;
        public bool? DutiesPersonList;
        public bool? WeekendAssignmentsPersonList;

        public bool? FieldServiceSchedule;

        public bool? PublicWitnessingSchedule;

        public bool? TerritoryAssignmentRecords;
        public bool? TerritoriesAssigned;
        public bool? TerritoryCoverage;
        public bool? TerritoryCards;
        public bool? FieldServiceAssignmentsPersonList;

        public bool? CircuitOverseerReport;
        public bool? COVisitSchedule;
        public bool? CODetailsHostShepherdingMeals;
        public bool? COListScheduledFieldMinistry;

    }
}
