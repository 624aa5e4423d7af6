/*
 * Backs a WPF screen that lists the congregation persons linked to a companion app, lets the user
 * filter and select them, and imports, deletes or acts on the data they sent. PersonListApp is
 * recomputed on every read from the shared JWSchedulerDataObject using the filter and group
 * indexes, and SelectedPersons is derived from whichever of those persons have IsSelected set.
 * Setting AppStatus drives SetAppView, which picks the visible view from the status and
 * ErrorMessage. Each command asks for confirmation in a modal dialog and then queues AppData
 * entries or changes the shared collections. The import and delete commands end by awaiting
 * AppConnector and feeding its error and status back through ErrorMessage and AppStatus.
 * SelectItemsCommand must run after a selection change for SelectedPerson and the waiting-data
 * text to follow it.
 */
using Spire.Doc.Documents;
using JW_Scheduler.Models;
using JW_Scheduler.ViewModels;
using static JW_Scheduler.UI_Objects.Enums;
using System;
using System.Linq;
using System.Windows.Controls;
using System.Collections.Generic;
using JW_Scheduler.Helpers;
using JW_Scheduler.Views.OtherViews;
using JW_Scheduler.Views.PersonsViews;
using JW_Scheduler.Views.ScheduleViews;
using JW_Scheduler.Views.SettingsViews;
using JW_Scheduler.Views.AppViews;
using System.Windows;
using System.Xml.Linq;
using JW_Scheduler.UI_Objects;
using JW_Scheduler.Properties;
using MicroMvvm;
using FontAwesome6;
using System.Windows.Controls.Primitives;
using System.IO.Compression;

namespace JW_Scheduler.ViewModels
{
    /// <summary>
    /// Keeps no list of its own. Every list it exposes is a query over the injected data object, so
    /// changes there appear only when a property-changed notification for PersonListApp or a
    /// dependent property is raised.
    /// </summary>
    internal class AppPersonsViewModel : ObservableObject
    {
        /// <summary>
        /// Starts at the enum's default value. It changes only through the AppStatus setter, which
        /// also switches the view.
        /// </summary>
        AppStatus _aPPStatus;
        int _selectedAppPersonsFilter;
        int _selectedGroupIndex;
        Person? _selectedPerson;
        Person? _selectedFilterPerson;
        /// <summary>
        /// Stays null until first assigned. HasDataWaitingToImport treats null the same as an empty
        /// string.
        /// </summary>
        string _selectedPersonDataWaitingDisplay;

        /// <summary>
        /// The data object is shared with the rest of the program, and every read and write in this
        /// view model goes through it.
        /// </summary>
        public AppPersonsViewModel(JWSchedulerDataObject jwSchedulerDataObject)
        {
            JWSchedulerDataObject = jwSchedulerDataObject;
        }

        #region Public



        public JWSchedulerDataObject JWSchedulerDataObject { get; }

        /// <summary>
        /// One selected person gives that person's display name. Two or more give the localized
        /// multiple-persons text. No selection gives a dash. Because SelectedPersons rebuilds the
        /// filtered list, the result is recomputed on each read.
        /// </summary>
        public string SelectedPersonText
        {
            get
            {
                if (SelectedPersons != null && SelectedPersons.Count() == 1)
                    return SelectedPersons.FirstOrDefault()!.DisplayName;

                else if (SelectedPersons != null && SelectedPersons.Count() > 1)
                    return JWSchedulerDataObject.ProgramUI.MultiplePersons;

                return "-";
            }
        }

        /// <summary>
        /// Starts on the main view, so the list is shown before any status change arrives.
        /// </summary>
        AppViews _appView = AppViews.MainView;
        /// <summary>
        /// A new value raises the change and then calls SetAppView, so ErrorMessage must already
        /// hold the matching text when an error status is assigned. Assigning the current value
        /// does nothing.
        /// </summary>
        public AppStatus AppStatus
        {
            get { return _aPPStatus; }
            set
            {
                if (_aPPStatus != value)
                {
                    _aPPStatus = value;
                    RaisePropertyChanged(nameof(AppStatus));
                    SetAppView();
                }
            }
        }

        /// <summary>
        /// Written by SetAppView in response to AppStatus changes. Only a real change raises a
        /// notification.
        /// </summary>
        public AppViews AppView
        {
            get { return _appView; }
            set
            {
                if (_appView != value)
                {
                    _appView = value;
                    RaisePropertyChanged(nameof(AppView));
                }
            }
        }

        string _errorMessage = "";
        /// <summary>
        /// SetAppView reads this to choose between the internet-connection error view and the
        /// general error view.
        /// </summary>
        public string ErrorMessage
        {
            get
            {
                return _errorMessage;
            }
            set
            {
                if (_errorMessage != value)
                {
                    _errorMessage = value;
                    RaisePropertyChanged(nameof(ErrorMessage));
                }
            }
        }


        /// <summary>
        /// Holds an AppPersonsFilter value as an int. A change re-raises PersonListApp because that
        /// list is computed from this index on each read.
        /// </summary>
        public int SelectedAppPersonsFilter
        {
            get { return _selectedAppPersonsFilter; }
            set
            {
                if (_selectedAppPersonsFilter != value)
                {
                    _selectedAppPersonsFilter = value;
                    RaisePropertyChanged(nameof(SelectedAppPersonsFilter));
                    RaisePropertyChanged(nameof(PersonListApp));
                }
            }
        }

        /// <summary>
        /// Index into FieldServiceGroupsListWithAll, where 0 means no group filter. A change
        /// re-raises PersonListApp.
        /// </summary>
        public int SelectedGroupIndex
        {
            get { return _selectedGroupIndex; }
            set
            {
                if (_selectedGroupIndex != value)
                {
                    _selectedGroupIndex = value;
                    RaisePropertyChanged(nameof(SelectedGroupIndex));
                    RaisePropertyChanged(nameof(PersonListApp));
                }
            }
        }


        /// <summary>
        /// Builds a new list on every read in two stages: first the status filter, then the group
        /// filter. A filter value outside the five handled cases keeps the full PersonsListApp
        /// list.
        /// </summary>
        public List<Person>? PersonListApp
        {
            get
            {
                var personsListApp = JWSchedulerDataObject.PersonsListApp;


                // DataWaiting keeps a person who has anything pending: a publisher report they
                // sent or that is about them, contact information, a literature request or a
                // completed territory, all matched on PersonID. Away periods are matched on the
                // person's ID instead. NotConnected and OldAppVersion leave out persons with a
                // delegate, meaning a DelegateID other than 0. Delegated keeps only those persons.
                // WaitingForResponse uses CheckCIWaiting.
                if (SelectedAppPersonsFilter == (int)AppPersonsFilter.DataWaiting)
                    personsListApp = JWSchedulerDataObject.PersonsListApp.Where(x =>
                                      JWSchedulerDataObject.ReceivedPublisherReports.ToList().Any(y => y.SenderID == x.PersonID) ||
                                      JWSchedulerDataObject.ReceivedAwayPeriods.ToList().Any(y => y.PersonID == x.ID) ||
                                      JWSchedulerDataObject.ReceivedContactInformation.ToList().Any(y => y.PersonID == x.PersonID) ||
                                      JWSchedulerDataObject.ReceivedPublisherReports.ToList().Any(y => y.PersonID == x.PersonID) ||
                                      JWSchedulerDataObject.ReceivedLiteratureRequests.ToList().Any(y => y.PersonID == x.PersonID) ||
                                      JWSchedulerDataObject.ReceivedCompletedTerritories.ToList().Any(y => y.PublisherID == x.PersonID)).ToList();

                else if (SelectedAppPersonsFilter == (int)AppPersonsFilter.NotConnected)
                    personsListApp = JWSchedulerDataObject.PersonsListApp.Where(x => !x.IsAppConnected && x.DelegateID == 0).ToList();
                else if (SelectedAppPersonsFilter == (int)AppPersonsFilter.OldAppVersion)
                    personsListApp = JWSchedulerDataObject.PersonsListApp.Where(x => x.DelegateID == 0 && x.AppVersion != JWSchedulerDataObject.Settings.LatestAppVersion).ToList();
                else if (SelectedAppPersonsFilter == (int)AppPersonsFilter.Delegated)
                    personsListApp = JWSchedulerDataObject.PersonsListApp.Where(x => x.DelegateID != 0).ToList();
                else if (SelectedAppPersonsFilter == (int)AppPersonsFilter.WaitingForResponse)
                    personsListApp = JWSchedulerDataObject.PersonsListApp.Where(x => x.CheckCIWaiting).ToList();

                // Index 0 returns the status-filtered list unchanged. Any other index looks up
                // that group's ID, so the index must stay within FieldServiceGroupsListWithAll.
                // For example, index 2 keeps only persons whose FieldServiceGroupID equals the ID
                // of the third entry.
                if (SelectedGroupIndex == 0)
                    return personsListApp;

                else
                    return personsListApp.Where(x => x.FieldServiceGroupID == JWSchedulerDataObject.FieldServiceGroupsListWithAll[SelectedGroupIndex].ID).ToList();
            }
        }

