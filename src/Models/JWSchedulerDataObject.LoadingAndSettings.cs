/*
 * Loads the program's configuration, user settings, congregation and the rest of the user's data
 * into this shared data object, and exposes them as change-notifying properties for the UI. Each
 * loader returns a (success, message) pair, and LoadMyData chains dozens of loaders in a fixed
 * order, stopping at the first failure. LoadSettings reads Config.REGISTRATION_UNLOCK_KEY, and
 * LoadCongregation reads both Config and Settings, so the order LoadConfig, then LoadSettings,
 * then LoadCongregation is required. Corrections made while loading are persisted by setting a
 * _saving flag and calling StartResetSaveTimer rather than writing files directly.
 * UpdateCongregation swaps in a replacement congregation, wires its change handler and schedules
 * the same save.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using MicroMvvm;
using JW_Scheduler.DataConnection;
using JW_Scheduler.Helpers;
using JW_Scheduler.UI_Objects;

namespace JW_Scheduler.Models
{
    public partial class JWSchedulerDataObject : ObservableObject
    {
        #region LoadMyData

        /// <summary>
        /// Load all of the user's data
        /// </summary>
        public (bool, string) LoadMyData()
        {
            // Each step overwrites result, success and msg, and returns at the first failure with
            // the step's own message after a "LoadMyData: " prefix. Loaders after a failing one
            // are not run, so the object can be left partly loaded.
            var result = LoadMeetingsProgramLanguage();
            var success = result.Item1;
            var msg = result.Item2;
            if (!success) { return (success, "LoadMyData: " + msg); }

            result = LoadMeetingsCongregationLanguage();
            success = result.Item1;
            msg = result.Item2;
            if (!success) { return (success, "LoadMyData: " + msg); }

            result = LoadCongregationEvents();
            success = result.Item1;
            msg = result.Item2;
            if (!success) { return (success, "LoadMyData: " + msg); }

            result = LoadCongregationAnnouncements();
            success = result.Item1;
            msg = result.Item2;
            if (!success) { return (success, "LoadMyData: " + msg); }

            result = LoadCongregationDocuments();
            success = result.Item1;
            msg = result.Item2;
            if (!success) { return (success, "LoadMyData: " + msg); }

            result = LoadCongregationFieldServiceReports();
            success = result.Item1;
            msg = result.Item2;
            if (!success) { return (success, "LoadMyData: " + msg); }

            result = LoadFieldServiceGroups();
            success = result.Item1;
            msg = result.Item2;
            if (!success) { return (success, "LoadMyData: " + msg); }

            result = LoadOtherGroups();
            success = result.Item1;
            msg = result.Item2;
            if (!success) { return (success, "LoadMyData: " + msg); }

            //this must come after LoadFieldServiceGroups()
            result = LoadLanguageGroupsUI();
            success = result.Item1;
            msg = result.Item2;
            if (!success) { return (success, "LoadMyData: " + msg); }

            //this must come after LoadFieldServiceGrups() AND LoadOtherGroups()
            result = LoadUnavailablePeriods();
            success = result.Item1;
            msg = result.Item2;
            if (!success) { return (success, "LoadMyData: " + msg); }

            result = LoadPersons();
            success = result.Item1;
            msg = result.Item2;
            if (!success) { return (success, "LoadMyData: " + msg); }

            result = LoadEmergencyContacts();
            success = result.Item1;
            msg = result.Item2;
            if (!success) { return (success, "LoadMyData: " + msg); }

            result = LoadFamilies();
            success = result.Item1;
            msg = result.Item2;
            if (!success) { return (success, "LoadMyData: " + msg); }

            result = LoadCircuits();
            success = result.Item1;
            msg = result.Item2;
            if (!success) { return (success, "LoadMyData: " + msg); }

            result = LoadPublicSpeakerCongregations();
            success = result.Item1;
            msg = result.Item2;
            if (!success) { return (success, "LoadMyData: " + msg); }

            result = LoadPublicSpeakers();
            success = result.Item1;
            msg = result.Item2;
            if (!success) { return (success, "LoadMyData: " + msg); }

            result = LoadPublicSpeakerRequests();
            success = result.Item1;
            msg = result.Item2;
            if (!success) { return (success, "LoadMyData: " + msg); }

            result = LoadMeetingAttendanceRecords();
            success = result.Item1;
            msg = result.Item2;
            if (!success) { return (success, "LoadMyData: " + msg); }

            result = LoadTerritoryAreas();
            success = result.Item1;
            msg = result.Item2;
            if (!success) { return (success, "LoadMyData: " + msg); }

            result = LoadTerritoryTypes();
            success = result.Item1;
            msg = result.Item2;
            if (!success) { return (success, "LoadMyData: " + msg); }

            result = LoadTerritories();
            success = result.Item1;
            msg = result.Item2;
            if (!success) { return (success, "LoadMyData: " + msg); }

            result = LoadTerritoryAssignments();
            success = result.Item1;
            msg = result.Item2;
            if (!success) { return (success, "LoadMyData: " + msg); }

            result = LoadLiteratureItems();
            success = result.Item1;
            msg = result.Item2;
            if (!success) { return (success, "LoadMyData: " + msg); }

            result = LoadLiteratureRequests();
            success = result.Item1;
            msg = result.Item2;
            if (!success) { return (success, "LoadMyData: " + msg); }

            result = LoadPublisherReports();
            success = result.Item1;
            msg = result.Item2;
            if (!success) { return (success, "LoadMyData: " + msg); }

            // CLM
            result = LoadCLMSchedules();
            success = result.Item1;
            msg = result.Item2;
            if (!success) { return (success, "LoadMyData: " + msg); }

            result = LoadCLMAssignments();
            success = result.Item1;
            msg = result.Item2;
            if (!success) { return (success, "LoadMyData: " + msg); }

            //this must come after LoadPersons()
            result = LoadAssignments();
            success = result.Item1;
            msg = result.Item2;
            if (!success) { return (success, "LoadMyData: " + msg); }

            //this must come before LoadMaintenanceTasks()
            result = LoadMaintenanceTaskCategories();
            success = result.Item1;
            msg = result.Item2;
            if (!success) { return (success, "LoadMyData: " + msg); }

            //this must come after LoadMaintenanceTaskCategories();
            result = LoadMaintenanceTasks();
            success = result.Item1;
            msg = result.Item2;
            if (!success) { return (success, "LoadMyData: " + msg); }

            result = LoadDuties();
            success = result.Item1;
            msg = result.Item2;
            if (!success) { return (success, "LoadMyData: " + msg); }

            //this must come BEFORE LoadFieldServiceMeetings()
            result = LoadFieldServiceLocations();
            success = result.Item1;
            msg = result.Item2;
            if (!success) { return (success, "LoadMyData: " + msg); }

            //this must come AFTER LoadFieldServiceLocations()
            result = LoadFieldServiceMeetings();
            success = result.Item1;
            msg = result.Item2;
            if (!success) { return (success, "LoadMyData: " + msg); }

            result = LoadFieldServiceTemplates();
            success = result.Item1;
            msg = result.Item2;

            result = LoadPublicWitnessingLocations();
            success = result.Item1;
            msg = result.Item2;
            if (!success) { return (success, "LoadMyData: " + msg); }

            result = LoadPublicWitnessingReservations();
            success = result.Item1;
            msg = result.Item2;
            if (!success) { return (success, "LoadMyData: " + msg); }

            //this must come before LoadCOVisits
            result = LoadCOVisitActivities();
            success = result.Item1;
            msg = result.Item2;
            if (!success) { return (success, "LoadMyData: " + msg); }

            result = LoadDevices();
            success = result.Item1;
            msg = result.Item2;
            if (!success) { return (success, "LoadMyData: " + msg); }

            result = LoadEmailTemplates();
            success = result.Item1;
            msg = result.Item2;
            if (!success) { return (success, "LoadMyData: " + msg); }

            result = LoadCustomTasks();
            success = result.Item1;
            msg = result.Item2;
            if (!success) { return (success, "LoadMyData: " + msg); }

            result = LoadLastUpdatedRecord();
            success = result.Item1;
            msg = result.Item2;
            if (!success) { return (success, "LoadMyData: " + msg); }

            result = LoadPTSharingLog();
            success = result.Item1;
            msg = result.Item2;
            if (!success) { return (success, "LoadMyData: " + msg); }

            result = LoadEmailLog();
            success = result.Item1;
            msg = result.Item2;
            if (!success) { return (success, "LoadMyData: " + msg); }

            result = LoadSharedDataToSend();
            success = result.Item1;
            msg = result.Item2;
            if (!success) { return (success, "LoadMyData: " + msg); }

            result = LoadAppData();
            success = result.Item1;
            msg = result.Item2;
            if (!success) { return (success, "LoadMyData: " + msg); }

            result = LoadMapsToDelete();
            success = result.Item1;
            msg = result.Item2;
            if (!success) { return (success, "LoadMapsToDelete: " + msg); }

            // This runs only after every checked loader has succeeded, and nothing it does changes
            // the returned tuple.
            CreateMyPublicSpeakerCongregation();

            return (true, "");
        }

        /// <summary>
        /// Value between 0-100 to indicate progress of the progress bar in the MainWindow
        /// </summary>
        public double CurrentProgress
        {
            // The setter compares first, so assigning the same value raises no PropertyChanged.
            // The comparison on this double is exact equality.
            get => _currentProgress;
            set
            {
                if (_currentProgress != value)
                {
                    _currentProgress = value;
                    RaisePropertyChanged(nameof(CurrentProgress));
                }
            }
        }

        /// <summary>
        /// Text to be displayed in the progress bar in the MainWindow
        /// </summary>
        public string CurrentProgressText
        {
            // Setting the same string again raises no notification. String comparison here is by
            // value, not by reference.
            get => _currentProgressText;
            set
            {
                if (_currentProgressText != value)
                {
                    _currentProgressText = value;
                    RaisePropertyChanged(nameof(CurrentProgressText));
                }
            }
        }

        /// <summary>
        /// Configurations that should rarely, if ever change
        /// </summary>
        public Config Config
        {
            // The same compare-then-notify pattern as CurrentProgress. Re-assigning an equal
            // Config raises nothing.
            get => _config;
            set
            {
                if (_config != value)
                {
                    _config = value;
                    RaisePropertyChanged(nameof(Config));
                }
            }
        }

        /// <summary>
        /// Load the config from its file
        /// </summary>
        public (bool, string) LoadConfig()
        {
            // FileReader returns null when there is no usable config. Only that case is reported
            // as failure; any exception thrown by the reader is not caught here.
            Config = FileReader.LoadConfig();
            if (Config == null) { return (false, "LoadConfig failed!"); }
            else
            {
                // The data center regions the congregation's SharingServerRegion numbers (1 to 7), each on the
                // desktop sharing project of the config, its functions served from the region's location.
                string[,] regions = { { "Australia", "australia-southeast1" }, { "Brazil", "southamerica-east1" }, { "Europe", "europe-west1" }, { "India", "asia-south1" }, { "Japan", "asia-northeast1" }, { "South Africa", "africa-south1" }, { "USA", "us-central1" } };
                SharingRegions = Enumerable.Range(0, regions.GetLength(0)).Select(i => new SharingRegion { ID = i + 1, DisplayName = regions[i, 0], ServerName = Config.FIREBASE_JW_SCHEDULER_DESKTOP_NAME, API = Config.FIREBASE_JW_SCHEDULER_DESKTOP_WEB_API, Storage = Config.FIREBASE_JW_SCHEDULER_DESKTOP_STORAGE, CloudFunction = "https://" + regions[i, 1] + "-" + Config.FIREBASE_JW_SCHEDULER_DESKTOP_NAME }).ToList();
                return (true, "");
            }
        }

        /// <summary>
        /// User Settings
        /// </summary>
        public Settings Settings
        {
            // Replacing Settings does not move _settingsChangedEventHandler to the new instance;
            // LoadSettings attaches it after loading.
            get => _settings;
            set
            {
                if (_settings != value)
                {
                    _settings = value;
                    RaisePropertyChanged(nameof(Settings));
                }
            }
        }

        /// <summary>
        /// Load the settings from its file
        /// </summary>
        public (bool, string) LoadSettings()
        {
            // When no settings can be read, PasswordValid is set true before failure is reported,
            // so the password gate does not stay closed. It is also set true further down when
            // PasswordProtectProgram is off.
            Settings = FileReader.LoadSettings();
            if (Settings == null) { PasswordValid = true; return (false, "LoadSettings failed!"); }
            else
            {
                // The handler is attached before the corrections below. Any correction that raises
                // PropertyChanged therefore reaches SettingsChanged and schedules a settings save.
                Settings.PropertyChanged += _settingsChangedEventHandler;
                // A window saved as minimized is restored as Normal, so the program does not start
                // minimized.
                if (Settings.LastWindowState == WindowState.Minimized)
                    Settings.LastWindowState = WindowState.Normal;
                if (!Settings.PasswordProtectProgram)
                    PasswordValid = true;
                // An empty or whitespace GUID is replaced once with a new one. From then on it
                // stays stable across runs because it is saved with the settings.
                if (string.IsNullOrWhiteSpace(Settings.GUID))
                {
                    Settings.GUID = Guid.NewGuid().ToString();
                }
                if (string.IsNullOrWhiteSpace(Settings.Country))
                {
                    // The country lookup runs on a thread-pool thread and its result is assigned
                    // there. Loading continues without waiting, and Country stays empty until the
                    // lookup finishes.
                    Task.Run(() => Settings.Country = HelperMethods.GetCountry());
                }
                // An unset reminder date is started from now, so the first backup reminder is
                // counted from the first run, not from year one.
                if (Settings.LastBackupReminder == default(DateTime))
                    Settings.LastBackupReminder = DateTime.UtcNow;
                // Any format shorter than 10 characters falls back to "yyyy/MM/dd", which is
                // exactly 10 characters long.
                if (Settings.ShortDateFormat.Length < 10)
                    Settings.ShortDateFormat = "yyyy/MM/dd";

                //Update old SharingKey from v2.4 and before
                if (!string.IsNullOrWhiteSpace(Settings.SharingKey))
                {
                    // The value is moved, not copied. Clearing SharingKey means this branch does
                    // not run again on later loads.
                    Settings.AuthenticationKey = Settings.SharingKey;
                    Settings.SharingKey = "";
                }

                #region Registration Key
                if (!string.IsNullOrWhiteSpace(Settings.RegistrationKey))
                {
                    try
                    {
                        // If constructing the key or writing it throws, the exception is dropped
                        // and convertRegistrationKey keeps its previous value. Execution still
                        // reaches the lines that clear the settings field and call
                        // UpdateRegistration.
                        RegistrationKey = new RegistrationKey(Settings.RegistrationKey, Config.REGISTRATION_UNLOCK_KEY);
                        FileWriter.WriteRegistrationKey(RegistrationKey.KeyString);
                        convertRegistrationKey = true;
                    }
                    catch (Exception)
                    {
                      
                    }
                    // The key is cleared from settings whether or not the conversion above
                    // succeeded, so it is attempted only once.
                    Settings.RegistrationKey = "";
                    UpdateRegistration();
                }
                #endregion
                return (true, "");
            }
        }

        /// <summary>
        /// Event handler that is called every time any of the values in Settings change
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SettingsChanged(object sender, PropertyChangedEventArgs e)
        {
            // A change of program language reloads the UI text immediately. Every settings change,
            // including this one, also flags settings for saving and starts or resets the save
            // timer.
            if (e.PropertyName == nameof(Settings.ProgramLanguageCode))
            {
                LoadProgramUI();
            }
            _savingSettings = true;
            StartResetSaveTimer();
        }

        /// <summary>
        /// The congregation this program is set to create assignments for
        /// </summary>
        public Congregation Congregation
        {
            // Like Settings, replacing the congregation here does not attach
            // _congregationChangedEventHandler. LoadCongregation and UpdateCongregation do that
            // themselves.
            get => _congregation;
            set
            {
                if (_congregation != value)
                {
                    _congregation = value;
                    RaisePropertyChanged(nameof(Congregation));
                }
            }
        }

        /// <summary>
        /// Load the congregation from its file
        /// </summary>
        public (bool, string) LoadCongregation()
        {

            try
            {
                // Everything below reads Config and Settings, so LoadConfig and LoadSettings must
                // have run first. If Settings is null, the resulting exception is caught by this
                // try and returned as an error message.
                var congregation = FileReader.LoadCongregation(ProgramConstants.MY_DATA_FOLDER);
                if (congregation == null)
                {
                    return (false, "LoadCongregation failed!");
                }
                else
                {
                    Congregation = congregation;
                    // A NextYear of 0 means it was never set, so it is set to the year after the
                    // current one and a save is scheduled.
                    if (Congregation.NextYear == 0)
                    {
                        Congregation.NextYear = DateTime.Now.Year + 1;
                        _savingCongregation = true;
                        StartResetSaveTimer();
                    }
                    /// NEXT YEAR
                    else if (Congregation.NextYear == DateTime.Now.Year)
                    {
                        // When the calendar year reaches NextYear, the "NextYear" meeting days and
                        // times become the current ones, and NextYear moves one year ahead. If
                        // NextYear is already more than a year behind, neither branch runs and
                        // nothing is changed.
                        Congregation.NextYear = DateTime.Now.Year + 1;
                        Congregation.MidweekMeetingDay = Congregation.MidweekMeetingDayNextYear;
                        Congregation.MidweekMeetingTime = Congregation.MidweekMeetingTimeNextYear;
                        Congregation.WeekendMeetingDay = Congregation.WeekendMeetingDayNextYear;
                        Congregation.WeekendMeetingTime = Congregation.WeekendMeetingTimeNextYear;
                        _savingCongregation = true;
                        StartResetSaveTimer();
                    }


                    #region Registration Key
                    // An unset refresh date is started from now, so the re-verification period is
                    // counted from this first load.
                    if (Settings.VerificationTokenRefreshed == default(DateTime))
                    {
                        Settings.VerificationTokenRefreshed = DateTime.UtcNow;
                    }
                    else if (Congregation.SharingPersonsMustReVerifyPeriod > 0 && !string.IsNullOrWhiteSpace(Settings.VerificationToken))
                    {
                        // AddMonths counts whole calendar months from the last refresh. With a
                        // period of 6, a token refreshed more than six months ago is cleared, and
                        // the person must verify again. A period of 0 or less, or an empty token,
                        // skips this check.
                        if (Settings.VerificationTokenRefreshed.AddMonths(Congregation.SharingPersonsMustReVerifyPeriod) < DateTime.UtcNow)
                        {
                            Settings.VerificationToken = "";
                        }
                    }

                    if (!string.IsNullOrWhiteSpace(Congregation.RegistrationKey))
                    {
                        // The key stored on the congregation is converted only when the current
                        // key is one of these five types. For any other type it is not converted,
                        // but it is still cleared below.
                        if (RegistrationKey.Type == Enums.RegistrationKeyTypes.Congregation
                        || RegistrationKey.Type == Enums.RegistrationKeyTypes.Individual
                        || RegistrationKey.Type == Enums.RegistrationKeyTypes.IndividualLFM
                        || RegistrationKey.Type == Enums.RegistrationKeyTypes.IndividualFree
                        || RegistrationKey.Type == Enums.RegistrationKeyTypes.Error)
                        {
                            try
                            {
                                // As in LoadSettings, an exception while building or writing the
                                // key is dropped. UpdateRegistration still runs afterwards.
                                RegistrationKey = new RegistrationKey(Congregation.RegistrationKey, Config.REGISTRATION_UNLOCK_KEY);
                                FileWriter.WriteRegistrationKey(RegistrationKey.KeyString);
                                convertRegistrationKey = true;
                            }
                            catch (Exception)
                            {

                            }
                            UpdateRegistration();
                        }
                        // The key is removed from the congregation data in every case, and the
                        // change is scheduled for saving.
                        Congregation.RegistrationKey = "";
                        _savingCongregation = true;
                        StartResetSaveTimer();

                    }
                    #endregion

                    // The handler is attached only after the adjustments above, so those
                    // adjustments rely on the explicit save flags rather than on the handler.
                    Congregation.PropertyChanged += _congregationChangedEventHandler;
                    return (true, "");
                }
            }
            catch (Exception e)
            {
                // Concatenating the exception uses its ToString, so the message includes the
                // exception type and stack trace, not just its Message.
                return (false, "LoadCongregation Error: " + e);
            }

        }

        /// <summary>
        /// Only replace the congregation in the program when the objects are really different.
        /// This is used for backup restore, to create a new congregation with default values, and when sharing changes are made
        /// </summary>
        /// <param name="congregation"></param>
        /// <param name="fromSharing"></param>
        public void UpdateCongregation(Congregation congregation, bool fromSharing)
        {
            // A null argument is ignored entirely. Any non-null congregation replaces the current
            // one, even when the two hold the same values.
            if (congregation != null)
            {
                Congregation = congregation;
                if (!fromSharing)
                {
                    // The UTC time formatted as yyyyMMddHHmmss is a 14-digit number, so a later
                    // time always gives a larger long. The same value is stamped on both the
                    // record and the congregation so they match.
                    LastUpdatedRecord.CongregationTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
                    Congregation.Timestamp = LastUpdatedRecord.CongregationTimestamp;
                    // Only local changes are queued for sharing. Changes that arrive with
                    // fromSharing true skip the timestamp and are not sent back out.
                    if (Congregation.CongregationSharingEnabled)
                        AddSharedDataToSend(new SharedData
                        {
                            DataID = Congregation.ID,
                            Type = Enums.SharedDataTypes.Congregation,
                            Action = Enums.SharedDataActions.Changed,
                            FieldsChanged = "Created or Restored from Backup",
                            SharedPersonID = Settings.SharedPersonID,
                            LogTimestamp = DateTime.Now,
                            ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION
                        });
                }

                // The public speaker congregation is rebuilt from the new congregation before the
                // change notifications are raised.
                CreateMyPublicSpeakerCongregation();

                // Adding the handler again on a congregation that already has it would make each
                // of its changes run the handler twice.
                Congregation.PropertyChanged += _congregationChangedEventHandler;
                _savingCongregation = true;
                StartResetSaveTimer();
                // This is raised explicitly because the Congregation setter raises nothing when
                // the same instance is passed in again. The sharing-password property, which
                // depends on the congregation, is refreshed as well.
                RaisePropertyChanged(nameof(Congregation));
                RaisePropertyChanged(nameof(ShouldChangeCongregationSharingPassword));
            }
        }
        #endregion
    }
}
