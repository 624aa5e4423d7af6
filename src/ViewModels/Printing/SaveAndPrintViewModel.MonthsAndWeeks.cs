/*
 * Builds the month and week choices for the save-and-print screen from the selected report type.
 * SetMonths fills MonthsList newest first. The window depends on the report type, or for CLM and
 * the weekly overview on the months that have meetings. It then preselects the current or previous
 * month, clears the year and range choices and presets a start and end month. SetWeeks reads
 * SelectedMonth and lists one selected Week per Monday of that month, so it reflects SetMonths'
 * choice only when run after it.
 */
using System;
using System.Linq;
using System.Windows;
using JW_Scheduler.Models;
using JW_Scheduler.UI_Objects;
using static JW_Scheduler.UI_Objects.Enums;
using MicroMvvm;

namespace JW_Scheduler.ViewModels.Printing
{
    internal partial class SaveAndPrintViewModel : ObservableObject
    {
        /// <summary>
        /// A report type named in none of the branches leaves MonthsList empty, so SelectedMonth
        /// ends up null.
        /// </summary>
        private void SetMonths()
        {
            // Cleared first so months from the previously selected report type never mix with the
            // new window.
            MonthsList.Clear();

            if (SelectedReportType == ReportTypes.CongregationSummary ||
                SelectedReportType == ReportTypes.CongregationFieldServiceSummary ||
                SelectedReportType == ReportTypes.CongregationFieldServiceTotals ||
                SelectedReportType == ReportTypes.PublishersFieldServiceSummary ||
                SelectedReportType == ReportTypes.PublishersFieldServiceDetailed ||
                SelectedReportType == ReportTypes.JWOrgSummary ||
                SelectedReportType == ReportTypes.MissingAndZeroHourReportsHistory ||
                SelectedReportType == ReportTypes.MissingReports ||
                SelectedReportType == ReportTypes.CircuitOverseerReport) // Show only past months
            {
                // Starts at the month before the current one, so the current month is never
                // offered for these types. The preselection below then finds nothing and its fallback picks
                // last month. The list is newest first and stops at the record-keeping start date.
                for (DateTime date = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1).AddMonths(-1); date >= ProgramConstants.PUBLISHER_RECORD_KEEP_START_DATE; date = date.AddMonths(-1))
                {
                    // Month names here use the congregation's culture, while the CLM branch below
                    // formats with the program language's culture.
                    MonthsList.Add(new Month { Date = date, Name = date.Date.ToString("MMMM yyyy", JWSchedulerDataObject.CongregationLanguageCultureInfo), Number = date.Month });
                }
            }
            else if (SelectedReportType == ReportTypes.GroupFieldServiceReportsCollection ||
                     SelectedReportType == ReportTypes.FieldServiceSchedule ||
                     SelectedReportType == ReportTypes.PublicWitnessingSchedule) // Show 2 months ahead and up to 2 months before the current month
            {
                // The lower bound is compared with the current time, not with a month start. On 15
                // March 2024 this lists May down to February 2024, since 1 January is earlier than
                // 15 January.
                for (DateTime date = new DateTime(DateTime.Now.AddMonths(2).Year, DateTime.Now.AddMonths(2).Month, 1); date >= DateTime.Now.AddMonths(-2); date = date.AddMonths(-1))
                {
                    MonthsList.Add(new Month { Date = date, Name = date.Date.ToString("MMMM yyyy", JWSchedulerDataObject.CongregationLanguageCultureInfo), Number = date.Month });
                }
            }
            else if (SelectedReportType == ReportTypes.SchoolUsageHistory || SelectedReportType == ReportTypes.NonSchoolUsageHistory || SelectedReportType == ReportTypes.Pioneers) // Show 3 months ahead and up to 12 months before the current month
            {
                // With the same kind of bound, on 15 March 2024 this runs from June 2024 down to
                // April 2023, fifteen entries.
                for (DateTime date = new DateTime(DateTime.Now.AddMonths(3).Year, DateTime.Now.AddMonths(3).Month, 1); date >= DateTime.Now.AddMonths(-12); date = date.AddMonths(-1))
                {
                    MonthsList.Add(new Month { Date = date, Name = date.Date.ToString("MMMM yyyy", JWSchedulerDataObject.CongregationLanguageCultureInfo), Number = date.Month });
                }
            }
            else if (SelectedReportType == ReportTypes.DutiesSchedule ||
                     SelectedReportType == ReportTypes.CleaningSchedule ||
                     SelectedReportType == ReportTypes.GardenCareSchedule ||
                     SelectedReportType == ReportTypes.MaintenanceScheduleMonthly ||
                     SelectedReportType == ReportTypes.MaintenanceDutiesByPerson) // Show 4 months ahead and up to 4 months before the current month
            {
                // On 15 March 2024 this lists July 2024 down to December 2023, because 1 November
                // falls before 15 November.
                for (DateTime date = new DateTime(DateTime.Now.AddMonths(4).Year, DateTime.Now.AddMonths(4).Month, 1); date >= DateTime.Now.AddMonths(-4); date = date.AddMonths(-1))
                {
                    MonthsList.Add(new Month { Date = date, Name = date.Date.ToString("MMMM yyyy", JWSchedulerDataObject.CongregationLanguageCultureInfo), Number = date.Month });
                }
            }
            else if (SelectedReportType == ReportTypes.PublicTalkAssignments || 
                     SelectedReportType == ReportTypes.PublicTalkSchedule ||
                     SelectedReportType == ReportTypes.UpcomingPublicSpeakers ||
                     SelectedReportType == ReportTypes.VisitingSpeakerInvitations) // Show 12 months ahead and up to 6 months before the current month
            {
                // On 15 March 2024 this lists March 2025 down to October 2023.
                for (DateTime date = new DateTime(DateTime.Now.AddMonths(12).Year, DateTime.Now.AddMonths(12).Month, 1); date >= DateTime.Now.AddMonths(-6); date = date.AddMonths(-1))
                {
                    MonthsList.Add(new Month { Date = date, Name = date.Date.ToString("MMMM yyyy", JWSchedulerDataObject.CongregationLanguageCultureInfo), Number = date.Month });
                }
            }
            else if (SelectedReportCategory == ReportCategories.CLM || SelectedReportType == ReportTypes.WeeklyOverview)
            {
                // Groups by year and month, so each month of each year is listed once, taken
                // from the first meeting found in it. The stored Date is that
                // meeting's own date, not the first of the month.
                foreach (var uniqueMeeting in JWSchedulerDataObject.MeetingsProgramLanguage.GroupBy(x => new { x.Date.Year, x.Date.Month }).Select(g => g.First()).ToList().OrderByDescending(x => x.Date))
                {
                    MonthsList.Add(new Month { Date = uniqueMeeting.Date, Number = uniqueMeeting.Date.Month, Name = uniqueMeeting.Date.ToString("MMMM yyyy", JWSchedulerDataObject.ProgramLanguageCultureInfo) });
                }
            }

