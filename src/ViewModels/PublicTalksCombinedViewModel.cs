namespace JW_Scheduler.ViewModels
{
    /// <summary>
    /// The combined public talks screen; it holds no state, the screen shows the incoming and the outgoing schedule view models side by side.
    /// </summary>
    public class PublicTalksCombinedViewModel
    {
        public PublicTalksCombinedViewModel()
        {
        }
    }
}
