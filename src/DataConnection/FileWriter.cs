/*
 * Turns the program's models into files in fixed folders and reports success as a bool, or as a
 * path for backups. Most public writers hand WriteText a function that builds the text; WriteText
 * then creates the folder and replaces the file. The congregation writers go through WriteData,
 * which serializes to JSON and encrypts with DATA_KEY. Meeting imports, the speaker export and
 * backups build their own formats, and ClearFolder empties folders. The one shared piece of state
 * is the data object, whose Config keys are read at each write rather than once at construction.
 */
using JW_Scheduler.Helpers;
using JW_Scheduler.Models;
using JW_Scheduler.UI_Objects;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace JW_Scheduler.DataConnection
{
    /// <summary>
    /// Writes every local data file that FileReader reads, to the same paths and in the same
    /// formats: settings, access and the registration key protected for the current user, the
    /// last updated record as plain JSON, and the congregation files as JSON encrypted with
    /// Config.DATA_KEY. Like the reader, each writer logs its own exceptions and returns false.
    /// </summary>
    public class FileWriter
    {
        /// <summary>
        /// Only its Config is used here: DATA_KEY, ZIP_KEY and PUBLIC_SPEAKERS_TRANSFER_KEY.
        /// Because they are read at each write, keys changed after construction take effect.
        /// </summary>
        private readonly JWSchedulerDataObject JWSchedulerDataObject;

        /// <summary>
        /// Nothing is checked here. A null object only shows up inside the writers that read its
        /// Config, where the error is caught, logged and returned as false.
        /// </summary>
        public FileWriter(JWSchedulerDataObject jwSchedulerDataObject)
        {
            JWSchedulerDataObject = jwSchedulerDataObject;
        }

        #region Program Files
        public bool WriteRegistrationKey(string keyString)
        {
            // A null key is written as the protected form of "", so a successful call always
            // leaves a file.
            return WriteText(ProgramConstants.JW_SCHEDULER_FOLDER, ProgramConstants.REGISTRATION_KEY_FILENAME, () => HelperMethods.Protect(keyString ?? ""));
        }

        public bool WriteSettings(Settings settings)
        {
            // No serializer settings are passed, so the stored property names follow any Json.NET
            // attributes on the Settings model.
            return WriteText(ProgramConstants.JW_SCHEDULER_FOLDER, ProgramConstants.SETTINGS_NEW_FILENAME, () => HelperMethods.Protect(JsonConvert.SerializeObject(settings)));
        }

        public bool WriteUserAccess(UserAccess userAccess)
        {
            return WriteText(ProgramConstants.JW_SCHEDULER_FOLDER, ProgramConstants.USER_ACCESS_FILENAME, () => HelperMethods.Protect(JsonConvert.SerializeObject(userAccess)));
        }

        public bool WriteLastUpdatedRecord(LastUpdatedRecord lastUpdatedRecord)
        {
            // This file is written as readable JSON, unlike the settings, access and key files
            // around it.
            return WriteText(ProgramConstants.JW_SCHEDULER_FOLDER, ProgramConstants.LAST_UPDATED_RECORD_FILENAME, () => JsonConvert.SerializeObject(lastUpdatedRecord));
        }

        public bool WriteAppNotificationsLog(string log)
        {
            // Each call replaces the whole file with the given text rather than appending to it,
            // so callers must pass the full log each time.
            return WriteText(ProgramConstants.LOG_FOLDER, ProgramConstants.APP_NOTIFICATIONS_LOG_FILENAME, () => log);
        }

        public bool WritePTSharingLog(string log)
        {
            // This log goes to the sharing log folder, not to LOG_FOLDER like the other two logs.
            return WriteText(ProgramConstants.SHARING_LOG_FOLDER, ProgramConstants.PT_SHARING_LOG_FILENAME, () => log);
        }

        public bool WriteEmailLog(string log)
        {
            return WriteText(ProgramConstants.LOG_FOLDER, ProgramConstants.EMAIL_SEND_LOG_FILENAME, () => log);
        }
        #endregion

        #region Congregation Files
        /// <summary>
        /// The folder is joined to the file name by plain concatenation, so it must end with a path
        /// separator. Without one, the folder name and file name run together into a single file
        /// name in the parent folder.
        /// </summary>
        public bool WriteCongregation(string folder, Congregation congregation) => WriteData(folder, ProgramConstants.CONGREGATION_NEW_FILENAME, congregation);
        public bool WriteCongregationEvents(string folder, IEnumerable<CongregationEvent> items) => WriteData(folder, ProgramConstants.CONGREGATION_EVENTS_NEW_FILENAME, items);
        public bool WriteCongregationAnnouncements(string folder, IEnumerable<CongregationAnnouncement> items) => WriteData(folder, ProgramConstants.CONGREGATION_ANNOUNCEMENTS_NEW_FILENAME, items);
        public bool WriteCongregationDocuments(string folder, IEnumerable<CongregationDocument> items) => WriteData(folder, ProgramConstants.CONGREGATION_DOCUMENTS_FILENAME, items);
        public bool WriteCongregationFieldServiceReports(string folder, IEnumerable<CongregationFieldServiceReport> items) => WriteData(folder, ProgramConstants.CONGREGATION_FIELD_SERVICE_REPORTS_NEW_FILENAME, items);
        public bool WriteFieldServiceGroups(string folder, IEnumerable<FieldServiceGroup> items) => WriteData(folder, ProgramConstants.FIELD_SERVICE_GROUPS_NEW_FILENAME, items);
        public bool WriteOtherGroups(string folder, IEnumerable<OtherGroup> items) => WriteData(folder, ProgramConstants.OTHER_GROUPS_NEW_FILENAME, items);
        public bool WriteFamilies(string folder, IEnumerable<Family> items) => WriteData(folder, ProgramConstants.FAMILIES_NEW_FILENAME, items);
        public bool WriteCircuits(string folder, IEnumerable<Circuit> items) => WriteData(folder, ProgramConstants.CIRCUITS_NEW_FILENAME, items);
        public bool WritePublicSpeakerCongregations(string folder, IEnumerable<PublicSpeakerCongregation> items) => WriteData(folder, ProgramConstants.PUBLIC_SPEAKER_CONGREGATIONS_NEW_FILENAME, items);
        /// <summary>
        /// Public speakers and members (WritePersons) share the Person type but are stored in
        /// separate files.
        /// </summary>
        public bool WritePublicSpeakers(string folder, IEnumerable<Person> items) => WriteData(folder, ProgramConstants.PUBLIC_SPEAKERS_NEW_FILENAME, items);
        public bool WritePublicSpeakerRequests(string folder, IEnumerable<PublicSpeakerRequest> items) => WriteData(folder, ProgramConstants.PUBLIC_SPEAKER_REQUESTS_NEW_FILENAME, items);
        public bool WriteMeetingAttendanceRecords(string folder, IEnumerable<MeetingAttendanceRecord> items) => WriteData(folder, ProgramConstants.MEETING_ATTENDANCE_RECORDS_NEW_FILENAME, items);
        public bool WriteTerritoryAreas(string folder, IEnumerable<TerritoryArea> items) => WriteData(folder, ProgramConstants.TERRITORY_AREAS_NEW_FILENAME, items);
        public bool WriteTerritoryTypes(string folder, IEnumerable<TerritoryType> items) => WriteData(folder, ProgramConstants.TERRITORY_TYPES_FILENAME, items);
        public bool WriteTerritories(string folder, IEnumerable<Territory> items) => WriteData(folder, ProgramConstants.TERRITORIES_NEW_FILENAME, items);
        public bool WriteTerritoryAssignments(string folder, IEnumerable<TerritoryAssignment> items) => WriteData(folder, ProgramConstants.TERRITORY_ASSIGNMENTS_NEW_FILENAME, items);
        public bool WriteLiteratureItems(string folder, IEnumerable<LiteratureItem> items) => WriteData(folder, ProgramConstants.LITERATURE_ITEMS_FILENAME, items);
        public bool WriteLiteratureRequests(string folder, IEnumerable<LiteratureRequest> items) => WriteData(folder, ProgramConstants.LITERATURE_REQUESTS_FILENAME, items);
        public bool WritePersons(string folder, IEnumerable<Person> items) => WriteData(folder, ProgramConstants.MEMBERS_NEW_FILENAME, items);
        public bool WriteUnavailablePeriods(string folder, IEnumerable<UnavailablePeriod> items) => WriteData(folder, ProgramConstants.UNAVAILABLE_PERIODS_NEW_FILENAME, items);
        public bool WriteEmergencyContacts(string folder, IEnumerable<EmergencyContact> items) => WriteData(folder, ProgramConstants.EMERGENCY_CONTACTS_NEW_FILENAME, items);
        public bool WritePublisherReports(string folder, IEnumerable<PublisherReport> items) => WriteData(folder, ProgramConstants.PUBLISHER_REPORTS_NEW_FILENAME, items);
        public bool WriteCLMSchedules(string folder, IEnumerable<CLMSchedule> items) => WriteData(folder, ProgramConstants.CLM_SCHEDULES_NEW_FILENAME, items);
        public bool WriteCLMAssignments(string folder, IEnumerable<CLMAssignment> items) => WriteData(folder, ProgramConstants.CLM_ASSIGNMENTS_NEW_FILENAME, items);
        public bool WriteAssignments(string folder, IEnumerable<Assignment> items) => WriteData(folder, ProgramConstants.ASSIGNMENTS_NEW_FILENAME, items);
        public bool WriteDuties(string folder, IEnumerable<Duty> items) => WriteData(folder, ProgramConstants.DUTIES_NEW_FILENAME, items);
        public bool WriteFieldServiceLocations(string folder, IEnumerable<FieldServiceLocation> items) => WriteData(folder, ProgramConstants.FIELD_SERVICE_LOCATIONS_NEW_FILENAME, items);
        public bool WriteFieldServiceMeetings(string folder, IEnumerable<FieldServiceMeeting> items) => WriteData(folder, ProgramConstants.FIELD_SERVICE_MEETINGS_NEW_FILENAME, items);
        public bool WriteFieldServiceTemplates(string folder, IEnumerable<FieldServiceTemplate> items) => WriteData(folder, ProgramConstants.FIELD_SERVICE_TEMPLATES_NEW_FILENAME, items);
        public bool WritePublicWitnessingLocations(string folder, IEnumerable<PublicWitnessingLocation> items) => WriteData(folder, ProgramConstants.PUBLIC_WITNESSING_LOCATIONS_FILENAME, items);
        public bool WritePublicWitnessingReservations(string folder, IEnumerable<PublicWitnessingReservation> items) => WriteData(folder, ProgramConstants.PUBLIC_WITNESSING_RESERVATIONS_FILENAME, items);
        public bool WriteMaintenanceTasks(string folder, IEnumerable<MaintenanceTask> items) => WriteData(folder, ProgramConstants.MAINTENANCE_TASKS_FILENAME, items);
        public bool WriteMaintenanceTaskCategories(string folder, IEnumerable<MaintenanceTaskCategory> items) => WriteData(folder, ProgramConstants.MAINTENANCE_TASK_CATEGORIES_FILENAME, items);
        public bool WriteCOVisitActivities(string folder, IEnumerable<COVisitActivity> items) => WriteData(folder, ProgramConstants.CO_VISIT_ACTIVITIES_NEW_FILENAME, items);
        public bool WriteDevices(string folder, IEnumerable<Device> items) => WriteData(folder, ProgramConstants.DEVICES_NEW_FILENAME, items);
        public bool WriteCustomEmailTemplates(string folder, IEnumerable<EmailTemplate> items) => WriteData(folder, ProgramConstants.EMAIL_TEMPLATES_NEW_FILENAME, items);
        public bool WriteCustomTasks(string folder, IEnumerable<CustomTask> items) => WriteData(folder, ProgramConstants.CUSTOM_TASKS_FILENAME, items);
        public bool WriteSharedDataToSend(string folder, IEnumerable<SharedData> items) => WriteData(folder, ProgramConstants.SHARED_DATA_TO_SEND_FILENAME, items);
        public bool WriteAppData(string folder, IEnumerable<AppData> items) => WriteData(folder, ProgramConstants.APP_DATA_FILENAME, items);
        /// <summary>
        /// This uses the same Territory type as WriteTerritories but a different file, so the two
        /// lists are stored independently.
        /// </summary>
        public bool WriteMapsToUpload(string folder, IEnumerable<Territory> items) => WriteData(folder, ProgramConstants.MAPS_TO_UPLOAD_FILENAME, items);
        /// <summary>
        /// A plain list of strings, encrypted the same way as the model lists.
        /// </summary>
        public bool WriteMapsToDelete(string folder, IEnumerable<string> items) => WriteData(folder, ProgramConstants.MAPS_TO_DELETE_FILENAME, items);
        #endregion

        #region Meeting Data
        /// <summary>
        /// Written where FileReader.LoadMeetings looks for imported meetings, one XML file per
        /// language, replacing the earlier import of that language.
        /// </summary>
        public bool WriteImportedMeetings(List<Meeting> meetings, string languageCode)
        {
            try
            {
                // The language code becomes a subfolder. Creating it first lets the StreamWriter
                // below open a file in a folder that did not exist yet.
                Directory.CreateDirectory(ProgramConstants.IMPORTED_MEETING_DATA_FOLDER + languageCode + "\\");
                // This is XML rather than the JSON used elsewhere, so Meeting and its members must
                // be serializable by XmlSerializer, which needs public parameterless constructors.
                XmlSerializer xmlSerial = new XmlSerializer(typeof(List<Meeting>));
                // Opening a StreamWriter on a path truncates any earlier file there. The using
                // block closes the writer even when Serialize throws.
                using (var writer = new StreamWriter(ProgramConstants.IMPORTED_MEETING_DATA_FOLDER + languageCode + "\\" + "Meetings.xml"))
                {
                    xmlSerial.Serialize(writer, meetings);
                }
                return true;
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(ex.ToString());
                return false;
            }
        }

        public bool WriteImportedMidweekMeetingDataStructures(List<MidweekMeetingDataStructure> midweekMeetingDataStructures)
        {
            try
            {
                // The folder is taken from the file's own path, so this keeps working wherever the
                // constant points.
                Directory.CreateDirectory(Path.GetDirectoryName(ProgramConstants.IMPORTED_MIDWEEK_MEETING_DATA_STRUCTURES_FILE));
                // Stored as readable JSON, neither protected nor encrypted.
                File.WriteAllText(ProgramConstants.IMPORTED_MIDWEEK_MEETING_DATA_STRUCTURES_FILE, JsonConvert.SerializeObject(midweekMeetingDataStructures));
                return true;
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(ex.ToString());
                return false;
            }
        }
        #endregion

        #region Exports and Backups
        /// <summary>
        /// Writes the package that FileReader.ImportNeighborCongregationsAndPublicSpeakers reads:
        /// both lists encrypted with the public speakers transfer key, zipped under the hashed
        /// zip key.
        /// </summary>
        public bool ExportPublicSpeakers(List<PublicSpeakerCongregation> publicSpeakerCongregations, List<Person> publicSpeakers, string filename)
        {
            try
            {
                using (Ionic.Zip.ZipFile zip = new Ionic.Zip.ZipFile())
                {
                    // The archive password is the SHA-256 hash string of ZIP_KEY, not the key
                    // itself, so anything opening the archive must hash the same key.
                    zip.Password = HelperMethods.GetStringSha256Hash(JWSchedulerDataObject.Config.ZIP_KEY);
                    // Each entry is encrypted before it is zipped, so a reader needs both the zip
                    // password and the transfer key to get at the JSON.
                    zip.AddEntry(ProgramConstants.EXPORT_PUBLIC_SPEAKER_CONGREGATIONS_FILENAME, StringCipher.Encrypt(JsonConvert.SerializeObject(publicSpeakerCongregations), JWSchedulerDataObject.Config.PUBLIC_SPEAKERS_TRANSFER_KEY));
                    zip.AddEntry(ProgramConstants.EXPORT_PUBLIC_SPEAKERS_FILENAME, StringCipher.Encrypt(JsonConvert.SerializeObject(publicSpeakers), JWSchedulerDataObject.Config.PUBLIC_SPEAKERS_TRANSFER_KEY));
                    zip.Save(filename);
                }
                return true;
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Zips the data folder into the backups folder under the hashed zip key, the archive
        /// that OpenDataset extracts back into the data folder. An automatic backup (manual false)
        /// then trims the folder to the newest BACKUPS_TO_KEEP files. Returns the archive path,
        /// or "" on failure.
        /// </summary>
        public string WriteBackup(bool manual)
        {
            try
            {
                Directory.CreateDirectory(ProgramConstants.BACKUP_FOLDER);
                // The timestamp is year first and zero padded, so sorting by name also sorts by
                // time. The trimming below relies on this.
                var filePath = ProgramConstants.BACKUP_FOLDER + DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss") + ".zip";
                using (Ionic.Zip.ZipFile zip = new Ionic.Zip.ZipFile())
                {
                    zip.Password = HelperMethods.GetStringSha256Hash(JWSchedulerDataObject.Config.ZIP_KEY);
                    // Only the top-level files of the data folder are added, each placed at the
                    // archive root. Subfolders are not included.
                    foreach (var file in Directory.GetFiles(ProgramConstants.MY_DATA_FOLDER))
                    {
                        zip.AddFile(file, "");
                    }
                    zip.Save(filePath);
                }

                // Manual backups share the folder, so trimming after an automatic backup counts
                // them too and can delete them.
                if (!manual)
                {
                    // Sorting newest first and skipping BACKUPS_TO_KEEP deletes the rest. For
                    // example, with 5 to keep and 7 files present, the two oldest names are
                    // deleted. Every file in the folder is counted, not only zip archives.
                    foreach (var oldBackup in new DirectoryInfo(ProgramConstants.BACKUP_FOLDER).GetFiles().OrderByDescending(f => f.Name).Skip(ProgramConstants.BACKUPS_TO_KEEP))
                    {
                        oldBackup.Delete();
                    }
                }
                return filePath;
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(ex.ToString());
                // A failure while deleting old backups also returns "", even though the new
                // archive was already saved.
                return "";
            }
        }

        /// <summary>
        /// Manual backups are deleted as well, since both kinds live in BACKUP_FOLDER.
        /// </summary>
        public void DeleteAllAutomaticBackups()
        {
            ClearFolder(ProgramConstants.BACKUP_FOLDER);
        }

        public void ClearUpdatesFolder()
        {
            ClearFolder(ProgramConstants.UPDATES_FOLDER);
        }

        public void ClearAttachmentsFolder()
        {
            ClearFolder(ProgramConstants.ATTACHMENTS_FOLDER);
        }
        #endregion

        #region Helpers
        /// <summary>
        /// Deletes every file and subfolder but keeps the folder itself; a missing folder is
        /// created empty.
        /// </summary>
        private void ClearFolder(string folder)
        {
            try
            {
                // Creating the folder first means the GetFiles and GetDirectories calls below do
                // not throw on a first run.
                Directory.CreateDirectory(folder);
                DirectoryInfo dir = new DirectoryInfo(folder);
                foreach (FileInfo file in dir.GetFiles())
                {
                    // A file that cannot be deleted throws and ends the whole clear. Files deleted
                    // before it stay deleted, and later ones remain.
                    file.Delete();
                }
                foreach (DirectoryInfo subDirectory in dir.GetDirectories())
                {
                    // Passing true deletes each subfolder together with everything inside it.
                    subDirectory.Delete(true);
                }
            }
            catch (Exception ex)
            {
                // There is no return value, so a failed clear can only be seen in the log.
                LogWriter.WriteLog(ex.ToString());
            }
        }

        private bool WriteData<T>(string folder, string fileName, T data)
        {
            // Serialization is wrapped in a lambda so that it runs inside WriteText's try. A
            // serialization or encryption error is therefore logged and reported as false instead
            // of being thrown.
            return WriteText(folder, fileName, () => StringCipher.Encrypt(JsonConvert.SerializeObject(data), JWSchedulerDataObject.Config.DATA_KEY));
        }

        /// <summary>
        /// The text is built before the file is opened, so a failed serialization or encryption
        /// leaves the previous file in place.
        /// </summary>
        private bool WriteText(string folder, string fileName, Func<string> getText)
        {
            try
            {
                // The text is built before the folder is created, so a failed build does not even
                // create an empty folder.
                var text = getText();
                Directory.CreateDirectory(folder);
                // WriteAllText creates the file or replaces all of its previous content.
                File.WriteAllText(folder + fileName, text);
                return true;
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(ex.ToString());
                return false;
            }
        }
        #endregion
    }
}
