using JW_Scheduler.Models;
using MicroMvvm;
using System.Collections.Generic;
using System.Linq;

namespace JW_Scheduler.ViewModels
{
    /// <summary>
    /// The send app data screen: a summary of the changes waiting to be sent to the app.
    /// </summary>
    public class AppSendDataViewModel : ObservableObject
    {
        private List<string> _appDataToSendSummary = new List<string>();

        public AppSendDataViewModel(JWSchedulerDataObject jwSchedulerDataObject)
        {
            JWSchedulerDataObject = jwSchedulerDataObject;
        }

        public JWSchedulerDataObject JWSchedulerDataObject { get; }

        /// <summary>
        /// One line per kind of data waiting, with the number of changes of that kind.
        /// </summary>
        public List<string> AppDataToSendSummary
        {
            get { return _appDataToSendSummary; }
            set
            {
                if (_appDataToSendSummary != value)
                {
                    _appDataToSendSummary = value;
                    RaisePropertyChanged("AppDataToSendSummary");
                }
            }
        }

        /// <summary>
        /// Rebuilds the summary from the app data waiting to be sent, in the order the kinds
        /// were first queued.
        /// </summary>
        public void CreateAppDataToSendSummary()
        {
            AppDataToSendSummary = JWSchedulerDataObject.AppDataList.GroupBy(x => x.Type).Select(x => x.Key + ": " + x.Count()).ToList();
        }
    }
}
