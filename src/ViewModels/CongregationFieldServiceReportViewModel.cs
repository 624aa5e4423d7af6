using JW_Scheduler.Models;
using JW_Scheduler.UI_Objects;
using MicroMvvm;
using System;
using System.Collections.Generic;
using System.Linq;
using static JW_Scheduler.UI_Objects.Enums;

namespace JW_Scheduler.ViewModels
{
    /// <summary>
    /// The field service reports screen. It holds the congregation's monthly reports and the one
    /// selected; its panes (congregation, jw.org, publishers) show the selected report.
    /// </summary>
    public class CongregationFieldServiceReportViewModel : ObservableObject
    {
        private CongregationFieldServiceReport _selectedCongregationFieldServiceReport;

        public CongregationFieldServiceReportViewModel(JWSchedulerDataObject jwSchedulerDataObject)
        {
            JWSchedulerDataObject = jwSchedulerDataObject;
            // Opens on the latest month.
            _selectedCongregationFieldServiceReport = CongregationFieldServiceReports.FirstOrDefault();
        }

        /// <summary>
        /// Totals the month's publisher reports that have their hours entered, by the person's pioneer status
        /// (a report marked AP counts with the auxiliary pioneers), into the fields the panes and printers read.
        /// Only values that differ are set, so a month whose reports did not change raises no change. A month
        /// before the kept publisher records, or one already submitted, keeps the figures it has.
        /// </summary>
        private void TotalMonth(CongregationFieldServiceReport report)
        {
            if (report.Date < ProgramConstants.PUBLISHER_RECORD_KEEP_START_DATE || report.Submitted) { return; }

            var reports = (from publisherReport in JWSchedulerDataObject.PublisherReports.Where(x => x.Date.Date == report.Date.Date && x.Hours != null)
                           join person in JWSchedulerDataObject.PersonsListReportHere on publisherReport.PersonID equals person.PersonID
                           select new { publisherReport, person.PioneerStatus }).ToList();

            (int, int, int, float, int, int) Sum(Func<PioneerStatusTypes, bool, bool> isInGroup)
            {
                var group = reports.Where(x => isInGroup(x.PioneerStatus, x.publisherReport.AP)).Select(x => x.publisherReport).ToList();
                return (group.Count, group.Sum(x => x.Placements ?? 0), group.Sum(x => x.VideoShowings ?? 0), group.Sum(x => x.Hours ?? 0), group.Sum(x => x.ReturnVisits ?? 0), group.Sum(x => x.BibleStudies ?? 0));
            }

            (report.PublishersCount, report.PublishersPlacements, report.PublishersVideoShowings, report.PublishersHours, report.PublishersReturnVisits, report.PublishersBibleStudies) =
                Sum((status, ap) => status == PioneerStatusTypes.No && !ap);
            (report.AuxiliaryPioneersCount, report.AuxiliaryPioneersPlacements, report.AuxiliaryPioneersVideoShowings, report.AuxiliaryPioneersHours, report.AuxiliaryPioneersReturnVisits, report.AuxiliaryPioneersBibleStudies) =
                Sum((status, ap) => status == PioneerStatusTypes.AuxiliaryPioneer || (ap && status == PioneerStatusTypes.No));
            (report.RegularPioneersCount, report.RegularPioneersPlacements, report.RegularPioneersVideoShowings, report.RegularPioneersHours, report.RegularPioneersReturnVisits, report.RegularPioneersBibleStudies) =
                Sum((status, ap) => status == PioneerStatusTypes.RegularPioneer);
            (report.SpecialPioneersCount, report.SpecialPioneersPlacements, report.SpecialPioneersVideoShowings, report.SpecialPioneersHours, report.SpecialPioneersReturnVisits, report.SpecialPioneersBibleStudies) =
                Sum((status, ap) => status == PioneerStatusTypes.SpecialPioneer);
        }

        public JWSchedulerDataObject JWSchedulerDataObject { get; }

        /// <summary>
        /// The congregation's reports, the latest month first. Each read (the screen reads it whenever it is
        /// shown) first makes the report of every month from the start of the kept publisher records to last
        /// month, as the meeting attendance records are made ahead (they come in as from sharing, so they are
        /// not sent), and totals those months from their publisher reports, so a congregation opened or started
        /// later has its months too.
        /// </summary>
        public List<CongregationFieldServiceReport> CongregationFieldServiceReports
        {
            get
            {
                for (DateTime date = ProgramConstants.PUBLISHER_RECORD_KEEP_START_DATE; date < new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1); date = date.AddMonths(1))
                {
                    CongregationFieldServiceReport report = JWSchedulerDataObject.CongregationFieldServiceReports.FirstOrDefault(x => x.Date.Date == date.Date);
                    if (report == null)
                    {
                        report = new CongregationFieldServiceReport { Date = date };
                        JWSchedulerDataObject.AddUpdateCongregationFieldServiceReport(report, true);
                    }
                    TotalMonth(report);
                }
                return JWSchedulerDataObject.CongregationFieldServiceReports.OrderByDescending(x => x.Date).ToList();
            }
        }

        /// <summary>
        /// The publishers pane listens for this property's change to show the same month. Each read
        /// totals the month first, so the congregation and jw.org panes, which read it when they are
        /// shown, show the reports entered on the publishers pane meanwhile.
        /// </summary>
        public CongregationFieldServiceReport SelectedCongregationFieldServiceReport
        {
            get
            {
                if (_selectedCongregationFieldServiceReport != null) { TotalMonth(_selectedCongregationFieldServiceReport); }
                return _selectedCongregationFieldServiceReport;
            }
            set
            {
                if (_selectedCongregationFieldServiceReport != value)
                {
                    _selectedCongregationFieldServiceReport = value;
                    RaisePropertyChanged("SelectedCongregationFieldServiceReport");
                }
            }
        }
    }
}