        /// <summary>
        /// Recomputed on each access from the filtered list. Persons marked selected but hidden by
        /// the current filter or group are not included. Each access reruns the whole PersonListApp
        /// query.
        /// </summary>
        public List<Person>? SelectedPersons => PersonListApp?.Where(x => x.IsSelected).ToList();

        /// <summary>
        /// Set by SelectItemsCommand to the single selected person, or to null when zero or several
        /// are selected. A change refreshes the request-date text and the contact-check button
        /// label, since both read it.
        /// </summary>
        public Person? SelectedPerson
        {
            get { return _selectedPerson; }
            set
            {
                if (_selectedPerson != value)
                {
                    _selectedPerson = value;
                    RaisePropertyChanged(nameof(SelectedPerson));
                    RaisePropertyChanged(nameof(RequestSentDateString));
                    RaisePropertyChanged(nameof(CheckContactDetailsButtonString));
                }
            }
        }

        /// <summary>
        /// Read once the PersonSelectView dialog closes as the chosen delegate. That dialog
        /// receives this view model as its DataContext.
        /// </summary>
        public Person? SelectedFilterPerson
        {
            get { return _selectedFilterPerson; }
            set
            {
                if (_selectedFilterPerson != value)
                {
                    _selectedFilterPerson = value;
                    RaisePropertyChanged(nameof(SelectedFilterPerson));
                    RaisePropertyChanged(nameof(IsFilterPersonSelected));
                }
            }
        }

        /// <summary>
        /// Shows the cancel label while a contact-information check is pending for the selected
        /// person. Otherwise, including when no one is selected, it shows the request label.
        /// </summary>
        public string CheckContactDetailsButtonString
        {
            get
            {
                if (SelectedPerson is not null && SelectedPerson.CheckCIWaiting)
                    return JWSchedulerDataObject.ProgramUI.CancelRequest;

                return JWSchedulerDataObject.ProgramUI.CheckContactDetails;
            }
        }

        /// <summary>
        /// DateTime.MinValue stands for no check request and yields an empty string. Any other date
        /// is formatted with the configured short date format.
        /// </summary>
        public string RequestSentDateString => SelectedPerson != null && SelectedPerson.ContactInformationCheckDate != DateTime.MinValue ? SelectedPerson.ContactInformationCheckDate.ToString(JWSchedulerDataObject.Settings.ShortDateFormat) : "";

        public bool IsFilterPersonSelected => SelectedFilterPerson != null;

        /// <summary>
        /// No selected person, or a DelegateID of 0 or below, means there is no delegate, so the
        /// button offers to assign one. A positive ID makes it offer removal. HasDelegate applies
        /// the same test.
        /// </summary>
        public string AssignDelegateButtonText
        {
            get
            {
                if (SelectedPerson == null || SelectedPerson.DelegateID <= 0)
                    return JWSchedulerDataObject.ProgramUI.AssignDelegate;

                else
                    return JWSchedulerDataObject.ProgramUI.RemoveDelegate;
            }
        }

        public bool HasDelegate => SelectedPerson != null && SelectedPerson.DelegateID > 0;

        /// <summary>
        /// Looks up the delegate among PersonsListHere by PersonID. Returns an empty string when
        /// nobody is selected or no person matches the DelegateID.
        /// </summary>
        public string SelectedPersonDelegateName
        {
            get
            {
                if (SelectedPerson is not null)
                {
                    var delegatePerson = JWSchedulerDataObject.PersonsListHere.FirstOrDefault(x => x.PersonID == SelectedPerson.DelegateID);

                    if (delegatePerson != null)
                        return delegatePerson.DisplayName;
                }

                return "";
            }
        }

        /// <summary>
        /// True only when the waiting-data text has visible characters, so the initial null and an
        /// empty string both count as nothing waiting.
        /// </summary>
        public bool HasDataWaitingToImport => !string.IsNullOrWhiteSpace(SelectedPersonDataWaitingDisplay);

        /// <summary>
        /// Written only by SetSelectedPersonDataWaitingDisplay. A change also refreshes
        /// HasDataWaitingToImport.
        /// </summary>
        public string SelectedPersonDataWaitingDisplay
        {
            get { return _selectedPersonDataWaitingDisplay; }
            set
            {
                if (_selectedPersonDataWaitingDisplay != value)
                {
                    _selectedPersonDataWaitingDisplay = value;
                    RaisePropertyChanged(nameof(SelectedPersonDataWaitingDisplay));
                    RaisePropertyChanged(nameof(HasDataWaitingToImport));
                }
            }
        }

        /// <summary>
        /// Connecting shows the connecting view. Error inspects ErrorMessage to choose between the
        /// internet-connection error view and the general error view. Any other status returns to
        /// the main view and re-raises PersonListApp, so the list reflects data changed while
        /// connecting.
        /// </summary>
        public void SetAppView()
        {
            if (AppStatus == AppStatus.Connecting)
                AppView = AppViews.ConnectingView;


            else if (AppStatus == AppStatus.Error)
            {
                if (HelperMethods.IsInternetError(ErrorMessage))
                    AppView = AppViews.InternetConnectionErrorView;
                else
                    AppView = AppViews.ErrorView;
            }

            else
            {
                AppView = AppViews.MainView;
                RaisePropertyChanged(nameof(PersonListApp));
            }
        }

