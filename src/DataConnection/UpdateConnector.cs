using JW_Scheduler.Models;
using JW_Scheduler.UI_Objects;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Threading.Tasks;

namespace JW_Scheduler.DataConnection
{
    /// <summary>
    /// Checks the version of the program and the meeting update agains the versions in the Update Server. If their is a new version then an option to updated is
    /// displayed to the user. Data updates are downloaded and extracted directly into the <C>JW_Scheduler</C> folder.
    /// </summary>
    class UpdateConnector : MicroMvvm.ObservableObject
    {
        private readonly FileWriter FileWriter;

        public UpdateConnector(JWSchedulerDataObject jwSchedulerDataObject)
        {
            JWSchedulerDataObject = jwSchedulerDataObject;
            FileWriter = new FileWriter(JWSchedulerDataObject);
        }

        /// <summary>
        /// Access to the top level data object any function
        /// </summary>
        public JWSchedulerDataObject JWSchedulerDataObject { get; }

        private string _programVersionUpdateStatus;
        public string ProgramVersionUpdateStatus
        {
            get
            {
                return _programVersionUpdateStatus;
            }
            set
            {
                if (_programVersionUpdateStatus != value)
                {
                    _programVersionUpdateStatus = value;
                    RaisePropertyChanged("ProgramVersionUpdateStatus");
                }
            }
        }

        private bool _programOrBetaUpdateAvailable;
        public bool ProgramOrBetaUpdateAvailable
        {
            get
            {
                return _programOrBetaUpdateAvailable;
            }
            set
            {
                if (_programOrBetaUpdateAvailable != value)
                {
                    _programOrBetaUpdateAvailable = value;
                    RaisePropertyChanged("ProgramOrBetaUpdateAvailable");
                }
            }
        }

