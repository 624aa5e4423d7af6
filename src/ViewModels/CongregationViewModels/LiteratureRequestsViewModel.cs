/*
 * Declares LiteratureRequestsViewModel with only an empty constructor and no state.
 */
namespace JW_Scheduler.ViewModels.CongregationViewModels
{
    internal class LiteratureRequestsViewModel
    { 
        
        public LiteratureRequestsViewModel()
        {
            
        }
    }
}
