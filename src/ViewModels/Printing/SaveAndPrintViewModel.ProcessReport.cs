/*
 * Builds one report file from a Word-style template by handing the user's current choices to the
 * printer class that matches SelectedReportType. The method runs in a fixed order: it checks that
 * the template exists, remembers the template as the default, empties the shared PersonsWithPart
 * list, turns SeparateByGroup off where it cannot apply, and then calls one printer. Options such
 * as selected weeks, years, people, months and checkboxes are read from view-model properties at
 * call time. Printers that return a tuple also hand back a recipient list that becomes the new
 * PersonsWithPart. Reports with charts ask _chartGenerator for image bytes on the UI dispatcher
 * before saving. The bool result and the DiagnosticsReport usage flags are the only outputs
 * besides the file written to outputFile.
 */
using JW_Scheduler.Models;
using JW_Scheduler.ReportPrinters.CircuitOverseer;
using JW_Scheduler.ReportPrinters.Congregation;
using JW_Scheduler.ReportPrinters.Duties;
using JW_Scheduler.ReportPrinters.FieldService;
using JW_Scheduler.ReportPrinters.LifeAndMinistryMeeting;
using JW_Scheduler.ReportPrinters.Maintenance;
using JW_Scheduler.ReportPrinters.Persons;
using JW_Scheduler.ReportPrinters.PublicTalks;
using JW_Scheduler.ReportPrinters.Secretary;
using static JW_Scheduler.UI_Objects.Enums;
using JW_Scheduler.Views.OtherViews;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Linq;
using System.Windows;

