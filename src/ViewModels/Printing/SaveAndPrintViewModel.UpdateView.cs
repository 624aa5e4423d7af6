/*
 * Sends a fixed list of property names through RaisePropertyChanged, so that bound views read each
 * computed flag and list again, and switches SendIndividually off whenever CanSendIndividually
 * reads false. UpdateView keeps no state of its own. Every value comes from property getters
 * elsewhere in this partial class, and calling this method is how their new results reach the
 * view.
 */
using MicroMvvm;

namespace JW_Scheduler.ViewModels.Printing
{
    partial class SaveAndPrintViewModel : ObservableObject
    {
        /// <summary>
        /// Call this after any change that can alter what the listed getters return. The names are
        /// plain strings, so a renamed property must also be renamed here, or its bindings stop
        /// refreshing without any compile error.
        /// </summary>
        private void UpdateView()
        {
            RaisePropertyChanged("IsReportSelected");
            RaisePropertyChanged("IsFieldServiceGroupsSelected");
            RaisePropertyChanged("IsOtherGroupsSelected");
            RaisePropertyChanged("IsWeeklyOverviewSelected");
            RaisePropertyChanged("IsWeeklyOverviewSelectedAndIncludeFSGroups");
            RaisePropertyChanged("IsCongregationFieldServiceSummarySelected");
            RaisePropertyChanged("IsCongregationFieldServiceTotalsSelected");
            RaisePropertyChanged("IsS88MeetingAttendanceRecordSelected");
            RaisePropertyChanged("IsTerritoryCoverageSelected");
            RaisePropertyChanged("IsTerritoryCardsSelected");
            RaisePropertyChanged("IsS21PublisherCardsSelected");
            RaisePropertyChanged("IsMissingReportsSelected");
            RaisePropertyChanged("IsMissingAndZeroHourReportsHistorySelected");
            RaisePropertyChanged("IsEmergencyContactListCondensedSelected");
            RaisePropertyChanged("IsPersonContactInformation");
            RaisePropertyChanged("IsPersonsSpiritualSummary");
            RaisePropertyChanged("IsPersonDetailedInformationSelected");
            RaisePropertyChanged("IsCOPublisherCardsSelected");
            RaisePropertyChanged("IsPersonAwayPeriods");
            RaisePropertyChanged("IsCongregationResponsibilitiesByPersonSelected");
            RaisePropertyChanged("IsAssignmentSlipsSelected");
            RaisePropertyChanged("IsPublicTalkScheduleSelected");
            RaisePropertyChanged("IsPublicSpeakersListSelected");
            RaisePropertyChanged("IsUpcomingPublicSpeakersSelected");
            RaisePropertyChanged("IsVisitingSpeakerInvitationsSelected");
            RaisePropertyChanged("IsPublicSpeakersExchangeHistorySelected");
            RaisePropertyChanged("IsFieldServiceScheduleSelected");
            RaisePropertyChanged("IsPublishersFieldServiceSummarySelected");
            RaisePropertyChanged("IsPublishersFieldServiceDetailedSelected");
            RaisePropertyChanged("IsFSGroupsSelectedAndIncludeFSMeetings");
            RaisePropertyChanged("IsDutiesScheduleSelected");
            RaisePropertyChanged("IsCleaningScheduleSelected");
            RaisePropertyChanged("IsCircuitOverseerVisitScheduleSelected");
            RaisePropertyChanged("ShowNoNextCOVisit");
            RaisePropertyChanged("CanSendIndividually");
            // An option that has become unavailable must not stay switched on. For example, if
            // SendIndividually was true and the new state makes CanSendIndividually false, it is
            // reset here so the old choice cannot carry over into sending.
            if (!CanSendIndividually) { SendIndividually = false; }
            RaisePropertyChanged("IsEmergencyContactListSelected");
            RaisePropertyChanged("IsPersonListSelected");
            // These flags tell the view which period inputs to show. MonthsList and Weeks are
            // raised with them so that the shown choices follow the same state.
            RaisePropertyChanged("ReportNeedsYears");
            RaisePropertyChanged("ReportNeedsMonth");
            RaisePropertyChanged("ReportNeedsMultipleMonths");
            RaisePropertyChanged("ReportNeedsWeeks");
            RaisePropertyChanged("MonthsList");
            RaisePropertyChanged("Weeks");
            RaisePropertyChanged("ShowCongregationsFilter");
            RaisePropertyChanged("ShowCongregationsNoSelfFilter");
            RaisePropertyChanged("ShowCongregationsNoAllNoSelfFilter");
            RaisePropertyChanged("ReportNeedsTerritories");
            RaisePropertyChanged("CanSelectLanguageGroup");
            RaisePropertyChanged("CanSelectPersons");
            RaisePropertyChanged("CanSeparateByGroup");
            // TemplatesAvailable comes last, after every selection and filter flag has been
            // raised.
            RaisePropertyChanged("TemplatesAvailable");
        }
    }
}
