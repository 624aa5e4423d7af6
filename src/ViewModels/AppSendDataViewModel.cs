using JW_Scheduler.Models;
using JW_Scheduler.UI_Objects;
using MicroMvvm;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using static JW_Scheduler.UI_Objects.Enums;

namespace JW_Scheduler.ViewModels
{
    /// <summary>
    /// The send app data screen: a summary of the changes waiting to be sent to the app, and the send.
    /// </summary>
    public class AppSendDataViewModel : ObservableObject
    {
        private List<string> _appDataToSendSummary = new List<string>();
        private string _errorMessage = "";
        private bool _sending;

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

        public string ErrorMessage
        {
            get { return _errorMessage; }
            set
            {
                if (_errorMessage != value)
                {
                    _errorMessage = value;
                    RaisePropertyChanged("ErrorMessage");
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

        public ICommand SendAppData => new RelayCommand(SendAppDataExecuteAsync, CanSendAppDataExecute);
        private bool CanSendAppDataExecute()
        {
            return !_sending && JWSchedulerDataObject.HasAppData && JWSchedulerDataObject.Congregation.AppEnabled && JWSchedulerDataObject.ProgramStatus != ProgramStatusTypes.ProgramNotActivated && JWSchedulerDataObject.UserAccess.NWPublisherAppAccess == ViewAccessTypes.Edit;
        }

        /// <summary>
        /// Sends the queue; what was sent leaves it and goes to the app log under this user's name.
        /// </summary>
        private async void SendAppDataExecuteAsync()
        {
            _sending = true;
            ErrorMessage = "";
            (AppStatus status, string error, List<AppData> sent) = await JWSchedulerDataObject.AppConnector.SendAppData();
            if (sent.Count > 0)
            {
                foreach (AppData appData in sent)
                {
                    appData.SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID;
                    appData.LogTimestamp = DateTime.Now;
                    appData.ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION;
                }
                var logResult = await JWSchedulerDataObject.AppConnector.SendAppLogs(sent);
                if (string.IsNullOrEmpty(error)) error = logResult.errorMessage;
            }
            ErrorMessage = error;
            _sending = false;
            CreateAppDataToSendSummary();
        }
    }
}
