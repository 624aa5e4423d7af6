/*
 * Commands for the "me" screen that open modal dialogs over the main window and keep the checklist
 * status flags in step with stored settings. IdentifyYourself and RemoveIdentify write
 * SharedPersonID in JWSchedulerDataObject.Settings and then call SetMe. The three circuit overseer
 * visit commands each turn one group of checkbox settings into a single completion flag and then
 * call RefreshStatusDisplay. Each dialog gets this view model as its DataContext, so it works on
 * the same state that these commands read once it closes.
 */
using JW_Scheduler.Models;
using JW_Scheduler.Views.MeViews;
using JW_Scheduler.Views.OtherViews;
using JW_Scheduler.Views.PersonsViews;
using MicroMvvm;
using System.Windows.Input;

namespace JW_Scheduler.ViewModels.MeViewModels
{
    internal partial class MeViewModel : ObservableObject
    {
        /// <summary>
        /// The expression-bodied getter builds a new RelayCommand every time the property is read,
        /// so no command instance is kept between reads.
        /// </summary>
        public ICommand IdentifyYourself => new RelayCommand(IdentifyYourselfExecute);
        private void IdentifyYourselfExecute()
        {
            var personSelectView = new PersonSelectView()
            {
                Owner = System.Windows.Application.Current.MainWindow,
                DataContext = this
            };
            // ShowDialog returns a nullable bool, and comparing it with true treats both false and
            // null as a cancel.
            var result = personSelectView.ShowDialog();
            if (result == true && SelectedFilterPerson != null)
            {
                // SelectedFilterPerson is read from this view model after the dialog closes, so
                // the person ID is stored only when the dialog was confirmed and a person is
                // selected.
                JWSchedulerDataObject.Settings.SharedPersonID = SelectedFilterPerson.PersonID;
                SetMe();
            }
        }

        public ICommand RemoveIdentify => new RelayCommand(RemoveIdentifyExecute);
        private void RemoveIdentifyExecute()
        {
            var areYouSureView = new CustomAreYouSure()
            {
                Owner = System.Windows.Application.Current.MainWindow,
                DataContext = this
            };
            var result = areYouSureView.ShowDialog();
            if (result == true)
            {
                // Zero is the value written to clear the identity.
                JWSchedulerDataObject.Settings.SharedPersonID = 0;
                // Me is cleared before SetMe runs again.
                Me = null;
                SetMe();
            }
        }

        /// <summary>
        /// The string parameter comes from the binding's CommandParameter and goes straight to the
        /// view's constructor.
        /// </summary>
        public ICommand OpenDescription => new RelayCommand<string>(OpenDescriptionExecute);
        private void OpenDescriptionExecute(string description)
        {
            var descriptionView = new TasksDescriptionView(description)
            {
                Owner = System.Windows.Application.Current.MainWindow,
                DataContext = this
            };
            descriptionView.ShowDialog();
        }

        public ICommand RefreshStatus => new RelayCommand(RefreshStatusExecute);
        private void RefreshStatusExecute()
        {
            // Runs RefreshMeDisplay and not RefreshStatusDisplay.
            RefreshMeDisplay();
        }

        public ICommand RefreshCircuitOverseerVisitCOBEStatus => new RelayCommand(RefreshCircuitOverseerVisitCOBEStatusExecute);
        private void RefreshCircuitOverseerVisitCOBEStatusExecute()
        {
            // The flag is true only when all seven COBE checkboxes are true. For example, if
            // Checkbox3 is false while the other six are true, the condition holds and the flag
            // becomes false.
            if (!JWSchedulerDataObject.Settings.COVisitCOBECheckbox1 ||
                !JWSchedulerDataObject.Settings.COVisitCOBECheckbox2 ||
                !JWSchedulerDataObject.Settings.COVisitCOBECheckbox3 ||
                !JWSchedulerDataObject.Settings.COVisitCOBECheckbox4 ||
                !JWSchedulerDataObject.Settings.COVisitCOBECheckbox5 ||
                !JWSchedulerDataObject.Settings.COVisitCOBECheckbox6 ||
                !JWSchedulerDataObject.Settings.COVisitCOBECheckbox7)
            {
                COVisitPreparationCompleteCOBE = false;
            }
            else
            {
                COVisitPreparationCompleteCOBE = true;
            }
            // The flag is set before the status display is refreshed, so the display sees the new
            // value.
            RefreshStatusDisplay();
        }

        public ICommand RefreshCircuitOverseerVisitSecretaryStatus => new RelayCommand(RefreshCircuitOverseerVisitSecretaryStatusExecute);
        private void RefreshCircuitOverseerVisitSecretaryStatusExecute()
        {
            // The secretary checklist has six checkboxes, one fewer than the COBE checklist, and
            // any false one makes the flag false.
            if (!JWSchedulerDataObject.Settings.COVisitSecretaryCheckbox1 ||
                !JWSchedulerDataObject.Settings.COVisitSecretaryCheckbox2 ||
                !JWSchedulerDataObject.Settings.COVisitSecretaryCheckbox3 ||
                !JWSchedulerDataObject.Settings.COVisitSecretaryCheckbox4 ||
                !JWSchedulerDataObject.Settings.COVisitSecretaryCheckbox5 ||
                !JWSchedulerDataObject.Settings.COVisitSecretaryCheckbox6)
            {
                COVisitPreparationCompleteSecretary = false;
            }
            else
            {
                COVisitPreparationCompleteSecretary = true;
            }
            RefreshStatusDisplay();
        }

        public ICommand RefreshCircuitOverseerVisitServiceOverseerStatus => new RelayCommand(RefreshCircuitOverseerVisitServiceOverseerStatusExecute);
        private void RefreshCircuitOverseerVisitServiceOverseerStatusExecute()
        {
            // The service overseer checklist follows the same rule over six checkboxes: the flag
            // is true only when every one of them is true.
            if (!JWSchedulerDataObject.Settings.COVisitServiceOverseerCheckbox1 ||
                !JWSchedulerDataObject.Settings.COVisitServiceOverseerCheckbox2 ||
                !JWSchedulerDataObject.Settings.COVisitServiceOverseerCheckbox3 ||
                !JWSchedulerDataObject.Settings.COVisitServiceOverseerCheckbox4 ||
                !JWSchedulerDataObject.Settings.COVisitServiceOverseerCheckbox5 ||
                !JWSchedulerDataObject.Settings.COVisitServiceOverseerCheckbox6)
            {
                COVisitPreparationCompleteServiceOverseer = false;
            }
            else
            {
                COVisitPreparationCompleteServiceOverseer = true;
            }
            RefreshStatusDisplay();
        }
    }
}
