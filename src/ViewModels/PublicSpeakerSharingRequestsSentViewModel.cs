/*
 * Gives a pane the public speaker requests this congregation made and the one the user has
 * selected. The list is filtered and sorted from the shared data object's requests on every read,
 * and nothing in this class raises a change for it. Only the selection setter notifies bindings.
 */
using JW_Scheduler.Models;
using MicroMvvm;
using System.Collections.Generic;
using System.Linq;

namespace JW_Scheduler.ViewModels
{
    /// <summary>
    /// The public speaker sharing pane with the requests this congregation sent.
    /// </summary>
    public class PublicSpeakerSharingRequestsSentViewModel : ObservableObject
    {
        private PublicSpeakerRequest _selectedPublicSpeakerRequest;

        public PublicSpeakerSharingRequestsSentViewModel(JWSchedulerDataObject jwSchedulerDataObject)
        {
            JWSchedulerDataObject = jwSchedulerDataObject;
        }

        public JWSchedulerDataObject JWSchedulerDataObject { get; }

        /// <summary>
        /// Requests whose requester is this congregation, the latest requested date first.
        /// </summary>
        public List<PublicSpeakerRequest> PublicSpeakerRequests => JWSchedulerDataObject.PublicSpeakerRequests.Where(x => x.RequesterCongregationID == JWSchedulerDataObject.Congregation.ID).OrderByDescending(x => x.DateRequested).ToList();

        public PublicSpeakerRequest SelectedPublicSpeakerRequest
        {
            get { return _selectedPublicSpeakerRequest; }
            set
            {
                // Compares by reference: reassigning the same object does nothing, while a
                // distinct but equal copy still replaces the selection and notifies.
                if (_selectedPublicSpeakerRequest != value)
                {
                    _selectedPublicSpeakerRequest = value;
                    RaisePropertyChanged("SelectedPublicSpeakerRequest");
                }
            }
        }
    }
}
