/*
 * Holds the period, file-format and option state that a save-and-print screen binds to, and
 * decides which kind of period the chosen report asks for and what access the current user has to
 * it. The report-kind flags and ReportViewAccess are worked out afresh from SelectedReportType on
 * every read and have no backing fields. Selection setters raise change notifications only when
 * the value really changes, and some cascade: a new SelectedMonth calls SetWeeks, a new
 * SelectedStartMonth re-announces EndMonthsList, and a new file-format index also announces
 * SelectedFileFormat. SetYears refills YearsList in place, so that collection must already exist
 * before it runs.
 */
using JW_Scheduler.Models;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using MicroMvvm;
using static JW_Scheduler.UI_Objects.Enums;
using static JW_Scheduler.UI_Objects.ProgramConstants;

namespace JW_Scheduler.ViewModels.Printing
{
    partial class SaveAndPrintViewModel : ObservableObject
    {
        /// <summary>
        /// True for thirteen multi-month report types; none of the setters in this class raise a
        /// notification for it, so a binding sees a new value only when a notification for it is
        /// raised.
        /// </summary>
        public bool ReportNeedsMultipleMonths
        {
            get
            {
                // The three report-kind sets are disjoint, so at most one of
                // ReportNeedsMultipleMonths, ReportNeedsWeeks and ReportNeedsTerritories is true.
                // For example, CircuitOverseerReport is true here and false in the other two. A
                // report type in none of the sets makes all three false.
                return SelectedReportType == ReportTypes.PublishersFieldServiceSummary ||
                    SelectedReportType == ReportTypes.CongregationFieldServiceTotals ||
                    SelectedReportType == ReportTypes.SchoolUsageHistory ||
                    SelectedReportType == ReportTypes.NonSchoolUsageHistory ||
                    SelectedReportType == ReportTypes.PublicTalkSchedule ||
                    SelectedReportType == ReportTypes.PublicTalkAssignments ||
                    SelectedReportType == ReportTypes.UpcomingPublicSpeakers ||
                    SelectedReportType == ReportTypes.VisitingSpeakerInvitations ||
                    SelectedReportType == ReportTypes.DutiesSchedule ||
                    SelectedReportType == ReportTypes.CleaningSchedule ||
                    SelectedReportType == ReportTypes.GardenCareSchedule ||
                    SelectedReportType == ReportTypes.MaintenanceDutiesByPerson ||
                    SelectedReportType == ReportTypes.CircuitOverseerReport;
            }
        }
        public bool ReportNeedsWeeks
        {
            get
            {
                // Seven week-based report types; WeeklyOverview is true here and false in
                // ReportNeedsMultipleMonths.
                return SelectedReportType == ReportTypes.WeeklyOverview ||
                    SelectedReportType == ReportTypes.LifeAndMinistrySchedule ||
                    SelectedReportType == ReportTypes.ChairmanOutline ||
                    SelectedReportType == ReportTypes.AssignmentSlips ||
                    SelectedReportType == ReportTypes.SchoolWorksheets ||
                    SelectedReportType == ReportTypes.FieldServiceSchedule ||
                    SelectedReportType == ReportTypes.PublicWitnessingSchedule;
            }
        }
        public bool ReportNeedsTerritories
        {
            get
            {
                // Only territory cards pick territories rather than a date period.
                return SelectedReportType == ReportTypes.TerritoryCards;
            }
        }

        #region ComboBox Items

        /// <summary>
        /// The setter notifies only when a different collection instance is assigned. SetYears
        /// changes the existing collection in place, so bound views learn of that through the
        /// collection's own change events.
        /// </summary>
        public ObservableCollection<Year> YearsList
        {
            get { return _yearsList; }
            set
            {
                if (_yearsList != value)
                {
                    _yearsList = value;
                    RaisePropertyChanged(nameof(YearsList));
                }
            }
        }
        public Year SelectedYear
        {
            get { return _selectedYear; }
            set
            {
                if (_selectedYear != value)
                {
                    _selectedYear = value;
                    RaisePropertyChanged(nameof(SelectedYear));
                }
            }
        }