        /// <summary>
        /// Check online to see if there is a new version. Updates the UI and set parameters in the top level data object (<see cref="JWSchedulerDataObject"/>)
        /// </summary>
        public async void CheckForUpdates()
        {
            // All update flags are reset first so a result from an earlier check never survives a
            // check that fails or finds nothing.
            JWSchedulerDataObject.ProgramUpdateAvailable = JWSchedulerDataObject.BetaUpdateAvailable = JWSchedulerDataObject.BuildUpdateAvailable = false;
            ProgramOrBetaUpdateAvailable = false;

            try
            {
                // Clear updates folder so that old files don't exist
                FileWriter.ClearUpdatesFolder();

                // Returns if there is an update at the end of the if statements
                bool anyUpdates = false;

                ProgramVersionUpdateStatus = JWSchedulerDataObject.ProgramUI.CheckingForUpdates;
                var result = await GetOnlineVersions();
                bool? connection = result.connection;
                Dictionary<string, string> onlineVersions = result.onlineVersions;

                // connection is never null as returned, but the second test also catches a
                // reachable server whose versions file was empty.
                if (connection == false)
                {
                    ProgramVersionUpdateStatus = "Can't connect to Update Server. Please try again later or visit our website and click Help > Installing or Updating Help";
                    return;
                }

                if (connection == null || onlineVersions == null)
                {
                    ProgramVersionUpdateStatus = "Update Error.";
                    return;
                }

                // Check for new online versions for Program Data and Meeting Message
                // If there is a new version, then download it
                if (onlineVersions.ContainsKey("PROGRAM_DATA") && onlineVersions["PROGRAM_DATA"] != "" && (onlineVersions["PROGRAM_DATA"] != JWSchedulerDataObject.Settings.DataVersion))
                {
                    ProgramVersionUpdateStatus = "New Program Data Update. Downloading...";
                    GetProgramDataUpdates(onlineVersions["PROGRAM_DATA"]);
                    // The download result is not checked, so this message shows even when the
                    // download or extraction failed; the stored version only changes on success,
                    // so the next check tries again.
                    ProgramVersionUpdateStatus = "Program Data Updated.";
                    anyUpdates = true;
                }
                if (onlineVersions.ContainsKey("MEETING_DATA") && onlineVersions["MEETING_DATA"] != "" && (onlineVersions["MEETING_DATA"] != JWSchedulerDataObject.Settings.MeetingVersion))
                {
                    ProgramVersionUpdateStatus = "New Meeting Data Update. Downloading...";
                    GetMeetingDataUpdates(onlineVersions["MEETING_DATA"]);
                    ProgramVersionUpdateStatus = "Meeting Data Updated.";
                    anyUpdates = true;
                }

                // Store the latest app version in JWSchedulerDataObject.Settings
                if (onlineVersions.ContainsKey("LATEST_APP_VERSION") && onlineVersions["LATEST_APP_VERSION"] != "" && (onlineVersions["LATEST_APP_VERSION"] != JWSchedulerDataObject.Settings.LatestAppVersion))
                {
                    JWSchedulerDataObject.Settings.LatestAppVersion = onlineVersions["LATEST_APP_VERSION"];
                }

                // Check for BUILD or BETA_BUILD changes
                int build = 0;
                int beta_build = 0;
                if (onlineVersions.ContainsKey("BUILD") && onlineVersions["BUILD"] != "")
                {
                    int.TryParse(onlineVersions["BUILD"], out build);
                }
                if (onlineVersions.ContainsKey("BETA_BUILD") && onlineVersions["BETA_BUILD"] != "")
                {
                    int.TryParse(onlineVersions["BETA_BUILD"], out beta_build);
                }


                // Check for Program or Beta Update
                Version onlineProgramVersion = null, onlineBetaVersion = null;
                // Version parsing throws on a malformed string; that reaches the outer catch and
                // aborts the whole check, after any data updates above have already run.
                Version programVersion = new Version(ProgramConstants.PROGRAM_VERSION);
                if (onlineVersions.ContainsKey("PROGRAM") && onlineVersions["PROGRAM"] != "")
                {
                    onlineProgramVersion = new Version(onlineVersions["PROGRAM"]);
                }
                if (onlineVersions.ContainsKey("BETA") && onlineVersions["BETA"] != "")
                {
                    onlineBetaVersion = new Version(onlineVersions["BETA"]);
                }

                // Check for Program Update
                // If a program update is available, offer the download
                if (onlineProgramVersion != null && (onlineProgramVersion > programVersion || (onlineProgramVersion == programVersion && ProgramConstants.IS_BETA)))
                {
                    ProgramVersionUpdateStatus = JWSchedulerDataObject.ProgramUI.NewVersionAvailable;
                    JWSchedulerDataObject.ProgramUpdateAvailable = true;
                    ProgramOrBetaUpdateAvailable = true;
                    JWSchedulerDataObject.OnlineNewVersionNumber = onlineVersions["PROGRAM"];
                    // BetaUpdateAvailable is always still false here, so the release notes are
                    // fetched from the non-beta addresses.
                    DownloadNewVersionInformation(JWSchedulerDataObject.BetaUpdateAvailable);
                    anyUpdates = true;
                }
                // Check for Beta Update
                // If a beta update is available and the user chooses to receive new beta versions, then offer the download
                else if (JWSchedulerDataObject.Congregation.ReceiveBetaVersionUpdates && onlineBetaVersion != null && onlineBetaVersion > programVersion)
                {
                    ProgramVersionUpdateStatus = JWSchedulerDataObject.ProgramUI.NewVersionAvailable + " (BETA)";
                    JWSchedulerDataObject.BetaUpdateAvailable = true;
                    ProgramOrBetaUpdateAvailable = true;
                    JWSchedulerDataObject.OnlineNewVersionNumber = onlineVersions["BETA"];
                    DownloadNewVersionInformation(JWSchedulerDataObject.BetaUpdateAvailable);
                    anyUpdates = true;
                }
                // If no new program version, we check for a build update
                else if (ProgramConstants.BUILD_VERSION < build)
                {
                    JWSchedulerDataObject.BuildUpdateAvailable = true;
                    ProgramVersionUpdateStatus = JWSchedulerDataObject.ProgramUI.NewBuildVersionAvailableMessage;
                    JWSchedulerDataObject.OnlineNewVersionNumber = onlineVersions["PROGRAM"] + " #" + build.ToString();
                    DownloadNewVersionInformation(JWSchedulerDataObject.BetaUpdateAvailable);
                    anyUpdates = true;
                }


                // The data update messages set above are replaced by the no-updates text when
                // nothing else was found, so an earlier data message only stays when a program
                // update follows.
                if (!anyUpdates)
                {
                    ProgramVersionUpdateStatus = JWSchedulerDataObject.ProgramUI.NoUpdates;
                }
            }
            catch (Exception)
            {
                ProgramVersionUpdateStatus = "Error updating. Please close and re-opn PRILARIX Scheduler and try again.";
            }
        }

