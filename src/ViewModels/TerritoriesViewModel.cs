using JW_Scheduler.Models;
using MicroMvvm;
using System.Collections.Generic;
using System.Linq;

namespace JW_Scheduler.ViewModels
{
    /// <summary>
    /// The territories screen. It holds the congregation's territories and the one selected; its
    /// panes (information, assignment records, map) show the selected territory.
    /// </summary>
    public class TerritoriesViewModel : ObservableObject
    {
        private Territory _selectedTerritory;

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
    }
}