        public ObservableCollection<Month> MonthsList
        {
            get { return _monthsList; }
            set
            {
                if (_monthsList != value)
                {
                    _monthsList = value;
                    RaisePropertyChanged(nameof(MonthsList));
                }
            }
        }
        /// <summary>
        /// Builds a new list on each read, sorted by Month.Date, so MonthsList must be non-null
        /// before this is read. The MonthsList setter announces only MonthsList, so a binding to
        /// this list re-reads it only when StartMonthsList itself is announced.
        /// </summary>
        public List<Month> StartMonthsList
        {
            get
            {
                return MonthsList.OrderBy(x => x.Date).ToList();
            }
        }

        /// <summary>
        /// Returns an empty list until a start month is chosen, so the end-month choice stays blank
        /// until then. The start month itself is included: with January to December loaded and
        /// March as the start, the result is March to December in date order.
        /// </summary>
        public List<Month> EndMonthsList
        {
            get
            {
                if (SelectedStartMonth == null)
                {
                    return new List<Month>();
                }
                // Compares calendar dates only, ignoring time of day, so a start month whose Date
                // carries a time still matches its own entry.
                return StartMonthsList.Where(x => x.Date.Date >= SelectedStartMonth.Date.Date).ToList();
            }
        }

        public ObservableCollection<Week> Weeks
        {
            get { return _weeks; }
            set
            {
                if (_weeks != value)
                {
                    _weeks = value;
                    RaisePropertyChanged(nameof(Weeks));
                }
            }
        }
        /// <summary>
        /// SetWeeks runs after the notification and only on a real change; assigning the same month
        /// again does not call it.
        /// </summary>
        public Month SelectedMonth
        {
            get { return _selectedMonth; }
            set
            {
                if (_selectedMonth != value)
                {
                    _selectedMonth = value;
                    RaisePropertyChanged(nameof(SelectedMonth));

                    // Runs after _selectedMonth is stored, so SetWeeks reads the newly chosen
                    // month.
                    SetWeeks();
                }
            }
        }
        /// <summary>
        /// Changing the start month re-announces EndMonthsList so the end choices are filtered
        /// again. SelectedEndMonth is left as it is, so an end month earlier than the new start can
        /// remain selected while no longer appearing in EndMonthsList.
        /// </summary>
        public Month SelectedStartMonth
        {
            get { return _selectedStartMonth; }
            set
            {
                if (_selectedStartMonth != value)
                {
                    _selectedStartMonth = value;
                    RaisePropertyChanged(nameof(SelectedStartMonth));
                    // EndMonthsList has no setter, so this notification is the only thing here
                    // that makes bound views re-read it.
                    RaisePropertyChanged(nameof(EndMonthsList));
                }
            }
        }
        public Month SelectedEndMonth
        {
            get { return _selectedEndMonth; }
            set
            {
                if (_selectedEndMonth != value)
                {
                    _selectedEndMonth = value;
                    RaisePropertyChanged(nameof(SelectedEndMonth));
                }
            }
        }


        /// <summary>
        /// Stored as a plain index from the bound list; no range check is made here.
        /// </summary>
        public int SelectedCongregationFieldServiceTotalsGroupIndex
        {
            get { return _selectedCongregationFieldServiceTotalsGroupIndex; }
            set
            {
                if (_selectedCongregationFieldServiceTotalsGroupIndex != value)
                {
                    _selectedCongregationFieldServiceTotalsGroupIndex = value;
                    RaisePropertyChanged(nameof(SelectedCongregationFieldServiceTotalsGroupIndex));
                }
            }
        }

        public EmailAttachment Attachment 
        {
            get { return _attachment; }
            set
            {
                if (_attachment != value)
                {
                    _attachment = value;
                    RaisePropertyChanged(nameof(Attachment));
                }
            }
        }

        /// <summary>
        /// Unlike the other options, this auto-property raises no change notification, so a value
        /// set in code is not pushed to bound controls.
        /// </summary>
        public EmailSpecialFilterTypes EmailSpecialFilter { get; set; }

