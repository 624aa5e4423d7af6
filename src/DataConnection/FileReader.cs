/*
 * Loads the program's persisted state from disk: keys and settings, per-language reference data
 * stored as XML, per-congregation records stored as encrypted JSON, document and email templates,
 * backup listings and zipped import packages. Each loader checks for its own file or folder, logs
 * any exception through LogWriter, and returns an empty or default value instead of throwing. Only
 * the tuple-returning methods tell the caller why a load failed. The encrypted loaders read their
 * keys from the Config of the data object given to the constructor, so that Config must be set
 * before they can return real data. The two import methods use UPDATES_FOLDER as scratch space and
 * empty it through the FileWriter before extracting and again after reading.
 */
using CsvHelper;
using JW_Scheduler.Helpers;
using JW_Scheduler.Models;
using JW_Scheduler.UI_Objects;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Serialization;

namespace JW_Scheduler.DataConnection
{
    /// <summary>
    /// Instance methods need the data object for its Config keys and the FileWriter for clearing
    /// the updates folder. The static loaders read only unencrypted XML or JSON, so they can run
    /// before a Config exists or any FileReader is built.
    /// </summary>
    public class FileReader
    {
        /// <summary>
        /// Holds a reference to the shared program state. Only its Config is read here, and it is
        /// read on each call rather than copied at construction, so a Config assigned after this
        /// reader is built is still picked up.
        /// </summary>
        private readonly JWSchedulerDataObject JWSchedulerDataObject;
        /// <summary>
        /// Built over the same data object as this reader. It is used only by the two import
        /// methods, which call ClearUpdatesFolder before and after extraction.
        /// </summary>
        private readonly FileWriter FileWriter;

        /// <summary>
        /// Stores the data object and creates the FileWriter from it. No file is read here, so
        /// constructing a reader never fails because of missing or damaged files.
        /// </summary>
        public FileReader(JWSchedulerDataObject jwSchedulerDataObject)
        {
            JWSchedulerDataObject = jwSchedulerDataObject;
            FileWriter = new FileWriter(jwSchedulerDataObject);
        }

