namespace JW_Scheduler.ViewModels.CongregationViewModels
{
    /// <summary>
    /// Holds no state or behaviour yet; the constructor does nothing, so creating it has no side
    /// effects.
    /// </summary>
    internal class TerritoryAssignmentRecordsViewModel
    {
        /// <summary>
        /// Initializes a new instance of the TerritoryAssignmentRecordsViewModel class
        /// </summary>
        public TerritoryAssignmentRecordsViewModel()
        {

        }
    }
}