        public bool NewEmail
        {
            get { return _newEmail; }
            set
            {
                if (_newEmail != value)
                {
                    _newEmail = value;
                    RaisePropertyChanged(nameof(NewEmail));
                }
            }
        }

        /// <summary>
        /// Stored as a plain int index with no range check; nothing here maps it to a named value.
        /// </summary>
        public int SelectedPublishersFieldServiceDetailedType
        {
            get { return _selectedPublishersFieldServiceDetailedType; }
            set
            {
                if (_selectedPublishersFieldServiceDetailedType != value)
                {
                    _selectedPublishersFieldServiceDetailedType = value;
                    RaisePropertyChanged(nameof(SelectedPublishersFieldServiceDetailedType));
                }
            }
        }

        public int SelectedSlipOption
        {
            get { return _selectedSlipOption; }
            set
            {
                if (_selectedSlipOption != value)
                {
                    _selectedSlipOption = value;
                    RaisePropertyChanged(nameof(SelectedSlipOption));
                }
            }
        }

        public int SelectedNameFormatIndex
        {
            get { return _selectedNameFormatIndex; }
            set
            {
                if (_selectedNameFormatIndex != value)
                {
                    _selectedNameFormatIndex = value;
                    RaisePropertyChanged(nameof(SelectedNameFormatIndex));
                }
            }
        }


        /// <summary>
        /// Both names are raised because SelectedFileFormat is derived from this index and has no
        /// setter of its own.
        /// </summary>
        public int SelectedFileFormatIndex
        {
            get { return _selectedFileFormatIndex; }
            set
            {
                if (_selectedFileFormatIndex != value)
                {
                    _selectedFileFormatIndex = value;
                    RaisePropertyChanged(nameof(SelectedFileFormatIndex));
                    RaisePropertyChanged(nameof(SelectedFileFormat));
                }
            }
        }
        public ReportFileFormats SelectedFileFormat
        {
            // A direct cast: index 0 gives the ReportFileFormats member whose value is 0, and so
            // on. An index with no matching member still casts without error and yields an unnamed
            // enum value.
            get { return (ReportFileFormats)SelectedFileFormatIndex; }
        }

        /// <summary>
        /// Also raises ShowNoNextCOVisit so any binding on that property re-reads it whenever the
        /// visit changes.
        /// </summary>
        public CongregationEvent NextCOVisit
        {
            get { return _nextCOVisit; }
            set
            {
                if (_nextCOVisit != value)
                {
                    _nextCOVisit = value;
                    RaisePropertyChanged(nameof(NextCOVisit));
                    RaisePropertyChanged(nameof(ShowNoNextCOVisit));
                }
            }
        }
        #endregion