        /// <summary>
        /// Refresh any meeting updates
        /// </summary>
        public async void RefreshMeetingData()
        {
            try
            {
                // Clear updates folder so that old files don't exist
                FileWriter.ClearUpdatesFolder();

                ProgramVersionUpdateStatus = "Refreshing Meeting Data...";
                var result = await GetOnlineVersions();
                // Unlike CheckForUpdates, an empty versions file passes this test with a null
                // dictionary, and ContainsKey then throws into the catch below.
                bool connection = result.connection;
                Dictionary<string, string> onlineVersions = result.onlineVersions;

                if (!connection)
                {
                    ProgramVersionUpdateStatus = "Can't connect to Update Server. Please try again later or visit our website and click Help > Installing or Updating Help";
                    return;
                }

                // Check for new online versions of Meeting Message
                // If there is a new version, then download it
                if (onlineVersions.ContainsKey("MEETING_DATA"))
                {
                    GetMeetingDataUpdates(onlineVersions["MEETING_DATA"]);
                    ProgramVersionUpdateStatus = "Meeting Data Refreshed.";
                }
            }
            catch (Exception)
            {
                ProgramVersionUpdateStatus = "Update Error. Please close and re-open PRILARIX Scheduler and try again.";
            }
        }

        /// <summary>
        /// Download the Online version and parse for program, beta, program data and meeting data versions. These rqa stored in a <C>Dictionary<string, string></C>
        /// </summary>
        private async Task<(bool connection, Dictionary<string, string> onlineVersions)> GetOnlineVersions()
        {
            try
            {
                // Download the versions file
                using (var client = new WebClient())
                {
                    // The reachability probe runs on a worker thread because it blocks for up to
                    // its five-second timeout; the download that follows runs on the calling
                    // thread.
                    bool connection = await Task.Run(() => CheckConnection(ProgramConstants.VERSIONS_URL));
                    if (connection)
                    {
                        string newVersion = client.DownloadString(ProgramConstants.VERSIONS_URL);
                        if (newVersion != "")
                        {
                            Dictionary<string, string> onlineVersions = new Dictionary<string, string>();
                            // Lines are split on Environment.NewLine and empty lines are dropped,
                            // so the versions file is expected to use the platform's line ending;
                            // any other ending leaves the whole file as one line.
                            string[] lines = newVersion.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
                            foreach (string line in lines)
                            {
                                // Split each line by colon because it is in the form: program_name:version
                                onlineVersions.Add(line.Split(':')[0], line.Split(':')[1]);
                            }
                            return (connection, onlineVersions);
                        }
                    }
                    // A reachable server that returns an empty file gives (true, null), which
                    // callers must treat as an error rather than as "no updates".
                    return (connection, null);
                }
            }
            catch (Exception e)
            {
                LogWriter.WriteLog(e.ToString());
                // Any exception, including a malformed versions file, comes back as (false, null),
                // so it shows as a connection failure.
                return (false, null);
            }
        }

