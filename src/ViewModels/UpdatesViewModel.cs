using JW_Scheduler.Models;
using MicroMvvm;

namespace JW_Scheduler.ViewModels
{
    /// <summary>
    /// The updates screen; it shows the version overview and information held by the JWSchedulerDataObject.
    /// </summary>
    public class UpdatesViewModel : ObservableObject
    {
        public UpdatesViewModel(JWSchedulerDataObject jwSchedulerDataObject)
        {
            JWSchedulerDataObject = jwSchedulerDataObject;
        }

        public JWSchedulerDataObject JWSchedulerDataObject { get; }
    }
}
