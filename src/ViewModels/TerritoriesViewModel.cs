using JW_Scheduler.DataConnection;
using JW_Scheduler.Models;
using JW_Scheduler.Views.OtherViews;
using JW_Scheduler.Views.PersonsViews;
using MicroMvvm;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using static JW_Scheduler.UI_Objects.Enums;

namespace JW_Scheduler.ViewModels
{
    /// <summary>
    /// The territories screen. It holds the congregation's territories and the one selected; its
    /// panes (information, assignment records, map) show the selected territory.
    /// </summary>
    public class TerritoriesViewModel : ObservableObject
    {
        private Territory _selectedTerritory;
        private Person _selectedFilterPerson;
        private string _importLog = "";

        public TerritoriesViewModel(JWSchedulerDataObject jwSchedulerDataObject)
        {
            JWSchedulerDataObject = jwSchedulerDataObject;
        }

        public JWSchedulerDataObject JWSchedulerDataObject { get; }

        public Territory SelectedTerritory
        {
            get { return _selectedTerritory; }
            set
            {
                if (_selectedTerritory != value)
                {
                    _selectedTerritory = value;
                    RaisePropertyChanged("SelectedTerritory");
                    RaisePropertyChanged("SelectedTerritoryAssignments");
                }
            }
        }

        /// <summary>
        /// The assignment records of the selected territory, the latest first. Empty while no
        /// territory is selected.
        /// </summary>
        public List<TerritoryAssignment> SelectedTerritoryAssignments => JWSchedulerDataObject.TerritoryAssignments.Where(x => x.TerritoryID == SelectedTerritory?.ID).OrderByDescending(x => x.DateAssigned).ToList();

        /// <summary>
        /// The person picked in the person select dialog when a territory is checked out.
        /// </summary>
        public Person SelectedFilterPerson
        {
            get { return _selectedFilterPerson; }
            set
            {
                if (_selectedFilterPerson != value)
                {
                    _selectedFilterPerson = value;
                    RaisePropertyChanged("SelectedFilterPerson");
                }
            }
        }

        /// <summary>
        /// The log of the last territory import.
        /// </summary>
        public string ImportLog
        {
            get { return _importLog; }
            set
            {
                if (_importLog != value)
                {
                    _importLog = value;
                    RaisePropertyChanged("ImportLog");
                }
            }
        }

        bool CanEditTerritoriesExecute()
        {
            return JWSchedulerDataObject.ProgramStatus != ProgramStatusTypes.ProgramNotActivated &&
                   JWSchedulerDataObject.UserAccess.TerritoriesAccess == ViewAccessTypes.Edit;
        }

