using JW_Scheduler.Models;
using MicroMvvm;
using System.Collections.Generic;
using System.Linq;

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

        public JWSchedulerDataObject JWSchedulerDataObject { get; }

        /// <summary>
        /// The congregation's reports, the latest month first.
        /// </summary>
        public List<CongregationFieldServiceReport> CongregationFieldServiceReports => JWSchedulerDataObject.CongregationFieldServiceReports.OrderByDescending(x => x.Date).ToList();

        /// <summary>
        /// The publishers pane listens for this property's change to show the same month.
        /// </summary>
        public CongregationFieldServiceReport SelectedCongregationFieldServiceReport
        {
            get { return _selectedCongregationFieldServiceReport; }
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