        /// <summary>
        /// Download the program data updates and extract all files from the updates zip into the JW_Scheduler folder. Don't need to clear the folder because
        /// the zip folders have the same files/structure as our program files (with the updated file).
        /// </summary>
        /// <param name="version"></param>
        /// <returns></returns>
        private bool GetProgramDataUpdates(string version)
        {
            try
            {
                if (!IsPlainFileName(version))
                {
                    return false;
                }

                // Download Program Data Update (1.9.0.0.zip)
                using (var client = new WebClient())
                {
                    string fullPath = ProgramConstants.UPDATES_FOLDER + version + ".zip";
                    client.DownloadFile(ProgramConstants.PROGRAM_REMOTE_DATA_URL + version + ".zip", fullPath);

                    // Extract All (overwrite = yes) from downloaded zip (UPDATES_FOLDER) into JW_Scheduler folder
                    // We don't need to clear the folder because these zip files replace the same files/structure as our program files.
                    ExtractToDirectory(fullPath, ProgramConstants.JW_SCHEDULER_FOLDER);

                    // Delete downloaded zip
                    File.Delete(fullPath);

                    JWSchedulerDataObject.Settings.DataVersion = version;

                    return true;
                }
            }
            catch (Exception e)
            {
                LogWriter.WriteLog(e.ToString());
                return false;
            }
        }

        /// <summary>
        /// Download the meeting data updates, clear the folder, and extract all files from the updates zip into the folder
        /// </summary>
        /// <param name="version"></param>
        /// <returns></returns>
        private bool GetMeetingDataUpdates(string version)
        {
            try
            {
                if (!IsPlainFileName(version))
                {
                    return false;
                }

                // Download Meeting Data Update
                using (var client = new WebClient())
                {
                    string fullPath = ProgramConstants.UPDATES_FOLDER + version + ".zip";
                    client.DownloadFile(ProgramConstants.MEETING_REMOTE_DATA_URL + version + ".zip", fullPath);

                    // Clear existing files in the Meeting Data Folder (because if the update is a download/install etc we want the old files removed)
                    if (Directory.Exists(ProgramConstants.MEETING_DATA_FOLDER))
                    {
                        Directory.Delete(ProgramConstants.MEETING_DATA_FOLDER, true);
                    }

                    // Extract All (overwrite = yes) from downloaded zip (UPDATES_FOLDER) into selected folder
                    ExtractToDirectory(fullPath, ProgramConstants.MEETING_DATA_FOLDER);

                    // Delete downloaded zip
                    File.Delete(fullPath);

                    JWSchedulerDataObject.Settings.MeetingVersion = version;

                    // We have new data files, reload the meeting part times and parts for the program and congregation
                    // This updates representation of the part templates per meeting day
                    JWSchedulerDataObject.LoadMeetingsProgramLanguage();
                    JWSchedulerDataObject.LoadMeetingsCongregationLanguage();

                    return true;
                }
            }
            catch (Exception e)
            {
                LogWriter.WriteLog(e.ToString());
                return false;
            }
        }

