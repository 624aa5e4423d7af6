/*
 * Supports setting up a congregation's data. It can build a new Congregation object, fill the
 * shared data object with a generated sample, replace the data folder with a password-protected
 * backup archive, or import persons and publisher reports from exported XML files or a CSV file.
 * All of this goes through the one JWSchedulerDataObject passed to the constructor. That object
 * supplies the configuration key, the current congregation, new IDs and PINs, progress reporting
 * and storage. An archive restore reports problems in modal error dialogs and returns false. The
 * two imports catch exceptions from their work and add the exception text to the text log they
 * return.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using JW_Scheduler.Helpers;
using Microsoft.Win32;
using Ionic.Zip;
using JW_Scheduler.DataConnection;
using JW_Scheduler.Models;
using MicroMvvm;
using JW_Scheduler.Views.OtherViews;
using JW_Scheduler.UI_Objects;
using System.Windows;

namespace JW_Scheduler.ViewModels
{
    class GettingStartedViewModel : ObservableObject
    {
        /// <summary>
        /// The imports read Congregation.ID from this object for every record. With no congregation
        /// set, they stop at the first record, and the exception text is added to the log.
        /// </summary>
        private readonly JWSchedulerDataObject JWSchedulerDataObject;

        #region Constructor.
        // Constructor
        public GettingStartedViewModel(JWSchedulerDataObject jwSchedulerDataObject)
        {
            JWSchedulerDataObject = jwSchedulerDataObject;            
        }
        #endregion

        #region Public Functions

        /// <summary>
        /// This only builds the object; nothing here stores it in the data object. LanguageCode
        /// always starts as "E", and Sample mirrors the flag, which is false by default.
        /// </summary>
        public Congregation CreateNewCongregation(string congregationID, bool sample=false)
        {         
            Congregation congregation = new Congregation()
            {
                ID = congregationID,
                Sample = sample,
                LanguageCode = "E"
            };

            return congregation;
        }

        /// <summary>
        /// The generator runs on a thread pool thread, so the caller's thread stays free while
        /// sample data is written into the shared data object. The result is true whenever the
        /// generator finishes; if it throws, the exception is rethrown at the await and is not
        /// turned into false.
        /// </summary>
        public async Task<bool> CreateNewSampleCongregation()
        {
            SampleCongregationGenerator sampleCongregationGenerator = new SampleCongregationGenerator();
            
            await Task<bool>.Run(() => sampleCongregationGenerator.ProcessSampleCongregation(JWSchedulerDataObject));

            return true;
        }

        /// <summary>
        /// Replaces the whole data folder with the contents of a backup archive. Returns false when
        /// the archive is rejected or anything throws, after showing an error dialog. With
        /// checkOnly the archive is only checked, and nothing is deleted or extracted.
        /// </summary>
        public bool OpenCongregationFromFile(string fileName, bool checkOnly = false)
        {
            try
            {
                // The using block disposes the archive on every path out of it, including the
                // early returns and exceptions. A missing or unreadable file throws here and ends
                // in the large error dialog.
                using (ZipFile zip1 = ZipFile.Read(fileName))
                {
                    // Make sure this is the correct file to read
                    if (zip1.Any(x => x.FileName.Equals(ProgramConstants.CONGREGATION_FILENAME) || x.FileName.Equals(ProgramConstants.CONGREGATION_NEW_FILENAME))
                        && EntriesStayInFolder(zip1, ProgramConstants.MY_DATA_FOLDER))
                    {
                        // The name and folder checks above need no password because entry names
                        // can be read without it. The password is derived from the configured
                        // ZIP_KEY by GetStringSha256Hash, so archives must have been written with
                        // the same derived value to pass the read-all loop.
                        zip1.Password = HelperMethods.GetStringSha256Hash(JWSchedulerDataObject.Config.ZIP_KEY);

                        // Every entry is read in full first, so a wrong key or a damaged entry
                        // throws before any existing data is touched.
                        foreach (ZipEntry entry in zip1.Entries)
                        {
                            // Directory entries carry no data, so only file entries are test-read.
                            if (!entry.IsDirectory)
                            {
                                // Writing to Stream.Null throws the decrypted bytes away, so this
                                // pass costs a full read but leaves nothing on disk.
                                entry.Extract(Stream.Null);
                            }
                        }

                        if (checkOnly)
                        {
                            // Returning here leaves the data folder untouched, which lets a caller
                            // test an archive before restoring it.
                            return true;
                        }
                        // Delete my folder
                        System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(ProgramConstants.MY_DATA_FOLDER);

                        // Only the top-level files are removed here; the loop below removes
                        // everything nested.
                        foreach (FileInfo file in di.GetFiles())
                        {
                            file.Delete();
                        }
                        foreach (DirectoryInfo dir in di.GetDirectories())
                        {
                            // Passing true deletes each subfolder together with all its contents.
                            dir.Delete(true);
                        }

                        // If writing fails part way, the folder is already empty and ends up
                        // partly filled; the catch below only reports the error.
                        zip1.ExtractAll(ProgramConstants.MY_DATA_FOLDER);

                        // The data folder now holds the archive's contents, with nothing left from
                        // before.
                        return true;
                    }
                    else
                    {
                        // This branch is reached when neither congregation file name is in the
                        // archive or an entry would land outside the data folder. Invoke runs the
                        // dialog on the UI thread and waits, and ShowDialog is modal, so false is
                        // returned only after the user closes the message.
                        Application.Current.Dispatcher.Invoke((Action)(() =>
                        {
                            CustomErrorView CustomErrorView = new CustomErrorView(JWSchedulerDataObject.ProgramUI.FileNotValidCongregation)
                            {
                                Owner = Application.Current.MainWindow,
                                DataContext = this
                            };
                            CustomErrorView.ShowDialog();

                        }));
                        return false;
                    }
                }
            }
            catch (Exception EX)
            {
                // A wrong password, a damaged entry, an unreadable archive or a failed delete all
                // end here. The full exception text is shown, and again false is returned only
                // after the dialog is closed.
                Application.Current.Dispatcher.Invoke((Action)(() =>
                {
                    CustomErrorLargeView CustomErrorView = new CustomErrorLargeView(EX.ToString())
                    {
                        Owner = Application.Current.MainWindow,
                        DataContext = this
                    };
                    CustomErrorView.ShowDialog();

                }));
                return false;
            }

        }

        /// <summary>
        /// Checks every entry's resolved target path against the data folder before anything is
        /// extracted or deleted. The comparison ignores case, and one bad entry rejects the whole
        /// archive.
        /// </summary>
        private static bool EntriesStayInFolder(ZipFile zip, string folder)
        {
            // The folder is trimmed and then given exactly one separator. Without the separator, a
            // target such as C:\App\DataOld\x would pass a prefix test against C:\App\Data.
            string baseFull = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;

            foreach (ZipEntry entry in zip.Entries)
            {
                string target = Path.GetFullPath(Path.Combine(baseFull, entry.FileName));
                if (!target.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Reads up to three exported XML files from dataFolder: Active, Inactive and
        /// Non-Publishers. What each importer returns is added to the shared data object. A missing
        /// file only adds a note to the log, and the other files are still read. The returned log
        /// has one line per record, written before that record is added, followed by each
        /// importer's own result text.
        /// </summary>
        public string ProcessImportCongregationFromTSWin(string dataFolder)
        {
            // Create Instance
            DataImporterTSWin dataImportTSWin = new DataImporterTSWin(JWSchedulerDataObject);

            // Setup Log
            string ImportResult = DateTime.Now.ToString("yyyy-MM-dd") + " Import Log (TS Win) " + ProgramConstants.PROGRAM_VERSION + " " + ProgramConstants.BUILD_VERSION.ToString() + Environment.NewLine;
            // The same list is reused for all three files, and its last PersonID is handed to the
            // next importer call.
            List<Person> persons = new List<Person>();

            // Start loading data.
            try
            {
                // Progress runs from 0 to about 100, separately for the persons pass and for the
                // reports pass.
                JWSchedulerDataObject.CurrentProgress = 0;

                // Process Active
                if (File.Exists(dataFolder + @"\Active.xml"))
                {
                    ImportResult = ImportResult + dataFolder + @"\Active.xml Found! Searching for Active Persons..." + Environment.NewLine;

                    string importActiveFileResult = "";
                    List<PublisherReport> publisherReports = new List<PublisherReport>();

                    (importActiveFileResult, persons, publisherReports) = dataImportTSWin.ImportActivePersons(dataFolder + @"\Active.xml");

                    ImportResult = ImportResult + " - Total Persons found: " + System.Linq.Enumerable.Count(persons).ToString() + ". Total Publisher Reports found: " + System.Linq.Enumerable.Count(publisherReports).ToString() + Environment.NewLine;

                    // Each person adds an equal share; with 4 persons, each step adds 25. With no
                    // persons the division gives infinity, but the loop body never runs, so
                    // progress stays 0.
                    double fileProgress = 100.0 / System.Linq.Enumerable.Count(persons);
                    foreach (Person person in persons)
                    {
                        ImportResult = ImportResult + "   - Adding person ID: " + person.PersonID.ToString() + " Name: " + person.DisplayName + Environment.NewLine;

                        person.CongregationID = JWSchedulerDataObject.Congregation.ID;
                        // Active persons get a PIN here; inactive persons and non-publishers below
                        // are added without one.
                        person.PIN = JWSchedulerDataObject.PersonsGeneratePIN();

                        JWSchedulerDataObject.AddUpdatePerson(person, false);

                        JWSchedulerDataObject.CurrentProgress = JWSchedulerDataObject.CurrentProgress + fileProgress;

                    }

                    // Progress is reset so the reports pass counts from 0 with its own share; for
                    // example, 200 reports add 0.5 each.
                    JWSchedulerDataObject.CurrentProgress = 0;
                    fileProgress = 100.0 / System.Linq.Enumerable.Count(publisherReports);
                    foreach (PublisherReport pubReport in publisherReports)
                    {
                        ImportResult = ImportResult + "   - Adding Publisher Report for Person ID: " + pubReport.PersonID.ToString() + ", Date: " + pubReport.Date.ToString("yyyy - MM") + Environment.NewLine;
                        JWSchedulerDataObject.AddUpdatePublisherReport(pubReport, false);

                        JWSchedulerDataObject.CurrentProgress = JWSchedulerDataObject.CurrentProgress + fileProgress;
                    }

                    ImportResult = ImportResult + importActiveFileResult;
                }
                else
                {
                    ImportResult = ImportResult + dataFolder + @"\Active.xml NOT found! No Active Persons will be imported." + Environment.NewLine;
                }

                // Process Inactive
                if (File.Exists(dataFolder + @"\Inactive.xml"))
                {
                    ImportResult = ImportResult + Environment.NewLine + dataFolder + @"\Inactive.xml Found! Searching for Inactive Persons..." + Environment.NewLine;

                    // The call below receives the PersonID of the last active person, or 0 when
                    // Active.xml was missing or yielded no persons.
                    string importInactiveFileResult = "";

                    (importInactiveFileResult, persons) = dataImportTSWin.ImportInactivePersons(dataFolder + @"\Inactive.xml", System.Linq.Enumerable.LastOrDefault(persons)?.PersonID ?? 0);

                    ImportResult = ImportResult + " - Total Inactive Persons found: " + System.Linq.Enumerable.Count(persons).ToString() + Environment.NewLine;

                    // These later loops leave CurrentProgress alone, so it stays where the reports
                    // pass ended.
                    foreach (Person inactivePerson in persons)
                    {
                        ImportResult = ImportResult + "   - Adding Inactive person: " + inactivePerson.DisplayName + Environment.NewLine;

                        inactivePerson.CongregationID = JWSchedulerDataObject.Congregation.ID;

                        JWSchedulerDataObject.AddUpdatePerson(inactivePerson, false);
                    }

                    ImportResult = ImportResult + importInactiveFileResult;
                }
                else
                {
                    ImportResult = ImportResult + Environment.NewLine + "Inactive.xml not found! No Inactive Persons will be imported." + Environment.NewLine;
                }

                // Process Non-Publishers
                if (File.Exists(dataFolder + @"\Non-Publishers.xml"))
                {
                    ImportResult = ImportResult + Environment.NewLine + dataFolder + @"\Non-Publishers.xml Found! Searching for Non-Publishers..." + Environment.NewLine;

                    // At this point persons holds the inactive list if Inactive.xml was read, and
                    // otherwise still the active list. The value passed is the last PersonID of
                    // that list, or 0 when it is empty.
                    string ImportNonPublisherFileResult = "";

                    (ImportNonPublisherFileResult, persons) = dataImportTSWin.ImportNonPublisherPersons(dataFolder + @"\Non-Publishers.xml", System.Linq.Enumerable.LastOrDefault(persons)?.PersonID ?? 0);

                    ImportResult = ImportResult + " - Total Non-Publishers found: " + System.Linq.Enumerable.Count(persons).ToString() + Environment.NewLine;

                    foreach (Person nonPublisher in persons)
                    {
                        ImportResult = ImportResult + "   - Adding Non-Publisher: " + nonPublisher.DisplayName + Environment.NewLine;

                        nonPublisher.CongregationID = JWSchedulerDataObject.Congregation.ID;

                        JWSchedulerDataObject.AddUpdatePerson(nonPublisher, false);
                    }

                    ImportResult = ImportResult + ImportNonPublisherFileResult;
                }
                else
                {
                    ImportResult = ImportResult + Environment.NewLine + "Non-Publishers.xml not found! No Non-Publishers will be imported." + Environment.NewLine;
                }

                return ImportResult;

            }
            catch (Exception EX)
            {
                    // Records added before the failure are not undone. Because each record is
                    // logged before it is added, the log shows how far the import got.
                    ImportResult = ImportResult + Environment.NewLine + EX.ToString();
                    return ImportResult;
            }
        }

        /// <summary>
        /// Imports the persons of the CSV file the user picked. Errors are appended to the log
        /// rather than thrown.
        /// </summary>
        public string ProcessImportCongregationFromCSV(string fileName)
        {
            // Setup Log
            string ImportResult = DateTime.Now.ToString("yyyy-MM-dd") + " Import Log (CSV) " + ProgramConstants.PROGRAM_VERSION + " " + ProgramConstants.BUILD_VERSION.ToString() + Environment.NewLine;

            // Parsing and adding are both inside the try, so a bad file or a failing add ends with
            // the exception text at the end of the log.
            try
            {
                string processCSVImportReturn = "";
                List<Person> persons = new List<Person>();

                (processCSVImportReturn, persons) = DataImporterCSV.ImportPersonsFromCSV(fileName, JWSchedulerDataObject);

                // The importer's own messages come before the count and the per-person lines.
                ImportResult = ImportResult + processCSVImportReturn + Environment.NewLine;

                ImportResult = ImportResult + "Found Persons: " + persons.Count.ToString() + Environment.NewLine;

                foreach (Person person in persons)
                {
                    ImportResult = ImportResult + " - Importing: " + person.DisplayName + Environment.NewLine;

                    // Each person gets a fresh ID from PersonsNextID, so any PersonID the CSV
                    // importer set is replaced. IDs are requested in list order, each right after
                    // the previous person was added.
                    person.PersonID = JWSchedulerDataObject.PersonsNextID();
                    person.CongregationID = JWSchedulerDataObject.Congregation.ID;
                    person.PIN = JWSchedulerDataObject.PersonsGeneratePIN();

                    JWSchedulerDataObject.AddUpdatePerson(person, false);
                }

                return ImportResult;
            }
            catch (Exception EX)
            {
                ImportResult = ImportResult + Environment.NewLine + EX.ToString();
                return ImportResult;
            }
        }

        #endregion
    }
}
