/*
 * View model with no state, built on ObservableObject.
 */
using MicroMvvm;
using System.Windows;


namespace JW_Scheduler.ViewModels
{
    internal class SettingsViewModel : ObservableObject
    {
        public SettingsViewModel()
        {

        }
    }

}
