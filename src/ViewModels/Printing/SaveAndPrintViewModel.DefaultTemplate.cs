/*
 * Chooses a default document template for the report type currently selected in the save-and-print
 * view model. It maps SelectedReportType to one remembered template name stored on
 * JWSchedulerDataObject.Settings and looks that name up in TemplatesAvailable, a collection held
 * by this partial class. If no remembered template is found, it falls back to the first available
 * template whose name mentions the paper size configured in the same settings object. The result
 * depends on SelectedReportType, TemplatesAvailable and the settings values at the moment of the
 * call, so these should be set before it is asked for a default.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Threading;

using static JW_Scheduler.UI_Objects.Enums;
using Label = System.Windows.Controls.Label;
using System.Windows.Controls;
using JW_Scheduler.Models;
using JW_Scheduler.UI_Objects;
using Spire.Doc;
using Spire.Doc.Documents;
using MicroMvvm;

namespace JW_Scheduler.ViewModels.Printing
{
    internal partial class SaveAndPrintViewModel : ObservableObject
    {


        /// <summary>
        /// Works in two stages: an exact lookup of the remembered name for the selected report,
        /// then a paper-size name search over the same list. It returns null only when both stages
        /// find nothing, for example when TemplatesAvailable is empty.
        /// </summary>
        public JW_Scheduler.Models.Template GetDefaultTemplate()
        {
            // Output stays null for any report type that has no branch in the chain below. Such a
            // report goes straight to the paper-size fallback.
            JW_Scheduler.Models.Template Output = null;

            // Each branch pairs one report type with its own Settings property and matches Name
            // with ==. That is an exact, case-sensitive string comparison. FirstOrDefault returns
            // the earliest template in list order, so if two templates share a name the first one
            // wins. A stored name that matches no template yields null here and hands over to the
            // fallback. Most properties are the enum member's name with "Last" in front, but
            // JWOrgSummary reads LastPublisherJWOrgSummary and CircuitOverseerVisitSchedule reads
            // LastCOVisitSchedule. A report type added later without its own branch always gets
            // the fallback template.
            if (SelectedReportType == ReportTypes.WeeklyOverview) { Output = TemplatesAvailable.FirstOrDefault(x => x.Name == JWSchedulerDataObject.Settings.LastWeeklyOverview); }
            else if (SelectedReportType == ReportTypes.FieldServiceGroups) { Output = TemplatesAvailable.FirstOrDefault(x => x.Name == JWSchedulerDataObject.Settings.LastFieldServiceGroups); }
            else if (SelectedReportType == ReportTypes.OtherGroups) { Output = TemplatesAvailable.FirstOrDefault(x => x.Name == JWSchedulerDataObject.Settings.LastOtherGroups); }
            else if (SelectedReportType == ReportTypes.CongregationSummary) { Output = TemplatesAvailable.FirstOrDefault(x => x.Name == JWSchedulerDataObject.Settings.LastCongregationSummary); }
            else if (SelectedReportType == ReportTypes.CongregationResponsibilities) { Output = TemplatesAvailable.FirstOrDefault(x => x.Name == JWSchedulerDataObject.Settings.LastCongregationResponsibilities); }
            else if (SelectedReportType == ReportTypes.TerritoryAssignmentRecords) { Output = TemplatesAvailable.FirstOrDefault(x => x.Name == JWSchedulerDataObject.Settings.LastTerritoryAssignmentRecords); }
            else if (SelectedReportType == ReportTypes.TerritoriesAssigned) { Output = TemplatesAvailable.FirstOrDefault(x => x.Name == JWSchedulerDataObject.Settings.LastTerritoriesAssigned); }
            else if (SelectedReportType == ReportTypes.TerritoryCoverage) { Output = TemplatesAvailable.FirstOrDefault(x => x.Name == JWSchedulerDataObject.Settings.LastTerritoryCoverage); }
            else if (SelectedReportType == ReportTypes.TerritoryCards) { Output = TemplatesAvailable.FirstOrDefault(x => x.Name == JWSchedulerDataObject.Settings.LastTerritoryCards); }
            else if (SelectedReportType == ReportTypes.LiteratureRequests) { Output = TemplatesAvailable.FirstOrDefault(x => x.Name == JWSchedulerDataObject.Settings.LastLiteratureRequests); }
            else if (SelectedReportType == ReportTypes.S10CongregationAnalysisReport) { Output = TemplatesAvailable.FirstOrDefault(x => x.Name == JWSchedulerDataObject.Settings.LastS10CongregationAnalysisReport); }
            else if (SelectedReportType == ReportTypes.S21PublisherCards) { Output = TemplatesAvailable.FirstOrDefault(x => x.Name == JWSchedulerDataObject.Settings.LastS21PublisherCards); }
            else if (SelectedReportType == ReportTypes.S21PublisherCardsForCO) { Output = TemplatesAvailable.FirstOrDefault(x => x.Name == JWSchedulerDataObject.Settings.LastS21PublisherCardsForCO); }
            else if (SelectedReportType == ReportTypes.GroupFieldServiceReportsCollection) { Output = TemplatesAvailable.FirstOrDefault(x => x.Name == JWSchedulerDataObject.Settings.LastGroupFieldServiceReportsCollection); }
            else if (SelectedReportType == ReportTypes.CongregationFieldServiceSummary) { Output = TemplatesAvailable.FirstOrDefault(x => x.Name == JWSchedulerDataObject.Settings.LastCongregationFieldServiceSummary); }
            else if (SelectedReportType == ReportTypes.CongregationFieldServiceTotals) { Output = TemplatesAvailable.FirstOrDefault(x => x.Name == JWSchedulerDataObject.Settings.LastCongregationFieldServiceTotals); }
            else if (SelectedReportType == ReportTypes.PublishersFieldServiceSummary) { Output = TemplatesAvailable.FirstOrDefault(x => x.Name == JWSchedulerDataObject.Settings.LastPublishersFieldServiceSummary); }
            else if (SelectedReportType == ReportTypes.PublishersFieldServiceDetailed) { Output = TemplatesAvailable.FirstOrDefault(x => x.Name == JWSchedulerDataObject.Settings.LastPublishersFieldServiceDetailed); }
            else if (SelectedReportType == ReportTypes.JWOrgSummary) { Output = TemplatesAvailable.FirstOrDefault(x => x.Name == JWSchedulerDataObject.Settings.LastPublisherJWOrgSummary); }
            else if (SelectedReportType == ReportTypes.MissingReports) { Output = TemplatesAvailable.FirstOrDefault(x => x.Name == JWSchedulerDataObject.Settings.LastMissingReports); }
            else if (SelectedReportType == ReportTypes.MissingAndZeroHourReportsHistory) { Output = TemplatesAvailable.FirstOrDefault(x => x.Name == JWSchedulerDataObject.Settings.LastMissingAndZeroHourReportsHistory); }
            else if (SelectedReportType == ReportTypes.Pioneers) { Output = TemplatesAvailable.FirstOrDefault(x => x.Name == JWSchedulerDataObject.Settings.LastPioneers); }
            else if (SelectedReportType == ReportTypes.RegularPioneerHours) { Output = TemplatesAvailable.FirstOrDefault(x => x.Name == JWSchedulerDataObject.Settings.LastRegularPioneerHours); }
            else if (SelectedReportType == ReportTypes.Baptised1Year) { Output = TemplatesAvailable.FirstOrDefault(x => x.Name == JWSchedulerDataObject.Settings.LastBaptised1Year); }
            else if (SelectedReportType == ReportTypes.PersonList) { Output = TemplatesAvailable.FirstOrDefault(x => x.Name == JWSchedulerDataObject.Settings.LastPersonList); }
            else if (SelectedReportType == ReportTypes.PersonContactInformation) { Output = TemplatesAvailable.FirstOrDefault(x => x.Name == JWSchedulerDataObject.Settings.LastPersonContactInformation); }
            else if (SelectedReportType == ReportTypes.PersonDetailedInformation) { Output = TemplatesAvailable.FirstOrDefault(x => x.Name == JWSchedulerDataObject.Settings.LastPersonDetailedInformation); }
            else if (SelectedReportType == ReportTypes.PersonInformationCheck) { Output = TemplatesAvailable.FirstOrDefault(x => x.Name == JWSchedulerDataObject.Settings.LastPersonInformationCheck); }
            else if (SelectedReportType == ReportTypes.PersonsSpiritualSummary) { Output = TemplatesAvailable.FirstOrDefault(x => x.Name == JWSchedulerDataObject.Settings.LastPersonsSpiritualSummary); }
            else if (SelectedReportType == ReportTypes.EmergencyContactList) { Output = TemplatesAvailable.FirstOrDefault(x => x.Name == JWSchedulerDataObject.Settings.LastEmergencyContactList); }
            else if (SelectedReportType == ReportTypes.EmergencyContactListCondensed) { Output = TemplatesAvailable.FirstOrDefault(x => x.Name == JWSchedulerDataObject.Settings.LastEmergencyContactListCondensed); }
            else if (SelectedReportType == ReportTypes.CongregationResponsibilitiesByPerson) { Output = TemplatesAvailable.FirstOrDefault(x => x.Name == JWSchedulerDataObject.Settings.LastCongregationResponsibilitiesByPerson); }
            else if (SelectedReportType == ReportTypes.PersonAwayPeriods) { Output = TemplatesAvailable.FirstOrDefault(x => x.Name == JWSchedulerDataObject.Settings.LastPersonAwayPeriods); }
            else if (SelectedReportType == ReportTypes.AssignmentsByPerson) { Output = TemplatesAvailable.FirstOrDefault(x => x.Name == JWSchedulerDataObject.Settings.LastAssignmentsByPerson); }
            else if (SelectedReportType == ReportTypes.DutiesPersonList) { Output = TemplatesAvailable.FirstOrDefault(x => x.Name == JWSchedulerDataObject.Settings.LastDutiesPersonList); }
            else if (SelectedReportType == ReportTypes.WeekendAssignmentsPersonList) { Output = TemplatesAvailable.FirstOrDefault(x => x.Name == JWSchedulerDataObject.Settings.LastWeekendAssignmentsPersonList); }
            else if (SelectedReportType == ReportTypes.FieldServiceAssignmentsPersonList) { Output = TemplatesAvailable.FirstOrDefault(x => x.Name == JWSchedulerDataObject.Settings.LastFieldServiceAssignmentsPersonList); }
            else if (SelectedReportType == ReportTypes.AppPersons) { Output = TemplatesAvailable.FirstOrDefault(x => x.Name == JWSchedulerDataObject.Settings.LastAppPersons); }
            else if (SelectedReportType == ReportTypes.LifeAndMinistrySchedule) { Output = TemplatesAvailable.FirstOrDefault(x => x.Name == JWSchedulerDataObject.Settings.LastLifeAndMinistrySchedule); }
            else if (SelectedReportType == ReportTypes.ChairmanOutline) { Output = TemplatesAvailable.FirstOrDefault(x => x.Name == JWSchedulerDataObject.Settings.LastChairmanOutline); }
            else if (SelectedReportType == ReportTypes.AssignmentSlips) { Output = TemplatesAvailable.FirstOrDefault(x => x.Name == JWSchedulerDataObject.Settings.LastAssignmentSlips); }
            else if (SelectedReportType == ReportTypes.SchoolWorksheets) { Output = TemplatesAvailable.FirstOrDefault(x => x.Name == JWSchedulerDataObject.Settings.LastSchoolWorksheets); }
            else if (SelectedReportType == ReportTypes.CLMAssignmentsByPerson) { Output = TemplatesAvailable.FirstOrDefault(x => x.Name == JWSchedulerDataObject.Settings.LastCLMAssignmentsByPerson); }
            else if (SelectedReportType == ReportTypes.SchoolUsageHistory) { Output = TemplatesAvailable.FirstOrDefault(x => x.Name == JWSchedulerDataObject.Settings.LastSchoolUsageHistory); }
            else if (SelectedReportType == ReportTypes.NonSchoolUsageHistory) { Output = TemplatesAvailable.FirstOrDefault(x => x.Name == JWSchedulerDataObject.Settings.LastNonSchoolUsageHistory); }
            else if (SelectedReportType == ReportTypes.PublicTalkSchedule) { Output = TemplatesAvailable.FirstOrDefault(x => x.Name == JWSchedulerDataObject.Settings.LastPublicTalkSchedule); }
            else if (SelectedReportType == ReportTypes.PublicTalkAssignments) { Output = TemplatesAvailable.FirstOrDefault(x => x.Name == JWSchedulerDataObject.Settings.LastPublicTalkAssignments); }
            else if (SelectedReportType == ReportTypes.AwayPublicTalksList) { Output = TemplatesAvailable.FirstOrDefault(x => x.Name == JWSchedulerDataObject.Settings.LastAwayPublicTalksList); }
            else if (SelectedReportType == ReportTypes.UpcomingPublicSpeakers) { Output = TemplatesAvailable.FirstOrDefault(x => x.Name == JWSchedulerDataObject.Settings.LastUpcomingPublicSpeakers); }
            else if (SelectedReportType == ReportTypes.VisitingSpeakerInvitations) { Output = TemplatesAvailable.FirstOrDefault(x => x.Name == JWSchedulerDataObject.Settings.LastVisitingSpeakerInvitations); }
            else if (SelectedReportType == ReportTypes.PublicSpeakersList) { Output = TemplatesAvailable.FirstOrDefault(x => x.Name == JWSchedulerDataObject.Settings.LastPublicSpeakersList); }
            else if (SelectedReportType == ReportTypes.PublicTalkHistory) { Output = TemplatesAvailable.FirstOrDefault(x => x.Name == JWSchedulerDataObject.Settings.LastPublicTalkHistory); }
            else if (SelectedReportType == ReportTypes.PublicSpeakersExchangeSummary) { Output = TemplatesAvailable.FirstOrDefault(x => x.Name == JWSchedulerDataObject.Settings.LastPublicSpeakersExchangeSummary); }
            else if (SelectedReportType == ReportTypes.PublicSpeakersExchangeHistory) { Output = TemplatesAvailable.FirstOrDefault(x => x.Name == JWSchedulerDataObject.Settings.LastPublicSpeakersExchangeHistory); }
            else if (SelectedReportType == ReportTypes.DutiesSchedule) { Output = TemplatesAvailable.FirstOrDefault(x => x.Name == JWSchedulerDataObject.Settings.LastDutiesSchedule); }
            else if (SelectedReportType == ReportTypes.CleaningSchedule) { Output = TemplatesAvailable.FirstOrDefault(x => x.Name == JWSchedulerDataObject.Settings.LastCleaningSchedule); }
            else if (SelectedReportType == ReportTypes.GardenCareSchedule) { Output = TemplatesAvailable.FirstOrDefault(x => x.Name == JWSchedulerDataObject.Settings.LastGardenCareSchedule); }
            else if (SelectedReportType == ReportTypes.MaintenanceCalendar) { Output = TemplatesAvailable.FirstOrDefault(x => x.Name == JWSchedulerDataObject.Settings.LastMaintenanceCalendar); }
            else if (SelectedReportType == ReportTypes.MaintenanceScheduleYearly) { Output = TemplatesAvailable.FirstOrDefault(x => x.Name == JWSchedulerDataObject.Settings.LastMaintenanceScheduleYearly); }
            else if (SelectedReportType == ReportTypes.MaintenanceScheduleMonthly) { Output = TemplatesAvailable.FirstOrDefault(x => x.Name == JWSchedulerDataObject.Settings.LastMaintenanceScheduleMonthly); }
            else if (SelectedReportType == ReportTypes.MaintenanceDutiesByPerson) { Output = TemplatesAvailable.FirstOrDefault(x => x.Name == JWSchedulerDataObject.Settings.LastMaintenanceDutiesByPerson); }
            else if (SelectedReportType == ReportTypes.FieldServiceSchedule) { Output = TemplatesAvailable.FirstOrDefault(x => x.Name == JWSchedulerDataObject.Settings.LastFieldServiceSchedule); }
            else if (SelectedReportType == ReportTypes.PublicWitnessingSchedule) { Output = TemplatesAvailable.FirstOrDefault(x => x.Name == JWSchedulerDataObject.Settings.LastPublicWitnessingSchedule); }
            else if (SelectedReportType == ReportTypes.CircuitOverseerReport) { Output = TemplatesAvailable.FirstOrDefault(x => x.Name == JWSchedulerDataObject.Settings.LastCircuitOverseerReport); }
            else if (SelectedReportType == ReportTypes.CircuitOverseerVisitSchedule) { Output = TemplatesAvailable.FirstOrDefault(x => x.Name == JWSchedulerDataObject.Settings.LastCOVisitSchedule); }
            else if (SelectedReportType == ReportTypes.CODetailsHostShepherdingMeals) { Output = TemplatesAvailable.FirstOrDefault(x => x.Name == JWSchedulerDataObject.Settings.LastCODetailsHostShepherdingMeals); }
            else if (SelectedReportType == ReportTypes.COListScheduledFieldMinistry) { Output = TemplatesAvailable.FirstOrDefault(x => x.Name == JWSchedulerDataObject.Settings.LastCOListScheduledFieldMinistry); }

            // The ?? operator runs the second search only when the remembered lookup left Output
            // null. PaperSize is compared with the A4 member cast to int; any other value, not
            // just the Letter one, searches for "Letter". Contains is an ordinal, case-sensitive
            // substring test, so a name holding "a4" would not match. Example: PaperSize equals
            // (int)PaperSizes.A4, nothing was remembered, and the list is ordered Letter Basic, A4
            // Basic, A4 Compact; the call returns A4 Basic. If no template name contains the
            // searched word, the method returns null.
            return Output ?? TemplatesAvailable
                .FirstOrDefault(x => x.Name.Contains(JWSchedulerDataObject.Settings.PaperSize == (int)PaperSizes.A4 ? "A4" : "Letter"));
        }

    }

}