        private void DownloadNewVersionInformation(bool isBetaUpdate)
        {
            try
            {
                using (var client = new WebClient())
                {
                    // The three texts are fetched one after another; a failure in any of them
                    // stops the rest and leaves earlier fields already replaced. Blank texts keep
                    // the previous values.
                    if (isBetaUpdate)
                    {
                        string onlineNewVersionOverview = client.DownloadString(ProgramConstants.BETA_NEW_VERSION_OVERVIEW_URL);
                        if (!String.IsNullOrWhiteSpace(onlineNewVersionOverview))
                        {
                            JWSchedulerDataObject.OnlineNewVersionOverview = onlineNewVersionOverview;
                        }

                        string onlineImportantInformation = client.DownloadString(ProgramConstants.BETA_NEW_VERSION_IMPORTANT_INFORMATION_URL);
                        if (!String.IsNullOrWhiteSpace(onlineImportantInformation))
                        {
                            JWSchedulerDataObject.OnlineNewVersionImportantInformation = onlineImportantInformation;
                        }

                        string onlineVersionInformation = client.DownloadString(ProgramConstants.BETA_NEW_VERSION_INFORMATION_URL);
                        if (!String.IsNullOrWhiteSpace(onlineVersionInformation))
                        {
                            JWSchedulerDataObject.OnlineNewVersionInformation = onlineVersionInformation;
                        }
                    }
                    else
                    {
                        string onlineNewVersionOverview = client.DownloadString(ProgramConstants.NEW_VERSION_OVERVIEW_URL);
                        if (!String.IsNullOrWhiteSpace(onlineNewVersionOverview))
                        {
                            JWSchedulerDataObject.OnlineNewVersionOverview = onlineNewVersionOverview;
                        }

                        string onlineImportantInformation = client.DownloadString(ProgramConstants.NEW_VERSION_IMPORTANT_INFORMATION_URL);
                        if (!String.IsNullOrWhiteSpace(onlineImportantInformation))
                        {
                            JWSchedulerDataObject.OnlineNewVersionImportantInformation = onlineImportantInformation;
                        }

                        string onlineVersionInformation = client.DownloadString(ProgramConstants.NEW_VERSION_INFORMATION_URL);
                        if (!String.IsNullOrWhiteSpace(onlineVersionInformation))
                        {
                            JWSchedulerDataObject.OnlineNewVersionInformation = onlineVersionInformation;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ProgramVersionUpdateStatus = JWSchedulerDataObject.ProgramUI.ErrorUpdating;
                LogWriter.WriteLog(e.ToString());
            }
        }


        /// <summary>
        /// Rejects null, blank, "." and "..", and anything holding characters not allowed in a file
        /// name, which includes path separators. The version string is used as a file name under
        /// the updates folder and as part of the download URL.
        /// </summary>
        private static bool IsPlainFileName(string name)
        {
            return !String.IsNullOrWhiteSpace(name)
                && name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0
                && name != "." && name != "..";
        }

        /// <summary>
        /// Returns true only for an HTTP 200 answer; timeouts, other status codes and any exception
        /// all give false. The proxy is switched off and keep-alive disabled so each probe opens a
        /// fresh direct connection.
        /// </summary>
        private bool CheckConnection(string URL)
        {
            var request = (HttpWebRequest)WebRequest.Create(URL);
            request.Credentials = CredentialCache.DefaultNetworkCredentials;
            request.KeepAlive = false;
            request.Timeout = 5000;
            request.Proxy = null;
            request.ServicePoint.ConnectionLeaseTimeout = 5000;
            request.ServicePoint.MaxIdleTime = 5000;

            bool exists;
            try
            {
                using (var response = (HttpWebResponse)request.GetResponse())
                    exists = response.StatusCode == HttpStatusCode.OK;
            }
            catch
            {
                exists = false;
            }
            finally
            {
                // Aborting in finally releases the request whether or not a response was read.
                request.Abort();
            }
            return exists;
        }

        /// <summary>
        /// 'Simpler' function to extract to directory (overwrites the destination)
        /// </summary>
        /// <param name="sourceArchiveFileName"></param>
        /// <param name="destinationDirectoryName"></param>
        private void ExtractToDirectory(string sourceArchiveFileName, string destinationDirectoryName)
        {
            try
            {
                // The destination is made absolute and given a trailing separator so the
                // StartsWith test below matches whole folder names only; without it a sibling
                // folder whose name begins with the same text would also pass.
                string destinationRoot = Path.GetFullPath(destinationDirectoryName);
                if (!destinationRoot.EndsWith(Path.DirectorySeparatorChar.ToString()))
                    destinationRoot += Path.DirectorySeparatorChar;

                using (ZipArchive archive = ZipFile.OpenRead(sourceArchiveFileName))
                {

                    foreach (ZipArchiveEntry entry in archive.Entries)
                    {

                        // Entry names can hold ".." segments or rooted paths, so the combined path
                        // is normalised first and any entry that resolves outside the destination
                        // is logged and skipped rather than written.
                        var completeFileName = Path.GetFullPath(Path.Combine(destinationRoot, entry.FullName));
                        if (!completeFileName.StartsWith(destinationRoot, StringComparison.OrdinalIgnoreCase))
                        {
                            LogWriter.WriteLog("Skipped zip entry outside the destination folder: " + entry.FullName);
                            continue;
                        }
                        var directory = Path.GetDirectoryName(completeFileName);
                        if (!Directory.Exists(directory))
                            Directory.CreateDirectory(directory);

                        // Folder entries have an empty Name; only their directory is created,
                        // since ExtractToFile would fail on them. Existing files are overwritten.
                        if (entry.Name != "")
                            entry.ExtractToFile(completeFileName, true);
                    }
                }
            }
            catch (Exception e)
            {
                LogWriter.WriteLog(e.ToString());
                throw;
            }
        }
    }
}