        /// <summary>
        /// Maps the selected report to the user's access level for it. Most cases pass one area's
        /// level straight through. A few combine several areas, and any report type not listed
        /// falls to None.
        /// </summary>
        public ViewAccessTypes ReportViewAccess
        {
            get
            {
                switch (SelectedReportType)
                {
                    // With no report chosen yet, Edit is returned so nothing is blocked before a
                    // choice is made.
                    case ReportTypes.NotSelected:
                        return ViewAccessTypes.Edit;
                    case ReportTypes.WeeklyOverview:
                        // Any level other than None in any one of the three schedule areas grants
                        // Edit, so a user with a lower level in only one of them still gets Edit
                        // here.
                        if (JWSchedulerDataObject.UserAccess.ScheduleLifeAndMinistryMeetingAccess != ViewAccessTypes.None ||
                            JWSchedulerDataObject.UserAccess.SchedulePublicTalksAccess != ViewAccessTypes.None ||
                            JWSchedulerDataObject.UserAccess.ScheduleDutiesAccess != ViewAccessTypes.None)
                        {
                            return ViewAccessTypes.Edit;
                        }
                        return ViewAccessTypes.None;
                    case ReportTypes.FieldServiceGroups:
                    case ReportTypes.OtherGroups:
                        return JWSchedulerDataObject.UserAccess.CongregationGroupsAccess;
                    case ReportTypes.CongregationSummary:
                        return JWSchedulerDataObject.UserAccess.CongregationFieldServiceReportAccess;
                    case ReportTypes.CongregationResponsibilities:
                    case ReportTypes.CongregationResponsibilitiesByPerson:
                        return JWSchedulerDataObject.UserAccess.CongregationResponsibilitiesAccess;
                    case ReportTypes.TerritoryAssignmentRecords:
                    case ReportTypes.TerritoriesAssigned:
                    case ReportTypes.TerritoryCoverage:
                    case ReportTypes.TerritoryCards:
                        // The same rule as the weekly overview: access other than None to either
                        // territories or territory assignments yields Edit for all four territory
                        // reports.
                        if (JWSchedulerDataObject.UserAccess.TerritoriesAccess != ViewAccessTypes.None ||
                            JWSchedulerDataObject.UserAccess.TerritoryAssignmentsAccess != ViewAccessTypes.None)
                        {
                            return ViewAccessTypes.Edit;
                        }
                        return ViewAccessTypes.None;
                    case ReportTypes.S88MeetingAttendanceRecord:
                        return JWSchedulerDataObject.UserAccess.CongregationMeetingAttendanceAccess;
                    case ReportTypes.LiteratureRequests:
                        return JWSchedulerDataObject.UserAccess.LiteratureAccess;
                    case ReportTypes.Pioneers:
                    case ReportTypes.RegularPioneerHours:
                    case ReportTypes.S21PublisherCards:
                    case ReportTypes.S21PublisherCardsForCO:
                    case ReportTypes.GroupFieldServiceReportsCollection:
                        return JWSchedulerDataObject.UserAccess.PersonPublisherRecordsAccess;
                    case ReportTypes.MissingReports:
                    case ReportTypes.MissingAndZeroHourReportsHistory:
                    case ReportTypes.S10CongregationAnalysisReport:
                    case ReportTypes.CongregationFieldServiceSummary:
                    case ReportTypes.CongregationFieldServiceTotals:
                    case ReportTypes.PublishersFieldServiceSummary:
                    case ReportTypes.PublishersFieldServiceDetailed:
                    case ReportTypes.JWOrgSummary:
                        return JWSchedulerDataObject.UserAccess.CongregationFieldServiceReportAccess;
                    case ReportTypes.Baptised1Year:
                        return JWSchedulerDataObject.UserAccess.PersonSpiritualAccess;
                    case ReportTypes.PersonList:
                    case ReportTypes.PersonContactInformation:
                    case ReportTypes.PersonDetailedInformation:
                    case ReportTypes.PersonInformationCheck:
                    case ReportTypes.EmergencyContactList:
                    case ReportTypes.EmergencyContactListCondensed:
                    case ReportTypes.PersonAwayPeriods:
                    case ReportTypes.AssignmentsByPerson:
                    case ReportTypes.WeekendAssignmentsPersonList:
                    case ReportTypes.FieldServiceAssignmentsPersonList:
                    case ReportTypes.DutiesPersonList:
                        return JWSchedulerDataObject.UserAccess.PersonInformationAccess;
                    case ReportTypes.PersonsSpiritualSummary:
                        return JWSchedulerDataObject.UserAccess.PersonSpiritualAccess;
                    case ReportTypes.AppPersons:
                        return JWSchedulerDataObject.UserAccess.NWPublisherAppAccess;
                    case ReportTypes.LifeAndMinistrySchedule:
                    case ReportTypes.ChairmanOutline:
                    case ReportTypes.AssignmentSlips:
                    case ReportTypes.SchoolWorksheets:
                    case ReportTypes.CLMAssignmentsByPerson:
                    case ReportTypes.SchoolUsageHistory:
                    case ReportTypes.NonSchoolUsageHistory:
                        return JWSchedulerDataObject.UserAccess.ScheduleLifeAndMinistryMeetingAccess;
                    case ReportTypes.PublicTalkSchedule:
                    case ReportTypes.PublicTalkAssignments:
                    case ReportTypes.AwayPublicTalksList:
                    case ReportTypes.PublicSpeakersList:
                    case ReportTypes.UpcomingPublicSpeakers:
                    case ReportTypes.VisitingSpeakerInvitations:
                    case ReportTypes.PublicTalkHistory:
                    case ReportTypes.PublicSpeakersExchangeSummary:
                    case ReportTypes.PublicSpeakersExchangeHistory:
                        return JWSchedulerDataObject.UserAccess.SchedulePublicTalksAccess;
                    case ReportTypes.FieldServiceSchedule:
                        return JWSchedulerDataObject.UserAccess.ScheduleFieldServiceAccess;
                    case ReportTypes.PublicWitnessingSchedule:
                        return JWSchedulerDataObject.UserAccess.SchedulePublicWitnessingAccess;
                    case ReportTypes.DutiesSchedule:
                        return JWSchedulerDataObject.UserAccess.ScheduleDutiesAccess;
                    case ReportTypes.CleaningSchedule:
                    case ReportTypes.GardenCareSchedule:
                        return JWSchedulerDataObject.UserAccess.ScheduleCleaningAccess;
                    case ReportTypes.MaintenanceCalendar:
                    case ReportTypes.MaintenanceScheduleYearly:
                    case ReportTypes.MaintenanceScheduleMonthly:
                    case ReportTypes.MaintenanceDutiesByPerson:
                        return JWSchedulerDataObject.UserAccess.ScheduleMaintenanceAccess;
                    case ReportTypes.CircuitOverseerReport:
                    case ReportTypes.CircuitOverseerVisitSchedule:
                    case ReportTypes.CODetailsHostShepherdingMeals:
                        // Stricter than the other combined cases: only Edit on congregation
                        // information grants access, and any lower level gives None.
                        if (JWSchedulerDataObject.UserAccess.CongregationInformationAccess == ViewAccessTypes.Edit)
                        {
                            return ViewAccessTypes.Edit;
                        }
                        return ViewAccessTypes.None;
                    // This circuit-overseer report is gated by field service scheduling access,
                    // not congregation information like the three cases above.
                    case ReportTypes.COListScheduledFieldMinistry:
                        return JWSchedulerDataObject.UserAccess.ScheduleFieldServiceAccess;
                    // Unlisted report types, including any added to ReportTypes later, get no
                    // access.
                    default:
                        return ViewAccessTypes.None;
                }
            }
        }

