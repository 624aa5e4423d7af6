using FontAwesome6;
using MicroMvvm;

namespace JW_Scheduler.ViewModels
{
    /// <summary>
    /// Holds no state or commands; the new-version screen binds to it.
    /// </summary>
    internal class NewVersionViewModel : ObservableObject
    {
        public NewVersionViewModel()
        {
        }
    }
}
