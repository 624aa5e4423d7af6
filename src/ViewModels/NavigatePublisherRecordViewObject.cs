using System;

namespace JW_Scheduler.ViewModels
{
    /// <summary>
    /// Names the person and the month of a missing publisher report, so the Me screen can open
    /// that report on the persons' publisher record view.
    /// </summary>
    public class NavigatePublisherRecordViewObject
    {
        public int ReportMissingPerson { get; set; }
        public DateTime ReportMissingDate { get; set; }
    }
}
