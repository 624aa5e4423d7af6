using JW_Scheduler.Models;
using MicroMvvm;
using System.Collections.Generic;
using System.Linq;

namespace JW_Scheduler.ViewModels
{
    /// <summary>
    /// The public speaker sharing pane with the congregations of the circuits in one sharing
    /// location.
    /// </summary>
    public class PublicSpeakerSharingCongregationsViewModel : ObservableObject
    {
        public PublicSpeakerSharingCongregationsViewModel(JWSchedulerDataObject jwSchedulerDataObject)
        {
            JWSchedulerDataObject = jwSchedulerDataObject;
        }

        public JWSchedulerDataObject JWSchedulerDataObject { get; }

        /// <summary>
        /// The location chosen is kept in Settings.LastRegionID, so it is chosen again the next
        /// time the pane opens.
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
                }
            }
        }

        /// <summary>
        /// Congregations whose circuit lies in the selected location, by name.
        /// </summary>
        public List<PublicSpeakerCongregation> Congregations => JWSchedulerDataObject.PublicSpeakerCongregations.Where(x => JWSchedulerDataObject.Circuits.Any(c => c.ID == x.CircuitID && c.LocationID == SelectedLocationID)).OrderBy(x => x.Name).ToList();
    }
}
