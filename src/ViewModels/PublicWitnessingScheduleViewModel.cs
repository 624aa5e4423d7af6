namespace JW_Scheduler.ViewModels
{
    /// <summary>
    /// The schedule pane of the public witnessing screen; it holds no state, the pane shows the PublicWitnessingViewModel's schedule.
    /// </summary>
    public class PublicWitnessingScheduleViewModel
    {
        public PublicWitnessingScheduleViewModel()
        {
        }
    }
}