        /// <summary>
        /// Builds the text describing what a selection has pending. Several selected persons get
        /// only the multiple-persons marker when any of them has data, or empty text otherwise. A
        /// single selected person gets a detailed block for each kind of received data, in the
        /// order reports, contact information, away periods, territories, literature requests. No
        /// selection clears the text.
        /// </summary>
        void SetSelectedPersonDataWaitingDisplay()
        {
            // Each received collection is copied to a list once, up front, and reused by every
            // test below.
            var personReceivedCongregationServiceReportsList = JWSchedulerDataObject.ReceivedPublisherReports.ToList();

            var personContactInformationList = JWSchedulerDataObject.ReceivedContactInformation.ToList();

            var personUnavailablePeriodsList = JWSchedulerDataObject.ReceivedAwayPeriods.ToList();

            var personLiteratureRequestsList = JWSchedulerDataObject.ReceivedLiteratureRequests.ToList();

            var personCompletedTerritoriesList = JWSchedulerDataObject.ReceivedCompletedTerritories.ToList();

            // This test matches the one in CanImportDataExecute and CanDeleteDataExecute. For a
            // multi-person selection, the marker therefore appears exactly when those commands are
            // enabled.
            if (SelectedPersons is not null && SelectedPersons.Count() > 1)
            {
                if (personReceivedCongregationServiceReportsList.Any(x => SelectedPersons.Any(y => y.PersonID == x.SenderID)) ||
                    personContactInformationList.Any(x => SelectedPersons.Any(y => y.PersonID == x.PersonID)) ||
                    personUnavailablePeriodsList.Any(x => SelectedPersons.Any(y => y.ID == x.PersonID)) ||
                    personLiteratureRequestsList.Any(x => SelectedPersons.Any(y => y.PersonID == x.PersonID)) ||
                    personCompletedTerritoriesList.Any(x => SelectedPersons.Any(y => y.PersonID == x.PublisherID)))

                    SelectedPersonDataWaitingDisplay = JWSchedulerDataObject.ProgramUI.MultiplePersons;

                else
                    SelectedPersonDataWaitingDisplay = "";
            }

            else if (SelectedPerson is not null)
            {
                var display = "";
                // Reports are found by SenderID, so a report one person sent on behalf of another
                // is listed under the sender. The subject's name is looked up by the report's
                // PersonID, and UNKNOWN is printed when no person matches.
                var reports = personReceivedCongregationServiceReportsList.Where(x => x.SenderID == SelectedPerson.PersonID).ToList();
                foreach (var report in reports)
                {
                    var person = JWSchedulerDataObject.PersonsListHere.FirstOrDefault(x => x.PersonID == report.PersonID);

                    // The month is always printed as yyyy-MM, whatever the configured date format.
                    // The report's ImportFromAppLog text follows the field lines.
                    display += report.Date.ToString("yyyy-MM") + JWSchedulerDataObject.ProgramUI.SPACECHAR + JWSchedulerDataObject.ProgramUI.FieldServiceReport + Environment.NewLine +
                                     JWSchedulerDataObject.ProgramUI.Name + ": " + (person != null ? person.DisplayName : "UNKNOWN") + Environment.NewLine +
                                     JWSchedulerDataObject.ProgramUI.Placements + ": " + report.Placements.ToString() + Environment.NewLine +
                                     JWSchedulerDataObject.ProgramUI.VideoShowings + ": " + report.VideoShowings.ToString() + Environment.NewLine +
                                     JWSchedulerDataObject.ProgramUI.Hours + ": " + report.Hours.ToString() + Environment.NewLine +
                                     JWSchedulerDataObject.ProgramUI.ReturnVisits + ": " + report.ReturnVisits.ToString() + Environment.NewLine +
                                     JWSchedulerDataObject.ProgramUI.BibleStudies + ": " + report.BibleStudies.ToString() + Environment.NewLine +
                                     JWSchedulerDataObject.ProgramUI.Credit + ": " + report.Credit.ToString() + Environment.NewLine +
                                     JWSchedulerDataObject.ProgramUI.Remarks + ": " + report.Remarks + Environment.NewLine + Environment.NewLine +
                                     report.ImportFromAppLog + Environment.NewLine;

                    // A report is flagged late when a congregation report for the same calendar
                    // date has already been submitted. The import applies the same rule when it
                    // sets the Late flag on a replaced report.
                    if (JWSchedulerDataObject.CongregationFieldServiceReports.Any(x => x.Date.Date == report.Date.Date && x.Submitted))
                        display += "*** " + JWSchedulerDataObject.ProgramUI.Late + " ***";

                    // Blank separator lines go between reports but not after the last one.
                    if (report != reports.Last())
                        display += Environment.NewLine + Environment.NewLine;
                }

                // Only the first received contact-information entry for the person is shown.
                var contactInformation = personContactInformationList.FirstOrDefault(x => x.PersonID == SelectedPerson.PersonID);

                if (contactInformation is not null && SelectedPerson is not null)
                {
                    // A congregation-person emergency contact is tagged as not linked when its
                    // PersonID is 0, and as a congregation person otherwise. A contact that is not
                    // a congregation person gets no tag. The same rule repeats for the second and
                    // third contacts.
                    var emergencyContact1LinkedName = "";
                    if (contactInformation.EC1CongregationPerson)
                    {
                        if (contactInformation.EC1PersonID == 0)
                            emergencyContact1LinkedName = " *" + JWSchedulerDataObject.ProgramUI.NotLinked + "*";
                        else
                            emergencyContact1LinkedName = " (" + JWSchedulerDataObject.ProgramUI.CongregationPerson + ")";
                    }

                    var emergencyContact2LinkedName = "";
                    if (contactInformation.EC2CongregationPerson)
                    {
                        if (contactInformation.EC2PersonID == 0)
                            emergencyContact2LinkedName = " *" + JWSchedulerDataObject.ProgramUI.NotLinked + "*";
                        else
                            emergencyContact2LinkedName = " (" + JWSchedulerDataObject.ProgramUI.CongregationPerson + ")";
                    }

                    var emergencyContact3LinkedName = "";
                    if (contactInformation.EC3CongregationPerson)
                    {
                        if (contactInformation.EC3PersonID == 0)
                            emergencyContact3LinkedName = " *" + JWSchedulerDataObject.ProgramUI.NotLinked + "*";
                        else
                            emergencyContact3LinkedName = " (" + JWSchedulerDataObject.ProgramUI.CongregationPerson + ")";
                    }

                    // Order 1 reads as primary and 2 as secondary. Every other value, 0 included,
                    // prints as 3 - additional. The second and third contacts use the same
                    // mapping.
                    var emergencyContact1OrderName = "";
                    if (contactInformation.EC1Order == 1)
                        emergencyContact1OrderName = "1 - " + JWSchedulerDataObject.ProgramUI.Primary;
                    else if (contactInformation.EC1Order == 2)
                        emergencyContact1OrderName = "2 - " + JWSchedulerDataObject.ProgramUI.Secondary;
                    else
                        emergencyContact1OrderName = "3 - " + JWSchedulerDataObject.ProgramUI.Additional;

                    var emergencyContact2OrderName = "";
                    if (contactInformation.EC2Order == 1)
                        emergencyContact2OrderName = "1 - " + JWSchedulerDataObject.ProgramUI.Primary;
                    else if (contactInformation.EC2Order == 2)
                        emergencyContact2OrderName = "2 - " + JWSchedulerDataObject.ProgramUI.Secondary;
                    else
                        emergencyContact2OrderName = "3 - " + JWSchedulerDataObject.ProgramUI.Additional;

                    var emergencyContact3OrderName = "";
                    if (contactInformation.EC3Order == 1)
                        emergencyContact3OrderName = "1 - " + JWSchedulerDataObject.ProgramUI.Primary;
                    else if (contactInformation.EC3Order == 2)
                        emergencyContact3OrderName = "2 - " + JWSchedulerDataObject.ProgramUI.Secondary;
                    else
                        emergencyContact3OrderName = "3 - " + JWSchedulerDataObject.ProgramUI.Additional;

                    // Birth and baptism dates equal to DateTime.MinValue count as unset and print
                    // blank. All three emergency-contact blocks are printed even when their fields
                    // are empty.
                    display += JWSchedulerDataObject.ProgramUI.ContactInformation + Environment.NewLine +
                                      JWSchedulerDataObject.ProgramUI.FirstName + ": " + contactInformation.FirstName + " | " + JWSchedulerDataObject.ProgramUI.MiddleName + ": " + contactInformation.MiddleName + Environment.NewLine +
                                      JWSchedulerDataObject.ProgramUI.LastName + ": " + contactInformation.LastName + " | " + JWSchedulerDataObject.ProgramUI.HomePhone + ": " + contactInformation.PhoneHome + ", " + Environment.NewLine +
                                      JWSchedulerDataObject.ProgramUI.Mobile + ": " + contactInformation.PhoneMobile + " | " + JWSchedulerDataObject.ProgramUI.Work + ": " + contactInformation.PhoneWork + Environment.NewLine +
                                      JWSchedulerDataObject.ProgramUI.Address + ": " + contactInformation.Address + Environment.NewLine +
                                      JWSchedulerDataObject.ProgramUI.Email + ": " + contactInformation.Email + Environment.NewLine +
                                      JWSchedulerDataObject.ProgramUI.DateOfBirth + ": " + (contactInformation.DateOfBirth != DateTime.MinValue ? contactInformation.DateOfBirth.ToString(JWSchedulerDataObject.Settings.ShortDateFormat) : "") + Environment.NewLine +
                                      JWSchedulerDataObject.ProgramUI.DateOfBaptism + ": " + (contactInformation.DateOfBaptism != DateTime.MinValue ? contactInformation.DateOfBaptism.ToString(JWSchedulerDataObject.Settings.ShortDateFormat) : "") + Environment.NewLine + Environment.NewLine +

                                      JWSchedulerDataObject.ProgramUI.EmergencyContact + " " + emergencyContact1OrderName + Environment.NewLine +
                                      JWSchedulerDataObject.ProgramUI.Name + ": " + contactInformation.EC1Name + emergencyContact1LinkedName + Environment.NewLine +
                                      JWSchedulerDataObject.ProgramUI.Address + ": " + contactInformation.EC1Address + Environment.NewLine +
                                      JWSchedulerDataObject.ProgramUI.Phone + ": " + contactInformation.EC1Phone + " | " + JWSchedulerDataObject.ProgramUI.Mobile + ": " + contactInformation.EC1Mobile + " | " + JWSchedulerDataObject.ProgramUI.Email + ": " + contactInformation.EC1Email + Environment.NewLine +
                                      JWSchedulerDataObject.ProgramUI.Relationship + ": " + contactInformation.EC1Relationship + Environment.NewLine +
                                      JWSchedulerDataObject.ProgramUI.Notes + ": " + contactInformation.EC1Notes + Environment.NewLine + Environment.NewLine +

                                      JWSchedulerDataObject.ProgramUI.EmergencyContact + " " + emergencyContact2OrderName + Environment.NewLine +
                                      JWSchedulerDataObject.ProgramUI.Name + ": " + contactInformation.EC2Name + emergencyContact2LinkedName + Environment.NewLine +
                                      JWSchedulerDataObject.ProgramUI.Address + ": " + contactInformation.EC2Address + Environment.NewLine +
                                      JWSchedulerDataObject.ProgramUI.Phone + ": " + contactInformation.EC2Phone + " | " + JWSchedulerDataObject.ProgramUI.Mobile + ": " + contactInformation.EC2Mobile + " | " + JWSchedulerDataObject.ProgramUI.Email + ": " + contactInformation.EC2Email + Environment.NewLine +
                                      JWSchedulerDataObject.ProgramUI.Relationship + ": " + contactInformation.EC2Relationship + Environment.NewLine +
                                      JWSchedulerDataObject.ProgramUI.Notes + ": " + contactInformation.EC2Notes + Environment.NewLine + Environment.NewLine +

                                      JWSchedulerDataObject.ProgramUI.EmergencyContact + " " + emergencyContact3OrderName + Environment.NewLine +
                                      JWSchedulerDataObject.ProgramUI.Name + ": " + contactInformation.EC3Name + emergencyContact3LinkedName + Environment.NewLine +
                                      JWSchedulerDataObject.ProgramUI.Address + ": " + contactInformation.EC3Address + Environment.NewLine +
                                      JWSchedulerDataObject.ProgramUI.Phone + ": " + contactInformation.EC3Phone + " | " + JWSchedulerDataObject.ProgramUI.Mobile + ": " + contactInformation.EC3Mobile + " | " + JWSchedulerDataObject.ProgramUI.Email + ": " + contactInformation.EC3Email + Environment.NewLine +
                                      JWSchedulerDataObject.ProgramUI.Relationship + ": " + contactInformation.EC3Relationship + Environment.NewLine +
                                      JWSchedulerDataObject.ProgramUI.Notes + ": " + contactInformation.EC3Notes + Environment.NewLine + Environment.NewLine;
                }

                // Away periods are matched on the person's ID rather than PersonID. A deleted
                // period shows the cancelled label in upper case. The all-family marker is shown
                // only for periods that are not deleted.
                foreach (var awayPeriod in personUnavailablePeriodsList.Where(x => x.PersonID == SelectedPerson.ID).ToList())
                {
                    display += JWSchedulerDataObject.ProgramUI.Away + ": " + awayPeriod.FromDate.ToString(JWSchedulerDataObject.Settings.ShortDateFormat) + " - " + awayPeriod.ToDate.ToString(JWSchedulerDataObject.Settings.ShortDateFormat);
                    if (awayPeriod.Deleted)
                        display += " " + JWSchedulerDataObject.ProgramUI.Cancelled.ToUpper();
                    else if (awayPeriod.ApplyToAllFamilyMembers)
                        display += " (" + JWSchedulerDataObject.ProgramUI.All + " " + JWSchedulerDataObject.ProgramUI.Family + ")";
                    display += Environment.NewLine;
                }

                // Territories are matched on PublisherID. A territory with a nonzero TypeID whose
                // type exists is shown as the type code, a dash and the number; for example, code
                // B with number 12 gives B-12. Otherwise only the number is shown.
                foreach (var territory in personCompletedTerritoriesList.Where(x => x.PublisherID == SelectedPerson.PersonID).ToList())
                {
                    var territoryNumber = territory.Number.ToString();
                    if (territory.TypeID != 0)
                    {
                        var territoryType = JWSchedulerDataObject.TerritoryTypes.FirstOrDefault(x => x.ID == territory.TypeID);
                        if (territoryType is not null)
                            territoryNumber = territoryType.Code + "-" + territory.Number.ToString();
                    }
                    // DateCompleted is read through Value, so each received completed territory
                    // must carry a completion date when it reaches this line.
                    display += JWSchedulerDataObject.ProgramUI.Territory + ": " + territoryNumber + ", " + JWSchedulerDataObject.ProgramUI.Completed + ": " + territory.DateCompleted.Value.ToString(JWSchedulerDataObject.Settings.ShortDateFormat) + Environment.NewLine;
                    // Notes from the publisher are indented under the territory line.
                    if (!string.IsNullOrEmpty(territory.NotesFromPublisher))
                        display += "   " + JWSchedulerDataObject.ProgramUI.NotesFromPublisher + ": " + territory.NotesFromPublisher;
                }

                // Literature requests are summarized by a single heading line, however many are
                // pending.
                if (personLiteratureRequestsList.Any(x => x.PersonID == SelectedPerson.PersonID))
                    display += JWSchedulerDataObject.ProgramUI.LiteratureRequests + Environment.NewLine;

                // Trailing line breaks are removed so the block ends on its last line of text.
                SelectedPersonDataWaitingDisplay = display.TrimEnd('\r', '\n').TrimEnd('\r', '\n');
            }
            else
                SelectedPersonDataWaitingDisplay = "";
        }

