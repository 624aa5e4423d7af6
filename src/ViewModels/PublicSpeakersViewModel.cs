/*
 * Backs the screen for neighbor congregations and their public speakers. It holds the selected
 * circuit, congregation and speaker, exposes the filtered lists and flags that bound views read,
 * and offers commands to add, delete, import and export that data. Reads and writes go through the
 * JWSchedulerDataObject passed to the constructor, which also seeds the FileWriter and FileReader
 * used for JWS files. Selection setters raise change notices for every dependent property, so the
 * views recompute lists, flags and meeting day and time. Import commands rebuild ImportLog, show
 * it in ImportLogView, then refresh the congregation list and clear the selection; export commands
 * pick a path, shape copies of the data and report the outcome in a dialog.
 */
using CsvHelper;
using JW_Scheduler.DataConnection;
using JW_Scheduler.Helpers;
using JW_Scheduler.Models;
using JW_Scheduler.ReportPrinters.PublicTalks;
using JW_Scheduler.UI_Objects;
using static JW_Scheduler.UI_Objects.Enums;
using JW_Scheduler.Views.ImportExportViews;
using JW_Scheduler.Views.OtherViews;
using JW_Scheduler.Views.PublicSpeakerSharingViews;
using MicroMvvm;
using Microsoft.WindowsAPICodePack.Dialogs;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace JW_Scheduler.ViewModels
{
    /// <summary>
    /// The dialogs this view model opens get it as their DataContext, so they bind to the same
    /// selection, commands and ImportLog as the main view.
    /// </summary>
    class PublicSpeakersViewModel : ObservableObject
    {
        /// <summary>
        /// Writes JWS export files. It is built from the same data object in the constructor, so it
        /// shares state with this view model.
        /// </summary>
        private readonly FileWriter FileWriter;
        /// <summary>
        /// Reads JWS files for the neighbor import, built from the shared data object like
        /// FileWriter.
        /// </summary>
        private readonly FileReader FileReader;

        /// <summary>
        /// The shared data store: lists, ID generators and add, update and remove calls all go
        /// through it, so changes made here are seen by the rest of the program.
        /// </summary>
        public JWSchedulerDataObject JWSchedulerDataObject { get; }

        /// <summary>
        /// Circuit filter. The initial value "0001-0001" is the one PublicSpeakerCongregationList
        /// treats as showing every congregation, so the screen starts unfiltered.
        /// </summary>
        private string _selectedCircuitID = "0001-0001";
        private PublicSpeakerCongregation _selectedPublicSpeakerCongregation = null;
        private Person _selectedPublicSpeaker = null;
        /// <summary>
        /// When true, WeekendMeetingDay and WeekendMeetingTime read and write the congregation's
        /// next-year fields instead of the current ones.
        /// </summary>
        private bool _nextYearSelected = false;
        /// <summary>
        /// Date format passed to the KHS import so it can parse dates in that data. The default is
        /// month/day/year order.
        /// </summary>
        public string SelectedKHSDateFormat { get; set; } = "MM/dd/yyyy";
        /// <summary>
        /// Filled by ShowSelectedPublicSpeakerAvailabilityExecute just before the availability view
        /// opens.
        /// </summary>
        private string _selectedPublicSpeakerAvailabilityText = "";
        /// <summary>
        /// Set while an import runs so bound views can reflect it. The JWS and KHS imports set it
        /// back to false when they finish.
        /// </summary>
        private bool _isImporting;

        /// <summary>
        /// The data object is stored first because FileWriter and FileReader are built from it.
        /// </summary>
        public PublicSpeakersViewModel(JWSchedulerDataObject jwSchedulerDataObject)
        {
            JWSchedulerDataObject = jwSchedulerDataObject;

            FileWriter = new FileWriter(JWSchedulerDataObject);
            FileReader = new FileReader(JWSchedulerDataObject);
        }

        /// <summary>
        /// Recomputed on every read, so callers raise its change notice after adding or removing
        /// congregations. With the show-all value, the data object's own WithSelf list is returned.
        /// Any other circuit ID returns a new list of congregations whose CircuitID equals it
        /// exactly, e.g. "0002-0005" keeps only congregations with that ID.
        /// </summary>
        public List<PublicSpeakerCongregation> PublicSpeakerCongregationList
        {
            get
            {
                if (SelectedCircuitID != "0001-0001")
                {
                    return JWSchedulerDataObject.PublicSpeakerCongregationsWithSelf.Where(x => x.CircuitID == SelectedCircuitID).ToList();
                }
                else
                {
                    return JWSchedulerDataObject.PublicSpeakerCongregationsWithSelf;
                }
            }
        }

        /// <summary>
        /// For a neighbor congregation, speakers are filtered by CongregationID and sorted by
        /// reversed full name. For the user's own congregation (matched by ID),
        /// AwayPublicSpeakersList is returned as it is, with no filter or sort applied here. With
        /// nothing selected, a new empty list is returned so bindings never get null.
        /// </summary>
        public List<Person> PublicSpeakersList
        {
            get
            {
                if (SelectedPublicSpeakerCongregation != null)
                {
                    if (SelectedPublicSpeakerCongregation.ID != JWSchedulerDataObject.Congregation.ID)
                    {
                        return JWSchedulerDataObject.PublicSpeakers.Where(x => x.CongregationID == SelectedPublicSpeakerCongregation.ID).OrderBy(x => x.FullNameReverse).ToList();
                    }
                    else // Current congregation
                    {
                        return JWSchedulerDataObject.AwayPublicSpeakersList;
                    }
                }
                else
                {
                    return new List<Person>();
                }
            }
        }

        public string SelectedCircuitID
        {
            get
            {
                return _selectedCircuitID;
            }
            set
            {
                // The notice is raised only on a real change. SelectedCircuit and the congregation
                // list are notified too, because both are computed from this ID.
                if (_selectedCircuitID != value)
                {
                    _selectedCircuitID = value;
                    RaisePropertyChanged("SelectedCircuitID");
                    RaisePropertyChanged("SelectedCircuit");
                    RaisePropertyChanged("PublicSpeakerCongregationList");
                }
            }
        }

        /// <summary>
        /// Looks the circuit up by ID on each read. It is null if no entry in CircuitsList has the
        /// selected ID.
        /// </summary>
        public Circuit SelectedCircuit
        {
            get
            {
                return JWSchedulerDataObject.CircuitsList.FirstOrDefault(x => x.ID == SelectedCircuitID);
            }
        }

        public PublicSpeakerCongregation SelectedPublicSpeakerCongregation
        {
            get
            {
                return _selectedPublicSpeakerCongregation;
            }
            set
            {
                // Raises notices for every property derived from the selected congregation: the
                // edit and linked flags, the speaker list, the circuit ID, and the meeting day and
                // time. The selected speaker is not cleared here, so it may still belong to the
                // previously selected congregation.
                if (_selectedPublicSpeakerCongregation != value)
                {
                    _selectedPublicSpeakerCongregation = value;
                    RaisePropertyChanged("SelectedPublicSpeakerCongregation");
                    RaisePropertyChanged("CanEditCongregation");
                    RaisePropertyChanged("IsPublicSpeakerCongregationSelected");
                    RaisePropertyChanged("PublicSpeakersList");
                    RaisePropertyChanged("ShowCongregationLinkedMessage");
                    RaisePropertyChanged("SelectedPublicSpeakerCongregationCircuitID");
                    RaisePropertyChanged("WeekendMeetingDay");
                    RaisePropertyChanged("WeekendMeetingTime");
                    RaisePropertyChanged("CanShowPublicSpeakerAvailability");
                }
            }
        }

        /// <summary>
        /// Despite its name, this returns the selected speaker's congregation object, not an ID. It
        /// searches PublicSpeakerCongregations rather than the WithSelf list used for display. It
        /// returns null when no speaker is selected or no congregation has the speaker's
        /// CongregationID.
        /// </summary>
        public PublicSpeakerCongregation SelectedPublicSpeakerPublicSpeakerCongregationID
        {
            get
            {
                if (SelectedPublicSpeaker == null) return null;

                return JWSchedulerDataObject.PublicSpeakerCongregations.FirstOrDefault(x => x.ID == SelectedPublicSpeaker.CongregationID);
            }
            set
            {
                // Moving a speaker only rewrites CongregationID on the Person. The speaker list is
                // then re-raised, so the speaker leaves the list of the congregation currently
                // shown.
                if (SelectedPublicSpeaker != null && SelectedPublicSpeaker.CongregationID != value.ID) // Has changed
                {
                    SelectedPublicSpeaker.CongregationID = value.ID;
                    RaisePropertyChanged("SelectedPublicSpeakerPublicSpeakerCongregationID");
                    RaisePropertyChanged("PublicSpeakersList");
                }
            }

        }

        /// <summary>
        /// Returns an empty string when no congregation is selected, so a bound picker shows no
        /// circuit.
        /// </summary>
        public string SelectedPublicSpeakerCongregationCircuitID
        {
            get
            {
                if (SelectedPublicSpeakerCongregation != null) return SelectedPublicSpeakerCongregation.CircuitID;
                else return "";
            }
            set
            {
                // Edits the selected congregation's circuit in place. The list notice follows
                // because the current circuit filter may now exclude it. SelectedCircuitID itself
                // keeps its value; only its notice is raised.
                if (SelectedPublicSpeakerCongregation != null && SelectedPublicSpeakerCongregation.CircuitID != value) // Has changed
                {
                    SelectedPublicSpeakerCongregation.CircuitID = value;
                    RaisePropertyChanged("SelectedCircuitID");
                    RaisePropertyChanged("PublicSpeakerCongregationList");
                }
            }

        }

        public Person SelectedPublicSpeaker
        {
            get
            {
                return _selectedPublicSpeaker;
            }
            set
            {
                // Raises notices only on a real change. The flags and the congregation picker that
                // depend on the selected speaker are refreshed with it.
                if (_selectedPublicSpeaker != value)
                {
                    _selectedPublicSpeaker = value;
                    RaisePropertyChanged("SelectedPublicSpeaker");
                    RaisePropertyChanged("IsPublicSpeakerSelected");
                    RaisePropertyChanged("ShowPersonLinkedMessage");
                    RaisePropertyChanged("CanShowPublicSpeakerAvailability");
                    RaisePropertyChanged("SelectedPublicSpeakerPublicSpeakerCongregationID");
                }
            }
        }

        /// <summary>
        /// Returns an empty string rather than null when no speaker is selected.
        /// </summary>
        public string SelectedPublicSpeakerID
        {
            get
            {
                if (SelectedPublicSpeaker == null) return "";
                return SelectedPublicSpeaker.ID;
            }
        }

        /// <summary>
        /// Toggling the year re-raises the day and time, so the bound controls switch to the other
        /// year's stored values.
        /// </summary>
        public bool NextYearSelected
        {
            get
            {
                return _nextYearSelected;
            }
            set
            {
                if (_nextYearSelected != value)
                {
                    _nextYearSelected = value;
                    RaisePropertyChanged("NextYearSelected");
                    RaisePropertyChanged("WeekendMeetingDay");
                    RaisePropertyChanged("WeekendMeetingTime");
                }
            }
        }

        /// <summary>
        /// Exposed as an int so the view can bind the DayOfWeek value as a number; for example, a
        /// Saturday meeting reads as 6. With no selected congregation it returns 0.
        /// </summary>
        public Int32 WeekendMeetingDay
        {
            get
            {
                if (SelectedPublicSpeakerCongregation == null) return 0;

                if (NextYearSelected)
                {
                    return (int)SelectedPublicSpeakerCongregation.WeekendMeetingDayNextYear;
                }
                else
                {
                    return (int)SelectedPublicSpeakerCongregation.WeekendMeetingDay;
                }
            }
            set
            {
                if (SelectedPublicSpeakerCongregation != null)
                {
                    // When the next-year view is on, only the next-year day is written and the
                    // method returns, so the current-year day is left as it is.
                    if (NextYearSelected)
                    {
                        // The bound int is cast back to DayOfWeek, e.g. 0 becomes Sunday. A notice
                        // is raised only when the next-year day actually changes.
                        if ((int)SelectedPublicSpeakerCongregation.WeekendMeetingDayNextYear != value)
                        {
                            SelectedPublicSpeakerCongregation.WeekendMeetingDayNextYear = (DayOfWeek)value;
                            RaisePropertyChanged("WeekendMeetingDay");
                        }
                        return;
                    }
                    // Reached only when NextYearSelected is false, so only the current-year day is
                    // compared and written.
                    if ((int)SelectedPublicSpeakerCongregation.WeekendMeetingDay != value)
                    {
                        SelectedPublicSpeakerCongregation.WeekendMeetingDay = (DayOfWeek)value;
                        RaisePropertyChanged("WeekendMeetingDay");
                    }
                }
            }
        }

        /// <summary>
        /// Returns default(DateTime) with no selected congregation. Only the time of day matters
        /// downstream: the CSV exports format it as HH:mm and drop the date part.
        /// </summary>
        public DateTime WeekendMeetingTime
        {
            get
            {
                if (SelectedPublicSpeakerCongregation == null) return new DateTime();

                if (NextYearSelected)
                {
                    return SelectedPublicSpeakerCongregation.WeekendMeetingTimeNextYear;
                }
                else
                {
                    return SelectedPublicSpeakerCongregation.WeekendMeetingTime;
                }
            }
            set
            {
                if (SelectedPublicSpeakerCongregation != null)
                {
                    // As with WeekendMeetingDay, the next-year branch returns early, so the
                    // current-year time stays as it is.
                    if (NextYearSelected)
                    {
                        if (SelectedPublicSpeakerCongregation.WeekendMeetingTimeNextYear != value)
                        {
                            SelectedPublicSpeakerCongregation.WeekendMeetingTimeNextYear = value;
                            RaisePropertyChanged("WeekendMeetingTime");
                        }
                        return;
                    }
                    // Current-year path. It writes and notifies only when the time differs from
                    // the stored value.
                    if (SelectedPublicSpeakerCongregation.WeekendMeetingTime != value)
                    {
                        SelectedPublicSpeakerCongregation.WeekendMeetingTime = value;
                        RaisePropertyChanged("WeekendMeetingTime");
                    }
                }
            }
        }

        /// <summary>
        /// Lets the view enable congregation-dependent controls without a null check of its own.
        /// </summary>
        public bool IsPublicSpeakerCongregationSelected
        {
            get
            {
                return SelectedPublicSpeakerCongregation != null;
            }
        }

        /// <summary>
        /// The user's own congregation appears in the list but is not editable. Editing is allowed
        /// only when a congregation other than the user's own (by ID) is selected.
        /// </summary>
        public bool CanEditCongregation
        {
            get
            {
                return SelectedPublicSpeakerCongregation != null && SelectedPublicSpeakerCongregation.ID != JWSchedulerDataObject.Congregation.ID;
            }
        }

        public bool IsPublicSpeakerSelected
        {
            get
            {
                return SelectedPublicSpeaker != null;
            }
        }

        /// <summary>
        /// With a selection, this is the opposite of CanEditCongregation: it is true only for the
        /// user's own congregation, so the view can show its linked message.
        /// </summary>
        public bool ShowCongregationLinkedMessage
        {
            get
            {
                return SelectedPublicSpeakerCongregation != null && SelectedPublicSpeakerCongregation.ID == JWSchedulerDataObject.Congregation.ID;
            }
        }

        /// <summary>
        /// Same condition as ShowCongregationLinkedMessage, with a selected speaker also required.
        /// </summary>
        public bool ShowPersonLinkedMessage
        {
            get
            {
                return SelectedPublicSpeakerCongregation != null && SelectedPublicSpeakerCongregation.ID == JWSchedulerDataObject.Congregation.ID
                    && SelectedPublicSpeaker != null;
            }
        }

        /// <summary>
        /// Requires a congregation with Shared set and a selected speaker. The JWS import clears
        /// Shared on every congregation it reads, so availability is not offered for them until the
        /// flag is set again.
        /// </summary>
        public bool CanShowPublicSpeakerAvailability
        {
            get
            {
                return SelectedPublicSpeakerCongregation != null && SelectedPublicSpeakerCongregation.Shared
                    && SelectedPublicSpeaker != null;
            }
        }

        public string SelectedPublicSpeakerAvailabilityText
        {
            get
            {
                return _selectedPublicSpeakerAvailabilityText;
            }
            set
            {
                // Notifies only on change. The same text set twice raises no second notice.
                if (_selectedPublicSpeakerAvailabilityText != value)
                {
                    _selectedPublicSpeakerAvailabilityText = value;
                    RaisePropertyChanged("SelectedPublicSpeakerAvailabilityText");
                }
            }
        }

        /// <summary>
        /// Plain auto property with no change notice. Each import assigns it in full before opening
        /// ImportLogView. SaveImportLogExecute uses its first line as the default file name.
        /// </summary>
        public string ImportLog { get; set; }

        public bool IsImporting
        {
            get
            {
                return _isImporting;
            }
            set
            {
                if (_isImporting != value)
                {
                    _isImporting = value;
                    RaisePropertyChanged("IsImporting");
                }
            }
        }

        /// <summary>
        /// A new RelayCommand is built on each read. The CanExecute delegate decides whether the
        /// bound button is enabled.
        /// </summary>
        public ICommand AddPublicSpeakerCongregation
        {
            get
            {
                return new RelayCommand(AddPublicSpeakerCongregationExecute, CanAddPublicSpeakerCongregationExecute);
            }
        }

        /// <summary>
        /// Requires a program status other than Undefined and Edit access to public talk
        /// scheduling. Several other commands here repeat this pair of checks.
        /// </summary>
        private bool CanAddPublicSpeakerCongregationExecute()
        {
            return JWSchedulerDataObject.ProgramStatus != ProgramStatusTypes.Undefined && JWSchedulerDataObject.UserAccess.SchedulePublicTalksAccess == ViewAccessTypes.Edit;
        }

        /// <summary>
        /// Creates a congregation whose name is the UI Name text wrapped in angle brackets, with a
        /// new ID and with NextYear set to the current year plus one. It takes the current circuit
        /// filter as its CircuitID, so under the show-all filter that value becomes the
        /// congregation's circuit.
        /// </summary>
        private void AddPublicSpeakerCongregationExecute()
        {
            SelectedPublicSpeakerCongregation = new PublicSpeakerCongregation() { ID = JWSchedulerDataObject.PublicSpeakerCongregationNextID(), Name = "<" + JWSchedulerDataObject.ProgramUI.Name + ">", CircuitID = SelectedCircuitID, NextYear = DateTime.Now.Year + 1 };

            // The new congregation is selected first and then stored, so after the list refresh it
            // appears in the list and stays selected.
            JWSchedulerDataObject.AddUpdatePublicSpeakerCongregation(SelectedPublicSpeakerCongregation);

            RaisePropertyChanged("PublicSpeakerCongregationList");
            RaisePropertyChanged("PublicSpeakersList");
        }

        public ICommand DeletePublicSpeakerCongregation
        {
            get
            {
                return new RelayCommand(DeletePublicSpeakerCongregationExecute, CanDeletePublicSpeakerCongregationExecute);
            }
        }

        /// <summary>
        /// The user's own congregation can never be deleted, whatever the access level.
        /// </summary>
        private bool CanDeletePublicSpeakerCongregationExecute()
        {
            return SelectedPublicSpeakerCongregation != null
                && SelectedPublicSpeakerCongregation.ID != JWSchedulerDataObject.Congregation.ID
                && JWSchedulerDataObject.ProgramStatus != ProgramStatusTypes.Undefined
                && JWSchedulerDataObject.UserAccess.SchedulePublicTalksAccess == ViewAccessTypes.Edit;
        }

        /// <summary>
        /// Deletes only when the warning dialog returns true; cancelling or closing it leaves
        /// everything unchanged. This method makes no call to remove the congregation's speakers,
        /// whereas the JWS import removes them with separate calls.
        /// </summary>
        private void DeletePublicSpeakerCongregationExecute()
        {
            CustomWarningView customWarningView = new CustomWarningView(JWSchedulerDataObject.ProgramUI.WarningPermanentlyDeleteData, JWSchedulerDataObject.ProgramUI.AreYouAbsolutelySure)
            {
                Owner = Application.Current.MainWindow,
                DataContext = this
            };
            bool? result = customWarningView.ShowDialog();
            if (result == true)
            {
                // The list is refreshed before the selection is cleared. Clearing it then raises
                // the notices that empty the speaker list and reset the flags.
                JWSchedulerDataObject.RemovePublicSpeakerCongregation(SelectedPublicSpeakerCongregation.ID);
                RaisePropertyChanged("PublicSpeakerCongregationList");
                SelectedPublicSpeakerCongregation = null;
            }
        }

        public ICommand ImportPublicSpeakerCongregations
        {
            get
            {
                return new RelayCommand(ImportPublicSpeakerCongregationsExecute, CanImportPublicSpeakerCongregationsExecute);
            }
        }

        private bool CanImportPublicSpeakerCongregationsExecute()
        {
            return JWSchedulerDataObject.ProgramStatus != ProgramStatusTypes.Undefined && JWSchedulerDataObject.UserAccess.SchedulePublicTalksAccess == ViewAccessTypes.Edit;
        }

        /// <summary>
        /// Opens modally with this view model as DataContext and returns when the dialog closes.
        /// </summary>
        private void ImportPublicSpeakerCongregationsExecute()
        {
            ImportPublicSpeakerCongregationsView importPublicSpeakerCongregationsView = new ImportPublicSpeakerCongregationsView { Owner = Application.Current.MainWindow, DataContext = this };
            importPublicSpeakerCongregationsView.ShowDialog();
        }

        public ICommand ExportPublicSpeakerCongregations
        {
            get
            {
                return new RelayCommand(ExportPublicSpeakerCongregationsExecute, CanExportPublicSpeakerCongregationsExecute);
            }
        }

        private bool CanExportPublicSpeakerCongregationsExecute()
        {
            return JWSchedulerDataObject.ProgramStatus != ProgramStatusTypes.Undefined && JWSchedulerDataObject.UserAccess.SchedulePublicTalksAccess == ViewAccessTypes.Edit;
        }

        private void ExportPublicSpeakerCongregationsExecute()
        {
            // Modal, with this view model as DataContext, like the import dialog.
            ExportPublicSpeakerCongregationsView exportPublicSpeakerCongregationsView = new ExportPublicSpeakerCongregationsView { Owner = Application.Current.MainWindow, DataContext = this };
            exportPublicSpeakerCongregationsView.ShowDialog();
        }

        public ICommand ImportPublicSpeakers
        {
            get
            {
                return new RelayCommand(ImportPublicSpeakersExecute, CanImportPublicSpeakersExecute);
            }
        }

        /// <summary>
        /// Importing speakers is blocked for the user's own congregation. Exporting speakers below
        /// allows it.
        /// </summary>
        private bool CanImportPublicSpeakersExecute()
        {
            return SelectedPublicSpeakerCongregation != null
                && SelectedPublicSpeakerCongregation.ID != JWSchedulerDataObject.Congregation.ID
                && JWSchedulerDataObject.ProgramStatus != ProgramStatusTypes.Undefined
                && JWSchedulerDataObject.UserAccess.SchedulePublicTalksAccess == ViewAccessTypes.Edit;
        }

        private void ImportPublicSpeakersExecute()
        {
            // Modal. The dialog binds to this view model, including the selected congregation the
            // import targets.
            ImportPublicSpeakerView importPublicSpeakerView = new ImportPublicSpeakerView { Owner = Application.Current.MainWindow, DataContext = this };
            importPublicSpeakerView.ShowDialog();
        }

        public ICommand ExportPublicSpeakers
        {
            get
            {
                return new RelayCommand(ExportPublicSpeakersExecute, CanExportPublicSpeakersExecute);
            }
        }

        /// <summary>
        /// Unlike import, this allows the user's own congregation. For that congregation,
        /// PublicSpeakersList supplies the away speaker list.
        /// </summary>
        private bool CanExportPublicSpeakersExecute()
        {
            return SelectedPublicSpeakerCongregation != null
                && JWSchedulerDataObject.ProgramStatus != ProgramStatusTypes.Undefined
                && JWSchedulerDataObject.UserAccess.SchedulePublicTalksAccess == ViewAccessTypes.Edit;
        }

        private void ExportPublicSpeakersExecute()
        {
            ExportPublicSpeakersView exportPublicSpeakersView = new ExportPublicSpeakersView { Owner = Application.Current.MainWindow, DataContext = this };
            exportPublicSpeakersView.ShowDialog();
        }

        /// <summary>
        /// Built without a CanExecute delegate, so the command is enabled regardless of program
        /// status or access level.
        /// </summary>
        public ICommand ImportNeighborCongregationsAndPublicSpeakersFromJWS
        {
            get
            {
                return new RelayCommand(ImportNeighborCongregationsAndPublicSpeakersFromJWSExecute);
            }
        }

        /// <summary>
        /// Reads a JWS file and replaces matching neighbor congregations with the imported ones. An
        /// existing congregation that matches by ID or by trimmed, case-insensitive name is removed
        /// together with its speakers, and then the imported congregation and its speakers are
        /// added. Everything after the file dialog runs synchronously in this method, unlike the
        /// KHS import.
        /// </summary>
        private void ImportNeighborCongregationsAndPublicSpeakersFromJWSExecute()
        {
            OpenFileDialog dialog = new OpenFileDialog
            {
                Filter = "JWS (.JWS)|*.JWS"
            };
            bool? result = dialog.ShowDialog();
            if (result == true)
            {
                IsImporting = true;
                string importLog = "";
                // The first log line holds the title and version. SaveImportLogExecute offers that
                // line as the default file name.
                ImportLog = JWSchedulerDataObject.ProgramUI.ImportNeighborCongregationsAndPublicSpeakers + " (JWS) " + ProgramConstants.PROGRAM_VERSION + " " + ProgramConstants.BUILD_VERSION.ToString() + Environment.NewLine;
                List<PublicSpeakerCongregation> publicSpeakerCongregationList;
                List<Person> publicSpeakerList;
                (importLog, publicSpeakerCongregationList, publicSpeakerList) = FileReader.ImportNeighborCongregationsAndPublicSpeakers(dialog.FileName, JWSchedulerDataObject);
                // The reader's own log text is appended after the header, followed by a line
                // break.
                ImportLog += importLog + Environment.NewLine;

                foreach (PublicSpeakerCongregation importingCongregation in publicSpeakerCongregationList)
                {
                    // Shared is cleared on every imported congregation, including ones skipped
                    // below as the user's own.
                    importingCongregation.Shared = false;

                    // The user's own congregation is recognized by ID or by name, ignoring case
                    // and surrounding spaces; for example, " Eastside " matches "EASTSIDE".
                    // Matching rows are logged and skipped with their speakers.
                    if (importingCongregation.ID == JWSchedulerDataObject.Congregation.ID || importingCongregation.Name.ToUpper().Trim() == JWSchedulerDataObject.Congregation.Name.ToUpper().Trim()) // Self
                    {
                        // Speakers in the file that belong to this skipped congregation are not
                        // imported, because the speaker loop below runs only for congregations
                        // that reach it.
                        ImportLog += " - Skipping your Congregation: " + importingCongregation.Name + Environment.NewLine;
                        continue;
                    }

                    ImportLog += " - Importing Congregation: " + importingCongregation.Name + Environment.NewLine;

                    // Matches on either ID or name, so a congregation keeping its ID under a new
                    // name, or its name under a new ID, counts as the same one. FirstOrDefault
                    // removes only the first match, so a second stored congregation matching by
                    // the other key stays.
                    PublicSpeakerCongregation existingPublicSpeakerCongregation = JWSchedulerDataObject.PublicSpeakerCongregations.FirstOrDefault(x => (x.ID == importingCongregation.ID) || (importingCongregation.Name.ToUpper().Trim() == x.Name.ToUpper().Trim()));
                    if (existingPublicSpeakerCongregation != null)
                    {
                        // Remove the existing congregation and its public speakers
                        JWSchedulerDataObject.RemovePublicSpeakerCongregation(existingPublicSpeakerCongregation.ID);
                        // Speakers are looked up by the existing congregation's ID, which can
                        // differ from the imported ID when the match was by name. ToList takes a
                        // snapshot, so removing speakers in the loop does not alter the sequence
                        // being enumerated.
                        List<Person> existingPublicSpeakerList = JWSchedulerDataObject.PublicSpeakers.Where(x => x.CongregationID == existingPublicSpeakerCongregation.ID).ToList();
                        foreach (var publicSpeaker in existingPublicSpeakerList)
                        {
                            JWSchedulerDataObject.RemovePublicSpeaker(publicSpeaker.ID);
                        }
                    }

                    // A circuit is added only when the imported circuit ID is neither "0000-0000"
                    // nor the show-all value, and no stored circuit has that ID or the same
                    // trimmed, upper-cased name. The new circuit reuses the imported ID and name.
                    if (importingCongregation.CircuitID != "0000-0000" && importingCongregation.CircuitID != "0001-0001"
                        && !JWSchedulerDataObject.Circuits.Any(x => (x.ID == importingCongregation.CircuitID) || (x.Name.ToUpper().Trim() == importingCongregation.CircuitName.ToUpper().Trim())))
                    {
                        ImportLog += "   - Circuit not found. Adding: " + importingCongregation.CircuitName + Environment.NewLine;
                        Circuit circuit = new Circuit() { ID = importingCongregation.CircuitID, Name = importingCongregation.CircuitName };
                        JWSchedulerDataObject.AddUpdateCircuit(circuit);
                    }
                    // The imported congregation object is stored as it is, keeping the ID it had
                    // in the file.
                    JWSchedulerDataObject.AddUpdatePublicSpeakerCongregation(importingCongregation);

                    // Add the imported public speakers
                    foreach (Person speaker in publicSpeakerList.Where(x => x.CongregationID == importingCongregation.ID))
                    {
                        // Speakers are attached by the imported congregation's ID, as in the file,
                        // and UseForPublicTalksAway is set on each before it is stored.
                        ImportLog += "     - Importing Public Speaker: " + speaker.DisplayName + Environment.NewLine;
                        speaker.UseForPublicTalksAway = true;
                        JWSchedulerDataObject.AddUpdatePublicSpeaker(speaker);
                    }
                }
                IsImporting = false;
                ImportLog = ImportLog;
                // Dispatcher.Invoke on the UI thread runs the lambda at once and waits. The modal
                // log view therefore closes before the list refresh below.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    ImportLogView importLogView = new ImportLogView { Owner = Application.Current.MainWindow, DataContext = this };
                    importLogView.ShowDialog();
                });
                // Refreshing and then clearing the selection means a congregation replaced by the
                // import is no longer shown as selected.
                RaisePropertyChanged("PublicSpeakerCongregationList");
                SelectedPublicSpeakerCongregation = null;
            }
        }

        public ICommand ImportPublicTalksFromKHS
        {
            get
            {
                return new RelayCommand(ImportPublicTalksFromKHSExecute);
            }
        }

        /// <summary>
        /// Declared async void so the KHS import can run on a worker thread through Task.Run. The
        /// user first confirms in ImportAllFromKHSView; any result other than true ends the
        /// command.
        /// </summary>
        private async void ImportPublicTalksFromKHSExecute()
        {
            ImportAllFromKHSView customMessageView = new ImportAllFromKHSView { Owner = Application.Current.MainWindow, DataContext = this };
            bool? result = customMessageView.ShowDialog();
            if (result == true)
            {
                string dataFolder = "";

                CommonOpenFileDialog dialog = new CommonOpenFileDialog
                {
                    IsFolderPicker = true
                };
                // Cancelling the folder picker leaves dataFolder empty, and the check below then
                // skips the import.
                if (dialog.ShowDialog() == CommonFileDialogResult.Ok)
                {
                    dataFolder = dialog.FileName;
                }

                if (dataFolder != "")
                {
                    IsImporting = true;
                    // The await resumes on the UI context, so resetting IsImporting and opening
                    // the dialogs afterwards happen on the UI thread. ImportLog is replaced
                    // entirely by the importer's returned text.
                    ImportLog = await Task.Run(() => DataImporterKHS.ImportDataFromKHS(JWSchedulerDataObject, dataFolder, ImportTypes.PublicTalks, SelectedKHSDateFormat));
                    IsImporting = false;
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        ImportLogView importLogView = new ImportLogView { Owner = Application.Current.MainWindow, DataContext = this };
                        importLogView.ShowDialog();
                    });
                    // As with the other imports, the list is refreshed and the selection cleared
                    // after the log is closed.
                    RaisePropertyChanged("PublicSpeakerCongregationList");
                    SelectedPublicSpeakerCongregation = null;
                }
            }
        }

        public ICommand ImportNeighborCongregationsAndPublicSpeakersFromCSV
        {
            get
            {
                return new RelayCommand(ImportNeighborCongregationsAndPublicSpeakersFromCSVExecute);
            }
        }

        /// <summary>
        /// Imports speakers from a CSV whose rows name their congregation. Each row is matched to a
        /// stored speaker by congregation name plus first and last name, all trimmed and
        /// upper-cased. Matches are updated in place; other rows are added, creating a congregation
        /// by name when none exists. Only speaker columns are read, so a congregation created here
        /// gets just an ID and a name.
        /// </summary>
        private void ImportNeighborCongregationsAndPublicSpeakersFromCSVExecute()
        {
            Microsoft.Win32.OpenFileDialog dialog = new Microsoft.Win32.OpenFileDialog
            {
                Filter = "CSV (.csv)|*.csv"
            };
            bool? result = dialog.ShowDialog();
            if (result == true)
            {
                string importLog = "";
                // The log begins with today's date as yyyy-MM-dd and a title. That first line
                // becomes the default file name when the log is saved.
                ImportLog = DateTime.Now.ToString("yyyy-MM-dd") + " Import Import Neighbor Congregations and Public Speakers Log (CSV) " + ProgramConstants.PROGRAM_VERSION + " " + ProgramConstants.BUILD_VERSION.ToString() + Environment.NewLine;

                List<PublicSpeakerCSV> publicSpeakerCSVList = new List<PublicSpeakerCSV>();
                (importLog, publicSpeakerCSVList) = DataImporterCSV.ImportPublicSpeakersFromCSV(dialog.FileName);
                ImportLog += importLog + Environment.NewLine;
                // The count is of rows parsed from the file, before rows for the user's own
                // congregation are skipped.
                ImportLog += "Found Public Speakers: " + publicSpeakerCSVList.Count.ToString() + Environment.NewLine;

                foreach (PublicSpeakerCSV publicSpeaker in publicSpeakerCSVList) // Neighbor Congregation names and Public Speaker names in the CSV file
                {
                    // Rows for the user's own congregation are skipped by name alone, since only a
                    // congregation name is read from each row.
                    if (publicSpeaker.Congregation.ToUpper().Trim() == JWSchedulerDataObject.Congregation.Name.ToUpper().Trim()) // Self
                    {
                        ImportLog += " - Skipping your Public Speaker: " + publicSpeaker.FirstName + " " + publicSpeaker.LastName + Environment.NewLine;
                        continue;
                    }

                    // See if publicSpeaker already exists with that Congregation Name
                    Person importingSpeaker = JWSchedulerDataObject.PublicSpeakers.FirstOrDefault(x => JWSchedulerDataObject.GetPublicSpeakerCongregationName(x.CongregationID).ToUpper().Trim() == publicSpeaker.Congregation.ToUpper().Trim()
                        && x.FirstName.ToUpper().Trim() == publicSpeaker.FirstName.ToUpper().Trim()
                        && x.LastName.ToUpper().Trim() == publicSpeaker.LastName.ToUpper().Trim());
                    if (importingSpeaker != null) // exists, will update first name, last name, phone, cell, email, privilege, public notes and local notes
                    {
                        // The logged congregation name comes from the stored speaker's
                        // congregation, so it shows the stored spelling rather than the file's.
                        ImportLog += " - Importing EXISTING Public Speaker: " + publicSpeaker.FirstName + " " + publicSpeaker.LastName
                            + ", Congregation: " + JWSchedulerDataObject.GetPublicSpeakerCongregationName(importingSpeaker.CongregationID) + Environment.NewLine;
                        importingSpeaker.FirstName = publicSpeaker.FirstName;
                        importingSpeaker.LastName = publicSpeaker.LastName;
                        importingSpeaker.PhoneHome = publicSpeaker.PhoneHome;
                        importingSpeaker.PhoneCell = publicSpeaker.PhoneCell;
                        importingSpeaker.Email = publicSpeaker.Email;
                        // Privilege "E" or "ELDER", in any case, maps to Elder; every other value,
                        // including an empty one, maps to Servant. For example, "elder" gives
                        // Elder and "MS" gives Servant.
                        importingSpeaker.Privilege = (publicSpeaker.Privilege.ToUpper() == "E" || publicSpeaker.Privilege.ToUpper() == "ELDER") ? Privilege.Elder : Privilege.Servant;
                        importingSpeaker.PublicTalksCanGive = publicSpeaker.PublicTalksCanGive;
                        importingSpeaker.AwayFrequencyPeriod = publicSpeaker.AwayFrequencyPeriod;
                        importingSpeaker.AwayFrequencyType = publicSpeaker.AwayFrequencyType;
                        importingSpeaker.PublicNotes = publicSpeaker.PublicNotes;
                        // The CSV LocalNotes column feeds Person.Notes, while PublicNotes is
                        // copied across unchanged.
                        importingSpeaker.Notes = publicSpeaker.LocalNotes;
                        importingSpeaker.UseForPublicTalksAway = true;
                    }
                    else // Need to add
                    {
                        ImportLog += " - Importing NEW Public Speaker: " + publicSpeaker.FirstName + " " + publicSpeaker.LastName
                            + ", Congregation: " + publicSpeaker.Congregation + Environment.NewLine;
                        // The congregation is looked up by the same trimmed, upper-cased name
                        // comparison. If nothing matches, a congregation with a new ID and only
                        // the name set is created, so its circuit and meeting details stay at
                        // their defaults.
                        PublicSpeakerCongregation publicSpeakerCongregation = JWSchedulerDataObject.PublicSpeakerCongregations.FirstOrDefault(x => x.Name.ToUpper().Trim() == publicSpeaker.Congregation.ToUpper().Trim());
                        if (publicSpeakerCongregation == null) // If Congregation not found, create it
                        {
                            ImportLog += " - Congregation not found! Creating: " + publicSpeaker.Congregation + Environment.NewLine;
                            publicSpeakerCongregation = new PublicSpeakerCongregation { ID = JWSchedulerDataObject.PublicSpeakerCongregationNextID(), Name = publicSpeaker.Congregation };
                            JWSchedulerDataObject.AddUpdatePublicSpeakerCongregation(publicSpeakerCongregation);
                        }
                        // The new speaker gets PersonID from PublicSpeakersNextID and is linked to
                        // the found or created congregation by ID. The field mapping, including
                        // the privilege rule, is the same as for existing speakers.
                        Person speaker = new Person
                        {
                            CongregationID = publicSpeakerCongregation.ID,
                            PersonID = JWSchedulerDataObject.PublicSpeakersNextID(),
                            FirstName = publicSpeaker.FirstName,
                            LastName = publicSpeaker.LastName,
                            PhoneHome = publicSpeaker.PhoneHome,
                            PhoneCell = publicSpeaker.PhoneCell,
                            Email = publicSpeaker.Email,
                            Privilege = (publicSpeaker.Privilege.ToUpper() == "E" || publicSpeaker.Privilege.ToUpper() == "ELDER") ? Privilege.Elder : Privilege.Servant,
                            PublicTalksCanGive = publicSpeaker.PublicTalksCanGive,
                            AwayFrequencyPeriod = publicSpeaker.AwayFrequencyPeriod,
                            AwayFrequencyType = publicSpeaker.AwayFrequencyType,
                            UseForPublicTalksAway = true,
                            PublicNotes = publicSpeaker.PublicNotes,
                            Notes = publicSpeaker.LocalNotes,
                        };
                        JWSchedulerDataObject.AddUpdatePublicSpeaker(speaker);
                    }
                }
                ImportLog = ImportLog;
                Application.Current.Dispatcher.Invoke(() =>
                {
                    ImportLogView importLogView = new ImportLogView { Owner = Application.Current.MainWindow, DataContext = this };
                    importLogView.ShowDialog();
                });
                // Only the congregation list is re-raised here. Clearing the selection next
                // re-raises the speaker list through the setter.
                RaisePropertyChanged("PublicSpeakerCongregationList");
                SelectedPublicSpeakerCongregation = null;
            }
        }

        public ICommand ImportNeighborCongregationsFromCSV
        {
            get
            {
                return new RelayCommand(ImportNeighborCongregationsFromCSVExecute);
            }
        }

        /// <summary>
        /// Imports congregation rows from CSV, matching stored congregations by trimmed,
        /// upper-cased name only. Matches are overwritten field by field, except for the circuit.
        /// Other rows are added with a new ID, and their circuit is found by name.
        /// </summary>
        private void ImportNeighborCongregationsFromCSVExecute()
        {
            OpenFileDialog dialog = new OpenFileDialog
            {
                Filter = "CSV (.csv)|*.csv"
            };
            bool? result = dialog.ShowDialog();
            if (result == true)
            {
                string importLog = "";
                ImportLog = DateTime.Now.ToString("yyyy-MM-dd") + " Import Neighbor Congregations Log (CSV) " + ProgramConstants.PROGRAM_VERSION + " " + ProgramConstants.BUILD_VERSION.ToString() + Environment.NewLine;

                List<PublicSpeakerCongregationCSV> publicSpeakerCongregationCSVList = new List<PublicSpeakerCongregationCSV>();
                (importLog, publicSpeakerCongregationCSVList) = DataImporterCSV.ImportPublicSpeakerCongregationsFromCSV(dialog.FileName);
                ImportLog += importLog + Environment.NewLine;
                // Rows that match no stored congregation are counted too, since this is simply the
                // number parsed from the file.
                ImportLog += "Found Congregations: " + publicSpeakerCongregationCSVList.Count.ToString() + Environment.NewLine;

                foreach (PublicSpeakerCongregationCSV publicSpeakerCongregationCSV in publicSpeakerCongregationCSVList) // Neighbor Congregations in the CSV file
                {
                    // Only PublicSpeakerCongregations is searched, so a row naming the user's own
                    // congregation is handled like any other name found or not found in that list.
                    PublicSpeakerCongregation publicSpeakerCongregation = JWSchedulerDataObject.PublicSpeakerCongregations.FirstOrDefault(x => x.Name.ToUpper().Trim() == publicSpeakerCongregationCSV.Name.ToUpper().Trim()); // See if publicSpeakerCongregation already exists

                    if (publicSpeakerCongregation != null) // exists
                    {
                        ImportLog += " - Importing EXISTING Congregation: " + publicSpeakerCongregation.Name + Environment.NewLine;

                        DateTime dateValue;
                        // Dots become colons before parsing with "H:mm", so "9.30" and "9:30" both
                        // give 9:30. If parsing fails, dateValue keeps default(DateTime), which is
                        // how the check below detects the failure.
                        DateTime.TryParseExact(publicSpeakerCongregationCSV.WeekendMeetingTime.Replace('.', ':'), "H:mm", CultureInfo.InvariantCulture, DateTimeStyles.None, out dateValue);
                        if (dateValue == new DateTime()) // parse failed
                        {
                            ImportLog += "   - Meeting Time could not be parsed. Expecting 'H:mm' but found: " + publicSpeakerCongregationCSV.WeekendMeetingTime + Environment.NewLine;
                        }

                        // Name is rewritten from the file, so the file's case and spacing replace
                        // the stored spelling; for example, "eastside" in the file overwrites a
                        // stored "Eastside".
                        publicSpeakerCongregation.Name = publicSpeakerCongregationCSV.Name;
                        publicSpeakerCongregation.KingdomHallAddress = publicSpeakerCongregationCSV.KingdomHallAddress;
                        publicSpeakerCongregation.WeekendMeetingDay = HelperMethods.StringToDayOfWeek(publicSpeakerCongregationCSV.WeekendMeetingDay);
                        // On a failed parse the time falls back to 9:30 on a fixed date. Only the
                        // time of day is used by the CSV exports.
                        publicSpeakerCongregation.WeekendMeetingTime = dateValue != new DateTime() ? dateValue : new DateTime(2000, 1, 1, 9, 30, 0);
                        publicSpeakerCongregation.COBEName = publicSpeakerCongregationCSV.COBEName;
                        publicSpeakerCongregation.COBEPhone = publicSpeakerCongregationCSV.COBEPhone;
                        publicSpeakerCongregation.COBEEmail = publicSpeakerCongregationCSV.COBEEmail;
                        publicSpeakerCongregation.PTCName = publicSpeakerCongregationCSV.PTCName;
                        publicSpeakerCongregation.PTCPhone = publicSpeakerCongregationCSV.PTCPhone;
                        publicSpeakerCongregation.PTCEmail = publicSpeakerCongregationCSV.PTCEmail;
                        publicSpeakerCongregation.Notes = publicSpeakerCongregationCSV.Notes;
                    }
                    else // need to add
                    {
                        ImportLog += " - Importing NEW Congregation: " + publicSpeakerCongregationCSV.Name + Environment.NewLine;
                        DateTime newDateValue;
                        // Parsed the same way as for existing congregations, with the same 9:30
                        // fallback applied in the initializer below.
                        DateTime.TryParseExact(publicSpeakerCongregationCSV.WeekendMeetingTime.Replace('.', ':'), "H:mm", CultureInfo.InvariantCulture, DateTimeStyles.None, out newDateValue);
                        // CircuitID is the ID of the first circuit whose trimmed, upper-cased name
                        // equals the Circuit column. If the column is null or no circuit matches,
                        // the comparison finds nothing and CircuitID is null.
                        JWSchedulerDataObject.AddUpdatePublicSpeakerCongregation(new PublicSpeakerCongregation
                        {
                            ID = JWSchedulerDataObject.PublicSpeakerCongregationNextID(),
                            Name = publicSpeakerCongregationCSV.Name,
                            CircuitID = JWSchedulerDataObject.Circuits.FirstOrDefault(x => x.Name.ToUpper().Trim() == publicSpeakerCongregationCSV.Circuit?.ToUpper().Trim())?.ID,
                            CircuitName = SelectedCircuit?.Name,
                            KingdomHallAddress = publicSpeakerCongregationCSV.KingdomHallAddress,
                            WeekendMeetingDay = HelperMethods.StringToDayOfWeek(publicSpeakerCongregationCSV.WeekendMeetingDay),
                            WeekendMeetingTime = newDateValue != new DateTime() ? newDateValue : new DateTime(2000, 1, 1, 9, 30, 0),
                            COBEName = publicSpeakerCongregationCSV.COBEName,
                            COBEPhone = publicSpeakerCongregationCSV.COBEPhone,
                            COBEEmail = publicSpeakerCongregationCSV.COBEEmail,
                            PTCName = publicSpeakerCongregationCSV.PTCName,
                            PTCPhone = publicSpeakerCongregationCSV.PTCPhone,
                            PTCEmail = publicSpeakerCongregationCSV.PTCEmail,
                            Notes = publicSpeakerCongregationCSV.Notes,
                        });
                    }
                }
                ImportLog = ImportLog;
                Application.Current.Dispatcher.Invoke(() =>
                {
                    ImportLogView importLogView = new ImportLogView { Owner = Application.Current.MainWindow, DataContext = this };
                    importLogView.ShowDialog();
                });
                RaisePropertyChanged("PublicSpeakerCongregationList");
                SelectedPublicSpeakerCongregation = null;
            }
        }

        public ICommand ImportPublicSpeakersFromCSV
        {
            get
            {
                return new RelayCommand(ImportPublicSpeakersFromCSVExecute, CanImportPublicSpeakersFromCSVExecute);
            }
        }

        /// <summary>
        /// Requires only a selected congregation, without the access, status and own-congregation
        /// checks of CanImportPublicSpeakersExecute.
        /// </summary>
        private bool CanImportPublicSpeakersFromCSVExecute()
        {
            return SelectedPublicSpeakerCongregation != null;
        }

        /// <summary>
        /// Every row goes into the selected congregation, whatever its congregation column says. A
        /// row matches a stored speaker when the speaker has that congregation's ID and the same
        /// trimmed, upper-cased first and last names; a match is updated, and otherwise a new
        /// speaker is added there.
        /// </summary>
        private void ImportPublicSpeakersFromCSVExecute()
        {
            OpenFileDialog dialog = new OpenFileDialog
            {
                Filter = "CSV (.csv)|*.csv"
            };
            bool? result = dialog.ShowDialog();
            if (result == true)
            {
                string importLog = "";
                ImportLog = DateTime.Now.ToString("yyyy-MM-dd") + " Import Public Speakers Log (CSV) " + ProgramConstants.PROGRAM_VERSION + " " + ProgramConstants.BUILD_VERSION.ToString() + Environment.NewLine;

                List<PublicSpeakerCSV> publicSpeakerCSVList = new List<PublicSpeakerCSV>();
                (importLog, publicSpeakerCSVList) = DataImporterCSV.ImportPublicSpeakersFromCSV(dialog.FileName);
                ImportLog += importLog + Environment.NewLine;
                ImportLog += "Found Public Speakers: " + publicSpeakerCSVList.Count.ToString() + Environment.NewLine;

                foreach (PublicSpeakerCSV publicSpeaker in publicSpeakerCSVList) // Neighbor Congregation names and Public Speaker names in the CSV file
                {
                    // The lambda reads SelectedPublicSpeakerCongregation on each row. The
                    // selection is cleared only after the loop, so all rows target the same
                    // congregation.
                    Person importingSpeaker = JWSchedulerDataObject.PublicSpeakers.FirstOrDefault(x => x.CongregationID == SelectedPublicSpeakerCongregation.ID
                        && x.FirstName.ToUpper().Trim() == publicSpeaker.FirstName.ToUpper().Trim()
                        && x.LastName.ToUpper().Trim() == publicSpeaker.LastName.ToUpper().Trim());
                    if (importingSpeaker != null) // exists, will update first name, last name, phone, cell, email, privilege, public notes and local notes
                    {
                        ImportLog += " - Importing EXISTING Public Speaker: " + publicSpeaker.FirstName + " " + publicSpeaker.LastName + Environment.NewLine;
                        importingSpeaker.FirstName = publicSpeaker.FirstName;
                        importingSpeaker.LastName = publicSpeaker.LastName;
                        importingSpeaker.PhoneHome = publicSpeaker.PhoneHome;
                        importingSpeaker.PhoneCell = publicSpeaker.PhoneCell;
                        importingSpeaker.Email = publicSpeaker.Email;
                        // Same privilege rule as the neighbor import: "E" or "ELDER" in any case
                        // gives Elder, and anything else gives Servant.
                        importingSpeaker.Privilege = (publicSpeaker.Privilege.ToUpper() == "E" || publicSpeaker.Privilege.ToUpper() == "ELDER") ? Privilege.Elder : Privilege.Servant;
                        importingSpeaker.PublicTalksCanGive = publicSpeaker.PublicTalksCanGive;
                        importingSpeaker.AwayFrequencyPeriod = publicSpeaker.AwayFrequencyPeriod;
                        importingSpeaker.AwayFrequencyType = publicSpeaker.AwayFrequencyType;
                        importingSpeaker.PublicNotes = publicSpeaker.PublicNotes;
                        importingSpeaker.Notes = publicSpeaker.LocalNotes;
                        importingSpeaker.UseForPublicTalksAway = true;
                    }
                    else // Need to add
                    {
                        ImportLog += " - Importing NEW Public Speaker: " + publicSpeaker.FirstName + " " + publicSpeaker.LastName + Environment.NewLine;
                        // The new speaker is tied to the selected congregation's ID and takes the
                        // next public speaker PersonID.
                        Person speaker = new Person
                        {
                            CongregationID = SelectedPublicSpeakerCongregation.ID,
                            PersonID = JWSchedulerDataObject.PublicSpeakersNextID(),
                            FirstName = publicSpeaker.FirstName,
                            LastName = publicSpeaker.LastName,
                            PhoneHome = publicSpeaker.PhoneHome,
                            PhoneCell = publicSpeaker.PhoneCell,
                            Email = publicSpeaker.Email,
                            Privilege = (publicSpeaker.Privilege.ToUpper() == "E" || publicSpeaker.Privilege.ToUpper() == "ELDER") ? Privilege.Elder : Privilege.Servant,
                            PublicTalksCanGive = publicSpeaker.PublicTalksCanGive,
                            AwayFrequencyPeriod = publicSpeaker.AwayFrequencyPeriod,
                            AwayFrequencyType = publicSpeaker.AwayFrequencyType,
                            UseForPublicTalksAway = true,
                            PublicNotes = publicSpeaker.PublicNotes,
                            Notes = publicSpeaker.LocalNotes,
                        };
                        JWSchedulerDataObject.AddUpdatePublicSpeaker(speaker);
                    }
                }
                ImportLog = ImportLog;
                Application.Current.Dispatcher.Invoke(() =>
                {
                    ImportLogView importLogView = new ImportLogView { Owner = Application.Current.MainWindow, DataContext = this };
                    importLogView.ShowDialog();
                });
                RaisePropertyChanged("PublicSpeakersList"); // This seemed to be needed
                // Clearing the selection empties the speaker list and flags once the log has been
                // closed.
                SelectedPublicSpeakerCongregation = null;
            }
        }

        public ICommand ExportNeighborCongregationsAndPublicSpeakersToJWScheduler
        {
            get
            {
                // No CanExecute delegate, so exporting the full set is offered in every state.
                return new RelayCommand(ExportNeighborCongregationsAndPublicSpeakersToJWSchedulerExecute);
            }
        }

        /// <summary>
        /// Builds new copies of every congregation in the WithSelf list, every stored public
        /// speaker, and every appointed person flagged for away talks, then passes both lists to
        /// FileWriter. The copies carry only the fields listed, and UseForPublicTalksAway is set on
        /// every speaker copy.
        /// </summary>
        private void ExportNeighborCongregationsAndPublicSpeakersToJWSchedulerExecute()
        {
            // The default name starts with today's date in the user's short date format, with
            // slashes replaced by dashes because slashes are not allowed in Windows file names;
            // for example, MM/dd/yyyy yields MM-dd-yyyy digits. The user's congregation name and a
            // localized label follow.
            SaveFileDialog dialog = new SaveFileDialog
            {
                FileName = DateTime.Now.ToString(JWSchedulerDataObject.Settings.ShortDateFormat).Replace('/', '-') + " " + JWSchedulerDataObject.Congregation.Name + " " + JWSchedulerDataObject.ProgramUI.NeighborCongregationsAndPublicSpeakers,
                DefaultExt = ".JWS",
                Filter = "JWS (.JWS)|*.JWS"
            };
            bool? result = dialog.ShowDialog();
            if (result == true)
            {
                try
                {
                    // Copying into new objects leaves the stored congregations untouched by
                    // FileWriter and limits what is written, for example Shared and the next-year
                    // meeting fields are not copied.
                    List<PublicSpeakerCongregation> publicSpeakerCongregationList = new List<PublicSpeakerCongregation>();
                    foreach (var item in JWSchedulerDataObject.PublicSpeakerCongregationsWithSelf)
                    {
                        publicSpeakerCongregationList.Add(new PublicSpeakerCongregation // selected info only
                        {
                            ID = item.ID,
                            Name = item.Name,
                            CircuitID = item.CircuitID,
                            CircuitName = item.CircuitName,
                            KingdomHallAddress = item.KingdomHallAddress,
                            WeekendMeetingDay = item.WeekendMeetingDay,
                            WeekendMeetingTime = item.WeekendMeetingTime,
                            COBEName = item.COBEName,
                            COBEPhone = item.COBEPhone,
                            COBEEmail = item.COBEEmail,
                            PTCName = item.PTCName,
                            PTCPhone = item.PTCPhone,
                            PTCEmail = item.PTCEmail,
                            Notes = item.Notes
                        });

                    }
                    List<Person> publicSpeakerList = new List<Person>();
                    foreach (var item in JWSchedulerDataObject.PublicSpeakers)
                    {
                        publicSpeakerList.Add(new Person // selected info only
                        {
                            CongregationID = item.CongregationID,
                            PersonID = item.PersonID,
                            FirstName = item.FirstName,
                            LastName = item.LastName,
                            PhoneHome = item.PhoneHome,
                            PhoneCell = item.PhoneCell,
                            Email = item.Email,
                            Privilege = item.Privilege,
                            PublicTalksCanGive = item.PublicTalksCanGive,
                            AwayFrequencyPeriod = item.AwayFrequencyPeriod,
                            AwayFrequencyType = item.AwayFrequencyType,
                            UseForPublicTalksAway = true,
                            PublicNotes = item.PublicNotes,
                            Notes = item.Notes
                        });
                    }
                    // Appointed persons flagged for away talks are appended with their own
                    // CongregationID and PersonID, so the file includes the user's outgoing
                    // speakers alongside the stored neighbor speakers.
                    foreach (Person item in JWSchedulerDataObject.PersonsListAppointed.Where(x => x.UseForPublicTalksAway == true))
                    {
                        publicSpeakerList.Add(new Person // selected info only
                        {
                            CongregationID = item.CongregationID,
                            PersonID = item.PersonID,
                            FirstName = item.FirstName,
                            LastName = item.LastName,
                            PhoneHome = item.PhoneHome,
                            PhoneCell = item.PhoneCell,
                            Email = item.Email,
                            Privilege = item.Privilege,
                            PublicTalksCanGive = item.PublicTalksCanGive,
                            AwayFrequencyPeriod = item.AwayFrequencyPeriod,
                            AwayFrequencyType = item.AwayFrequencyType,
                            UseForPublicTalksAway = true,
                            PublicNotes = item.PublicNotes,
                            Notes = item.Notes
                        });
                    }
                    FileWriter.ExportPublicSpeakers(publicSpeakerCongregationList, publicSpeakerList, dialog.FileName);
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        CustomMessageInformationSmallView customMessageView = new CustomMessageInformationSmallView(JWSchedulerDataObject.ProgramUI.ExportSuccessful) { Owner = Application.Current.MainWindow, DataContext = this };
                        customMessageView.ShowDialog();
                    });
                }
                catch (IOException)
                {
                    // An IOException gets a fixed message about the file existing. Any other
                    // exception shows the export-failed text, the method name and the full
                    // exception text.
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        CustomErrorView customMessageView = new CustomErrorView("The file already exists. Please try again with a different filename.") { Owner = Application.Current.MainWindow, DataContext = this };
                        customMessageView.ShowDialog();
                    });
                }
                catch (Exception e)
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        CustomErrorLargeView customMessageView = new CustomErrorLargeView(JWSchedulerDataObject.ProgramUI.ExportFailed + Environment.NewLine + "ExportNeighborCongregationsAndPublicSpeakersToJWScheduler() - " + e.ToString()) { Owner = Application.Current.MainWindow, DataContext = this };
                        customMessageView.ShowDialog();
                    });
                }
            }
        }

        public ICommand ExportNeighborCongregationsAndPublicSpeakersToCSV
        {
            get
            {
                return new RelayCommand(ExportNeighborCongregationsAndPublicSpeakersToCSVExecute);
            }
        }

        /// <summary>
        /// Writes two CSV files into a chosen folder: one of congregations and one of speakers,
        /// each named with the date, the congregation name and a localized label. FileMode.Create
        /// overwrites existing files of the same name. The congregation file uses
        /// PublicSpeakerCongregations rather than the WithSelf list used by the JWS export.
        /// </summary>
        private void ExportNeighborCongregationsAndPublicSpeakersToCSVExecute()
        {
            string folderPath = "";
            CommonOpenFileDialog dialogFolder = new CommonOpenFileDialog
            {
                IsFolderPicker = true
            };
            if (dialogFolder.ShowDialog() == CommonFileDialogResult.Ok)
            {
                folderPath = dialogFolder.FileName;
            }

            // An empty folderPath means the picker was cancelled, so nothing is written.
            if (folderPath != "")
            {
                // Both paths are joined with a backslash and differ only in their label; the date
                // text is formatted separately for each.
                string filePath = folderPath + "\\" + DateTime.Now.ToString(JWSchedulerDataObject.Settings.ShortDateFormat).Replace('/', '-') + " " + JWSchedulerDataObject.Congregation.Name + " " + JWSchedulerDataObject.ProgramUI.NeighborCongregations + ".csv";
                string filePath2 = folderPath + "\\" + DateTime.Now.ToString(JWSchedulerDataObject.Settings.ShortDateFormat).Replace('/', '-') + " " + JWSchedulerDataObject.Congregation.Name + " " + JWSchedulerDataObject.ProgramUI.PublicSpeakers + ".csv";
                try
                {
                    // Sorted by circuit ID, then by name. CsvHelper takes the header from the
                    // anonymous type's property names, and the time is written in 24-hour form, so
                    // 7:30 pm becomes "19:30".
                    var publicSpeakerCongregationList = JWSchedulerDataObject.PublicSpeakerCongregations.OrderBy(x => x.CircuitID).ThenBy(x => x.Name).Select(x => new
                    {
                        Name = x.Name,
                        Circuit = JWSchedulerDataObject.GetCircuitName(x.CircuitID),
                        KingdomHallAddress = x.KingdomHallAddress,
                        WeekendMeetingDay = x.WeekendMeetingDay,
                        WeekendMeetingTime = x.WeekendMeetingTime.ToString("HH:mm"),
                        COBEName = x.COBEName,
                        COBEPhone = x.COBEPhone,
                        COBEEmail = x.COBEEmail,
                        PTCName = x.PTCName,
                        PTCPhone = x.PTCPhone,
                        PTCEmail = x.PTCEmail,
                        Notes = x.Notes,
                    }).ToList();
                    using (StreamWriter writer = new StreamWriter(new FileStream(filePath, FileMode.Create), Encoding.UTF8))
                    {
                        // The false argument lets the CsvWriter close the StreamWriter when it is
                        // disposed; the outer using then disposes it again.
                        using (CsvWriter csv = new CsvWriter(writer, CultureInfo.CurrentCulture, false))
                        {
                            csv.WriteRecords(publicSpeakerCongregationList);
                        }
                    }
                    // Speakers are sorted by congregation ID and then by reversed full name, and
                    // their congregation name is looked up per row. PublicNotes is written but
                    // Notes is not.
                    var publicSpeakerList = JWSchedulerDataObject.PublicSpeakers.OrderBy(x => x.CongregationID).ThenBy(x => x.FullNameReverse).Select(x => new
                    {
                        Congregation = JWSchedulerDataObject.GetPublicSpeakerCongregationName(x.CongregationID),
                        FirstName = x.FirstName,
                        LastName = x.LastName,
                        Privilege = x.Privilege,
                        PhoneHome = x.PhoneHome,
                        PhoneCell = x.PhoneCell,
                        Email = x.Email,
                        PublicTalksCanGive = x.PublicTalksCanGive,
                        PublicNotes = x.PublicNotes,
                        AwayFrequencyPeriod = x.AwayFrequencyPeriod,
                        AwayFrequencyType = x.AwayFrequencyType,
                    }).ToList();
                    using (StreamWriter writer = new StreamWriter(new FileStream(filePath2, FileMode.Create), Encoding.UTF8))
                    {
                        using (CsvWriter csv = new CsvWriter(writer, CultureInfo.CurrentCulture, false))
                        {
                            csv.WriteRecords(publicSpeakerList);
                        }
                    }
                    // The success dialog is shown only after both files are written. If the second
                    // write throws, the first file stays on disk and the error dialog is shown.
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        CustomMessageInformationSmallView customMessageView = new CustomMessageInformationSmallView(JWSchedulerDataObject.ProgramUI.ExportSuccessful) { Owner = Application.Current.MainWindow, DataContext = this };
                        customMessageView.ShowDialog();
                    });
                }
                catch (IOException)
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        // Covers an IOException from either file write, with one fixed message.
                        CustomErrorView customMessageView = new CustomErrorView("The files already exists. Please try again with a different filename.") { Owner = Application.Current.MainWindow, DataContext = this };
                        customMessageView.ShowDialog();
                    });
                }
                catch (Exception e)
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        CustomErrorLargeView customMessageView = new CustomErrorLargeView(JWSchedulerDataObject.ProgramUI.ExportFailed + Environment.NewLine + "ExportNeighborCongregationsAndPublicSpeakersToCSV() - " + e.ToString()) { Owner = Application.Current.MainWindow, DataContext = this };
                        customMessageView.ShowDialog();
                    });
                }
            }
        }

        public ICommand ExportNeighborCongregationsAndPublicSpeakersToPDF
        {
            get
            {
                return new RelayCommand(ExportNeighborCongregationsAndPublicSpeakersToPDFExecute);
            }
        }

        /// <summary>
        /// Uses the first template whose Type is "PublicSpeakersList" and whose name contains "A4".
        /// Without one, an error is shown and no file is written. The printer receives every stored
        /// neighbor congregation, sorted by circuit ID and then by name.
        /// </summary>
        private void ExportNeighborCongregationsAndPublicSpeakersToPDFExecute()
        {
            SaveFileDialog dialog = new SaveFileDialog
            {
                FileName = DateTime.Now.ToString(JWSchedulerDataObject.Settings.ShortDateFormat).Replace('/', '-') + " " + JWSchedulerDataObject.Congregation.Name + " " + JWSchedulerDataObject.ProgramUI.NeighborCongregationsAndPublicSpeakers,
                DefaultExt = ".pdf",
                Filter = "PDF (.pdf)|*.pdf"
            };
            bool? result = dialog.ShowDialog();
            if (result == true)
            {
                try
                {
                    Template template = JWSchedulerDataObject.Templates.FirstOrDefault(x => x.Type == "PublicSpeakersList" && x.Name.Contains("A4"));
                    if (template != null)
                    {
                        PublicSpeakersListPrinter schedulePrinter = new PublicSpeakersListPrinter(JWSchedulerDataObject);
                        // The template file path and the chosen output path are both passed, with
                        // ReportFileFormats.PDF selecting the output type.
                        schedulePrinter.SaveSchedule(JWSchedulerDataObject.PublicSpeakerCongregations.OrderBy(x => x.CircuitID).ThenBy(x => x.Name).ToList(), false, template.FilePath, dialog.FileName, ReportFileFormats.PDF);

                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            CustomMessageInformationSmallView customMessageView = new CustomMessageInformationSmallView(JWSchedulerDataObject.ProgramUI.ExportSuccessful) { Owner = Application.Current.MainWindow, DataContext = this };
                            customMessageView.ShowDialog();
                        });
                    }
                    else
                    {
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            CustomErrorView customMessageView = new CustomErrorView(JWSchedulerDataObject.ProgramUI.ExportFailed + " - Template not found.") { Owner = Application.Current.MainWindow, DataContext = this };
                            customMessageView.ShowDialog();
                        });
                    }
                }
                catch (IOException)
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        CustomErrorView customMessageView = new CustomErrorView("The file already exists.Please try again with a different filename.") { Owner = Application.Current.MainWindow, DataContext = this };
                        customMessageView.ShowDialog();
                    });
                }
                catch (Exception e)
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        CustomErrorLargeView customMessageView = new CustomErrorLargeView(JWSchedulerDataObject.ProgramUI.ExportFailed + Environment.NewLine + "ExportNeighborCongregationsAndPublicSpeakersToPDF() - " + e.ToString()) { Owner = Application.Current.MainWindow, DataContext = this };
                        customMessageView.ShowDialog();
                    });
                }
            }
        }

        public ICommand ExportNeighborCongregationsToCSV
        {
            get
            {
                return new RelayCommand(ExportNeighborCongregationsToCSVExecute);
            }
        }

        /// <summary>
        /// Unlike the folder export, this writes only the congregations currently shown by the
        /// circuit filter, via PublicSpeakerCongregationList, which can include the user's own
        /// congregation. The columns and sort order match the congregation file of the folder
        /// export.
        /// </summary>
        private void ExportNeighborCongregationsToCSVExecute()
        {
            SaveFileDialog dialog = new SaveFileDialog
            {
                FileName = DateTime.Now.ToString(JWSchedulerDataObject.Settings.ShortDateFormat).Replace('/', '-') + " " + JWSchedulerDataObject.Congregation.Name + " " + JWSchedulerDataObject.ProgramUI.NeighborCongregations,
                DefaultExt = ".csv",
                Filter = "CSV (.csv)|*.csv"
            };
            bool? result = dialog.ShowDialog();
            if (result == true)
            {
                try
                {
                    var publicSpeakerCongregationList = PublicSpeakerCongregationList.OrderBy(x => x.CircuitID).ThenBy(x => x.Name).Select(x => new
                    {
                        Name = x.Name,
                        Circuit = JWSchedulerDataObject.GetCircuitName(x.CircuitID),
                        KingdomHallAddress = x.KingdomHallAddress,
                        WeekendMeetingDay = x.WeekendMeetingDay,
                        WeekendMeetingTime = x.WeekendMeetingTime.ToString("HH:mm"),
                        COBEName = x.COBEName,
                        COBEPhone = x.COBEPhone,
                        COBEEmail = x.COBEEmail,
                        PTCName = x.PTCName,
                        PTCPhone = x.PTCPhone,
                        PTCEmail = x.PTCEmail,
                        Notes = x.Notes,
                    }).ToList();
                    // FileMode.Create overwrites a file that already exists at the chosen path.
                    using (StreamWriter writer = new StreamWriter(new FileStream(dialog.FileName, FileMode.Create), Encoding.UTF8))
                    {
                        using (CsvWriter csv = new CsvWriter(writer, CultureInfo.CurrentCulture, false))
                        {
                            csv.WriteRecords(publicSpeakerCongregationList);
                        }
                    }
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        CustomMessageInformationSmallView customMessageView = new CustomMessageInformationSmallView(JWSchedulerDataObject.ProgramUI.ExportSuccessful) { Owner = Application.Current.MainWindow, DataContext = this };
                        customMessageView.ShowDialog();
                    });
                }
                catch (IOException)
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        CustomErrorView customMessageView = new CustomErrorView("The file already exists. Please try again with a different filename.") { Owner = Application.Current.MainWindow, DataContext = this };
                        customMessageView.ShowDialog();
                    });
                }
                catch (Exception e)
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        CustomErrorLargeView customMessageView = new CustomErrorLargeView(JWSchedulerDataObject.ProgramUI.ExportFailed + Environment.NewLine + "ExportNeighborCongregationsToCSV() - " + e.ToString()) { Owner = Application.Current.MainWindow, DataContext = this };
                        customMessageView.ShowDialog();
                    });
                }
            }
        }

        public ICommand ExportPublicSpeakersToJWScheduler
        {
            get
            {
                return new RelayCommand(ExportPublicSpeakersToJWSchedulerExecute, CanExportPublicSpeakersToJWSchedulerExecute);
            }
        }

        /// <summary>
        /// A selected congregation is required because the default file name and the export both
        /// read it.
        /// </summary>
        private bool CanExportPublicSpeakersToJWSchedulerExecute()
        {
            return SelectedPublicSpeakerCongregation != null;
        }

        /// <summary>
        /// Writes the selected congregation object itself, not a copy, together with copies of the
        /// speakers in PublicSpeakersList. For the user's own congregation, that list is the away
        /// speaker list.
        /// </summary>
        private void ExportPublicSpeakersToJWSchedulerExecute()
        {
            SaveFileDialog dialog = new SaveFileDialog
            {
                FileName = DateTime.Now.ToString(JWSchedulerDataObject.Settings.ShortDateFormat).Replace('/', '-') + " " + SelectedPublicSpeakerCongregation.Name + " " + JWSchedulerDataObject.ProgramUI.PublicSpeakers,
                DefaultExt = ".JWS",
                Filter = "JWS (.JWS)|*.JWS"
            };
            bool? result = dialog.ShowDialog();
            if (result == true)
            {
                try
                {
                    List<Person> publicSpeakerList = new List<Person>();
                    foreach (var item in PublicSpeakersList)
                    {
                        publicSpeakerList.Add(new Person // selected info only
                        {
                            CongregationID = item.CongregationID,
                            PersonID = item.PersonID,
                            FirstName = item.FirstName,
                            LastName = item.LastName,
                            PhoneHome = item.PhoneHome,
                            PhoneCell = item.PhoneCell,
                            Email = item.Email,
                            Privilege = item.Privilege,
                            PublicTalksCanGive = item.PublicTalksCanGive,
                            AwayFrequencyPeriod = item.AwayFrequencyPeriod,
                            AwayFrequencyType = item.AwayFrequencyType,
                            UseForPublicTalksAway = true,
                            PublicNotes = item.PublicNotes,
                            Notes = item.Notes
                        });
                    }
                    // A one-element congregation list keeps the same FileWriter format as the full
                    // export, so the JWS import can read either file.
                    FileWriter.ExportPublicSpeakers(new List<PublicSpeakerCongregation>() { SelectedPublicSpeakerCongregation }, publicSpeakerList, dialog.FileName);
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        CustomMessageInformationSmallView customMessageView = new CustomMessageInformationSmallView(JWSchedulerDataObject.ProgramUI.ExportSuccessful) { Owner = Application.Current.MainWindow, DataContext = this };
                        customMessageView.ShowDialog();
                    });
                }
                catch (IOException)
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        CustomErrorView customMessageView = new CustomErrorView("The file already exists. Please try again with a different filename.") { Owner = Application.Current.MainWindow, DataContext = this };
                        customMessageView.ShowDialog();
                    });
                }
                catch (Exception e)
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        CustomErrorLargeView customMessageView = new CustomErrorLargeView(JWSchedulerDataObject.ProgramUI.ExportFailed + Environment.NewLine + "ExportPublicSpeakersToJWScheduler() - " + e.ToString()) { Owner = Application.Current.MainWindow, DataContext = this };
                        customMessageView.ShowDialog();
                    });
                }
            }
        }

        public ICommand ExportPublicSpeakersToPDF
        {
            get
            {
                return new RelayCommand(ExportPublicSpeakersToPDFExecute, CanExportPublicSpeakersToPDFExecute);
            }
        }

        /// <summary>
        /// A selected congregation is required because the default file name and the printout both
        /// use it.
        /// </summary>
        private bool CanExportPublicSpeakersToPDFExecute()
        {
            return SelectedPublicSpeakerCongregation != null;
        }

        /// <summary>
        /// Uses the same A4 template lookup as the full PDF export, but passes only the selected
        /// congregation to the printer.
        /// </summary>
        private void ExportPublicSpeakersToPDFExecute()
        {
            SaveFileDialog dialog = new SaveFileDialog
            {
                FileName = DateTime.Now.ToString(JWSchedulerDataObject.Settings.ShortDateFormat).Replace('/', '-') + " " + SelectedPublicSpeakerCongregation.Name + " " + JWSchedulerDataObject.ProgramUI.PublicSpeakers,
                DefaultExt = ".pdf",
                Filter = "PDF (.pdf)|*.pdf"
            };
            bool? result = dialog.ShowDialog();
            if (result == true)
            {
                try
                {
                    Template template = JWSchedulerDataObject.Templates.FirstOrDefault(x => x.Type == "PublicSpeakersList" && x.Name.Contains("A4"));
                    if (template != null)
                    {
                        PublicSpeakersListPrinter schedulePrinter = new PublicSpeakersListPrinter(JWSchedulerDataObject);
                        schedulePrinter.SaveSchedule(new List<PublicSpeakerCongregation>() { SelectedPublicSpeakerCongregation }, false, template.FilePath, dialog.FileName, ReportFileFormats.PDF);
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            CustomMessageInformationSmallView customMessageView = new CustomMessageInformationSmallView(JWSchedulerDataObject.ProgramUI.ExportSuccessful) { Owner = Application.Current.MainWindow, DataContext = this };
                            customMessageView.ShowDialog();
                        });
                    }
                    else
                    {
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            CustomErrorView customMessageView = new CustomErrorView(JWSchedulerDataObject.ProgramUI.ExportFailed + " - Template not found.") { Owner = Application.Current.MainWindow, DataContext = this };
                            customMessageView.ShowDialog();
                        });
                    }
                }
                catch (IOException)
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        CustomErrorView customMessageView = new CustomErrorView("The file already exists.Please try again with a different filename.") { Owner = Application.Current.MainWindow, DataContext = this };
                        customMessageView.ShowDialog();
                    });
                }
                catch (Exception e)
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        // On an unexpected error, the short failure message is shown first, then
                        // the exception details after it closes, both inside one dispatcher call.
                        CustomMessageInformationSmallView customMessageView = new CustomMessageInformationSmallView(JWSchedulerDataObject.ProgramUI.ExportFailed) { Owner = Application.Current.MainWindow, DataContext = this };
                        customMessageView.ShowDialog();
                        CustomErrorLargeView customMessageView2 = new CustomErrorLargeView("ExportPublicSpeakersToPDF() - " + e.ToString()) { Owner = Application.Current.MainWindow, DataContext = this };
                        customMessageView2.ShowDialog();
                    });
                }
            }
        }

        public ICommand ExportPublicSpeakersToCSV
        {
            get
            {
                return new RelayCommand(ExportPublicSpeakersToCSVExecute, CanExportPublicSpeakersToCSVExecute);
            }
        }

        /// <summary>
        /// A selected congregation is required because the file name and the Congregation column
        /// both read it.
        /// </summary>
        private bool CanExportPublicSpeakersToCSVExecute()
        {
            return SelectedPublicSpeakerCongregation != null;
        }

        /// <summary>
        /// Rows follow PublicSpeakersList order, and the Congregation column repeats the selected
        /// congregation's name on every row. The columns match the speaker file of the folder
        /// export.
        /// </summary>
        private void ExportPublicSpeakersToCSVExecute()
        {
            SaveFileDialog dialog = new SaveFileDialog
            {
                FileName = DateTime.Now.ToString(JWSchedulerDataObject.Settings.ShortDateFormat).Replace('/', '-') + " " + SelectedPublicSpeakerCongregation.Name + " " + JWSchedulerDataObject.ProgramUI.PublicSpeakers,
                DefaultExt = ".csv",
                Filter = "CSV (.csv)|*.csv"
            };
            bool? result = dialog.ShowDialog();
            if (result == true)
            {
                try
                {
                    var publicSpeakerList = PublicSpeakersList.Select(x => new
                    {
                        Congregation = SelectedPublicSpeakerCongregation.Name,
                        FirstName = x.FirstName,
                        LastName = x.LastName,
                        Privilege = x.Privilege,
                        PhoneHome = x.PhoneHome,
                        PhoneCell = x.PhoneCell,
                        Email = x.Email,
                        PublicTalksCanGive = x.PublicTalksCanGive,
                        PublicNotes = x.PublicNotes,
                        AwayFrequencyPeriod = x.AwayFrequencyPeriod,
                        AwayFrequencyType = x.AwayFrequencyType,
                    }).ToList();
                    using (StreamWriter writer = new StreamWriter(new FileStream(dialog.FileName, FileMode.Create), Encoding.UTF8))
                    {
                        using (CsvWriter csv = new CsvWriter(writer, CultureInfo.CurrentCulture, false))
                        {
                            csv.WriteRecords(publicSpeakerList);
                        }
                    }
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        CustomMessageInformationSmallView customMessageView = new CustomMessageInformationSmallView(JWSchedulerDataObject.ProgramUI.ExportSuccessful) { Owner = Application.Current.MainWindow, DataContext = this };
                        customMessageView.ShowDialog();
                    });
                }
                catch (IOException)
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        CustomErrorView customMessageView = new CustomErrorView("The file already exists. Please try again with a different filename.") { Owner = Application.Current.MainWindow, DataContext = this };
                        customMessageView.ShowDialog();
                    });
                }
                catch (Exception e)
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        CustomErrorLargeView customMessageView = new CustomErrorLargeView(JWSchedulerDataObject.ProgramUI.ExportFailed + Environment.NewLine + "ExportPublicSpeakersToCSV() - " + e.ToString()) { Owner = Application.Current.MainWindow, DataContext = this };
                        customMessageView.ShowDialog();
                    });
                }
            }
        }

        public ICommand AddPublicSpeaker
        {
            get
            {
                return new RelayCommand(AddPublicSpeakerExecute, CanAddPublicSpeakerExecute);
            }
        }

        /// <summary>
        /// Speakers can be added only to a selected neighbor congregation, never to the user's own,
        /// and only with Edit access and a defined program status.
        /// </summary>
        private bool CanAddPublicSpeakerExecute()
        {
            return SelectedPublicSpeakerCongregation != null
                && SelectedPublicSpeakerCongregation.ID != JWSchedulerDataObject.Congregation.ID
                && JWSchedulerDataObject.ProgramStatus != ProgramStatusTypes.Undefined
                && JWSchedulerDataObject.UserAccess.SchedulePublicTalksAccess == ViewAccessTypes.Edit;
        }

        /// <summary>
        /// Creates an empty speaker in the selected congregation with the next PersonID and the
        /// away flag set. It is selected before being stored, so after the list refresh it shows up
        /// already selected.
        /// </summary>
        private void AddPublicSpeakerExecute()
        {
            SelectedPublicSpeaker = new Person
            {
                CongregationID = SelectedPublicSpeakerCongregation.ID,
                PersonID = JWSchedulerDataObject.PublicSpeakersNextID(),
                UseForPublicTalksAway = true
            };

            JWSchedulerDataObject.AddUpdatePublicSpeaker(SelectedPublicSpeaker);

            RaisePropertyChanged("PublicSpeakersList");
        }

        public ICommand DeletePublicSpeaker
        {
            get
            {
                return new RelayCommand(DeletePublicSpeakerExecute, CanDeletePublicSpeakerExecute);
            }
        }

        /// <summary>
        /// Requires a selected speaker inside a selected neighbor congregation, so speakers shown
        /// for the user's own congregation cannot be deleted here.
        /// </summary>
        private bool CanDeletePublicSpeakerExecute()
        {
            return SelectedPublicSpeaker != null
                && SelectedPublicSpeakerCongregation != null
                && SelectedPublicSpeakerCongregation.ID != JWSchedulerDataObject.Congregation.ID
                && JWSchedulerDataObject.ProgramStatus != ProgramStatusTypes.Undefined
                && JWSchedulerDataObject.UserAccess.SchedulePublicTalksAccess == ViewAccessTypes.Edit;
        }

        /// <summary>
        /// Deletes only after the warning dialog returns true. Removal is keyed on
        /// SelectedPublicSpeaker.ID, and the list refresh comes before the selection is cleared.
        /// </summary>
        private void DeletePublicSpeakerExecute()
        {
            CustomWarningView customWarningView = new CustomWarningView(JWSchedulerDataObject.ProgramUI.WarningPermanentlyDeleteData, JWSchedulerDataObject.ProgramUI.AreYouAbsolutelySure)
            {
                Owner = Application.Current.MainWindow,
                DataContext = this
            };
            bool? result = customWarningView.ShowDialog();
            if (result == true)
            {
                JWSchedulerDataObject.RemovePublicSpeaker(SelectedPublicSpeaker.ID);
                RaisePropertyChanged("PublicSpeakersList");
                SelectedPublicSpeaker = null;
            }
        }

        public ICommand ShowSelectedPublicSpeakerAvailability
        {
            get
            {
                return new RelayCommand(ShowSelectedPublicSpeakerAvailabilityExecute, CanShowSelectedPublicSpeakerAvailabilityExecute);
            }
        }

        /// <summary>
        /// Requires only a selected speaker. The separate CanShowPublicSpeakerAvailability flag
        /// also requires a shared congregation and is what the view can bind to for visibility.
        /// </summary>
        private bool CanShowSelectedPublicSpeakerAvailabilityExecute()
        {
            return SelectedPublicSpeaker != null;
        }

        /// <summary>
        /// The text is computed before the view opens, so the dialog binds to the filled
        /// SelectedPublicSpeakerAvailabilityText.
        /// </summary>
        private void ShowSelectedPublicSpeakerAvailabilityExecute()
        {
            SelectedPublicSpeakerAvailabilityText = JWSchedulerDataObject.GetAllPublicSpeakerAvailabilityText(SelectedPublicSpeaker);
            PublicSpeakerSharingAvailabilityView publicSpeakerAvailabilityView = new PublicSpeakerSharingAvailabilityView { Owner = Application.Current.MainWindow, DataContext = this };
            publicSpeakerAvailabilityView.ShowDialog();
        }

        public ICommand SaveImportLog
        {
            get
            {
                return new RelayCommand(SaveImportLogExecute);
            }
        }

        /// <summary>
        /// The default file name is the log's first line, for example the dated header of a CSV
        /// import log. After saving, a question dialog offers to open the file through
        /// Process.Start; a failure to start it shows an error instead of letting the exception
        /// escape.
        /// </summary>
        private void SaveImportLogExecute()
        {
            using (StringReader reader = new StringReader(ImportLog))
            {
                string defaultFileName = reader.ReadLine();
                SaveFileDialog dialog = new SaveFileDialog
                {
                    FileName = defaultFileName,
                    DefaultExt = ".txt",
                    Filter = "TXT (.txt)|*.txt"
                };
                bool? result = dialog.ShowDialog();
                if (result == true)
                {
                    // Writes the whole log, including the header line used as the file name,
                    // replacing any existing file at that path.
                    File.WriteAllText(dialog.FileName, ImportLog);
                    CustomQuestionBigView customQuestionView = new CustomQuestionBigView(JWSchedulerDataObject.ProgramUI.SavedSuccessfully, JWSchedulerDataObject.ProgramUI.OpenNow) { Owner = Application.Current.MainWindow, DataContext = this };
                    result = customQuestionView.ShowDialog();
                    if (result == true)
                    {
                        // The saved text file is set as the process file name, so opening depends
                        // on the system's handler for that file type.
                        Process process = new Process();
                        process.StartInfo.FileName = dialog.FileName;
                        process.StartInfo.Verb = "";
                        try
                        {
                            process.Start();
                        }
                        catch (Exception)
                        {
                            Application.Current.Dispatcher.Invoke(() =>
                            {
                                CustomErrorView customMessageView = new CustomErrorView(JWSchedulerDataObject.ProgramUI.ComputerCannotOpenFile) { Owner = Application.Current.MainWindow, DataContext = this };
                                customMessageView.ShowDialog();
                            });
                        }
                    }
                }
            }
        }
    }
}
