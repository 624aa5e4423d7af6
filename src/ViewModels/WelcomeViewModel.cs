/*
 * Defines no state or behaviour of its own beyond its ObservableObject base.
 */
using MicroMvvm;

namespace JW_Scheduler.ViewModels
{
    public class WelcomeViewModel : ObservableObject
    {
        public WelcomeViewModel()
        {

        }
    }
}