        #region Methods

        /// <summary>
        /// Refills YearsList by clearing it and adding years counting back from the year of
        /// PUBLISHER_RECORD_KEEP_END_DATE, newest first. Four years are offered for meeting
        /// attendance and territory assignment records and two for all other reports. If that year
        /// is Y, the result is Y, Y-1, Y-2, Y-3 or just Y, Y-1. New Year objects are created on
        /// each call and SelectedYear is not touched, so a previously selected Year instance is no
        /// longer in the list afterwards.
        /// </summary>
        private void SetYears()
        {
            // Clearing the existing collection in place keeps the same instance bound to the view;
            // YearsList must be non-null here.
            YearsList.Clear();

            // get last 4 year available
            if (SelectedReportType == ReportTypes.S88MeetingAttendanceRecord || SelectedReportType == ReportTypes.TerritoryAssignmentRecords)
            {
                for (int i = 0; i < 4; i++)
                {
                    // Years are added newest first, so the first entry is the year of
                    // PUBLISHER_RECORD_KEEP_END_DATE itself.
                    YearsList.Add(new Year() { Number = PUBLISHER_RECORD_KEEP_END_DATE.Year - i });
                }
            }
            else
            {
                for (int i = 0; i < 2; i++)
                {
                    YearsList.Add(new Year() { Number = PUBLISHER_RECORD_KEEP_END_DATE.Year - i });
                }
            }
        }

        #endregion
    }
}
