namespace JW_Scheduler.ViewModels.CongregationViewModels
{
    /// <summary>
    /// Empty view model; constructing it performs no work and exposes no members.
    /// </summary>
    internal class TerritoryMapViewModel
    {
        /// <summary>
        /// Initializes a new instance of the TerritoryMapViewModel class
        /// </summary>
        public TerritoryMapViewModel()
        {

        }
    }
}
