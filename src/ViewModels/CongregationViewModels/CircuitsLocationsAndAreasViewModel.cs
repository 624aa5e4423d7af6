/*
 * Backs a screen that edits circuits, field service locations and territory areas held in the
 * shared JWSchedulerDataObject, switching between the three by SelectedTypeIndex. Lists and flags
 * are computed from the data object on every get, so each selection setter raises change notices
 * for the computed properties that read it. Circuit editing is gated by CircuitLocked together
 * with the congregation's PublicSpeakerSharingEnabled flag, and the unlock command asks for
 * confirmation first. The New and Delete commands need Edit access to congregation locations and
 * circuits, write through the data object's add and remove methods, and then select the new item
 * or clear the selection so dependent lists refresh.
 */
using JW_Scheduler.Models;
using static JW_Scheduler.UI_Objects.Enums;
using JW_Scheduler.Views.OtherViews;
using MicroMvvm;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace JW_Scheduler.ViewModels.CongregationViewModels
{
    public class CircuitsLocationsAndAreasViewModel : ObservableObject
    {
        /// <summary>
        /// The shared data object every list and command reads and writes; this view model itself
        /// keeps only the current selections.
        /// </summary>
        public JWSchedulerDataObject JWSchedulerDataObject { get; }

        /// <summary>
        /// All selections start null, the type index at 0 and the circuit locked.
        /// </summary>
        public CircuitsLocationsAndAreasViewModel(JWSchedulerDataObject jwSchedulerDataObject)
        {
            JWSchedulerDataObject = jwSchedulerDataObject;
        }

        // PROPERTIES
        private int _selectedTypeIndex;
        private FieldServiceLocation _selectedLocation;
        private Circuit _selectedCircuit;
        private PublicSpeakerCongregation _selectedCongregation;
        private TerritoryArea _selectedTerritoryArea;
        private Territory _selectedTerritory;
        /// <summary>
        /// Starts true, so with sharing enabled a circuit can't be edited until unlocked; it is not
        /// reset when another circuit is selected.
        /// </summary>
        private bool _circuitLocked = true;

        public int SelectedTypeIndex
        {
            get { return _selectedTypeIndex; }
            set
            {
                if (_selectedTypeIndex != value)
                {
                    _selectedTypeIndex = value;

                    RaisePropertyChanged(nameof(SelectedTypeIndex));
                    RaisePropertyChanged(nameof(SelectedCircuitsLocationsAreas));

                    // Switching type drops the circuit, location and area selections so none
                    // carries into the next type; SelectedCongregation and SelectedTerritory are
                    // left as they are.
                    ClearSelections();
                }
            }
        }

        /// <summary>
        /// The index is cast straight to the enum, so index n gives the member whose value is n;
        /// the selector's item order has to follow the enum.
        /// </summary>
        public CircuitsLocationsAreasTypes SelectedCircuitsLocationsAreas => (CircuitsLocationsAreasTypes)SelectedTypeIndex;

        private void ClearSelections()
        {
            SelectedCircuit = null;
            SelectedLocation = null;
            SelectedTerritoryArea = null;
        }

        public FieldServiceLocation SelectedLocation
        {
            get { return _selectedLocation; }
            set
            {
                if (_selectedLocation != value)
                {
                    _selectedLocation = value;
                    RaisePropertyChanged(nameof(SelectedLocation));
                    RaisePropertyChanged(nameof(IsNonKHLocationSelected));
                }
            }
        }

        /// <summary>
        /// DeleteLocation requires this to be true, so neither an empty selection nor the location
        /// with ID -1 can be deleted here.
        /// </summary>
        public bool IsNonKHLocationSelected => SelectedLocation != null && SelectedLocation.ID != -1; // Is the non Kingdom Hall location (-1)

        public Circuit SelectedCircuit
        {
            get { return _selectedCircuit; }
            set
            {
                if (_selectedCircuit != value)
                {
                    _selectedCircuit = value;
                    RaisePropertyChanged(nameof(SelectedCircuit));
                    // The congregation list and most circuit flags read SelectedCircuit, so
                    // RefreshCircuitInformation re-announces them all together.
                    RefreshCircuitInformation();
                }
            }
        }

        public bool IsMyCircuit
        {
            get { return SelectedCircuit != null && SelectedCircuit.ID == JWSchedulerDataObject.Congregation.CircuitID; }

            set
            {
                // When the selected circuit differs from the congregation's, an assignment makes
                // it the congregation's circuit; when it already is, only false clears
                // Congregation.CircuitID to an empty string. With no circuit selected nothing
                // changes.
                if (SelectedCircuit != null && SelectedCircuit.ID != JWSchedulerDataObject.Congregation.CircuitID)
                {
                    JWSchedulerDataObject.Congregation.CircuitID = SelectedCircuit.ID;
                    RaisePropertyChanged(nameof(IsMyCircuit));
                }
                else if (SelectedCircuit != null && value == false)
                {
                    JWSchedulerDataObject.Congregation.CircuitID = "";
                    RaisePropertyChanged(nameof(IsMyCircuit));
                }
            }
        }

        public bool CircuitLocked
        {
            get { return _circuitLocked; }
            set
            {
                if (_circuitLocked != value)
                {
                    _circuitLocked = value;
                    RaisePropertyChanged(nameof(CircuitLocked));
                    RaisePropertyChanged(nameof(CanEditCircuit));
                    RaisePropertyChanged(nameof(CanDeleteCircuit));
                    RaisePropertyChanged(nameof(ShowUnlock));
                    RaisePropertyChanged(nameof(ShowLock));
                }
            }
        }

        /// <summary>
        /// A new list filtered by circuit ID is built on each get, empty with no circuit; the
        /// screen only re-reads it when PublicSpeakerCongregations is raised, as
        /// RefreshCongregations and RefreshCircuitInformation do.
        /// </summary>
        public List<PublicSpeakerCongregation> PublicSpeakerCongregations => (SelectedCircuit != null) ? JWSchedulerDataObject.PublicSpeakerCongregationsWithSelf.Where(x => x.CircuitID == SelectedCircuit.ID).ToList() : new List<PublicSpeakerCongregation>();

        public PublicSpeakerCongregation SelectedCongregation
        {
            get { return _selectedCongregation; }
            set
            {
                if (_selectedCongregation != value)
                {
                    _selectedCongregation = value;

                    RaisePropertyChanged(nameof(SelectedCongregation));
                    RaisePropertyChanged(nameof(CanChangeCircuitID));
                    RaisePropertyChanged(nameof(SelectedCircuitID));
                }
            }
        }

        /// <summary>
        /// Shared means any status other than NotRequested.
        /// </summary>
        public bool IsSelectedCircuitShared => SelectedCircuit != null && SelectedCircuit.Status != CircuitStatus.NotRequested;

        /// <summary>
        /// The own congregation (same ID as Congregation) is excluded, and the user must have Edit
        /// access to congregation locations and circuits.
        /// </summary>
        public bool CanChangeCircuitID => SelectedCongregation != null && SelectedCongregation.ID != JWSchedulerDataObject.Congregation.ID && JWSchedulerDataObject.UserAccess.CongregationLocationsCircuitsAccess == ViewAccessTypes.Edit;

        public string SelectedCircuitID
        {
            get { return (SelectedCongregation != null) ? SelectedCongregation.CircuitID : ""; }
            set
            {
                if (SelectedCongregation != null && SelectedCongregation.CircuitID != value)
                {
                    // The own congregation's circuit is written to Congregation.CircuitID rather
                    // than to the list entry; while public speaker sharing is enabled an error
                    // dialog is shown instead and nothing is written.
                    if (SelectedCongregation.ID == JWSchedulerDataObject.Congregation.ID && JWSchedulerDataObject.Congregation.PublicSpeakerSharingEnabled)
                    {
                        CustomErrorView customErrorView = new CustomErrorView(JWSchedulerDataObject.ProgramUI.PleaseChangeCircuitInPublicSpeakerSharing)
                        {
                            Owner = Application.Current.MainWindow,
                            DataContext = this
                        };
                        customErrorView.ShowDialog();
                    }
                    else if (SelectedCongregation.ID == JWSchedulerDataObject.Congregation.ID)
                    {
                        JWSchedulerDataObject.Congregation.CircuitID = value;
                    }
                    else
                    {
                        SelectedCongregation.CircuitID = value;
                    }

                    RaisePropertyChanged(nameof(SelectedCircuitID));

                    // On every path, the refused one included, the selection is cleared and the
                    // list re-read; a congregation given another circuit no longer passes the
                    // filter in PublicSpeakerCongregations and drops out of it.
                    SelectedCongregation = null;
                    RefreshCongregations();
                }
            }
        }


        /// <summary>
        /// The lock only matters when public speaker sharing is enabled: with sharing disabled, a
        /// selected circuit is always editable.
        /// </summary>
        public bool CanEditCircuit => SelectedCircuit != null && (!CircuitLocked || !JWSchedulerDataObject.Congregation.PublicSpeakerSharingEnabled);

        /// <summary>
        /// Deleting is also allowed while locked for a circuit never shared. Example: sharing on,
        /// locked, status NotRequested gives CanEditCircuit false but CanDeleteCircuit true.
        /// </summary>
        public bool CanDeleteCircuit => SelectedCircuit != null && (!CircuitLocked || !JWSchedulerDataObject.Congregation.PublicSpeakerSharingEnabled || SelectedCircuit.Status == CircuitStatus.NotRequested);

        /// <summary>
        /// ShowUnlock and ShowLock are never both true, and both are false with sharing disabled or
        /// no circuit selected.
        /// </summary>
        public bool ShowUnlock => SelectedCircuit != null && CircuitLocked && JWSchedulerDataObject.Congregation.PublicSpeakerSharingEnabled;

        public bool ShowLock => SelectedCircuit != null && !CircuitLocked && JWSchedulerDataObject.Congregation.PublicSpeakerSharingEnabled;

        public TerritoryArea SelectedTerritoryArea
        {
            get { return _selectedTerritoryArea; }
            set
            {
                if (_selectedTerritoryArea != value)
                {
                    _selectedTerritoryArea = value;
                    // Territories is raised so the list switches to the new area's territories.
                    RaisePropertyChanged(nameof(Territories));
                    RaisePropertyChanged(nameof(SelectedTerritoryArea));
                }
            }
        }

        /// <summary>
        /// Sorted by Number; empty when no area is selected.
        /// </summary>
        public List<Territory> Territories => (SelectedTerritoryArea != null) ? JWSchedulerDataObject.Territories.Where(x => x.AreaID == SelectedTerritoryArea.ID).OrderBy(x => x.Number).ToList() : new List<Territory>();

        public Territory SelectedTerritory
        {
            get { return _selectedTerritory; }
            set
            {
                if (_selectedTerritory != value)
                {
                    _selectedTerritory = value;
                    RaisePropertyChanged(nameof(SelectedTerritory));
                    RaisePropertyChanged(nameof(IsTerritorySelected));
                    RaisePropertyChanged(nameof(SelectedTerritoryAreaID));
                }
            }
        }

        public bool IsTerritorySelected => SelectedTerritory != null;

        public int SelectedTerritoryAreaID
        {
            // -1 stands for no territory selected.
            get { return (SelectedTerritory != null) ? SelectedTerritory.AreaID : -1; }
            set
            {
                // Moving a territory to another area clears the selection, because once
                // Territories is raised the territory is no longer in the current area's list.
                if (SelectedTerritory != null && SelectedTerritory.AreaID != value)
                {
                    SelectedTerritory.AreaID = value;      
                    SelectedTerritory = null;              
                    RaisePropertyChanged(nameof(SelectedTerritoryAreaID));
                    RaisePropertyChanged(nameof(Territories));
                }
            }
        }



        // METHODS

        private void RefreshCongregations()
        {
            // Used after a congregation's circuit changes, when only the congregation list is
            // affected.
            RaisePropertyChanged(nameof(PublicSpeakerCongregations));
        }

        private void RefreshCircuitInformation()
        {
            RaisePropertyChanged(nameof(PublicSpeakerCongregations));
            RaisePropertyChanged(nameof(IsSelectedCircuitShared));
            RaisePropertyChanged(nameof(IsMyCircuit));
            RaisePropertyChanged(nameof(CanEditCircuit));
            RaisePropertyChanged(nameof(CanDeleteCircuit));
            RaisePropertyChanged(nameof(ShowUnlock));
            RaisePropertyChanged(nameof(ShowLock));
        }

        // COMMANDS

        public ICommand NewCircuit => new RelayCommand(NewCircuitExecute, CanNewCircuitExecute);

        /// <summary>
        /// NewCircuit, NewLocation and NewArea all require Edit access; each new item gets the next
        /// ID from the data object and a placeholder name made of ProgramUI.Name in angle brackets.
        /// Each command getter builds a new RelayCommand.
        /// </summary>
        private bool CanNewCircuitExecute()
        {
            return JWSchedulerDataObject.UserAccess.CongregationLocationsCircuitsAccess == ViewAccessTypes.Edit;
        }
        private void NewCircuitExecute()
        {
            // Selecting the circuit first runs RefreshCircuitInformation for it; the data object
            // then stores it through AddUpdateCircuit.
            SelectedCircuit = new Circuit
            {
                ID = JWSchedulerDataObject.CircuitNextID(),
                Name = $"<{JWSchedulerDataObject.ProgramUI.Name}>"
            };

            JWSchedulerDataObject.AddUpdateCircuit(SelectedCircuit, false);
        }


        /// <summary>
        /// Same flow as NewCircuit, for a field service location.
        /// </summary>
        public ICommand NewLocation => new RelayCommand(NewLocationExecute, CanNewLocationExecute);
        private bool CanNewLocationExecute()
        {
            return JWSchedulerDataObject.UserAccess.CongregationLocationsCircuitsAccess == ViewAccessTypes.Edit;
        }

        private void NewLocationExecute()
        {
            SelectedLocation = new FieldServiceLocation
            {
                ID = JWSchedulerDataObject.FieldServiceLocationsNextID(),
                Name = $"<{JWSchedulerDataObject.ProgramUI.Name}>"
            };

            JWSchedulerDataObject.AddUpdateFieldServiceLocation(SelectedLocation, false);
        }

        public ICommand NewArea => new RelayCommand(NewAreaExecute, CanNewAreaExecute);
        private bool CanNewAreaExecute()
        {
            return JWSchedulerDataObject.UserAccess.CongregationLocationsCircuitsAccess == ViewAccessTypes.Edit;
        }

        private void NewAreaExecute()
        {
            // Selecting the new area raises Territories, which stays empty for it until
            // territories are moved in.
            SelectedTerritoryArea = new TerritoryArea
            {
                ID = JWSchedulerDataObject.TerritoryAreasNextID(),
                Name = $"<{JWSchedulerDataObject.ProgramUI.Name}>"
            };

            JWSchedulerDataObject.AddUpdateTerritoryArea(SelectedTerritoryArea, false);
        }


        public ICommand DeleteCircuit => new RelayCommand(DeleteCircuitExecute, CanDeleteCircuitExecute);

        private bool CanDeleteCircuitExecute()
        {
            // Besides Edit access, a circuit must be selected and its ID must not be "0000-0000";
            // a circuit with that ID can't be deleted here.
            return JWSchedulerDataObject.UserAccess.CongregationLocationsCircuitsAccess == ViewAccessTypes.Edit && SelectedCircuit != null && SelectedCircuit.ID != "0000-0000";
        }

        private void DeleteCircuitExecute()
        {

            CustomAreYouSure customAreYouSure = new CustomAreYouSure
            {
                Owner = Application.Current.MainWindow,
                DataContext = this
            };
            bool? userClickedYes = customAreYouSure.ShowDialog();

            // ShowDialog returns a nullable bool; only true deletes, so a dialog closed with false
            // or null leaves the circuit in place.
            if (userClickedYes == true)
            {
                JWSchedulerDataObject.RemoveCircuit(SelectedCircuit.ID, false);
                // Clearing the selection re-raises every circuit flag through
                // RefreshCircuitInformation.
                SelectedCircuit = null;
            }
        }

        public ICommand DeleteLocation => new RelayCommand(DeleteLocationExecute, CanDeleteLocationExecute);

        private bool CanDeleteLocationExecute()
        {
            // IsNonKHLocationSelected also covers the case of no location selected.
            return JWSchedulerDataObject.UserAccess.CongregationLocationsCircuitsAccess == ViewAccessTypes.Edit && IsNonKHLocationSelected;
        }

        private void DeleteLocationExecute()
        {
            CustomAreYouSure customAreYouSure = new CustomAreYouSure
            {
                Owner = Application.Current.MainWindow,
                DataContext = this
            };
            bool? userClickedYes = customAreYouSure.ShowDialog();

            if (userClickedYes == true)
            {
                // The ID is read before SelectedLocation is cleared; swapping the two lines would
                // read the ID from null.
                JWSchedulerDataObject.RemoveFieldServiceLocation(SelectedLocation.ID, false);
                SelectedLocation = null;
            }
        }

        public ICommand DeleteArea => new RelayCommand(DeleteAreaExecute, CanDeleteAreaExecute);

        private bool CanDeleteAreaExecute()
        {
            return JWSchedulerDataObject.UserAccess.CongregationLocationsCircuitsAccess == ViewAccessTypes.Edit && SelectedTerritoryArea != null;
        }

        private void DeleteAreaExecute()
        {
            CustomAreYouSure customAreYouSure = new CustomAreYouSure
            {
                Owner = Application.Current.MainWindow,
                DataContext = this
            };
            bool? userClickedYes = customAreYouSure.ShowDialog();

            if (userClickedYes == true)
            {
                JWSchedulerDataObject.RemoveTerritoryArea(SelectedTerritoryArea.ID, false);
                // Clearing the area also refreshes Territories to an empty list.
                SelectedTerritoryArea = null;
            }

        }



        /// <summary>
        /// Has no CanExecute; ShowUnlock tells when unlocking applies.
        /// </summary>
        public ICommand UnlockEditCircuit => new RelayCommand(UnlockEditCircuitExecute);

        private void UnlockEditCircuitExecute()
        {
            CustomQuestionBigView customAreYouSure = new CustomQuestionBigView(JWSchedulerDataObject.ProgramUI.WarningPublicSpeakerSharingEnabledMessage, JWSchedulerDataObject.ProgramUI.AreYouSure)
            {
                Owner = Application.Current.MainWindow,
                DataContext = this
            };
            bool? userClickedYes = customAreYouSure.ShowDialog();

            // Only a confirmed warning unlocks; the CircuitLocked setter then re-raises
            // CanEditCircuit, CanDeleteCircuit, ShowUnlock and ShowLock.
            if (userClickedYes == true)
            {
                CircuitLocked = false;
            }
        }

        public ICommand LockEditCircuit => new RelayCommand(LockEditCircuitExecute);
        private void LockEditCircuitExecute()
        {
            // Locking needs no confirmation, as it only narrows what can be edited.
            CircuitLocked = true;
        }
    }
}
