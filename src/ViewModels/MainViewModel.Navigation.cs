/*
 * Switches the main window between views and pre-selects what each view should show. Each public
 * ICommand property is expression-bodied, so every read builds a new RelayCommand around a private
 * Execute method. Screen navigation calls a Select...Execute helper to change the visible view,
 * then may set a selection on a child view model. That selection comes from the
 * JWSchedulerDataObject collections or from a date. Print navigation opens the save-and-print view
 * and then sets a report category index and a report type on SaveAndPrintViewModel. The email
 * hand-over copies the filter and attachment from SaveAndPrintViewModel into EmailViewModel before
 * showing the email view.
 */
using FontAwesome6;
using JW_Scheduler.Helpers;
using JW_Scheduler.Models;
using JW_Scheduler.Properties;
using JW_Scheduler.UI_Objects;
using static JW_Scheduler.UI_Objects.Enums;
using JW_Scheduler.ViewModels.CongregationViewModels;
using JW_Scheduler.ViewModels.Printing;
using MicroMvvm;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace JW_Scheduler.ViewModels
{
    internal partial class MainViewModel : ObservableObject
    {
        #region Public Commands

        #region Navigation 
        /// <summary>
        /// A new RelayCommand is created on every read of this property, so a binding keeps
        /// whichever instance it read. The command parameter arrives as int? and is passed straight
        /// to the handler.
        /// </summary>
        public ICommand NavigateTerritoryAssignmentsView => new RelayCommand<int?>(NavigateTerritoryAssignmentsViewExecute);
        /// <summary>
        /// The view is switched first, then the territory is selected. There is no guard for 0, so
        /// a lookup always runs. If no territory has a matching ID, FirstOrDefault returns null and
        /// the current selection is cleared.
        /// </summary>
        private void NavigateTerritoryAssignmentsViewExecute(int? territoryID = 0)
        {
            SelectTerritoryAssignmentRecordsViewExecute();
            this.TerritoriesViewModel.SelectedTerritory = JWSchedulerDataObject.Territories.FirstOrDefault(x => x.ID == territoryID);
        }

        /// <summary>
        /// Plain wrapper that only changes the view and sets no selection, as do the literature,
        /// public-talks-away, public-witnessing and CO-visit commands below.
        /// </summary>
        public ICommand NavigateCongregationResponsibilitiesView => new RelayCommand(NavigateCongregationResponsibilitiesViewExecute);
        private void NavigateCongregationResponsibilitiesViewExecute()
        {
            SelectCongregationResponsibilitiesViewExecute();
        }

        public ICommand NavigateLiteratureView => new RelayCommand(NavigateLiteratureViewExecute);
        private void NavigateLiteratureViewExecute()
        {
            SelectLiteratureViewExecute();
        }

        public ICommand NavigatePersonsInformationView => new RelayCommand<int?>(NavigatePersonsInformationViewExecute);
        /// <summary>
        /// A personID of 0 keeps whatever person is already selected. A null parameter still passes
        /// the check, because null != 0 is true for int?. In that case the lookup runs and may find
        /// nobody, which sets SelectedPerson to null.
        /// </summary>
        private void NavigatePersonsInformationViewExecute(int? personID = 0)
        {
            // The information sub-view is chosen before the persons main view is selected. The
            // spiritual and assign commands below follow the same order.
            SelectPersonsInformationViewExecute();
            SelectPersonsViewExecute();
            if (personID != 0)
            {
                this.PersonsViewModel.SelectedPerson = JWSchedulerDataObject.Persons.FirstOrDefault(x => x.PersonID == personID);
            }
        }

        /// <summary>
        /// The parameter is a non-nullable int and is always looked up, with no 0 guard. If no
        /// person matches, SelectedPerson is null when the emergency contacts are opened.
        /// </summary>
        public ICommand NavigatePersonInfoEmergencyContacts => new RelayCommand<int>(NavigatePersonInfoEmergencyContactsExecute);
        private void NavigatePersonInfoEmergencyContactsExecute(int personID)
        {
            SelectPersonsInformationViewExecute();
            SelectPersonsViewExecute();
            PersonsViewModel.SelectedPerson = JWSchedulerDataObject.Persons.FirstOrDefault(x => x.PersonID == personID);
            // Runs after SelectedPerson is assigned, so the contacts that open belong to the
            // person just looked up.
            PersonsViewModel.OpenEmergencyContactsExecute();
        }

        /// <summary>
        /// Same pattern as the information view: 0 keeps the current person, any other value,
        /// including null, replaces the selection with the lookup result.
        /// </summary>
        public ICommand NavigatePersonsSpiritualView => new RelayCommand<int?>(NavigatePersonsSpiritualViewExecute);
        private void NavigatePersonsSpiritualViewExecute(int? personID = 0)
        {
            SelectPersonsSpiritualViewExecute();
            SelectPersonsViewExecute();
            if (personID!=0)
            {
                this.PersonsViewModel.SelectedPerson = JWSchedulerDataObject.Persons.FirstOrDefault(x => x.PersonID == personID);
            }
        }

        /// <summary>
        /// Takes no parameter, so the persons view opens on whatever person was already selected.
        /// </summary>
        public ICommand NavigatePersonAssignView => new RelayCommand(NavigatePersonAssignViewExecute);
        private void NavigatePersonAssignViewExecute()
        {
            SelectPersonsAssignViewExecute();
            SelectPersonsViewExecute();
        }

        /// <summary>
        /// Unlike the other persons navigation, the person, service year and report are all set
        /// before the views are switched. The parameter must not be null, because its fields are
        /// read directly.
        /// </summary>
        public ICommand NavigatePublisherRecordsView => new RelayCommand<NavigatePublisherRecordViewObject>(NavigatePublisherRecordsViewExecute);
        private void NavigatePublisherRecordsViewExecute(NavigatePublisherRecordViewObject navigatePublisherRecordViewObject)
        {
            this.PersonsViewModel.SelectedPerson = JWSchedulerDataObject.Persons.FirstOrDefault(x => x.PersonID == navigatePublisherRecordViewObject.ReportMissingPerson);
            // Months from September onwards count toward the next service year. For example, a
            // missing report dated 15 October 2023 gives service year 2024, while one dated 31
            // August 2024 also gives 2024.
            if (navigatePublisherRecordViewObject.ReportMissingDate.Date.Month >= 9)
            {
                this.PersonsViewModel.SelectedServiceYear = navigatePublisherRecordViewObject.ReportMissingDate.Date.Year + 1;
            }
            else
            {
                this.PersonsViewModel.SelectedServiceYear = navigatePublisherRecordViewObject.ReportMissingDate.Date.Year;
            }
            // The report is matched on both the person and the calendar date, with time of day
            // ignored on both sides. It is searched across all publisher reports, not only those
            // in the service year just set. If nothing matches, the selection becomes null.
            this.PersonsViewModel.SelectedPublisherReport = JWSchedulerDataObject.PublisherReports.FirstOrDefault(x => x.PersonID == navigatePublisherRecordViewObject.ReportMissingPerson && x.Date.Date == navigatePublisherRecordViewObject.ReportMissingDate.Date);
            SelectPersonsPublisherRecordViewExecute();
            SelectPersonsViewExecute();
        }



        /// <summary>
        /// Sets SelectedViewModel and SelectedMainView directly instead of going through a Select
        /// helper.
        /// </summary>
        public ICommand NavigateScheduleCLMView => new RelayCommand<DateTime?>(NavigateScheduleCLMViewExecute);
        private void NavigateScheduleCLMViewExecute(DateTime? date = null)
        {
            this.SelectedViewModel = this.CLMViewModel;
            this.SelectedMainView = MainViews.ScheduleView;
            // Only a supplied date moves the schedule. Without one, CLMViewModel keeps the
            // meetings it already shows.
            if (date != null && date.HasValue)
            {
                // The time part is stripped before the call. For example, 5 March 2024 18:30 is
                // passed as 5 March 2024 00:00.
                this.CLMViewModel.SetMeetings(date.Value.Date);
            }
        }

        public ICommand NavigateSchedulePublicTalksLocalView => new RelayCommand<DateTime?>(NavigateSchedulePublicTalksLocalViewExecute);
        private void NavigateSchedulePublicTalksLocalViewExecute(DateTime? date = null)
        {
            SelectPublicTalkIncomingScheduleViewExecute();
            if (date != null && date.HasValue)
            {
                // ToList copies the schedule so that FindIndex can be used. When no weekend entry
                // has the given date, FindIndex returns -1, and that -1 is assigned unchanged as
                // the index.
                this.PublicTalkIncomingScheduleViewModel.SelectedDisplayWeekendScheduleIndex = this.PublicTalkIncomingScheduleViewModel.PublicTalkIncomingSchedule.ToList().FindIndex(x => x.Date.Date == date.Value.Date);
            }
        }

        public ICommand NavigateSchedulePublicTalksAwayView => new RelayCommand(NavigateSchedulePublicTalksAwayViewExecute);
        private void NavigateSchedulePublicTalksAwayViewExecute()
        {
            SelectPublicTalkOutgoingScheduleViewExecute();
        }

        public ICommand NavigateScheduleFieldServiceView => new RelayCommand<DateTime?>(NavigateScheduleFieldServiceViewExecute);
        private void NavigateScheduleFieldServiceViewExecute(DateTime? date = null)
        {
            SelectFieldServiceScheduleViewExecute();
            if (date != null && date.HasValue)
            {
                // Only the argument is truncated to midnight here; x.Date is compared as it
                // stands. A week therefore matches only if its Date has no time part, and with no
                // match SelectedWeek becomes null.
                this.FieldServiceScheduleViewModel.SelectedWeek = this.FieldServiceScheduleViewModel.WeeksList.FirstOrDefault(x=>x.Date == date.Value.Date);
            }
        }

        public ICommand NavigateSchedulePublicWitnessingView => new RelayCommand(NavigateSchedulePublicWitnessingViewExecute);
        private void NavigateSchedulePublicWitnessingViewExecute()
        {
            SelectPublicWitnessingViewExecute();
        }

        public ICommand NavigateScheduleDutiesView => new RelayCommand<DateTime?>(NavigateScheduleDutiesViewExecute);
        private void NavigateScheduleDutiesViewExecute(DateTime? date = null)
        {
            SelectDutiesScheduleViewExecute();
            if (date != null && date.HasValue)
            {
                // Same index lookup as the public talk schedule. A date with no duties entry
                // yields -1, which is assigned unchanged.
                this.DutiesScheduleViewModel.SelectedDisplayDutiesIndex = this.DutiesScheduleViewModel.DutiesSchedule.ToList().FindIndex(x => x.Date.Date == date.Value.Date);
            }
        }

        public ICommand NavigateScheduleCleaningView => new RelayCommand<DateTime?>(NavigateScheduleCleaningViewExecute);
        private void NavigateScheduleCleaningViewExecute(DateTime? date = null)
        {
            SelectCleaningScheduleViewExecute();
            if (date != null && date.HasValue)
            {
                // Here the entry itself is selected rather than an index. If no cleaning entry
                // falls on the date, null is assigned.
                this.CleaningScheduleViewModel.SelectedDisplayCleaningSchedule = this.CleaningScheduleViewModel.CleaningSchedule.FirstOrDefault(x => x.Date.Date == date.Value.Date);
            }
        }

        public ICommand NavigateScheduleCOVisitView => new RelayCommand(NavigateScheduleCOVisitViewExecute);
        private void NavigateScheduleCOVisitViewExecute()
        {
            SelectCOVisitScheduleViewExecute();
        }

        /// <summary>
        /// Opens the save-and-print view with no category or report preselected, leaving the
        /// previous choices in place.
        /// </summary>
        public ICommand NavigatePrint => new RelayCommand(NavigatePrintExecute);
        private void NavigatePrintExecute()
        {
            SelectSaveAndPrintViewExecute();
        }

        public ICommand NavigatePrintFieldServiceGroups => new RelayCommand(NavigatePrintFieldServiceGroupsExecute);
        private void NavigatePrintFieldServiceGroupsExecute()
        {
            SelectSaveAndPrintViewExecute();
            // Each print command picks the report category by its ReportCategories value, which is
            // its position in the category list, then the report type within it. The category must
            // be set before the type, and the type must belong to that category.
            this.SaveAndPrintViewModel.SelectedReportCategoryIndex = (int)ReportCategories.Congregation;
            this.SaveAndPrintViewModel.SelectedReportType = ReportTypes.FieldServiceGroups;
        }

        public ICommand NavigatePrintPublicSpeakers => new RelayCommand(NavigatePrintPublicSpeakersExecute);
        private void NavigatePrintPublicSpeakersExecute()
        {
            SelectSaveAndPrintViewExecute();
            // Public speakers are listed under the PublicTalks category, together with the local
            // and outgoing talk schedules further down.
            this.SaveAndPrintViewModel.SelectedReportCategoryIndex = (int)ReportCategories.PublicTalks;
            this.SaveAndPrintViewModel.SelectedReportType = ReportTypes.PublicSpeakersList;
        }

        public ICommand NavigatePrintCongregationResponsibilities => new RelayCommand(NavigatePrintCongregationResponsibilitiesExecute);
        private void NavigatePrintCongregationResponsibilitiesExecute()
        {
            SelectSaveAndPrintViewExecute();
            this.SaveAndPrintViewModel.SelectedReportCategoryIndex = (int)ReportCategories.Congregation;
            this.SaveAndPrintViewModel.SelectedReportType = ReportTypes.CongregationResponsibilities;
        }

        public ICommand NavigatePrintTerritoryAssignmentRecords => new RelayCommand(NavigatePrintTerritoryAssignmentRecordsExecute);
        private void NavigatePrintTerritoryAssignmentRecordsExecute()
        {
            SelectSaveAndPrintViewExecute();
            this.SaveAndPrintViewModel.SelectedReportCategoryIndex = (int)ReportCategories.Congregation;
            this.SaveAndPrintViewModel.SelectedReportType = ReportTypes.TerritoryAssignmentRecords;
        }

        public ICommand NavigatePrintTerritoryAssignmentRecordsCO => new RelayCommand(NavigatePrintTerritoryAssignmentRecordsCOExecute);
        private void NavigatePrintTerritoryAssignmentRecordsCOExecute()
        {
            SelectSaveAndPrintViewExecute();
            // The CO category also offers TerritoryAssignmentRecords, so the same report type is
            // reached from two categories, Congregation and CO.
            this.SaveAndPrintViewModel.SelectedReportCategoryIndex = (int)ReportCategories.CO;
            this.SaveAndPrintViewModel.SelectedReportType = ReportTypes.TerritoryAssignmentRecords;
        }

        public ICommand NavigatePrintLiteratureRequests => new RelayCommand(NavigatePrintLiteratureRequestsExecute);
        private void NavigatePrintLiteratureRequestsExecute()
        {
            SelectSaveAndPrintViewExecute();
            this.SaveAndPrintViewModel.SelectedReportCategoryIndex = (int)ReportCategories.Congregation;
            this.SaveAndPrintViewModel.SelectedReportType = ReportTypes.LiteratureRequests;
        }

        /// <summary>
        /// FieldServiceSummary, MissingReports, JWorgSummary and the S21 publisher cards all go
        /// through the Secretary category.
        /// </summary>
        public ICommand NavigatePrintFieldServiceSummary => new RelayCommand(NavigatePrintFieldServiceSummaryExecute);
        private void NavigatePrintFieldServiceSummaryExecute()
        {
            SelectSaveAndPrintViewExecute();
            this.SaveAndPrintViewModel.SelectedReportCategoryIndex = (int)ReportCategories.Secretary;
            this.SaveAndPrintViewModel.SelectedReportType = ReportTypes.PublishersFieldServiceSummary;
        }

        public ICommand NavigatePrintMissingReports => new RelayCommand(NavigatePrintMissingReportsExecute);
        private void NavigatePrintMissingReportsExecute()
        {
            SelectSaveAndPrintViewExecute();
            this.SaveAndPrintViewModel.SelectedReportCategoryIndex = (int)ReportCategories.Secretary;
            this.SaveAndPrintViewModel.SelectedReportType = ReportTypes.MissingReports;
        }

        public ICommand NavigatePrintJWorgSummary => new RelayCommand(NavigatePrintJWorgSummaryExecute);
        private void NavigatePrintJWorgSummaryExecute()
        {
            SelectSaveAndPrintViewExecute();
            this.SaveAndPrintViewModel.SelectedReportCategoryIndex = (int)ReportCategories.Secretary;
            this.SaveAndPrintViewModel.SelectedReportType = ReportTypes.JWOrgSummary;
        }

        /// <summary>
        /// PersonInformation, PersonSpiritual, PersonAssign and AppPersons all go through the
        /// Persons category.
        /// </summary>
        public ICommand NavigatePrintPersonInformation => new RelayCommand(NavigatePrintPersonInformationExecute);
        private void NavigatePrintPersonInformationExecute()
        {
            SelectSaveAndPrintViewExecute();
            this.SaveAndPrintViewModel.SelectedReportCategoryIndex = (int)ReportCategories.Persons;
            this.SaveAndPrintViewModel.SelectedReportType = ReportTypes.PersonDetailedInformation;
        }

        public ICommand NavigatePrintPersonSpiritual => new RelayCommand(NavigatePrintPersonSpiritualExecute);
        private void NavigatePrintPersonSpiritualExecute()
        {
            SelectSaveAndPrintViewExecute();
            this.SaveAndPrintViewModel.SelectedReportCategoryIndex = (int)ReportCategories.Persons;
            this.SaveAndPrintViewModel.SelectedReportType = ReportTypes.PersonsSpiritualSummary;
        }

        public ICommand NavigatePrintPersonAssign => new RelayCommand(NavigatePrintPersonAssignExecute);
        private void NavigatePrintPersonAssignExecute()
        {
            SelectSaveAndPrintViewExecute();
            this.SaveAndPrintViewModel.SelectedReportCategoryIndex = (int)ReportCategories.Persons;
            this.SaveAndPrintViewModel.SelectedReportType = ReportTypes.AssignmentsByPerson;
        }

        public ICommand NavigatePrintPersonPublisherRecords => new RelayCommand(NavigatePrintPersonPublisherRecordsExecute);
        private void NavigatePrintPersonPublisherRecordsExecute()
        {
            SelectSaveAndPrintViewExecute();
            this.SaveAndPrintViewModel.SelectedReportCategoryIndex = (int)ReportCategories.Secretary;
            // S21 publisher cards sit in the Secretary category, while the CO copy of them sits in
            // the CO category.
            this.SaveAndPrintViewModel.SelectedReportType = ReportTypes.S21PublisherCards;
        }

        /// <summary>
        /// Person contact information is placed under the CO category, not under Persons.
        /// </summary>
        public ICommand NavigatePrintPersonContactInformation => new RelayCommand(NavigatePrintPersonContactInformationExecute);
        private void NavigatePrintPersonContactInformationExecute()
        {
            SelectSaveAndPrintViewExecute();
            this.SaveAndPrintViewModel.SelectedReportCategoryIndex = (int)ReportCategories.CO;
            this.SaveAndPrintViewModel.SelectedReportType = ReportTypes.PersonContactInformation;
        }

        public ICommand NavigatePrintAppPersons => new RelayCommand(NavigatePrintAppPersonsExecute);
        private void NavigatePrintAppPersonsExecute()
        {
            SelectSaveAndPrintViewExecute();
            this.SaveAndPrintViewModel.SelectedReportCategoryIndex = (int)ReportCategories.Persons;
            this.SaveAndPrintViewModel.SelectedReportType = ReportTypes.AppPersons;
        }

        /// <summary>
        /// The S88 meeting attendance record is offered under the Congregation category.
        /// </summary>
        public ICommand NavigatePrintMeetingAttendanceRecords => new RelayCommand(NavigatePrintMeetingAttendanceRecordsExecute);
        private void NavigatePrintMeetingAttendanceRecordsExecute()
        {
            SelectSaveAndPrintViewExecute();
            this.SaveAndPrintViewModel.SelectedReportCategoryIndex = (int)ReportCategories.Congregation;
            this.SaveAndPrintViewModel.SelectedReportType = ReportTypes.S88MeetingAttendanceRecord;
        }

        public ICommand NavigatePrintWeeklyOverview => new RelayCommand(NavigatePrintWeeklyOverviewExecute);
        private void NavigatePrintWeeklyOverviewExecute()
        {
            SelectSaveAndPrintViewExecute();
            this.SaveAndPrintViewModel.SelectedReportCategoryIndex = (int)ReportCategories.Congregation;
            this.SaveAndPrintViewModel.SelectedReportType = ReportTypes.WeeklyOverview;
            // Only the month number is compared, not the year, so the first entry in MonthsList
            // with the current month wins. For example, run in March with a list covering two
            // years, the first March in list order is chosen. If no entry has that month,
            // SelectedMonth becomes null. The month is set after the report type.
            this.SaveAndPrintViewModel.SelectedMonth = this.SaveAndPrintViewModel.MonthsList.FirstOrDefault(x => x.Date.Month == DateTime.Now.Month); ;
        }

        public ICommand NavigatePrintCLMSchedule => new RelayCommand(NavigatePrintCLMScheduleExecute);
        private void NavigatePrintCLMScheduleExecute()
        {
            SelectSaveAndPrintViewExecute();
            // The CLM schedule has its own category, separate from Congregation.
            this.SaveAndPrintViewModel.SelectedReportCategoryIndex = (int)ReportCategories.CLM;
            this.SaveAndPrintViewModel.SelectedReportType = ReportTypes.LifeAndMinistrySchedule;
        }

        public ICommand NavigatePrintPublicTalkLocalSchedule => new RelayCommand(NavigatePrintPublicTalkLocalScheduleExecute);
        private void NavigatePrintPublicTalkLocalScheduleExecute()
        {
            SelectSaveAndPrintViewExecute();
            this.SaveAndPrintViewModel.SelectedReportCategoryIndex = (int)ReportCategories.PublicTalks;
            this.SaveAndPrintViewModel.SelectedReportType = ReportTypes.PublicTalkSchedule;
        }

        public ICommand NavigatePrintPublicTalkOutgoingSchedule => new RelayCommand(NavigatePrintPublicTalkOutgoingScheduleExecute);
        private void NavigatePrintPublicTalkOutgoingScheduleExecute()
        {
            SelectSaveAndPrintViewExecute();
            this.SaveAndPrintViewModel.SelectedReportCategoryIndex = (int)ReportCategories.PublicTalks;
            this.SaveAndPrintViewModel.SelectedReportType = ReportTypes.PublicTalkAssignments;
        }

        public ICommand NavigatePrintDutiesSchedule => new RelayCommand(NavigatePrintDutiesScheduleExecute);
        private void NavigatePrintDutiesScheduleExecute()
        {
            SelectSaveAndPrintViewExecute();
            // The Duties category covers duties, cleaning and garden care. The maintenance
            // calendar has its own Maintenance category.
            this.SaveAndPrintViewModel.SelectedReportCategoryIndex = (int)ReportCategories.Duties;
            this.SaveAndPrintViewModel.SelectedReportType = ReportTypes.DutiesSchedule;
        }

        public ICommand NavigatePrintCleaningSchedule => new RelayCommand(NavigatePrintCleaningScheduleExecute);
        private void NavigatePrintCleaningScheduleExecute()
        {
            SelectSaveAndPrintViewExecute();
            this.SaveAndPrintViewModel.SelectedReportCategoryIndex = (int)ReportCategories.Duties;
            this.SaveAndPrintViewModel.SelectedReportType = ReportTypes.CleaningSchedule;
        }

        public ICommand NavigatePrintMaintenanceSchedule => new RelayCommand(NavigatePrintMaintenanceScheduleExecute);
        private void NavigatePrintMaintenanceScheduleExecute()
        {
            SelectSaveAndPrintViewExecute();
            this.SaveAndPrintViewModel.SelectedReportCategoryIndex = (int)ReportCategories.Maintenance;
            this.SaveAndPrintViewModel.SelectedReportType = ReportTypes.MaintenanceCalendar;
        }

        public ICommand NavigatePrintGardenSchedule => new RelayCommand(NavigatePrintGardenScheduleExecute);
        private void NavigatePrintGardenScheduleExecute()
        {
            SelectSaveAndPrintViewExecute();
            this.SaveAndPrintViewModel.SelectedReportCategoryIndex = (int)ReportCategories.Duties;
            this.SaveAndPrintViewModel.SelectedReportType = ReportTypes.GardenCareSchedule;
        }

        public ICommand NavigatePrintFieldServiceSchedule => new RelayCommand(NavigatePrintFieldServiceScheduleExecute);
        private void NavigatePrintFieldServiceScheduleExecute()
        {
            SelectSaveAndPrintViewExecute();
            // The field service and public witnessing schedules both go through the FieldService
            // category.
            this.SaveAndPrintViewModel.SelectedReportCategoryIndex = (int)ReportCategories.FieldService;
            this.SaveAndPrintViewModel.SelectedReportType = ReportTypes.FieldServiceSchedule;
        }

        public ICommand NavigatePrintPublicWitnessingSchedule => new RelayCommand(NavigatePrintPublicWitnessingScheduleExecute);
        private void NavigatePrintPublicWitnessingScheduleExecute()
        {
            SelectSaveAndPrintViewExecute();
            this.SaveAndPrintViewModel.SelectedReportCategoryIndex = (int)ReportCategories.FieldService;
            this.SaveAndPrintViewModel.SelectedReportType = ReportTypes.PublicWitnessingSchedule;
        }

        public ICommand NavigatePrintCOVisitSchedule => new RelayCommand(NavigatePrintCOVisitScheduleExecute);
        private void NavigatePrintCOVisitScheduleExecute()
        {
            SelectSaveAndPrintViewExecute();
            // The CO visit schedule, CO report, shepherding meals details, CO publisher cards and
            // scheduled field ministry list all use the CO category index, each with its own
            // report type.
            this.SaveAndPrintViewModel.SelectedReportCategoryIndex = (int)ReportCategories.CO;
            this.SaveAndPrintViewModel.SelectedReportType = ReportTypes.CircuitOverseerVisitSchedule;
        }

        public ICommand NavigatePrintCOReport => new RelayCommand(NavigatePrintCOReportExecute);
        private void NavigatePrintCOReportExecute()
        {
            SelectSaveAndPrintViewExecute();
            this.SaveAndPrintViewModel.SelectedReportCategoryIndex = (int)ReportCategories.CO;
            this.SaveAndPrintViewModel.SelectedReportType = ReportTypes.CircuitOverseerReport;
        }

        public ICommand NavigatePrintDetailsOfHostShepherdingMeals => new RelayCommand(NavigatePrintDetailsOfHostShepherdingMealsExecute);
        private void NavigatePrintDetailsOfHostShepherdingMealsExecute()
        {
            SelectSaveAndPrintViewExecute();
            this.SaveAndPrintViewModel.SelectedReportCategoryIndex = (int)ReportCategories.CO;
            this.SaveAndPrintViewModel.SelectedReportType = ReportTypes.CODetailsHostShepherdingMeals;
        }

        public ICommand NavigatePrintPublisherRecordsCO => new RelayCommand(NavigatePrintPublisherRecordsCOExecute);
        private void NavigatePrintPublisherRecordsCOExecute()
        {
            SelectSaveAndPrintViewExecute();
            this.SaveAndPrintViewModel.SelectedReportCategoryIndex = (int)ReportCategories.CO;
            // Uses the CO-specific card type, distinct from the S21PublisherCards type used by the
            // Secretary navigation.
            this.SaveAndPrintViewModel.SelectedReportType = ReportTypes.S21PublisherCardsForCO;
        }

        public ICommand NavigatePrintCOListScheduledFieldMinistry => new RelayCommand(NavigatePrintCOListScheduledFieldMinistryExecute);
        private void NavigatePrintCOListScheduledFieldMinistryExecute()
        {
            SelectSaveAndPrintViewExecute();
            this.SaveAndPrintViewModel.SelectedReportCategoryIndex = (int)ReportCategories.CO;
            this.SaveAndPrintViewModel.SelectedReportType = ReportTypes.COListScheduledFieldMinistry;
        }

        public ICommand NavigateEmail => new RelayCommand(NavigateEmailExecute);
        private void NavigateEmailExecute()
        {
            SelectEmailViewExecute();
        }

        /// <summary>
        /// No ICommand wraps this method here, so it is only reached by a direct call. It moves
        /// results from the print view into the email view.
        /// </summary>
        private void NavigateEmailFromPrintExecute()
        {
            // The enum value is cast to int because the email filter is stored as an int. It is
            // set before AddQuickStepEmails is called.
            this.EmailViewModel.SelectedSpecialEmailFilter = (int)this.SaveAndPrintViewModel.EmailSpecialFilter;
            this.EmailViewModel.AddQuickStepEmails();
            // An attachment is added only when the print view produced one. Otherwise the email
            // view opens with none added by this call.
            if (this.SaveAndPrintViewModel.Attachment != null)
            {
                this.EmailViewModel.AddEmailAttachments(this.SaveAndPrintViewModel.Attachment);
            }
            SelectEmailViewExecute();
            // Cleared last, so IsProcessingQuickStep stays true until the emails, any attachment
            // and the view switch are all done.
            this.IsProcessingQuickStep = false;
        }

        public ICommand NavigateAppPersonsView => new RelayCommand(NavigateAppPersonsViewExecute);
        private void NavigateAppPersonsViewExecute()
        {
            // The returned value is not awaited, so this handler returns without waiting for that
            // call to finish.
            SelectAppPersonsViewExecuteAsync();
        }

        /// <summary>
        /// Follows the same pattern as the other commands, building a new RelayCommand on each
        /// read.
        /// </summary>
        public ICommand NavigateWelcomeView => new RelayCommand(NavigateWelcomeViewExecute);
        #endregion

        #endregion
    }
}
