using JW_Scheduler.Models;
using JW_Scheduler.Views.PersonsViews;
using MicroMvvm;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace JW_Scheduler.ViewModels
{
    /// <summary>
    /// The persons screen. It holds the selected person, and for the publisher record pane the
    /// selected service year and publisher report; its panes (information, spiritual, assign,
    /// publisher record) show the selected person.
    /// </summary>
    public class PersonsViewModel : ObservableObject
    {
        private Person _selectedPerson;
        private int _selectedServiceYear;
        private PublisherReport _selectedPublisherReport;

        public PersonsViewModel(JWSchedulerDataObject jwSchedulerDataObject)
        {
            JWSchedulerDataObject = jwSchedulerDataObject;
        }

        public JWSchedulerDataObject JWSchedulerDataObject { get; }

        public Person SelectedPerson
        {
            get { return _selectedPerson; }
            set
            {
                if (_selectedPerson != value)
                {
                    _selectedPerson = value;
                    RaisePropertyChanged("SelectedPerson");
                    RaisePropertyChanged("SelectedPersonPublisherReports");
                    RaisePropertyChanged("SelectedPersonEmergencyContacts");
                }
            }
        }

        /// <summary>
        /// A service year runs from September to August and is named after the year it ends in.
        /// </summary>
        public int SelectedServiceYear
        {
            get { return _selectedServiceYear; }
            set
            {
                if (_selectedServiceYear != value)
                {
                    _selectedServiceYear = value;
                    RaisePropertyChanged("SelectedServiceYear");
                    RaisePropertyChanged("SelectedPersonPublisherReports");
                }
            }
        }

        public PublisherReport SelectedPublisherReport
        {
            get { return _selectedPublisherReport; }
            set
            {
                if (_selectedPublisherReport != value)
                {
                    _selectedPublisherReport = value;
                    RaisePropertyChanged("SelectedPublisherReport");
                }
            }
        }

        /// <summary>
        /// The selected person's publisher reports of the selected service year, by month. A report
        /// dated September to December belongs to the next year's service year.
        /// </summary>
        public List<PublisherReport> SelectedPersonPublisherReports => JWSchedulerDataObject.PublisherReports.Where(x => x.PersonID == SelectedPerson?.PersonID && (x.Date.Month >= 9 ? x.Date.Year + 1 : x.Date.Year) == SelectedServiceYear).OrderBy(x => x.Date).ToList();

        /// <summary>
        /// Picks the selected person up again from Persons, where sharing or an import may have
        /// replaced the instance, and refreshes the lists shown for that person.
        /// </summary>
        public void RefreshPersonData()
        {
            SelectedPerson = JWSchedulerDataObject.Persons.FirstOrDefault(x => x.ID == SelectedPerson?.ID);
            RaisePropertyChanged("SelectedPersonPublisherReports");
        }

        public ICommand AddPerson => new RelayCommand(AddPersonExecute);
        /// <summary>
        /// Adds a new person to the congregation, with the next free ID and a new PIN, and
        /// selects it.
        /// </summary>
        public void AddPersonExecute()
        {
            Person person = new Person
            {
                CongregationID = JWSchedulerDataObject.Congregation.ID,
                PersonID = JWSchedulerDataObject.PersonsNextID(),
                PIN = JWSchedulerDataObject.PersonsGeneratePIN()
            };
            JWSchedulerDataObject.AddUpdatePerson(person, false);
            SelectedPerson = person;
        }

        /// <summary>
        /// The selected person's emergency contacts, in their order.
        /// </summary>
        public List<EmergencyContact> SelectedPersonEmergencyContacts => JWSchedulerDataObject.EmergencyContacts.Where(x => x.PersonID == SelectedPerson?.PersonID).OrderBy(x => x.Order).ToList();

        public ICommand OpenEmergencyContacts => new RelayCommand(OpenEmergencyContactsExecute);
        /// <summary>
        /// Opens the emergency contacts of the selected person.
        /// </summary>
        public void OpenEmergencyContactsExecute()
        {
            RaisePropertyChanged("SelectedPersonEmergencyContacts");
            new PersonsEmergencyContactsView { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog();
        }
    }
}
