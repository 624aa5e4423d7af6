/*
 * Declares an empty view model whose only behavior comes from MicroMvvm's ObservableObject base
 * class.
 */
namespace JW_Scheduler.ViewModels
{
    class ErrorLoadingViewModel : MicroMvvm.ObservableObject
    {
    }
}
