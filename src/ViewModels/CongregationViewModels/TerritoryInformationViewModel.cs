/*
 * Declares a view model type whose only member is an empty parameterless constructor.
 */
namespace JW_Scheduler.ViewModels.CongregationViewModels
{
    public class TerritoryInformationViewModel
    {
        public TerritoryInformationViewModel()
        {
        }
    }
}
