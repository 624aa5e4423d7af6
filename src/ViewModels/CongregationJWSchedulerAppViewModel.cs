/*
 * View model with no state, built on ObservableObject for notifications.
 */
using MicroMvvm;
using System.Windows;

namespace JW_Scheduler.ViewModels
{
    internal class CongregationJWSchedulerAppViewModel : ObservableObject
    {
        public CongregationJWSchedulerAppViewModel()
        {

        }
    }
}
