using JW_Scheduler.Models;
using static JW_Scheduler.UI_Objects.Enums;
using JW_Scheduler.Views.OtherViews;
using MicroMvvm;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace JW_Scheduler.ViewModels
{
    /// <summary>
    /// The public speaker sharing pane with the congregations of the circuits in one sharing
    /// location: the circuits on the sharing server, the congregations of the selected one, and
    /// creating, deleting, joining and leaving a circuit and approving or denying a congregation.
    /// </summary>
    public class PublicSpeakerSharingCongregationsViewModel : ObservableObject
    {
        private List<Circuit> _circuits = new List<Circuit>();
        private Circuit _selectedCircuit;
        private List<PublicSpeakerCongregation> _circuitCongregations = new List<PublicSpeakerCongregation>();
        private PublicSpeakerCongregation _selectedCircuitCongregation;
        private string _errorMessage = "";

        public PublicSpeakerSharingCongregationsViewModel(JWSchedulerDataObject jwSchedulerDataObject)
        {
            JWSchedulerDataObject = jwSchedulerDataObject;
        }

        public JWSchedulerDataObject JWSchedulerDataObject { get; }

        /// <summary>
        /// The location chosen is kept in Settings.LastRegionID, so it is chosen again the next
        /// time the pane opens. Choosing another one lists its circuits.
        /// </summary>
        public int SelectedLocationID
        {
            get { return JWSchedulerDataObject.Settings.LastRegionID; }
            set
            {
                if (JWSchedulerDataObject.Settings.LastRegionID != value)
                {
                    JWSchedulerDataObject.Settings.LastRegionID = value;
                    RaisePropertyChanged("SelectedLocationID");
                    RaisePropertyChanged("Congregations");
                    LoadCircuitsExecute();
                }
            }
        }

        /// <summary>
        /// Congregations whose circuit lies in the selected location, by name.
        /// </summary>
        public List<PublicSpeakerCongregation> Congregations => JWSchedulerDataObject.PublicSpeakerCongregations.Where(x => JWSchedulerDataObject.Circuits.Any(c => c.ID == x.CircuitID && c.LocationID == SelectedLocationID)).OrderBy(x => x.Name).ToList();

        /// <summary>
        /// The circuits of the selected location on the sharing server, each with this
        /// congregation's status in it.
        /// </summary>
        public List<Circuit> Circuits
        {
            get { return _circuits; }
            set
            {
                if (_circuits != value)
                {
                    _circuits = value;
                    RaisePropertyChanged("Circuits");
                }
            }
        }

        /// <summary>
        /// Choosing a circuit lists its congregations.
        /// </summary>
        public Circuit SelectedCircuit
        {
            get { return _selectedCircuit; }
            set
            {
                if (_selectedCircuit != value)
                {
                    _selectedCircuit = value;
                    RaisePropertyChanged("SelectedCircuit");
                    LoadCircuitCongregationsExecute();
                }
            }
        }

        /// <summary>
        /// The congregations of the selected circuit on the sharing server, with their status.
        /// </summary>
        public List<PublicSpeakerCongregation> CircuitCongregations
        {
            get { return _circuitCongregations; }
            set
            {
                if (_circuitCongregations != value)
                {
                    _circuitCongregations = value;
                    RaisePropertyChanged("CircuitCongregations");
                }
            }
        }

        public PublicSpeakerCongregation SelectedCircuitCongregation
        {
            get { return _selectedCircuitCongregation; }
            set
            {
                if (_selectedCircuitCongregation != value)
                {
                    _selectedCircuitCongregation = value;
                    RaisePropertyChanged("SelectedCircuitCongregation");
                }
            }
        }

        /// <summary>
        /// Whether leaving a circuit also marks this congregation's shared data there as deleted.
        /// </summary>
        public bool RemotelyDeleteData { get; set; }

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

        private bool CanEditSharing()
        {
            return JWSchedulerDataObject.Congregation.PublicSpeakerSharingEnabled
                   && JWSchedulerDataObject.UserAccess.PublicSpeakerSharingAccess == ViewAccessTypes.Edit;
        }

        /// <summary>
        /// Sets the status on the listed circuit and on this congregation's own copy of it, adding
        /// the circuit when it has none, so that the next connect goes to it.
        /// </summary>
        private void SetCircuitStatus(Circuit circuit, CircuitStatus status)
        {
            circuit.Status = status;
            var circuitLocal = JWSchedulerDataObject.Circuits.FirstOrDefault(x => x.ID == circuit.ID);
            if (circuitLocal != null)
            {
                circuitLocal.Status = status;
            }
            else
            {
                JWSchedulerDataObject.AddUpdateCircuit(circuit);
            }
        }

        public ICommand LoadCircuits => new RelayCommand(LoadCircuitsExecute);

        private async void LoadCircuitsExecute()
        {
            var (_, errorMessage, circuits) = await JWSchedulerDataObject.PublicSpeakerSharingConnector.GetCircuits(SelectedLocationID);
            ErrorMessage = errorMessage;
            Circuits = circuits.OrderBy(x => x.Name).ToList();
        }

        private async void LoadCircuitCongregationsExecute()
        {
            SelectedCircuitCongregation = null;
            if (SelectedCircuit == null)
            {
                CircuitCongregations = new List<PublicSpeakerCongregation>();
                return;
            }

            var (_, errorMessage, congregations) = await JWSchedulerDataObject.PublicSpeakerSharingConnector.GetCongregationsPublic(SelectedCircuit.ID);
            ErrorMessage = errorMessage;
            CircuitCongregations = congregations.OrderBy(x => x.Name).ToList();
        }

        public ICommand CreateCircuit => new RelayCommand(CreateCircuitExecute, CanCreateCircuitExecute);

        /// <summary>
        /// Only this congregation's own circuit is created, once the server has said it does not
        /// exist yet, and in a chosen location.
        /// </summary>
        private bool CanCreateCircuitExecute()
        {
            return CanEditSharing() && SelectedLocationID != 0
                   && JWSchedulerDataObject.Circuits.Any(x => x.ID == JWSchedulerDataObject.Congregation.CircuitID && x.Status == CircuitStatus.Create);
        }

        private async void CreateCircuitExecute()
        {
            var circuit = JWSchedulerDataObject.Circuits.First(x => x.ID == JWSchedulerDataObject.Congregation.CircuitID);
            int locationID = SelectedLocationID;
            var (status, errorMessage) = await JWSchedulerDataObject.PublicSpeakerSharingConnector.CreateCircuit(circuit, JWSchedulerDataObject.MyPublicSpeakerCongregation, locationID);
            ErrorMessage = errorMessage;
            if (status == PublicSpeakerSharingStatus.Error) return;

            // The creator's congregation is written as approved in its new circuit.
            circuit.LocationID = locationID;
            circuit.Status = CircuitStatus.Approved;
            LoadCircuitsExecute();
        }

        public ICommand DeleteCircuit => new RelayCommand(DeleteCircuitExecute, CanDeleteCircuitExecute);

        private bool CanDeleteCircuitExecute()
        {
            return CanEditSharing() && SelectedCircuit != null
                   && SelectedCircuit.ID == JWSchedulerDataObject.Congregation.CircuitID && SelectedCircuit.Status == CircuitStatus.Approved;
        }

        private async void DeleteCircuitExecute()
        {
            if (new CustomWarningView(JWSchedulerDataObject.ProgramUI.WarningPermanentlyDeleteData, JWSchedulerDataObject.ProgramUI.AreYouAbsolutelySure)
                { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog() != true) return;

            var circuit = SelectedCircuit;
            var (status, errorMessage) = await JWSchedulerDataObject.PublicSpeakerSharingConnector.DeleteCircuit(circuit);
            ErrorMessage = errorMessage;
            if (status == PublicSpeakerSharingStatus.Error) return;

            // The server no longer has the circuit, so it is there to be created again.
            SetCircuitStatus(circuit, CircuitStatus.Create);
            LoadCircuitsExecute();
        }

        public ICommand JoinCircuit => new RelayCommand(JoinCircuitExecute, CanJoinCircuitExecute);

        private bool CanJoinCircuitExecute()
        {
            return CanEditSharing() && SelectedCircuit != null
                   && (SelectedCircuit.Status == CircuitStatus.NotRequested || SelectedCircuit.Status == CircuitStatus.Denied);
        }

        /// <summary>
        /// Puts this congregation in the circuit's public list, where the circuit's congregations
        /// see it as requested until one approves or denies it.
        /// </summary>
        private async void JoinCircuitExecute()
        {
            var circuit = SelectedCircuit;
            var (status, errorMessage) = await JWSchedulerDataObject.PublicSpeakerSharingConnector.UploadMyCongregationPublic(JWSchedulerDataObject.MyPublicSpeakerCongregation, circuit.ID);
            ErrorMessage = errorMessage;
            if (status == PublicSpeakerSharingStatus.Error) return;

            SetCircuitStatus(circuit, CircuitStatus.Requested);
            LoadCircuitCongregationsExecute();
        }

        public ICommand LeaveCircuit => new RelayCommand(LeaveCircuitExecute, CanLeaveCircuitExecute);

        private bool CanLeaveCircuitExecute()
        {
            return CanEditSharing() && SelectedCircuit != null
                   && (SelectedCircuit.Status == CircuitStatus.Requested || SelectedCircuit.Status == CircuitStatus.Approved || SelectedCircuit.Status == CircuitStatus.Guest);
        }

        private async void LeaveCircuitExecute()
        {
            if (new CustomAreYouSure { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog() != true) return;

            var circuit = SelectedCircuit;
            var (status, errorMessage) = await JWSchedulerDataObject.PublicSpeakerSharingConnector.LeaveCircuit(circuit, JWSchedulerDataObject.Congregation.ID, RemotelyDeleteData);
            ErrorMessage = errorMessage;
            if (status == PublicSpeakerSharingStatus.Error) return;

            SetCircuitStatus(circuit, CircuitStatus.NotRequested);
            LoadCircuitCongregationsExecute();
        }

        public ICommand ApproveCongregation => new RelayCommand(ApproveCongregationExecute, CanApproveOrDenyCongregationExecute);

        public ICommand DenyCongregation => new RelayCommand(DenyCongregationExecute, CanApproveOrDenyCongregationExecute);

        /// <summary>
        /// Only an approved member of the circuit decides on another congregation in it.
        /// </summary>
        private bool CanApproveOrDenyCongregationExecute()
        {
            return CanEditSharing() && SelectedCircuit != null && SelectedCircuit.Status == CircuitStatus.Approved
                   && SelectedCircuitCongregation != null && SelectedCircuitCongregation.ID != JWSchedulerDataObject.Congregation.ID;
        }

        private async void ApproveCongregationExecute()
        {
            var (status, errorMessage) = await JWSchedulerDataObject.PublicSpeakerSharingConnector.ApproveCongregation(SelectedCircuit.ID, SelectedCircuitCongregation.ID);
            ErrorMessage = errorMessage;
            if (status != PublicSpeakerSharingStatus.Error) LoadCircuitCongregationsExecute();
        }

        private async void DenyCongregationExecute()
        {
            var (status, errorMessage) = await JWSchedulerDataObject.PublicSpeakerSharingConnector.DenyCongregation(SelectedCircuit.ID, SelectedCircuitCongregation.ID);
            ErrorMessage = errorMessage;
            if (status != PublicSpeakerSharingStatus.Error) LoadCircuitCongregationsExecute();
        }
    }
}
