using JW_Scheduler.Models;
using MicroMvvm;

namespace JW_Scheduler.ViewModels
{
    /// <summary>
    /// The tasks screen; it shows the congregation's custom tasks held by the JWSchedulerDataObject.
    /// </summary>
    public class TasksViewModel : ObservableObject
    {
        public TasksViewModel(JWSchedulerDataObject jwSchedulerDataObject)
        {
            JWSchedulerDataObject = jwSchedulerDataObject;
        }

        public JWSchedulerDataObject JWSchedulerDataObject { get; }
    }
}