namespace JW_Scheduler.ViewModels.Printing
{
    partial class SaveAndPrintViewModel : MicroMvvm.ObservableObject
    {
        /// <summary>
        /// Produces the report chosen in SelectedReportType from the selected template into
        /// outputFile, returning true only when the printer for that report type reports success.
        /// Returns false without writing anything when the template file is not on disk, after
        /// showing an error dialog on the UI thread.
        /// </summary>
        private bool ProcessReport(string outputFile, ReportFileFormats fileFormat)
        {
            // success is a local variable, so the lambdas given to Dispatcher.Invoke below capture
            // it as a closure variable, and an assignment made inside such a delegate updates this
            // same variable that the method later returns.
            bool success = false;

            // Everything below depends on the template path, so the existence check comes first; a
            // missing template skips saving the default template, clearing PersonsWithPart and all
            // printing.
            if (File.Exists(SelectedTemplate.FilePath))
            {
                // The template name is remembered before printing, so the choice is kept even when
                // the printer later returns false.
                SaveDefaultTemplate(SelectedTemplate.Name);
                
                // PersonsWithPart is cleared before every run so a report type that does not
                // return recipients never leaves the previous report's list in place. Printers
                // that return a tuple replace it with their own list.
                JWSchedulerDataObject.PersonsWithPart.Clear();

                // Splitting by group has no meaning with a single group selected, or when the
                // current report type cannot split. Forcing the flag off here means every printer
                // below that takes SeparateByGroup receives false in those cases, whatever the
                // checkbox showed.
                if (JWSchedulerDataObject.IsSingleGroupSelected || !CanSeparateByGroup)
                {
                    // This writes the view-model property itself rather than a local copy, so the
                    // false value stays on SeparateByGroup after this call returns, not only for
                    // this one report.
                    SeparateByGroup = false;
                }

                // Each case calls one printer and then sets its own DiagnosticsReport flag, which
                // records that this report type has been used. The flag is set after the printer
                // call whether or not it succeeded.
                switch (SelectedReportType)
                {
                    // The weekly overview receives the weeks whose IsSelected is true in the Weeks
                    // collection's own order, with no sort. For example, if the second and fourth
                    // of five weeks are ticked, the printer gets exactly those two, second first.
                    // The tuple's second element takes the place of the PersonsWithPart list that
                    // was just cleared.
                    case UI_Objects.Enums.ReportTypes.WeeklyOverview:
                        (success, JWSchedulerDataObject.PersonsWithPart) = new WeeklyOverviewPrinter(JWSchedulerDataObject).SaveSchedule(
                            SelectedLanguageGroup,
                            Weeks.Where(x => x.IsSelected).ToList(),
                            IncludeFieldService,
                            IncludeAddresses,
                            SelectedTemplate.FilePath,
                            outputFile,
                            fileFormat
                        );
                        // The flag is assigned only after the printer call has returned, so an
                        // exception thrown inside the printer would leave it unset.
                        JWSchedulerDataObject.DiagnosticsReport.WeeklyOverview = true;
                        break;

                    // This printer returns only a bool, so PersonsWithPart stays as the empty list
                    // cleared above. Nine of its arguments are bools passed by position, and two
                    // of them could be swapped without a compile error, so their order has to
                    // follow the printer's parameter list exactly.
                    case UI_Objects.Enums.ReportTypes.FieldServiceGroups:
                        // SelectedNameFormatIndex is cast straight to NameFormats, so the combo
                        // box index and the enum's underlying values must line up; index 0 becomes
                        // whichever NameFormats member has the value 0.
                        success = new FieldServiceGroupsPrinter(JWSchedulerDataObject).SaveSchedule(
                            GroupByFamily,
                            IncludeTotals,
                            IncludeFieldServiceMeetings,
                            IncludeAddresses,
                            ShowUnassigned,
                            ShowFamilyHeadsOnly,
                            IncludeInactive,
                            IncludeChildren,
                            IncludeCLMStudents,
                            (NameFormats)SelectedNameFormatIndex,
                            SelectedTemplate.FilePath,
                            outputFile,
                            fileFormat
                        );
                        JWSchedulerDataObject.DiagnosticsReport.FieldServiceGroups = true;
                        break;

                    // Only a name format is passed here, with no selection of people or groups, so
                    // what the report holds is decided by the printer from the
                    // JWSchedulerDataObject it receives in its constructor.
                    case UI_Objects.Enums.ReportTypes.OtherGroups:
                        success = new OtherGroupsPrinter(JWSchedulerDataObject).SaveSchedule(
                            (NameFormats)SelectedNameFormatIndex,
                            SelectedTemplate.FilePath,
                            outputFile,
                            fileFormat
                        );
                        JWSchedulerDataObject.DiagnosticsReport.OtherGroups = true;
                        break;

                    // The whole SelectedMonth object is handed over, whereas the monthly
                    // maintenance schedule further down receives only SelectedMonth.Date.
                    case UI_Objects.Enums.ReportTypes.CongregationSummary:
                        success = new CongregationSummaryPrinter(JWSchedulerDataObject).SaveSchedule(
                            SelectedMonth,
                            SelectedTemplate.FilePath,
                            outputFile,
                            fileFormat
                        );
                        JWSchedulerDataObject.DiagnosticsReport.CongregationSummary = true;
                        break;

                    // This report takes no options beyond the template, output path and format, so
                    // its content depends only on the data object given to the printer.
                    case UI_Objects.Enums.ReportTypes.CongregationResponsibilities:
                        success = new CongregationResponsibilitiesPrinter(JWSchedulerDataObject).SaveSchedule(
                            SelectedTemplate.FilePath,
                            outputFile,
                            fileFormat
                        );
                        JWSchedulerDataObject.DiagnosticsReport.CongregationResponsibilities = true;
                        break;

                    // The S88 record uses one language group and the first ticked entry of
                    // YearsList, even if several years are ticked, unlike the regular pioneer
                    // hours report, which receives every ticked year.
                    case UI_Objects.Enums.ReportTypes.S88MeetingAttendanceRecord:
                        // IncludeGraphs decides only how the chart arguments are filled; the
                        // printer, language group and year are the same in both branches.
                        if (IncludeGraphs)
                        {
                            // The chart generator is called on the UI dispatcher, and the printer
                            // call sits inside the same delegate so the chart bytes and the save
                            // run together on that thread. Dispatcher.Invoke is synchronous, so
                            // success is assigned before the code after it runs.
                            Application.Current.Dispatcher.Invoke(() =>
                            {
                                // Both charts and the printer use the first selected year. With no
                                // year selected, FirstOrDefault returns null.
                                var midweekChart = _chartGenerator.CreateMidweekMeetingAttendanceChart(SelectedLanguageGroup, YearsList.Where(x => x.IsSelected).FirstOrDefault().Number);
                                // The year query is evaluated again here instead of reusing a
                                // value, so both charts and the printer agree on the year only
                                // because the selection is read three times in a row on the same
                                // thread.
                                var weekendChart = _chartGenerator.CreateWeekendMeetingAttendanceChart(SelectedLanguageGroup, YearsList.Where(x => x.IsSelected).FirstOrDefault().Number);

                                // The charts receive the year's Number, while the printer receives
                                // the year object returned by FirstOrDefault.
                                success = new S88MeetingAttendancePrinter(JWSchedulerDataObject).SaveSchedule(
                                    SelectedLanguageGroup,
                                    YearsList.Where(x => x.IsSelected).FirstOrDefault(),
                                    midweekChart,
                                    weekendChart,
                                    SelectedTemplate.FilePath,
                                    outputFile,
                                    fileFormat
                                );
                            });
                        }
                        else
                        {
                            // Without graphs, empty byte arrays go in the chart slots, so the
                            // printer always receives a non-null array for each chart.
                            success = new S88MeetingAttendancePrinter(JWSchedulerDataObject).SaveSchedule(
                                SelectedLanguageGroup,
                                YearsList.Where(x => x.IsSelected).FirstOrDefault(),
                                new byte[0],
                                new byte[0],
                                SelectedTemplate.FilePath,
                                outputFile,
                                fileFormat
                            );
                        }

                        // This flag is reached after either branch of the IncludeGraphs test, so
                        // it records the report type whether charts were built or not.
                        JWSchedulerDataObject.DiagnosticsReport.S88MeetingAttendanceRecord = true;
                        break;

                    // Literature requests, like several other reports here, take no options, and
                    // the printer returns only a bool, leaving PersonsWithPart empty.
                    case UI_Objects.Enums.ReportTypes.LiteratureRequests:
                        success = new LiteratureRequestsPrinter(JWSchedulerDataObject).SaveSchedule(
                            SelectedTemplate.FilePath,
                            outputFile,
                            fileFormat
                        );
                        JWSchedulerDataObject.DiagnosticsReport.LiteratureRequests = true;
                        break;

                    // S10 reads the single SelectedYear property rather than the ticked entries of
                    // YearsList used by the S88 and S21 reports.
                    case UI_Objects.Enums.ReportTypes.S10CongregationAnalysisReport:
                        success = new S10CongregationAnalysisReportPrinter(JWSchedulerDataObject).SaveSchedule(
                            SelectedYear,
                            SelectedTemplate.FilePath,
                            outputFile,
                            fileFormat
                        );
                        JWSchedulerDataObject.DiagnosticsReport.S10CongregationAnalysisReport = true;
                        break;

                    // Both branches select people the same way and both assign the tuple result,
                    // so PersonsWithPart is replaced by the printer's list whichever branch runs.
                    case UI_Objects.Enums.ReportTypes.S21PublisherCards:

                        // With graphs, the person list is built once inside the dispatcher
                        // delegate so the chart list and the person list share the same order.
                        // byteList[i] is the chart for personsPart[i]; for example, three selected
                        // people give three charts in FullNameReverse order.
                        if (IncludeGraphs)
                        {
                            Application.Current.Dispatcher.Invoke(() =>
                            {
                                // Only people selected in the current search-filtered list are
                                // printed, sorted by FullNameReverse. The same filter and order
                                // are repeated in the no-graph branch so both branches print the
                                // same people.
                                var personsPart = JWSchedulerDataObject.PersonsAssignFilteredBySearch
                                    .Where(x => x.IsSelected).OrderBy(x => x.FullNameReverse)
                                    .ToList();

                                // byteList grows by one Add per loop pass, so its Count equals
                                // personsPart.Count when it reaches the printer; with nobody
                                // selected, both lists are empty and no chart is created.
                                var byteList = new List<byte[]>();

                                // Every chart in this loop is built on the UI thread, so the
                                // interface stays busy for the whole loop and the save that
                                // follows; ten selected people mean ten chart calls before the
                                // file is written.
                                foreach (var person in personsPart)
                                {
                                    // The final argument asks the chart generator for a chart per
                                    // person for the first selected year only, while the printer
                                    // itself receives every selected year.
                                    byteList.Add(
                                        _chartGenerator.CreatePublisherReportChart(
                                            person.PersonID,
                                            YearsList.Where(x => x.IsSelected).FirstOrDefault().Number,
                                            true
                                        )
                                    );
                                }

                                (success, JWSchedulerDataObject.PersonsWithPart) = new PublisherCardsPrinter(JWSchedulerDataObject).SavePublisherCards(
                                    personsPart,
                                    YearsList.Where(x => x.IsSelected).ToList(),
                                    byteList,
                                    (NameFormats)SelectedNameFormatIndex,
                                    SendIndividually,
                                    SelectedTemplate.FilePath,
                                    outputFile,
                                    fileFormat
                                );
                            });
                        }
                        else
                        {
                            (success, JWSchedulerDataObject.PersonsWithPart) = new PublisherCardsPrinter(JWSchedulerDataObject).SavePublisherCards(
                                JWSchedulerDataObject.PersonsAssignFilteredBySearch
                                    .Where(x => x.IsSelected).OrderBy(x => x.FullNameReverse)
                                    .ToList(),
                                YearsList.Where(x => x.IsSelected).ToList(),
                                new List<byte[]>(),
                                (NameFormats)SelectedNameFormatIndex,
                                SendIndividually,
                                SelectedTemplate.FilePath,
                                outputFile,
                                fileFormat
                            );
                        }

                        // This flag is set after either branch, in the same way as the S88 case
                        // above.
                        JWSchedulerDataObject.DiagnosticsReport.S21PublisherCards = true;
                        break;

                    // The CO variant of the publisher cards receives no person list and no years,
                    // only the name format and OneFilePerGroup, and it returns just a bool, so
                    // PersonsWithPart stays empty.
                    case UI_Objects.Enums.ReportTypes.S21PublisherCardsForCO:
                        success = new PublisherCardsPrinter(JWSchedulerDataObject).SavePublisherCardsForCO(
                            (NameFormats)SelectedNameFormatIndex,
                            OneFilePerGroup,
                            SelectedTemplate.FilePath,
                            outputFile,
                            fileFormat
                        );
                        JWSchedulerDataObject.DiagnosticsReport.S21PublisherCardsForCO = true;
                        break;

                    case UI_Objects.Enums.ReportTypes.CongregationFieldServiceSummary:
                        // The four field service charts are built for the selected month and
                        // passed to the printer in a fixed order: publishers, auxiliary pioneers,
                        // regular pioneers, total. The printer's parameters follow that order.
                        if (IncludeGraphs)
                        {
                            Application.Current.Dispatcher.Invoke(() =>
                            {
                                // All four charts use the same date, SelectedMonth.Date, while the
                                // printer receives the SelectedMonth object itself.
                                var publishersChart = _chartGenerator.CreateFieldServicePublishersChart(SelectedMonth.Date, true);
                                var auxiliaryChart = _chartGenerator.CreateFieldServiceAuxiliaryPioneersChart(SelectedMonth.Date, true);
                                var regularPioneersChart = _chartGenerator.CreateFieldServiceRegularPioneersChart(SelectedMonth.Date, true);
                                var totalChart = _chartGenerator.CreateFieldServiceTotalChart(SelectedMonth.Date, true);

                                // The four chart arrays are passed by position, and all of them
                                // have the same type byte[], so swapping two of them would still
                                // compile; their order has to match the printer's parameters.
                                success = new CongregationFieldServiceSummaryPrinter(JWSchedulerDataObject).SaveSchedule(
                                    SelectedMonth,
                                    publishersChart,
                                    auxiliaryChart,
                                    regularPioneersChart,
                                    totalChart,
                                    SelectedTemplate.FilePath,
                                    outputFile,
                                    fileFormat
                                );
                            });
                        }
                        else
                        {
                            // Four empty arrays keep the argument positions the same as in the
                            // graph branch when charts are not wanted.
                            success = new CongregationFieldServiceSummaryPrinter(JWSchedulerDataObject).SaveSchedule(
                                SelectedMonth,
                                new byte[0],
                                new byte[0],
                                new byte[0],
                                new byte[0],
                                SelectedTemplate.FilePath,
                                outputFile,
                                fileFormat
                            );
                        }

                        JWSchedulerDataObject.DiagnosticsReport.CongregationFieldServiceSummary = true;
                        break;

                    case UI_Objects.Enums.ReportTypes.CongregationFieldServiceTotals:
                        // The group selection index is cast straight to
                        // CongregationFieldServiceTotalsGroups, so the order of the combo box
                        // items must match the enum's values.
                        success = new CongregationFieldServiceTotalsPrinter(JWSchedulerDataObject).SaveReport(
                            (CongregationFieldServiceTotalsGroups)SelectedCongregationFieldServiceTotalsGroupIndex,
                            SelectedStartMonth.Date,
                            SelectedEndMonth.Date,
                            SelectedTemplate.FilePath,
                            outputFile,
                            fileFormat
                        );
                        // This case passes the .Date of the start and end months, while the
                        // publishers summary below passes the month objects themselves.
                        JWSchedulerDataObject.DiagnosticsReport.CongregationFieldServiceTotals = true;
                        break;

                    // The people passed are the ticked entries of the search-filtered list in that
                    // list's own order, without the FullNameReverse sort that the S21 cards apply.
                    // SeparateByGroup may already have been forced to false above, and
                    // GetSelectedFilterText(true) supplies the description text for the current
                    // filter.
                    case UI_Objects.Enums.ReportTypes.PublishersFieldServiceSummary:
                        (success, JWSchedulerDataObject.PersonsWithPart) = new PublishersFieldServiceSummaryPrinter(JWSchedulerDataObject).SaveSchedule(
                            SelectedStartMonth,
                            SelectedEndMonth,
                            JWSchedulerDataObject.PersonsAssignFilteredBySearch.Where(x => x.IsSelected).ToList(),
                            GetSelectedFilterText(true),
                            IncludeAverages,
                            SeparateByGroup,
                            SendIndividually,
                            SelectedTemplate.FilePath,
                            outputFile,
                            fileFormat
                        );
                        // The tuple assignment above has already replaced PersonsWithPart by the
                        // time this flag is set, so recipients from this report are available to
                        // later code even if success is false.
                        JWSchedulerDataObject.DiagnosticsReport.PublishersFieldServiceSummary = true;
                        break;

                    // SelectedPublishersFieldServiceDetailedType is cast straight to the enum, so,
                    // as with the other index casts here, the order of the UI choices must match
                    // the enum's underlying values.
                    case UI_Objects.Enums.ReportTypes.PublishersFieldServiceDetailed:
                        (success, JWSchedulerDataObject.PersonsWithPart) = new PublishersFieldServiceDetailedPrinter(JWSchedulerDataObject).SaveSchedule(
                            SelectedMonth,
                            (PublishersFieldServiceDetailedTypes)SelectedPublishersFieldServiceDetailedType,
                            JWSchedulerDataObject.PersonsAssignFilteredBySearch.Where(x => x.IsSelected).ToList(),
                            GetSelectedFilterText(true),
                            SeparateByGroup,
                            SendIndividually,
                            SelectedTemplate.FilePath,
                            outputFile,
                            fileFormat
                        );
                        JWSchedulerDataObject.DiagnosticsReport.PublishersFieldServiceDetailed = true;
                        break;

                    // This summary needs only the selected month, and its bool result leaves
                    // PersonsWithPart empty.
                    case UI_Objects.Enums.ReportTypes.JWOrgSummary:
                        success = new JWOrgSummaryPrinter(JWSchedulerDataObject).SaveSchedule(
                            SelectedMonth,
                            SelectedTemplate.FilePath,
                            outputFile,
                            fileFormat
                        );
                        JWSchedulerDataObject.DiagnosticsReport.JWOrgSummary = true;
                        break;

                    // The group collection report takes only a month and SendIndividually, and its
                    // tuple result supplies the new PersonsWithPart.
                    case UI_Objects.Enums.ReportTypes.GroupFieldServiceReportsCollection:
                        (success, JWSchedulerDataObject.PersonsWithPart) = new GroupFieldServiceReportsCollectionPrinter(JWSchedulerDataObject).SaveSchedule(
                            SelectedMonth,
                            SendIndividually,
                            SelectedTemplate.FilePath,
                            outputFile,
                            fileFormat
                        );
                        JWSchedulerDataObject.DiagnosticsReport.GroupFieldServiceReportsCollection = true;
                        break;

                    // IncludeInactive is passed through to the printer, and the resulting
                    // recipient list replaces PersonsWithPart.
                    case UI_Objects.Enums.ReportTypes.MissingReports:
                        (success, JWSchedulerDataObject.PersonsWithPart) = new MissingReportsPrinter(JWSchedulerDataObject).SaveSchedule(
                            SelectedMonth,
                            SendIndividually,
                            IncludeInactive,
                            SelectedTemplate.FilePath,
                            outputFile,
                            fileFormat
                        );
                        JWSchedulerDataObject.DiagnosticsReport.MissingReports = true;
                        break;

                    // This call takes the same arguments in the same order as the missing reports
                    // case above but goes to a different printer class, so the two can be changed
                    // independently.
                    case UI_Objects.Enums.ReportTypes.MissingAndZeroHourReportsHistory:
                        (success, JWSchedulerDataObject.PersonsWithPart) = new MissingAndZeroHourReportsPrinter(JWSchedulerDataObject).SaveSchedule(
                            SelectedMonth,
                            SendIndividually,
                            IncludeInactive,
                            SelectedTemplate.FilePath,
                            outputFile,
                            fileFormat
                        );
                        JWSchedulerDataObject.DiagnosticsReport.MissingAndZeroHourReportsHistory = true;
                        break;

                    // Pioneers take just the selected month, and nothing here affects
                    // PersonsWithPart beyond the clear done earlier.
                    case UI_Objects.Enums.ReportTypes.Pioneers:
                        success = new PioneersPrinter(JWSchedulerDataObject).SaveSchedule(
                            SelectedMonth,
                            SelectedTemplate.FilePath,
                            outputFile,
                            fileFormat
                        );
                        JWSchedulerDataObject.DiagnosticsReport.Pioneers = true;
                        break;

                    // Every ticked year is passed as a list, in YearsList order. For example, with
                    // two years ticked the printer receives two year objects; with none ticked it
                    // receives an empty list.
                    case UI_Objects.Enums.ReportTypes.RegularPioneerHours:
                        success = new RegularPioneerHoursPrinter(JWSchedulerDataObject).SaveSchedule(
                            YearsList.Where(x => x.IsSelected).ToList(),
                            SelectedTemplate.FilePath,
                            outputFile,
                            fileFormat
                        );
                        JWSchedulerDataObject.DiagnosticsReport.RegularPioneerHours = true;
                        break;

                    // This report has no selection input at all; what it includes is decided by
                    // the printer from the data object.
                    case UI_Objects.Enums.ReportTypes.Baptised1Year:
                        success = new Baptised1YearPrinter(JWSchedulerDataObject).SaveSchedule(
                            SelectedTemplate.FilePath,
                            outputFile,
                            fileFormat
                        );
                        JWSchedulerDataObject.DiagnosticsReport.Baptised1Year = true;
                        break;

                    // The flag set for this report is named Persons on DiagnosticsReport, not
                    // PersonList, so searches for the report type name will not find it.
                    case UI_Objects.Enums.ReportTypes.PersonList:
                        success = new PersonListPrinter(JWSchedulerDataObject).SaveSchedule(
                            JWSchedulerDataObject.PersonsAssignFilteredBySearch.Where(x => x.IsSelected).ToList(),
                            GetSelectedFilterText(true),
                            IncludePrivilegeTags,
                            SelectedTemplate.FilePath,
                            outputFile,
                            fileFormat
                        );
                        JWSchedulerDataObject.DiagnosticsReport.Persons = true;
                        break;

                    // SeparateByGroup and GroupByFamily are passed as two separate bools, and the
                    // first of these may have been forced to false before the switch.
                    case UI_Objects.Enums.ReportTypes.PersonContactInformation:
                        (success, JWSchedulerDataObject.PersonsWithPart) = new PersonContactInformationPrinter(JWSchedulerDataObject).SaveSchedule(
                            JWSchedulerDataObject.PersonsAssignFilteredBySearch.Where(x => x.IsSelected).ToList(),
                            GetSelectedFilterText(true),
                            SeparateByGroup,
                            GroupByFamily,
                            SendIndividually,
                            SelectedTemplate.FilePath,
                            outputFile,
                            fileFormat
                        );
                        JWSchedulerDataObject.DiagnosticsReport.PersonContactInformation = true;
                        break;

                    // This printer takes two include flags, IncludeSpiritual and IncludeAssign,
                    // and no filter text; its bool result leaves PersonsWithPart empty.
                    case UI_Objects.Enums.ReportTypes.PersonDetailedInformation:
                        success = new PersonDetailedInformationPrinter(JWSchedulerDataObject).SaveSchedule(
                            JWSchedulerDataObject.PersonsAssignFilteredBySearch.Where(x => x.IsSelected).ToList(),
                            IncludeSpiritual,
                            IncludeAssign,
                            SelectedTemplate.FilePath,
                            outputFile,
                            fileFormat
                        );
                        JWSchedulerDataObject.DiagnosticsReport.PersonDetailedInformation = true;
                        break;

                    // Unlike most person reports, this one passes no filter text, only the ticked
                    // people and SendIndividually.
                    case UI_Objects.Enums.ReportTypes.PersonInformationCheck:
                        (success, JWSchedulerDataObject.PersonsWithPart) = new PersonInformationCheckPrinter(JWSchedulerDataObject).SaveSchedule(
                            JWSchedulerDataObject.PersonsAssignFilteredBySearch.Where(x => x.IsSelected).ToList(),
                            SendIndividually,
                            SelectedTemplate.FilePath,
                            outputFile,
                            fileFormat
                        );
                        JWSchedulerDataObject.DiagnosticsReport.PersonInformationCheck = true;
                        break;

                    // The full emergency contact list returns recipients and takes
                    // SendIndividually, while the condensed list below returns only a bool and
                    // takes IncludeAddresses and ShowFirstEmergencyContactOnly instead.
                    case UI_Objects.Enums.ReportTypes.EmergencyContactList:
                        (success, JWSchedulerDataObject.PersonsWithPart) = new EmergencyContactListPrinter(JWSchedulerDataObject).SaveSchedule(
                            JWSchedulerDataObject.PersonsAssignFilteredBySearch.Where(x => x.IsSelected).ToList(),
                            GetSelectedFilterText(true),
                            (NameFormats)SelectedNameFormatIndex,
                            SeparateByGroup,
                            GroupByFamily,
                            SendIndividually,
                            SelectedTemplate.FilePath,
                            outputFile,
                            fileFormat
                        );
                        JWSchedulerDataObject.DiagnosticsReport.EmergencyContactList = true;
                        break;

                    // The condensed list takes five bools and a name format in a fixed position,
                    // so the same argument-order care applies as for the field service groups
                    // report.
                    case UI_Objects.Enums.ReportTypes.EmergencyContactListCondensed:
                        success = new EmergencyContactListCondensedPrinter(JWSchedulerDataObject).SaveSchedule(
                            JWSchedulerDataObject.PersonsAssignFilteredBySearch.Where(x => x.IsSelected).ToList(),
                            GetSelectedFilterText(true),
                            (NameFormats)SelectedNameFormatIndex,
                            SeparateByGroup,
                            GroupByFamily,
                            IncludeAddresses,
                            ShowFirstEmergencyContactOnly,
                            SelectedTemplate.FilePath,
                            outputFile,
                            fileFormat
                        );
                        JWSchedulerDataObject.DiagnosticsReport.EmergencyContactListCondensed = true;
                        break;

                    // This spiritual summary has the same argument shape as the contact
                    // information report, a person list, filter text, three bools, then the
                    // template, output file and format.
                    case UI_Objects.Enums.ReportTypes.PersonsSpiritualSummary:
                        (success, JWSchedulerDataObject.PersonsWithPart) = new PersonsSpiritualSummaryPrinter(JWSchedulerDataObject).SaveSchedule(
                            JWSchedulerDataObject.PersonsAssignFilteredBySearch.Where(x => x.IsSelected).ToList(),
                            GetSelectedFilterText(true),
                            SeparateByGroup,
                            GroupByFamily,
                            SendIndividually,
                            SelectedTemplate.FilePath,
                            outputFile,
                            fileFormat
                        );
                        JWSchedulerDataObject.DiagnosticsReport.PersonsSpiritualSummary = true;
                        break;              

                    // UseShortDateFormat is the only argument this case adds to the common
                    // person-report shape of list, filter text, SeparateByGroup, GroupByFamily and
                    // SendIndividually.
                    case UI_Objects.Enums.ReportTypes.PersonAwayPeriods:
                        (success, JWSchedulerDataObject.PersonsWithPart) = new PersonAwayPeriodsPrinter(JWSchedulerDataObject).SaveSchedule(
                            JWSchedulerDataObject.PersonsAssignFilteredBySearch.Where(x => x.IsSelected).ToList(),
                            GetSelectedFilterText(true),
                            SeparateByGroup,
                            GroupByFamily,
                            SendIndividually,
                            UseShortDateFormat,
                            SelectedTemplate.FilePath,
                            outputFile,
                            fileFormat
                        );
                        break;

                    // AppPersons uses the ticked people and SeparateByGroup but not GroupByFamily,
                    // and its tuple result becomes the new PersonsWithPart.
                    case UI_Objects.Enums.ReportTypes.AppPersons:
                        (success, JWSchedulerDataObject.PersonsWithPart) = new AppPersonsPrinter(JWSchedulerDataObject).SaveSchedule(
                            JWSchedulerDataObject.PersonsAssignFilteredBySearch.Where(x => x.IsSelected).ToList(),
                            GetSelectedFilterText(true),
                            SeparateByGroup,
                            SendIndividually,
                            SelectedTemplate.FilePath,
                            outputFile,
                            fileFormat
                        );
                        JWSchedulerDataObject.DiagnosticsReport.AppPersons = true;
                        break;

                    // This is the only call in the method that passes false to
                    // GetSelectedFilterText; every other person report passes true.
                    case UI_Objects.Enums.ReportTypes.CongregationResponsibilitiesByPerson:
                        success = new CongregationResponsibilitiesByPersonPrinter(JWSchedulerDataObject).SaveSchedule(
                            JWSchedulerDataObject.PersonsAssignFilteredBySearch.Where(x => x.IsSelected).ToList(),
                            GetSelectedFilterText(false),
                            IncludeGroupResponsibilities,
                            SelectedTemplate.FilePath,
                            outputFile,
                            fileFormat
                        );
                        JWSchedulerDataObject.DiagnosticsReport.CongregationResponsibilitiesByPerson = true;
                        break;

                    // Assignments by person takes the same argument list as CLMAssignmentsByPerson
                    // further down, and both return only a bool.
                    case UI_Objects.Enums.ReportTypes.AssignmentsByPerson:
                        success = new AssignmentsByPersonPrinter(JWSchedulerDataObject).SaveSchedule(
                            JWSchedulerDataObject.PersonsAssignFilteredBySearch.Where(x => x.IsSelected).ToList(),
                            GetSelectedFilterText(true),
                            SeparateByGroup,
                            SelectedTemplate.FilePath,
                            outputFile,
                            fileFormat
                        );
                        JWSchedulerDataObject.DiagnosticsReport.AssignmentsByPerson = true;
                        break;

                    // Selected weeks are passed in the Weeks collection's order, not sorted by
                    // date as the field service and public witnessing schedules are.
                    case UI_Objects.Enums.ReportTypes.LifeAndMinistrySchedule:
                        (success, JWSchedulerDataObject.PersonsWithPart) = new LifeAndMinistrySchedulePrinter(JWSchedulerDataObject).SaveSchedule(
                            SelectedLanguageGroup,
                            Weeks.Where(x => x.IsSelected).ToList(),
                            SelectedTemplate.FilePath,
                            outputFile,
                            fileFormat
                        );

                        // The schedule layout is inferred from the template file path and recorded
                        // for diagnostics. The checks run in order, so a path containing both "2
                        // Weeks" and "Alternate" is recorded as "2 Weeks". A path matching none
                        // leaves LifeAndMinistryScheduleType unchanged.
                        if (SelectedTemplate.FilePath.Contains("2 Weeks"))
                        {
                            // String.Contains here is an ordinal, case-sensitive substring test on
                            // the whole path, folder names included. For example, a template
                            // stored under a folder whose name contains "4 Weeks" would be
                            // recorded as "4 Weeks" whatever the file itself is called.
                            JWSchedulerDataObject.DiagnosticsReport.LifeAndMinistryScheduleType = "2 Weeks";
                        }
                        else if (SelectedTemplate.FilePath.Contains("4 Weeks"))
                        {
                            JWSchedulerDataObject.DiagnosticsReport.LifeAndMinistryScheduleType = "4 Weeks";
                        }
                        else if (SelectedTemplate.FilePath.Contains("S-140"))
                        {
                            JWSchedulerDataObject.DiagnosticsReport.LifeAndMinistryScheduleType = "S-140";
                        }
                        else if (SelectedTemplate.FilePath.Contains("Alternate"))
                        {
                            JWSchedulerDataObject.DiagnosticsReport.LifeAndMinistryScheduleType = "Alternate";
                        }
                        // The usage flag is set after the schedule type, and it is set even when
                        // none of the four path tests matched.
                        JWSchedulerDataObject.DiagnosticsReport.LifeAndMinistrySchedule = true;
                        break;

                    // The chairman outline uses the selected language group and weeks plus
                    // SendIndividually, and its tuple result replaces PersonsWithPart.
                    case UI_Objects.Enums.ReportTypes.ChairmanOutline:
                        (success, JWSchedulerDataObject.PersonsWithPart) = new ChairmanOutlinePrinter(JWSchedulerDataObject).SaveSchedule(
                            SelectedLanguageGroup,
                            Weeks.Where(x => x.IsSelected).ToList(),
                            SendIndividually,
                            SelectedTemplate.FilePath,
                            outputFile,
                            fileFormat
                        );
                        JWSchedulerDataObject.DiagnosticsReport.ChairmanOutline = true;
                        break;

                    // SelectedSlipOption is cast to SlipOptions, so its values must line up with
                    // the enum's underlying values in the same way as the other casts in this
                    // method.
                    case UI_Objects.Enums.ReportTypes.AssignmentSlips:
                        (success, JWSchedulerDataObject.PersonsWithPart) = new AssignmentSlipsPrinter(JWSchedulerDataObject).SaveSchedule(
                            SelectedLanguageGroup,
                            Weeks.Where(x => x.IsSelected).ToList(),
                            (SlipOptions)SelectedSlipOption,
                            ShowContactDetails,
                            SendIndividually,
                            SelectedTemplate.FilePath,
                            outputFile,
                            fileFormat
                        );
                        JWSchedulerDataObject.DiagnosticsReport.AssignmentSlips = true;
                        break;

                    // School worksheets take the same arguments as the chairman outline, but go to
                    // a different printer class.
                    case UI_Objects.Enums.ReportTypes.SchoolWorksheets:
                        (success, JWSchedulerDataObject.PersonsWithPart) = new SchoolWorksheetsPrinter(JWSchedulerDataObject).SaveSchedule(
                            SelectedLanguageGroup,
                            Weeks.Where(x => x.IsSelected).ToList(),
                            SendIndividually,
                            SelectedTemplate.FilePath,
                            outputFile,
                            fileFormat
                        );
                        JWSchedulerDataObject.DiagnosticsReport.SchoolWorksheets = true;
                        break;

                    // CLMAssignmentsByPerson is constructed directly by that name and is called
                    // like the other printers, with the data object in its constructor and
                    // SaveSchedule returning a bool.
                    case UI_Objects.Enums.ReportTypes.CLMAssignmentsByPerson:
                        success = new CLMAssignmentsByPerson(JWSchedulerDataObject).SaveSchedule(
                            JWSchedulerDataObject.PersonsAssignFilteredBySearch.Where(x => x.IsSelected).ToList(),
                            GetSelectedFilterText(true),
                            SeparateByGroup,
                            SelectedTemplate.FilePath,
                            outputFile,
                            fileFormat
                        );
                        JWSchedulerDataObject.DiagnosticsReport.CLMAssignmentsByPerson = true;
                        break;

                    // School usage history receives the start and end month objects, not their
                    // Date values, and takes no further options.
                    case UI_Objects.Enums.ReportTypes.SchoolUsageHistory:
                        success = new SchoolUsageHistoryPrinter(JWSchedulerDataObject).SaveSchedule(
                            SelectedStartMonth,
                            SelectedEndMonth,
                            SelectedTemplate.FilePath,
                            outputFile,
                            fileFormat
                        );
                        JWSchedulerDataObject.DiagnosticsReport.SchoolUsageHistory = true;
                        break;

                    // Non-school usage history takes exactly the same arguments as the school
                    // usage history above but uses its own printer class.
                    case UI_Objects.Enums.ReportTypes.NonSchoolUsageHistory:
                        success = new NonSchoolUsageHistoryPrinter(JWSchedulerDataObject).SaveSchedule(
                            SelectedStartMonth,
                            SelectedEndMonth,
                            SelectedTemplate.FilePath,
                            outputFile,
                            fileFormat
                        );
                        JWSchedulerDataObject.DiagnosticsReport.NonSchoolUsageHistory = true;
                        break;

                    case UI_Objects.Enums.ReportTypes.PublicTalkSchedule:
                        // The public talk layout is chosen from the template path: any path
                        // containing "Alternate" uses SaveAlternateSchedule with the same
                        // arguments, and all others use SaveSchedule.
                        if (SelectedTemplate.FilePath.Contains("Alternate"))
                        {
                            // The alternate and standard methods receive identical argument lists,
                            // so any new option must be added to both calls to keep the two
                            // layouts in step.
                            success = new PublicTalkSchedulePrinter(JWSchedulerDataObject).SaveAlternateSchedule(
                                SelectedLanguageGroup,
                                SelectedStartMonth,
                                SelectedEndMonth,
                                ShowOutlineNumbers,
                                IncludeHospitality,
                                IncludeAwaySpeakers,
                                SelectedTemplate.FilePath,
                                outputFile,
                                fileFormat
                            );
                        }
                        else
                        {
                            success = new PublicTalkSchedulePrinter(JWSchedulerDataObject).SaveSchedule(
                                SelectedLanguageGroup,
                                SelectedStartMonth,
                                SelectedEndMonth,
                                ShowOutlineNumbers,
                                IncludeHospitality,
                                IncludeAwaySpeakers,
                                SelectedTemplate.FilePath,
                                outputFile,
                                fileFormat
                            );
                        }

                        // The flag does not record which of the two layouts was used, unlike the
                        // Life and Ministry schedule, which records its template type.
                        JWSchedulerDataObject.DiagnosticsReport.PublicTalkSchedule = true;
                        break;

                    // Public talk assignments take a month range and SendIndividually, and the
                    // returned list replaces PersonsWithPart.
                    case UI_Objects.Enums.ReportTypes.PublicTalkAssignments:
                        (success, JWSchedulerDataObject.PersonsWithPart) = new PublicTalkAssignmentsPrinter(JWSchedulerDataObject).SaveSchedule(
                            SelectedStartMonth,
                            SelectedEndMonth,
                            SendIndividually,
                            SelectedTemplate.FilePath,
                            outputFile,
                            fileFormat
                        );
                        JWSchedulerDataObject.DiagnosticsReport.PublicTalkAssignments = true;
                        break;

                    // This report has no options but still returns a recipient list, which becomes
                    // the new PersonsWithPart.
                    case UI_Objects.Enums.ReportTypes.AwayPublicTalksList:
                        (success, JWSchedulerDataObject.PersonsWithPart) = new AwayPublicTalksListPrinter(JWSchedulerDataObject).SaveSchedule(
                            SelectedTemplate.FilePath,
                            outputFile,
                            fileFormat
                        );
                        JWSchedulerDataObject.DiagnosticsReport.AwayPublicTalksList = true;
                        break;

                    case UI_Objects.Enums.ReportTypes.PublicSpeakersList:
                        // The filter by ID runs first. The special ID "ALL" then replaces that
                        // result with the whole list, which includes the user's own congregation.
                        var publicSpeakerCongregations = JWSchedulerDataObject.PublicSpeakerCongregationsWithSelf.Where(x => x.ID == SelectedPublicSpeakerCongregationID).ToList();
                        // For any ID other than "ALL", the list holds every congregation whose ID
                        // equals the selection; this is usually one, is empty when nothing
                        // matches, and would hold all of them if the same ID appeared more than
                        // once.
                        if (SelectedPublicSpeakerCongregationID == "ALL")
                        {
                            // This assigns the data object's list itself rather than a copy made
                            // by ToList.
                            publicSpeakerCongregations = JWSchedulerDataObject.PublicSpeakerCongregationsWithSelf;
                        }
                        // IncludeLocalSpeakers is the only option passed alongside the
                        // congregation list.
                        success = new PublicSpeakersListPrinter(JWSchedulerDataObject).SaveSchedule(
                            publicSpeakerCongregations,
                            IncludeLocalSpeakers,
                            SelectedTemplate.FilePath,
                            outputFile,
                            fileFormat
                        );
                        JWSchedulerDataObject.DiagnosticsReport.PublicSpeakersList = true;
                        break;

                    // VisitingSpeakersOnly narrows the upcoming speaker report, and the month
                    // range is passed as the month objects themselves.
                    case UI_Objects.Enums.ReportTypes.UpcomingPublicSpeakers:
                        (success, JWSchedulerDataObject.PersonsWithPart) = new UpcomingPublicSpeakersPrinter(JWSchedulerDataObject).SaveSchedule(
                            SelectedStartMonth,
                            SelectedEndMonth,
                            VisitingSpeakersOnly,
                            SelectedTemplate.FilePath,
                            outputFile,
                            fileFormat
                        );
                        JWSchedulerDataObject.DiagnosticsReport.UpcomingPublicSpeakers = true;
                        break;

                    // This printer takes two include flags before SendIndividually, and all three
                    // are bools passed by position.
                    case UI_Objects.Enums.ReportTypes.VisitingSpeakerInvitations:
                        (success, JWSchedulerDataObject.PersonsWithPart) = new VisitingSpeakerInvitationsPrinter(JWSchedulerDataObject).SaveSchedule(
                            SelectedStartMonth,
                            SelectedEndMonth,
                            IncludeZoomDetails,
                            IncludeOtherSpeakers,
                            SendIndividually,
                            SelectedTemplate.FilePath,
                            outputFile,
                            fileFormat
                        );
                        JWSchedulerDataObject.DiagnosticsReport.VisitingSpeakerInvitations = true;
                        break;

                    // Public talk history takes no options; its bool result leaves PersonsWithPart
                    // empty.
                    case UI_Objects.Enums.ReportTypes.PublicTalkHistory:
                        success = new PublicTalkHistoryPrinter(JWSchedulerDataObject).SaveSchedule(
                            SelectedTemplate.FilePath,
                            outputFile,
                            fileFormat
                        );
                        JWSchedulerDataObject.DiagnosticsReport.PublicTalkHistory = true;
                        break;

                    case UI_Objects.Enums.ReportTypes.PublicSpeakersExchangeSummary:
                        // Only one congregation is passed here. When no ID matches, including
                        // "ALL", FirstOrDefault gives null.
                        var congregation = JWSchedulerDataObject.PublicSpeakerCongregations.Where(x => x.ID == SelectedPublicSpeakerCongregationID).FirstOrDefault();
                        // The search uses PublicSpeakerCongregations, not the WithSelf list, so an
                        // ID found only in the WithSelf list also leads to null here.
                        success = new PublicSpeakersExchangeSummaryPrinter(JWSchedulerDataObject).SaveSchedule(
                            congregation,
                            SelectedTemplate.FilePath,
                            outputFile,
                            fileFormat
                        );
                        JWSchedulerDataObject.DiagnosticsReport.PublicSpeakersExchangeSummary = true;
                        break;

                    case UI_Objects.Enums.ReportTypes.PublicSpeakersExchangeHistory:
                        // Unlike the speakers list above, this uses PublicSpeakerCongregations, so
                        // the user's own congregation is not included even for "ALL".
                        var speakerCongregations = JWSchedulerDataObject.PublicSpeakerCongregations.Where(x => x.ID == SelectedPublicSpeakerCongregationID).ToList();
                        if (SelectedPublicSpeakerCongregationID == "ALL")
                        {
                            // ToList builds a new list here, so the printer receives a separate
                            // copy, whereas the speakers-list case above passes the data object's
                            // own list for "ALL".
                            speakerCongregations = JWSchedulerDataObject.PublicSpeakerCongregations.ToList();
                        }
                        // FutureDatesOnly is the only extra option, passed after the congregation
                        // list.
                        success = new PublicSpeakersExchangeHistoryPrinter(JWSchedulerDataObject).SaveSchedule(
                            speakerCongregations,
                            FutureDatesOnly,
                            SelectedTemplate.FilePath,
                            outputFile,
                            fileFormat
                        );
                        JWSchedulerDataObject.DiagnosticsReport.PublicSpeakersExchangeHistory = true;
                        break;

                    // This person list takes no options and returns only a bool.
                    case UI_Objects.Enums.ReportTypes.WeekendAssignmentsPersonList:
                        success = new WeekendAssignmentsPersonListPrinter(JWSchedulerDataObject).SaveSchedule(
                            SelectedTemplate.FilePath,
                            outputFile,
                            fileFormat
                        );
                        JWSchedulerDataObject.DiagnosticsReport.WeekendAssignmentsPersonList = true;
                        break;

                    case UI_Objects.Enums.ReportTypes.FieldServiceSchedule:
                        // Templates whose path contains "1 Week" are printed week by week, and all
                        // others month by month. Both receive the selected weeks sorted by date,
                        // so printing does not depend on the order of selection.
                        if (SelectedTemplate.FilePath.Contains("1 Week"))
                        {
                            (success, JWSchedulerDataObject.PersonsWithPart) = new FieldServiceSchedulePrinter(JWSchedulerDataObject).SaveScheduleWeek(
                                Weeks.Where(x => x.IsSelected).OrderBy(x => x.Date).ToList(),
                                IncludeAddresses,
                                SelectedTemplate.FilePath,
                                outputFile,
                                fileFormat
                            );
                        }
                        else
                        {
                            (success, JWSchedulerDataObject.PersonsWithPart) = new FieldServiceSchedulePrinter(JWSchedulerDataObject).SaveScheduleMonth(
                                Weeks.Where(x => x.IsSelected).OrderBy(x => x.Date).ToList(),
                                IncludeAddresses,
                                SelectedTemplate.FilePath,
                                outputFile,
                                fileFormat
                            );
                        }

                        // The usage flag is set whichever of the two save methods ran.
                        JWSchedulerDataObject.DiagnosticsReport.FieldServiceSchedule = true;
                        break;

                    // The public witnessing schedule always calls SaveScheduleWeek, with no
                    // template path test, and it also sorts the selected weeks by date.
                    case UI_Objects.Enums.ReportTypes.PublicWitnessingSchedule:
                        (success, JWSchedulerDataObject.PersonsWithPart) = new PublicWitnessingSchedulePrinter(JWSchedulerDataObject).SaveScheduleWeek(
                            Weeks.Where(x => x.IsSelected).OrderBy(x => x.Date).ToList(),
                            SelectedTemplate.FilePath,
                            outputFile,
                            fileFormat
                        );
                        JWSchedulerDataObject.DiagnosticsReport.PublicWitnessingSchedule = true;
                        break;

                    case UI_Objects.Enums.ReportTypes.TerritoryAssignmentRecords:
                        // This printer and the maintenance printers take only the year number,
                        // while S10 takes the whole SelectedYear object.
                        success = new TerritoryAssignmentRecordsPrinter(JWSchedulerDataObject).SaveSchedule(
                            SelectedYear.Number,
                            SelectedTemplate.FilePath,
                            outputFile,
                            fileFormat
                        );
                        JWSchedulerDataObject.DiagnosticsReport.TerritoryAssignmentRecords = true;
                        break;

                    // Territories assigned takes only SendIndividually, and its returned list
                    // replaces PersonsWithPart.
                    case UI_Objects.Enums.ReportTypes.TerritoriesAssigned:
                        (success, JWSchedulerDataObject.PersonsWithPart) = new TerritoriesAssignedPrinter(JWSchedulerDataObject).SaveSchedule(
                            SendIndividually,
                            SelectedTemplate.FilePath,
                            outputFile,
                            fileFormat
                        );
                        JWSchedulerDataObject.DiagnosticsReport.TerritoriesAssigned = true;
                        break;

                    case UI_Objects.Enums.ReportTypes.TerritoryCoverage:
                        // The territory coverage chart is built on the UI thread together with the
                        // save; without graphs an empty array takes its place.
                        if (IncludeGraphs)
                        {
                            Application.Current.Dispatcher.Invoke(() =>
                            {
                                // The coverage chart call takes no arguments, so the chart depends
                                // only on the chart generator's own data and not on any month or
                                // year selection.
                                var coverageChart = _chartGenerator.CreateTerritoryCoverageChart();

                                success = new TerritoryCoveragePrinter(JWSchedulerDataObject).SaveSchedule(
                                    coverageChart,
                                    SelectedTemplate.FilePath,
                                    outputFile,
                                    fileFormat
                                );
                            });
                        }
                        else
                        {
                            success = new TerritoryCoveragePrinter(JWSchedulerDataObject).SaveSchedule(
                                new byte[0],
                                SelectedTemplate.FilePath,
                                outputFile,
                                fileFormat
                            );
                        }

                        // This flag is set after both the chart and no-chart branches.
                        JWSchedulerDataObject.DiagnosticsReport.TerritoryCoverage = true;

                        break;

                    // Only territories with IsSelected set are passed, in the Territories
                    // collection's order, together with three include flags for the QR code and
                    // the two notes fields.
                    case UI_Objects.Enums.ReportTypes.TerritoryCards:
                        success = new TerritoryCardsPrinter(JWSchedulerDataObject).SaveSchedule(
                            JWSchedulerDataObject.Territories.Where(x => x.IsSelected).ToList(),
                            IncludeTerritoryCardsQRCode,
                            IncludeTerritoryCardsNotes1,
                            IncludeTerritoryCardsNotes2,
                            SelectedTemplate.FilePath,
                            outputFile,
                            fileFormat
                        );
                        JWSchedulerDataObject.DiagnosticsReport.TerritoryCards = true;
                        break;

                    // This person list takes no options and returns only a bool.
                    case UI_Objects.Enums.ReportTypes.FieldServiceAssignmentsPersonList:
                        success = new FieldServiceAssignmentsPersonListPrinter(JWSchedulerDataObject).SaveSchedule(
                            SelectedTemplate.FilePath,
                            outputFile,
                            fileFormat
                        );
                        JWSchedulerDataObject.DiagnosticsReport.FieldServiceAssignmentsPersonList = true;
                        break;

                    // The duties schedule receives the month range and returns a recipient list
                    // that replaces PersonsWithPart.
                    case UI_Objects.Enums.ReportTypes.DutiesSchedule:
                        (success, JWSchedulerDataObject.PersonsWithPart) = new DutiesSchedulePrinter(JWSchedulerDataObject).SaveSchedule(
                            SelectedStartMonth,
                            SelectedEndMonth,
                            SelectedTemplate.FilePath,
                            outputFile,
                            fileFormat
                        );
                        JWSchedulerDataObject.DiagnosticsReport.DutiesSchedule = true;
                        break;

                    // The cleaning schedule adds IncludeCleaningDescription to the same month
                    // range used by the duties schedule.
                    case UI_Objects.Enums.ReportTypes.CleaningSchedule:
                        (success, JWSchedulerDataObject.PersonsWithPart) = new CleaningSchedulePrinter(JWSchedulerDataObject).SaveSchedule(
                            SelectedStartMonth,
                            SelectedEndMonth,
                            IncludeCleaningDescription,
                            SelectedTemplate.FilePath,
                            outputFile,
                            fileFormat
                        );
                        JWSchedulerDataObject.DiagnosticsReport.CleaningSchedule = true;
                        break;

                    // Garden care takes only the month range, and its tuple result replaces
                    // PersonsWithPart.
                    case UI_Objects.Enums.ReportTypes.GardenCareSchedule:
                        (success, JWSchedulerDataObject.PersonsWithPart) = new GardenCareSchedulePrinter(JWSchedulerDataObject).SaveSchedule(
                            SelectedStartMonth,
                            SelectedEndMonth,
                            SelectedTemplate.FilePath,
                            outputFile,
                            fileFormat
                        );
                        JWSchedulerDataObject.DiagnosticsReport.GardenCareSchedule = true;
                        break;

                    // The duties person list takes no options and returns only a bool.
                    case UI_Objects.Enums.ReportTypes.DutiesPersonList:
                        success = new DutiesPersonListPrinter(JWSchedulerDataObject).SaveSchedule(
                            SelectedTemplate.FilePath,
                            outputFile,
                            fileFormat
                        );
                        JWSchedulerDataObject.DiagnosticsReport.DutiesPersonList = true;
                        break;

                    // The maintenance calendar receives SelectedYear.Number rather than the year
                    // object.
                    case UI_Objects.Enums.ReportTypes.MaintenanceCalendar:
                        success = new MaintenanceCalendarPrinter(JWSchedulerDataObject).SaveSchedule(
                            SelectedYear.Number,
                            SelectedTemplate.FilePath,
                            outputFile,
                            fileFormat
                        );
                        JWSchedulerDataObject.DiagnosticsReport.MaintenanceCalendar = true;
                        break;

                    // The yearly maintenance schedule takes the same year number as the calendar
                    // above, but uses its own printer class.
                    case UI_Objects.Enums.ReportTypes.MaintenanceScheduleYearly:
                        success = new MaintenanceScheduleYearlyPrinter(JWSchedulerDataObject).SaveSchedule(
                            SelectedYear.Number,
                            SelectedTemplate.FilePath,
                            outputFile,
                            fileFormat
                        );
                        JWSchedulerDataObject.DiagnosticsReport.MaintenanceScheduleYearly = true;
                        break;

                    // Only SelectedMonth.Date is passed here, while the congregation summary
                    // passes the SelectedMonth object.
                    case UI_Objects.Enums.ReportTypes.MaintenanceScheduleMonthly:
                        success = new MaintenanceScheduleMonthlyPrinter(JWSchedulerDataObject).SaveSchedule(
                            SelectedMonth.Date,
                            SelectedTemplate.FilePath,
                            outputFile,
                            fileFormat
                        );
                        JWSchedulerDataObject.DiagnosticsReport.MaintenanceScheduleMonthly = true;
                        break;

                    // The month range is passed as month objects, as in the duties schedules, and
                    // the result is a bool only.
                    case UI_Objects.Enums.ReportTypes.MaintenanceDutiesByPerson:
                        success = new MaintenanceDutiesByPersonPrinter(JWSchedulerDataObject).SaveSchedule(
                            SelectedStartMonth,
                            SelectedEndMonth,
                            SelectedTemplate.FilePath,
                            outputFile,
                            fileFormat
                        );
                        JWSchedulerDataObject.DiagnosticsReport.MaintenanceDutiesByPerson = true;
                        break;

                    case UI_Objects.Enums.ReportTypes.CircuitOverseerReport:
                        // The circuit overseer report always builds its charts, regardless of
                        // IncludeGraphs. The attendance chart uses the first entry of
                        // LanguageGroupsAll, not SelectedLanguageGroup. The field service charts
                        // end at SelectedEndMonth and pass false where the summary report passes
                        // true.
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            // With no language groups, FirstOrDefault passes the element type's
                            // default value into the chart call.
                            var attendanceChart = _chartGenerator.CreateMeetingAttendanceChart(JWSchedulerDataObject.LanguageGroupsAll.FirstOrDefault());
                            var publisherChart = _chartGenerator.CreateFieldServicePublishersChart(SelectedEndMonth.Date, false);
                            var auxChart = _chartGenerator.CreateFieldServiceAuxiliaryPioneersChart(SelectedEndMonth.Date, false);
                            var regularChart = _chartGenerator.CreateFieldServiceRegularPioneersChart(SelectedEndMonth.Date, false);

                            // The printer method here is named Save rather than SaveSchedule, and
                            // it receives the Date values of both months rather than the month
                            // objects.
                            success = new CircuitOverseerReportPrinter(JWSchedulerDataObject).Save(
                                SelectedStartMonth.Date,
                                SelectedEndMonth.Date,
                                attendanceChart,
                                publisherChart,
                                auxChart,
                                regularChart,
                                SelectedTemplate.FilePath,
                                outputFile,
                                fileFormat
                            );
                        });
                        // Because the charts are always built for this report, the flag is reached
                        // only after the dispatcher delegate, with its four chart calls and the
                        // save, has finished.
                        JWSchedulerDataObject.DiagnosticsReport.CircuitOverseerReport = true;
                        break;

                    case UI_Objects.Enums.ReportTypes.CircuitOverseerVisitSchedule:
                        
                        // As with the public talk schedule, a template path containing "Alternate"
                        // selects the alternate layout for the next visit.
                        if (SelectedTemplate.FilePath.Contains("Alternate"))
                        {
                            // NextCOVisit and IncludeAddresses are passed in the same order to the
                            // alternate and standard methods.
                            success = new COVisitSchedulePrinter(JWSchedulerDataObject).SaveScheduleAlternate(
                                NextCOVisit,
                                IncludeAddresses,
                                SelectedTemplate.FilePath,
                                outputFile,
                                fileFormat
                            );
                        }
                        else
                        {
                            success = new COVisitSchedulePrinter(JWSchedulerDataObject).SaveSchedule(
                                NextCOVisit,
                                IncludeAddresses,
                                SelectedTemplate.FilePath,
                                outputFile,
                                fileFormat
                            );
                        }

                        JWSchedulerDataObject.DiagnosticsReport.COVisitSchedule = true;
                        break;
                        
                    // This printer receives NextCOVisit with no layout choice and no options, and
                    // returns only a bool.
                    case UI_Objects.Enums.ReportTypes.CODetailsHostShepherdingMeals:

                        success = new CODetailsHostShepherdingMealsPrinter(JWSchedulerDataObject).SaveSchedule(
                            NextCOVisit,
                            SelectedTemplate.FilePath,
                            outputFile,
                            fileFormat
                        );

                        JWSchedulerDataObject.DiagnosticsReport.CODetailsHostShepherdingMeals = true;
                        break;
                        
                    // The field ministry list for the visit takes the same arguments as the host
                    // and meals report above.
                    case UI_Objects.Enums.ReportTypes.COListScheduledFieldMinistry:

                        success = new COListScheduledFieldMinistryPrinter(JWSchedulerDataObject).SaveSchedule(
                            NextCOVisit,
                            SelectedTemplate.FilePath,
                            outputFile,
                            fileFormat
                        );

                        JWSchedulerDataObject.DiagnosticsReport.COListScheduledFieldMinistry = true;
                        break;
                }
            }
            else
            {
                // The error dialog is modal and owned by the main window, so it is created through
                // the dispatcher. This method may run off the UI thread, as the other dispatcher
                // calls here suggest. The message appends the expected template path so the user
                // can see which file is missing.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    // The message joins the two ProgramUI texts and the path as "A B: path", with
                    // a space after the first text and a colon before the path. DataContext is set
                    // to this view model, so the dialog can bind to its properties.
                    new CustomErrorView(
                        JWSchedulerDataObject.ProgramUI.TemplateNotExist + " " + JWSchedulerDataObject.ProgramUI.Expecting + ": " + SelectedTemplate.FilePath
                    )
                    { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog();
                });
            }

            // success stays false when the template is missing, and also for any report type not
            // handled by the switch.
            return success;
        }

    }
}