        /// <summary>
        /// Returns the stored registration key after it passes through HelperMethods.Unprotect. An
        /// empty string comes back both when the file is absent and when reading or unprotecting
        /// throws, so callers cannot tell a missing key from an unreadable one.
        /// </summary>
        public string LoadRegistrationKey()
        {
            // Paths throughout this class are built by plain string concatenation of a folder
            // constant and a file name, so each folder constant or folder argument must already
            // end with a path separator.
            if (File.Exists(ProgramConstants.JW_SCHEDULER_FOLDER + ProgramConstants.REGISTRATION_KEY_FILENAME))
            {
                try
                {
                    var text = HelperMethods.Unprotect(File.ReadAllText(ProgramConstants.JW_SCHEDULER_FOLDER + ProgramConstants.REGISTRATION_KEY_FILENAME));
                    return text;
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLog(ex.ToString());
                    return "";
                }
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Reads the settings file, passes it through HelperMethods.Unprotect and deserializes it
        /// as JSON. A fresh Settings object stands in when the file is missing or any step throws.
        /// A file whose JSON is the literal null would still return null, because only exceptions
        /// trigger the fallback.
        /// </summary>
        public Settings LoadSettings()
        {
            if (File.Exists(ProgramConstants.JW_SCHEDULER_FOLDER + ProgramConstants.SETTINGS_NEW_FILENAME))
            {
                try
                {
                    var text = HelperMethods.Unprotect(File.ReadAllText(ProgramConstants.JW_SCHEDULER_FOLDER + ProgramConstants.SETTINGS_NEW_FILENAME));
                    var settings = JsonConvert.DeserializeObject<Settings>(text);
                    return settings;
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLog(ex.ToString());
                    // The exception is logged, and the default Settings object returned here is
                    // the same one the caller gets when no file exists.
                    return new Settings();
                }
            }
            else
            {
                return new Settings();
            }
        }

        /// <summary>
        /// Tries two readings of the same file before giving up: first HelperMethods.Unprotect,
        /// then StringCipher.Decrypt keyed by Config.programID. A new UserAccess is returned only
        /// if both attempts throw or the file is absent.
        /// </summary>
        public UserAccess LoadUserAccess()
        {
            if (File.Exists(ProgramConstants.JW_SCHEDULER_FOLDER + ProgramConstants.USER_ACCESS_FILENAME))
            {
                try
                {
                    var text = HelperMethods.Unprotect(File.ReadAllText(ProgramConstants.JW_SCHEDULER_FOLDER + ProgramConstants.USER_ACCESS_FILENAME));
                    var user = JsonConvert.DeserializeObject<UserAccess>(text);
                    return user;
                }
                catch (Exception)
                {
                    // Runs when the first attempt throws for any reason, whether from Unprotect or
                    // from JSON parsing. The exception from the first attempt is not logged; only
                    // a failure of this second attempt is written to the log.
                    try
                    {
                        // Needs Config to be set on the data object. If it is null, the
                        // NullReferenceException is caught by the inner handler, and the caller
                        // gets an empty UserAccess.
                        var text = StringCipher.Decrypt(File.ReadAllText(ProgramConstants.JW_SCHEDULER_FOLDER + ProgramConstants.USER_ACCESS_FILENAME), JWSchedulerDataObject.Config.programID);
                        var user = JsonConvert.DeserializeObject<UserAccess>(text);
                        return user;
                    }
                    catch (Exception ex)
                    {
                        LogWriter.WriteLog(ex.ToString());
                        return new UserAccess();
                    }
                }
            }
            else
            {
                return new UserAccess();
            }
        }

        /// <summary>
        /// Unlike the settings and access files, this record is read as plain JSON without
        /// Unprotect or decryption. A missing or unparsable file yields a new LastUpdatedRecord.
        /// </summary>
        public LastUpdatedRecord LoadLastUpdatedRecord()
        {
            if (File.Exists(ProgramConstants.JW_SCHEDULER_FOLDER + ProgramConstants.LAST_UPDATED_RECORD_FILENAME))
            {
                try
                {
                    var text = File.ReadAllText(ProgramConstants.JW_SCHEDULER_FOLDER + ProgramConstants.LAST_UPDATED_RECORD_FILENAME);
                    var record = JsonConvert.DeserializeObject<LastUpdatedRecord>(text);
                    return record;
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLog(ex.ToString());
                    return new LastUpdatedRecord();
                }
            }
            else
            {
                return new LastUpdatedRecord();
            }
        }

        /// <summary>
        /// Returns the whole app notifications log from LOG_FOLDER as one string, or an empty
        /// string when the file is absent or cannot be read.
        /// </summary>
        public string LoadAppNotificationsLog()
        {
            if (File.Exists(ProgramConstants.LOG_FOLDER + ProgramConstants.APP_NOTIFICATIONS_LOG_FILENAME))
            {
                try
                {
                    return File.ReadAllText(ProgramConstants.LOG_FOLDER + ProgramConstants.APP_NOTIFICATIONS_LOG_FILENAME);
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLog(ex.ToString());
                    return "";
                }
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Reads from SHARING_LOG_FOLDER rather than LOG_FOLDER. Otherwise it behaves like the
        /// other log loaders: full text, or an empty string on absence or error.
        /// </summary>
        public string LoadPTSharingLog()
        {
            if (File.Exists(ProgramConstants.SHARING_LOG_FOLDER + ProgramConstants.PT_SHARING_LOG_FILENAME))
            {
                try
                {
                    return File.ReadAllText(ProgramConstants.SHARING_LOG_FOLDER + ProgramConstants.PT_SHARING_LOG_FILENAME);
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLog(ex.ToString());
                    return "";
                }
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Returns the email send log from LOG_FOLDER. Read errors are logged, and an empty string
        /// is returned so display code always gets a non-null value.
        /// </summary>
        public string LoadEmailLog()
        {
            if (File.Exists(ProgramConstants.LOG_FOLDER + ProgramConstants.EMAIL_SEND_LOG_FILENAME))
            {
                try
                {
                    return File.ReadAllText(ProgramConstants.LOG_FOLDER + ProgramConstants.EMAIL_SEND_LOG_FILENAME);
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLog(ex.ToString());
                    return "";
                }
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Reads the language list from the shared program data folder, which has no language
        /// subfolder. The tuple carries a success flag and a message for the caller to show. The
        /// list is null whenever success is false.
        /// </summary>
        public (bool success, string message, List<Language> language) LoadLanguages()
        {
            if (File.Exists(ProgramConstants.PROGRAM_DATA_FOLDER + ProgramConstants.LANGUAGES_FILENAME))
            {
                try
                {
                    XmlSerializer xmlSerial = new XmlSerializer(typeof(List<Language>));
                    using (var reader = new StreamReader(ProgramConstants.PROGRAM_DATA_FOLDER + ProgramConstants.LANGUAGES_FILENAME))
                    {
                        // The StreamReader is disposed by the using block on both the success and
                        // the exception paths, so a failed parse does not leave the file open.
                        var languages = xmlSerial.Deserialize(reader) as List<Language>;
                        return (true, "", languages);
                    }
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLog(ex.ToString());
                    // Only the exception message goes back to the caller. The full exception text
                    // goes to the log.
                    return (false, ex.Message, null);
                }
            }
            // Reached only when the file is missing. The message includes the full path that was
            // checked, which helps when the data folder constant points somewhere unexpected.
            return (false, "File does not exist: " + ProgramConstants.PROGRAM_DATA_FOLDER + ProgramConstants.LANGUAGES_FILENAME, null);
        }

        /// <summary>
        /// Collects document templates from two roots, built-in then custom, into one list.
        /// Built-in entries always come first. Either root may be absent, and a missing root is
        /// simply skipped.
        /// </summary>
        public List<Template> LoadTemplates()
        {
            var templates = new List<Template>();
            try
            {
                // Expected layout is root, then a first-level folder, then a second-level type
                // folder, then the files. Files sitting directly in the root or in a first-level
                // folder are never listed. For example, a file at root/X/Weekly/Roster_A4.docx
                // gives Type "Weekly" and Name "Roster".
                if (Directory.Exists(ProgramConstants.TEMPLATES_FOLDER))
                {
                    foreach (var directory in Directory.GetDirectories(ProgramConstants.TEMPLATES_FOLDER))
                    {
                        foreach (var subDirectory in Directory.GetDirectories(directory))
                        {
                            // The template Type is the name of the innermost folder, so two
                            // first-level folders holding same-named type folders produce
                            // templates sharing one Type.
                            var type = new DirectoryInfo(subDirectory).Name;
                            foreach (var item in Directory.GetFiles(subDirectory))
                            {
                                // Skips any file whose name begins with '~'. The Substring call is
                                // safe here because a file returned by GetFiles always has a
                                // non-empty name.
                                if (Path.GetFileName(item).Substring(0, 1) != "~")
                                {
                                    // Name is the file name without extension, cut at the first
                                    // underscore. A name with no underscore is kept whole, so
                                    // "Roster.docx" becomes "Roster".
                                    templates.Add(new Template()
                                    {
                                        Type = type,
                                        Name = Path.GetFileNameWithoutExtension(item).Split('_').FirstOrDefault(),
                                        FilePath = item
                                    });
                                }
                            }
                        }
                    }
                }
                // Custom templates follow the same two-level layout as the built-in ones but come
                // from MY_TEMPLATES_FOLDER. They are appended after all built-in templates.
                if (Directory.Exists(ProgramConstants.MY_TEMPLATES_FOLDER))
                {
                    foreach (var directory in Directory.GetDirectories(ProgramConstants.MY_TEMPLATES_FOLDER))
                    {
                        foreach (var subDirectory in Directory.GetDirectories(directory))
                        {
                            var type = new DirectoryInfo(subDirectory).Name;
                            foreach (var item in Directory.GetFiles(subDirectory))
                            {
                                if (Path.GetFileName(item).Substring(0, 1) != "~")
                                {
                                    // The "* " prefix and Custom = true mark user templates. A
                                    // custom and a built-in template with the same base name
                                    // therefore still show different Name values.
                                    templates.Add(new Template()
                                    {
                                        Type = type,
                                        Name = "* " + Path.GetFileNameWithoutExtension(item).Split('_').FirstOrDefault(),
                                        FilePath = item,
                                        Custom = true,
                                    });
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception stops the whole scan, and templates collected before the failure
                // are still returned, because the list is created outside the try block.
                LogWriter.WriteLog(ex.ToString());
            }
            return templates;
        }

        /// <summary>
        /// Builds the meeting list for one language code from built-in XML files, then adds
        /// imported meetings only for days not already covered. Any failure is logged, and whatever
        /// was gathered up to that point is returned.
        /// </summary>
        public static List<Meeting> LoadMeetings(string languageCode)
        {
            var meetings = new List<Meeting>();
            try
            {
                // The language folder is required. If it does not exist, enumeration throws, the
                // catch returns an empty list, and imported meetings are not read either.
                IEnumerable<string> filePaths = Directory.EnumerateFiles(ProgramConstants.MEETING_DATA_FOLDER + languageCode + "\\", "*.xml");
                foreach (var filePath in filePaths)
                {
                    // Each file must hold a serialized List<Meeting> at its root. A file that
                    // cannot be deserialized throws and ends the whole load, leaving meetings from
                    // the earlier files in the result.
                    XmlSerializer xmlSerial = new XmlSerializer(typeof(List<Meeting>));
                    using (var reader = new StreamReader(filePath))
                    {
                        // Built-in files are added without any duplicate check, so two built-in
                        // files covering the same day both contribute their meetings.
                        meetings.AddRange(xmlSerial.Deserialize(reader) as List<Meeting>);
                    }
                }

                //Import Meetings
                if (Directory.Exists(ProgramConstants.IMPORTED_MEETING_DATA_FOLDER))
                {
                    // Only the imported root folder is checked before this line. If the language
                    // subfolder under it is missing, the exception is caught and the built-in
                    // meetings already gathered are still returned.
                    IEnumerable<string> filePaths2 = Directory.EnumerateFiles(ProgramConstants.IMPORTED_MEETING_DATA_FOLDER + languageCode + "\\", "*.xml");
                    foreach (var filePath in filePaths2)
                    {
                        XmlSerializer xmlSerial = new XmlSerializer(typeof(List<Meeting>));
                        using (var reader = new StreamReader(filePath))
                        {
                            var list = xmlSerial.Deserialize(reader) as List<Meeting>;
                            foreach (var meeting in list)
                            {
                                // Comparison is on the calendar day only, ignoring time. Because
                                // each accepted import joins the same list, an imported meeting is
                                // dropped when a built-in meeting or an earlier imported one
                                // already has that day. Built-in data therefore wins over imports,
                                // and the earlier import wins over a later one.
                                if (!meetings.Any(x => x.Date.Date == meeting.Date.Date))
                                {
                                    meetings.Add(meeting);
                                }
                            }
                        }
                    }
                }
                
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(ex.ToString());
            }

            return meetings;
        }

        /// <summary>
        /// Same merge rule as LoadMeetings, applied to midweek meeting structures stored as JSON
        /// rather than XML. It also uses a single main file instead of a folder per language.
        /// </summary>
        public static List<MidweekMeetingDataStructure> LoadMidweekMeetingDataStructures()
        {
            var midweekMeetingDataStructures = new List<MidweekMeetingDataStructure>();
            try
            {
                if (File.Exists(ProgramConstants.MIDWEEK_MEETING_DATA_STRUCTURES_FILE))
                {
                    // Replaces the empty list with the file's contents. When the main file is
                    // absent, the list stays empty, and every imported structure with a distinct
                    // day is accepted.
                    midweekMeetingDataStructures = JsonConvert.DeserializeObject<List<MidweekMeetingDataStructure>>(File.ReadAllText(ProgramConstants.MIDWEEK_MEETING_DATA_STRUCTURES_FILE));
                }
                //Import Meetings
                if (File.Exists(ProgramConstants.IMPORTED_MIDWEEK_MEETING_DATA_STRUCTURES_FILE))
                {
                    // The imported file is read only when it exists. Its entries are checked one
                    // by one against everything already in the list, including imported entries
                    // accepted earlier in this same loop.
                    var importedDataStructures = JsonConvert.DeserializeObject<List<MidweekMeetingDataStructure>>(File.ReadAllText(ProgramConstants.IMPORTED_MIDWEEK_MEETING_DATA_STRUCTURES_FILE));
                    foreach (var importedMidweekMeetingDataStructure in importedDataStructures)
                    {
                        // An imported structure is skipped when any entry already has the same
                        // Date.Date, so an entry from the main file always takes precedence for
                        // its day.
                        if (!midweekMeetingDataStructures.Any(x => x.Date.Date == importedMidweekMeetingDataStructure.Date.Date))
                        {
                            midweekMeetingDataStructures.Add(importedMidweekMeetingDataStructure);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // If the imported file fails to parse, the structures from the main file are kept
                // and returned, since the list variable was assigned before the failure.
                LogWriter.WriteLog(ex.ToString());
            }

            return midweekMeetingDataStructures;
        }

        /// <summary>
        /// Loads the interface strings for one language from that language's subfolder. It returns
        /// a success flag, a message and the ProgramUI, which is null on any failure.
        /// </summary>
        public static (bool success, string message, ProgramUI programUI) LoadProgramUI(string languageCode)
        {
            if (File.Exists(ProgramConstants.PROGRAM_DATA_FOLDER + languageCode + "\\" + ProgramConstants.PROGRAM_UI_FILENAME))
            {
                try
                {
                    XmlSerializer xmlSerial = new XmlSerializer(typeof(ProgramUI));
                    using (var reader = new StreamReader(ProgramConstants.PROGRAM_DATA_FOLDER + languageCode + "\\" + ProgramConstants.PROGRAM_UI_FILENAME))
                    {
                        var programUI = xmlSerial.Deserialize(reader) as ProgramUI;
                        return (true, "", programUI);
                    }
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLog(ex.ToString());
                    // The failure message combines the full path with the exception message. It
                    // differs from the not-found message below, so a user can tell an unreadable
                    // file from a missing one.
                    return (false, "Trying to open: " + ProgramConstants.PROGRAM_DATA_FOLDER + languageCode + "\\" + ProgramConstants.PROGRAM_UI_FILENAME + " Error Message: " + ex.Message, null);
                }
            }
            return (false, "File does not exist: " + ProgramConstants.PROGRAM_DATA_FOLDER + languageCode + "\\" + ProgramConstants.PROGRAM_UI_FILENAME, null);
        }

        /// <summary>
        /// Reads study numbers for one language as XML. An empty list comes back when the file is
        /// missing or cannot be deserialized, so callers never need a null check for those cases.
        /// </summary>
        public List<StudyNumber> LoadStudyNumbers(string languageCode)
        {
            if (File.Exists(ProgramConstants.PROGRAM_DATA_FOLDER + languageCode + "\\" + ProgramConstants.STUDY_NUMBERS_FILENAME))
            {
                try
                {
                    XmlSerializer xmlSerial = new XmlSerializer(typeof(List<StudyNumber>));
                    using (var reader = new StreamReader(ProgramConstants.PROGRAM_DATA_FOLDER + languageCode + "\\" + ProgramConstants.STUDY_NUMBERS_FILENAME))
                    {
                        var studyNumbers = xmlSerial.Deserialize(reader) as List<StudyNumber>;
                        return studyNumbers;
                    }
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLog(ex.ToString());
                }
            }
            return new List<StudyNumber>();
        }

        /// <summary>
        /// Static, and otherwise the same pattern as LoadStudyNumbers: per-language XML, with an
        /// empty list on absence or error.
        /// </summary>
        public static List<Outline> LoadOutlines(string languageCode)
        {
            if (File.Exists(ProgramConstants.PROGRAM_DATA_FOLDER + languageCode + "\\" + ProgramConstants.OUTLINES_FILENAME))
            {
                try
                {
                    XmlSerializer xmlSerial = new XmlSerializer(typeof(List<Outline>));
                    using (var reader = new StreamReader(ProgramConstants.PROGRAM_DATA_FOLDER + languageCode + "\\" + ProgramConstants.OUTLINES_FILENAME))
                    {
                        var outlines = xmlSerial.Deserialize(reader) as List<Outline>;
                        return outlines;
                    }
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLog(ex.ToString());
                }
            }
            return new List<Outline>();
        }

        /// <summary>
        /// Reads the preloaded literature catalogue for one language and prepares each item before
        /// returning it. This is the per-language built-in source, as opposed to
        /// LoadLiteratureItems, which reads a congregation folder.
        /// </summary>
        public List<LiteratureItem> LoadInbuiltLiteratureItems(string languageCode)
        {
            if (File.Exists(ProgramConstants.PROGRAM_DATA_FOLDER + languageCode + "\\" + ProgramConstants.LITERATURE_ITEMS_PRELOADED_FILENAME))
            {
                try
                {
                    XmlSerializer xmlSerial = new XmlSerializer(typeof(List<LiteratureItem>));
                    using (var reader = new StreamReader(ProgramConstants.PROGRAM_DATA_FOLDER + languageCode + "\\" + ProgramConstants.LITERATURE_ITEMS_PRELOADED_FILENAME))
                    {
                        var literatureItems = xmlSerial.Deserialize(reader) as List<LiteratureItem>;
                        foreach (var literatureItem in literatureItems)
                        {
                            // Only items coming through this method get Inbuilt set to true here.
                            // LoadLiteratureItems leaves the flag as deserialized. UpdateCategory
                            // runs after the flag is set, for every item.
                            literatureItem.Inbuilt = true;
                            literatureItem.UpdateCategory();
                        }
                        return literatureItems;
                    }
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLog(ex.ToString());
                }
            }
            return new List<LiteratureItem>();
        }

        /// <summary>
        /// Per-language XML list of tips. An empty list stands in for a missing or unreadable file.
        /// </summary>
        public List<Tip> LoadTips(string languageCode)
        {
            if (File.Exists(ProgramConstants.PROGRAM_DATA_FOLDER + languageCode + "\\" + ProgramConstants.TIPS_FILENAME))
            {
                try
                {
                    XmlSerializer xmlSerial = new XmlSerializer(typeof(List<Tip>));
                    using (var reader = new StreamReader(ProgramConstants.PROGRAM_DATA_FOLDER + languageCode + "\\" + ProgramConstants.TIPS_FILENAME))
                    {
                        var tips = xmlSerial.Deserialize(reader) as List<Tip>;
                        return tips;
                    }
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLog(ex.ToString());
                }
            }
            return new List<Tip>();
        }

        /// <summary>
        /// Parses the region file line by line as comma-separated fields, keeping only lines that
        /// produce a country code, a name and a non-zero ID. Lines that fail the checks are skipped
        /// quietly. An exception stops parsing but keeps the regions read so far.
        /// </summary>
        public List<Region> LoadRegionData()
        {
            var regions = new List<Region>();
            if (File.Exists(ProgramConstants.PROGRAM_DATA_FOLDER + ProgramConstants.REGION_DATA_FILENAME))
            {
                try
                {
                    // ReadLines streams the file, and the regions list is declared outside the try
                    // block, so a read error partway through still returns the earlier rows.
                    foreach (var line in File.ReadLines(ProgramConstants.PROGRAM_DATA_FOLDER + ProgramConstants.REGION_DATA_FILENAME))
                    {
                        // For example, "AB.7,North,42" splits into three fields. The result is
                        // CountryCode "AB" (text before the first dot of field one), Name "North"
                        // (field two) and ID 42 (the last field).
                        var strArray = line.Split(',');
                        if (strArray.Length > 1)
                        {
                            var countryCode = strArray[0].Split('.').FirstOrDefault();
                            var name = strArray[1];
                            // ID always comes from the last field, not the third. A line such as
                            // "AB,North,Coast,42" therefore keeps ID 42 with Name "North". A last
                            // field that is not an integer leaves id at 0.
                            Int32.TryParse(strArray.Last(), out int id);
                            // A two-field line like "AB,North" fails this check, because the last
                            // field is the name and does not parse as an integer.
                            if (countryCode != "" && name != "" && id != 0)
                            {
                                regions.Add(new Region()
                                {
                                    CountryCode = countryCode,
                                    Name = name,
                                    ID = id,
                                });
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLog(ex.ToString());
                }
            }

            return regions;
        }

        /// <summary>
        /// Reads the congregation record from the given folder, which must end with a separator. It
        /// falls back to a new Congregation whose LanguageCode is "E", the same code
        /// LoadDefaultEmailTemplates uses as its fallback folder.
        /// </summary>
        public Congregation LoadCongregation(string folder)
        {
            if (File.Exists(folder + ProgramConstants.CONGREGATION_NEW_FILENAME))
            {
                try
                {
                    // Decrypted with Config.DATA_KEY. If Config has not been set, the
                    // NullReferenceException is caught, and the default congregation is returned
                    // as though the file were missing.
                    var text = StringCipher.Decrypt(File.ReadAllText(folder + ProgramConstants.CONGREGATION_NEW_FILENAME), JWSchedulerDataObject.Config.DATA_KEY);
                    var congregation = JsonConvert.DeserializeObject<Congregation>(text);
                    return congregation;
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLog(ex.ToString());
                    return new Congregation() { LanguageCode = "E" };
                }
            }
            else
            {
                return new Congregation() { LanguageCode = "E" };
            }
        }

        /// <summary>
        /// This is the first of many loaders that share one shape. Each starts from an empty list,
        /// decrypts the folder's file with Config.DATA_KEY, and replaces the list only if
        /// deserialization succeeds. A file containing the JSON literal null would make the method
        /// return null.
        /// </summary>
        public List<CongregationEvent> LoadCongregationEvents(string folder)
        {
            var congregationEvents = new List<CongregationEvent>();
            if (File.Exists(folder + ProgramConstants.CONGREGATION_EVENTS_NEW_FILENAME))
            {
                try
                {
                    var text = StringCipher.Decrypt(File.ReadAllText(folder + ProgramConstants.CONGREGATION_EVENTS_NEW_FILENAME), JWSchedulerDataObject.Config.DATA_KEY);
                    congregationEvents = JsonConvert.DeserializeObject<List<CongregationEvent>>(text);
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLog(ex.ToString());
                }
            }
            return congregationEvents;
        }

        /// <summary>
        /// Announcements follow the same encrypted JSON pattern. A decryption or parse failure
        /// leaves the result as an empty list rather than a partial one.
        /// </summary>
        public List<CongregationAnnouncement> LoadCongregationAnnouncements(string folder)
        {
            var congregationAnnouncements = new List<CongregationAnnouncement>();
            if (File.Exists(folder + ProgramConstants.CONGREGATION_ANNOUNCEMENTS_NEW_FILENAME))
            {
                try
                {
                    var text = StringCipher.Decrypt(File.ReadAllText(folder + ProgramConstants.CONGREGATION_ANNOUNCEMENTS_NEW_FILENAME), JWSchedulerDataObject.Config.DATA_KEY);
                    congregationAnnouncements = JsonConvert.DeserializeObject<List<CongregationAnnouncement>>(text);
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLog(ex.ToString());
                }
            }
            return congregationAnnouncements;
        }

        /// <summary>
        /// This file name constant has no "NEW" suffix, unlike most neighbouring loaders. The
        /// reading logic is otherwise identical.
        /// </summary>
        public List<CongregationDocument> LoadCongregationDocuments(string folder)
        {
            var congregationDocuments = new List<CongregationDocument>();
            if (File.Exists(folder + ProgramConstants.CONGREGATION_DOCUMENTS_FILENAME))
            {
                try
                {
                    var text = StringCipher.Decrypt(File.ReadAllText(folder + ProgramConstants.CONGREGATION_DOCUMENTS_FILENAME), JWSchedulerDataObject.Config.DATA_KEY);
                    congregationDocuments = JsonConvert.DeserializeObject<List<CongregationDocument>>(text);
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLog(ex.ToString());
                }
            }
            return congregationDocuments;
        }

        /// <summary>
        /// Congregation-level field service reports are stored separately from per-publisher
        /// reports, which LoadPublisherReports reads from its own file in the same folder.
        /// </summary>
        public List<CongregationFieldServiceReport> LoadCongregationFieldServiceReports(string folder)
        {
            var congregationFieldServiceReports = new List<CongregationFieldServiceReport>();
            if (File.Exists(folder + ProgramConstants.CONGREGATION_FIELD_SERVICE_REPORTS_NEW_FILENAME))
            {
                try
                {
                    var text = StringCipher.Decrypt(File.ReadAllText(folder + ProgramConstants.CONGREGATION_FIELD_SERVICE_REPORTS_NEW_FILENAME), JWSchedulerDataObject.Config.DATA_KEY);
                    congregationFieldServiceReports = JsonConvert.DeserializeObject<List<CongregationFieldServiceReport>>(text);
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLog(ex.ToString());
                }
            }
            return congregationFieldServiceReports;
        }

        /// <summary>
        /// Field service groups for the given folder, with an empty list when the file is absent,
        /// cannot be decrypted or is not valid JSON.
        /// </summary>
        public List<FieldServiceGroup> LoadFieldServiceGroups(string folder)
        {
            var fieldServiceGroups = new List<FieldServiceGroup>();
            if (File.Exists(folder + ProgramConstants.FIELD_SERVICE_GROUPS_NEW_FILENAME))
            {
                try
                {
                    var text = StringCipher.Decrypt(File.ReadAllText(folder + ProgramConstants.FIELD_SERVICE_GROUPS_NEW_FILENAME), JWSchedulerDataObject.Config.DATA_KEY);
                    fieldServiceGroups = JsonConvert.DeserializeObject<List<FieldServiceGroup>>(text);
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLog(ex.ToString());
                }
            }
            return fieldServiceGroups;
        }

        /// <summary>
        /// Other groups are kept in a separate file from field service groups, so each list can
        /// fail to load independently without affecting the other.
        /// </summary>
        public List<OtherGroup> LoadOtherGroups(string folder)
        {
            var otherGroups = new List<OtherGroup>();
            if (File.Exists(folder + ProgramConstants.OTHER_GROUPS_NEW_FILENAME))
            {
                try
                {
                    var text = StringCipher.Decrypt(File.ReadAllText(folder + ProgramConstants.OTHER_GROUPS_NEW_FILENAME), JWSchedulerDataObject.Config.DATA_KEY);
                    otherGroups = JsonConvert.DeserializeObject<List<OtherGroup>>(text);
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLog(ex.ToString());
                }
            }
            return otherGroups;
        }

        /// <summary>
        /// Families for the given folder, decrypted with DATA_KEY, with an empty list on absence or
        /// any error.
        /// </summary>
        public List<Family> LoadFamilies(string folder)
        {
            var families = new List<Family>();
            if (File.Exists(folder + ProgramConstants.FAMILIES_NEW_FILENAME))
            {
                try
                {
                    var text = StringCipher.Decrypt(File.ReadAllText(folder + ProgramConstants.FAMILIES_NEW_FILENAME), JWSchedulerDataObject.Config.DATA_KEY);
                    families = JsonConvert.DeserializeObject<List<Family>>(text);
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLog(ex.ToString());
                }
            }
            return families;
        }

        /// <summary>
        /// Circuits for the given folder. This uses the same fallback as the neighbouring loaders,
        /// so callers never receive null for a missing file.
        /// </summary>
        public List<Circuit> LoadCircuits(string folder)
        {
            var circuits = new List<Circuit>();
            if (File.Exists(folder + ProgramConstants.CIRCUITS_NEW_FILENAME))
            {
                try
                {
                    var text = StringCipher.Decrypt(File.ReadAllText(folder + ProgramConstants.CIRCUITS_NEW_FILENAME), JWSchedulerDataObject.Config.DATA_KEY);
                    circuits = JsonConvert.DeserializeObject<List<Circuit>>(text);
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLog(ex.ToString());
                }
            }
            return circuits;
        }

        /// <summary>
        /// Neighbouring congregations that provide speakers. The import method further down
        /// produces the same element type from a zip package, but this method only reads the local
        /// folder.
        /// </summary>
        public List<PublicSpeakerCongregation> LoadPublicSpeakerCongregations(string folder)
        {
            var publicSpeakerCongregations = new List<PublicSpeakerCongregation>();
            if (File.Exists(folder + ProgramConstants.PUBLIC_SPEAKER_CONGREGATIONS_NEW_FILENAME))
            {
                try
                {
                    var text = StringCipher.Decrypt(File.ReadAllText(folder + ProgramConstants.PUBLIC_SPEAKER_CONGREGATIONS_NEW_FILENAME), JWSchedulerDataObject.Config.DATA_KEY);
                    publicSpeakerCongregations = JsonConvert.DeserializeObject<List<PublicSpeakerCongregation>>(text);
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLog(ex.ToString());
                }
            }
            return publicSpeakerCongregations;
        }

        /// <summary>
        /// Returns List&lt;Person&gt;, the same element type as LoadPersons, but from the public
        /// speakers file. Speakers and congregation members therefore stay in separate lists.
        /// </summary>
        public List<Person> LoadPublicSpeakers(string folder)
        {
            var publicSpeakers = new List<Person>();
            if (File.Exists(folder + ProgramConstants.PUBLIC_SPEAKERS_NEW_FILENAME))
            {
                try
                {
                    var text = StringCipher.Decrypt(File.ReadAllText(folder + ProgramConstants.PUBLIC_SPEAKERS_NEW_FILENAME), JWSchedulerDataObject.Config.DATA_KEY);
                    publicSpeakers = JsonConvert.DeserializeObject<List<Person>>(text);
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLog(ex.ToString());
                }
            }
            return publicSpeakers;
        }

        /// <summary>
        /// Speaker requests for the given folder. A failure is logged and yields an empty list.
        /// </summary>
        public List<PublicSpeakerRequest> LoadPublicSpeakerRequests(string folder)
        {
            var publicSpeakerRequests = new List<PublicSpeakerRequest>();
            if (File.Exists(folder + ProgramConstants.PUBLIC_SPEAKER_REQUESTS_NEW_FILENAME))
            {
                try
                {
                    var text = StringCipher.Decrypt(File.ReadAllText(folder + ProgramConstants.PUBLIC_SPEAKER_REQUESTS_NEW_FILENAME), JWSchedulerDataObject.Config.DATA_KEY);
                    publicSpeakerRequests = JsonConvert.DeserializeObject<List<PublicSpeakerRequest>>(text);
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLog(ex.ToString());
                }
            }
            return publicSpeakerRequests;
        }

        /// <summary>
        /// Meeting attendance records for the given folder, using the same decrypt-then-deserialize
        /// step with DATA_KEY.
        /// </summary>
        public List<MeetingAttendanceRecord> LoadMeetingAttendanceRecords(string folder)
        {
            var meetingAttendanceRecords = new List<MeetingAttendanceRecord>();
            if (File.Exists(folder + ProgramConstants.MEETING_ATTENDANCE_RECORDS_NEW_FILENAME))
            {
                try
                {
                    var text = StringCipher.Decrypt(File.ReadAllText(folder + ProgramConstants.MEETING_ATTENDANCE_RECORDS_NEW_FILENAME), JWSchedulerDataObject.Config.DATA_KEY);
                    meetingAttendanceRecords = JsonConvert.DeserializeObject<List<MeetingAttendanceRecord>>(text);
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLog(ex.ToString());
                }
            }
            return meetingAttendanceRecords;
        }

        /// <summary>
        /// Territory areas. The related types, territories and assignments each load from their own
        /// file, so one corrupt file empties only its own list.
        /// </summary>
        public List<TerritoryArea> LoadTerritoryAreas(string folder)
        {
            var territoryAreas = new List<TerritoryArea>();
            if (File.Exists(folder + ProgramConstants.TERRITORY_AREAS_NEW_FILENAME))
            {
                try
                {
                    var text = StringCipher.Decrypt(File.ReadAllText(folder + ProgramConstants.TERRITORY_AREAS_NEW_FILENAME), JWSchedulerDataObject.Config.DATA_KEY);
                    territoryAreas = JsonConvert.DeserializeObject<List<TerritoryArea>>(text);
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLog(ex.ToString());
                }
            }
            return territoryAreas;
        }

        /// <summary>
        /// Territory types follow the same pattern, and this file name constant also lacks the
        /// "NEW" suffix.
        /// </summary>
        public List<TerritoryType> LoadTerritoryTypes(string folder)
        {
            var territoryTypes = new List<TerritoryType>();
            if (File.Exists(folder + ProgramConstants.TERRITORY_TYPES_FILENAME))
            {
                try
                {
                    var text = StringCipher.Decrypt(File.ReadAllText(folder + ProgramConstants.TERRITORY_TYPES_FILENAME), JWSchedulerDataObject.Config.DATA_KEY);
                    territoryTypes = JsonConvert.DeserializeObject<List<TerritoryType>>(text);
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLog(ex.ToString());
                }
            }
            return territoryTypes;
        }

        /// <summary>
        /// Territories for the given folder. LoadMapsToUpload returns the same element type from a
        /// separate pending-upload file.
        /// </summary>
        public List<Territory> LoadTerritories(string folder)
        {
            var territories = new List<Territory>();
            if (File.Exists(folder + ProgramConstants.TERRITORIES_NEW_FILENAME))
            {
                try
                {
                    var text = StringCipher.Decrypt(File.ReadAllText(folder + ProgramConstants.TERRITORIES_NEW_FILENAME), JWSchedulerDataObject.Config.DATA_KEY);
                    territories = JsonConvert.DeserializeObject<List<Territory>>(text);
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLog(ex.ToString());
                }
            }
            return territories;
        }

        /// <summary>
        /// Territory assignments for the given folder, with an empty list on absence or failure.
        /// </summary>
        public List<TerritoryAssignment> LoadTerritoryAssignments(string folder)
        {
            var territoryAssignments = new List<TerritoryAssignment>();
            if (File.Exists(folder + ProgramConstants.TERRITORY_ASSIGNMENTS_NEW_FILENAME))
            {
                try
                {
                    var text = StringCipher.Decrypt(File.ReadAllText(folder + ProgramConstants.TERRITORY_ASSIGNMENTS_NEW_FILENAME), JWSchedulerDataObject.Config.DATA_KEY);
                    territoryAssignments = JsonConvert.DeserializeObject<List<TerritoryAssignment>>(text);
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLog(ex.ToString());
                }
            }
            return territoryAssignments;
        }

        /// <summary>
        /// Literature items kept for a congregation. Unlike LoadInbuiltLiteratureItems, this method
        /// neither sets Inbuilt nor calls UpdateCategory.
        /// </summary>
        public List<LiteratureItem> LoadLiteratureItems(string folder)
        {
            var literatureItems = new List<LiteratureItem>();
            if (File.Exists(folder + ProgramConstants.LITERATURE_ITEMS_FILENAME))
            {
                try
                {
                    var text = StringCipher.Decrypt(File.ReadAllText(folder + ProgramConstants.LITERATURE_ITEMS_FILENAME), JWSchedulerDataObject.Config.DATA_KEY);
                    literatureItems = JsonConvert.DeserializeObject<List<LiteratureItem>>(text);
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLog(ex.ToString());
                }
            }
            return literatureItems;
        }

        /// <summary>
        /// Literature requests for the given folder, read from the encrypted JSON file.
        /// </summary>
        public List<LiteratureRequest> LoadLiteratureRequests(string folder)
        {
            var literatureRequests = new List<LiteratureRequest>();
            if (File.Exists(folder + ProgramConstants.LITERATURE_REQUESTS_FILENAME))
            {
                try
                {
                    var text = StringCipher.Decrypt(File.ReadAllText(folder + ProgramConstants.LITERATURE_REQUESTS_FILENAME), JWSchedulerDataObject.Config.DATA_KEY);
                    literatureRequests = JsonConvert.DeserializeObject<List<LiteratureRequest>>(text);
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLog(ex.ToString());
                }
            }
            return literatureRequests;
        }

        /// <summary>
        /// Congregation members, returned as Person objects from the members file, with an empty
        /// list when it cannot be read.
        /// </summary>
        public List<Person> LoadPersons(string folder)
        {
            var persons = new List<Person>();
            if (File.Exists(folder + ProgramConstants.MEMBERS_NEW_FILENAME))
            {
                try
                {
                    var text = StringCipher.Decrypt(File.ReadAllText(folder + ProgramConstants.MEMBERS_NEW_FILENAME), JWSchedulerDataObject.Config.DATA_KEY);
                    persons = JsonConvert.DeserializeObject<List<Person>>(text);
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLog(ex.ToString());
                }
            }
            return persons;
        }

        /// <summary>
        /// Unavailable periods for the given folder. Any exception is logged, and the empty list is
        /// returned.
        /// </summary>
        public List<UnavailablePeriod> LoadUnavailablePeriods(string folder)
        {
            var unavailablePeriods = new List<UnavailablePeriod>();
            if (File.Exists(folder + ProgramConstants.UNAVAILABLE_PERIODS_NEW_FILENAME))
            {
                try
                {
                    var text = StringCipher.Decrypt(File.ReadAllText(folder + ProgramConstants.UNAVAILABLE_PERIODS_NEW_FILENAME), JWSchedulerDataObject.Config.DATA_KEY);
                    unavailablePeriods = JsonConvert.DeserializeObject<List<UnavailablePeriod>>(text);
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLog(ex.ToString());
                }
            }
            return unavailablePeriods;
        }

        /// <summary>
        /// Emergency contacts for the given folder, decrypted with DATA_KEY.
        /// </summary>
        public List<EmergencyContact> LoadEmergencyContacts(string folder)
        {
            var emergencyContacts = new List<EmergencyContact>();
            if (File.Exists(folder + ProgramConstants.EMERGENCY_CONTACTS_NEW_FILENAME))
            {
                try
                {
                    var text = StringCipher.Decrypt(File.ReadAllText(folder + ProgramConstants.EMERGENCY_CONTACTS_NEW_FILENAME), JWSchedulerDataObject.Config.DATA_KEY);
                    emergencyContacts = JsonConvert.DeserializeObject<List<EmergencyContact>>(text);
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLog(ex.ToString());
                }
            }
            return emergencyContacts;
        }

        /// <summary>
        /// Publisher reports for the given folder. ImportJWSchedulerPerson can also produce this
        /// type from a transfer package, but it reads with a different key.
        /// </summary>
        public List<PublisherReport> LoadPublisherReports(string folder)
        {
            var reports = new List<PublisherReport>();
            if (File.Exists(folder + ProgramConstants.PUBLISHER_REPORTS_NEW_FILENAME))
            {
                try
                {
                    var text = StringCipher.Decrypt(File.ReadAllText(folder + ProgramConstants.PUBLISHER_REPORTS_NEW_FILENAME), JWSchedulerDataObject.Config.DATA_KEY);
                    reports = JsonConvert.DeserializeObject<List<PublisherReport>>(text);
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLog(ex.ToString());
                }
            }
            return reports;
        }

        /// <summary>
        /// CLM schedules for the given folder. LoadCLMAssignments reads the matching assignment
        /// records from a separate file.
        /// </summary>
        public List<CLMSchedule> LoadCLMSchedules(string folder)
        {
            var schedules = new List<CLMSchedule>();
            if (File.Exists(folder + ProgramConstants.CLM_SCHEDULES_NEW_FILENAME))
            {
                try
                {
                    var text = StringCipher.Decrypt(File.ReadAllText(folder + ProgramConstants.CLM_SCHEDULES_NEW_FILENAME), JWSchedulerDataObject.Config.DATA_KEY);
                    schedules = JsonConvert.DeserializeObject<List<CLMSchedule>>(text);
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLog(ex.ToString());
                }
            }
            return schedules;
        }

        /// <summary>
        /// CLM assignments, stored separately from general assignments, which LoadAssignments
        /// reads.
        /// </summary>
        public List<CLMAssignment> LoadCLMAssignments(string folder)
        {
            var assignments = new List<CLMAssignment>();
            if (File.Exists(folder + ProgramConstants.CLM_ASSIGNMENTS_NEW_FILENAME))
            {
                try
                {
                    var text = StringCipher.Decrypt(File.ReadAllText(folder + ProgramConstants.CLM_ASSIGNMENTS_NEW_FILENAME), JWSchedulerDataObject.Config.DATA_KEY);
                    assignments = JsonConvert.DeserializeObject<List<CLMAssignment>>(text);
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLog(ex.ToString());
                }
            }
            return assignments;
        }

        /// <summary>
        /// General assignments for the given folder, with an empty list on absence or failure.
        /// </summary>
        public List<Assignment> LoadAssignments(string folder)
        {
            var assignments = new List<Assignment>();
            if (File.Exists(folder + ProgramConstants.ASSIGNMENTS_NEW_FILENAME))
            {
                try
                {
                    var text = StringCipher.Decrypt(File.ReadAllText(folder + ProgramConstants.ASSIGNMENTS_NEW_FILENAME), JWSchedulerDataObject.Config.DATA_KEY);
                    assignments = JsonConvert.DeserializeObject<List<Assignment>>(text);
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLog(ex.ToString());
                }
            }
            return assignments;
        }

        /// <summary>
        /// Duties for the given folder, read with the same encrypted JSON pattern.
        /// </summary>
        public List<Duty> LoadDuties(string folder)
        {
            var duties = new List<Duty>();
            if (File.Exists(folder + ProgramConstants.DUTIES_NEW_FILENAME))
            {
                try
                {
                    var text = StringCipher.Decrypt(File.ReadAllText(folder + ProgramConstants.DUTIES_NEW_FILENAME), JWSchedulerDataObject.Config.DATA_KEY);
                    duties = JsonConvert.DeserializeObject<List<Duty>>(text);
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLog(ex.ToString());
                }
            }
            return duties;
        }

        /// <summary>
        /// Field service locations. Meetings and templates for field service each have their own
        /// file and their own loader below.
        /// </summary>
        public List<FieldServiceLocation> LoadFieldServiceLocations(string folder)
        {
            var fieldServiceLocations = new List<FieldServiceLocation>();
            if (File.Exists(folder + ProgramConstants.FIELD_SERVICE_LOCATIONS_NEW_FILENAME))
            {
                try
                {
                    var text = StringCipher.Decrypt(File.ReadAllText(folder + ProgramConstants.FIELD_SERVICE_LOCATIONS_NEW_FILENAME), JWSchedulerDataObject.Config.DATA_KEY);
                    fieldServiceLocations = JsonConvert.DeserializeObject<List<FieldServiceLocation>>(text);
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLog(ex.ToString());
                }
            }
            return fieldServiceLocations;
        }

        /// <summary>
        /// Field service meetings for the given folder.
        /// </summary>
        public List<FieldServiceMeeting> LoadFieldServiceMeetings(string folder)
        {
            var fieldServiceMeetings = new List<FieldServiceMeeting>();
            if (File.Exists(folder + ProgramConstants.FIELD_SERVICE_MEETINGS_NEW_FILENAME))
            {
                try
                {
                    var text = StringCipher.Decrypt(File.ReadAllText(folder + ProgramConstants.FIELD_SERVICE_MEETINGS_NEW_FILENAME), JWSchedulerDataObject.Config.DATA_KEY);
                    fieldServiceMeetings = JsonConvert.DeserializeObject<List<FieldServiceMeeting>>(text);
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLog(ex.ToString());
                }
            }
            return fieldServiceMeetings;
        }

        /// <summary>
        /// Field service templates for the given folder. These are unrelated to the document
        /// templates that LoadTemplates scans on disk.
        /// </summary>
        public List<FieldServiceTemplate> LoadFieldServiceTemplates(string folder)
        {
            var fieldServiceTemplates = new List<FieldServiceTemplate>();
            if (File.Exists(folder + ProgramConstants.FIELD_SERVICE_TEMPLATES_NEW_FILENAME))
            {
                try
                {
                    var text = StringCipher.Decrypt(File.ReadAllText(folder + ProgramConstants.FIELD_SERVICE_TEMPLATES_NEW_FILENAME), JWSchedulerDataObject.Config.DATA_KEY);
                    fieldServiceTemplates = JsonConvert.DeserializeObject<List<FieldServiceTemplate>>(text);
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLog(ex.ToString());
                }
            }
            return fieldServiceTemplates;
        }

        /// <summary>
        /// Public witnessing locations. Reservations are read separately by the next method, so
        /// either list can come back empty on its own.
        /// </summary>
        public List<PublicWitnessingLocation> LoadPublicWitnessingLocations(string folder)
        {
            var publicWitnessingLocations = new List<PublicWitnessingLocation>();
            if (File.Exists(folder + ProgramConstants.PUBLIC_WITNESSING_LOCATIONS_FILENAME))
            {
                try
                {
                    var text = StringCipher.Decrypt(File.ReadAllText(folder + ProgramConstants.PUBLIC_WITNESSING_LOCATIONS_FILENAME), JWSchedulerDataObject.Config.DATA_KEY);
                    publicWitnessingLocations = JsonConvert.DeserializeObject<List<PublicWitnessingLocation>>(text);
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLog(ex.ToString());
                }
            }
            return publicWitnessingLocations;
        }

        /// <summary>
        /// Public witnessing reservations for the given folder.
        /// </summary>
        public List<PublicWitnessingReservation> LoadPublicWitnessingReservations(string folder)
        {
            var publicWitnessingReservations = new List<PublicWitnessingReservation>();
            if (File.Exists(folder + ProgramConstants.PUBLIC_WITNESSING_RESERVATIONS_FILENAME))
            {
                try
                {
                    var text = StringCipher.Decrypt(File.ReadAllText(folder + ProgramConstants.PUBLIC_WITNESSING_RESERVATIONS_FILENAME), JWSchedulerDataObject.Config.DATA_KEY);
                    publicWitnessingReservations = JsonConvert.DeserializeObject<List<PublicWitnessingReservation>>(text);
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLog(ex.ToString());
                }
            }
            return publicWitnessingReservations;
        }

        /// <summary>
        /// Maintenance tasks. Their categories live in a separate file loaded just below.
        /// </summary>
        public List<MaintenanceTask> LoadMaintenanceTasks(string folder)
        {
            var maintenanceTasks = new List<MaintenanceTask>();
            if (File.Exists(folder + ProgramConstants.MAINTENANCE_TASKS_FILENAME))
            {
                try
                {
                    var text = StringCipher.Decrypt(File.ReadAllText(folder + ProgramConstants.MAINTENANCE_TASKS_FILENAME), JWSchedulerDataObject.Config.DATA_KEY);
                    maintenanceTasks = JsonConvert.DeserializeObject<List<MaintenanceTask>>(text);
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLog(ex.ToString());
                }
            }
            return maintenanceTasks;
        }

        /// <summary>
        /// Maintenance task categories for the given folder.
        /// </summary>
        public List<MaintenanceTaskCategory> LoadMaintenanceTaskCategories(string folder)
        {
            var maintenanceTaskCategories = new List<MaintenanceTaskCategory>();
            if (File.Exists(folder + ProgramConstants.MAINTENANCE_TASK_CATEGORIES_FILENAME))
            {
                try
                {
                    var text = StringCipher.Decrypt(File.ReadAllText(folder + ProgramConstants.MAINTENANCE_TASK_CATEGORIES_FILENAME), JWSchedulerDataObject.Config.DATA_KEY);
                    maintenanceTaskCategories = JsonConvert.DeserializeObject<List<MaintenanceTaskCategory>>(text);
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLog(ex.ToString());
                }
            }
            return maintenanceTaskCategories;
        }

        /// <summary>
        /// Visit activities for the given folder, decrypted and deserialized with the same fallback
        /// to an empty list.
        /// </summary>
        public List<COVisitActivity> LoadCOVisitActivities(string folder)
        {
            var coVisitActivities = new List<COVisitActivity>();
            if (File.Exists(folder + ProgramConstants.CO_VISIT_ACTIVITIES_NEW_FILENAME))
            {
                try
                {
                    var text = StringCipher.Decrypt(File.ReadAllText(folder + ProgramConstants.CO_VISIT_ACTIVITIES_NEW_FILENAME), JWSchedulerDataObject.Config.DATA_KEY);
                    coVisitActivities = JsonConvert.DeserializeObject<List<COVisitActivity>>(text);
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLog(ex.ToString());
                }
            }
            return coVisitActivities;
        }

        /// <summary>
        /// Devices for the given folder, with an empty list on absence or any error.
        /// </summary>
        public List<Device> LoadDevices(string folder)
        {
            var devices = new List<Device>();
            if (File.Exists(folder + ProgramConstants.DEVICES_NEW_FILENAME))
            {
                try
                {
                    var text = StringCipher.Decrypt(File.ReadAllText(folder + ProgramConstants.DEVICES_NEW_FILENAME), JWSchedulerDataObject.Config.DATA_KEY);
                    devices = JsonConvert.DeserializeObject<List<Device>>(text);
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLog(ex.ToString());
                }
            }
            return devices;
        }

        /// <summary>
        /// Builds the default email templates for a language from text files on disk. It falls back
        /// to the "E" folder when the language has none. Any exception, including a bad file name,
        /// discards all templates and returns an empty list.
        /// </summary>
        public List<EmailTemplate> LoadDefaultEmailTemplates(string languageCode)
        {
            try
            {
                var templates = new List<EmailTemplate>();

                IEnumerable<string> filePaths;
                // Only the language folder's existence decides between it and the "E" fallback. If
                // the fallback folder is also missing, enumeration throws, and the catch yields an
                // empty list.
                if (Directory.Exists(ProgramConstants.PROGRAM_DATA_FOLDER + languageCode + "/DefaultEmailTemplates"))
                {
                    filePaths = Directory.EnumerateFiles(ProgramConstants.PROGRAM_DATA_FOLDER + languageCode + "/DefaultEmailTemplates/", "*.txt");
                }
                else
                {
                    filePaths = Directory.EnumerateFiles(ProgramConstants.PROGRAM_DATA_FOLDER + "E/DefaultEmailTemplates/", "*.txt");
                }
                foreach (var filePath in filePaths)
                {
                    // File names follow id_name. For example, "3_Reminder.txt" gives ID 3, with
                    // Name and Subject both "Reminder". With "3_Weekly_Reminder.txt", only
                    // "Weekly" is kept, because the name is the second underscore part.
                    var array = Path.GetFileNameWithoutExtension(filePath).Split('_');
                    // Files without an underscore are skipped quietly. They never reach the
                    // integer parse.
                    if (array.Length > 1)
                    {
                        // int.Parse throws on a non-numeric prefix such as "A_Reminder.txt". That
                        // abandons the whole list, not just this file, because the list is
                        // discarded in the catch path.
                        int id = int.Parse(array[0]);
                        var name = array[1];
                        // Read explicitly as UTF-8, so the message text is decoded the same way
                        // whatever the system's default code page is.
                        var message = File.ReadAllText(filePath, Encoding.UTF8);
                        templates.Add(new EmailTemplate()
                        {
                            ID = id,
                            Name = name,
                            Subject = name,
                            Message = message
                        });
                    }
                }

                return templates;
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(ex.ToString());
            }
            // Reached only after an exception. Templates added before the failure are not
            // returned.
            return new List<EmailTemplate>();
        }

        /// <summary>
        /// Custom email templates saved per congregation folder, decrypted with DATA_KEY. They are
        /// returned separately, so callers choose how to combine them with the defaults.
        /// </summary>
        public List<EmailTemplate> LoadCustomEmailTemplates(string folder)
        {
            var templates = new List<EmailTemplate>();
            if (File.Exists(folder + ProgramConstants.EMAIL_TEMPLATES_NEW_FILENAME))
            {
                try
                {
                    var text = StringCipher.Decrypt(File.ReadAllText(folder + ProgramConstants.EMAIL_TEMPLATES_NEW_FILENAME), JWSchedulerDataObject.Config.DATA_KEY);
                    templates = JsonConvert.DeserializeObject<List<EmailTemplate>>(text);
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLog(ex.ToString());
                }
            }
            return templates;
        }

        /// <summary>
        /// Custom tasks for the given folder, with an empty list on absence or failure.
        /// </summary>
        public List<CustomTask> LoadCustomTasks(string folder)
        {
            var tasks = new List<CustomTask>();
            if (File.Exists(folder + ProgramConstants.CUSTOM_TASKS_FILENAME))
            {
                try
                {
                    var text = StringCipher.Decrypt(File.ReadAllText(folder + ProgramConstants.CUSTOM_TASKS_FILENAME), JWSchedulerDataObject.Config.DATA_KEY);
                    tasks = JsonConvert.DeserializeObject<List<CustomTask>>(text);
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLog(ex.ToString());
                }
            }
            return tasks;
        }

        /// <summary>
        /// Shared data queued for sending, read from the folder's encrypted file. A decrypt or
        /// parse error gives an empty queue.
        /// </summary>
        public List<SharedData> LoadSharedDataToSend(string folder)
        {
            var sharedData = new List<SharedData>();
            if (File.Exists(folder + ProgramConstants.SHARED_DATA_TO_SEND_FILENAME))
            {
                try
                {
                    var text = StringCipher.Decrypt(File.ReadAllText(folder + ProgramConstants.SHARED_DATA_TO_SEND_FILENAME), JWSchedulerDataObject.Config.DATA_KEY);
                    sharedData = JsonConvert.DeserializeObject<List<SharedData>>(text);
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLog(ex.ToString());
                }
            }
            return sharedData;
        }

        /// <summary>
        /// App data entries for the given folder, using the same encrypted JSON pattern.
        /// </summary>
        public List<AppData> LoadAppData(string folder)
        {
            var appData = new List<AppData>();
            if (File.Exists(folder + ProgramConstants.APP_DATA_FILENAME))
            {
                try
                {
                    var text = StringCipher.Decrypt(File.ReadAllText(folder + ProgramConstants.APP_DATA_FILENAME), JWSchedulerDataObject.Config.DATA_KEY);
                    appData = JsonConvert.DeserializeObject<List<AppData>>(text);
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLog(ex.ToString());
                }
            }
            return appData;
        }

        /// <summary>
        /// Territories waiting for map upload. The deserialized list is returned from inside the
        /// try block, and a new empty list stands in for a missing or unreadable file.
        /// </summary>
        public List<Territory> LoadMapsToUpload(string folder)
        {
            if (File.Exists(folder + ProgramConstants.MAPS_TO_UPLOAD_FILENAME))
            {
                try
                {
                    var text = StringCipher.Decrypt(File.ReadAllText(folder + ProgramConstants.MAPS_TO_UPLOAD_FILENAME), JWSchedulerDataObject.Config.DATA_KEY);
                    var mapsToUpload = JsonConvert.DeserializeObject<List<Territory>>(text);
                    return mapsToUpload;
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLog(ex.ToString());
                }
            }
            return new List<Territory>();
        }

        /// <summary>
        /// Identifiers of maps waiting for deletion, stored as plain strings in an encrypted JSON
        /// array.
        /// </summary>
        public List<string> LoadMapsToDelete(string folder)
        {
            if (File.Exists(folder + ProgramConstants.MAPS_TO_DELETE_FILENAME))
            {
                try
                {
                    var text = StringCipher.Decrypt(File.ReadAllText(folder + ProgramConstants.MAPS_TO_DELETE_FILENAME), JWSchedulerDataObject.Config.DATA_KEY);
                    var mapsToDelete = JsonConvert.DeserializeObject<List<string>>(text);
                    return mapsToDelete;
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLog(ex.ToString());
                }
            }
            return new List<string>();
        }

        /// <summary>
        /// Loads the Config that holds every key the other loaders use. It returns null rather than
        /// a default object, so callers must check for null before using it.
        /// </summary>
        public Config LoadConfig()
        {
            if (File.Exists(ProgramConstants.CONFIG_FILE))
            {
                try
                {
                    // The decryption key is ProgramConstants.CONFIG followed by the machine-level
                    // environment variable "JWS". When that variable is unset, the call returns
                    // null, and string concatenation then leaves only the constant as the key.
                    var text = StringCipher.Decrypt(File.ReadAllText(ProgramConstants.CONFIG_FILE), ProgramConstants.CONFIG + Environment.GetEnvironmentVariable("JWS", EnvironmentVariableTarget.Machine));
                    var config = JsonConvert.DeserializeObject<Config>(text);
                    return config;
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLog(ex.ToString());
                }
            }
            // Covers both a missing file and any failure. With a null Config, every DATA_KEY
            // loader above falls back to its empty or default value.
            return null;
        }

        /// <summary>
        /// Reads a zip package carrying neighbouring congregations and their speakers. The message
        /// is an empty string on success, with both lists filled. On failure the message explains
        /// why, and both lists are null.
        /// </summary>
        public (string message, List<PublicSpeakerCongregation> publicSpeakerCongregations, List<Person> publicSpeakers) ImportNeighborCongregationsAndPublicSpeakers(string filename, JWSchedulerDataObject jWSchedulerDataObject)
        {
            if (File.Exists(filename))
            {
                try
                {
                    using (Ionic.Zip.ZipFile zip = Ionic.Zip.ZipFile.Read(filename))
                    {
                        // The package is accepted only if some entry name contains the
                        // congregations export file name, which is a substring test rather than an
                        // exact match. Otherwise nothing is extracted.
                        if (zip.Any(x => x.FileName.Contains(ProgramConstants.EXPORT_PUBLIC_SPEAKER_CONGREGATIONS_FILENAME)))
                        {
                            // Clearing first ensures the files read below come from this package,
                            // not from an earlier extraction left behind.
                            FileWriter.ClearUpdatesFolder();
                            // The zip password is the value HelperMethods.GetStringSha256Hash
                            // returns for Config.ZIP_KEY. It must be set before ExtractAll is
                            // called.
                            zip.Password = HelperMethods.GetStringSha256Hash(JWSchedulerDataObject.Config.ZIP_KEY);
                            zip.ExtractAll(ProgramConstants.UPDATES_FOLDER);

                            // Both extracted files are decrypted with
                            // PUBLIC_SPEAKERS_TRANSFER_KEY, which is different from the DATA_KEY
                            // used for the local congregation files.
                            var text = StringCipher.Decrypt(File.ReadAllText(ProgramConstants.UPDATES_FOLDER + ProgramConstants.EXPORT_PUBLIC_SPEAKER_CONGREGATIONS_FILENAME), JWSchedulerDataObject.Config.PUBLIC_SPEAKERS_TRANSFER_KEY);
                            var publicSpeakerCongregations = JsonConvert.DeserializeObject<List<PublicSpeakerCongregation>>(text);

                            // The speakers file is read without an existence check. If it is
                            // absent, the exception path returns its text, and the second clear is
                            // skipped until the next import clears the folder first.
                            text = StringCipher.Decrypt(File.ReadAllText(ProgramConstants.UPDATES_FOLDER + ProgramConstants.EXPORT_PUBLIC_SPEAKERS_FILENAME), JWSchedulerDataObject.Config.PUBLIC_SPEAKERS_TRANSFER_KEY);
                            var publicSpeakers = JsonConvert.DeserializeObject<List<Person>>(text);

                            FileWriter.ClearUpdatesFolder();

                            return ("", publicSpeakerCongregations, publicSpeakers);
                        }
                        // The failure text comes from the ProgramUI of the data object passed as a
                        // parameter, while all keys come from the instance field.
                        return (jWSchedulerDataObject.ProgramUI.FileInvalidOrCorrupted, null, null);
                    }
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLog(ex.ToString());
                    // On failure, the caller receives the full exception text, including the stack
                    // trace, not just the exception message.
                    return (ex.ToString(), null, null);
                }
            }
            return ("File does not exist.", null, null);
        }

        /// <summary>
        /// Reads a zip package of transferred members and their publisher reports. It returns an
        /// empty message with two lists on success, or a message with both lists null on failure.
        /// </summary>
        public (string message, List<Person> congregationMembers, List<PublisherReport> publisherReports) ImportJWSchedulerPerson(string filename, JWSchedulerDataObject jWSchedulerDataObject)
        {
            if (File.Exists(filename))
            {
                try
                {
                    using (Ionic.Zip.ZipFile zip = Ionic.Zip.ZipFile.Read(filename))
                    {
                        // Only the members file marks a valid package. A package with publisher
                        // reports alone is rejected as invalid.
                        if (zip.Any(x => x.FileName.Contains(ProgramConstants.TRANSFER_MEMBER_FILENAME)))
                        {
                            FileWriter.ClearUpdatesFolder();
                            zip.Password = HelperMethods.GetStringSha256Hash(JWSchedulerDataObject.Config.ZIP_KEY);
                            zip.ExtractAll(ProgramConstants.UPDATES_FOLDER);

                            var congregationMembers = new List<Person>();
                            var publisherReports = new List<PublisherReport>();
                            // These settings use IgnoreJsonAttributesResolver and apply only to
                            // the members. The reports below are deserialized with default
                            // settings.
                            var jsonSettings = new JsonSerializerSettings()
                            {
                                ContractResolver = new IgnoreJsonAttributesResolver()
                            };
                            // Each extracted file is optional after the marker check. A missing
                            // file leaves its list empty rather than failing the import.
                            if (File.Exists(ProgramConstants.UPDATES_FOLDER + ProgramConstants.TRANSFER_MEMBER_FILENAME))
                            {
                                // Decrypted with PERSONS_TRANSFER_KEY, a key separate from both
                                // DATA_KEY and the public speaker transfer key.
                                var text = StringCipher.Decrypt(File.ReadAllText(ProgramConstants.UPDATES_FOLDER + ProgramConstants.TRANSFER_MEMBER_FILENAME), JWSchedulerDataObject.Config.PERSONS_TRANSFER_KEY);
                                congregationMembers = JsonConvert.DeserializeObject<List<Person>>(text, jsonSettings);
                            }
                            if (File.Exists(ProgramConstants.UPDATES_FOLDER + ProgramConstants.TRANSFER_PUBLISHER_REPORTS_FILENAME))
                            {
                                var text = StringCipher.Decrypt(File.ReadAllText(ProgramConstants.UPDATES_FOLDER + ProgramConstants.TRANSFER_PUBLISHER_REPORTS_FILENAME), JWSchedulerDataObject.Config.PERSONS_TRANSFER_KEY);
                                publisherReports = JsonConvert.DeserializeObject<List<PublisherReport>>(text);
                            }

                            // The folder is cleared only on success. On an exception the extracted
                            // files remain until the next import clears it again before
                            // extracting.
                            FileWriter.ClearUpdatesFolder();
                            return ("", congregationMembers, publisherReports);
                        }
                        return (jWSchedulerDataObject.ProgramUI.FileInvalidOrCorrupted, null, null);
                    }
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLog(ex.ToString());
                    return (ex.ToString(), null, null);
                }
            }
            return ("File does not exist.", null, null);
        }

        /// <summary>
        /// Returns the text of the new version overview file, or an empty string when it is absent
        /// or unreadable.
        /// </summary>
        public string LoadVersionOverview()
        {
            if (File.Exists(ProgramConstants.NEW_VERSION_OVERVIEW_FILE))
            {
                try
                {
                    return File.ReadAllText(ProgramConstants.NEW_VERSION_OVERVIEW_FILE);
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLog(ex.ToString());
                }
            }
            return "";
        }

        /// <summary>
        /// Same behaviour as LoadVersionOverview, reading the important-information file instead.
        /// </summary>
        public string LoadVersionImportantInformation()
        {
            if (File.Exists(ProgramConstants.NEW_VERSION_IMPORTANT_INFORMATION_FILE))
            {
                try
                {
                    return File.ReadAllText(ProgramConstants.NEW_VERSION_IMPORTANT_INFORMATION_FILE);
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLog(ex.ToString());
                }
            }
            return "";
        }

        /// <summary>
        /// Same behaviour as the two methods above, for the version information file.
        /// </summary>
        public string LoadVersionInformation()
        {
            if (File.Exists(ProgramConstants.NEW_VERSION_INFORMATION_FILE))
            {
                try
                {
                    return File.ReadAllText(ProgramConstants.NEW_VERSION_INFORMATION_FILE);
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLog(ex.ToString());
                }
            }
            return "";
        }

        /// <summary>
        /// Lists files found directly in BACKUP_FOLDER, without looking into subfolders. Each entry
        /// pairs the full path with the name minus its extension. A missing folder or a listing
        /// error gives an empty list.
        /// </summary>
        public List<AutomaticBackup> LoadAutomaticBackups()
        {
            var automaticBackups = new List<AutomaticBackup>();
            try
            {
                if (Directory.Exists(ProgramConstants.BACKUP_FOLDER))
                {
                    //Directory
                    DirectoryInfo dir = new DirectoryInfo(ProgramConstants.BACKUP_FOLDER);

                    // Files
                    foreach (FileInfo f in dir.GetFiles())
                    {
                        // FileName drops only the last extension, so "backup.zip" becomes
                        // "backup". A name such as "data.tar.gz" keeps ".tar".
                        automaticBackups.Add(new AutomaticBackup()
                        {
                            FilePath = f.FullName,
                            FileName = Path.GetFileNameWithoutExtension(f.Name)
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(ex.ToString());
            }
            // Reverses whatever order GetFiles produced. This runs after the catch as well, so a
            // partial list is also reversed.
            automaticBackups.Reverse();
            return automaticBackups;
        }
    }
}
