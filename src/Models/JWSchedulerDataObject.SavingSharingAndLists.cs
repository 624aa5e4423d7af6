/*
 * Keeps the shared data object's connectors, its debounced saving, its queues of changes bound for
 * sharing users and the members' app, and the sorted lists and name lookups the views bind to.
 * Change methods set a private _saving flag and call StartResetSaveTimer; once the timer has
 * ticked WRITE_TO_FILE_DELAY_SECONDS times with no further reset, SaveNow writes each flagged part
 * and clears its flag. AddSharedDataToSend works the same way for sending, restarting both the
 * save delay and the separate send delay. The Load methods report failure as a (false, message)
 * pair instead of throwing, so their caller decides what to do.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using JW_Scheduler.DataConnection;
using JW_Scheduler.Helpers;
using JW_Scheduler.UI_Objects;
using static JW_Scheduler.UI_Objects.Enums;

namespace JW_Scheduler.Models
{
    public partial class JWSchedulerDataObject : MicroMvvm.ObservableObject
    {
        #region Connections
        /// <summary>
        /// One random source for every generated ID and PIN.
        /// </summary>
        public static readonly Random Random = new Random();

        public SharingConnector SharingConnector
        {
            get { return _sharingConnector; }
            set
            {
                // Assigning the connector already held raises no notification, so bindings are
                // refreshed only when a different connector is set.
                if (_sharingConnector != value)
                {
                    _sharingConnector = value;
                    RaisePropertyChanged(nameof(SharingConnector));
                }
            }
        }

        public AppConnector AppConnector
        {
            get { return _appConnector; }
            set
            {
                if (_appConnector != value)
                {
                    _appConnector = value;
                    RaisePropertyChanged(nameof(AppConnector));
                }
            }
        }

        public PublicSpeakerSharingConnector PublicSpeakerSharingConnector
        {
            get { return _publicSpeakerSharingConnector; }
            set
            {
                if (_publicSpeakerSharingConnector != value)
                {
                    _publicSpeakerSharingConnector = value;
                    RaisePropertyChanged(nameof(PublicSpeakerSharingConnector));
                }
            }
        }

        /// <summary>
        /// Stays null until LoadDiagnosticsConnection has run; SendDiagnostics creates it on
        /// demand, but other readers get null before that.
        /// </summary>
        public DiagnosticsSender DiagnosticsSender => _diagnosticsReportSender;

        /// <summary>
        /// Returns (true, "") on success; on failure the message holds the method name and the full
        /// exception text, and the property keeps its earlier value.
        /// </summary>
        public (bool, string) LoadSharing()
        {
            try
            {
                // The connector is built with this data object, so it has to be created after the
                // data it reads is in place; an exception from its constructor ends up in the
                // returned message.
                SharingConnector = new SharingConnector(this);
                return (true, "");
            }
            catch (Exception ex)
            {
                return (false, "LoadSharing Error: " + ex);
            }
        }

        public (bool, string) LoadAppConnector()
        {
            try
            {
                AppConnector = new AppConnector(this);
                return (true, "");
            }
            catch (Exception ex)
            {
                return (false, "LoadAppConnector Error: " + ex);
            }
        }

        public (bool, string) LoadPublicSpeakerSharingConnector()
        {
            try
            {
                PublicSpeakerSharingConnector = new PublicSpeakerSharingConnector(this);
                return (true, "");
            }
            catch (Exception ex)
            {
                return (false, "LoadPublicSpeakerSharingConnector Error: " + ex);
            }
        }

        /// <summary>
        /// Makes the diagnostics sender and starts its connection, which the congregation ID check
        /// and the diagnostics sent at closing need.
        /// </summary>
        public Task LoadDiagnosticsConnection()
        {
            // Each call replaces the sender, and the returned task is the connection start, which
            // the caller should await before sending.
            _diagnosticsReportSender = new DiagnosticsSender(this);
            return _diagnosticsReportSender.CreateDiagnosticsConnectionAsync();
        }

        public async Task<bool> SendDiagnostics()
        {
            // The first send creates and connects the sender itself, so the SendDiagnostics call
            // below always has a sender to call.
            if (_diagnosticsReportSender == null)
            {
                await LoadDiagnosticsConnection();
            }
            return await _diagnosticsReportSender.SendDiagnostics();
        }

        public DiagnosticsReport DiagnosticsReport
        {
            get { return _diagnosticsReport; }
            set
            {
                if (_diagnosticsReport != value)
                {
                    _diagnosticsReport = value;
                    RaisePropertyChanged(nameof(DiagnosticsReport));
                }
            }
        }

        public string FeedbackPositiveText
        {
            get { return _feedbackPositiveText; }
            set
            {
                if (_feedbackPositiveText != value)
                {
                    _feedbackPositiveText = value;
                    RaisePropertyChanged(nameof(FeedbackPositiveText));
                }
            }
        }

        public string FeedbackSelectedCountryCode
        {
            get { return _feedbackSelectedCountryCode; }
            set
            {
                if (_feedbackSelectedCountryCode != value)
                {
                    _feedbackSelectedCountryCode = value;
                    RaisePropertyChanged(nameof(FeedbackSelectedCountryCode));
                }
            }
        }

        /// <summary>
        /// Unlike the feedback properties above, this plain property raises no change notification,
        /// so a bound view is not told when it is set in code.
        /// </summary>
        public int FeedbackSelectedRegionID { get; set; }
        #endregion

        #region Registration
        /// <summary>
        /// What the registration key allows: Expired for no key, an unreadable key or a key past
        /// its expiry date; the circuit overseer version for a congregation exported for the CO,
        /// and only while its key is one the check accepts.
        /// </summary>
        public ProgramStatusTypes ProgramStatus
        {
            get
            {
                // Only the date parts are compared, so a key whose expiry date is today still
                // counts for the whole of today and turns Expired from the next day on. A missing
                // key is Expired whatever the congregation.
                if (RegistrationKey == null || RegistrationKey.ExpiryDate.Date < DateTime.Now.Date)
                {
                    return ProgramStatusTypes.Expired;
                }
                ProgramStatusTypes status;
                // The LFM and Free variants of a key grant the same tier as the plain key; for
                // example CongregationPremiumFree gives CongregationPremium.
                switch (RegistrationKey.Type)
                {
                    case RegistrationKeyTypes.FreeTrial:
                        status = ProgramStatusTypes.FreeTrial; break;
                    case RegistrationKeyTypes.Individual:
                    case RegistrationKeyTypes.IndividualLFM:
                    case RegistrationKeyTypes.IndividualFree:
                        status = ProgramStatusTypes.Individual; break;
                    case RegistrationKeyTypes.CongregationStandard:
                    case RegistrationKeyTypes.CongregationStandardLFM:
                    case RegistrationKeyTypes.CongregationStandardFree:
                        status = ProgramStatusTypes.CongregationStandard; break;
                    case RegistrationKeyTypes.CongregationPremium:
                    case RegistrationKeyTypes.CongregationPremiumLFM:
                    case RegistrationKeyTypes.CongregationPremiumFree:
                        status = ProgramStatusTypes.CongregationPremium; break;
                    default:
                        // An unknown key type returns Expired here, before the CO check below, so
                        // such a key never becomes the CO version.
                        return ProgramStatusTypes.Expired;
                }
                // Runs only after the key has been accepted, and then overrides whatever tier the
                // key gave.
                if (Congregation != null && Congregation.ExportedForCO)
                {
                    return ProgramStatusTypes.COVersion;
                }
                return status;
            }
        }
        #endregion

        #region Saving
        /// <summary>
        /// Restarts the save delay: the flagged data is written once no change came for
        /// WRITE_TO_FILE_DELAY_SECONDS, so quick edits end in one save.
        /// </summary>
        public void StartResetSaveTimer()
        {
            // Zeroing the counter pushes the save back by a full delay on every change, so with a
            // delay of N ticks the write comes N ticks after the last change. If the timer has not
            // been created yet nothing starts, and flagged data waits for the next SaveNow.
            _counter = 0;
            _saveDataTimer?.Start();
        }

        private async void SaveDataTimerTick(object sender, EventArgs e)
        {
            _counter++;
            // The counter climbs one per tick; reaching the delay ends the wait.
            if (_counter >= ProgramConstants.WRITE_TO_FILE_DELAY_SECONDS)
            {
                // The timer is stopped and the counter zeroed before the await, so no second save
                // starts while this one runs; a later change starts the timer again.
                _saveDataTimer.Stop();
                _counter = 0;
                await SaveNow();
            }
        }

        /// <summary>
        /// Writes every part whose saving flag is set and clears the flag.
        /// </summary>
        public async Task SaveNow()
        {
            // The writes run on a thread-pool thread. Each flag is cleared before its write, so a
            // change made while writing sets the flag again and is written in the next round
            // instead of being lost. ToList takes a copy of each collection at the time of its
            // write. With no flag set nothing is written.
            await Task.Run(() =>
            {
                // Only the congregation data is written into this folder; the settings, user
                // access, last updated record and the logs use their writers' own locations.
                string folder = ProgramConstants.MY_DATA_FOLDER;
                if (_savingSettings) { _savingSettings = false; FileWriter.WriteSettings(Settings); }
                if (_savingUserAccess) { _savingUserAccess = false; FileWriter.WriteUserAccess(UserAccess); }
                if (_savingLastUpdatedRecord) { _savingLastUpdatedRecord = false; FileWriter.WriteLastUpdatedRecord(LastUpdatedRecord); }
                if (_savingAppNotificationsLog) { _savingAppNotificationsLog = false; FileWriter.WriteAppNotificationsLog(_appNotificationsLog); }
                if (_savingPTSharingLog) { _savingPTSharingLog = false; FileWriter.WritePTSharingLog(PTSharingLog); }
                if (_savingEmailLog) { _savingEmailLog = false; FileWriter.WriteEmailLog(_emailLog); }
                if (_savingCongregation) { _savingCongregation = false; FileWriter.WriteCongregation(folder, Congregation); }
                if (_savingCongregationEvents) { _savingCongregationEvents = false; FileWriter.WriteCongregationEvents(folder, CongregationEvents.ToList()); }
                if (_savingCongregationAnnouncements) { _savingCongregationAnnouncements = false; FileWriter.WriteCongregationAnnouncements(folder, CongregationAnnouncements.ToList()); }
                if (_savingCongregationDocuments) { _savingCongregationDocuments = false; FileWriter.WriteCongregationDocuments(folder, CongregationDocuments.ToList()); }
                if (_savingCongregationFieldServiceReports) { _savingCongregationFieldServiceReports = false; FileWriter.WriteCongregationFieldServiceReports(folder, CongregationFieldServiceReports.ToList()); }
                if (_savingFieldServiceGroups) { _savingFieldServiceGroups = false; FileWriter.WriteFieldServiceGroups(folder, FieldServiceGroups.ToList()); }
                if (_savingOtherGroups) { _savingOtherGroups = false; FileWriter.WriteOtherGroups(folder, OtherGroups.ToList()); }
                if (_savingFamilies) { _savingFamilies = false; FileWriter.WriteFamilies(folder, Families.ToList()); }
                if (_savingMeetingAttendanceRecords) { _savingMeetingAttendanceRecords = false; FileWriter.WriteMeetingAttendanceRecords(folder, MeetingAttendanceRecords.ToList()); }
                if (_savingLiteratureRequests) { _savingLiteratureRequests = false; FileWriter.WriteLiteratureRequests(folder, LiteratureRequests.ToList()); }
                // Inbuilt literature items are left out, so only the items users added reach the
                // file.
                if (_savingLiteratureItems) { _savingLiteratureItems = false; FileWriter.WriteLiteratureItems(folder, LiteratureItems.Where(x => !x.Inbuilt).ToList()); }
                if (_savingCircuits) { _savingCircuits = false; FileWriter.WriteCircuits(folder, Circuits.ToList()); }
                if (_savingPublicSpeakerCongregations) { _savingPublicSpeakerCongregations = false; FileWriter.WritePublicSpeakerCongregations(folder, PublicSpeakerCongregations.ToList()); }
                if (_savingPublicSpeakers) { _savingPublicSpeakers = false; FileWriter.WritePublicSpeakers(folder, PublicSpeakers.ToList()); }
                if (_savingPublicSpeakerRequests) { _savingPublicSpeakerRequests = false; FileWriter.WritePublicSpeakerRequests(folder, PublicSpeakerRequests.ToList()); }
                if (_savingTerritoryAreas) { _savingTerritoryAreas = false; FileWriter.WriteTerritoryAreas(folder, TerritoryAreas.ToList()); }
                if (_savingTerritoryTypes) { _savingTerritoryTypes = false; FileWriter.WriteTerritoryTypes(folder, TerritoryTypes.ToList()); }
                if (_savingTerritories) { _savingTerritories = false; FileWriter.WriteTerritories(folder, Territories.ToList()); }
                if (_savingTerritoryAssignments) { _savingTerritoryAssignments = false; FileWriter.WriteTerritoryAssignments(folder, TerritoryAssignments.ToList()); }
                if (_savingPersons) { _savingPersons = false; FileWriter.WritePersons(folder, Persons.ToList()); }
                if (_savingUnavailablePeriods) { _savingUnavailablePeriods = false; FileWriter.WriteUnavailablePeriods(folder, UnavailablePeriods.ToList()); }
                if (_savingEmergencyContacts) { _savingEmergencyContacts = false; FileWriter.WriteEmergencyContacts(folder, EmergencyContacts.ToList()); }
                if (_savingPublisherReports) { _savingPublisherReports = false; FileWriter.WritePublisherReports(folder, PublisherReports.ToList()); }
                if (_savingCLMSchedules) { _savingCLMSchedules = false; FileWriter.WriteCLMSchedules(folder, CLMSchedules.ToList()); }
                if (_savingCLMAssignments) { _savingCLMAssignments = false; FileWriter.WriteCLMAssignments(folder, CLMAssignments.ToList()); }
                if (_savingAssignments) { _savingAssignments = false; FileWriter.WriteAssignments(folder, Assignments.ToList()); }
                if (_savingDuties) { _savingDuties = false; FileWriter.WriteDuties(folder, Duties.ToList()); }
                if (_savingFieldServiceLocations) { _savingFieldServiceLocations = false; FileWriter.WriteFieldServiceLocations(folder, FieldServiceLocations.ToList()); }
                if (_savingFieldServiceMeetings) { _savingFieldServiceMeetings = false; FileWriter.WriteFieldServiceMeetings(folder, FieldServiceMeetings.ToList()); }
                if (_savingFieldServiceTemplates) { _savingFieldServiceTemplates = false; FileWriter.WriteFieldServiceTemplates(folder, FieldServiceTemplates.ToList()); }
                if (_savingPublicWitnessingLocations) { _savingPublicWitnessingLocations = false; FileWriter.WritePublicWitnessingLocations(folder, PublicWitnessingLocations.ToList()); }
                if (_savingPublicWitnessingReservations) { _savingPublicWitnessingReservations = false; FileWriter.WritePublicWitnessingReservations(folder, PublicWitnessingReservations.ToList()); }
                if (_savingMaintenanceTasks) { _savingMaintenanceTasks = false; FileWriter.WriteMaintenanceTasks(folder, MaintenanceTasks.ToList()); }
                if (_savingMaintenanceTaskCategories) { _savingMaintenanceTaskCategories = false; FileWriter.WriteMaintenanceTaskCategories(folder, MaintenanceTaskCategories.ToList()); }
                if (_savingCOVisitActivities) { _savingCOVisitActivities = false; FileWriter.WriteCOVisitActivities(folder, COVisitActivities.ToList()); }
                if (_savingDevices) { _savingDevices = false; FileWriter.WriteDevices(folder, Devices.ToList()); }
                if (_savingEmailTemplates) { _savingEmailTemplates = false; FileWriter.WriteCustomEmailTemplates(folder, CustomEmailTemplates.ToList()); }
                if (_savingCustomTasks) { _savingCustomTasks = false; FileWriter.WriteCustomTasks(folder, CustomTasks.ToList()); }
                if (_savingSharedDataToSend) { _savingSharedDataToSend = false; FileWriter.WriteSharedDataToSend(folder, SharedDataToSend.ToList()); }
                if (_savingAppData) { _savingAppData = false; FileWriter.WriteAppData(folder, AppDataList.ToList()); }
                if (_savingMapsToDelete) { _savingMapsToDelete = false; FileWriter.WriteMapsToDelete(folder, _mapsToDelete.ToList()); }
            });
        }

        /// <summary>
        /// Empties every congregation collection and writes the empty data. With
        /// clearCongregation the congregation record itself is reset too.
        /// </summary>
        public async Task ClearCurrentDataAsync(bool clearCongregation)
        {
            // Sending stops first so queued changes are not sent while the data is emptied; the
            // queue itself is cleared below.
            StopSendDataTimer();
            if (clearCongregation)
            {
                // The congregation record is replaced only on request, and its flag is set here by
                // hand so the SaveNow call below writes the new empty record.
                Congregation = new Congregation();
                _savingCongregation = true;
            }
            // The clear methods run before SaveNow so the flags they set are written at once;
            // ClearAllAssignmentPTs and ClearAllAssignmentOthers, shown below, also zero the
            // assignment timestamps.
            ClearAllCongregationEvents(); ClearAllCongregationAnnouncements(); ClearAllCongregationDocuments(); ClearAllCongregationFieldServiceReports();
            ClearAllFieldServiceGroups(); ClearAllOtherGroups(); ClearAllFamilies(); ClearAllMeetingAttendanceRecords();
            ClearAllCircuits(); ClearAllPublicSpeakerCongregations(); ClearAllPublicSpeakers(); ClearAllPublicSpeakerRequests();
            ClearAllTerritoryAreas(); ClearAllTerritoryTypes(); ClearAllTerritories(); ClearAllTerritoryAssignments();
            ClearAllLiteratureRequests(); ClearAllLiteratureItems(); ClearAllPersons(); ClearAllUnavailablePeriods(); ClearAllEmergencyContacts();
            ClearAllPublisherReports(); ClearAllCLMSchedules(); ClearAllCLMAssignments(); ClearAllAssignmentPTs(); ClearAllAssignmentOthers();
            ClearAllDuties(); ClearAllFieldService(); ClearAllPublicWitnessing(); ClearAllMaintenance(); ClearAllCOVisitActivities();
            ClearAllEmailTemplates(); ClearAllCustomTasks();
            ClearSharedDataToSend();
            ClearAppData();
            // The shared persons are emptied in memory only; no flag or shared entry is made for
            // them here.
            SharedPersons.Clear();
            // Awaited here instead of waiting for the save delay, so the emptied data is on disk
            // when this method returns.
            await SaveNow();
        }

        /// <summary>
        /// Replaces the data folder with the files of a backup archive (as FileWriter.WriteBackup
        /// makes it), through the getting started check of the archive, and loads them: the
        /// congregation first, since loading the persons stamps them with its ID.
        /// </summary>
        public bool OpenDataset(string filePath)
        {
            try
            {
                // A false from the archive check returns false at once and nothing is loaded.
                if (!new JW_Scheduler.ViewModels.GettingStartedViewModel(this).OpenCongregationFromFile(filePath))
                {
                    return false;
                }
                // The && stops at the first failure, so LoadMyData does not run when
                // LoadCongregation fails, and the messages of both loads are dropped; only true or
                // false reaches the caller. An exception is logged and also gives false.
                return LoadCongregation().Item1 && LoadMyData().Item1;
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(ex.ToString());
                return false;
            }
        }
        #endregion

        #region Last updated record and logs
        public LastUpdatedRecord LastUpdatedRecord
        {
            get { return _lastUpdatedRecord; }
            set
            {
                if (_lastUpdatedRecord != value)
                {
                    _lastUpdatedRecord = value;
                    RaisePropertyChanged(nameof(LastUpdatedRecord));
                }
            }
        }

        public (bool, string) LoadLastUpdatedRecord()
        {
            try
            {
                // A missing or unreadable record read as null is replaced by a new record with
                // default values.
                LastUpdatedRecord = FileReader.LoadLastUpdatedRecord() ?? new LastUpdatedRecord();
                // The handler is attached only after the record is set, so loading does not count
                // as a change; from then on each property change of the record goes to the stored
                // handler.
                LastUpdatedRecord.PropertyChanged += _lastUpdatedRecordChangedEventHandler;
                return (true, "");
            }
            catch (Exception ex)
            {
                return (false, "LoadLastUpdatedRecord Error: " + ex);
            }
        }

        /// <summary>
        /// The record is flagged and the save delay restarted, so several quick updates give one
        /// write.
        /// </summary>
        private void LastUpdatedRecordChanged(object sender, PropertyChangedEventArgs e)
        {
            _savingLastUpdatedRecord = true;
            StartResetSaveTimer();
        }

        public string PTSharingLog
        {
            get { return _pTSharingLog; }
            set
            {
                if (_pTSharingLog != value)
                {
                    _pTSharingLog = value;
                    RaisePropertyChanged(nameof(PTSharingLog));
                }
            }
        }

        /// <summary>
        /// The setter above does not flag the log, so after changing it callers must call this
        /// method to get it saved.
        /// </summary>
        public void PTSharingLogChanged()
        {
            _savingPTSharingLog = true;
            StartResetSaveTimer();
        }

        public (bool, string) LoadPTSharingLog()
        {
            try
            {
                PTSharingLog = FileReader.LoadPTSharingLog();
                return (true, "");
            }
            catch (Exception ex)
            {
                return (false, "LoadPTSharingLog Error: " + ex);
            }
        }

        public string EmailLog
        {
            get { return _emailLog; }
            set
            {
                if (_emailLog != value)
                {
                    _emailLog = value;
                    RaisePropertyChanged(nameof(EmailLog));
                }
            }
        }

        public void EmailLogChanged()
        {
            _savingEmailLog = true;
            StartResetSaveTimer();
        }

        public (bool, string) LoadEmailLog()
        {
            try
            {
                // Written to the field, not the property, so loading raises no EmailLog
                // notification.
                _emailLog = FileReader.LoadEmailLog();
                return (true, "");
            }
            catch (Exception ex)
            {
                return (false, "LoadEmailLog Error: " + ex);
            }
        }

        public (bool, string) LoadMapsToDelete()
        {
            try
            {
                // The list is held in a private field and written back by SaveNow when its flag is
                // set.
                _mapsToDelete = FileReader.LoadMapsToDelete(ProgramConstants.MY_DATA_FOLDER);
                return (true, "");
            }
            catch (Exception ex)
            {
                // Unlike the other Load methods, the message is the bare exception text with no
                // method name in front.
                return (false, ex.ToString());
            }
        }
        #endregion

        #region Shared data
        public List<SharedData> SharedDataToSend
        {
            get { return _sharedDataToSend; }
            set
            {
                if (_sharedDataToSend != value)
                {
                    _sharedDataToSend = value;
                    RaisePropertyChanged(nameof(SharedDataToSend));
                }
            }
        }

        public List<SharedData> ReceivedDataErrors
        {
            get { return _receivedDataErrors; }
            set
            {
                if (_receivedDataErrors != value)
                {
                    _receivedDataErrors = value;
                    RaisePropertyChanged(nameof(ReceivedDataErrors));
                }
            }
        }

        public (bool, string) LoadSharedDataToSend()
        {
            try
            {
                SharedDataToSend = FileReader.LoadSharedDataToSend(ProgramConstants.MY_DATA_FOLDER);
                // A queue left over from an earlier run is sent after the send delay, without
                // waiting for a new change.
                if (SharedDataToSend.Count > 0)
                {
                    StartSendDataTimer();
                }
                return (true, "");
            }
            catch (Exception ex)
            {
                return (false, "LoadSharedDataToSend Error: " + ex);
            }
        }

        /// <summary>
        /// Queues a change for the other sharing users; the send timer sends the queue a few
        /// seconds after the last change.
        /// </summary>
        public void AddSharedDataToSend(SharedData sharedData)
        {
            // The change is put into the queue, the queue is flagged for saving, and both delays
            // restart, so it is on disk soon and sent only after changes stop coming in.
            SharedDataToSend.Add(sharedData);
            _savingSharedDataToSend = true;
            StartResetSaveTimer();
            StartSendDataTimer();
        }

        /// <summary>
        /// Drops one queued change once it has been sent.
        /// </summary>
        public void RemoveSharedDataToSend(SharedData sharedData)
        {
            // Removing does not touch the send delay; it only gets the shorter queue saved.
            SharedDataToSend.Remove(sharedData);
            _savingSharedDataToSend = true;
            StartResetSaveTimer();
        }

        public void ClearSharedDataToSend()
        {
            SharedDataToSend.Clear();
            _savingSharedDataToSend = true;
            StartResetSaveTimer();
        }

        private void StartSendDataTimer()
        {
            // Zeroing the counter makes each new change push the send back by a full delay.
            _sendDataCounter = 0;
            _sendDataTimer?.Start();
        }

        public void StopSendDataTimer()
        {
            _sendDataTimer?.Stop();
        }

        private async void SendDataTimerTick(object sender, EventArgs e)
        {
            _sendDataCounter++;
            // The send delay uses the same constant as the save delay.
            if (_sendDataCounter >= ProgramConstants.WRITE_TO_FILE_DELAY_SECONDS)
            {
                _sendDataTimer.Stop();
                _sendDataCounter = 0;
                // Nothing is sent unless the queue has entries, sharing is enabled and the
                // connector exists and is connected; otherwise the entries stay queued and saved
                // until a later AddSharedDataToSend or LoadSharedDataToSend starts the timer
                // again.
                if (SharedDataToSend.Count > 0 && Congregation.CongregationSharingEnabled && SharingConnector != null && SharingConnector.SharingStatus == SharingStatusTypes.Connected)
                {
                    // Only the congregation ID is passed; the connector reads the queue from this
                    // object.
                    await SharingConnector.SendData(Congregation.ID);
                }
            }
        }

        public ObservableCollection<SharedPerson> SharedPersons
        {
            get { return _sharedPersons; }
            set
            {
                if (_sharedPersons != value)
                {
                    _sharedPersons = value;
                    RaisePropertyChanged(nameof(SharedPersons));
                }
            }
        }

        /// <summary>
        /// The new person is announced to the other users as a Changed entry whose FieldsChanged
        /// holds the Created text in upper case.
        /// </summary>
        public void AddSharedPerson(SharedPerson sharedPerson)
        {
            SharedPersons.Add(sharedPerson);
            AddSharedDataToSend(new SharedData
            {
                DataID = sharedPerson.ID.ToString(),
                Type = SharedDataTypes.SharedPerson,
                Action = SharedDataActions.Changed,
                FieldsChanged = ProgramUI.Created.ToUpper(),
                SharedPersonID = Settings.SharedPersonID,
                LogTimestamp = DateTime.Now,
                ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION
            });
            // Raised by hand because adding to the collection leaves the property's value the
            // same, and the setter would raise nothing.
            RaisePropertyChanged(nameof(SharedPersons));
        }

        public void UpdateSharedPerson(SharedData sharedData)
        {
            // The caller builds the shared entry; this method only queues it and refreshes
            // bindings on SharedPersons.
            AddSharedDataToSend(sharedData);
            RaisePropertyChanged(nameof(SharedPersons));
        }

        /// <summary>
        /// With remotelyDeleteData the person's computer is told to delete its copy of the data.
        /// </summary>
        public void RemoveSharedPerson(int id, bool remotelyDeleteData)
        {
            SharedPerson sharedPerson = SharedPersons.FirstOrDefault(x => x.ID == id);
            // An unknown ID removes nothing and queues nothing.
            if (sharedPerson != null)
            {
                SharedPersons.Remove(sharedPerson);
                AddSharedDataToSend(new SharedData
                {
                    DataID = id.ToString(),
                    Type = SharedDataTypes.SharedPerson,
                    Action = remotelyDeleteData ? SharedDataActions.RemotelyDeleteData : SharedDataActions.Deleted,
                    FieldsChanged = ProgramUI.Deleted.ToUpper() + " " + sharedPerson.Email,
                    DeletedName = sharedPerson.Email,
                    SharedPersonID = Settings.SharedPersonID,
                    LogTimestamp = DateTime.Now,
                    ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION
                });
                RaisePropertyChanged(nameof(SharedPersons));
            }
        }

        public string GetMyLogName()
        {
            // The display name of the person whose PersonID matches the shared person ID in the
            // settings; with no such person, the settings email.
            return Persons.FirstOrDefault(x => x.PersonID == Settings.SharedPersonID)?.DisplayName ?? Settings.Email;
        }
        #endregion

        #region App data
        public List<AppData> AppDataList
        {
            get { return _appDataList; }
            set
            {
                if (_appDataList != value)
                {
                    _appDataList = value;
                    RaisePropertyChanged(nameof(AppDataList));
                    // HasAppData is computed from the list, so replacing the list must announce it
                    // as well.
                    RaisePropertyChanged(nameof(HasAppData));
                }
            }
        }

        public bool HasAppData => AppDataList.Count > 0;

        /// <summary>
        /// These setters raise a notification on every set, even when the same list is assigned
        /// again.
        /// </summary>
        public List<PublisherReport> ReceivedPublisherReports { get { return _receivedPublisherReports; } set { _receivedPublisherReports = value; RaisePropertyChanged(nameof(ReceivedPublisherReports)); } }
        public List<ContactInformation> ReceivedContactInformation { get { return _receivedContactInformation; } set { _receivedContactInformation = value; RaisePropertyChanged(nameof(ReceivedContactInformation)); } }
        public List<UnavailablePeriod> ReceivedAwayPeriods { get { return _receivedAwayPeriods; } set { _receivedAwayPeriods = value; RaisePropertyChanged(nameof(ReceivedAwayPeriods)); } }
        public List<Territory> ReceivedCompletedTerritories { get { return _receivedCompletedTerritories; } set { _receivedCompletedTerritories = value; RaisePropertyChanged(nameof(ReceivedCompletedTerritories)); } }
        public List<LiteratureRequest> ReceivedLiteratureRequests { get { return _receivedLiteratureRequests; } set { _receivedLiteratureRequests = value; RaisePropertyChanged(nameof(ReceivedLiteratureRequests)); } }

        public (bool, string) LoadAppData()
        {
            try
            {
                AppDataList = FileReader.LoadAppData(ProgramConstants.MY_DATA_FOLDER);
                return (true, "");
            }
            catch (Exception ex)
            {
                return (false, "LoadAppData Error: " + ex);
            }
        }

        /// <summary>
        /// Queues a change for the members' app; the app view sends the queue.
        /// </summary>
        public void AddAppData(AppData appData)
        {
            AppDataList.Add(appData);
            _savingAppData = true;
            StartResetSaveTimer();
            // Adding to a List raises nothing on its own, so HasAppData is announced by hand; the
            // same holds for the remove and clear methods below.
            RaisePropertyChanged(nameof(HasAppData));
        }

        public void RemoveAppData(AppData appData)
        {
            AppDataList.Remove(appData);
            _savingAppData = true;
            StartResetSaveTimer();
            RaisePropertyChanged(nameof(HasAppData));
        }

        public void ClearAppData()
        {
            AppDataList.Clear();
            _savingAppData = true;
            StartResetSaveTimer();
            RaisePropertyChanged(nameof(HasAppData));
        }

        /// <summary>
        /// A publisher checked a territory in through the app: the open assignment and the
        /// territory are closed on that date.
        /// </summary>
        public void ProcessAppTerritoryCheckIn(Territory territory, DateTime? dateCompleted, string notesFromPublisher = "")
        {
            // The open assignment is the one for this territory and its current publisher with no
            // completion date; if there is none, only the territory is closed.
            TerritoryAssignment territoryAssignment = TerritoryAssignments.FirstOrDefault(x => x.TerritoryID == territory.ID && x.PublisherID == territory.PublisherID && x.DateCompleted == null);
            if (territoryAssignment != null)
            {
                territoryAssignment.DateCompleted = dateCompleted;
            }
            territory.DateCompleted = dateCompleted;
            // Blank notes leave the territory's existing notes as they are.
            if (!string.IsNullOrWhiteSpace(notesFromPublisher))
            {
                territory.NotesFromPublisher = notesFromPublisher;
            }
            // The changed territory goes through AddUpdateTerritory like any other territory
            // change.
            AddUpdateTerritory(territory);
        }
        #endregion

        #region Persons lists
        public ObservableCollection<Person> Persons
        {
            get { return _persons; }
            set
            {
                if (_persons != value)
                {
                    _persons = value;
                    RaisePropertyChanged(nameof(Persons));
                }
            }
        }

        /// <summary>
        /// Persons who have not moved away, by reversed full name.
        /// </summary>
        public List<Person> PersonsListHere => Persons.Where(x => !x.Moved).OrderBy(x => x.FullNameReverse).ToList();
        /// <summary>
        /// Each of these lists is built anew on every read from PersonsListHere, so it drops moved
        /// persons and keeps the name order; PersonsListActive also drops inactive and
        /// disfellowshipped persons, and the lists built on it drop them too.
        /// </summary>
        public List<Person> PersonsListReportHere => PersonsListHere.Where(x => !x.DoesNotReportHere).ToList();
        public List<Person> PersonsListActive => PersonsListHere.Where(x => x.Active && !x.Disfellowshipped).ToList();
        public List<Person> PersonsListApp => PersonsListHere.Where(x => x.IsAppPerson).ToList();
        public List<Person> PersonsListAppointed => PersonsListHere.Where(x => x.Privilege == Privilege.Elder || x.Privilege == Privilege.MS).ToList();
        public List<Person> PersonsListPublicWitnessing => PersonsListActive.Where(x => x.UseForPublicWitnessing).ToList();
        public List<Person> PersonListFieldServiceConductors => PersonsListActive.Where(x => x.UseForConductFSGroups).ToList();

        /// <summary>
        /// Unlike the list below, this one includes persons who have moved away.
        /// </summary>
        public List<Person> PersonsEveryoneFilteredBySearch => FilterBySearch(Persons.OrderBy(x => x.FullNameReverse).ToList());
        public List<Person> PersonsFilteredBySearch => FilterBySearch(PersonsListHere);

        private List<Person> FilterBySearch(List<Person> persons)
        {
            // An empty search returns the list unchanged. Matching ignores case by putting both
            // sides in upper case; for example "ann" matches a first name "Joanne", since "ANN" is
            // in "JOANNE".
            if (PersonSearchText != "")
            {
                return persons.Where(x =>
                x.DisplayName.ToUpper().Contains(PersonSearchText.ToUpper()) ||
                x.FirstName.ToUpper().Contains(PersonSearchText.ToUpper()) ||
                x.LastName.ToUpper().Contains(PersonSearchText.ToUpper())).ToList();
            }
            return persons;
        }

        public Person GetFamilyHead(Person person)
        {
            // A FamilyID of zero or below means no family, so no lookup is made; with no one
            // marked as head, the result is also null.
            if (person == null || person.FamilyID <= 0)
            {
                return null;
            }
            return Persons.FirstOrDefault(x => x.FamilyID == person.FamilyID && x.FamilyHead);
        }
        #endregion

        #region Groups lists
        /// <summary>
        /// The sorted list is new on every read, so inserting into it, as the properties below do,
        /// leaves FieldServiceGroups unchanged.
        /// </summary>
        public List<FieldServiceGroup> FieldServiceGroupsList => FieldServiceGroups.OrderBy(x => x.Name).ToList();

        /// <summary>
        /// The groups with "All" (ID -1) first.
        /// </summary>
        public List<FieldServiceGroup> FieldServiceGroupsListWithAll
        {
            get
            {
                var list = FieldServiceGroupsList;
                // ID -1 stands for every group here, while the list below uses ID 0 for persons in
                // no group.
                list.Insert(0, new FieldServiceGroup { ID = -1, Name = ProgramUI.All });
                return list;
            }
        }

        /// <summary>
        /// The groups with "Unassigned" (ID 0) first.
        /// </summary>
        public List<FieldServiceGroup> FieldServiceGroupsListWithUnassigned
        {
            get
            {
                var list = FieldServiceGroupsList;
                list.Insert(0, new FieldServiceGroup { ID = 0, Name = ProgramUI.Unassigned });
                return list;
            }
        }

        public List<OtherGroup> OtherGroupsList => OtherGroups.OrderBy(x => x.Name).ToList();
        public List<Family> FamiliesList => Families.OrderBy(x => x.Name).ToList();
        public List<Circuit> CircuitsList => Circuits.OrderBy(x => x.Name).ToList();
        public List<Territory> TerritoriesList => Territories.OrderBy(x => x.Number).ToList();
        public List<FieldServiceLocation> FieldServiceLocationsList => FieldServiceLocations.OrderBy(x => x.Name).ToList();
        public List<Assignment> AssignmentsList => Assignments.OrderBy(x => x.Date).ToList();

        public List<TerritoryType> TerritoryTypesListWithNone
        {
            get
            {
                var list = TerritoryTypes.OrderBy(x => x.Name).ToList();
                // ID 0 stands for no territory type.
                list.Insert(0, new TerritoryType { ID = 0, Name = ProgramUI.None });
                return list;
            }
        }

        /// <summary>
        /// The highest Order comes first.
        /// </summary>
        public List<CongregationAnnouncement> CongregationAnnouncementsOrdered => CongregationAnnouncements.OrderByDescending(x => x.Order).ToList();
        /// <summary>
        /// Letters are kept apart from the other documents; the list below holds only the letters.
        /// </summary>
        public List<CongregationDocument> CongregationDocumentsOrdered => CongregationDocuments.Where(x => x.Type != InformationBoardTypes.Letter).OrderByDescending(x => x.Order).ToList();
        public List<CongregationDocument> CongregationLettersOrdered => CongregationDocuments.Where(x => x.Type == InformationBoardTypes.Letter).OrderByDescending(x => x.Order).ToList();

        /// <summary>
        /// This congregation, as a public speaker congregation, with the others.
        /// </summary>
        public List<PublicSpeakerCongregation> PublicSpeakerCongregationsWithSelf
        {
            get
            {
                var list = PublicSpeakerCongregations.OrderBy(x => x.Name).ToList();
                // Needs CreateMyPublicSpeakerCongregation to have run, else the first entry is
                // null.
                list.Insert(0, MyPublicSpeakerCongregation);
                return list;
            }
        }

        public PublicSpeakerCongregation MyPublicSpeakerCongregation
        {
            get { return _myPublicSpeakerCongregation; }
            set
            {
                if (_myPublicSpeakerCongregation != value)
                {
                    _myPublicSpeakerCongregation = value;
                    RaisePropertyChanged(nameof(MyPublicSpeakerCongregation));
                }
            }
        }

        /// <summary>
        /// Builds this congregation's own public speaker congregation record from the congregation.
        /// </summary>
        public void CreateMyPublicSpeakerCongregation()
        {
            // The coordinators are looked up only among persons who have not moved; a missing one
            // leaves their name, email and phone empty.
            Person cobe = PersonsListHere.FirstOrDefault(x => x.PersonID == Congregation.COBEPersonID);
            Person ptc = PersonsListHere.FirstOrDefault(x => x.PersonID == Congregation.PublicTalkCoordinatorPersonID);
            // The record takes the congregation's own ID, which is how the lookups below tell this
            // congregation apart from the others.
            MyPublicSpeakerCongregation = new PublicSpeakerCongregation
            {
                ID = Congregation.ID,
                Name = Congregation.Name,
                CircuitID = Congregation.CircuitID,
                CircuitName = GetCircuitName(Congregation.CircuitID),
                KingdomHallAddress = Congregation.KingdomHallAddress,
                WeekendMeetingDay = Congregation.WeekendMeetingDay,
                WeekendMeetingTime = Congregation.WeekendMeetingTime,
                COBEName = cobe?.DisplayName ?? "",
                COBEEmail = cobe?.Email ?? "",
                COBEPhone = cobe?.PhoneCell ?? "",
                PTCName = ptc?.DisplayName ?? "",
                PTCEmail = ptc?.Email ?? "",
                PTCPhone = ptc?.PhoneCell ?? "",
            };
        }
        #endregion

        #region Language groups
        /// <summary>
        /// The congregation itself (ID -2, its language) first, then each language group.
        /// </summary>
        public List<OtherGroup> LanguageGroupsAll
        {
            get
            {
                var list = new List<OtherGroup>
                {
                    new OtherGroup
                    {
                        // ID -2 is the default languageGroupID of the event lookups below, so the
                        // congregation's own events belong to this entry.
                        ID = -2,
                        Name = Congregation.Name,
                        IsLanguageGroup = true,
                        LanguageCode = Congregation.LanguageCode,
                        HasMidweekMeeting = true,
                        HasWeekendMeeting = true,
                        LanguageUI = CongregationLanguageUI,
                        LanguageCultureInfo = CongregationLanguageCultureInfo,
                        LanguageMidweekMeetings = MeetingsCongregationLanguage,
                        LanguageStudyNumbers = CongregationLanguageStudyNumbers,
                        LanguageOutlines = CongregationLanguageOutlines,
                    }
                };
                // Only language groups follow, by name, after the congregation entry.
                list.AddRange(OtherGroups.Where(x => x.IsLanguageGroup).OrderBy(x => x.Name));
                return list;
            }
        }

        public List<OtherGroup> LanguageGroupsMidweekMeeting => LanguageGroupsAll.Where(x => x.HasMidweekMeeting).ToList();
        public List<OtherGroup> LanguageGroupsWeekendMeeting => LanguageGroupsAll.Where(x => x.HasWeekendMeeting).ToList();
        public List<OtherGroup> LanguageGroupsAnyMeeting => LanguageGroupsAll.Where(x => x.HasMidweekMeeting || x.HasWeekendMeeting).ToList();
        /// <summary>
        /// The congregation entry is always in the list, so more than one entry means at least one
        /// language group; the two checks below count the same way.
        /// </summary>
        public bool HasLanguageGroups => LanguageGroupsAll.Count > 1;
        public bool HasLanguageGroupsMidweekMeeting => LanguageGroupsMidweekMeeting.Count > 1;
        public bool HasLanguageGroupsWeekendMeeting => LanguageGroupsWeekendMeeting.Count > 1;

        /// <summary>
        /// Loads the texts, culture, study numbers, outlines and meetings of each language group's
        /// language; a language without its files falls back to the congregation language.
        /// </summary>
        public (bool, string) LoadLanguageGroupsUI()
        {
            try
            {
                foreach (OtherGroup languageGroup in OtherGroups.Where(x => x.IsLanguageGroup))
                {
                    // A group with a blank language code uses the congregation's language code for
                    // every file below.
                    string code = string.IsNullOrWhiteSpace(languageGroup.LanguageCode) ? Congregation.LanguageCode : languageGroup.LanguageCode;
                    var (success, message, languageUI) = FileReader.LoadProgramUI(code);
                    // On a failed load the message is dropped and the group shows the
                    // congregation's texts.
                    languageGroup.LanguageUI = success ? languageUI : CongregationLanguageUI;
                    Language language = Languages.FirstOrDefault(x => x.Code == code);
                    // The culture comes from the matching entry in Languages; a code not listed
                    // there gives the congregation's culture.
                    languageGroup.LanguageCultureInfo = language != null ? new CultureInfo(language.CultureInfoCode) : CongregationLanguageCultureInfo;
                    // These three loads have no fallback; they take whatever the reader returns
                    // for the code.
                    languageGroup.LanguageStudyNumbers = FileReader.LoadStudyNumbers(code);
                    languageGroup.LanguageOutlines = FileReader.LoadOutlines(code);
                    languageGroup.LanguageMidweekMeetings = FileReader.LoadMeetings(code);
                }
                return (true, "");
            }
            catch (Exception ex)
            {
                return (false, "LoadLanguageGroupsUI Error: " + ex);
            }
        }
        #endregion

        #region Names
        /// <summary>
        /// Each lookup returns "" when no item has the ID, so callers never get null.
        /// </summary>
        public string GetFieldServiceGroupName(int id) => FieldServiceGroups.FirstOrDefault(x => x.ID == id)?.Name ?? "";
        public string GetOtherGroupName(int id) => OtherGroups.FirstOrDefault(x => x.ID == id)?.Name ?? "";
        public string GetFamilyName(int id) => Families.FirstOrDefault(x => x.ID == id)?.Name ?? "";
        public string GetCircuitName(string id) => Circuits.FirstOrDefault(x => x.ID == id)?.Name ?? "";
        public string GetTerritoryAreaName(int id) => TerritoryAreas.FirstOrDefault(x => x.ID == id)?.Name ?? "";
        public string GetTerritoryTypeName(int id) => TerritoryTypes.FirstOrDefault(x => x.ID == id)?.Name ?? "";
        /// <summary>
        /// The territory number as text, not a name.
        /// </summary>
        public string GetTerritoryName(int id) => Territories.FirstOrDefault(x => x.ID == id)?.Number.ToString() ?? "";
        /// <summary>
        /// IDs are compared as text, so the ID passed in must match the item ID's ToString form.
        /// </summary>
        public string GetCongregationAnnouncementTitle(string id) => CongregationAnnouncements.FirstOrDefault(x => x.ID.ToString() == id)?.Title ?? "";
        public string GetCongregationDocumentTitle(string id) => CongregationDocuments.FirstOrDefault(x => x.ID.ToString() == id)?.Title ?? "";
        public string GetCongregationEventName(string id) => CongregationEvents.FirstOrDefault(x => x.ID.ToString() == id)?.Name ?? "";

        /// <summary>
        /// This congregation's name for its own ID, else the public speaker congregation's name.
        /// </summary>
        public string GetPublicSpeakerCongregationName(string id, Assignment assignment = null)
        {
            // A typed-in congregation name overrides the looked-up one.
            if (!string.IsNullOrWhiteSpace(assignment?.VisitingCongregationName))
            {
                return assignment.VisitingCongregationName;
            }
            // The congregation's own ID gives its own name without searching the public speaker
            // congregations.
            if (id == Congregation.ID)
            {
                return Congregation.Name;
            }
            return PublicSpeakerCongregations.FirstOrDefault(x => x.ID == id)?.Name ?? "";
        }

        /// <summary>
        /// "Sunday 10:00" style meeting day and time of the weekend meeting (of next year with nextYear).
        /// </summary>
        public string GetPublicSpeakerCongregationMeetingDayTime(string id, bool nextYear)
        {
            // Its own ID uses MyPublicSpeakerCongregation; an ID matching nothing returns "".
            PublicSpeakerCongregation congregation = id == Congregation.ID ? MyPublicSpeakerCongregation : PublicSpeakerCongregations.FirstOrDefault(x => x.ID == id);
            if (congregation == null)
            {
                return "";
            }
            DayOfWeek day = nextYear ? congregation.WeekendMeetingDayNextYear : congregation.WeekendMeetingDay;
            DateTime time = nextYear ? congregation.WeekendMeetingTimeNextYear : congregation.WeekendMeetingTime;
            // The day name follows the congregation language and the time the settings format;
            // with an English culture and format "HH:mm", Sunday at ten gives "Sunday 10:00".
            return CongregationLanguageCultureInfo.DateTimeFormat.GetDayName(day) + " " + time.ToString(Settings.TimeFormat);
        }

        public string GetAssignmentPersonName(Assignment assignment) => GetPersonDisplayName(assignment.PersonID);

        public string GetOutlineName(Assignment assignment) => ProgramLanguageOutlines.FirstOrDefault(x => x.Number == assignment.OutlineNumber)?.DisplayName ?? "";

        /// <summary>
        /// The theme of the local public talk of the weekend of the date, in the congregation language.
        /// </summary>
        public string GetPublicTalkOutlineTheme(DateTime date)
        {
            // Any two dates with the same GetMondayOfWeek result count as one week, so a talk on
            // the weekend is found from any day of that week.
            DateTime monday = GetMondayOfWeek(date);
            Assignment assignment = Assignments.FirstOrDefault(x => x.Type == AssignmentTypes.LocalPublicTalk && GetMondayOfWeek(x.Date) == monday);
            if (assignment == null)
            {
                return "";
            }
            // The theme comes from the congregation-language outlines, while GetOutlineName above
            // uses the program-language outlines.
            return CongregationLanguageOutlines.FirstOrDefault(x => x.Number == assignment.OutlineNumber)?.Title ?? "";
        }

        public string GetAssignmentName(AssignmentTypes type) => GetAssignmentName(type, ProgramUI);
        public string GetAssignmentNameCongregationLanguage(AssignmentTypes type) => GetAssignmentName(type, CongregationLanguageUI);

        /// <summary>
        /// The custom kinds take the names set in the congregation instead of the language texts; a
        /// type with no case gives its enum name.
        /// </summary>
        private string GetAssignmentName(AssignmentTypes type, ProgramUI languageUI)
        {
            switch (type)
            {
                case AssignmentTypes.LocalPublicTalk: return languageUI.PublicTalk;
                case AssignmentTypes.AwayPublicTalk: return languageUI.AwayPublicTalk;
                case AssignmentTypes.Chairman: return languageUI.Chairman;
                case AssignmentTypes.WatchtowerReader: return languageUI.WatchtowerReader;
                case AssignmentTypes.Hospitality: return languageUI.Hospitality;
                case AssignmentTypes.CLM: return languageUI.LifeAndMinistry;
                case AssignmentTypes.Custom1: return Congregation.CustomPublicTalksLocal1;
                case AssignmentTypes.Custom2: return Congregation.CustomPublicTalksLocal2;
                case AssignmentTypes.FieldServiceConductor: return languageUI.Conductor;
                case AssignmentTypes.CustomFieldService: return Congregation.CustomFSAssignmentName;
                default: return type.ToString();
            }
        }

        public string GetDutyName(DutyTypes type) => GetDutyName(type, ProgramUI);
        public string GetDutyNameCongregationLanguage(DutyTypes type) => GetDutyName(type, CongregationLanguageUI);

        /// <summary>
        /// Duty1P1 ... Duty8P4 carry the congregation's own duty names; the other kinds their text.
        /// </summary>
        private string GetDutyName(DutyTypes type, ProgramUI languageUI)
        {
            string name = type.ToString();
            // The fifth character picks the congregation's name; for example Duty3P2 has '3' there
            // and gives Duty3Name. Digits other than 1 to 7 give Duty8Name.
            if (name.StartsWith("Duty") && name.Length >= 5 && char.IsDigit(name[4]))
            {
                switch (name[4])
                {
                    case '1': return Congregation.Duty1Name;
                    case '2': return Congregation.Duty2Name;
                    case '3': return Congregation.Duty3Name;
                    case '4': return Congregation.Duty4Name;
                    case '5': return Congregation.Duty5Name;
                    case '6': return Congregation.Duty6Name;
                    case '7': return Congregation.Duty7Name;
                    default: return Congregation.Duty8Name;
                }
            }
            // Prefix checks let every Cleaning, GardenCare and Maintenance variant share one text;
            // "Garden" has to match exactly.
            if (name.StartsWith("Cleaning")) { return languageUI.Cleaning; }
            if (name.StartsWith("GardenCare") || name == "Garden") { return languageUI.GardenCare; }
            if (name.StartsWith("Maintenance")) { return languageUI.Maintenance; }
            if (type == DutyTypes.Hospitality) { return languageUI.Hospitality; }
            // Any other duty kind shows its enum name.
            return name;
        }
        #endregion

        #region Events
        /// <summary>
        /// Position of an event type in ProgramUI.EventTypes, which lists the types in the order of
        /// their values.
        /// </summary>
        public int EventTypeToIndex(EventTypes eventType) => (int)eventType;

        /// <summary>
        /// A plain cast with no range check: an index outside the defined values gives an enum
        /// value that names no event type, without error.
        /// </summary>
        public EventTypes IndexToEventType(int index) => (EventTypes)index;

        public DateTime GetMondayOfWeek(DateTime date) => HelperMethods.GetPreviousWeekday(date.Date, DayOfWeek.Monday);

        /// <summary>
        /// The events of the language group (-2: the congregation) that touch the week of the date.
        /// </summary>
        public List<CongregationEvent> GetCongregationEventsThisWeek(DateTime date, int languageGroupID = -2)
        {
            // An event touches the week when its first week is on or before this week and its last
            // week is on or after it; without an end date it lasts one week, and without a start
            // date it is skipped. An event from a Friday to the following Tuesday is found in both
            // weeks.
            DateTime monday = GetMondayOfWeek(date);
            return CongregationEvents.Where(x => x.StartDate != null && x.LanguageGroupID == languageGroupID
                && GetMondayOfWeek(x.StartDate.Value) <= monday && GetMondayOfWeek(x.EndDate ?? x.StartDate.Value) >= monday).ToList();
        }

        public CongregationEvent GetEventThisMidweek(DateTime date, int languageGroupID = -2)
        {
            // The first event in stored order whose type is not None.
            return GetCongregationEventsThisWeek(date, languageGroupID).FirstOrDefault(x => x.Type != EventTypes.None);
        }

        public CongregationEvent GetEventThisWeekend(DateTime date, int languageGroupID = -2)
        {
            // A meeting day change is skipped here, so it affects only the midweek lookup.
            return GetCongregationEventsThisWeek(date, languageGroupID).FirstOrDefault(x => x.Type != EventTypes.None && x.Type != EventTypes.MeetingDayChange);
        }
        #endregion

        #region Assignments
        public void RemoveAssignment(int id, bool fromSharing = false)
        {
            Assignment assignment = Assignments.FirstOrDefault(x => x.ID == id);
            if (assignment != null)
            {
                // The change handler is detached first so the removed assignment can no longer
                // flag saving through its own changes.
                assignment.PropertyChanged -= _assignmentChangedEventHandler;
                Assignments.Remove(assignment);
                // A removal that came in through sharing is not sent back out or passed on to the
                // app.
                if (!fromSharing && Congregation.CongregationSharingEnabled)
                {
                    bool publicTalk = assignment.Type == AssignmentTypes.LocalPublicTalk;
                    if (publicTalk)
                    {
                        // The timestamp is the UTC time written as year, month, day, hour, minute
                        // and second digits read as one number, so a later time always gives a
                        // larger number.
                        LastUpdatedRecord.AssignmentsPTTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
                    }
                    else
                    {
                        LastUpdatedRecord.AssignmentsOtherTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
                    }
                    // The shared entry names the assignment by its date as yyyyMMdd and by its
                    // type, not by its ID.
                    AddSharedDataToSend(new SharedData
                    {
                        DataID = assignment.Date.ToString("yyyyMMdd"),
                        Type = publicTalk ? SharedDataTypes.AssignmentPT : SharedDataTypes.AssignmentOther,
                        Description = GetAssignmentName(assignment.Type),
                        Action = SharedDataActions.Deleted,
                        FieldsChanged = ProgramUI.Deleted.ToUpper(),
                        DeletedName = GetAssignmentName(assignment.Type),
                        SharedPersonID = Settings.SharedPersonID,
                        LogTimestamp = DateTime.Now,
                        ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION
                    });
                }
                // The app hears of a removal under the same rules as of an add, and the weekend
                // schedule of the date is refreshed.
                if (!fromSharing && Congregation.AppEnabled && assignment.Date >= DateTime.Now.AddDays(-6) && assignment.Status != PublicSpeakerRequestStatus.Requested && assignment.Status != PublicSpeakerRequestStatus.Denied)
                {
                    // The person's app is told only when a person is assigned, the assignment is
                    // not a PublicTalk from another congregation, and field service kinds are sent
                    // only when the congregation sends field service assignments.
                    if (assignment.PersonID != 0 && (assignment.Type != AssignmentTypes.PublicTalk || assignment.PublicSpeakerCongregationID == Congregation.ID)
                        && (Congregation.SendFieldServiceAssignments || (assignment.Type != AssignmentTypes.FieldServiceConductor && assignment.Type != AssignmentTypes.CustomFieldService)))
                    {
                        AddAppData(new AppData { Type = AppDataTypes.Assignment, Action = AppDataActions.Remove, DataID = assignment.ID, PersonID = assignment.PersonID, Description = GetAssignmentName(assignment.Type) + " - " + assignment.Date.ToString(Settings.ShortDateFormat) });
                    }
                    // Field service kinds never refresh the weekend schedule, and neither do dates
                    // more than four months ahead. The schedule ID is the date and the language
                    // group joined by "-", so group -2 gives "yyyyMMdd--2".
                    if (assignment.Type != AssignmentTypes.FieldServiceConductor && assignment.Type != AssignmentTypes.CustomFieldService && assignment.Date <= DateTime.Now.AddMonths(4))
                    {
                        AddAppData(new AppData { Type = AppDataTypes.WeekendMeetingSchedule, Action = AppDataActions.Change, ScheduleID = assignment.Date.ToString("yyyyMMdd") + "-" + assignment.LanguageGroupID.ToString(), Description = ProgramUI.WeekendMeeting });
                    }
                }
                // The assignments are saved in every case, also when the removal came from
                // sharing.
                _savingAssignments = true;
                StartResetSaveTimer();
                RaisePropertyChanged(nameof(Assignments));
            }
        }

        public int AssignmentNextID()
        {
            // Tries up to 10000 random six-digit IDs for one that no assignment has; Next excludes
            // its upper bound, so IDs run from 100000 to 999998.
            for (int i = 0; i < 10000; i++)
            {
                int id = Random.Next(100000, 999999);
                if (!Assignments.Any(x => x.ID == id))
                {
                    return id;
                }
            }
            // After that many tries, a value is returned without the check.
            return Random.Next(100000, 999999);
        }

        public void UpdateAllAssignmentsTimestamp()
        {
            // One UTC timestamp is given to both assignment kinds and to every assignment, so all
            // of them count as changed at the same time.
            LastUpdatedRecord.AssignmentsPTTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
            LastUpdatedRecord.AssignmentsOtherTimestamp = LastUpdatedRecord.AssignmentsPTTimestamp;
            foreach (Assignment assignment in Assignments.ToList())
            {
                assignment.Timestamp = LastUpdatedRecord.AssignmentsPTTimestamp;
            }
        }

        public void ClearAllAssignmentPTs()
        {
            // ToList copies the matches first, so removing from Assignments does not disturb the
            // loop; unlike RemoveAssignment, nothing is shared or sent to the app.
            foreach (Assignment assignment in Assignments.Where(x => x.Type == AssignmentTypes.LocalPublicTalk).ToList())
            {
                Assignments.Remove(assignment);
            }
            // Zero takes the place of a real timestamp once the public talks are gone.
            LastUpdatedRecord.AssignmentsPTTimestamp = 0;
            _savingAssignments = true;
            StartResetSaveTimer();
        }

        public void ClearAllAssignmentOthers()
        {
            // Everything except local public talks, so this and ClearAllAssignmentPTs together
            // empty the collection.
            foreach (Assignment assignment in Assignments.Where(x => x.Type != AssignmentTypes.LocalPublicTalk).ToList())
            {
                Assignments.Remove(assignment);
            }
            LastUpdatedRecord.AssignmentsOtherTimestamp = 0;
            _savingAssignments = true;
            StartResetSaveTimer();
        }
        #endregion
    }
}
