/*
 * Decides whether saving or printing a report should be stopped by a warning, and builds the
 * display file name for the selected report. ShowWarningAndStop first asks
 * ShowLast12MonthsSubmittedToBranchWarning whether any field service report in a twelve-month
 * window is still unsubmitted. For the circuit overseer report it then checks the selected month
 * range. Each dialog is shown modally through the application dispatcher. GetReportName builds a
 * name from an optional congregation or language-group prefix, a period or selection segment and a
 * localized title, using GetSelectedFilterText for person-based reports. All inputs are view-model
 * selections and the shared JWSchedulerDataObject.
 */
using MicroMvvm;
using System;
using System.Linq;
using Microsoft.Win32;
using Ionic.Zip;
using System.Windows;
using JW_Scheduler.Views.OtherViews;
using JW_Scheduler.Models;
using static JW_Scheduler.UI_Objects.Enums;

namespace JW_Scheduler.ViewModels.Printing
{
    internal partial class SaveAndPrintViewModel : ObservableObject
    {
        /// <summary>
        /// Returns true when a blocking dialog was shown or the user declined a confirmation, and
        /// false when nothing applies or the user confirmed. The checks run in order and the first
        /// one that matches decides the result.
        /// </summary>
        private bool ShowWarningAndStop()
        {
            // The twelve-month check runs first. It only sets an end month for a few report types,
            // and CircuitOverseerReport is not one of them, so that report always reaches the
            // range checks below.
            if (ShowLast12MonthsSubmittedToBranchWarning())
            {
                // Dispatcher.Invoke runs the delegate on the UI thread and hands back its return
                // value. The dialog is only informational: however it is closed, the delegate
                // returns true and the caller is told to stop.
                return Application.Current.Dispatcher.Invoke(delegate
                {
                    new CustomWarningInformationView(JWSchedulerDataObject.ProgramUI.Previous12MonthsNotSubmitted) { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog();
                    return true;
                });
            }
            else if (SelectedReportType == ReportTypes.CircuitOverseerReport)
            {
                // Blocks when no report dated inside the inclusive start-to-end range is marked
                // submitted. This also covers a range with no reports at all. Both bounds are
                // compared at day precision.
                if (!JWSchedulerDataObject.CongregationFieldServiceReports.Any(x => (x.Date.Date >= SelectedStartMonth.Date && x.Date.Date <= SelectedEndMonth.Date && x.Submitted == true)))
                {
                    Application.Current.Dispatcher.Invoke(delegate
                    {
                        new CustomWarningInformationView(JWSchedulerDataObject.ProgramUI.NoCongregationFieldServiceReportsSubmitted) { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog();
                    });
                    // The dialog result is ignored here. The stop decision is made outside the
                    // dispatcher call, because this dialog offers no way to continue.
                    return true;
                }
                else if (JWSchedulerDataObject.CongregationFieldServiceReports.Any(x => (x.Date.Date >= SelectedStartMonth.Date && x.Date.Date <= SelectedEndMonth.Date && x.Submitted == false)))
                {
                    // Reached only when at least one report in the range is submitted but some are
                    // not. ShowDialog returns a nullable bool, and only an explicit true counts as
                    // a yes. Closing the dialog gives null, which is treated the same as
                    // declining.
                    if (Application.Current.Dispatcher.Invoke(delegate
                    {
                        bool? result = new CustomWarningView(JWSchedulerDataObject.ProgramUI.SomeCongregationFieldServiceReportsNotSubmitted, JWSchedulerDataObject.ProgramUI.AreYouSure) { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog();
                        return result == true;
                    }) == false)
                    {
                        // The user did not confirm, so stop. A confirmation falls through to the
                        // final return false and the report proceeds.
                        return true;
                    }
                }
            }

            // Reached when no check matched, or when the user accepted the partly-unsubmitted
            // warning.
            return false;
        }

        /// <summary>
        /// Builds the name in three stages: an optional prefix, then a period or selection segment,
        /// then a title appended by the switch. For example, a FieldServiceGroups report with none
        /// of the ReportNeeds flags set gives the congregation name, the current month name and
        /// year, and the localized FieldServiceGroups title, joined by spaces.
        /// </summary>
        public string GetReportName()
        {
            string reportName = "";

            // These report types get the congregation name as a prefix. None of them also appears
            // in the next list, so a name never gets two prefixes. Types in neither list start
            // directly with their period segment.
            if (SelectedReportType == ReportTypes.S21PublisherCardsForCO ||
                SelectedReportType == ReportTypes.CircuitOverseerReport ||
                SelectedReportType == ReportTypes.CircuitOverseerVisitSchedule ||
                SelectedReportType == ReportTypes.FieldServiceGroups ||
                SelectedReportType == ReportTypes.OtherGroups ||
                SelectedReportType == ReportTypes.CODetailsHostShepherdingMeals ||
                SelectedReportType == ReportTypes.COListScheduledFieldMinistry ||
                SelectedReportType == ReportTypes.EmergencyContactList ||
                SelectedReportType == ReportTypes.EmergencyContactListCondensed ||
                SelectedReportType == ReportTypes.TerritoryAssignmentRecords ||
                SelectedReportType == ReportTypes.TerritoryCoverage ||
                SelectedReportType == ReportTypes.TerritoryCards ||
                SelectedReportType == ReportTypes.Pioneers)
            {
                reportName += JWSchedulerDataObject.Congregation.Name + " ";
            }

            // Meeting schedules use the selected language group's name when a group with a
            // positive ID is chosen. A null SelectedLanguageGroup makes the comparison false, so
            // the congregation name is used instead.
            if (SelectedReportType == ReportTypes.S88MeetingAttendanceRecord ||
                SelectedReportType == ReportTypes.LifeAndMinistrySchedule ||
                SelectedReportType == ReportTypes.ChairmanOutline ||
                SelectedReportType == ReportTypes.SchoolWorksheets ||
                SelectedReportType == ReportTypes.WeeklyOverview ||
                SelectedReportType == ReportTypes.PublicTalkSchedule)
            {
                if (SelectedLanguageGroup?.ID > 0)
                {
                    reportName += SelectedLanguageGroup.Name + " ";
                }
                else
                {
                    reportName += JWSchedulerDataObject.Congregation.Name + " ";
                }
            }

            // Publisher cards describe the selected years and people instead of a period.
            if (SelectedReportType == ReportTypes.S21PublisherCards)
            {
                // Ordering by Number lets First and Last give the lowest and highest selected
                // values. For example, selected Numbers 3, 1 and 2 produce "1-3".
                var numbers = YearsList.Where(x => x.IsSelected == true).OrderBy(x => x.Number);
                // A single selected year is written on its own. With no year selected, nothing is
                // added.
                if (numbers.Count() > 1)
                {
                    reportName += numbers.First().Number + "-" + numbers.Last().Number;
                }
                else if (numbers.Count() > 0)
                {
                    reportName += numbers.First().Number;
                }

                var selectedPersons = JWSchedulerDataObject.PersonsAssignFilteredBySearch.Where(x => x.IsSelected == true);

                // With several people selected, the group name and the person filter text are
                // added only when a specific field service group is chosen. A group ID of -1 adds
                // nothing here.
                if (selectedPersons.Count() > 1)
                {
                    if (JWSchedulerDataObject.SelectedFieldServiceGroup.ID != -1)
                    {
                        reportName += " " + JWSchedulerDataObject.SelectedFieldServiceGroup.Name;

                        // Looks up the filter label by the SelectedFilter index, the same lookup
                        // GetSelectedFilterText uses for its middle part.
                        reportName += " " + JWSchedulerDataObject.PersonsViewFiltersCongregationUI[JWSchedulerDataObject.SelectedFilter];
                    }
                }
                else if (selectedPersons.Count() > 0)
                {
                    // With exactly one person selected, the name carries that person's display
                    // name. With none selected, nothing is added.
                    reportName += " " + selectedPersons.First().DisplayName;
                }

            }
            else if (SelectedReportType == ReportTypes.RegularPioneerHours)
            {
                // Pioneer hours use the same lowest-to-highest year range as the publisher cards,
                // but add no person details.
                var years = YearsList.Where(x => x.IsSelected == true).OrderBy(x => x.Number);
                if (years.Count() > 1)
                {
                    reportName += years.First().Number + "-" + years.Last().Number;
                }
                else if (years.Count() > 0)
                {
                    reportName += years.First().Number;
                }
            }
            else
            {
                // The first matching case wins. A single selected week gives that week's date. If
                // several weeks are selected, the month checks below are tried instead.
                if (ReportNeedsWeeks && Weeks.Count(x => x.IsSelected) == 1)
                {
                    // Slashes are replaced with dashes because "/" is a path separator and cannot
                    // appear in a Windows file name. FirstOrDefault finds an item here because the
                    // count just checked is exactly one.
                    reportName += Weeks.FirstOrDefault(x => x.IsSelected).Date.ToString(JWSchedulerDataObject.Settings.ShortDateFormat).Replace("/", "-");
                }
                else if (ReportNeedsMonth)
                {
                    // Month name and four-digit year, formatted with the congregation's language
                    // culture so the text matches the report's language.
                    reportName += SelectedMonth.Date.ToString("MMMM yyyy", JWSchedulerDataObject.CongregationLanguageCultureInfo);
                }
                else if (ReportNeedsMultipleMonths)
                {
                    // The range text comes from the helper, which uses the same start and end
                    // months that ShowWarningAndStop checks.
                    reportName += Helpers.HelperMethods.GetMonthRangeString(SelectedStartMonth, SelectedEndMonth, JWSchedulerDataObject.CongregationLanguageCultureInfo);
                }
                else if (SelectedReportType == ReportTypes.S10CongregationAnalysisReport || SelectedReportType == ReportTypes.TerritoryAssignmentRecords)
                {
                    // These two types use the selected year's Number, but only when none of the
                    // ReportNeeds flags matched first.
                    reportName += SelectedYear.Number.ToString();
                }
                else if (SelectedReportType != ReportTypes.TerritoryCards)
                {
                    // Falls back to the current month and year. TerritoryCards gets no period
                    // segment at all, so its name is just the prefix and the title.
                    reportName += DateTime.Now.ToString("MMMM yyyy", JWSchedulerDataObject.CongregationLanguageCultureInfo);
                }
            }

            // Appends the localized title for the selected type. Each case assigns and returns in
            // one expression. Person-based reports also append the current filter description.
            switch (SelectedReportType)
            {
                case ReportTypes.WeeklyOverview:
                    return reportName += " " + JWSchedulerDataObject.CongregationLanguageUI.WeeklyOverview;
                case ReportTypes.FieldServiceGroups:
                    return reportName += " " + JWSchedulerDataObject.CongregationLanguageUI.FieldServiceGroups;
                case ReportTypes.OtherGroups:
                    return reportName += " " + JWSchedulerDataObject.CongregationLanguageUI.OtherGroups;
                case ReportTypes.CongregationSummary:
                    return reportName += " " + JWSchedulerDataObject.CongregationLanguageUI.CongregationSummary;
                case ReportTypes.S88MeetingAttendanceRecord:
                    return reportName += " " + JWSchedulerDataObject.CongregationLanguageUI.MeetingAttendanceRecords;
                case ReportTypes.CongregationResponsibilities:
                    return reportName += " " + JWSchedulerDataObject.CongregationLanguageUI.CongregationResponsibilities;
                case ReportTypes.TerritoryAssignmentRecords:
                    return reportName += " " + JWSchedulerDataObject.CongregationLanguageUI.TerritoryAssignmentRecords;
                case ReportTypes.TerritoriesAssigned:
                    return reportName += " " + JWSchedulerDataObject.CongregationLanguageUI.TerritoriesAssigned;
                case ReportTypes.TerritoryCoverage:
                    return reportName += " " + JWSchedulerDataObject.CongregationLanguageUI.TerritoryCoverage;
                case ReportTypes.TerritoryCards:
                    return reportName += " " + JWSchedulerDataObject.CongregationLanguageUI.TerritoryCards;
                case ReportTypes.LiteratureRequests:
                    return reportName += " " + JWSchedulerDataObject.CongregationLanguageUI.LiteratureRequests;

                case ReportTypes.S10CongregationAnalysisReport:
                    return reportName += " " + JWSchedulerDataObject.CongregationLanguageUI.S10CongregationAnalysisReport;
                case ReportTypes.S21PublisherCards:
                case ReportTypes.S21PublisherCardsForCO:
                    // Both publisher card variants use the fixed form code instead of a localized
                    // title.
                    return reportName += " S-21";
                case ReportTypes.GroupFieldServiceReportsCollection:
                    return reportName += " " + JWSchedulerDataObject.CongregationLanguageUI.GroupFieldServiceReportsCollection;
                case ReportTypes.CongregationFieldServiceSummary:
                    return reportName += " " + JWSchedulerDataObject.CongregationLanguageUI.CongregationFieldServiceSummary;
                case ReportTypes.CongregationFieldServiceTotals:
                    return reportName += " " + JWSchedulerDataObject.CongregationLanguageUI.CongregationFieldServiceTotals;
                case ReportTypes.PublishersFieldServiceSummary:
                    return reportName += " " + JWSchedulerDataObject.CongregationLanguageUI.PublishersFieldServiceSummary;
                case ReportTypes.PublishersFieldServiceDetailed:
                    return reportName += " " + JWSchedulerDataObject.CongregationLanguageUI.PublishersFieldServiceDetailed;
                case ReportTypes.JWOrgSummary:
                    return reportName += " " + JWSchedulerDataObject.CongregationLanguageUI.JWOrgSummary;
                case ReportTypes.MissingReports:
                    return reportName += " " + JWSchedulerDataObject.CongregationLanguageUI.MissingReports;
                case ReportTypes.MissingAndZeroHourReportsHistory:
                    return reportName += " " + JWSchedulerDataObject.CongregationLanguageUI.MissingAndZeroHourReportsHistory;
                case ReportTypes.Pioneers:
                    return reportName += " " + JWSchedulerDataObject.CongregationLanguageUI.Pioneers;
                case ReportTypes.RegularPioneerHours:
                    return reportName += " " + JWSchedulerDataObject.CongregationLanguageUI.RegularPioneerHours;
                case ReportTypes.Baptised1Year:
                    return reportName += " " + JWSchedulerDataObject.CongregationLanguageUI.Baptised1Year;

                // The person list uses only the filter description as its title.
                case ReportTypes.PersonList:
                    return reportName += " " + GetSelectedFilterText();
                case ReportTypes.PersonContactInformation:
                    return reportName += " " + JWSchedulerDataObject.CongregationLanguageUI.PersonContactInformation + " " + GetSelectedFilterText();
                case ReportTypes.PersonDetailedInformation:
                    return reportName += " " + JWSchedulerDataObject.CongregationLanguageUI.PersonDetailedInformation + " " + GetSelectedFilterText();
                case ReportTypes.PersonInformationCheck:
                    return reportName += " " + JWSchedulerDataObject.CongregationLanguageUI.PersonInformationCheck + " " + GetSelectedFilterText();
                case ReportTypes.PersonsSpiritualSummary:
                    return reportName += " " + JWSchedulerDataObject.CongregationLanguageUI.PersonsSpiritualSummary + " " + GetSelectedFilterText();
                case ReportTypes.EmergencyContactList:
                    return reportName += " " + JWSchedulerDataObject.CongregationLanguageUI.EmergencyContactList + " " + GetSelectedFilterText();
                case ReportTypes.EmergencyContactListCondensed:
                    return reportName += " " + JWSchedulerDataObject.CongregationLanguageUI.EmergencyContactListCondensed + " " + GetSelectedFilterText();
                case ReportTypes.PersonAwayPeriods:
                    return reportName += " " + JWSchedulerDataObject.CongregationLanguageUI.PersonAwayPeriods + " " + GetSelectedFilterText();
                case ReportTypes.CongregationResponsibilitiesByPerson:
                    return reportName += " " + JWSchedulerDataObject.CongregationLanguageUI.CongregationResponsibilitiesByPerson + " " + GetSelectedFilterText();
                case ReportTypes.AssignmentsByPerson:
                    return reportName += " " + JWSchedulerDataObject.CongregationLanguageUI.AssignmentsAndDutiesByPerson + " " + GetSelectedFilterText();
                case ReportTypes.AppPersons:
                    return reportName += " " + JWSchedulerDataObject.CongregationLanguageUI.AppPersons + " " + GetSelectedFilterText();

                case ReportTypes.LifeAndMinistrySchedule:
                    return reportName += " " + JWSchedulerDataObject.CongregationLanguageUI.LifeAndMinistryMeetingSchedule;
                case ReportTypes.ChairmanOutline:
                    return reportName += " " + JWSchedulerDataObject.CongregationLanguageUI.ChairmanOutline;
                case ReportTypes.AssignmentSlips:
                    return reportName += " " + JWSchedulerDataObject.CongregationLanguageUI.AssignmentSlips;
                case ReportTypes.SchoolWorksheets:
                    return reportName += " " + JWSchedulerDataObject.CongregationLanguageUI.SchoolWorksheets;
                case ReportTypes.CLMAssignmentsByPerson:
                    return reportName += " " + JWSchedulerDataObject.CongregationLanguageUI.CLMAssignmentsByPerson + " " + GetSelectedFilterText();
                case ReportTypes.SchoolUsageHistory:
                    return reportName += " " + JWSchedulerDataObject.CongregationLanguageUI.SchoolUsageHistory;
                case ReportTypes.NonSchoolUsageHistory:
                    return reportName += " " + JWSchedulerDataObject.CongregationLanguageUI.NonSchoolUsageHistory;

                case ReportTypes.PublicTalkSchedule:
                    return reportName += " " + JWSchedulerDataObject.CongregationLanguageUI.PublicTalkSchedule;
                case ReportTypes.PublicTalkAssignments:
                    return reportName += " " + JWSchedulerDataObject.CongregationLanguageUI.PublicTalkAssignments;
                case ReportTypes.AwayPublicTalksList:
                    return reportName += " " + JWSchedulerDataObject.CongregationLanguageUI.AwayPublicTalksList;
                case ReportTypes.UpcomingPublicSpeakers:
                    return reportName += " " + JWSchedulerDataObject.CongregationLanguageUI.UpcomingPublicSpeakers;
                case ReportTypes.VisitingSpeakerInvitations:
                    return reportName += " " + JWSchedulerDataObject.CongregationLanguageUI.VisitingSpeakerInvitations;
                case ReportTypes.PublicSpeakersList:
                    return reportName += " " + JWSchedulerDataObject.CongregationLanguageUI.PublicSpeakersList;
                case ReportTypes.PublicTalkHistory:
                    return reportName += " " + JWSchedulerDataObject.CongregationLanguageUI.PublicTalkHistory;
                case ReportTypes.PublicSpeakersExchangeSummary:
                    return reportName += " " + JWSchedulerDataObject.CongregationLanguageUI.PublicSpeakersExchangeSummary;
                case ReportTypes.PublicSpeakersExchangeHistory:
                    return reportName += " " + JWSchedulerDataObject.CongregationLanguageUI.PublicSpeakersExchangeHistory;

                case ReportTypes.WeekendAssignmentsPersonList:
                    return reportName += " " + JWSchedulerDataObject.CongregationLanguageUI.WeekendAssignmentsPersonList;
                case ReportTypes.DutiesSchedule:
                    return reportName += " " + JWSchedulerDataObject.CongregationLanguageUI.DutiesSchedule;
                case ReportTypes.CleaningSchedule:
                    return reportName += " " + JWSchedulerDataObject.CongregationLanguageUI.CleaningSchedule;
                case ReportTypes.GardenCareSchedule:
                    return reportName += " " + JWSchedulerDataObject.CongregationLanguageUI.GardenCareSchedule;
                case ReportTypes.DutiesPersonList:
                    return reportName += " " + JWSchedulerDataObject.CongregationLanguageUI.DutiesPersonList;
                case ReportTypes.MaintenanceCalendar:
                    return reportName += " " + JWSchedulerDataObject.CongregationLanguageUI.MaintenanceCalendar;
                case ReportTypes.MaintenanceScheduleYearly:
                    return reportName += " " + JWSchedulerDataObject.CongregationLanguageUI.MaintenanceScheduleYearly;
                case ReportTypes.MaintenanceScheduleMonthly:
                    return reportName += " " + JWSchedulerDataObject.CongregationLanguageUI.MaintenanceScheduleMonthly;
                case ReportTypes.MaintenanceDutiesByPerson:
                    return reportName += " " + JWSchedulerDataObject.CongregationLanguageUI.MaintenanceDutiesByPerson;
                case ReportTypes.FieldServiceSchedule:
                    return reportName += " " + JWSchedulerDataObject.CongregationLanguageUI.FieldServiceSchedule;
                case ReportTypes.PublicWitnessingSchedule:
                    return reportName += " " + JWSchedulerDataObject.CongregationLanguageUI.PublicWitnessingSchedule;
                case ReportTypes.FieldServiceAssignmentsPersonList:
                    return reportName += " " + JWSchedulerDataObject.CongregationLanguageUI.FieldServiceAssignmentsPersonList;

                case ReportTypes.CircuitOverseerReport:
                    return reportName += " " + JWSchedulerDataObject.CongregationLanguageUI.CircuitOverseerReport;
                case ReportTypes.CircuitOverseerVisitSchedule:
                    return reportName += " " + JWSchedulerDataObject.CongregationLanguageUI.CircuitOverseerVisitSchedule;
                case ReportTypes.CODetailsHostShepherdingMeals:
                    return reportName += " " + JWSchedulerDataObject.CongregationLanguageUI.DetailsHostShepherdingMeals;
                case ReportTypes.COListScheduledFieldMinistry:
                    return reportName += " " + JWSchedulerDataObject.CongregationLanguageUI.COListScheduledFieldMinistry;

                // NotSelected and any type not listed return the name built so far, without a
                // title.
                case ReportTypes.NotSelected:
                default:
                    return reportName;
            }
        }

        /// <summary>
        /// Composes a description of the form "group - filter", with " - assign filter" added when
        /// an assign filter is active. For example, group index 2 named X, filter label Publishers
        /// and assign filter 0 give "X - Publishers". Every caller in GetReportName uses the
        /// default includeGroup of true.
        /// </summary>
        private string GetSelectedFilterText(bool includeGroup = true)
        {
            string text = "";

            if (includeGroup)
            {
                // Group index 0 shows the localized "all groups" label. Any other index reads the
                // name from FieldServiceGroupsListWithAll at that same index.
                if (JWSchedulerDataObject.SelectedGroupIndex == 0)
                {
                    text += JWSchedulerDataObject.CongregationLanguageUI.AllGroups + " - ";
                }
                else
                {
                    text += JWSchedulerDataObject.FieldServiceGroupsListWithAll[JWSchedulerDataObject.SelectedGroupIndex].Name + " - ";
                }
            }

            text += JWSchedulerDataObject.PersonsViewFiltersCongregationUI[JWSchedulerDataObject.SelectedFilter];

            // Assign filter index 0 adds nothing, so the text ends after the person filter label.
            if (JWSchedulerDataObject.SelectedAssignFilter != 0)
            {
                text += " - " + JWSchedulerDataObject.PersonsAssignFiltersCongregationUI[JWSchedulerDataObject.SelectedAssignFilter];
            }

            return text;
        }

        /// <summary>
        /// Chooses an end month based on the report type, then reports whether any field service
        /// report from the eleven months before it through the end month itself is unsubmitted.
        /// That window is twelve months, both ends included. Types that set no end month skip the
        /// check.
        /// </summary>
        private bool ShowLast12MonthsSubmittedToBranchWarning()
        {
            // A new DateTime equals DateTime.MinValue. If it is still that value below, no rule
            // applied.
            DateTime endMonth = new DateTime();

            if (SelectedReportType == ReportTypes.S21PublisherCardsForCO)
            {
                // Publisher cards for the circuit overseer use the first day of the previous
                // month, taken from the current clock.
                endMonth = new DateTime(DateTime.Now.AddMonths(-1).Year, DateTime.Now.AddMonths(-1).Month, 1);
            }
            // Monthly summaries use the selected month. They are skipped when SelectedMonth is
            // null, so the check does not run for them.
            if (SelectedReportType == ReportTypes.CongregationSummary && SelectedMonth != null)
            {
                endMonth = SelectedMonth.Date;
            }
            if (SelectedReportType == ReportTypes.CongregationFieldServiceSummary && SelectedMonth != null)
            {
                endMonth = SelectedMonth.Date;
            }
            // Only one report type can match at a time, so at most one assignment takes effect,
            // even though the earlier checks are separate ifs and these last two are an if/else
            // pair.
            if (SelectedReportType == ReportTypes.CongregationFieldServiceTotals)
            {
                endMonth = SelectedEndMonth.Date;
            }
            else if (SelectedReportType == ReportTypes.S10CongregationAnalysisReport && SelectedYear != null)
            {
                // With a selected Number N, the end month is August 1 of year N. The window
                // therefore runs from September of year N-1 through August of year N.
                endMonth = new DateTime(SelectedYear.Number, 8, 1);
            }

            // No report type applied, so there is nothing to warn about.
            if (endMonth == DateTime.MinValue)
            {
                return false;
            }

            // Any single unsubmitted report in the window triggers the warning. Dates are compared
            // at day precision, with both ends included.
            if (JWSchedulerDataObject.CongregationFieldServiceReports.Any(x => x.Date.Date >= endMonth.AddMonths(-11).Date && x.Date.Date <= endMonth.Date && x.Submitted == false))
            {
                return true;
            }

            return false;
        }
    }
}
