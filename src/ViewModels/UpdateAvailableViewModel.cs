/*
 * Holds the data object passed to its constructor and exposes it through a get-only property.
 */
using FontAwesome6;
using JW_Scheduler.Models;
using MicroMvvm;

namespace JW_Scheduler.ViewModels
{
    internal class UpdateAvailableViewModel : ObservableObject
    {
        public UpdateAvailableViewModel(JWSchedulerDataObject jwSchedulerDataObject)
        {
            JWSchedulerDataObject = jwSchedulerDataObject;
        }

        /// <summary>
        /// The reference is fixed once the constructor has run.
        /// </summary>
        public JWSchedulerDataObject JWSchedulerDataObject { get; }
    }
}
