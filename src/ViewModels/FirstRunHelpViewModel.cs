/*
 * An empty view model with no fields, properties or commands, and a constructor that does nothing.
 */
using JW_Scheduler.UI_Objects;
using MicroMvvm;

namespace JW_Scheduler.ViewModels
{
    class FirstRunHelpViewModel : ObservableObject
    {
        #region Constructor
        public FirstRunHelpViewModel()
        {

        }
        #endregion
    }
}
