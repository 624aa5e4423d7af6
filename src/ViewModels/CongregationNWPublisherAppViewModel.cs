/*
 * Declares an observable view model that holds no state and exposes no members.
 */
using JW_Scheduler.Models;
using MicroMvvm;

namespace JW_Scheduler.ViewModels
{
    internal class CongregationNWPublisherAppViewModel : ObservableObject
    {

        public CongregationNWPublisherAppViewModel()
        {

        }

    }



}