            // Matching by year and month rather than by exact date also finds CLM entries, whose
            // Date is a meeting date.
            SelectedMonth = MonthsList.FirstOrDefault(x => x.Date.Year == DateTime.Now.Year && x.Date.Month == DateTime.Now.Month);

            if (SelectedMonth == null)
            {
                // This fallback serves the past-only lists. If neither month is present,
                // SelectedMonth stays null.
                SelectedMonth = MonthsList.FirstOrDefault(x => x.Date.Year == DateTime.Now.AddMonths(-1).Year && x.Date.Month == DateTime.Now.AddMonths(-1).Month);
            }

            // Cleared before the presets, so a range chosen for the previous report type does not
            // survive when the new type's lookups find nothing.
            SelectedYear = null;
            SelectedStartMonth = null;
            SelectedEndMonth = null;
            RaisePropertyChanged("StartMonthsList");


            // The range presets look up the first of the month, the date the month lists hold (the
            // midweek meeting list holds meeting dates, and only its single month is preset above).
            DateTime thisMonth = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);

            if (SelectedReportType == ReportTypes.CircuitOverseerReport || SelectedReportType == ReportTypes.PublishersFieldServiceSummary)
            {
                // The latest submitted congregation report not dated after now anchors a six-month
                // range ending at its month.
                var recentCongregationFieldServiceReport = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date <= DateTime.Now && x.Submitted).OrderByDescending(x => x.Date).FirstOrDefault();
                if (recentCongregationFieldServiceReport != null)
                {
                    // An exact date match against MonthsList, which holds month starts. A report
                    // dated 1 February 2024 gives start 1 September 2023 and end 1 February 2024.
                    // With no such report both stay null from the reset above.
                    SelectedStartMonth = MonthsList.FirstOrDefault(x => x.Date.Date == recentCongregationFieldServiceReport.Date.AddMonths(-5).Date);
                    SelectedEndMonth = MonthsList.FirstOrDefault(x => x.Date.Date == recentCongregationFieldServiceReport.Date.Date);
                }
            }
            else if (SelectedReportType == ReportTypes.CongregationFieldServiceTotals)
            {
                // The list offers past months only, so the range ends at the previous month.
                SelectedStartMonth = StartMonthsList.FirstOrDefault(x => x.Date.Date == new DateTime(DateTime.Now.Year, 9, 1));
                // The start is 1 September of the current calendar year, so in November 2024 the
                // range is September to October 2024. When no entry carries that date,
                // FirstOrDefault leaves the start null.
                SelectedEndMonth = EndMonthsList.FirstOrDefault(x => x.Date.Date == thisMonth.AddMonths(-1));
            }
            else if (SelectedReportType == ReportTypes.SchoolUsageHistory || SelectedReportType == ReportTypes.NonSchoolUsageHistory)
            {
                // Five months inclusive: in March 2024, November 2023 to March 2024.
                SelectedStartMonth = StartMonthsList.FirstOrDefault(x => x.Date.Date == thisMonth.AddMonths(-4));
                SelectedEndMonth = EndMonthsList.FirstOrDefault(x => x.Date.Date == thisMonth);
            }
            else if (SelectedReportType == ReportTypes.PublicTalkSchedule)
            {
                // Seven months from this month: in March 2024, March to September 2024.
                SelectedStartMonth = StartMonthsList.FirstOrDefault(x => x.Date.Date == thisMonth);
                SelectedEndMonth = EndMonthsList.FirstOrDefault(x => x.Date.Date == thisMonth.AddMonths(6));
            }
            else if (SelectedReportType == ReportTypes.DutiesSchedule ||
                     SelectedReportType == ReportTypes.CleaningSchedule ||
                     SelectedReportType == ReportTypes.GardenCareSchedule ||
                     SelectedReportType == ReportTypes.MaintenanceDutiesByPerson)
            {
                // Four months, this month plus three. MaintenanceScheduleMonthly is not in this
                // condition and takes the default below.
                SelectedStartMonth = StartMonthsList.FirstOrDefault(x => x.Date.Date == thisMonth);
                SelectedEndMonth = EndMonthsList.FirstOrDefault(x => x.Date.Date == thisMonth.AddMonths(3));
            }
            else
            {
                // The default range is this month and the next, for example March and April 2024.
                SelectedStartMonth = StartMonthsList.FirstOrDefault(x => x.Date.Date == thisMonth);
                SelectedEndMonth = EndMonthsList.FirstOrDefault(x => x.Date.Date == thisMonth.AddMonths(1));
            }
        }

        private void SetWeeks()
        {
            // Cleared even when no month is selected, so an empty list is published rather than
            // stale weeks.
            Weeks.Clear();

            if (SelectedMonth != null)
            {
                for (int day = 1; day <= DateTime.DaysInMonth(SelectedMonth.Date.Year, SelectedMonth.Date.Month); day++)
                {
                    // A week whose Monday falls in the previous month is not listed. If the 1st is
                    // a Wednesday, the first entry is the 6th, and each month yields four or five
                    // weeks.
                    if (new DateTime(SelectedMonth.Date.Year, SelectedMonth.Date.Month, day).DayOfWeek == DayOfWeek.Monday) // only add Weeks that start on a Monday
                    {
                        // Every week starts selected. DisplayDate is formatted with the configured
                        // DateFormat, while Date keeps the DateTime itself.
                        Weeks.Add(new Week { Date = new DateTime(SelectedMonth.Date.Year, SelectedMonth.Date.Month, day), IsSelected = true, DisplayDate = new DateTime(SelectedMonth.Date.Year, SelectedMonth.Date.Month, day).Date.ToString(JWSchedulerDataObject.Settings.DateFormat) });
                    }
                }
            }

            // Raised outside the if, so the view refreshes even when the list was only emptied.
            RaisePropertyChanged("Weeks");
        }
    }
}