        /// <summary>
        /// Copies received contact information onto the matching person in PersonsListHere and
        /// updates that person's emergency contacts. It also clears the pending check date and
        /// queues an AppData change entry. Nothing happens when the argument is null or no person
        /// has its PersonID.
        /// </summary>
        void ImportContactInformation(ContactInformation contactInformation)
        {
            if (contactInformation is not null)
            {
                var person = JWSchedulerDataObject.PersonsListHere.FirstOrDefault(x => x.PersonID == contactInformation.PersonID);
                if (person is not null)
                {
                    // Resetting the date to DateTime.MinValue marks the check as no longer
                    // pending. RequestSentDateString and CheckContactDetailsExecute both read that
                    // value as no request.
                    person.ContactInformationCheckDate = DateTime.MinValue;
                    person.FirstName = contactInformation.FirstName;
                    person.MiddleName = contactInformation.MiddleName;
                    person.LastName = contactInformation.LastName;
                    person.Address = contactInformation.Address;
                    person.PhoneHome = contactInformation.PhoneHome;
                    person.PhoneCell = contactInformation.PhoneMobile;
                    person.PhoneWork = contactInformation.PhoneWork;
                    person.Email = contactInformation.Email;
                    // Birth or baptism dates equal to MinValue count as not supplied, so the
                    // person's existing values are kept.
                    if (contactInformation.DateOfBirth != DateTime.MinValue)
                        person.DOB = contactInformation.DateOfBirth;
                    if (contactInformation.DateOfBaptism != DateTime.MinValue)
                        person.DateOfBaptism = contactInformation.DateOfBaptism;

                    // Existing contacts are sorted by Order and fill the three slots in that
                    // order. A fourth or later contact changes only in its timestamp.
                    var emergencyContacts = JWSchedulerDataObject.EmergencyContacts.Where(x => x.PersonID == person.PersonID).OrderBy(x => x.Order).ToList();

                    // Every existing contact gets a timestamp built from the UTC time written as
                    // year, month, day, hour, minute and second digits, then parsed to a 14-digit
                    // long. Because the width is fixed, these numbers sort in the same order as
                    // the times.
                    foreach (var emergencyContact in emergencyContacts)
                        emergencyContact.Timestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));


                    EmergencyContact? emergencyContact1 = null;
                    EmergencyContact? emergencyContact2 = null;
                    EmergencyContact? emergencyContact3 = null;

                    if (emergencyContacts.Count() > 0)
                        emergencyContact1 = emergencyContacts[0];

                    if (emergencyContacts.Count() > 1)
                        emergencyContact2 = emergencyContacts[1];

                    if (emergencyContacts.Count() > 2)
                        emergencyContact3 = emergencyContacts[2];

                    // A slot holding a linked congregation person keeps its own name and contact
                    // details; only order, relationship and notes come from the received data.
                    // Otherwise a non-empty received name overwrites the whole slot, first
                    // creating and registering a new contact if the slot is empty. An empty name
                    // leaves the slot unchanged.
                    if (emergencyContact1 is not null && contactInformation.EC1CongregationPerson && contactInformation.EC1PersonID != 0)
                    {
                        emergencyContact1.Order = contactInformation.EC1Order;
                        emergencyContact1.Relationship = contactInformation.EC1Relationship;
                        emergencyContact1.Notes = contactInformation.EC1Notes;
                    }
                    else if (contactInformation.EC1Name != "")                                                   
                    {
                        // Old method in case data was imported and new emergency contact entry was not made
                        if (emergencyContact1 == null)
                        {
                            // A new contact takes the next ID from the data object and is
                            // registered before its remaining fields are assigned below.
                            emergencyContact1 = new EmergencyContact()
                            {
                                ID = JWSchedulerDataObject.EmergencyContactsNextID(),
                                PersonID = person.PersonID
                            };
                            JWSchedulerDataObject.AddUpdateEmergencyContact(emergencyContact1);
                        }

                        emergencyContact1.Order = contactInformation.EC1Order;
                        emergencyContact1.Name = contactInformation.EC1Name;
                        // This code only ever sets Unlinked to true, for a congregation contact
                        // received without a linked PersonID. It never sets it to false.
                        if (contactInformation.EC1CongregationPerson && contactInformation.EC1PersonID == 0)
                            emergencyContact1.Unlinked = true;
                        emergencyContact1.Address = contactInformation.EC1Address;
                        emergencyContact1.Phone = contactInformation.EC1Phone;
                        emergencyContact1.Mobile = contactInformation.EC1Mobile;
                        emergencyContact1.Email = contactInformation.EC1Email;
                        emergencyContact1.Relationship = contactInformation.EC1Relationship;
                        emergencyContact1.Notes = contactInformation.EC1Notes;
                    }

                    // The second slot follows the same rules as the first, using the EC2 fields.
                    if (emergencyContact2 is not null && contactInformation.EC2CongregationPerson && contactInformation.EC2PersonID != 0)
                    {
                        emergencyContact2.Order = contactInformation.EC2Order;
                        emergencyContact2.Relationship = contactInformation.EC2Relationship;
                        emergencyContact2.Notes = contactInformation.EC2Notes;
                    }
                    else if (contactInformation.EC2Name != "")
                    {
                        // Old method in case data was imported and new emergency contact entry was not made
                        if (emergencyContact2 == null)
                        {
                            emergencyContact2 = new EmergencyContact()
                            {
                                ID = JWSchedulerDataObject.EmergencyContactsNextID(),
                                PersonID = person.PersonID
                            };
                            JWSchedulerDataObject.AddUpdateEmergencyContact(emergencyContact2);
                        }

                        emergencyContact2.Order = contactInformation.EC2Order;
                        emergencyContact2.Name = contactInformation.EC2Name;
                        if (contactInformation.EC2CongregationPerson && contactInformation.EC2PersonID == 0)
                            emergencyContact2.Unlinked = true;
                        emergencyContact2.Address = contactInformation.EC2Address;
                        emergencyContact2.Phone = contactInformation.EC2Phone;
                        emergencyContact2.Mobile = contactInformation.EC2Mobile;
                        emergencyContact2.Email = contactInformation.EC2Email;
                        emergencyContact2.Relationship = contactInformation.EC2Relationship;
                        emergencyContact2.Notes = contactInformation.EC2Notes;
                    }

                    // The third slot follows the same rules, using the EC3 fields.
                    if (emergencyContact3 is not null && contactInformation.EC3CongregationPerson && contactInformation.EC3PersonID != 0)
                    {
                        emergencyContact3.Order = contactInformation.EC3Order;
                        emergencyContact3.Relationship = contactInformation.EC3Relationship;
                        emergencyContact3.Notes = contactInformation.EC3Notes;
                    }
                    else if (contactInformation.EC3Name != "")
                    {
                        // Old method in case data was imported and new emergency contact entry was not made
                        if (emergencyContact3 == null)
                        {
                            emergencyContact3 = new EmergencyContact()
                            {
                                ID = JWSchedulerDataObject.EmergencyContactsNextID(),
                                PersonID = person.PersonID
                            };
                            JWSchedulerDataObject.AddUpdateEmergencyContact(emergencyContact3);
                        }

                        emergencyContact3.Order = contactInformation.EC3Order;
                        emergencyContact3.Name = contactInformation.EC3Name;
                        if (contactInformation.EC3CongregationPerson && contactInformation.EC3PersonID == 0)
                            emergencyContact3.Unlinked = true;
                        emergencyContact3.Address = contactInformation.EC3Address;
                        emergencyContact3.Phone = contactInformation.EC3Phone;
                        emergencyContact3.Mobile = contactInformation.EC3Mobile;
                        emergencyContact3.Email = contactInformation.EC3Email;
                        emergencyContact3.Relationship = contactInformation.EC3Relationship;
                        emergencyContact3.Notes = contactInformation.EC3Notes;
                    }


                    // One change entry is queued for each imported contact-information record.
                    JWSchedulerDataObject.AddAppData(new AppData
                    {
                        Type = AppDataTypes.Person,
                        Action = AppDataActions.Change,
                        PersonID = person.PersonID,
                        Description = JWSchedulerDataObject.ProgramUI.ContactInformation + " " + JWSchedulerDataObject.ProgramUI.Received
                    });
                }
            }
        }


        #endregion public

        #region Commands

        /// <summary>
        /// Each read returns a new RelayCommand. It is enabled only when exactly one person is
        /// selected in the current filtered list.
        /// </summary>
        public System.Windows.Input.ICommand RefreshPerson
        {
            get { return new MicroMvvm.RelayCommand(RefreshPersonExecute, CanRefreshPersonExecute); }
        }
        bool CanRefreshPersonExecute()
        {
            return SelectedPersons != null && SelectedPersons.Count() == 1;
        }
        /// <summary>
        /// After confirmation, queues one PersonRefresh entry for the single selected person. It
        /// then shows the send dialog modally, with this view model as its DataContext.
        /// </summary>
        void RefreshPersonExecute()
        {
            var result = new CustomQuestionBigView(JWSchedulerDataObject.ProgramUI.AreYouSure, JWSchedulerDataObject.ProgramUI.AppRefreshPersonMessage + Environment.NewLine + Environment.NewLine + JWSchedulerDataObject.ProgramUI.AppNotDoneOftenMessage) { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog();

            if (result == true)
            {
                JWSchedulerDataObject.AddAppData(new AppData
                {
                    Type = AppDataTypes.Person,
                    Action = AppDataActions.PersonRefresh,
                    PersonID = SelectedPersons!.FirstOrDefault()!.PersonID,
                    Description = JWSchedulerDataObject.ProgramUI.RefreshPerson
                });

                // Dispatcher.Invoke runs the dialog on the UI thread and returns only after
                // ShowDialog has closed it.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    new AppSendAppDataMessageView() { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog();
                });
            }
        }


        public System.Windows.Input.ICommand ResetPersonPIN
        {
            get { return new MicroMvvm.RelayCommand(ResetPersonPINExecute, CanResetPersonPINExecute); }
        }
        bool CanResetPersonPINExecute()
        {
            return SelectedPersons != null && SelectedPersons.Count() > 0;
        }
        /// <summary>
        /// For each selected person, a new PIN is generated and assigned before the refresh entry
        /// is queued. The entries use the PersonRefresh action and differ only in their
        /// description.
        /// </summary>
        void ResetPersonPINExecute()
        {
            var result = new CustomQuestionBigView(JWSchedulerDataObject.ProgramUI.AreYouSure, JWSchedulerDataObject.ProgramUI.AppResetPINMessage + Environment.NewLine + Environment.NewLine + JWSchedulerDataObject.ProgramUI.AppNotDoneOftenMessage) { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog();

            if (result == true)
            {
                foreach (var person in SelectedPersons!)
                {
                    person.PIN = JWSchedulerDataObject.PersonsGeneratePIN();
                    JWSchedulerDataObject.AddAppData(new AppData
                    {
                        Type = AppDataTypes.Person,
                        Action = AppDataActions.PersonRefresh,
                        PersonID = person.PersonID,
                        Description = JWSchedulerDataObject.ProgramUI.ResetPIN
                    });
                }

                Application.Current.Dispatcher.Invoke(() =>
                {
                    new AppSendAppDataMessageView() { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog();
                });
            }
        }


        public System.Windows.Input.ICommand ResetPersonDevices
        {
            get { return new MicroMvvm.RelayCommand(ResetPersonDevicesExecute, CanResetPersonDevicesExecute); }
        }
        bool CanResetPersonDevicesExecute()
        {
            return SelectedPersons != null && SelectedPersons.Count() > 0;
        }
        /// <summary>
        /// Queues a refresh entry for each selected person and removes every device registered to
        /// that person, by token.
        /// </summary>
        void ResetPersonDevicesExecute()
        {
            var result = new CustomQuestionBigView(JWSchedulerDataObject.ProgramUI.AreYouSure, JWSchedulerDataObject.ProgramUI.AppResetDevicesMessage + Environment.NewLine + Environment.NewLine + JWSchedulerDataObject.ProgramUI.AppNotDoneOftenMessage) { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog();

            if (result == true)
            {
                foreach (var person in SelectedPersons!)
                {
                    JWSchedulerDataObject.AddAppData(new AppData
                    {
                        Type = AppDataTypes.Person,
                        Action = AppDataActions.PersonRefresh,
                        PersonID = person.PersonID,
                        Description = JWSchedulerDataObject.ProgramUI.ResetDevices
                    });

                    // The device list is copied first, so removing devices does not change the
                    // sequence being iterated.
                    foreach (var device in JWSchedulerDataObject.Devices.Where(x => x.PersonID == person.PersonID).ToList())
                        JWSchedulerDataObject.RemoveDevice(device.Token);
                }

                Application.Current.Dispatcher.Invoke(() =>
                {
                    new AppSendAppDataMessageView() { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog();
                });
            }
        }

        public System.Windows.Input.ICommand CheckContactDetails
        {
            get
            {
                return new MicroMvvm.RelayCommand(CheckContactDetailsExecute, CanCheckContactDetailsExecute);
            }
        }
        /// <summary>
        /// Enabled for several selected persons, or for one selected person without a delegate. In
        /// a multi-selection, the execute method skips delegated persons.
        /// </summary>
        bool CanCheckContactDetailsExecute()
        {
            return SelectedPersons != null && (SelectedPersons.Count() > 1 || (SelectedPersons.Count == 1 && SelectedPerson != null && SelectedPerson.DelegateID == 0));
        }
        /// <summary>
        /// When one person is selected and their check date is set, the confirmed action cancels
        /// the pending request and returns early. Otherwise it starts a request for every selected
        /// person without a delegate.
        /// </summary>
        void CheckContactDetailsExecute()
        {
            var result = new CustomAreYouSure() { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog();

            if (result == true)
            {
                if (SelectedPersons.Count == 1 && SelectedPerson != null)
                {
                    // A check date other than MinValue means a request is outstanding. This branch
                    // cancels it by resetting the date and queuing a cancellation entry.
                    if (SelectedPerson.ContactInformationCheckDate != DateTime.MinValue)
                    {
                        SelectedPerson.ContactInformationCheckDate = DateTime.MinValue;
                        RaisePropertyChanged(nameof(CheckContactDetailsButtonString));

                        JWSchedulerDataObject.AddAppData(new AppData
                        {
                            Type = AppDataTypes.Person,
                            Action = AppDataActions.Change,
                            PersonID = SelectedPerson.PersonID,
                            Description = JWSchedulerDataObject.ProgramUI.CheckContactDetailsRequest + " " + JWSchedulerDataObject.ProgramUI.Cancelled
                        });

                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            new AppSendAppDataMessageView() { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog();
                        });

                        return;
                    }                          
                }

                // Each new request stamps the current UTC time as the check date, which
                // RequestSentDateString later formats.
                foreach (var person in SelectedPersons.Where(x => x.DelegateID == 0))
                {
                    person.ContactInformationCheckDate = DateTime.UtcNow;
                    JWSchedulerDataObject.AddAppData(new AppData
                    {
                        Type = AppDataTypes.Person,
                        Action = AppDataActions.PersonRequestCI,
                        PersonID = person.PersonID,
                        Description = JWSchedulerDataObject.ProgramUI.CheckContactDetailsRequest
                    });
                }

                Application.Current.Dispatcher.Invoke(() =>
                {
                    new AppSendAppDataMessageView() { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog();
                });

                // The button label is refreshed after the send dialog closes.
                RaisePropertyChanged(nameof(CheckContactDetailsButtonString));
            }
        }


        public System.Windows.Input.ICommand AssignRemoveDelegate
        {
            get
            {
                return new MicroMvvm.RelayCommand(AssignRemoveDelegateExecuteAsync, CanAssignRemoveDelegateExecute);
            }
        }
        /// <summary>
        /// Requires SelectedPerson to be set. SelectedPerson follows the selection only after
        /// SelectItemsCommand has run.
        /// </summary>
        bool CanAssignRemoveDelegateExecute()
        {
            // Only for one selection
            return SelectedPersons != null && SelectedPersons.Count == 1 && SelectedPerson != null;
        }
        /// <summary>
        /// Assigns a delegate when the selected person has none; otherwise removes the delegate
        /// after confirmation. The delegate-related properties are refreshed at the end in every
        /// case, even when a dialog was cancelled.
        /// </summary>
        void AssignRemoveDelegateExecuteAsync()
        {                         
            if (SelectedPerson!.DelegateID == 0)
            {
                var result = new PersonSelectView() { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog();

                if (result == true && SelectedFilterPerson != null)
                {
                    // The delegate is stored as the chosen person's PersonID. The queued entry is
                    // recorded against the delegate rather than the selected person.
                    SelectedPerson.DelegateID = SelectedFilterPerson.PersonID;

                    JWSchedulerDataObject.AddAppData(new AppData
                    {
                        Type = AppDataTypes.Person,
                        Action = AppDataActions.PersonDelegateChanged,
                        PersonID = SelectedFilterPerson.PersonID,
                        Description = JWSchedulerDataObject.ProgramUI.AssignDelegate
                    });

                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        new AppSendAppDataMessageView() { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog();
                    });
                }
            }
            else
            {
                var result = new CustomAreYouSure() { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog();

                if (result == true)
                {
                    // The entry is created before DelegateID is cleared so that it records the
                    // outgoing delegate's PersonID. Swapping the two steps would record 0.
                    JWSchedulerDataObject.AddAppData(new AppData
                    {
                        Type = AppDataTypes.Person,
                        Action = AppDataActions.PersonDelegateChanged,
                        PersonID = SelectedPerson.DelegateID,
                        Description = JWSchedulerDataObject.ProgramUI.RemoveDelegate
                    });

                    SelectedPerson.DelegateID = 0;

                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        new AppSendAppDataMessageView() { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog();
                    });
                }
            }

            RaisePropertyChanged(nameof(HasDelegate));
            RaisePropertyChanged(nameof(SelectedPersonDelegateName));
            RaisePropertyChanged(nameof(AssignDelegateButtonText));
        }


        public System.Windows.Input.ICommand SelectAllPersons
        {
            get
            {
                return new MicroMvvm.RelayCommand(SelectAllPersonsExecuteAsync);
            }
        }
        /// <summary>
        /// Marks every person in the current filtered list; persons hidden by the filter keep their
        /// previous state. SelectedPerson and the waiting-data text are not updated here.
        /// </summary>
        void SelectAllPersonsExecuteAsync()
        {
            foreach (var person in PersonListApp!)
                person.IsSelected = true;
        }


        public System.Windows.Input.ICommand UnSelectAllPersons
        {
            get
            {
                return new MicroMvvm.RelayCommand(UnSelectAllPersonsExecuteAsync);
            }
        }
        /// <summary>
        /// Clears the flag only on persons in the current filtered list, with the same limits as
        /// selecting all.
        /// </summary>
        void UnSelectAllPersonsExecuteAsync()
        {
            foreach (var person in PersonListApp!)
                person.IsSelected = false;
        }


        public System.Windows.Input.ICommand SelectItemsCommand
        {
            get
            {
                return new MicroMvvm.RelayCommand(SelectItemsCommandExecuteAsync);
            }
        }
        /// <summary>
        /// Brings the single-selection state in line with the persons' IsSelected flags.
        /// SelectedPerson becomes the only selected person, or null. The waiting-data text and the
        /// selection and delegate properties are then refreshed.
        /// </summary>
        void SelectItemsCommandExecuteAsync()
        {
            if (SelectedPersons != null && SelectedPersons.Count == 1)
                SelectedPerson = SelectedPersons.FirstOrDefault();
            else
                SelectedPerson = null;

            SetSelectedPersonDataWaitingDisplay();

            RaisePropertyChanged(nameof(SelectedPersonText));
            RaisePropertyChanged(nameof(HasDelegate));
            RaisePropertyChanged(nameof(SelectedPersonDelegateName));
            RaisePropertyChanged(nameof(AssignDelegateButtonText));
        }


        public System.Windows.Input.ICommand ImportData
        {
            get { return new MicroMvvm.RelayCommand(ImportDataExecute, CanImportDataExecute); }
        }

        /// <summary>
        /// Enabled when any selected person has data in any received collection. Reports are
        /// matched by SenderID, away periods by the person's ID, and the rest by PersonID.
        /// </summary>
        bool CanImportDataExecute()
        {       
            var personReceivedCongregationServiceReportsList = JWSchedulerDataObject.ReceivedPublisherReports.ToList();
            var personContactInformationList = JWSchedulerDataObject.ReceivedContactInformation.ToList();
            var personUnavailablePeriodsList = JWSchedulerDataObject.ReceivedAwayPeriods.ToList();
            var personLiteratureRequestsList = JWSchedulerDataObject.ReceivedLiteratureRequests.ToList();
            var personCompletedTerritoriesList = JWSchedulerDataObject.ReceivedCompletedTerritories.ToList();

            return SelectedPersons != null &&
                    (personReceivedCongregationServiceReportsList.Any(x => SelectedPersons.Any(y => y.PersonID == x.SenderID)) ||
                    personContactInformationList.Any(x => SelectedPersons.Any(y => y.PersonID == x.PersonID)) ||
                    personUnavailablePeriodsList.Any(x => SelectedPersons.Any(y => y.ID == x.PersonID)) ||
                    personLiteratureRequestsList.Any(x => SelectedPersons.Any(y => y.PersonID == x.PersonID)) ||
                    personCompletedTerritoriesList.Any(x => SelectedPersons.Any(y => y.PersonID == x.PublisherID)));
        }
        /// <summary>
        /// After confirmation, imports each kind of received data for the selected persons into the
        /// main collections and removes it from the received collections. It collects log entries
        /// along the way, then sends the logs and asks the server to clear the imported items. The
        /// status stays Connecting until ClearImportedData returns its own status.
        /// </summary>
        async void ImportDataExecute()
        {
            var result = new CustomAreYouSure() { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog();

            if (result == true)
            {
                // Switches to the connecting view, through the AppStatus setter, while the import
                // runs.
                AppStatus = AppStatus.Connecting;

                var appDataList = new List<AppData>();

                // PUBLISHER REPORTS
                var publisherReportsToImport = JWSchedulerDataObject.ReceivedPublisherReports.ToList().Where(x => SelectedPersons!.Any(y => y.PersonID == x.SenderID)).ToList();
                // An incoming report with the same ID as a stored one replaces it. It inherits AP,
                // has the stored remarks placed before its own, and is marked late when the
                // congregation report for its date was already submitted. A report with no stored
                // match is added as received.
                foreach (var publisherReport in publisherReportsToImport)
                {
                    var existingPublisherReport = JWSchedulerDataObject.PublisherReports.FirstOrDefault(x => x.ID == publisherReport.ID);

                    if (existingPublisherReport is not null)
                    {
                        publisherReport.AP = existingPublisherReport.AP;
                        if (!string.IsNullOrWhiteSpace(existingPublisherReport.Remarks))
                            publisherReport.Remarks = existingPublisherReport.Remarks + " " + publisherReport.Remarks;
                        if (JWSchedulerDataObject.CongregationFieldServiceReports.Any(x => x.Date.Date == publisherReport.Date.Date && x.Submitted))
                            publisherReport.Late = true;
                        JWSchedulerDataObject.RemovePublisherReport(existingPublisherReport.ID);
                    }

                    JWSchedulerDataObject.AddUpdatePublisherReport(publisherReport);
                    // Each imported report leaves the received collection. A log entry records it
                    // under the subject's PersonID with the report month.
                    JWSchedulerDataObject.ReceivedPublisherReports.Remove(publisherReport);
                    appDataList.Add(new AppData()
                    {
                        Type = AppDataTypes.PersonImport,
                        Action = AppDataActions.Import,
                        PersonID = publisherReport.PersonID,
                        Description = JWSchedulerDataObject.ProgramUI.PublisherReport + " " + publisherReport.Date.ToString("yyyy-MM"),
                        SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                        LogTimestamp = DateTime.Now,
                        ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION.ToString()
                    });
                }


                // CONTACT INFORMATION
                var contactInformationToImport = JWSchedulerDataObject.ReceivedContactInformation.ToList().Where(x => SelectedPersons!.Any(y => y.PersonID == x.PersonID)).ToList();
                // ImportContactInformation applies the record to the person; the record is then
                // dropped from the received list and logged.
                foreach (var contactInformation in contactInformationToImport)
                {
                    ImportContactInformation(contactInformation);
                    JWSchedulerDataObject.ReceivedContactInformation.Remove(contactInformation);
                    appDataList.Add(new AppData()
                    {
                        Type = AppDataTypes.PersonImport,
                        Action = AppDataActions.Import,
                        PersonID = contactInformation.PersonID,
                        Description = JWSchedulerDataObject.ProgramUI.ContactInformation,
                        SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                        LogTimestamp = DateTime.Now,
                        ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION.ToString()
                    });
                }


                // PERSON AWAY PERIODS
                var awayPeriodsToImport = JWSchedulerDataObject.ReceivedAwayPeriods.ToList().Where(x => SelectedPersons!.Any(y => y.ID == x.PersonID)).ToList();
                // Away periods are handled one selected person at a time, so warnings and the
                // single log entry are grouped by person. Persons with no received periods are
                // skipped.
                foreach (var person in SelectedPersons!)
                {
                    string deletedWarnings = "";
                    var awayPeriodsToImportForPerson = awayPeriodsToImport.Where(x => x.PersonID == person.ID).ToList();

                    if (awayPeriodsToImportForPerson.Count > 0)
                    {
                        foreach (var awayPeriodToImport in awayPeriodsToImportForPerson)
                        {
                            JWSchedulerDataObject.ReceivedAwayPeriods.Remove(awayPeriodToImport);

                            // A stored period is looked up first by ID and person. If that fails,
                            // it is looked up by the same person with the same from and to
                            // calendar dates.
                            var existingAwayPeriodByID = JWSchedulerDataObject.UnavailablePeriods.FirstOrDefault(x => x.ID == awayPeriodToImport.ID && x.PersonID == awayPeriodToImport.PersonID);

                            var existingAwayPeriodbyDates = existingAwayPeriodByID;

                            if (existingAwayPeriodByID == null)
                                existingAwayPeriodbyDates = JWSchedulerDataObject.UnavailablePeriods.FirstOrDefault(x => x.PersonID == awayPeriodToImport.PersonID && x.FromDate.Date == awayPeriodToImport.FromDate.Date && x.ToDate.Date == awayPeriodToImport.ToDate.Date);

                            // A deleted incoming period removes the matched stored period, or does
                            // nothing when none matched. A live incoming period updates the
                            // matched period's dates, or is added as a new period under the
                            // incoming ID.
                            if (awayPeriodToImport.Deleted && existingAwayPeriodbyDates != null)
                                JWSchedulerDataObject.RemoveUnavailablePeriod(existingAwayPeriodbyDates.ID);

                            else if (!awayPeriodToImport.Deleted)
                            {
                                if (existingAwayPeriodbyDates != null)
                                {
                                    existingAwayPeriodbyDates.FromDate = awayPeriodToImport.FromDate;
                                    existingAwayPeriodbyDates.ToDate = awayPeriodToImport.ToDate;
                                }
                                else
                                {
                                    var awayPeriod = new UnavailablePeriod()
                                    {
                                        ID = awayPeriodToImport.ID,
                                        Type = UnavailablePeriodTypes.Away,
                                        PersonID = person.ID,
                                        FromDate = awayPeriodToImport.FromDate,
                                        ToDate = awayPeriodToImport.ToDate,
                                    };
                                    JWSchedulerDataObject.AddUpdateUnavailablePeriod(awayPeriod);

                                    // Apply to all family members if the option has been selected
                                    if (awayPeriodToImport.ApplyToAllFamilyMembers && person.FamilyID > 0)
                                    {
                                        var familyMembers = JWSchedulerDataObject.Persons.Where(x => x.FamilyID == person.FamilyID && x.PersonID != person.PersonID).ToList();
                                        foreach (var familyMember in familyMembers)
                                        {
                                            awayPeriod = new UnavailablePeriod()
                                            {
                                                ID = JWSchedulerDataObject.UnavailablePeriodsNextID(),
                                                Type = UnavailablePeriodTypes.Away,
                                                PersonID = familyMember.ID,
                                                FromDate = awayPeriodToImport.FromDate,
                                                ToDate = awayPeriodToImport.ToDate,
                                            };
                                            JWSchedulerDataObject.AddUpdateUnavailablePeriod(awayPeriod);
                                        }
                                    }
                                }

                                // The helper's text is collected for every non-deleted period,
                                // whether it was added or updated.
                                deletedWarnings += HelperMethods.GetPartsBetweenAwayDatesText(JWSchedulerDataObject, awayPeriodToImport.FromDate, awayPeriodToImport.ToDate, person);
                            }
                        }

                        // One log entry is added per person who had periods, not one per period.
                        appDataList.Add(new AppData()
                        {
                            Type = AppDataTypes.PersonImport,
                            Action = AppDataActions.Import,
                            PersonID = person.PersonID,
                            Description = JWSchedulerDataObject.ProgramUI.AwayPeriods + " " + JWSchedulerDataObject.ProgramUI.DataChanged,
                            SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                            LogTimestamp = DateTime.Now,
                            ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION.ToString()
                        });

                        // The warning dialog opens while the import is still running, before
                        // territories and literature requests are handled.
                        if (!string.IsNullOrWhiteSpace(deletedWarnings))
                            new CustomWarningInformationMediumView(JWSchedulerDataObject.ProgramUI.WarningPersonHasPartsWhileAway + Environment.NewLine + Environment.NewLine + person.DisplayName + Environment.NewLine + deletedWarnings) { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog();
                    }
                }


                // TERRITORIES
                var territoriesToImport = JWSchedulerDataObject.ReceivedCompletedTerritories.ToList().Where(x => SelectedPersons!.Any(y => y.PersonID == x.PublisherID)).ToList();
                // A completed territory is checked in only if a territory with its ID exists;
                // otherwise it is dropped. Either way it leaves the received list and is logged.
                foreach (var territory in territoriesToImport)
                {
                    // Check if the territory already exists
                    var existingTerritory = JWSchedulerDataObject.Territories.FirstOrDefault(x => x.ID == territory.ID);

                    if (existingTerritory != null)
                        JWSchedulerDataObject.ProcessAppTerritoryCheckIn(existingTerritory!, territory.DateCompleted, territory.NotesFromPublisher);

                    JWSchedulerDataObject.ReceivedCompletedTerritories.Remove(territory);
                    appDataList.Add(new AppData()
                    {
                        Type = AppDataTypes.PersonImport,
                        Action = AppDataActions.Import,
                        PersonID = territory.PublisherID,
                        Description = JWSchedulerDataObject.CongregationLanguageUI.Territory + ": " + territory.Number.ToString(),
                        SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                        LogTimestamp = DateTime.Now,
                        ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION.ToString()
                    });
                }


                var literatureRequestsWarning = "";

                // LITERATURE REQUESTS
                var literatureRequestsToImport = JWSchedulerDataObject.ReceivedLiteratureRequests.ToList().Where(x => SelectedPersons!.Any(y => y.PersonID == x.PersonID)).ToList();
                // Each request receives a new ID from the congregation's sequence before it is
                // stored.
                foreach (var literatureRequest in literatureRequestsToImport)
                {
                    // Update ID when assigning to congregation (next ID from congregation)
                    literatureRequest.ID = JWSchedulerDataObject.LiteratureRequestsNextID();

                    // Requests are stored under a free trial or congregation premium status, or
                    // while no literature request exists yet. Otherwise a warning is prepared
                    // instead. For example, with one stored request and neither status, the
                    // incoming request is not stored.
                    if (JWSchedulerDataObject.ProgramStatus == ProgramStatusTypes.FreeTrial || JWSchedulerDataObject.ProgramStatus == ProgramStatusTypes.CongregationPremium || JWSchedulerDataObject.LiteratureRequests.Count < 1)
                        JWSchedulerDataObject.AddUpdateLiteratureRequest(literatureRequest);
                    else
                        literatureRequestsWarning = JWSchedulerDataObject.ProgramUI.LiteratureRequests + JWSchedulerDataObject.ProgramUI.SPACECHAR + JWSchedulerDataObject.ProgramUI.Warning + ": " + JWSchedulerDataObject.ProgramUI.FeatureAvailableInCongregationPremium;

                    // Refused requests are removed from the received list and logged as well, so
                    // the warning is the only sign they were not stored.
                    JWSchedulerDataObject.ReceivedLiteratureRequests.Remove(literatureRequest);
                    appDataList.Add(new AppData()
                    {
                        Type = AppDataTypes.PersonImport,
                        Action = AppDataActions.Import,
                        PersonID = literatureRequest.PersonID,
                        Description = JWSchedulerDataObject.ProgramUI.LiteratureRequests,
                        SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                        LogTimestamp = DateTime.Now,
                        ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION.ToString()
                    });
                }


                // Logs are sent only when something was imported. The resulting error message is
                // replaced by the clear call's message on the next step.
                if (appDataList.Count > 0)
                {
                    var result2 = await JWSchedulerDataObject.AppConnector.SendAppLogs(appDataList);
                    ErrorMessage = result2.errorMessage;
                }

                // ClearImportedData is called even when every list is empty. ErrorMessage is
                // assigned before AppStatus so that SetAppView, triggered by the status setter,
                // picks the error view from the new message.
                var result3 = await JWSchedulerDataObject.AppConnector.ClearImportedData(publisherReportsToImport, contactInformationToImport, literatureRequestsToImport, awayPeriodsToImport, territoriesToImport);
                ErrorMessage = result3.errorMessage;
                AppStatus = result3.appStatus;

                // The list and the waiting-data text are refreshed after the received collections
                // have been emptied for these persons.
                RaisePropertyChanged(nameof(PersonListApp));
                SetSelectedPersonDataWaitingDisplay();


                var msg = JWSchedulerDataObject.ProgramUI.Completed;
                if (!string.IsNullOrWhiteSpace(literatureRequestsWarning))
                    msg += Environment.NewLine + Environment.NewLine + literatureRequestsWarning;

                // The completion message appears whatever ClearImportedData returned. The
                // literature warning is appended when a request was refused.
                new CustomMessageInformationSmallView(msg) { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog();
            }
        }


        public System.Windows.Input.ICommand DeleteData
        {
            get { return new MicroMvvm.RelayCommand(DeleteDataExecute, CanDeleteDataExecute); }
        }

        /// <summary>
        /// Uses the same enablement rule as CanImportDataExecute.
        /// </summary>
        bool CanDeleteDataExecute()
        {
            var personReceivedCongregationServiceReportsList = JWSchedulerDataObject.ReceivedPublisherReports.ToList();
            var personContactInformationList = JWSchedulerDataObject.ReceivedContactInformation.ToList();
            var personUnavailablePeriodsList = JWSchedulerDataObject.ReceivedAwayPeriods.ToList();
            var personLiteratureRequestsList = JWSchedulerDataObject.ReceivedLiteratureRequests.ToList();
            var personCompletedTerritoriesList = JWSchedulerDataObject.ReceivedCompletedTerritories.ToList();

            return SelectedPersons != null &&
                    (personReceivedCongregationServiceReportsList.Any(x => SelectedPersons.Any(y => y.PersonID == x.SenderID)) ||
                    personContactInformationList.Any(x => SelectedPersons.Any(y => y.PersonID == x.PersonID)) ||
                    personUnavailablePeriodsList.Any(x => SelectedPersons.Any(y => y.ID == x.PersonID)) ||
                    personLiteratureRequestsList.Any(x => SelectedPersons.Any(y => y.PersonID == x.PersonID)) ||
                    personCompletedTerritoriesList.Any(x => SelectedPersons.Any(y => y.PersonID == x.PublisherID)));
        }
        /// <summary>
        /// After a strong warning, discards all received data of the selected persons without
        /// importing it. Items are removed locally first, then the server is asked to clear the
        /// same items. No log entries are sent, and AppStatus is not set to Connecting beforehand.
        /// </summary>
        async void DeleteDataExecute()
        {
            var result = new CustomWarningView(JWSchedulerDataObject.ProgramUI.WarningPermanentlyDeleteData, JWSchedulerDataObject.ProgramUI.AreYouAbsolutelySure) { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog();

            if (result == true)
            {
                // Each filtered list is copied before removal, so the received collections are not
                // changed while being enumerated. The copies are then reused as the items to clear
                // on the server.
                var personReceivedCongregationServiceReportsList = JWSchedulerDataObject.ReceivedPublisherReports.ToList().Where(x => SelectedPersons!.Any(y => y.PersonID == x.SenderID)).ToList();
                foreach (var report in personReceivedCongregationServiceReportsList)
                    JWSchedulerDataObject.ReceivedPublisherReports.Remove(report);

                var personContactInformationList = JWSchedulerDataObject.ReceivedContactInformation.ToList().Where(x => SelectedPersons!.Any(y => y.PersonID == x.PersonID)).ToList();
                foreach (var contactInformation in personContactInformationList)
                    JWSchedulerDataObject.ReceivedContactInformation.Remove(contactInformation);

                var personUnavailablePeriodsList = JWSchedulerDataObject.ReceivedAwayPeriods.ToList().Where(x => SelectedPersons!.Any(y => y.ID == x.PersonID)).ToList();
                foreach (var awayPeriod in personUnavailablePeriodsList)
                    JWSchedulerDataObject.ReceivedAwayPeriods.Remove(awayPeriod);

                var personLiteratureRequestsList = JWSchedulerDataObject.ReceivedLiteratureRequests.ToList().Where(x => SelectedPersons!.Any(y => y.PersonID == x.PersonID)).ToList();
                foreach (var literatureRequest in personLiteratureRequestsList)
                    JWSchedulerDataObject.ReceivedLiteratureRequests.Remove(literatureRequest);

                var personCompletedTerritoriesList = JWSchedulerDataObject.ReceivedCompletedTerritories.ToList().Where(x => SelectedPersons!.Any(y => y.PersonID == x.PublisherID)).ToList();
                foreach (var completedTerritory in personCompletedTerritoriesList)
                    JWSchedulerDataObject.ReceivedCompletedTerritories.Remove(completedTerritory);

                // Arguments follow the order reports, contact information, literature requests,
                // away periods, territories, as in the import. ErrorMessage is set before
                // AppStatus for the same reason as in the import.
                var result2 = await JWSchedulerDataObject.AppConnector.ClearImportedData(personReceivedCongregationServiceReportsList, personContactInformationList, personLiteratureRequestsList, personUnavailablePeriodsList, personCompletedTerritoriesList);
                ErrorMessage = result2.errorMessage;
                AppStatus = result2.appStatus;

                RaisePropertyChanged(nameof(PersonListApp));
                SetSelectedPersonDataWaitingDisplay();
            }
        }


        #endregion Commands
    }
}
