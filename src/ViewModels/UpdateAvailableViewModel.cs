using JW_Scheduler.Models;
using MicroMvvm;

namespace JW_Scheduler.ViewModels
{
    /// <summary>
    /// The update available screen; it shows the new version's overview and information held by the JWSchedulerDataObject.
    /// </summary>
    public class UpdateAvailableViewModel : ObservableObject
    {
        public UpdateAvailableViewModel(JWSchedulerDataObject jwSchedulerDataObject)
        {
            JWSchedulerDataObject = jwSchedulerDataObject;
        }

        public JWSchedulerDataObject JWSchedulerDataObject { get; }
    }
}