        public ICommand AddTerritory => new RelayCommand(AddTerritoryExecute, CanEditTerritoriesExecute);
        /// <summary>
        /// Adds a new territory with the next free ID and selects it. The territory limits are
        /// those of the territories CSV import.
        /// </summary>
        void AddTerritoryExecute()
        {
            if (JWSchedulerDataObject.ProgramStatus != ProgramStatusTypes.CongregationPremium && JWSchedulerDataObject.Territories.Count > 100)
            {
                new CustomMessageInformationSmallView(JWSchedulerDataObject.ProgramUI.FeatureExceeded100Territories) { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog();
                return;
            }
            if (JWSchedulerDataObject.Territories.Count > 1000)
            {
                new CustomMessageInformationSmallView(JWSchedulerDataObject.ProgramUI.FeatureExceeded1000Territories) { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog();
                return;
            }
            Territory territory = new Territory { ID = JWSchedulerDataObject.TerritoriesNextID() };
            JWSchedulerDataObject.AddUpdateTerritory(territory, false);
            SelectedTerritory = territory;
        }

        public ICommand DeleteTerritory => new RelayCommand(DeleteTerritoryExecute, () => SelectedTerritory != null && CanEditTerritoriesExecute());
        void DeleteTerritoryExecute()
        {
            if (new CustomWarningView(JWSchedulerDataObject.ProgramUI.WarningPermanentlyDeleteData, JWSchedulerDataObject.ProgramUI.AreYouAbsolutelySure) { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog() == true)
            {
                JWSchedulerDataObject.RemoveTerritory(SelectedTerritory.ID, false);
                SelectedTerritory = null;
            }
        }

        bool CanEditTerritoryAssignmentsExecute()
        {
            return SelectedTerritory != null &&
                   JWSchedulerDataObject.ProgramStatus != ProgramStatusTypes.ProgramNotActivated &&
                   JWSchedulerDataObject.UserAccess.TerritoryAssignmentsAccess == ViewAccessTypes.Edit;
        }

        /// <summary>
        /// True while the selected territory has an open assignment to its publisher, the one
        /// that checking in closes.
        /// </summary>
        bool IsSelectedTerritoryCheckedOut()
        {
            return JWSchedulerDataObject.TerritoryAssignments.Any(x => x.TerritoryID == SelectedTerritory.ID && x.PublisherID == SelectedTerritory.PublisherID && x.DateCompleted == null);
        }

        public ICommand CheckOutTerritory => new RelayCommand(CheckOutTerritoryExecute, () => CanEditTerritoryAssignmentsExecute() && !IsSelectedTerritoryCheckedOut());
        /// <summary>
        /// Assigns the selected territory to the person picked, from today: a new assignment
        /// record, and the territory's publisher and date assigned with no date completed, as the
        /// KHS territory import sets a checked out territory (the reports count a territory as
        /// checked out only while its date completed is empty).
        /// </summary>
        void CheckOutTerritoryExecute()
        {
            SelectedFilterPerson = null;
            if (new PersonSelectView { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog() == true && SelectedFilterPerson != null)
            {
                JWSchedulerDataObject.AddUpdateTerritoryAssignment(new TerritoryAssignment
                {
                    ID = JWSchedulerDataObject.TerritoryAssignmentsNextID(),
                    TerritoryID = SelectedTerritory.ID,
                    PublisherID = SelectedFilterPerson.PersonID,
                    DateAssigned = DateTime.Today,
                    Campaign = SelectedTerritory.Campaign
                }, false);
                SelectedTerritory.DateCompleted = null;
                SelectedTerritory.DateAssigned = DateTime.Today;
                SelectedTerritory.PublisherID = SelectedFilterPerson.PersonID;
                RaisePropertyChanged("SelectedTerritoryAssignments");
            }
        }

        public ICommand CheckInTerritory => new RelayCommand(CheckInTerritoryExecute, () => CanEditTerritoryAssignmentsExecute() && IsSelectedTerritoryCheckedOut());
        /// <summary>
        /// Closes the selected territory's open assignment today.
        /// </summary>
        void CheckInTerritoryExecute()
        {
            JWSchedulerDataObject.ProcessAppTerritoryCheckIn(SelectedTerritory, DateTime.Today);
            RaisePropertyChanged("SelectedTerritoryAssignments");
        }

        public ICommand ImportTerritoriesFromCSV => new RelayCommand(ImportTerritoriesFromCSVExecute, CanEditTerritoriesExecute);
        void ImportTerritoriesFromCSVExecute()
        {
            Microsoft.Win32.OpenFileDialog dialog = new Microsoft.Win32.OpenFileDialog { Filter = "CSV (.csv)|*.csv" };
            if (dialog.ShowDialog() == true)
            {
                ImportLog = DataImporterCSV.ImportTerritoriesFromCSV(dialog.FileName, JWSchedulerDataObject);
            }
        }

        public ICommand ImportTerritoryAssignmentsFromCSV => new RelayCommand(ImportTerritoryAssignmentsFromCSVExecute, () => CanEditTerritoriesExecute() && JWSchedulerDataObject.UserAccess.TerritoryAssignmentsAccess == ViewAccessTypes.Edit);
        void ImportTerritoryAssignmentsFromCSVExecute()
        {
            Microsoft.Win32.OpenFileDialog dialog = new Microsoft.Win32.OpenFileDialog { Filter = "CSV (.csv)|*.csv" };
            if (dialog.ShowDialog() == true)
            {
                ImportLog = DataImporterCSV.ImportTerritoryAssignmentsFromCSV(dialog.FileName, JWSchedulerDataObject);
                RaisePropertyChanged("SelectedTerritoryAssignments");
            }
        }

        public ICommand ImportTerritoriesFromTerritoryHelper => new RelayCommand(ImportTerritoriesFromTerritoryHelperExecute, CanEditTerritoriesExecute);
        void ImportTerritoriesFromTerritoryHelperExecute()
        {
            Microsoft.Win32.OpenFileDialog dialog = new Microsoft.Win32.OpenFileDialog { Filter = "GeoJSON (.geojson, .json)|*.geojson;*.json" };
            if (dialog.ShowDialog() == true)
            {
                ImportLog = DataImporterTerritoryHelper.ImportTerritoriesFromTerritoryHelper(dialog.FileName, JWSchedulerDataObject);
            }
        }
    }
}
