namespace JW_Scheduler.ViewModels
{
    /// <summary>
    /// The jw.org pane of the field service reports screen; it holds no state, the pane shows the selected report of the CongregationFieldServiceReportViewModel.
    /// </summary>
    public class CongregationFieldServiceReportJWorgViewModel
    {
        public CongregationFieldServiceReportJWorgViewModel()
        {
        }
    }
}
