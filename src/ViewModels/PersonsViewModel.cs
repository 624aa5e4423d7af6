using JW_Scheduler.Helpers;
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
    /// The persons screen. It holds the selected person, and for the publisher record pane the
    /// selected service year and publisher report; its panes (information, spiritual, assign,
    /// publisher record) show the selected person.
    /// </summary>
    public class PersonsViewModel : ObservableObject
    {
        private Person _selectedPerson;
        private int _selectedServiceYear;
        private PublisherReport _selectedPublisherReport;
        private List<EmergencyContact> _selectedPersonEmergencyContacts = new List<EmergencyContact>();

        public PersonsViewModel(JWSchedulerDataObject jwSchedulerDataObject)
        {
            JWSchedulerDataObject = jwSchedulerDataObject;
            // The publisher record pane opens on the current service year.
            _selectedServiceYear = DateTime.Now.DateToServiceYear();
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
                    RaisePropertyChanged("SelectedPersonUnavailablePeriods");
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
            // The same limit as the person imports.
            if (JWSchedulerDataObject.ProgramStatus == ProgramStatusTypes.CongregationStandard && JWSchedulerDataObject.PersonsListHere.Count >= 150)
            {
                new CustomMessageInformationSmallView(JWSchedulerDataObject.ProgramUI.FeatureExceeded150Persons) { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog();
                return;
            }
            Person person = new Person
            {
                CongregationID = JWSchedulerDataObject.Congregation.ID,
                PersonID = JWSchedulerDataObject.PersonsNextID(),
                PIN = JWSchedulerDataObject.PersonsGeneratePIN()
            };
            JWSchedulerDataObject.AddUpdatePerson(person, false);
            SelectedPerson = person;
        }

        public ICommand DeletePerson => new RelayCommand(DeletePersonExecute, () => SelectedPerson != null && JWSchedulerDataObject.UserAccess.PersonInformationAccess == ViewAccessTypes.Edit);
        /// <summary>
        /// Deletes the selected person with their reports, contacts, away periods and assignments.
        /// </summary>
        void DeletePersonExecute()
        {
            if (new CustomWarningView(JWSchedulerDataObject.ProgramUI.WarningPermanentlyDeleteData, JWSchedulerDataObject.ProgramUI.AreYouAbsolutelySure) { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog() == true)
            {
                JWSchedulerDataObject.RemovePerson(SelectedPerson.ID, false);
                SelectedPerson = null;
            }
        }

        /// <summary>
        /// The selected person's away and other unavailable periods, the earliest first.
        /// </summary>
        public List<UnavailablePeriod> SelectedPersonUnavailablePeriods => JWSchedulerDataObject.UnavailablePeriods.Where(x => x.PersonID == SelectedPerson?.ID).OrderBy(x => x.FromDate).ToList();

        public ICommand AddAwayPeriod => new RelayCommand(AddAwayPeriodExecute, () => SelectedPerson != null && JWSchedulerDataObject.UserAccess.PersonInformationAccess == ViewAccessTypes.Edit);
        /// <summary>
        /// Opens the away dialog on a new away period of the selected person, from today to
        /// today, and adds it when the dialog is confirmed.
        /// </summary>
        void AddAwayPeriodExecute()
        {
            UnavailablePeriod unavailablePeriod = new UnavailablePeriod
            {
                ID = JWSchedulerDataObject.UnavailablePeriodsNextID(),
                PersonID = SelectedPerson.ID,
                Type = UnavailablePeriodTypes.Away,
                FromDate = DateTime.Today,
                ToDate = DateTime.Today
            };
            if (new PersonAwayView { Owner = Application.Current.MainWindow, DataContext = unavailablePeriod }.ShowDialog() == true)
            {
                JWSchedulerDataObject.AddUpdateUnavailablePeriod(unavailablePeriod, false, false);
                RaisePropertyChanged("SelectedPersonUnavailablePeriods");
            }
        }

        /// <summary>
        /// The emergency contacts the dialog shows and edits: the selected person's, in their
        /// order, taken when the dialog opens.
        /// </summary>
        public List<EmergencyContact> SelectedPersonEmergencyContacts => _selectedPersonEmergencyContacts;

        public ICommand OpenEmergencyContacts => new RelayCommand(OpenEmergencyContactsExecute, () => SelectedPerson != null);
        /// <summary>
        /// Opens the emergency contacts of the selected person. When it closes, rows added there
        /// are added to the person's contacts and rows deleted there are removed; edits to the
        /// existing contacts are saved as they are made.
        /// </summary>
        public void OpenEmergencyContactsExecute()
        {
            if (SelectedPerson == null)
                return;
            Person person = SelectedPerson;
            _selectedPersonEmergencyContacts = JWSchedulerDataObject.EmergencyContacts.Where(x => x.PersonID == person.PersonID).OrderBy(x => x.Order).ToList();
            RaisePropertyChanged("SelectedPersonEmergencyContacts");
            new PersonsEmergencyContactsView { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog();

            foreach (EmergencyContact emergencyContact in JWSchedulerDataObject.EmergencyContacts.Where(x => x.PersonID == person.PersonID).ToList())
            {
                if (!_selectedPersonEmergencyContacts.Contains(emergencyContact))
                    JWSchedulerDataObject.RemoveEmergencyContact(emergencyContact.ID, false);
            }
            foreach (EmergencyContact emergencyContact in _selectedPersonEmergencyContacts)
            {
                if (!JWSchedulerDataObject.EmergencyContacts.Contains(emergencyContact))
                {
                    emergencyContact.ID = JWSchedulerDataObject.EmergencyContactsNextID();
                    emergencyContact.PersonID = person.PersonID;
                    JWSchedulerDataObject.AddUpdateEmergencyContact(emergencyContact, false);
                }
            }
        }
    }
}
