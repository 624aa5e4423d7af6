/*
 * Connects this congregation to its circuits for public speaker sharing through the data object's
 * sharing connector, and exposes commands to enable, reconnect and disable sharing. Each connector
 * call returns a status and message pair, which is unpacked into SharingStatus and ErrorMessage,
 * so the UI shows the result of the most recent call. A one-second dispatcher timer starts once
 * the congregation's own circuit has been reached in the connect loop. It counts ticks and, every
 * SEND_SHARING_DATA_DELAY_SECONDS ticks, pushes pending congregation data to approved and guest
 * circuits. Enabling runs a chain of validation dialogs before confirming and connecting, while
 * disabling resets circuit, congregation, assignment and request state and stops the timer.
 */
using JW_Scheduler.Helpers;
using JW_Scheduler.Models;
using JW_Scheduler.UI_Objects;
using static JW_Scheduler.UI_Objects.Enums;
using JW_Scheduler.Views.OtherViews;
using MicroMvvm;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace JW_Scheduler.ViewModels
{
    public class PublicSpeakerSharingViewModel : ObservableObject
    {
        /// <summary>
        /// Ticks once per second on the UI dispatcher; TimerTick counts these ticks rather than
        /// using a longer interval.
        /// </summary>
        private readonly DispatcherTimer _sendDataTimer;
        /// <summary>
        /// Counts ticks since the last send check; it is reset only after reaching the delay
        /// constant, so stopping and restarting the timer resumes the count.
        /// </summary>
        private int _sendDataCounter;
        private PublicSpeakerSharingStatus _sharingStatus;
        private string _errorMessage = "";

        public PublicSpeakerSharingViewModel(JWSchedulerDataObject jwSchedulerDataObject)
        {
            JWSchedulerDataObject = jwSchedulerDataObject;
            // The timer is created stopped; only StartSendDataTimer starts it.
            _sendDataTimer = new DispatcherTimer {Interval = new TimeSpan(0, 0, 1)};
            _sendDataTimer.Tick += TimerTick;
        }

        public JWSchedulerDataObject JWSchedulerDataObject { get; }

        public PublicSpeakerSharingStatus SharingStatus
        {
            get => _sharingStatus;
            set
            {
                // Equal values return early, so bindings are not notified when a connector call
                // reports the same status again.
                if (_sharingStatus == value) return;
                _sharingStatus = value;
                RaisePropertyChanged("SharingStatus");
            }
        }

        public string ErrorMessage
        {
            get => _errorMessage;
            set
            {
                if (_errorMessage == value) return;
                _errorMessage = value;
                RaisePropertyChanged("ErrorMessage");
            }
        }

        /// <summary>
        /// Circuits in Approved, Guest or Requested status are connected one after another; if
        /// there are none, Connect is called once with null and its result is shown instead.
        /// </summary>
        public async Task InitialConnectOnStartup()
        {
            var connectedCircuitsList = JWSchedulerDataObject.Circuits.Where(x =>
                x.Status == CircuitStatus.Approved || x.Status == CircuitStatus.Guest ||
                x.Status == CircuitStatus.Requested).ToList();

            if (connectedCircuitsList.Count == 0)
            {
                var connectStatus = await Task.Run(() => JWSchedulerDataObject.PublicSpeakerSharingConnector.Connect(null));
                (SharingStatus, ErrorMessage) = connectStatus;
                return;
            }

            foreach (var circuit in connectedCircuitsList)
            {
                // Set before each attempt so the UI shows progress; the connect result replaces it
                // right after.
                SharingStatus = PublicSpeakerSharingStatus.Connecting;
                var connectStatus = await Task.Run(() =>
                    JWSchedulerDataObject.PublicSpeakerSharingConnector.Connect(circuit));
                (SharingStatus, ErrorMessage) = connectStatus;

                // Sync is skipped when the connect failed, and for circuits still in Requested
                // status, whose connect result stays as the shown status.
                if (SharingStatus != PublicSpeakerSharingStatus.Error && circuit.Status != CircuitStatus.Requested)
                {
                    var syncStatus =
                        await JWSchedulerDataObject.PublicSpeakerSharingConnector.SyncPublicSpeakerSharingData(
                            circuit);
                    (SharingStatus, ErrorMessage) = syncStatus;
                }

                // The timer starts when the loop reaches the congregation's own circuit, whatever
                // that circuit's connect or sync outcome was.
                if (circuit.ID == JWSchedulerDataObject.Congregation.CircuitID)
                    StartSendDataTimer();
            }
        }

        private void StartSendDataTimer()
        {
            // The guard leaves an already running timer alone when the connect loop is run again.
            if (!_sendDataTimer.IsEnabled) _sendDataTimer.Start();
        }

        public void StopSendDataTimer()
        {
            _sendDataTimer.Stop();
        }

        /// <summary>
        /// If sharing has been turned off, the timer stops itself here, so later ticks do no work
        /// until it is started again.
        /// </summary>
        private async void TimerTick(object sender, EventArgs e)
        {
            if (!JWSchedulerDataObject.Congregation.PublicSpeakerSharingEnabled)
            {
                StopSendDataTimer();
                return;
            }

            _sendDataCounter++;
            // With a delay of 5, ticks 1 to 4 return here and tick 5 sends. Ticks that arrive
            // while the sends below are awaited push the counter past 5 and return early too, so
            // sends do not overlap; the reset at the end then starts the next cycle.
            if (_sendDataCounter != ProgramConstants.SEND_SHARING_DATA_DELAY_SECONDS) return;

            // The flag is cleared after the first circuit that connects and updates without error.
            // If every connect fails, it stays set and the send is retried next cycle.
            if (JWSchedulerDataObject._publicSpeakerSharingDataWaitingToSend)
            {
                foreach (var circuit in JWSchedulerDataObject.Circuits.Where(x =>
                    x.Status == CircuitStatus.Approved || x.Status == CircuitStatus.Guest))
                {
                    var connectStatus = await Task.Run(() =>
                        JWSchedulerDataObject.PublicSpeakerSharingConnector.Connect(circuit));
                    (SharingStatus, ErrorMessage) = connectStatus;
                    if (SharingStatus != PublicSpeakerSharingStatus.Error)
                    {
                        var updateStatus =
                            await JWSchedulerDataObject.PublicSpeakerSharingConnector.UpdateMyCongregation(circuit.ID);
                        (SharingStatus, ErrorMessage) = updateStatus;
                        JWSchedulerDataObject._publicSpeakerSharingDataWaitingToSend = false;
                    }
                }
            }

            _sendDataCounter = 0;
        }

        /// <summary>
        /// Each read of this property builds a new RelayCommand.
        /// </summary>
        public ICommand EnablePublicSpeakerSharing =>
            new RelayCommand(EnablePublicSpeakerSharingExecuteAsync, CanEnablePublicSpeakerSharingExecute);

        /// <summary>
        /// Blocked in Demo status and for users without Edit access to sharing.
        /// </summary>
        private bool CanEnablePublicSpeakerSharingExecute()
        {
            return JWSchedulerDataObject.ProgramStatus != ProgramStatusTypes.Demo &&
                   JWSchedulerDataObject.UserAccess.PublicSpeakerSharingAccess == ViewAccessTypes.Edit;
        }

        /// <summary>
        /// The validations run in order; each failure shows a modal dialog owned by the main window
        /// and ends the command without changing anything.
        /// </summary>
        private async void EnablePublicSpeakerSharingExecuteAsync()
        {
            // Validate Congregation ID
            if (!HelperMethods.IsCongregationIDValid(JWSchedulerDataObject.MyPublicSpeakerCongregation.ID))
            {
                var errorMessage =
                    new CustomErrorView("Sorry no Congregation found. Try restarting PRILARIX Scheduler.")
                    {
                        Owner = Application.Current.MainWindow,
                        DataContext = this
                    };
                errorMessage.ShowDialog();
                return;
            }

            // Validate Circuit Number
            if (JWSchedulerDataObject.Congregation.CircuitID == "0000-0000" ||
                string.IsNullOrWhiteSpace(JWSchedulerDataObject.Congregation.CircuitID) ||
                !JWSchedulerDataObject.Circuits.Any(x =>
                    x.ID == JWSchedulerDataObject.Congregation.CircuitID))
            {
                var errorMessage = new CustomErrorView(JWSchedulerDataObject.ProgramUI.PublicSpeakerSharingCircuitMissing)
                {
                    Owner = Application.Current.MainWindow,
                    DataContext = this
                };
                errorMessage.ShowDialog();
                return;
            }

            // Validate Circuit Name
            if (
                !JWSchedulerDataObject.Circuits.Any(x => x.ID == JWSchedulerDataObject.Congregation.CircuitID &&
                                                         !string.IsNullOrWhiteSpace(x.Name) && x.Name.Contains("-") &&
                                                          char.IsUpper(x.Name[0]))
            )
            {
                var errorMessage = new CustomErrorView(
                    "Circuit Name Format Error: " + JWSchedulerDataObject.ProgramUI.PleaseUseCorrectFormat + Environment.NewLine + "e.g. A-1 or NY-10")
                {
                    Owner = Application.Current.MainWindow,
                    DataContext = this
                };
                errorMessage.ShowDialog();
                return;
            }

            var congregation = JWSchedulerDataObject.Congregation;
            // An ID of zero means no person has been assigned as coordinator of the body of elders
            // or as public talk coordinator.
            if (congregation.COBEPersonID == 0 || congregation.PublicTalkCoordinatorPersonID == 0)
            {
                var errorMessage = new CustomErrorView(JWSchedulerDataObject.ProgramUI
                    .PublicSpeakerSharingFirstAssignCOBEAndPTC)
                {
                    Owner = Application.Current.MainWindow, DataContext = this
                };
                errorMessage.ShowDialog();
                return;
            }

            var myPublicSpeakerCongregation = JWSchedulerDataObject.MyPublicSpeakerCongregation;
            // Each coordinator needs a name plus at least an email or a phone: a name and phone
            // with no email passes, but a name alone fails.
            if (string.IsNullOrEmpty(myPublicSpeakerCongregation.COBEName) ||
                ((string.IsNullOrEmpty(myPublicSpeakerCongregation.COBEEmail) &&
                  string.IsNullOrEmpty(myPublicSpeakerCongregation.COBEPhone)) ||
                 (string.IsNullOrEmpty(myPublicSpeakerCongregation.PTCName) ||
                  (string.IsNullOrEmpty(myPublicSpeakerCongregation.PTCEmail) &&
                   string.IsNullOrEmpty(myPublicSpeakerCongregation.PTCPhone)))))
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    // The message lists the current values, including empty ones, so the user can
                    // see which fields are missing.
                    var message = JWSchedulerDataObject.ProgramUI.CoordinatorOfBodyOfEldersAbbreviation + " " + JWSchedulerDataObject.ProgramUI.Name + ": " + JWSchedulerDataObject.MyPublicSpeakerCongregation.COBEName + ", " + JWSchedulerDataObject.ProgramUI.Phone + ": " + JWSchedulerDataObject.MyPublicSpeakerCongregation.COBEPhone + ", " + JWSchedulerDataObject.ProgramUI.Email + ": " + JWSchedulerDataObject.MyPublicSpeakerCongregation.COBEEmail + Environment.NewLine +
                                  JWSchedulerDataObject.ProgramUI.PublicTalkCoordinator + " " + JWSchedulerDataObject.ProgramUI.Name + ": " + JWSchedulerDataObject.MyPublicSpeakerCongregation.PTCName + ", " + JWSchedulerDataObject.ProgramUI.Phone + ": " + JWSchedulerDataObject.MyPublicSpeakerCongregation.PTCPhone + ", " + JWSchedulerDataObject.ProgramUI.Email + ": " + JWSchedulerDataObject.MyPublicSpeakerCongregation.PTCEmail;


                    var errorMessage = new CustomMessageInformationBig(JWSchedulerDataObject.ProgramUI.PublicSpeakerSharingFirstEnterCOBEAndPTCDetails, message)
                        { Owner = Application.Current.MainWindow, DataContext = this };
                    errorMessage.ShowDialog();
                });
                return;
            }

            var result = new CustomAreYouSure
                { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog();
            // ShowDialog returns a nullable bool, so closing the dialog without confirming counts
            // as a cancel.
            if (result == true)
            {
                congregation.PublicSpeakerSharingEnabled = true;
                // Unavailable periods are rebuilt for every away speaker before connecting.
                foreach (var awayPublicSpeaker in JWSchedulerDataObject.AwayPublicSpeakersList)
                {
                    JWSchedulerDataObject.CreateUnavailablePeriodsEvent(awayPublicSpeaker);
                    JWSchedulerDataObject.RefreshUnavailablePeriodsAwayTalks(awayPublicSpeaker);
                }

                // Awaited so that the command finishes only after the whole connect loop has run.
                await Task.Run(() => InitialConnectOnStartup());
            }
        }

        /// <summary>
        /// Reruns the same connect loop as startup, so it also covers the no-circuit case through
        /// Connect(null).
        /// </summary>
        public ICommand ConnectButton => new RelayCommand(ConnectButtonExecuteAsync);

        private async void ConnectButtonExecuteAsync()
        {
            await InitialConnectOnStartup();
        }

        public ICommand DisableSharing => new RelayCommand(DisableSharingExecute, CanDisableSharingExecute);

        /// <summary>
        /// Available only to users with Edit access, and only while the status is anything other
        /// than NotEnabled.
        /// </summary>
        private bool CanDisableSharingExecute()
        {
            return JWSchedulerDataObject.UserAccess.PublicSpeakerSharingAccess == ViewAccessTypes.Edit
                   && SharingStatus != PublicSpeakerSharingStatus.NotEnabled;
        }

        private void DisableSharingExecute()
        {
            // An extra question appears while the congregation is still in approved or guest
            // circuits; any answer other than yes cancels.
            if (JWSchedulerDataObject.Circuits.Any(x => x.Status == CircuitStatus.Approved ||
                                                        x.Status == CircuitStatus.Guest))
            {
                var result = new CustomQuestionBigView(
                    JWSchedulerDataObject.ProgramUI.PublicSpeakerSharingRecommendFirstLeaveAllCircuits,
                    JWSchedulerDataObject.ProgramUI.PublicSpeakerSharingConfirmDisable)
                {
                    Owner = Application.Current.MainWindow,
                    DataContext = this
                }.ShowDialog();
                if (result != true) return;
            }

            // This warning is always shown, so disabling needs at least one confirmation and up to
            // two.
            if (new CustomWarningView(JWSchedulerDataObject.ProgramUI.DisablePublicSpeakerSharingMessage,
                    JWSchedulerDataObject.ProgramUI.AreYouSure)
                {
                    Owner = Application.Current.MainWindow, DataContext = this
                }.ShowDialog() != true) return;

            // Disable sharing
            foreach (var circuit in JWSchedulerDataObject.Circuits.ToList()) circuit.Status = CircuitStatus.NotRequested;

            foreach (var publicSpeakerCongregation in JWSchedulerDataObject.PublicSpeakerCongregations.ToList())
            {
                publicSpeakerCongregation.Status = CircuitStatus.NotRequested;
                publicSpeakerCongregation.Shared = false;
            }

            // Only assignments that are not already NotRequested are touched.
            foreach (var assignment in JWSchedulerDataObject.Assignments.Where(x =>
                         x.Status != PublicSpeakerRequestStatus.NotRequested).ToList())
                assignment.Status = PublicSpeakerRequestStatus.NotRequested;

            // Each request is removed by ID from a copied list, passing false as the second
            // argument.
            foreach (var publicSpeakerRequest in JWSchedulerDataObject.PublicSpeakerRequests.ToList())
                JWSchedulerDataObject.RemovePublicSpeakerRequest(publicSpeakerRequest.ID, false);

            JWSchedulerDataObject.Congregation.PublicSpeakerSharingEnabled = false;
            // The last used country code and region ID are cleared along with the sharing state.
            JWSchedulerDataObject.Settings.LastCountryCode = "";
            JWSchedulerDataObject.Settings.LastRegionID = 0;
            // NotEnabled also makes CanDisableSharingExecute false, so the disable command is
            // unavailable until sharing is enabled again.
            SharingStatus = PublicSpeakerSharingStatus.NotEnabled;
            StopSendDataTimer();
        }
    }
}
