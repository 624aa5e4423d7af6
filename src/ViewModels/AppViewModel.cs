/*
 * Backs the publisher-app screens of a WPF window. It connects the congregation to the app service
 * through JWSchedulerDataObject.AppConnector, turns the resulting AppStatus into the sub-view to
 * show, and exposes commands that enable, disable, re-PIN and toggle app features. Status drives
 * the view in one direction: setting AppStatus calls SetAppView, which sets NWPublisherAppView and
 * sometimes clears ErrorMessage, so each async step that assigns AppStatus also switches the
 * visible view. Feature toggles share one pattern: a confirm dialog, AppData entries queued
 * through AddAppData, then a send dialog bound back to this object, while declining inverts the
 * congregation flag. The log viewer fetches AppLogs once; after that, SelectedLogDataType rebuilds
 * AppLogDataList and SelectedAppData rebuilds AppLogDataDetails through their setters.
 */
using CsvHelper.Configuration;
using JW_Scheduler.Helpers;
using JW_Scheduler.Models;
using JW_Scheduler.UI_Objects;
using static JW_Scheduler.UI_Objects.Enums;
using JW_Scheduler.Views;
using JW_Scheduler.Views.AppViews;
using JW_Scheduler.Views.OtherViews;
using MicroMvvm;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace JW_Scheduler.ViewModels
{
    /// <summary>
    /// Each notifying property raises PropertyChanged under its literal name only when the value
    /// differs. Assigning an equal value sends no notification and skips the follow-up call that
    /// some setters make.
    /// </summary>
    internal class AppViewModel : ObservableObject
    {
        /// <summary>
        /// The data object is fixed at construction. All access to the congregation, people,
        /// settings and connectors goes through it.
        /// </summary>
        public AppViewModel(JWSchedulerDataObject jwSchedulerDataObject)
        {
            JWSchedulerDataObject = jwSchedulerDataObject;
        }
        public JWSchedulerDataObject JWSchedulerDataObject { get; }

        private AppViews _jWSchedulerAppView;
        /// <summary>
        /// Current sub-view of the app screen. Apart from bindings, only SetAppView writes it.
        /// </summary>
        public AppViews NWPublisherAppView
        {
            get => _jWSchedulerAppView;
            set
            {
                if (_jWSchedulerAppView != value)
                {
                    _jWSchedulerAppView = value;
                    RaisePropertyChanged("NWPublisherAppView");
                }
            }
        }

        private AppStatus _aPPStatus;
        /// <summary>
        /// A different status calls SetAppView right after the notification, so the view follows
        /// the status. Assigning the same status does nothing, so code that must re-evaluate the
        /// view after ErrorMessage changes calls SetAppView itself.
        /// </summary>
        public AppStatus AppStatus
        {
            get => _aPPStatus;
            set
            {
                if (_aPPStatus != value)
                {
                    _aPPStatus = value;
                    RaisePropertyChanged("AppStatus");

                    SetAppView();
                }
            }
        }

        private string _errorMessage = "";
        /// <summary>
        /// Last message from the connector. For statuses without their own view, SetAppView reads
        /// it to choose between the internet-error view and the general error view; it clears it
        /// for Connected and CodeMissing.
        /// </summary>
        public string ErrorMessage
        {
            get => _errorMessage;
            set
            {
                if (_errorMessage != value)
                {
                    _errorMessage = value;
                    RaisePropertyChanged("ErrorMessage");
                }
            }
        }

        private string _congregationPIN = "";
        /// <summary>
        /// PIN typed into the reconnect form. ReconnectExecuteAsync copies it to the congregation
        /// only when it has exactly six characters, then clears this field.
        /// </summary>
        public string CongregationPIN
        {
            get => _congregationPIN;
            set
            {
                if (_congregationPIN != value)
                {
                    _congregationPIN = value;
                    RaisePropertyChanged("CongregationPIN");
                }
            }
        }

        private List<AppData> _appLogs = new();
        /// <summary>
        /// Raw log entries as returned by GetAppLogs. The list and detail views are derived from it
        /// and are not rebuilt when it is replaced; OpenAppLogsExecuteAsync rebuilds the list
        /// explicitly.
        /// </summary>
        public List<AppData> AppLogs
        {
            get => _appLogs;
            set
            {
                if (_appLogs != value)
                {
                    _appLogs = value;
                    RaisePropertyChanged("AppLogs");
                }
            }
        }

        private AppDataTypes _selectedLogDataType;
        /// <summary>
        /// Changing the category rebuilds AppLogDataList at once. Picking the same category again
        /// leaves the list as it is.
        /// </summary>
        public AppDataTypes SelectedLogDataType
        {
            get => _selectedLogDataType;
            set
            {
                if (_selectedLogDataType != value)
                {
                    _selectedLogDataType = value;
                    RaisePropertyChanged("SelectedLogDataType");

                    CreateAppLogDataList();
                }
            }
        }

        private ObservableCollection<AppData> _appLogDataList = new();
        /// <summary>
        /// Holds one representative entry per logged object in the selected category, sorted by
        /// DisplayName.
        /// </summary>
        public ObservableCollection<AppData> AppLogDataList
        {
            get => _appLogDataList;
            set
            {
                if (_appLogDataList != value)
                {
                    _appLogDataList = value;
                    RaisePropertyChanged("AppLogDataList");
                }
            }
        }

        private AppData _selectedAppData;
        /// <summary>
        /// Changing the selection rebuilds AppLogDataDetails, including a change to null, which
        /// empties the details.
        /// </summary>
        public AppData SelectedAppData
        {
            get => _selectedAppData;
            set
            {
                if (_selectedAppData != value)
                {
                    _selectedAppData = value;
                    RaisePropertyChanged("SelectedAppData");

                    CreateAppLogDataDetails();
                }
            }
        }

        private string _appLogDataDetails;
        /// <summary>
        /// Multi-line history of the selected object, newest first. CreateAppLogDataDetails appends
        /// to it one line at a time.
        /// </summary>
        public string AppLogDataDetails
        {
            get => _appLogDataDetails;
            set
            {
                if (_appLogDataDetails != value)
                {
                    _appLogDataDetails = value;
                    RaisePropertyChanged("AppLogDataDetails");
                }
            }
        }

        /// <summary>
        /// These six texts are computed from PersonsListApp on every read and keep no state.
        /// UpdateSummaryText must run after the list or its items change so the bindings read them
        /// again.
        /// </summary>
        public string AppPersonsText => JWSchedulerDataObject.PersonsListApp.Count().ToString();
        public string ConnectedPersonsText => JWSchedulerDataObject.PersonsListApp.Where(x => x.IsAppConnected).Count().ToString();
        public string DelegatedPersonsText => JWSchedulerDataObject.PersonsListApp.Where(x => x.DelegateID != 0).Count().ToString();
        /// <summary>
        /// Counts people who are neither connected nor delegated (DelegateID 0) and adds their
        /// share of everyone, delegated people included in the divisor. Example: 40 people, 10 of
        /// them unconnected and undelegated, gives 10 / 40 * 100 = 25, shown as "10 (25%)".
        /// </summary>
        public string NotConnectedPersonsText => JWSchedulerDataObject.PersonsListApp.Where(x => !x.IsAppConnected && x.DelegateID == 0).Count().ToString() + " (" + ((JWSchedulerDataObject.PersonsListApp.Where(x => !x.IsAppConnected && x.DelegateID == 0).Count() / ((double)JWSchedulerDataObject.PersonsListApp.Count)) * 100).ToString("0") + "%)";
        /// <summary>
        /// Compares AppVersion with Settings.LatestAppVersion by exact string equality and skips
        /// delegated people. The percentage divides by the full list, so 24 up-to-date people out
        /// of 40 reads "24 (60%)".
        /// </summary>
        public string LatestAppVersionText => JWSchedulerDataObject.PersonsListApp.Where(x => x.AppVersion == JWSchedulerDataObject.Settings.LatestAppVersion && x.DelegateID == 0).Count().ToString() + " (" + ((JWSchedulerDataObject.PersonsListApp.Where(x => x.AppVersion == JWSchedulerDataObject.Settings.LatestAppVersion && x.DelegateID == 0).Count() / ((double)JWSchedulerDataObject.PersonsListApp.Count)) * 100).ToString("0") + "%)";
        /// <summary>
        /// Counts connected, undelegated people whose version differs from the latest. Unconnected
        /// people are left out here but not from the latest-version count, so the three percentages
        /// need not add up to 100.
        /// </summary>
        public string OldAppVersionText => JWSchedulerDataObject.PersonsListApp.Where(x => x.IsAppConnected && x.AppVersion != JWSchedulerDataObject.Settings.LatestAppVersion && x.DelegateID == 0).Count().ToString() + " (" + ((JWSchedulerDataObject.PersonsListApp.Where(x => x.IsAppConnected && x.AppVersion != JWSchedulerDataObject.Settings.LatestAppVersion && x.DelegateID == 0).Count() / ((double)JWSchedulerDataObject.PersonsListApp.Count)) * 100).ToString("0") + "%)";

        /// <summary>
        /// True while TestInternetConnectionExecute is running.
        /// </summary>
        private bool _testing = false;

        /// <summary>
        /// Results of the eight connection checks: null until a check finishes, true on success,
        /// false when the check throws.
        /// </summary>
        private bool? _test1DNS;
        private bool? _test2DNS;
        private bool? _test3DNS;
        private bool? _test4DNS;
        private bool? _test1Connect;
        private bool? _test2Connect;
        private bool? _test3Connect;
        private bool? _test4Connect;

        /// <summary>
        /// Reads and writes Congregation.AppShowPublisherContactInformationType directly, so there
        /// is no backing field.
        /// </summary>
        public int SelectedShowPublisherContactInformationType
        {
            get => JWSchedulerDataObject.Congregation.AppShowPublisherContactInformationType;
            set
            {
                if (JWSchedulerDataObject.Congregation.AppShowPublisherContactInformationType != value)
                {
                    JWSchedulerDataObject.Congregation.AppShowPublisherContactInformationType = value;
                    // Each real change also queues an AppFeatures change entry, so the new setting
                    // goes out with the next send.
                    JWSchedulerDataObject.AddAppData(new AppData() { Type = AppDataTypes.AppFeatures, Action = AppDataActions.Change, Description = JWSchedulerDataObject.ProgramUI.ShowFieldServiceGroupContactInformation + ": " + JWSchedulerDataObject.ProgramUI.Type });
                    RaisePropertyChanged("SelectedShowPublisherContactInformationType");
                }
            }
        }

        /// <summary>
        /// Maps AppStatus to a sub-view in a fixed order. Statuses without a branch of their own,
        /// such as Error and WaitingPIN, reach the last two branches, where the text in
        /// ErrorMessage picks the internet-error view or the general error view.
        /// </summary>
        public void SetAppView()
        {
            if (AppStatus == AppStatus.Connecting)
            {
                NWPublisherAppView = AppViews.ConnectingView;
            }
            else if (AppStatus == AppStatus.NotConnected)
            {
                NWPublisherAppView = AppViews.EnableAppView;
            }
            else if (AppStatus == AppStatus.Connected)
            {
                NWPublisherAppView = AppViews.MainView;
                // Reaching a working state drops any earlier error text, so it does not show up
                // again after a later status change.
                ErrorMessage = "";
            }
            else if (AppStatus == AppStatus.CodeMissing)
            {
                NWPublisherAppView = AppViews.CodeMissing;
                ErrorMessage = "";
            }
            else if (AppStatus == AppStatus.CodeIncorrect)
            {
                NWPublisherAppView = AppViews.CodeIncorrect;
            }
            else if (ErrorMessage!.IsInternetError())
            {
                NWPublisherAppView = AppViews.InternetConnectionErrorView;
            }
            else
            {
                NWPublisherAppView = AppViews.ErrorView;
            }
        }

        /// <summary>
        /// Raises notifications for the six computed summary texts so bound controls read fresh
        /// counts. Nothing else here triggers them.
        /// </summary>
        public void UpdateSummaryText()
        {
            RaisePropertyChanged("AppPersonsText");
            RaisePropertyChanged("ConnectedPersonsText");
            RaisePropertyChanged("DelegatedPersonsText");
            RaisePropertyChanged("NotConnectedPersonsText");
            RaisePropertyChanged("LatestAppVersionText");
            RaisePropertyChanged("OldAppVersionText");
        }

        /// <summary>
        /// Sets Connecting first, which shows the connecting view, then runs the connector's
        /// Connect on a thread-pool thread with the congregation ID and the given code. The tuple
        /// assignment sets AppStatus before ErrorMessage, so the SetAppView triggered by AppStatus
        /// still sees the old message; callers that need the new one call SetAppView afterwards.
        /// </summary>
        public async Task<(AppStatus, string)> Connect(string code)
        {
            if (JWSchedulerDataObject.AppConnector != null)
            {
                AppStatus = AppStatus.Connecting;
                (AppStatus, ErrorMessage) = await Task.Run(() => JWSchedulerDataObject.AppConnector.Connect(JWSchedulerDataObject.Congregation!.ID, code));
            }
            else
            {
                // Without a connector the status becomes Error with a fixed message, which
                // SetAppView sends to the internet-error view or the error view according to that
                // message.
                AppStatus = AppStatus.Error;
                ErrorMessage = "Connect() - AppConnector NULL";
            }
            // Returns whatever the two properties hold after the step, so callers can assign the
            // pair back without changing anything.
            return (AppStatus, ErrorMessage);
        }

        /// <summary>
        /// Opens the notifications log file in a new process when the file exists. If the file is
        /// missing, a small information dialog owned by the main window reports an empty log.
        /// </summary>
        public void GetNotificationsLog()
        {
            if (File.Exists(ProgramConstants.LOG_FOLDER + ProgramConstants.APP_NOTIFICATIONS_LOG_FILENAME))
            {
                var process = new Process();
                process.StartInfo.FileName = ProgramConstants.LOG_FOLDER + ProgramConstants.APP_NOTIFICATIONS_LOG_FILENAME!;
                // Any failure to start the process is swallowed, so the user then sees neither the
                // log nor a message.
                process.StartInfo.Verb = "";

                try
                {
                    process.Start();
                }
                catch (Exception) { }
            }
            else
            {
                var view = new CustomMessageInformationSmallView(JWSchedulerDataObject.ProgramUI.LogEmpty) { Owner = Application.Current.MainWindow, DataContext = this };
                view.ShowDialog();
            }
        }

        /// <summary>
        /// Awaits the connector's DisableApp without reading its result, then marks the app as off:
        /// status NotConnected, AppEnabled false, PIN emptied, app data cleared and every
        /// AppVersion blanked. The version summary counts change accordingly once UpdateSummaryText
        /// runs. It returns true on every path that completes.
        /// </summary>
        public async Task<bool> DisableApp()
        {
            AppStatus = AppStatus.Connecting;
            // Needs AppConnector to be set; this method makes no null check, unlike Connect.
            await JWSchedulerDataObject.AppConnector.DisableApp();
            AppStatus = AppStatus.NotConnected;
            JWSchedulerDataObject.Congregation.AppEnabled = false;
            JWSchedulerDataObject.Congregation.CongregationPIN = "";

            // Local queued app data is cleared along with the flags, so nothing queued before
            // disabling is sent later.
            JWSchedulerDataObject.ClearAppData();
            foreach (var person in JWSchedulerDataObject.PersonsListApp)
            {
                person.AppVersion = "";
            }

            // The AppStatus setter already called SetAppView if the status changed. This call also
            // covers the case where the status was NotConnected already.
            SetAppView();

            // Elders are emailed only when congregation sharing is enabled.
            if (JWSchedulerDataObject.Congregation.CongregationSharingEnabled)
            {
                JWSchedulerDataObject.SharingConnector.EmailAllElders(JWSchedulerDataObject.CongregationLanguageUI.CongregationAppDisabled, JWSchedulerDataObject.GetMyLogName(), "N/A");
            }

            return true;
        }

        /// <summary>
        /// Draws a uniformly distributed six-digit PIN from a cryptographic random generator. Draws
        /// above the largest multiple of range are rejected, so every remainder is equally likely.
        /// The result lies between 123456 and 987653, so it always has six digits, which matches
        /// the length check in ReconnectExecuteAsync.
        /// </summary>
        private static string CreateCongregationPIN()
        {
            const uint range = 987654 - 123456;
            // uint.MaxValue % range is 767433, so limit is 4294967295 - 767433 = 4294199862. A
            // draw of that size or more would give the lowest remainders one extra chance, so it
            // is thrown away and drawn again.
            uint limit = uint.MaxValue - (uint.MaxValue % range);
            var bytes = new byte[4];
            uint value;

            using (var rng = RandomNumberGenerator.Create())
            {
                do
                {
                    rng.GetBytes(bytes);
                    // Four random bytes become one unsigned 32-bit number covering the whole uint
                    // range.
                    value = BitConverter.ToUInt32(bytes, 0);
                } while (value >= limit);
            }

            // Example: a draw of 1000000 gives 1000000 % 864198 = 135802, and 123456 + 135802 =
            // 259258.
            return (123456 + (value % range)).ToString();
        }

        /// <summary>
        /// Builds the row list for the selected category. Entries of that category are grouped by
        /// the key that identifies one object, and the first entry of each group stands for it. Its
        /// DisplayName is filled in and the rows are sorted by that name. AppData is a class, so
        /// DisplayName is written onto the same objects that AppLogs holds.
        /// </summary>
        private void CreateAppLogDataList()
        {
            var tempDisplays = new List<AppData>();
            if (SelectedLogDataType == AppDataTypes.PersonImport)
            {
                // Imports are keyed by person, so each imported person gets one row.
                foreach (var temp in AppLogs.Where(x => x.Type == AppDataTypes.PersonImport).GroupBy(p => p.PersonID).Select(g => g.First()))
                {
                    temp.DisplayName = GetAppLogDataDisplayName(temp);
                    tempDisplays.Add(temp);
                }
            }
            else if (SelectedLogDataType == AppDataTypes.Person)
            {
                // The person view gathers Person entries and the three assignment types together,
                // keyed by PersonID. It leaves out entries with the Import action.
                foreach (var temp in AppLogs.Where(x => (x.Type == AppDataTypes.Person || x.Type == AppDataTypes.CLMAssignment || x.Type == AppDataTypes.Assignment || x.Type == AppDataTypes.Duty) && x.Action != AppDataActions.Import).GroupBy(p => p.PersonID).Select(g => g.First()))
                {
                    temp.DisplayName = GetAppLogDataDisplayName(temp);
                    tempDisplays.Add(temp);
                }
            }
            else if (SelectedLogDataType == AppDataTypes.AppFeatures)
            {
                // Feature changes are keyed by DataID, so entries with equal DataID collapse into
                // one row.
                foreach (var temp in AppLogs.Where(x => x.Type == AppDataTypes.AppFeatures).GroupBy(p => p.DataID).Select(g => g.First()))
                {
                    temp.DisplayName = GetAppLogDataDisplayName(temp);
                    tempDisplays.Add(temp);
                }
            }
            else if (SelectedLogDataType == AppDataTypes.InformationBoard)
            {
                // The information board merges announcements and documents keyed only by DataID,
                // so an announcement and a document with the same ID share one row.
                foreach (var temp in AppLogs.Where(x => x.Type == AppDataTypes.CongregationAnnouncement || x.Type == AppDataTypes.CongregationDocument).GroupBy(p => p.DataID).Select(g => g.First()))
                {
                    temp.DisplayName = GetAppLogDataDisplayName(temp);
                    tempDisplays.Add(temp);
                }
            }
            else if (SelectedLogDataType == AppDataTypes.FieldServiceGroup)
            {
                // Group categories are keyed by GroupID, so all changes to one group collapse into
                // one row.
                foreach (var temp in AppLogs.Where(x => x.Type == SelectedLogDataType).GroupBy(p => p.GroupID).Select(g => g.First()))
                {
                    temp.DisplayName = GetAppLogDataDisplayName(temp);
                    tempDisplays.Add(temp);
                }
            }
            else if (SelectedLogDataType == AppDataTypes.OtherGroup)
            {
                foreach (var temp in AppLogs.Where(x => x.Type == SelectedLogDataType).GroupBy(p => p.GroupID).Select(g => g.First()))
                {
                    temp.DisplayName = GetAppLogDataDisplayName(temp);
                    tempDisplays.Add(temp);
                }
            }
            else
            {
                // Every other category is keyed by DataID and ScheduleID together. This keeps
                // apart schedule entries, such as meeting weeks, that differ only in ScheduleID.
                foreach (var temp in AppLogs.Where(x => x.Type == SelectedLogDataType).GroupBy(p => new { p.DataID, p.ScheduleID }).Select(g => g.First()))
                {
                    temp.DisplayName = GetAppLogDataDisplayName(temp);
                    tempDisplays.Add(temp);
                }
            }

            // Assigning a new collection instead of refilling the old one raises a single
            // AppLogDataList notification.
            AppLogDataList = new ObservableCollection<AppData>(tempDisplays.OrderBy(x => x.DisplayName));
        }

        /// <summary>
        /// Lists the full history of the selected row, newest first, using the same type filter and
        /// key as CreateAppLogDataList so the details match the row. Clearing first means a null
        /// selection leaves empty details. Every += goes through the property setter, so each
        /// appended line raises its own notification.
        /// </summary>
        private void CreateAppLogDataDetails()
        {
            AppLogDataDetails = "";

            if (SelectedAppData != null)
            {
                if (SelectedLogDataType == AppDataTypes.Person)
                {
                    // Unlike the row list, this person branch keeps entries whose action is
                    // Import.
                    foreach (var data in AppLogs.Where(x => (x.Type == AppDataTypes.Person || x.Type == AppDataTypes.CLMAssignment || x.Type == AppDataTypes.Assignment || x.Type == AppDataTypes.Duty) && x.PersonID == SelectedAppData.PersonID).OrderByDescending(x => x.LogTimestamp))
                    {
                        AppLogDataDetails += GetAppLogDataDetails(data) + Environment.NewLine;
                    }
                }
                else if (SelectedLogDataType == AppDataTypes.InformationBoard)
                {
                    foreach (var data in AppLogs.Where(x => (x.Type == AppDataTypes.CongregationAnnouncement || x.Type == AppDataTypes.CongregationDocument) && x.DataID == SelectedAppData.DataID).OrderByDescending(x => x.LogTimestamp))
                    {
                        AppLogDataDetails += GetAppLogDataDetails(data) + Environment.NewLine;
                    }
                }
                else if (SelectedLogDataType == AppDataTypes.PersonImport)
                {
                    foreach (var data in AppLogs.Where(x => x.Type == SelectedLogDataType && x.PersonID == SelectedAppData.PersonID).OrderByDescending(x => x.LogTimestamp))
                    {
                        AppLogDataDetails += GetAppLogDataDetails(data) + Environment.NewLine;
                    }
                }
                else
                {
                    // For the remaining categories, HelperMethods.IsGroupObjectAppDataType decides
                    // the key: GroupID for group types, otherwise DataID together with ScheduleID.
                    foreach (var data in AppLogs.Where(x => x.Type == SelectedLogDataType && (HelperMethods.IsGroupObjectAppDataType(x.Type) ? x.GroupID == SelectedAppData.GroupID : x.DataID == SelectedAppData.DataID && x.ScheduleID == SelectedAppData.ScheduleID)).OrderByDescending(x => x.LogTimestamp))
                    {
                        AppLogDataDetails += GetAppLogDataDetails(data) + Environment.NewLine;
                    }
                }
            }
        }

        /// <summary>
        /// Chooses the row caption from the entry's type and action. Removed objects show "x "
        /// followed by the RemoveName stored in the entry, so the caption does not depend on
        /// looking up an ID. Types without a branch reach the last two cases: RemoveName for
        /// removals, otherwise the person named by PersonID.
        /// </summary>
        private string GetAppLogDataDisplayName(AppData data)
        {
            if (data.Type == AppDataTypes.Congregation)
            {
                // Every congregation entry shows the congregation name, so all of them read alike.
                return JWSchedulerDataObject.Congregation!.Name!;
            }
            else if (data.Type == AppDataTypes.AppFeatures)
            {
                return JWSchedulerDataObject.ProgramUI.AppFeaturesUpdated;
            }
            else if (data.Type == AppDataTypes.CongregationEvent)
            {
                if (data.Action == AppDataActions.Remove)
                {
                    return "x " + data.RemoveName;
                }
                else
                {
                    return JWSchedulerDataObject.GetCongregationEventName(data.DataID.ToString());
                }
            }
            else if (data.Type == AppDataTypes.CongregationAnnouncement)
            {
                if (data.Action == AppDataActions.Remove)
                {
                    return "x " + data.RemoveName;
                }
                else
                {
                    return JWSchedulerDataObject.GetCongregationAnnouncementTitle(data.DataID.ToString())!;
                }
            }
            else if (data.Type == AppDataTypes.CongregationDocument)
            {
                if (data.Action == AppDataActions.Remove)
                {
                    return "x " + data.RemoveName;
                }
                else
                {
                    return JWSchedulerDataObject.GetCongregationDocumentTitle(data.DataID.ToString())!;
                }
            }
            else if (data.Type == AppDataTypes.CLMAssignment || data.Type == AppDataTypes.Assignment || data.Type == AppDataTypes.Duty)
            {
                // Assignment entries show the person they belong to, which matches the PersonID
                // grouping in the person view.
                return JWSchedulerDataObject.GetPersonDisplayName(data.PersonID, false)!;
            }
            else if (data.Type == AppDataTypes.CLMMeetingSchedule || data.Type == AppDataTypes.WeekendMeetingSchedule)
            {
                // The first piece is the yyyyMMdd date, and the last piece is looked up as a
                // language group ID (language groups are other groups) whose name is appended. If
                // no group matches, as for the congregation's own -2, nothing is appended.
                var date = data.ScheduleID.Split('-').FirstOrDefault();
                var languageID = data.ScheduleID.Split('-').LastOrDefault();
                // The date piece must parse as yyyyMMdd and the last piece as an int. Otherwise
                // ParseExact or int.Parse throws out of CreateAppLogDataList, and the list is not
                // rebuilt.
                return DateTime.ParseExact(date!, "yyyyMMdd", CultureInfo.InvariantCulture).ToString("yyyy-MM-dd") + JWSchedulerDataObject.GetOtherGroupName(int.Parse(languageID!));
            }
            else if (data.Type == AppDataTypes.FieldServiceSchedule)
            {
                // DataID holds the week date as an eight-digit number, as EnableAppExecuteAsync
                // writes it, and is turned back into yyyy-MM-dd text here.
                return DateTime.ParseExact(data.DataID.ToString(), "yyyyMMdd", CultureInfo.InvariantCulture).ToString("yyyy-MM-dd");
            }
            else if (data.Type == AppDataTypes.PublicWitnessingSchedule)
            {
                // Public witnessing schedule entries carry no per-item ID, so every row reads the
                // same fixed caption.
                return JWSchedulerDataObject.ProgramUI.PublicWitnessingSchedule + JWSchedulerDataObject.ProgramUI.SPACECHAR + JWSchedulerDataObject.ProgramUI.Updated;
            }
            else if (data.Type == AppDataTypes.Person)
            {
                if (data.Action == AppDataActions.Remove)
                {
                    return "x " + data.RemoveName;
                }
                else
                {
                    return JWSchedulerDataObject.GetPersonDisplayName(data.PersonID, false)!;
                }
            }
            else if (data.Type == AppDataTypes.FieldServiceGroup)
            {
                if (data.Action == AppDataActions.Remove)
                {
                    return "x " + data.RemoveName;
                }
                else
                {
                    return JWSchedulerDataObject.GetFieldServiceGroupName(data.GroupID)!;
                }
            }
            else if (data.Type == AppDataTypes.OtherGroup)
            {
                if (data.Action == AppDataActions.Remove)
                {
                    return "x " + data.RemoveName;
                }
                else
                {
                    return JWSchedulerDataObject.GetOtherGroupName(data.GroupID)!;
                }
            }
            else if (data.Type == AppDataTypes.PersonImport)
            {
                // Import rows are named by person, matching their PersonID grouping.
                return JWSchedulerDataObject.GetPersonDisplayName(data.PersonID, false)!;
            }
            else if (data.Type == AppDataTypes.PublicWitnessingReservation)
            {
                return JWSchedulerDataObject.ProgramUI.SyncAppReservations;
            }
            else if (data.Action == AppDataActions.Remove)
            {
                return "x " + data.RemoveName;
            }
            else
            {
                return JWSchedulerDataObject.GetPersonDisplayName(data.PersonID, false)!;
            }
        }

        /// <summary>
        /// Builds one detail line: the timestamp in Settings.LogDateFormat, the upper-cased action
        /// word and the localized type name, RemoveName for removals, the description in
        /// parentheses when present, and then, after a bar, the name for SharedPersonID and the
        /// program version. The localized AppDataTypes array is indexed by the enum's numeric
        /// value, so its order must follow the enum. Actions other than the four handled here add
        /// no action text.
        /// </summary>
        private string GetAppLogDataDetails(AppData data)
        {
            string tempString = data.LogTimestamp.ToString(JWSchedulerDataObject.Settings.LogDateFormat) + ": ";
            if (data.Action == AppDataActions.New)
            {
                tempString += JWSchedulerDataObject.ProgramUI.New.ToUpper() + " " + JWSchedulerDataObject.CongregationLanguageUI!.AppDataTypes![(int)data.Type];
            }
            else if (data.Action == AppDataActions.Change)
            {
                tempString += JWSchedulerDataObject.ProgramUI.Change.ToUpper() + " " + JWSchedulerDataObject.CongregationLanguageUI!.AppDataTypes![(int)data.Type];
            }
            else if (data.Action == AppDataActions.Remove)
            {
                tempString += JWSchedulerDataObject.ProgramUI.Remove.ToUpper() + " " + JWSchedulerDataObject.CongregationLanguageUI!.AppDataTypes![(int)data.Type] + " - " + data.RemoveName;
            }
            else if (data.Action == AppDataActions.Import)
            {
                tempString += JWSchedulerDataObject.ProgramUI.Import.ToUpper() + " " + JWSchedulerDataObject.CongregationLanguageUI!.AppDataTypes![(int)data.Type];
            }

            // Blank or whitespace-only descriptions are left out, so no empty parentheses appear.
            if (!string.IsNullOrWhiteSpace(data.Description))
            {
                tempString += " (" + data.Description + ")";
            }

            // The bar separates what happened from who sent it and from which program version.
            tempString += " | " + JWSchedulerDataObject.GetPersonDisplayName(data.SharedPersonID, false) + " " + data.ProgramVersion;

            return tempString;
        }

        /// <summary>
        /// Each read of a command property creates a new RelayCommand. CanEnableAppExecute gates
        /// this one.
        /// </summary>
        public ICommand EnableApp
        {
            get
            {
                return new RelayCommand(EnableAppExecuteAsync, CanEnableAppExecute);
            }
        }

        /// <summary>
        /// Enabling requires a valid congregation ID, an activated program and edit access to the
        /// app area.
        /// </summary>
        private bool CanEnableAppExecute()
        {
            return JWSchedulerDataObject.Congregation.ID!.IsCongregationIDValid() && JWSchedulerDataObject.ProgramStatus != ProgramStatusTypes.ProgramNotActivated && JWSchedulerDataObject.UserAccess.NWPublisherAppAccess == ViewAccessTypes.Edit;
        }

        /// <summary>
        /// Enables the app after confirmation. A first Connect with an empty code queries the
        /// service, and only a WaitingPIN answer continues: a new PIN is generated, AppEnabled is
        /// set and the congregation data is pushed, then a second Connect uses that PIN. After a
        /// successful second connect, entries for everything current are queued and the send dialog
        /// opens.
        /// </summary>
        private async void EnableAppExecuteAsync()
        {
            var view = new CustomAreYouSure() { Owner = Application.Current.MainWindow, DataContext = this };
            if (view.ShowDialog() == true)
            {
                AppStatus = AppStatus.Connecting;

                (AppStatus, ErrorMessage) = await Connect("");

                // Any other answer, Connected or an error alike, skips setup and leaves the view
                // to the final SetAppView.
                if (AppStatus == AppStatus.WaitingPIN)
                {
                    // WaitingPIN has no view of its own in SetAppView, so the status moves back to
                    // Connecting for the setup steps.
                    AppStatus = AppStatus.Connecting;

                    // The PIN and the enabled flag must be set before UpdateCongregationData so
                    // the push carries them. The second Connect then uses the same PIN.
                    JWSchedulerDataObject.Congregation.CongregationPIN = CreateCongregationPIN();
                    JWSchedulerDataObject.Congregation.AppEnabled = true;
                    (AppStatus, ErrorMessage) = await JWSchedulerDataObject.AppConnector.UpdateCongregationData();
                    // The second Connect runs only if pushing the new PIN and the enabled flag
                    // returned Connected.
                    if (AppStatus == AppStatus.Connected)
                    {
                        (AppStatus, ErrorMessage) = await Connect(JWSchedulerDataObject.Congregation!.CongregationPIN!);
                        if (AppStatus == AppStatus.Connected)
                        {
                            // This first feature entry records the enabling itself; the entries
                            // after it load current data.
                            JWSchedulerDataObject.AddAppData(new AppData() { Type = AppDataTypes.AppFeatures, Action = AppDataActions.Change, Description = JWSchedulerDataObject.ProgramUI.EnableJWSPublisherApp });

                            // Events are included when they started within the last six days or
                            // have an end date still in the future. Group events are queued under
                            // their field service group or other group with the GroupEvent action,
                            // and the rest as congregation events.
                            foreach (var cevent in JWSchedulerDataObject.CongregationEvents.Where(x => (x.StartDate >= DateTime.Now.AddDays(-6) || (x.EndDate != null && x.EndDate > DateTime.Now))).ToList())
                            {
                                if (cevent.FieldServiceGroupID > 0)
                                {
                                    JWSchedulerDataObject.AddAppData(new AppData() { Type = AppDataTypes.FieldServiceGroup, Action = AppDataActions.GroupEvent, DataID = cevent.ID, Description = cevent.Name, GroupID = cevent.FieldServiceGroupID });
                                }
                                else if (cevent.OtherGroupID > 0)
                                {
                                    JWSchedulerDataObject.AddAppData(new AppData() { Type = AppDataTypes.OtherGroup, Action = AppDataActions.GroupEvent, DataID = cevent.ID, Description = cevent.Name, GroupID = cevent.OtherGroupID });
                                }
                                else
                                {
                                    JWSchedulerDataObject.AddAppData(new AppData() { Type = AppDataTypes.CongregationEvent, Action = AppDataActions.New, DataID = cevent.ID, Description = cevent.Name });
                                }
                            }

                            // Only announcements that have not expired are queued; documents
                            // follow the same rule below.
                            foreach (var cannoucements in JWSchedulerDataObject.CongregationAnnouncements.Where(x => x.ExpiryDate >= DateTime.Now).ToList())
                            {
                                JWSchedulerDataObject.AddAppData(new AppData() { Type = AppDataTypes.CongregationAnnouncement, Action = AppDataActions.New, DataID = cannoucements.ID, Description = JWSchedulerDataObject.ProgramUI.EnableJWSPublisherApp });
                            }

                            foreach (var cdocument in JWSchedulerDataObject.CongregationDocuments.Where(x => x.ExpiryDate >= DateTime.Now).ToList())
                            {
                                JWSchedulerDataObject.AddAppData(new AppData() { Type = AppDataTypes.CongregationDocument, Action = AppDataActions.New, DataID = cdocument.ID, Description = JWSchedulerDataObject.ProgramUI.EnableJWSPublisherApp });
                            }

                            //CLM Schedules
                            for (var date = DateTime.Now.AddDays(-6).GetNextWeekday(DayOfWeek.Monday); date < DateTime.Now.AddMonths(2); date = date.AddDays(7))
                            {
                                // ScheduleID joins the yyyyMMdd date, a dash and -2. The loop
                                // starts from the weekday that GetNextWeekday finds from six days
                                // back and adds one entry per week while the date is earlier than
                                // two months ahead.
                                JWSchedulerDataObject.AddAppData(new AppData() { Type = AppDataTypes.CLMMeetingSchedule, Action = AppDataActions.New, ScheduleID = date.Date.ToString("yyyyMMdd") + "-" + (-2), Description = JWSchedulerDataObject.ProgramUI.EnableJWSPublisherApp });
                            }

                            //Weekend Schedules
                            for (var date = DateTime.Now.AddDays(-6).GetNextWeekday(DayOfWeek.Saturday); date < DateTime.Now.AddMonths(2); date = date.AddDays(7))
                            {
                                // Covers the same range as the CLM loop, stepping weekly from a
                                // Saturday.
                                JWSchedulerDataObject.AddAppData(new AppData() { Type = AppDataTypes.WeekendMeetingSchedule, Action = AppDataActions.New, ScheduleID = date.Date.ToString("yyyyMMdd") + "-" + (-2), Description = JWSchedulerDataObject.ProgramUI.EnableJWSPublisherApp });
                            }

                            //Field Service Groups Schedule
                            for (var date = DateTime.Now.AddDays(-6).GetNextWeekday(DayOfWeek.Monday); date < DateTime.Now.AddMonths(2); date = date.AddDays(7))
                            {
                                // This schedule is keyed by DataID, the date as an eight-digit
                                // int, not by a ScheduleID string. GetAppLogDataDisplayName reads
                                // it back in the same format.
                                JWSchedulerDataObject.AddAppData(new AppData() { Type = AppDataTypes.FieldServiceSchedule, Action = AppDataActions.New, DataID = int.Parse(date.ToString("yyyyMMdd")), Description = JWSchedulerDataObject.ProgramUI.EnableJWSPublisherApp });
                            }

                            //Public Witnessing
                            JWSchedulerDataObject.AddAppData(new AppData() { Type = AppDataTypes.PublicWitnessingSchedule, Action = AppDataActions.Change, Description = JWSchedulerDataObject.ProgramUI.ShowPublicWitnessing });
                            // Schedule and reservations are queued once each, not per item.
                            JWSchedulerDataObject.AddAppData(new AppData() { Type = AppDataTypes.PublicWitnessingReservation, Action = AppDataActions.Change, Description = JWSchedulerDataObject.ProgramUI.ShowPublicWitnessing });

                            //Publishers
                            foreach (var person in JWSchedulerDataObject.PersonsListApp)
                            {
                                // Every person in PersonsListApp, delegated or not, gets a
                                // PersonRefresh entry.
                                JWSchedulerDataObject.AddAppData(new AppData() { Type = AppDataTypes.Person, Action = AppDataActions.PersonRefresh, PersonID = person.PersonID, Description = JWSchedulerDataObject.ProgramUI.EnableJWSPublisherApp });
                            }

                            //Field Service Groups
                            foreach (var group in JWSchedulerDataObject.FieldServiceGroups)
                            {
                                // Every field service group gets a New entry keyed by GroupID; the
                                // other-group loop below does the same.
                                JWSchedulerDataObject.AddAppData(new AppData() { Type = AppDataTypes.FieldServiceGroup, Action = AppDataActions.New, GroupID = group.ID, Description = JWSchedulerDataObject.ProgramUI.EnableJWSPublisherApp });

                            }

                            //Other Groups
                            foreach (var group in JWSchedulerDataObject.OtherGroups)
                            {
                                JWSchedulerDataObject.AddAppData(new AppData() { Type = AppDataTypes.OtherGroup, Action = AppDataActions.New, GroupID = group.ID, Description = JWSchedulerDataObject.ProgramUI.EnableJWSPublisherApp });

                            }

                            // The send dialog is shown through the dispatcher, owned by the main
                            // window and bound to this view-model.
                            Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                var view = new AppSendAppDataMessageView() { Owner = Application.Current.MainWindow, DataContext = this };
                                view.ShowDialog();
                            }));
                        }

                        // This email goes out whenever the PIN push succeeded and sharing is
                        // enabled, even if the second Connect did not reach Connected.
                        if (JWSchedulerDataObject.Congregation.CongregationSharingEnabled)
                        {
                            JWSchedulerDataObject.SharingConnector.EmailAllElders(JWSchedulerDataObject.CongregationLanguageUI!.CongregationAppPINChanged, JWSchedulerDataObject.GetMyLogName(), "N/A");
                        }
                    }
                }

                // Runs after all awaits so the view reflects the final ErrorMessage as well as the
                // final status.
                SetAppView();
            }
        }

        public ICommand Reconnect
        {
            get
            {
                // Reconnect has no can-execute check.
                return new RelayCommand(ReconnectExecuteAsync);
            }
        }

        /// <summary>
        /// A typed PIN replaces the stored one only if it has exactly six characters; otherwise the
        /// stored congregation PIN is retried unchanged. SetAppView is not called again afterwards,
        /// so the view comes only from the AppStatus setter.
        /// </summary>
        private async void ReconnectExecuteAsync()
        {
            if (!string.IsNullOrWhiteSpace(CongregationPIN) && CongregationPIN.Length == 6)
            {
                JWSchedulerDataObject.Congregation.CongregationPIN = CongregationPIN;
                // Clearing the field after copying means a second click retries the stored PIN.
                CongregationPIN = "";
            }

            (AppStatus, ErrorMessage) = await Connect(JWSchedulerDataObject.Congregation.CongregationPIN);
        }

        public ICommand OpenAppLogs
        {
            get
            {
                return new RelayCommand(OpenAppLogsExecuteAsync, CanOpenAppLogsExecute);
            }
        }

        /// <summary>
        /// Viewing logs needs an activated program and edit access; unlike enabling, the
        /// congregation ID is not checked.
        /// </summary>
        private bool CanOpenAppLogsExecute()
        {
            return JWSchedulerDataObject.ProgramStatus != ProgramStatusTypes.ProgramNotActivated && JWSchedulerDataObject.UserAccess.NWPublisherAppAccess == ViewAccessTypes.Edit;
        }

        /// <summary>
        /// Fetches logs through a three-value tuple, replacing AppLogs along with the status and
        /// message. The list is rebuilt for the current SelectedLogDataType because assigning
        /// AppLogs does not rebuild it. On any status other than Connected, the dialog does not
        /// open.
        /// </summary>
        private async void OpenAppLogsExecuteAsync()
        {
            AppStatus = AppStatus.Connecting;

            (AppStatus, ErrorMessage, AppLogs) = await JWSchedulerDataObject.AppConnector.GetAppLogs();
            if (AppStatus == AppStatus.Connected)
            {
                CreateAppLogDataList();

                var view = new AppLogsView() { Owner = Application.Current.MainWindow, DataContext = this };
                view.ShowDialog();
            }
        }

        public ICommand EnableDisableSubmitReports
        {
            get
            {
                return new RelayCommand(EnableDisableSubmitReportsExecute);
            }
        }

        /// <summary>
        /// On confirmation, logs the current value of AllowAppSubmitReport as the new setting and
        /// opens the send dialog. Declining inverts the flag instead, and nothing is queued.
        /// </summary>
        private void EnableDisableSubmitReportsExecute()
        {
            var view = new CustomAreYouSure() { Owner = Application.Current.MainWindow, DataContext = this };
            if (view.ShowDialog() == true)
            {
                if (JWSchedulerDataObject.Congregation.AllowAppSubmitReport == true)
                {
                    JWSchedulerDataObject.AddAppData(new AppData() { Type = AppDataTypes.AppFeatures, Action = AppDataActions.Change, Description = JWSchedulerDataObject.ProgramUI.AllowSubmitReports + ": " + JWSchedulerDataObject.ProgramUI.Yes });
                }
                else
                {
                    JWSchedulerDataObject.AddAppData(new AppData() { Type = AppDataTypes.AppFeatures, Action = AppDataActions.Change, Description = JWSchedulerDataObject.ProgramUI.AllowSubmitReports + ": " + JWSchedulerDataObject.ProgramUI.No });

                    // Turning reports off also clears AppShowAllowDataProcessingMessage when it is
                    // set, and queues a separate feature entry for that change.
                    if (JWSchedulerDataObject.Congregation.AppShowAllowDataProcessingMessage == true)
                    {
                        JWSchedulerDataObject.Congregation.AppShowAllowDataProcessingMessage = false;
                        JWSchedulerDataObject.AddAppData(new AppData() { Type = AppDataTypes.AppFeatures, Action = AppDataActions.Change, Description = JWSchedulerDataObject.ProgramUI.ShowAllowDataProcessingMessage + ": " + JWSchedulerDataObject.ProgramUI.No });
                    }
                }

                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    var view = new AppSendAppDataMessageView() { Owner = Application.Current.MainWindow, DataContext = this };
                    view.ShowDialog();
                }));
            }
            else
            {
                // Declining changes nothing but this flag.
                JWSchedulerDataObject.Congregation.AllowAppSubmitReport = !JWSchedulerDataObject.Congregation.AllowAppSubmitReport;
            }
        }

        public ICommand EnableDisableShowAllowDataProcessingMessage
        {
            get
            {
                return new RelayCommand(EnableDisableShowAllowDataProcessingMessageExecute);
            }
        }

        /// <summary>
        /// Same pattern for AppShowAllowDataProcessingMessage: confirming queues only the feature
        /// entry with its current value, and declining inverts the flag.
        /// </summary>
        private void EnableDisableShowAllowDataProcessingMessageExecute()
        {
            var view = new CustomAreYouSure() { Owner = Application.Current.MainWindow, DataContext = this };
            if (view.ShowDialog() == true)
            {
                if (JWSchedulerDataObject.Congregation.AppShowAllowDataProcessingMessage == true)
                {
                    JWSchedulerDataObject.AddAppData(new AppData() { Type = AppDataTypes.AppFeatures, Action = AppDataActions.Change, Description = JWSchedulerDataObject.ProgramUI.ShowAllowDataProcessingMessage + ": " + JWSchedulerDataObject.ProgramUI.Yes });
                }
                else
                {
                    JWSchedulerDataObject.AddAppData(new AppData() { Type = AppDataTypes.AppFeatures, Action = AppDataActions.Change, Description = JWSchedulerDataObject.ProgramUI.ShowAllowDataProcessingMessage + ": " + JWSchedulerDataObject.ProgramUI.No });
                }

                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    var view = new AppSendAppDataMessageView() { Owner = Application.Current.MainWindow, DataContext = this };
                    view.ShowDialog();
                }));
            }
            else
            {
                JWSchedulerDataObject.Congregation.AppShowAllowDataProcessingMessage = !JWSchedulerDataObject.Congregation.AppShowAllowDataProcessingMessage;
            }
        }

        public ICommand EnableDisableShowFieldServiceHistory
        {
            get
            {
                return new RelayCommand(EnableDisableShowFieldServiceHistoryExecute);
            }
        }

        /// <summary>
        /// Toggles field service history. Confirming logs the current flag and then, whichever way
        /// it goes, queues a Change entry for every undelegated person so their data is sent again.
        /// </summary>
        private void EnableDisableShowFieldServiceHistoryExecute()
        {
            var view = new CustomAreYouSure() { Owner = Application.Current.MainWindow, DataContext = this };
            if (view.ShowDialog() == true)
            {
                if (JWSchedulerDataObject.Congregation.AppShowFieldServiceHistory == true)
                {
                    JWSchedulerDataObject.AddAppData(new AppData() { Type = AppDataTypes.AppFeatures, Action = AppDataActions.Change, Description = JWSchedulerDataObject.ProgramUI.ShowFieldServiceHistory + ": " + JWSchedulerDataObject.ProgramUI.Yes });
                }
                else
                {
                    JWSchedulerDataObject.AddAppData(new AppData() { Type = AppDataTypes.AppFeatures, Action = AppDataActions.Change, Description = JWSchedulerDataObject.ProgramUI.ShowFieldServiceHistory + ": " + JWSchedulerDataObject.ProgramUI.No });
                }

                foreach (var p in JWSchedulerDataObject.PersonsListApp.Where(x => x.DelegateID == 0))
                {
                    JWSchedulerDataObject.AddAppData(new AppData() { Type = AppDataTypes.Person, Action = AppDataActions.Change, PersonID = p.PersonID, Description = JWSchedulerDataObject.ProgramUI.ShowFieldServiceHistory });
                }

                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    var view = new AppSendAppDataMessageView() { Owner = Application.Current.MainWindow, DataContext = this };
                    view.ShowDialog();
                }));
            }
            else
            {
                JWSchedulerDataObject.Congregation.AppShowFieldServiceHistory = !JWSchedulerDataObject.Congregation.AppShowFieldServiceHistory;
            }
        }

        public ICommand EnableDisableAppShowPublishersContactInformation
        {
            get
            {
                return new RelayCommand(EnableDisableAppShowPublishersContactInformationExecute);
            }
        }

        /// <summary>
        /// Toggles publisher contact information. Confirming logs the current flag and queues a
        /// Change entry for each field service group, in both directions.
        /// </summary>
        private void EnableDisableAppShowPublishersContactInformationExecute()
        {
            var view = new CustomAreYouSure() { Owner = Application.Current.MainWindow, DataContext = this };
            if (view.ShowDialog() == true)
            {
                if (JWSchedulerDataObject.Congregation.AppShowPublishersContactInformation == true)
                {
                    JWSchedulerDataObject.AddAppData(new AppData() { Type = AppDataTypes.AppFeatures, Action = AppDataActions.Change, Description = JWSchedulerDataObject.ProgramUI.ShowFieldServiceGroupContactInformation + ": " + JWSchedulerDataObject.ProgramUI.Yes });
                }
                else
                {
                    JWSchedulerDataObject.AddAppData(new AppData() { Type = AppDataTypes.AppFeatures, Action = AppDataActions.Change, Description = JWSchedulerDataObject.ProgramUI.ShowFieldServiceGroupContactInformation + ": " + JWSchedulerDataObject.ProgramUI.No });
                }

                foreach (var group in JWSchedulerDataObject.FieldServiceGroups)
                {
                    JWSchedulerDataObject.AddAppData(new AppData() { Type = AppDataTypes.FieldServiceGroup, Action = AppDataActions.Change, GroupID = group.ID, Description = JWSchedulerDataObject.ProgramUI.ShowFieldServiceGroupContactInformation });
                }

                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    var view = new AppSendAppDataMessageView() { Owner = Application.Current.MainWindow, DataContext = this };
                    view.ShowDialog();
                }));
            }
            else
            {
                JWSchedulerDataObject.Congregation.AppShowPublishersContactInformation = !JWSchedulerDataObject.Congregation.AppShowPublishersContactInformation;
            }

        }

        public ICommand EnableDisableShowPublicWitnessing
        {
            get
            {
                return new RelayCommand(EnableDisableShowPublicWitnessingExecute);
            }
        }

        /// <summary>
        /// Toggles public witnessing. Turning it on queues a Change entry for every undelegated
        /// person and for the schedule and reservations. Turning it off queues only Remove entries
        /// for the schedule and reservations, with no person entries.
        /// </summary>
        private void EnableDisableShowPublicWitnessingExecute()
        {
            var view = new CustomAreYouSure() { Owner = Application.Current.MainWindow, DataContext = this };
            if (view.ShowDialog() == true)
            {
                if (JWSchedulerDataObject.Congregation.AppShowPublicWitnessing == true)
                {
                    JWSchedulerDataObject.AddAppData(new AppData() { Type = AppDataTypes.AppFeatures, Action = AppDataActions.Change, Description = JWSchedulerDataObject.ProgramUI.ShowPublicWitnessing + ": " + JWSchedulerDataObject.ProgramUI.Yes });

                    foreach (var p in JWSchedulerDataObject.PersonsListApp.Where(x => x.DelegateID == 0))
                    {
                        JWSchedulerDataObject.AddAppData(new AppData() { Type = AppDataTypes.Person, Action = AppDataActions.Change, PersonID = p.PersonID, Description = JWSchedulerDataObject.ProgramUI.ShowPublicWitnessing });
                    }

                    JWSchedulerDataObject.AddAppData(new AppData() { Type = AppDataTypes.PublicWitnessingSchedule, Action = AppDataActions.Change, Description = JWSchedulerDataObject.ProgramUI.ShowPublicWitnessing });
                    JWSchedulerDataObject.AddAppData(new AppData() { Type = AppDataTypes.PublicWitnessingReservation, Action = AppDataActions.Change, Description = JWSchedulerDataObject.ProgramUI.ShowPublicWitnessing });
                }
                else
                {
                    JWSchedulerDataObject.AddAppData(new AppData() { Type = AppDataTypes.AppFeatures, Action = AppDataActions.Change, Description = JWSchedulerDataObject.ProgramUI.ShowPublicWitnessing + ": " + JWSchedulerDataObject.ProgramUI.No });
                    JWSchedulerDataObject.AddAppData(new AppData() { Type = AppDataTypes.PublicWitnessingSchedule, Action = AppDataActions.Remove, Description = JWSchedulerDataObject.ProgramUI.Remove + " " + JWSchedulerDataObject.ProgramUI.All });
                    JWSchedulerDataObject.AddAppData(new AppData() { Type = AppDataTypes.PublicWitnessingReservation, Action = AppDataActions.Remove, Description = JWSchedulerDataObject.ProgramUI.Remove + " " + JWSchedulerDataObject.ProgramUI.All });
                }

                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    var view = new AppSendAppDataMessageView() { Owner = Application.Current.MainWindow, DataContext = this };
                    view.ShowDialog();
                }));
            }
            else
            {
                JWSchedulerDataObject.Congregation.AppShowPublicWitnessing = !JWSchedulerDataObject.Congregation.AppShowPublicWitnessing;
            }
        }

        public ICommand EnableDisableSubmitAwayPeriods
        {
            get
            {
                return new RelayCommand(EnableDisableSubmitAwayPeriodsExecute);
            }
        }

        /// <summary>
        /// Toggles away-period submission; confirming queues the feature entry and a Change entry
        /// for each undelegated person.
        /// </summary>
        private void EnableDisableSubmitAwayPeriodsExecute()
        {
            var view = new CustomAreYouSure() { Owner = Application.Current.MainWindow, DataContext = this };
            if (view.ShowDialog() == true)
            {
                if (JWSchedulerDataObject.Congregation.AppAllowAwayPeriods == true)
                {
                    JWSchedulerDataObject.AddAppData(new AppData() { Type = AppDataTypes.AppFeatures, Action = AppDataActions.Change, Description = JWSchedulerDataObject.ProgramUI.AllowSubmitAwayPeriods + ": " + JWSchedulerDataObject.ProgramUI.Yes });
                }
                else
                {
                    JWSchedulerDataObject.AddAppData(new AppData() { Type = AppDataTypes.AppFeatures, Action = AppDataActions.Change, Description = JWSchedulerDataObject.ProgramUI.AllowSubmitAwayPeriods + ": " + JWSchedulerDataObject.ProgramUI.No });
                }

                foreach (var p in JWSchedulerDataObject.PersonsListApp.Where(x => x.DelegateID == 0))
                {
                    JWSchedulerDataObject.AddAppData(new AppData() { Type = AppDataTypes.Person, Action = AppDataActions.Change, PersonID = p.PersonID, Description = JWSchedulerDataObject.ProgramUI.AllowSubmitAwayPeriods });
                }

                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    var view = new AppSendAppDataMessageView() { Owner = Application.Current.MainWindow, DataContext = this };
                    view.ShowDialog();
                }));
            }
            else
            {
                JWSchedulerDataObject.Congregation.AppAllowAwayPeriods = !JWSchedulerDataObject.Congregation.AppAllowAwayPeriods;
            }
        }

        public ICommand EnableDisableSendTerritoryAssignments
        {
            get
            {
                return new RelayCommand(EnableDisableSendTerritoryAssignmentsExecute);
            }
        }

        /// <summary>
        /// Toggles territory assignments. Confirming logs the flag and queues one Person entry per
        /// assigned territory.
        /// </summary>
        private void EnableDisableSendTerritoryAssignmentsExecute()
        {
            var view = new CustomAreYouSure() { Owner = Application.Current.MainWindow, DataContext = this };
            if (view.ShowDialog() == true)
            {
                if (JWSchedulerDataObject.Congregation.AppAllowTerritoryAssignments == true)
                {
                    JWSchedulerDataObject.AddAppData(new AppData() { Type = AppDataTypes.AppFeatures, Action = AppDataActions.Change, Description = JWSchedulerDataObject.ProgramUI.ShowTerritoryAssignments + ": " + JWSchedulerDataObject.ProgramUI.Yes });
                }
                else
                {
                    JWSchedulerDataObject.AddAppData(new AppData() { Type = AppDataTypes.AppFeatures, Action = AppDataActions.Change, Description = JWSchedulerDataObject.ProgramUI.ShowTerritoryAssignments + ": " + JWSchedulerDataObject.ProgramUI.No });
                }

                // A territory counts as assigned when it has a publisher and a DateAssigned. A
                // publisher holding three territories gets three entries, each naming its
                // territory number.
                foreach (var p in JWSchedulerDataObject.Territories.Where(x => x.PublisherID > 0 && x.DateAssigned != null))
                {
                    JWSchedulerDataObject.AddAppData(new AppData() { Type = AppDataTypes.Person, Action = AppDataActions.Change, PersonID = p.PublisherID, Description = JWSchedulerDataObject.CongregationLanguageUI!.TerritoryAssignment + ": " + p.Number.ToString() });
                }

                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    var view = new AppSendAppDataMessageView() { Owner = Application.Current.MainWindow, DataContext = this };
                    view.ShowDialog();
                }));
            }
            else
            {
                JWSchedulerDataObject.Congregation.AppAllowTerritoryAssignments = !JWSchedulerDataObject.Congregation.AppAllowTerritoryAssignments;
            }
        }

        public ICommand EnableDisableSubmitLiteratureRequests
        {
            get
            {
                return new RelayCommand(EnableDisableSubmitLiteratureRequestsExecute);
            }
        }

        /// <summary>
        /// Toggles literature requests. Confirming logs the flag and queues a single
        /// LiteratureItems change entry in both directions.
        /// </summary>
        private void EnableDisableSubmitLiteratureRequestsExecute()
        {
            var view = new CustomAreYouSure() { Owner = Application.Current.MainWindow, DataContext = this };
            if (view.ShowDialog() == true)
            {
                if (JWSchedulerDataObject.Congregation.AppAllowLiteratureRequests == true)
                {
                    JWSchedulerDataObject.AddAppData(new AppData() { Type = AppDataTypes.AppFeatures, Action = AppDataActions.Change, Description = JWSchedulerDataObject.ProgramUI.AllowSubmitLiteratureRequests + ": " + JWSchedulerDataObject.ProgramUI.Yes });
                }
                else
                {
                    JWSchedulerDataObject.AddAppData(new AppData() { Type = AppDataTypes.AppFeatures, Action = AppDataActions.Change, Description = JWSchedulerDataObject.ProgramUI.AllowSubmitLiteratureRequests + ": " + JWSchedulerDataObject.ProgramUI.No });
                }

                JWSchedulerDataObject.AddAppData(new AppData() { Type = AppDataTypes.LiteratureItems, Action = AppDataActions.Change, Description = JWSchedulerDataObject.CongregationLanguageUI!.Literature });

                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    var view = new AppSendAppDataMessageView() { Owner = Application.Current.MainWindow, DataContext = this };
                    view.ShowDialog();
                }));
            }
            else
            {
                JWSchedulerDataObject.Congregation.AppAllowLiteratureRequests = !JWSchedulerDataObject.Congregation.AppAllowLiteratureRequests;
            }
        }

        public ICommand EnableDisableSendFieldServiceAssignments
        {
            get
            {
                return new RelayCommand(EnableDisableSendFieldServiceAssignmentsExecute);
            }
        }

        /// <summary>
        /// Unlike the other toggles, this one queues no AppFeatures entry, only one Assignment
        /// entry per field service assignment. Declining inverts SendFieldServiceAssignments.
        /// </summary>
        private void EnableDisableSendFieldServiceAssignmentsExecute()
        {
            var view = new CustomAreYouSure() { Owner = Application.Current.MainWindow, DataContext = this };
            if (view.ShowDialog() == true)
            {
                // ToList takes a snapshot of the matching assignments before the loop runs.
                foreach (var assignment in JWSchedulerDataObject.Assignments.Where(x => x.Type.IsFieldServiceAssignment()).ToList())
                {
                    // One entry is queued for each field service assignment, and the text records
                    // the inverted flag.
                    JWSchedulerDataObject.AddAppData(new AppData() { Type = AppDataTypes.Assignment, Action = AppDataActions.Change, DataID = assignment.ID, PersonID = assignment.PersonID, Description = JWSchedulerDataObject.CongregationLanguageUI!.ShowFieldServiceAssignments + " " + (!JWSchedulerDataObject.Congregation.SendFieldServiceAssignments).ToString() });
                }

                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    var view = new AppSendAppDataMessageView() { Owner = Application.Current.MainWindow, DataContext = this };
                    view.ShowDialog();
                }));
            }
            else
            {
                JWSchedulerDataObject.Congregation.SendFieldServiceAssignments = !JWSchedulerDataObject.Congregation.SendFieldServiceAssignments;
            }
        }

        public ICommand EnableDisableShowCLMTimingOnSchedule
        {
            get
            {
                return new RelayCommand(EnableDisableShowCLMTimingOnScheduleExecute);
            }
        }

        /// <summary>
        /// Toggles CLM timing on the schedule. Confirming queues only the feature entry, with no
        /// per-person or per-schedule entries.
        /// </summary>
        private void EnableDisableShowCLMTimingOnScheduleExecute()
        {
            var view = new CustomAreYouSure() { Owner = Application.Current.MainWindow, DataContext = this };
            if (view.ShowDialog() == true)
            {
                if (JWSchedulerDataObject.Congregation.AppShowCLMTimingOnSchedule == true)
                {
                    JWSchedulerDataObject.AddAppData(new AppData() { Type = AppDataTypes.AppFeatures, Action = AppDataActions.Change, Description = JWSchedulerDataObject.ProgramUI.ShowCLMTimingOnSchedule + ": " + JWSchedulerDataObject.ProgramUI.Yes });
                }
                else
                {
                    JWSchedulerDataObject.AddAppData(new AppData() { Type = AppDataTypes.AppFeatures, Action = AppDataActions.Change, Description = JWSchedulerDataObject.ProgramUI.ShowCLMTimingOnSchedule + ": " + JWSchedulerDataObject.ProgramUI.No });
                }

                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    var view = new AppSendAppDataMessageView() { Owner = Application.Current.MainWindow, DataContext = this };
                    view.ShowDialog();
                }));
            }
            else
            {
                JWSchedulerDataObject.Congregation.AppShowCLMTimingOnSchedule = !JWSchedulerDataObject.Congregation.AppShowCLMTimingOnSchedule;
            }
        }

        public ICommand ChangePIN
        {
            get
            {
                return new RelayCommand(ChangePINExecuteAsync, CanChangePINExecute);
            }
        }

        /// <summary>
        /// Changing the PIN needs an activated program and edit access.
        /// </summary>
        private bool CanChangePINExecute()
        {
            return JWSchedulerDataObject.ProgramStatus != ProgramStatusTypes.ProgramNotActivated && JWSchedulerDataObject.UserAccess.NWPublisherAppAccess == ViewAccessTypes.Edit;
        }

        /// <summary>
        /// Asks through a stronger warning dialog, since a new PIN affects all app users. The new
        /// PIN is stored locally before UpdateCongregationData, so if the push fails the new PIN
        /// stays in the congregation data and the status shows the failure. Elders are not emailed
        /// here, unlike in EnableAppExecuteAsync.
        /// </summary>
        private async void ChangePINExecuteAsync()
        {
            var view = new CustomWarningView(JWSchedulerDataObject.ProgramUI.WarningAffectAllAppUsers, JWSchedulerDataObject.ProgramUI.AreYouAbsolutelySure) { Owner = Application.Current.MainWindow, DataContext = this };
            if (view.ShowDialog() == true)
            {
                AppStatus = AppStatus.Connecting;
                JWSchedulerDataObject.Congregation.CongregationPIN = CreateCongregationPIN();
                (AppStatus, ErrorMessage) = await JWSchedulerDataObject.AppConnector.UpdateCongregationData();
                // Reconnects with the new PIN only after the service accepted it.
                if (AppStatus == AppStatus.Connected)
                {
                    (AppStatus, ErrorMessage) = await Connect(JWSchedulerDataObject.Congregation.CongregationPIN);
                }

                // Called again after the awaits so the view picks up the final ErrorMessage.
                SetAppView();
            }
        }

        public ICommand DisableAppButton
        {
            get
            {
                return new RelayCommand(DisableAppButtonExecute, CanDisableAppButtonExecute);
            }
        }

        /// <summary>
        /// Disabling needs only edit access, not an activated program.
        /// </summary>
        private bool CanDisableAppButtonExecute()
        {
            return JWSchedulerDataObject.UserAccess.NWPublisherAppAccess == ViewAccessTypes.Edit;
        }

        private void DisableAppButtonExecute()
        {
            var view = new CustomAreYouSure() { Owner = Application.Current.MainWindow, DataContext = this };
            if (view.ShowDialog() == true)
            {
                // DisableApp is started without being awaited, so this handler returns while the
                // disable is still running. Its status changes still reach the view through the
                // AppStatus setter.
                DisableApp();
            }
        }

        public ICommand SelectCongregationLogDataType
        {
            get
            {
                return new RelayCommand(SelectCongregationLogDataTypeExecute);
            }
        }

        /// <summary>
        /// The Select commands only set SelectedLogDataType, and its setter does the rebuild.
        /// </summary>
        private void SelectCongregationLogDataTypeExecute()
        {
            SelectedLogDataType = AppDataTypes.Congregation;
        }

        public ICommand SelectAppFeaturesLogDataType
        {
            get
            {
                return new RelayCommand(SelectAppFeaturesLogDataTypeExecute);
            }
        }

        private void SelectAppFeaturesLogDataTypeExecute()
        {
            SelectedLogDataType = AppDataTypes.AppFeatures;
        }

        public ICommand SelectInformationBoardLogDataType
        {
            get
            {
                return new RelayCommand(SelectInformationBoardLogDataTypeExecute);
            }
        }

        private void SelectInformationBoardLogDataTypeExecute()
        {
            // InformationBoard is a category of its own that merges announcements and documents in
            // the list and in the details.
            SelectedLogDataType = AppDataTypes.InformationBoard;
        }

        public ICommand SelectCongregationEventsLogDataType
        {
            get
            {
                return new RelayCommand(SelectCongregationEventsLogDataTypeExecute);
            }
        }

        private void SelectCongregationEventsLogDataTypeExecute()
        {
            SelectedLogDataType = AppDataTypes.CongregationEvent;
        }

        public ICommand SelectCLMMeetingSchedulesLogDataType
        {
            get
            {
                return new RelayCommand(SelectCLMMeetingSchedulesLogDataTypeExecute);
            }
        }

        private void SelectCLMMeetingSchedulesLogDataTypeExecute()
        {
            SelectedLogDataType = AppDataTypes.CLMMeetingSchedule;
        }

        public ICommand SelectWeekendMeetingSchedulesLogDataType
        {
            get
            {
                return new RelayCommand(SelectWeekendMeetingSchedulesLogDataTypeExecute);
            }
        }

        private void SelectWeekendMeetingSchedulesLogDataTypeExecute()
        {
            SelectedLogDataType = AppDataTypes.WeekendMeetingSchedule;
        }

        public ICommand SelectFieldServiceSchedulesLogDataType
        {
            get
            {
                return new RelayCommand(SelectFieldServiceSchedulesLogDataTypeExecute);
            }
        }

        private void SelectFieldServiceSchedulesLogDataTypeExecute()
        {
            SelectedLogDataType = AppDataTypes.FieldServiceSchedule;
        }

        public ICommand SelectPublicWitnessingLogDataType
        {
            get
            {
                return new RelayCommand(SelectPublicWitnessingLogDataTypeExecute);
            }
        }

        private void SelectPublicWitnessingLogDataTypeExecute()
        {
            // Selects PublicWitnessingSchedule, which CreateAppLogDataList handles in its DataID
            // and ScheduleID branch.
            SelectedLogDataType = AppDataTypes.PublicWitnessingSchedule;
        }

        public ICommand SelectPersonsLogDataType
        {
            get
            {
                return new RelayCommand(SelectPersonsLogDataTypeExecute);
            }
        }

        private void SelectPersonsLogDataTypeExecute()
        {
            SelectedLogDataType = AppDataTypes.Person;
        }

        public ICommand SelectFieldServiceGroupsLogDataType
        {
            get
            {
                return new RelayCommand(SelectFieldServiceGroupsLogDataTypeExecute);
            }
        }

        private void SelectFieldServiceGroupsLogDataTypeExecute()
        {
            SelectedLogDataType = AppDataTypes.FieldServiceGroup;
        }

        public ICommand SelectOtherGroupsLogDataType
        {
            get
            {
                return new RelayCommand(SelectOtherGroupsLogDataTypeExecute);
            }
        }

        private void SelectOtherGroupsLogDataTypeExecute()
        {
            SelectedLogDataType = AppDataTypes.OtherGroup;
        }

        public ICommand SelectPersonImportLogDataType
        {
            get
            {
                return new RelayCommand(SelectPersonImportLogDataTypeExecute);
            }
        }

        private void SelectPersonImportLogDataTypeExecute()
        {
            // PersonImport rows are keyed by PersonID and have their own detail branch.
            SelectedLogDataType = AppDataTypes.PersonImport;
        }

        public ICommand SelectPublicWitnessingReservationLogDataType
        {
            get
            {
                return new RelayCommand(SelectPublicWitnessingReservationLogDataTypeExecute);
            }
        }

        private void SelectPublicWitnessingReservationLogDataTypeExecute()
        {
            // Reservations fall into the DataID and ScheduleID branch of the row list.
            SelectedLogDataType = AppDataTypes.PublicWitnessingReservation;
        }

        /// <summary>
        /// Set to true when testing starts and false after the last check, for bindings that show
        /// progress.
        /// </summary>
        public bool Testing
        {
            get => _testing;
            set
            {
                if (_testing != value)
                {
                    _testing = value;
                    RaisePropertyChanged("Testing");
                }
            }
        }


        /// <summary>
        /// DNS results, first to fourth, in the order the checks run.
        /// </summary>
        public bool? Test1DNS
        {
            get => _test1DNS;
            set
            {
                if (_test1DNS != value)
                {
                    _test1DNS = value;
                    RaisePropertyChanged("Test1DNS");
                }
            }
        }

        public bool? Test2DNS
        {
            get => _test2DNS;
            set
            {
                if (_test2DNS != value)
                {
                    _test2DNS = value;
                    RaisePropertyChanged("Test2DNS");
                }
            }
        }

        public bool? Test3DNS
        {
            get => _test3DNS;
            set
            {
                if (_test3DNS != value)
                {
                    _test3DNS = value;
                    RaisePropertyChanged("Test3DNS");
                }
            }
        }

        public bool? Test4DNS
        {
            get => _test4DNS;
            set
            {
                if (_test4DNS != value)
                {
                    _test4DNS = value;
                    RaisePropertyChanged("Test4DNS");
                }
            }
        }

        /// <summary>
        /// HTTPS request results, first to fourth, run after all four DNS checks.
        /// </summary>
        public bool? Test1Connect
        {
            get => _test1Connect;
            set
            {
                if (_test1Connect != value)
                {
                    _test1Connect = value;
                    RaisePropertyChanged("Test1Connect");
                }
            }
        }

        public bool? Test2Connect
        {
            get => _test2Connect;
            set
            {
                if (_test2Connect != value)
                {
                    _test2Connect = value;
                    RaisePropertyChanged("Test2Connect");
                }
            }
        }

        public bool? Test3Connect
        {
            get => _test3Connect;
            set
            {
                if (_test3Connect != value)
                {
                    _test3Connect = value;
                    RaisePropertyChanged("Test3Connect");
                }
            }
        }

        public bool? Test4Connect
        {
            get => _test4Connect;
            set
            {
                if (_test4Connect != value)
                {
                    _test4Connect = value;
                    RaisePropertyChanged("Test4Connect");
                }
            }
        }

        public ICommand ShowTestInternetConnection
        {
            get
            {
                return new RelayCommand(ShowTestInternetConnectionExecute);
            }
        }

        /// <summary>
        /// Opens the test dialog bound to this view-model. The checks themselves run through
        /// TestInternetConnection.
        /// </summary>
        private void ShowTestInternetConnectionExecute()
        {
            var view = new TestInternetConnectionView() { Owner = Application.Current.MainWindow, DataContext = this };
            view.ShowDialog();
        }

        public ICommand TestInternetConnection
        {
            get
            {
                return new RelayCommand(TestInternetConnectionExecute);
            }
        }

        /// <summary>
        /// Runs four DNS lookups and then four HTTPS requests one after another, each on a
        /// thread-pool task that is awaited before the next starts, so results fill in order. Every
        /// check catches any exception and records false. A request counts as success when
        /// GetResponse returns a response.
        /// </summary>
        private async void TestInternetConnectionExecute()
        {
            // Chained assignment: each setter raises its own notification, so bound indicators
            // reset before any check runs.
            Test1DNS = Test2DNS = Test3DNS = Test4DNS = Test1Connect = Test2Connect = Test3Connect = Test4Connect = null;
            Testing = true;

            await Task.Run(() =>
            {
                try
                {
                    Dns.GetHostEntry("microsoft.com");
                    Test1DNS = true;
                }
                catch (Exception) { Test1DNS = false; }
            });

            await Task.Run(() =>
            {
                try
                {
                    Dns.GetHostEntry("google.com");
                    Test2DNS = true;
                }
                catch (Exception) { Test2DNS = false; }
            });

            await Task.Run(() =>
            {
                try
                {
                    // Builds a host name from the CloudFunction of the sharing region whose ID
                    // matches Settings.SharingServerRegion. If no region matches, FirstOrDefault
                    // returns null and the member access throws inside the try, so the check
                    // reports false.
                    Dns.GetHostEntry((JWSchedulerDataObject.SharingRegions.FirstOrDefault(x => x.ID == JWSchedulerDataObject.Settings.SharingServerRegion)!.CloudFunction + ".cloudfunctions.net").TrimStart("https://".ToCharArray()));
                    Test3DNS = true;
                }
                catch (Exception) { Test3DNS = false; }
            });

            await Task.Run(() =>
            {
                try
                {
                    Dns.GetHostEntry("app-backend.example");
                    Test4DNS = true;
                }
                catch (Exception) { Test4DNS = false; }
            });

            await Task.Run(() =>
            {
                try
                {
                    HttpWebRequest myRequest = (HttpWebRequest)WebRequest.Create("https://www.microsoft.com");
                    myRequest.KeepAlive = false;
                    // Timeout is in milliseconds, so each request waits up to four seconds.
                    // KeepAlive false closes the connection after the response.
                    myRequest.Timeout = 4000;
                    // The response is disposed at once; only whether one arrives matters.
                    using (WebResponse myResponse = myRequest.GetResponse())
                    {
                        Test1Connect = true;
                    }
                }
                catch (Exception)
                {
                    Test1Connect = false;
                }
            });

            await Task.Run(() =>
            {
                try
                {
                    HttpWebRequest myRequest = (HttpWebRequest)WebRequest.Create("https://www.google.com");
                    myRequest.KeepAlive = false;
                    myRequest.Timeout = 4000;
                    using (WebResponse myResponse = myRequest.GetResponse())
                    {
                        Test2Connect = true;
                    }
                }
                catch (Exception)
                {
                    Test2Connect = false;
                }
            });

            await Task.Run(() =>
            {
                try
                {
                    // Uses the same region lookup as the third DNS check, and a missing region
                    // ends in false the same way.
                    HttpWebRequest myRequest = (HttpWebRequest)WebRequest.Create(JWSchedulerDataObject.SharingRegions.FirstOrDefault(x => x.ID == JWSchedulerDataObject.Settings.SharingServerRegion)!.CloudFunction + ".cloudfunctions.net");
                    myRequest.KeepAlive = false;
                    myRequest.Timeout = 4000;
                    using (WebResponse myResponse = myRequest.GetResponse())
                    {
                        Test3Connect = true;
                    }
                }
                catch (Exception)
                {
                    Test3Connect = false;
                }
            });

            await Task.Run(() =>
            {
                try
                {
                    HttpWebRequest myRequest = (HttpWebRequest)WebRequest.Create("https://app-backend.example");
                    myRequest.KeepAlive = false;
                    myRequest.Timeout = 4000;
                    using (WebResponse myResponse = myRequest.GetResponse())
                    {
                        Test4Connect = true;
                    }
                }
                catch (Exception)
                {
                    Test4Connect = false;
                }
            });

            // Cleared only after the fourth request, so Testing stays true for the whole sequence.
            Testing = false;
        }
    }
}
