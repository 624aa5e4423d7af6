/*
 * Drives the congregation sharing screens. It maps the sharing connector's status to a wizard view
 * and runs the enable, create-password, connect, disconnect and disable flows. It also manages
 * which people are shared and their access rights, browses the sharing logs, and runs an internet
 * connection test. Most state lives on the shared JWSchedulerDataObject, whose Settings,
 * Congregation and SharingConnector are read and written here. Each SharingStatus change reaches
 * SharingStatusChanged, which refreshes the status texts and calls SetCongregationSharingView to
 * choose the next view. Commands open modal dialogs with this object as DataContext, so those
 * dialogs bind back to the selection properties declared here.
 */
using CsvHelper;
using CsvHelper.Configuration;
using Firebase.Auth;
using Google.Cloud.Firestore;
using JW_Scheduler.Helpers;
using JW_Scheduler.Models;
using JW_Scheduler.UI_Objects;
using static JW_Scheduler.UI_Objects.Enums;
using JW_Scheduler.Views.CongregationSharingViews;
using JW_Scheduler.Views.OtherViews;
using MicroMvvm;
using Newtonsoft.Json;
using QRCoder;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.WebSockets;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace JW_Scheduler.ViewModels
{
    /// <summary>
    /// ObservableObject supplies RaisePropertyChanged. Each setter raises its own name and also the
    /// names of any computed properties that read the changed value. Computed getters have no other
    /// way to tell bindings to re-read them, so a new derived property must be added to those raise
    /// lists.
    /// </summary>
    class CongregationSharingViewModel : ObservableObject
    {
        #region Constructor
        /// <summary>
        /// The status handler is attached only when SharingConnector already exists at
        /// construction, so status changes reach this view model only in that case. The one-second
        /// timer is wired to TimerTick here but is not started until a verification step needs the
        /// resend countdown.
        /// </summary>
        public CongregationSharingViewModel(JWSchedulerDataObject jwSchedulerDataObject)
        {
            JWSchedulerDataObject = jwSchedulerDataObject;

            if (JWSchedulerDataObject.SharingConnector != null)
            {
                // Keeping the delegate in a field holds on to the exact instance that was attached
                // to the connector's PropertyChanged event.
                _sharingStatusChangedEventHandler = new PropertyChangedEventHandler(SharingStatusChanged);
                JWSchedulerDataObject.SharingConnector.PropertyChanged += _sharingStatusChangedEventHandler;
            }

            // With a one-second interval, setting ResendVerificationCodeCounter to 60 before Start
            // keeps the resend button disabled for 60 ticks, about one minute.
            _resendVerificationCodeTimer = new DispatcherTimer
            {
                Interval = new TimeSpan(0, 0, 1)
            };
            _resendVerificationCodeTimer.Tick += new EventHandler(TimerTick);
        }
        #endregion

        #region Fields
        /// <summary>
        /// Delegate attached to the connector's PropertyChanged in the constructor; it forwards
        /// SharingStatus changes to SharingStatusChanged.
        /// </summary>
        private readonly PropertyChangedEventHandler _sharingStatusChangedEventHandler;
        /// <summary>
        /// Set by ChangePasswordExecuteAsync after both warnings are confirmed. The next successful
        /// CreateUpdateCongregationExecuteAsync reads it to also remove server data and email all
        /// elders, and then resets it to false.
        /// </summary>
        private bool _sharingPasswordChanged;
        /// <summary>
        /// Set to true by the Connect command. After a successful sync, ProcessConnect refreshes
        /// the registration key only while this is true. No code in this class sets it back to
        /// false.
        /// </summary>
        private bool _manualConnect;       
        /// <summary>
        /// Counts the resend cooldown down once per second. It is started by
        /// SetCongregationSharingView for ComputerNotVerified and by ResendVerificationCodeExecute,
        /// and TimerTick stops it when the counter reaches zero.
        /// </summary>
        private readonly DispatcherTimer _resendVerificationCodeTimer;
        #endregion

        #region Properties

        /// <summary>
        /// Shared application state. Settings, congregation data, person lists and the sharing
        /// connector are all reached through it, so anything written here is seen by the rest of
        /// the program.
        /// </summary>
        public JWSchedulerDataObject JWSchedulerDataObject { get; }


        /// <summary>
        /// Current wizard step, starting on ConnectView. The setter also re-raises every step brush
        /// because all of those getters derive from this value.
        /// </summary>
        private CongregationSharingViews _congregationSharingView = CongregationSharingViews.ConnectView;
        public CongregationSharingViews CongregationSharingView
        {
            get { return _congregationSharingView; }
            set
            {
                if (_congregationSharingView != value)
                {
                    _congregationSharingView = value;
                    RaisePropertyChanged("CongregationSharingView");

                    // Without this refresh, the progress strip would keep the previous step's
                    // colours after the view changes.
                    RefreshColors();
                }
            }
        }

        /// <summary>
        /// Index of a yes/no choice on the enable view. At index 0 CanEnableSharingExecute requires
        /// only the first consent; at index 1 it requires both consents.
        /// </summary>
        private int _congregationInEuropeanUnionIndex;
        public int CongregationInEuropeanUnionIndex
        {
            get { return _congregationInEuropeanUnionIndex; }
            set
            {
                if (_congregationInEuropeanUnionIndex != value)
                {
                    _congregationInEuropeanUnionIndex = value;
                    RaisePropertyChanged("CongregationInEuropeanUnionIndex");
                }
            }
        }

        /// <summary>
        /// First consent checkbox; CanEnableSharingExecute requires it for both index values.
        /// </summary>
        private bool _enableSharingConsent1;
        public bool EnableSharingConsent1
        {
            get { return _enableSharingConsent1; }
            set
            {
                if (_enableSharingConsent1 != value)
                {
                    _enableSharingConsent1 = value;
                    RaisePropertyChanged("EnableSharingConsent1");
                }
            }
        }

        /// <summary>
        /// Second consent checkbox; CanEnableSharingExecute requires it only when
        /// CongregationInEuropeanUnionIndex is 1.
        /// </summary>
        private bool _enableSharingConsent2;
        public bool EnableSharingConsent2
        {
            get { return _enableSharingConsent2; }
            set
            {
                if (_enableSharingConsent2 != value)
                {
                    _enableSharingConsent2 = value;
                    RaisePropertyChanged("EnableSharingConsent2");
                }
            }
        }

        public Person SelectedPerson
        {
            get { return _selectedPerson; }
            set
            {
                if (_selectedPerson != value)
                {
                    _selectedPerson = value;
                    RaisePropertyChanged("SelectedPerson");
                }
            }
        }
        private Person _selectedPerson;

        /// <summary>
        /// Selection in the shared-persons list. The setter also raises the derived name and the
        /// two selection flags, which the remove and update-access checks rely on.
        /// </summary>
        public SharedPerson SelectedSharedPerson
        {
            get { return _selectedSharedPerson; }
            set
            {
                if (_selectedSharedPerson != value)
                {
                    _selectedSharedPerson = value;

                    RaisePropertyChanged("SelectedSharedPerson");
                    RaisePropertyChanged("SelectedSharedPersonName");
                    RaisePropertyChanged("IsSharedPersonSelected");
                    RaisePropertyChanged("IsMeSelected");
                }
            }
        }
        private SharedPerson _selectedSharedPerson;
        
        /// <summary>
        /// Looks up the local Person whose PersonID equals the shared person's ID. Returns an empty
        /// string when nothing is selected or when no local person has that ID.
        /// </summary>
        public string SelectedSharedPersonName
        {
            get
            {
                if (SelectedSharedPerson != null)
                {
                    Person person = JWSchedulerDataObject.Persons.FirstOrDefault(x => x.PersonID == SelectedSharedPerson.ID);
                    if (person != null)
                    {
                        return person.DisplayName;
                    }
                }
                return "";
            }
        }

        /// <summary>
        /// True when at most one shared person has Edit access to congregation sharing, including
        /// when there are none. For example, two editors give a count of 2 and therefore false. The
        /// value is computed on each read but is only re-announced after connect, add, remove and
        /// access updates.
        /// </summary>
        public bool HasOneSharingAdministrator
        {
            get
            {
                return JWSchedulerDataObject.SharedPersons.Count(x => x.UserAccess.CongregationSharingAccess == ViewAccessTypes.Edit) <= 1;
            }
        }

        /// <summary>
        /// Person picked in the add-shared-person dialog. CreateUpdateCongregationExecuteAsync also
        /// reads it to identify the current user when they are not yet a shared person.
        /// </summary>
        public Person SelectedFilterPerson
        {
            get { return _selectedFilterPerson; }
            set
            {
                if (_selectedFilterPerson != value)
                {
                    _selectedFilterPerson = value;                
                    RaisePropertyChanged("SelectedFilterPerson");
                    RaisePropertyChanged("IsFilterPersonSelected");
                }
            }
        }
        private Person _selectedFilterPerson;

        /// <summary>
        /// Working copy of access rights edited in the user-access dialog. UpdateUserAccessExecute
        /// fills it with a JSON round-trip copy, so edits reach the real SharedPerson only when the
        /// dialog returns true.
        /// </summary>
        public UserAccess SelectedUserAccess
        {
            get { return _selectedUserAccess; }
            set
            {
                if (_selectedUserAccess != value)
                {
                    _selectedUserAccess = value;
                    RaisePropertyChanged("SelectedUserAccess");
                }
            }
        }
        private UserAccess _selectedUserAccess;

        /// <summary>
        /// Role chosen in the access dialog, stored as the int value of Roles.
        /// UpdateUserAccessExecute resets it to SelectRole each time before the dialog opens.
        /// </summary>
        public int SelectedRoleType
        {
            get { return _selectedRoleType; }
            set
            {
                if (_selectedRoleType != value)
                {
                    _selectedRoleType = value;
                    RaisePropertyChanged("SelectedRoleType");

                    // Applies the recommended access for the chosen role. SelectRole leaves the
                    // current access untouched.
                    ChangeRecommendedUserAccess();
                }
            }
        }
        private int _selectedRoleType;

        /// <summary>
        /// Congregation ID typed by the user while the local congregation has no valid ID. The
        /// empty string means the stored Congregation.ID is used instead.
        /// </summary>
        private string _congregationID = "";
        public string CongregationID
        {
            get { return _congregationID; }
            set
            {
                if (_congregationID != value)
                {
                    _congregationID = value;
                    RaisePropertyChanged("CongregationID");
                    RaisePropertyChanged("DisplayCongregationID");
                }
            }
        }

        /// <summary>
        /// New sharing password. Each change re-raises CreateCongregationMessage, which validates
        /// this value against the re-entered copy.
        /// </summary>
        private string _createSharingPassword = "";
        public string CreateSharingPassword
        {
            get { return _createSharingPassword; }
            set
            {
                if (_createSharingPassword != value)
                {
                    _createSharingPassword = value;

                    RaisePropertyChanged("CreateSharingPassword");
                    RaisePropertyChanged("CreateCongregationMessage");
                }
            }
        }

        /// <summary>
        /// Second entry of the new password; it only has to match CreateSharingPassword exactly.
        /// </summary>
        private string _createSharingReEnterPassword = "";
        public string CreateSharingReEnterPassword
        {
            get { return _createSharingReEnterPassword; }
            set
            {
                if (_createSharingReEnterPassword != value)
                {
                    _createSharingReEnterPassword = value;

                    RaisePropertyChanged("CreateSharingReEnterPassword");
                    RaisePropertyChanged("CreateCongregationMessage");
                }
            }
        }

        /// <summary>
        /// Password typed on the connect view. ConnectExecuteAsync hashes it into the stored keys
        /// and then clears it, so the plain text does not stay in this property.
        /// </summary>
        private string _congregationPassword = "";
        public string CongregationPassword
        {
            get { return _congregationPassword; }
            set
            {
                if (_congregationPassword != value)
                {
                    _congregationPassword = value;

                    RaisePropertyChanged("CongregationPassword");
                    RaisePropertyChanged("CanConnect");
                }
            }
        }

        /// <summary>
        /// Whitespace-only input counts as no password.
        /// </summary>
        public bool CanConnect
        {
            get
            {
                return !string.IsNullOrWhiteSpace(CongregationPassword);
            }
        }

        /// <summary>
        /// Shows the typed ID when there is one and the stored congregation ID otherwise. Only the
        /// exact empty string falls back to the stored ID.
        /// </summary>
        public string DisplayCongregationID
        {
            get
            {
                if (CongregationID == "")
                {
                    return JWSchedulerDataObject.Congregation.ID;
                }
                else
                {
                    return CongregationID;
                }
            }

        }

        /// <summary>
        /// The ID can be edited only while the congregation has no stored ID, which is represented
        /// by the empty string.
        /// </summary>
        public bool CanEditCongregationID
        {
            get
            {
                return JWSchedulerDataObject.Congregation.ID == "";
            }
        }

        /// <summary>
        /// Produces text such as '&lt;LastChanged&gt;: &lt;date&gt; (&lt;name&gt;)' from the last
        /// password change. DateTime.MinValue means no change was recorded and gives an empty
        /// string. The date uses the user's short date format setting.
        /// </summary>
        public string SharingPasswordLastChangedMessage
        {
            get
            {
                if (JWSchedulerDataObject.Congregation.SharingPasswordLastChangedDate != DateTime.MinValue)
                {
                    return JWSchedulerDataObject.ProgramUI.LastChanged + ": " + JWSchedulerDataObject.Congregation.SharingPasswordLastChangedDate.ToString(JWSchedulerDataObject.Settings.ShortDateFormat) + " (" + JWSchedulerDataObject.GetPersonDisplayName(JWSchedulerDataObject.Congregation.SharingPasswordLastChangedByPersonID) + ")";
                }
                return "";
            }
        }

        /// <summary>
        /// Code typed on the verify view. ProcessConnect sends it with every connect attempt and
        /// clears it right afterwards, whether or not the server accepted it.
        /// </summary>
        private string _verificationCode = "";
        public string VerificationCode
        {
            get { return _verificationCode; }
            set
            {
                if (_verificationCode != value)
                {
                    _verificationCode = value;
                    RaisePropertyChanged("VerificationCode");
                    RaisePropertyChanged("CanVerify");
                }
            }
        }

        /// <summary>
        /// Removes spaces and underscores, which masked input can leave as placeholders, and then
        /// requires exactly six characters. For example, '123 45_' becomes '12345' (length 5,
        /// false), and '123 456' becomes '123456' (true). The characters themselves are not checked
        /// for digits.
        /// </summary>
        public bool CanVerify
        {
            get
            {
                return !String.IsNullOrEmpty(VerificationCode) && VerificationCode.Replace(" ", "").Replace("_", "").Length == 6;
            }
        }

        /// <summary>
        /// Switches PersonsList between the appointed list and everyone here. Raising PersonsList
        /// makes the add dialog reload its candidates.
        /// </summary>
        private bool _showEveryone;
        public bool ShowEveryone
        {
            get { return _showEveryone; }
            set
            {
                if (_showEveryone != value)
                {
                    _showEveryone = value;
                    RaisePropertyChanged("ShowEveryone");
                    RaisePropertyChanged("PersonsList");
                }
            }
        }

        /// <summary>
        /// Log entries fetched from the server plus locally recorded receive errors, filled by
        /// OpenSharingLogsExecuteAsync. Both the per-record list and the details text are built
        /// from this collection.
        /// </summary>
        private List<SharedData> _sharingLogs = new List<SharedData>();
        public List<SharedData> SharingLogs
        {
            get { return _sharingLogs; }
            set
            {
                if (_sharingLogs != value)
                {
                    _sharingLogs = value;
                    RaisePropertyChanged("SharingLogs");
                }
            }
        }

        /// <summary>
        /// Active category tab in the log dialog. Changing it does not rebuild the list; only a
        /// data-type change does.
        /// </summary>
        private SharedDataCategories _selectedLogCategory;
        public SharedDataCategories SelectedLogCategory
        {
            get { return _selectedLogCategory; }
            set
            {
                if (_selectedLogCategory != value)
                {
                    _selectedLogCategory = value;
                    RaisePropertyChanged("SelectedLogCategory");
                }
            }
        }

        /// <summary>
        /// Each change rebuilds the visible list for the new type. CanPullDataExecute and
        /// CanPushDataExecute also read this value to decide whether their buttons are enabled.
        /// </summary>
        private SharedDataTypes _selectedLogDataType;
        public SharedDataTypes SelectedLogDataType
        {
            get { return _selectedLogDataType; }
            set
            {
                if (_selectedLogDataType != value)
                {
                    _selectedLogDataType = value;
                    RaisePropertyChanged("SelectedLogDataType");

                    CreateSharingLogDataList();
                }
            }
        }

        /// <summary>
        /// One entry per record of the selected type. The list is always replaced as a whole
        /// through this setter, which is why NoSharedData is re-raised here.
        /// </summary>
        private ObservableCollection<SharedData> _sharingLogDataChangedList = new ObservableCollection<SharedData>();
        public ObservableCollection<SharedData> SharingLogDataChangedList
        {
            get { return _sharingLogDataChangedList; }
            set
            {
                if (_sharingLogDataChangedList != value)
                {
                    _sharingLogDataChangedList = value;
                    RaisePropertyChanged("SharingLogDataChangedList");
                    RaisePropertyChanged("NoSharedData");
                }
            }
        }

        /// <summary>
        /// True when the list is empty, so the view can show a placeholder instead.
        /// </summary>
        public bool NoSharedData
        {
            get
            {
                if (SharingLogDataChangedList.Count > 0)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Selecting an entry rebuilds the details text from every log line for that record, not
        /// only the newest one shown in the list.
        /// </summary>
        private SharedData _selectedSharedData;
        public SharedData SelectedSharedData
        {
            get { return _selectedSharedData; }
            set
            {
                if (_selectedSharedData != value)
                {
                    _selectedSharedData = value;
                    RaisePropertyChanged("SelectedSharedData");

                    CreateSharingLogDataChangedDetails();
                }
            }
        }

        private string _sharingLogDataChangedDetails = "";
        public string SharingLogDataChangedDetails
        {
            get { return _sharingLogDataChangedDetails; }
            set
            {
                if (_sharingLogDataChangedDetails != value)
                {
                    _sharingLogDataChangedDetails = value;
                    RaisePropertyChanged("SharingLogDataChangedDetails");
                    RaisePropertyChanged("NoSharedDataDescription");
                }
            }
        }

        /// <summary>
        /// True when the details text is empty or only whitespace.
        /// </summary>
        public bool NoSharedDataDescription
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(SharingLogDataChangedDetails))
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Seconds left before another verification email may be requested. Resending is allowed
        /// only when the counter is exactly 0.
        /// </summary>
        private int _resendVerificationCodeCounter = 0;
        public int ResendVerificationCodeCounter
        {
            get { return _resendVerificationCodeCounter; }
            set
            {
                if (_resendVerificationCodeCounter != value)
                {
                    _resendVerificationCodeCounter = value;
                    RaisePropertyChanged("ResendVerificationCodeCounter");
                    RaisePropertyChanged("CanResendVerificationEmail");
                }
            }
        }

        /// <summary>
        /// Set when a code is resent so that ConnectResultMessage can show the resent notice.
        /// ConnectExecuteAsync and DisconnectCongregation reset it.
        /// </summary>
        private bool _verificationCodeReSent;
        public bool VerificationCodeReSent
        {
            get { return _verificationCodeReSent; }
            set
            {
                if (_verificationCodeReSent != value)
                {
                    _verificationCodeReSent = value;
                    RaisePropertyChanged("VerificationCodeReSent");
                    RaisePropertyChanged("ConnectResultMessage");
                }
            }
        }

        /// <summary>
        /// Maps the connector status to a short status line. For example, Connected with
        /// congregation ID 'ABC' gives '&lt;ConnectedTo&gt; ABC', and CongregationNotExist shows
        /// Waiting. Any status not listed here, such as PersonNotIdentified, shows NotConnected.
        /// </summary>
        public string ConnectedToMessage
        {
            get
            {
                if (JWSchedulerDataObject.SharingConnector.SharingStatus == SharingStatusTypes.Connected)
                {
                    return JWSchedulerDataObject.ProgramUI.ConnectedTo + " " + JWSchedulerDataObject.Congregation.ID;
                }
                else if (JWSchedulerDataObject.SharingConnector.SharingStatus == SharingStatusTypes.Connecting)
                {
                    return JWSchedulerDataObject.ProgramUI.Connecting;
                }
                else if (JWSchedulerDataObject.SharingConnector.SharingStatus == SharingStatusTypes.CongregationNotExist)
                {
                    return JWSchedulerDataObject.ProgramUI.Waiting;
                }
                else if (JWSchedulerDataObject.SharingConnector.SharingStatus == SharingStatusTypes.ConnectionError || JWSchedulerDataObject.SharingConnector.SharingStatus == SharingStatusTypes.ServerError)
                {
                    return JWSchedulerDataObject.ProgramUI.Error;
                }
                return JWSchedulerDataObject.ProgramUI.NotConnected;
            }
        }

        /// <summary>
        /// The region name appears only while connected. The ?. operator yields null when the
        /// region ID stored in settings is not in SharingRegions.
        /// </summary>
        public string ConnectedToRegion
        {
            get
            {
                if (JWSchedulerDataObject.SharingConnector.SharingStatus == SharingStatusTypes.Connected)
                {
                    return JWSchedulerDataObject.SharingRegions.FirstOrDefault(x => x.ID == JWSchedulerDataObject.Settings.SharingServerRegion)?.DisplayName;
                }
                else
                {
                    return "";
                }
            }
        }

        /// <summary>
        /// The order of checks matters. Status-based messages come before the resent notice, so the
        /// notice is hidden while the status is CongregationNotExist, key-incorrect, OldVersion or
        /// PersonNotExist. A key-incorrect status is reported only when a key is stored; otherwise
        /// it falls through to the later checks.
        /// </summary>
        public string ConnectResultMessage
        {
            get
            {
                if (JWSchedulerDataObject.SharingConnector.SharingStatus == SharingStatusTypes.CongregationNotExist)
                {
                    return JWSchedulerDataObject.ProgramUI.CongregationNotExist;
                }
                else if (JWSchedulerDataObject.SharingConnector.SharingStatus == SharingStatusTypes.CongregationKeyIncorrect && !string.IsNullOrWhiteSpace(JWSchedulerDataObject.Settings.AuthenticationKey))
                {
                    return JWSchedulerDataObject.ProgramUI.CongregationSharingPasswordIncorrectMessage1;
                }
                else if (JWSchedulerDataObject.SharingConnector.SharingStatus == SharingStatusTypes.OldVersion)
                {
                    // Puts the server's sharing version in brackets, then a blank line and the
                    // request to update the program.
                    return JWSchedulerDataObject.ProgramUI.CongregationSharingPersonUpdated + " (" + JWSchedulerDataObject.SharingConnector.SharingServerVersion + ")" + System.Environment.NewLine + System.Environment.NewLine + JWSchedulerDataObject.ProgramUI.PleaseUpdateJWSchedulerMessage;
                }
                else if (JWSchedulerDataObject.SharingConnector.SharingStatus == SharingStatusTypes.PersonNotExist)
                {
                    return JWSchedulerDataObject.ProgramUI.CongregationSharingPersonNotExist11 + System.Environment.NewLine + System.Environment.NewLine + JWSchedulerDataObject.ProgramUI.CongregationSharingPersonNotExist22; 
                }
                else if (VerificationCodeReSent)
                {
                    return JWSchedulerDataObject.ProgramUI.CongregationSharingVerificationCodeReSentMessage;
                }
                else if (JWSchedulerDataObject.SharingConnector.SharingStatus == SharingStatusTypes.VerificationCodeIncorrect)
                {
                    return JWSchedulerDataObject.ProgramUI.CongregationSharingVerificationCodeIncorrect;
                }

                return "";
            }
        }

        /// <summary>
        /// Validation text for the create-password view. A password that fails PasswordValid shows
        /// PasswordNotValid1 before any re-entry is checked. A valid, non-empty password with a
        /// different re-entry shows PasswordsNotMatch, and otherwise the text is empty.
        /// </summary>
        public string CreateCongregationMessage
        {
            get
            {
                if (!HelperMethods.PasswordValid(CreateSharingPassword))
                {
                    return JWSchedulerDataObject.ProgramUI.PasswordNotValid1;
                }
                else if (CreateSharingPassword.Length > 0 && CreateSharingPassword != CreateSharingReEnterPassword)
                {
                    return JWSchedulerDataObject.ProgramUI.PasswordsNotMatch;
                }
                return "";
            }
        }

        /// <summary>
        /// Step colours: the marker for the active step is red, and the accent colour #328FC4 is
        /// used once the flow has moved past it. ConnectColor is red only on ConnectView and accent
        /// on every other view.
        /// </summary>
        public Brush ConnectColor
        {
            get
            {
                if (CongregationSharingView == CongregationSharingViews.ConnectView)
                {

                    return Brushes.Red;

                }
                // BrushConverter parses a new brush from the accent hex string on every read; the
                // same string is used by all of the step getters.
                return (Brush)new BrushConverter().ConvertFrom("#328FC4");

            }
        }

        /// <summary>
        /// The tick inside the connect marker is white on ConnectView and accent-coloured on every
        /// other view.
        /// </summary>
        public Brush ConnectTickColor
        {
            get
            {
                if (CongregationSharingView == CongregationSharingViews.ConnectView)
                {
                    return Brushes.White;
                }
                return (Brush)new BrushConverter().ConvertFrom("#328FC4");

            }
        }

        /// <summary>
        /// The line after the connect marker is gray on ConnectView and accent on every other view.
        /// </summary>
        public Brush ConnectLineColor
        {
            get
            {

                if (CongregationSharingView == CongregationSharingViews.ConnectView)
                {
                    return Brushes.Gray;
                }
                return (Brush)new BrushConverter().ConvertFrom("#328FC4");

            }
        }

        /// <summary>
        /// Gray on ConnectView, red on IdentifyView, and accent on VerifyView and every other view.
        /// </summary>
        public Brush IdentifyColor
        {
            get
            {
                if (CongregationSharingView == CongregationSharingViews.ConnectView)
                {
                    return Brushes.Gray;
                }
                if (CongregationSharingView == CongregationSharingViews.IdentifyView)
                {
                    return Brushes.Red;
                }
                return (Brush)new BrushConverter().ConvertFrom("#328FC4");
            }
        }

        /// <summary>
        /// Only VerifyView colours the identify tick with the accent. Every other view, MainView
        /// included, leaves it white.
        /// </summary>
        public Brush IdentifyTickColor
        {
            get
            {
                if (CongregationSharingView == CongregationSharingViews.VerifyView)
                {
                    return (Brush)new BrushConverter().ConvertFrom("#328FC4");
                }
                return Brushes.White;
            }
        }

        /// <summary>
        /// Likewise, only VerifyView colours the identify line; on every other view it is gray.
        /// </summary>
        public Brush IdentifyLineColor
        {
            get
            {
                if (CongregationSharingView == CongregationSharingViews.VerifyView)
                {
                    return (Brush)new BrushConverter().ConvertFrom("#328FC4");
                }
                return Brushes.Gray;
            }
        }

        /// <summary>
        /// Gray on the connect and identify steps, red on VerifyView, and accent on every other
        /// view.
        /// </summary>
        public Brush VerifyColor
        {
            get
            {
                if (CongregationSharingView == CongregationSharingViews.ConnectView || CongregationSharingView == CongregationSharingViews.IdentifyView)
                {
                    return Brushes.Gray;
                }
                else if (CongregationSharingView == CongregationSharingViews.VerifyView)
                {
                    return Brushes.Red;
                }
                return (Brush)new BrushConverter().ConvertFrom("#328FC4");
            }
        }

        /// <summary>
        /// Green when connected, orange while connecting, and red for every other status, so the
        /// colour pairs with the text from ConnectedToMessage.
        /// </summary>
        public Brush ConnectedToMessageColor
        {
            get
            {
                if (JWSchedulerDataObject.SharingConnector.SharingStatus == SharingStatusTypes.Connected)
                {
                    return Brushes.DarkGreen;
                }
                else if (JWSchedulerDataObject.SharingConnector.SharingStatus == SharingStatusTypes.Connecting)
                {
                    return Brushes.DarkOrange;
                }
                else
                {
                    return Brushes.Red;
                }
            }
        }

        /// <summary>
        /// The getter returns the index in SharingRegions of the region ID stored in settings, or
        /// -1 when that ID is missing. The setter ignores out-of-range indexes and writes only when
        /// the region ID actually changes, then re-raises the name and colour. For example, with
        /// regions whose IDs are 0, 1 and 2, index 2 stores ID 2.
        /// </summary>
        public int SelectedSharingServerRegionIndex
        {
            get
            {
                return JWSchedulerDataObject.SharingRegions.FindIndex(x => x.ID == JWSchedulerDataObject.Settings.SharingServerRegion);
            }
            set
            {
                if (value >= 0 && value < JWSchedulerDataObject.SharingRegions.Count)
                {
                    if (JWSchedulerDataObject.SharingRegions.ElementAt(value).ID != JWSchedulerDataObject.Settings.SharingServerRegion)
                    {
                        JWSchedulerDataObject.Settings.SharingServerRegion = JWSchedulerDataObject.SharingRegions.ElementAt(value).ID;

                        RaisePropertyChanged("SelectedSharingServerRegionIndex");
                        RaisePropertyChanged("SharingRegionName");
                        RaisePropertyChanged("SharingRegionColor");
                    }
                }
            }
        }

        /// <summary>
        /// Same lookup as ConnectedToRegion but independent of connection status. Returns null when
        /// the stored ID is not in the list.
        /// </summary>
        public string SharingRegionName
        {
            get
            {
                return JWSchedulerDataObject.SharingRegions.FirstOrDefault(x => x.ID == JWSchedulerDataObject.Settings.SharingServerRegion)?.DisplayName;
            }
        }

        /// <summary>
        /// The brush is chosen by region ID, not by list index. IDs 0 to 6 each have their own
        /// colour, and any other ID gets DarkCyan.
        /// </summary>
        public Brush SharingRegionColor
        {
            get
            {
                if (JWSchedulerDataObject.Settings.SharingServerRegion == 0)
                {
                    return Brushes.DarkTurquoise;
                }
                else if (JWSchedulerDataObject.Settings.SharingServerRegion == 1)
                {
                    return Brushes.Navy;
                }
                else if (JWSchedulerDataObject.Settings.SharingServerRegion == 2)
                {
                    return Brushes.DodgerBlue;
                }
                else if (JWSchedulerDataObject.Settings.SharingServerRegion == 3)
                {
                    return Brushes.LimeGreen;
                }
                else if (JWSchedulerDataObject.Settings.SharingServerRegion == 5)
                {
                    return Brushes.DarkGreen;
                }
                else if (JWSchedulerDataObject.Settings.SharingServerRegion == 4)
                {
                    return Brushes.Orange;
                }
                else if (JWSchedulerDataObject.Settings.SharingServerRegion == 6)
                {
                    return Brushes.Red;
                }
                return Brushes.DarkCyan;
            }
        }

        public bool IsFilterPersonSelected
        {
            get
            {
                return SelectedFilterPerson != null;
            }
        }

        public bool IsSharedPersonSelected
        {
            get
            {
                return SelectedSharedPerson != null;
            }
        }

        /// <summary>
        /// True only when the selected shared person is the current user, matched against the
        /// SharedPersonID in settings.
        /// </summary>
        public bool IsMeSelected
        {
            get
            {
                return SelectedSharedPerson != null && SelectedSharedPerson.ID == JWSchedulerDataObject.Settings.SharedPersonID;
            }
        }

        public bool CanResendVerificationEmail
        {
            get
            {
                return ResendVerificationCodeCounter == 0;
            }
        }

        /// <summary>
        /// Bound to the option in the remove dialog. RemoveSharedPersonExecute passes it straight
        /// to RemoveSharedPerson.
        /// </summary>
        public bool RemotelyDeleteData { get; set; }
        #endregion

        #region Other Procedures
        /// <summary>
        /// Candidates for the add dialog. When ShowEveryone is off, only the appointed list is
        /// offered. When it is on, everyone here is offered except people with Privilege No or UBP.
        /// AddSharedPersonExecute turns ShowEveryone off before opening the dialog.
        /// </summary>
        public List<Person> PersonsList
        {
            get
            {
                if (!ShowEveryone)
                {
                    return JWSchedulerDataObject.PersonsListAppointed;
                }
                return JWSchedulerDataObject.PersonsListHere.Where(x => x.Privilege != Privilege.No && x.Privilege != Privilege.UBP).ToList();
            }
        }

        /// <summary>
        /// Chooses the view from the congregation and connector state. A valid ID with sharing
        /// disabled always leads to EnableSharingView, whatever the status. Otherwise each status
        /// maps to one view, and the internet-error and fallback error views also stop the
        /// listeners and send timer. ConnectResultMessage is raised first so the message is current
        /// when the new view binds.
        /// </summary>
        public void SetCongregationSharingView()
        {
            RaisePropertyChanged("ConnectResultMessage");

            // The ?. operators guard a null data object and a null congregation. With a null
            // congregation the nullable comparison with false is false, so the status branches
            // run.
            if (HelperMethods.IsCongregationIDValid(JWSchedulerDataObject?.Congregation?.ID)
                && JWSchedulerDataObject?.Congregation?.CongregationSharingEnabled == false)
            {
                CongregationSharingView = CongregationSharingViews.EnableSharingView;
            }
            else
            {
                if (JWSchedulerDataObject.SharingConnector.SharingStatus == SharingStatusTypes.NotConnected)
                {
                    // Prefills the typed ID from the stored one so the connect view shows it.
                    if ((JWSchedulerDataObject.Congregation != null) && HelperMethods.IsCongregationIDValid(JWSchedulerDataObject.Congregation.ID))
                    {
                        CongregationID = JWSchedulerDataObject.Congregation.ID;
                    }
                    CongregationSharingView = CongregationSharingViews.ConnectView;
                }
                else if (JWSchedulerDataObject.SharingConnector.SharingStatus == SharingStatusTypes.CongregationNotExist 
                    || JWSchedulerDataObject.SharingConnector.SharingStatus == SharingStatusTypes.CongregationDeleted)
                {
                    // When the server has no such congregation, or it was deleted, a valid local
                    // ID leads to the set-password view, from which CreateUpdateCongregation sends
                    // the congregation again. Without a valid ID the user returns to the connect
                    // view.
                    if ((JWSchedulerDataObject.Congregation != null) && HelperMethods.IsCongregationIDValid(JWSchedulerDataObject.Congregation.ID))
                    {
                        CongregationSharingView = CongregationSharingViews.SetCongregationPasswordView;
                    }
                    else
                    {
                        CongregationSharingView = CongregationSharingViews.ConnectView;
                    }
                }
                else if (JWSchedulerDataObject.SharingConnector.SharingStatus == SharingStatusTypes.CongregationKeyIncorrect)
                {
                    // For a wrong password, the user returns to the connect view with the ID
                    // prefilled, and ConnectResultMessage explains the error.
                    if (JWSchedulerDataObject.Congregation != null && HelperMethods.IsCongregationIDValid(JWSchedulerDataObject.Congregation.ID))
                    {
                        CongregationID = JWSchedulerDataObject.Congregation.ID;
                    }
                    CongregationSharingView = CongregationSharingViews.ConnectView;                    
                }
                else if (JWSchedulerDataObject.SharingConnector.SharingStatus == SharingStatusTypes.PersonNotIdentified 
                    || JWSchedulerDataObject.SharingConnector.SharingStatus == SharingStatusTypes.PersonNotExist)
                {
                    // The user must pick which local person they are, either because none is
                    // identified yet or because the server has no such person.
                    CongregationSharingView = CongregationSharingViews.IdentifyView;
                }
                else if (JWSchedulerDataObject.SharingConnector.SharingStatus == SharingStatusTypes.ComputerNotVerified 
                    || JWSchedulerDataObject.SharingConnector.SharingStatus == SharingStatusTypes.VerificationCodeIncorrect)
                {
                    // The cooldown starts only for ComputerNotVerified. A
                    // VerificationCodeIncorrect status leaves any running countdown as it is
                    // instead of restarting it at 60.
                    if (JWSchedulerDataObject.SharingConnector.SharingStatus == SharingStatusTypes.ComputerNotVerified)
                    {
                        ResendVerificationCodeCounter = 60;
                        _resendVerificationCodeTimer.Start();
                    }
                    CongregationSharingView = CongregationSharingViews.VerifyView;
                }
                else if (JWSchedulerDataObject.SharingConnector.SharingStatus == SharingStatusTypes.OldVersion)
                {
                    CongregationSharingView = CongregationSharingViews.OldVersionView;
                }
                else if (JWSchedulerDataObject.SharingConnector.SharingStatus == SharingStatusTypes.Connected)
                {
                    CongregationSharingView = CongregationSharingViews.MainView;
                }
                else if (JWSchedulerDataObject.SharingConnector.SharingStatus == SharingStatusTypes.Connecting)
                {
                    CongregationSharingView = CongregationSharingViews.ConnectingView;
                }
                else if (JWSchedulerDataObject.SharingConnector.SharingStatus == SharingStatusTypes.InternetError)
                {
                    // For an internet error, listeners and the send timer are stopped so nothing
                    // keeps trying in the background while the error view is shown.
                    CongregationSharingView = CongregationSharingViews.InternetConnectionErrorView;

                    StopSharing();
                }
                else
                {
                    // Every status not listed above, such as ServerError or ConnectionError, falls
                    // here and also stops sharing.
                    CongregationSharingView = CongregationSharingViews.ErrorView;

                    StopSharing();
                }
            }           
        }

        /// <summary>
        /// Connects to a congregation and, depending on the resulting status, either wipes local
        /// data or syncs and starts listening. Because the method is async void, callers cannot
        /// await it; status changes made during the call drive the view through
        /// SharingStatusChanged. An invalid ID sets the status to NotConnected and then chooses the
        /// view directly.
        /// </summary>
        public async void ProcessConnect(string congregationID)
        {
            if (JWSchedulerDataObject.SharingConnector != null)
            {
                if (HelperMethods.IsCongregationIDValid(congregationID))
                {
                    // The pending verification code is sent with every connect attempt and cleared
                    // right after, so a used code is not sent again.
                    await JWSchedulerDataObject.SharingConnector.Connect(congregationID, VerificationCode);
                    VerificationCode = "";
                    // The server has requested that this user's data be removed. The congregation
                    // is flagged as deleted and sharing is disconnected first, which stops
                    // listeners and discards queued data. Only then are local data and automatic
                    // backups deleted.
                    if (JWSchedulerDataObject.SharingConnector.SharingStatus == SharingStatusTypes.PersonRemotelyDeleteData)
                    {
                        JWSchedulerDataObject.Congregation.IsDeleted = true;
                        DisconnectCongregation();
                        await JWSchedulerDataObject.ClearCurrentDataAsync(true);
                        JWSchedulerDataObject.FileWriter.DeleteAllAutomaticBackups();
                    }
                    else if (JWSchedulerDataObject.SharingConnector.SharingStatus == SharingStatusTypes.Connected)
                    {
                        try
                        {
                            // The sync runs on a worker thread. Any exception is shown in a dialog
                            // marshalled back to the UI thread, and the connect flow then
                            // continues.
                            await Task.Run(() => JWSchedulerDataObject.SharingConnector.SyncDataOnConnect(congregationID));

                            if (_manualConnect)
                            {
                                // This call is not awaited here, so the registration key refresh
                                // runs on while the rest of the flow continues.
                                JWSchedulerDataObject.RefreshRegistrationKeyAsync();
                            }
                        }
                        catch (Exception ex)
                        {
                            App.Current.Dispatcher.Invoke(() =>
                            {
                                CustomErrorLargeView customErrorLargeView = new CustomErrorLargeView("SyncDataOnConnect()" + System.Environment.NewLine + ex.ToString())
                                {
                                    Owner = App.Current.MainWindow,
                                    DataContext = this
                                };
                                customErrorLargeView.ShowDialog();
                            });                                           
                        }

                        // The status is checked again because the sync can change it. Data is
                        // pushed only if still connected, after the chosen region has been
                        // recorded on the congregation.
                        if (JWSchedulerDataObject.SharingConnector.SharingStatus == SharingStatusTypes.Connected)
                        {
                            JWSchedulerDataObject.Congregation.SharingServerRegion = JWSchedulerDataObject.Settings.SharingServerRegion;
                            await Task.Run(() => JWSchedulerDataObject.SharingConnector.SendData(congregationID));
                        }
                        
                        // Listeners are created once the status is Connected after Connect, even
                        // when the sync changed the status and the push above was skipped.
                        InitializeSharing(congregationID);

                        RaisePropertyChanged("HasOneSharingAdministrator");
                    }
                }
                else
                {
                    JWSchedulerDataObject.SharingConnector.SharingStatus = SharingStatusTypes.NotConnected;

                    SetCongregationSharingView();
                }
            }
        }
       
        /// <summary>
        /// Stops the periodic send timer and the Firestore listeners. Any exception from stopping
        /// the listeners is swallowed, so this can be called from error paths and listener
        /// continuations.
        /// </summary>
        public void StopSharing()
        {
            JWSchedulerDataObject.StopSendDataTimer();

            try
            {
                JWSchedulerDataObject.SharingConnector.StopFirestoreChangeListeners();
            }
            catch { }
        }

        /// <summary>
        /// Opens the congregation listener first. When its task ends for any reason, a status other
        /// than NotConnected becomes ConnectionError and sharing stops; DisconnectCongregation sets
        /// NotConnected beforehand, so a deliberate disconnect is not reported as an error. Data
        /// listeners are opened only when the congregation listener exists, and a null listener
        /// sets ServerError.
        /// </summary>
        private void InitializeSharing(string congregationID)
        {
            FirestoreChangeListener listener = JWSchedulerDataObject.SharingConnector.CreateFirestoreCongregationListener(congregationID);

            if (listener != null)
            {
                listener.ListenerTask.ContinueWith(task =>
                {
                    if (JWSchedulerDataObject.SharingConnector.SharingStatus != SharingStatusTypes.NotConnected)
                    {
                        JWSchedulerDataObject.SharingConnector.SharingStatus = SharingStatusTypes.ConnectionError;
                        StopSharing();
                    }

                    // Reading and handling the task's exceptions marks them as observed, so a
                    // faulted listener task does not raise an unobserved task exception later.
                    AggregateException exceptions = task.Exception;
                    exceptions?.Flatten().Handle(ex => { return true; });
                });

                List<FirestoreChangeListener> listeners = JWSchedulerDataObject.SharingConnector.CreateFirestoreChangeListeners(congregationID);

                if (listeners != null)
                {
                    foreach (FirestoreChangeListener sharedDataListener in listeners)
                    {
                        // For data listeners, the end of the task is only observed and not acted
                        // on; only the congregation listener changes the status.
                        sharedDataListener.ListenerTask.ContinueWith(task =>
                        {
                            AggregateException exceptions = task.Exception;
                            exceptions?.Flatten().Handle(ex => { return true; });
                        });
                    }
                }

            }
            else
            {
                JWSchedulerDataObject.SharingConnector.SharingStatus = SharingStatusTypes.ServerError;
            }
        }

        /// <summary>
        /// Only SharingStatus changes are handled; other connector properties are ignored.
        /// </summary>
        private void SharingStatusChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SharingStatus")
            {
                RaisePropertyChanged("ConnectedToMessage");
                RaisePropertyChanged("ConnectedToMessageColor");
                RaisePropertyChanged("ConnectedToRegion");

                SetCongregationSharingView();
            }
        }

        /// <summary>
        /// Replaces the working access set with the recommended set for the chosen role. If the
        /// person being edited is the current user, Edit on congregation sharing is then restored,
        /// so choosing a role never removes the current user's own sharing Edit right.
        /// </summary>
        private void ChangeRecommendedUserAccess()
        {
            // SelectRole means no role was chosen, and the access is left as it is.
            if (SelectedRoleType != (int)Roles.SelectRole)
            {
                SelectedUserAccess.LoadRecommendedUserAccess((Roles)SelectedRoleType);

                if (SelectedSharedPerson.ID == JWSchedulerDataObject.Settings.SharedPersonID)
                {
                    SelectedUserAccess.CongregationSharingAccess = ViewAccessTypes.Edit;
                }
            }
        }

        /// <summary>
        /// Keeps the newest log entry for each DataID of the selected type: entries are sorted
        /// newest first, filtered by type, grouped by DataID, and the first of each group is taken.
        /// For example, three entries for DataID '7' at 10:00, 11:00 and 12:00 leave only the 12:00
        /// one. The result is then sorted by display name.
        /// </summary>
        private void CreateSharingLogDataList()
        {
            List<SharedData> list = new List<SharedData>();
            foreach (SharedData sharingLogData in SharingLogs
                .OrderByDescending(x => x.LogTimestamp)
                .Where(x => x.Type == SelectedLogDataType)
                .GroupBy(p => p.DataID)
                .Select(g => g.First()))
            {
                // DisplayName is written onto the SharedData object that is also held in
                // SharingLogs, so the value remains set on the source entry.
                sharingLogData.DisplayName = GetSharingLogDataDisplayName(sharingLogData);
                list.Add(sharingLogData);
            }
            SharingLogDataChangedList = new ObservableCollection<SharedData>(list.OrderBy(x => x.DisplayName));
        }

        /// <summary>
        /// Lists every log line for the selected record, newest first, one per line. With no
        /// selection the details stay empty.
        /// </summary>
        private void CreateSharingLogDataChangedDetails()
        {
            // The text is reset first so it never mixes two records. Each += below goes through
            // the setter and raises change notifications.
            SharingLogDataChangedDetails = "";

            if (SelectedSharedData != null)
            {
                foreach (SharedData sharingLogData in SharingLogs
                    .Where(x => x.Type == SelectedLogDataType && x.DataID == SelectedSharedData.DataID)
                    .OrderByDescending(x => x.LogTimestamp))
                {
                    SharingLogDataChangedDetails += GetSharingLogDataDetails(sharingLogData) + System.Environment.NewLine;
                }
            }
        }
        #endregion

        #region Commands
        /// <summary>
        /// A new RelayCommand is built on every read. Its CanExecute delegate decides whether the
        /// bound button is enabled.
        /// </summary>
        public ICommand EnableSharing
        {
            get
            {
                return new RelayCommand(EnableSharingExecuteAsync, CanEnableSharingExecute);
            }
        }

        /// <summary>
        /// Enabling needs a program that is not loading, a valid congregation ID, and consent.
        /// Index 0 needs consent 1, and index 1 needs both consents. For example, index 1 with only
        /// consent 1 ticked gives false, and any other index never passes.
        /// </summary>
        private bool CanEnableSharingExecute()
        {
            return JWSchedulerDataObject.ProgramStatus != ProgramStatusTypes.Loading
                && JWSchedulerDataObject.Congregation != null && HelperMethods.IsCongregationIDValid(JWSchedulerDataObject.Congregation.ID)
                && (CongregationInEuropeanUnionIndex == 0 && EnableSharingConsent1 || CongregationInEuropeanUnionIndex == 1 && EnableSharingConsent1 && EnableSharingConsent2);
        }

        /// <summary>
        /// Blocks the individual edition, then requires at least one elder or ministerial servant
        /// with an email, then asks the user to confirm the region. Only after confirmation are the
        /// region and the enabled flag stored on the congregation and the connection started.
        /// </summary>
        private void EnableSharingExecuteAsync()
        {
            if (JWSchedulerDataObject.ProgramStatus == ProgramStatusTypes.Individual)
            {
                CustomMessageInformationSmallView customMessageInformationSmallView = new CustomMessageInformationSmallView(JWSchedulerDataObject.ProgramUI.FeatureNotAvailableInIndividualVersion)
                {
                    Owner = App.Current.MainWindow,
                    DataContext = this
                };
                customMessageInformationSmallView.ShowDialog();
                return;
            }
            
            // Only privileges E and MS are counted here, and an email that is empty or whitespace
            // does not count.
            if (!JWSchedulerDataObject.Persons.Any(x => (x.Privilege == Privilege.E || x.Privilege == Privilege.MS) && !string.IsNullOrWhiteSpace(x.Email)))
            {
                App.Current.Dispatcher.Invoke(() =>
                {
                    CustomMessageInformationBig customMessageInformationBig = new CustomMessageInformationBig(JWSchedulerDataObject.ProgramUI.NoAppointedBrothersWithEmail, "")
                    {
                        Owner = App.Current.MainWindow,
                        DataContext = this
                    };
                    customMessageInformationBig.ShowDialog();
                });                
                return;
            }

            // The region name comes from the same settings lookup as SharingRegionName, so the
            // user confirms exactly the region that is then stored on the congregation.
            bool? result = new CustomQuestionBigView(JWSchedulerDataObject.ProgramUI.YouHaveSelectedSharingRegion + ": " 
                + JWSchedulerDataObject.SharingRegions.FirstOrDefault(x => x.ID == JWSchedulerDataObject.Settings.SharingServerRegion)?.DisplayName, JWSchedulerDataObject.ProgramUI.AreYouSure)
            {
                Owner = App.Current.MainWindow,
                DataContext = this
            }.ShowDialog();
            if (result == true)
            {
                JWSchedulerDataObject.Congregation.SharingServerRegion = JWSchedulerDataObject.Settings.SharingServerRegion;
                JWSchedulerDataObject.Congregation.CongregationSharingEnabled = true;

                ProcessConnect(JWSchedulerDataObject.Congregation.ID);
            }
        }

        public ICommand ResendVerificationCode
        {
            get
            {
                return new RelayCommand(ResendVerificationCodeExecute);
            }
        }

        /// <summary>
        /// After confirmation, restarts the 60-second cooldown, turns on the resent notice, and
        /// asks the connector to resend using the stored congregation ID when it is valid,
        /// otherwise the typed ID.
        /// </summary>
        private void ResendVerificationCodeExecute()
        {
            bool? result = new CustomAreYouSure()
            {
                Owner = App.Current.MainWindow,
                DataContext = this
            }.ShowDialog();
            if (result == true)
            {
                ResendVerificationCodeCounter = 60;
                _resendVerificationCodeTimer.Start();

                VerificationCodeReSent = true;

                if ((JWSchedulerDataObject.Congregation != null) && HelperMethods.IsCongregationIDValid(JWSchedulerDataObject.Congregation.ID))
                {
                    JWSchedulerDataObject.SharingConnector.ResendVerificationCode(JWSchedulerDataObject.Congregation.ID);
                }
                else
                {
                    JWSchedulerDataObject.SharingConnector.ResendVerificationCode(CongregationID);
                }
            }
        }

        public ICommand CreateUpdateCongregation
        {
            get
            {
                return new RelayCommand(CreateUpdateCongregationExecuteAsync, CanCreateUpdateCongregationExecute);
            }
        }

        /// <summary>
        /// Requires a valid stored congregation ID and a valid password that was typed identically
        /// twice.
        /// </summary>
        private bool CanCreateUpdateCongregationExecute()
        {
            return JWSchedulerDataObject.Congregation != null
                && HelperMethods.IsCongregationIDValid(JWSchedulerDataObject.Congregation.ID)
                && HelperMethods.PasswordValid(CreateSharingPassword) && CreateSharingPassword == CreateSharingReEnterPassword;
        }
        
        /// <summary>
        /// Sets or changes the congregation sharing password. The current user must already be a
        /// shared person; if not, they pick themselves and their email must match the one in
        /// settings. Both keys are then derived from the password, and the change date, changing
        /// person and hint are recorded. The congregation is sent, and if still connected, the
        /// user's record is sent and ProcessConnect runs.
        /// </summary>
        private async void CreateUpdateCongregationExecuteAsync()
        {
            // The current user is found by the SharedPersonID stored in settings.
            SharedPerson me = JWSchedulerDataObject.SharedPersons.FirstOrDefault(x => x.ID == JWSchedulerDataObject.Settings.SharedPersonID);
            if (me == null)
            {
                CustomMessageInformationSmallView customMessageInformationSmallView = new CustomMessageInformationSmallView(JWSchedulerDataObject.ProgramUI.PleaseIdentifyYourself)
                {
                    Owner = App.Current.MainWindow,
                    DataContext = this
                };
                customMessageInformationSmallView.ShowDialog();

                bool? result = new CongregationSharingAddSharedPersonView
                {
                    Owner = App.Current.MainWindow,
                    DataContext = this
                }.ShowDialog();
                if (result == true)
                {
                    // Both emails are lower-cased and trimmed before comparison, so differences in
                    // case and surrounding spaces are ignored. On a match, the picked person
                    // becomes the current user, with access built from privilege E.
                    if (SelectedFilterPerson != null && !string.IsNullOrWhiteSpace(SelectedFilterPerson.Email) && !string.IsNullOrWhiteSpace(JWSchedulerDataObject.Settings.Email) && SelectedFilterPerson.Email.ToLower().Trim() == JWSchedulerDataObject.Settings.Email.ToLower().Trim())
                    {
                        JWSchedulerDataObject.Settings.SharedPersonID = SelectedFilterPerson.PersonID;
                        me = new SharedPerson
                        {
                            ID = SelectedFilterPerson.PersonID,
                            ProgramVersion = ProgramConstants.PROGRAM_VERSION,
                            Email = SelectedFilterPerson.Email.ToLower().Trim(),
                            UserAccess = new UserAccess(Privilege.E)
                        };
                    }
                    else
                    {
                        // On a mismatch, me stays null, so after this warning nothing below runs.
                        new CustomWarningInformationMediumView(JWSchedulerDataObject.ProgramUI.CongregationSharingPersonEmailNotMatch1 + System.Environment.NewLine + System.Environment.NewLine + SelectedFilterPerson?.DisplayName + " " + JWSchedulerDataObject.ProgramUI.Email + " 1: " + SelectedFilterPerson?.Email + System.Environment.NewLine + JWSchedulerDataObject.ProgramUI.YourEmail + ": " + JWSchedulerDataObject.Settings.Email + System.Environment.NewLine + System.Environment.NewLine + JWSchedulerDataObject.ProgramUI.CongregationSharingPersonEmailNotMatch2)
                        {
                            Owner = App.Current.MainWindow,
                            DataContext = this
                        }.ShowDialog();
                    }
                }
                else
                {
                    return;
                }
            }

            if (me != null)
            {
                // The same password gives two keys: a SHA-256 hash as the authentication key and a
                // SHA-384 hash as the transfer key. ConnectExecuteAsync derives them the same way,
                // so keys made here and keys made on connect agree.
                JWSchedulerDataObject.Settings.AuthenticationKey = HelperMethods.GetStringSha256Hash(CreateSharingPassword);
                JWSchedulerDataObject.Settings.TransferKey = HelperMethods.GetStringSha384Hash(CreateSharingPassword);
                JWSchedulerDataObject.Congregation.SharingPasswordLastChangedDate = DateTime.Now;
                JWSchedulerDataObject.Congregation.SharingPasswordLastChangedByPersonID = JWSchedulerDataObject.Settings.SharedPersonID;

                if (!string.IsNullOrWhiteSpace(CreateSharingPassword))
                {
                    // The hint keeps only the first and last characters, with seven asterisks
                    // between them. For example, 'secret12' gives 's*******2'. A one-character
                    // password shows that character twice.
                    JWSchedulerDataObject.Congregation.SharingPasswordHint = CreateSharingPassword.First().ToString() + "*******" + CreateSharingPassword.Last().ToString();
                }

                RaisePropertyChanged("SharingPasswordLastChangedMessage");

                // The congregation is sent on a worker thread, and the status afterwards decides
                // whether the flow continues.
                await Task.Run(() => JWSchedulerDataObject.SharingConnector.SendCongregation(JWSchedulerDataObject.Settings.AuthenticationKey));

                if (JWSchedulerDataObject.SharingConnector.SharingStatus == SharingStatusTypes.Connected)
                {
                    await JWSchedulerDataObject.SharingConnector.SendSharedPerson(me);

                    // Runs only after ChangePassword set the flag. It waits two seconds, removes
                    // the congregation's server data, emails all elders in the congregation's
                    // language, and then clears the flag.
                    if (_sharingPasswordChanged)
                    {
                        await Task.Delay(2000);
                        await Task.Run(() => JWSchedulerDataObject.SharingConnector.RemoveData(JWSchedulerDataObject.Congregation.ID));
                        await Task.Run(() => JWSchedulerDataObject.SharingConnector.EmailAllElders(JWSchedulerDataObject.CongregationLanguageUI.CongregationSharingPasswordChanged, JWSchedulerDataObject.GetMyLogName(), SharingRegionName));
                        _sharingPasswordChanged = false;
                    }

                    // Reconnects using the new keys, which syncs, sends data and opens the
                    // listeners.
                    ProcessConnect(JWSchedulerDataObject.Congregation.ID);
                }
            }
        }

        public ICommand Connect
        {
            get
            {
                return new RelayCommand(ConnectExecuteAsync, CanConnectExecute);
            }
        }

        /// <summary>
        /// Connecting is possible with a valid stored ID or, failing that, a valid typed ID. A
        /// password is not required by this check.
        /// </summary>
        private bool CanConnectExecute()
        {   
            return (JWSchedulerDataObject.Congregation != null && HelperMethods.IsCongregationIDValid(JWSchedulerDataObject.Congregation.ID)) || HelperMethods.IsCongregationIDValid(CongregationID);
        }

        /// <summary>
        /// Stored keys are replaced only when a password was typed, so reconnecting with saved keys
        /// works with an empty password box. The stored congregation ID is used in preference to
        /// the typed one.
        /// </summary>
        private void ConnectExecuteAsync()
        {
            if (!string.IsNullOrWhiteSpace(CongregationPassword))
            {
                JWSchedulerDataObject.Settings.AuthenticationKey = HelperMethods.GetStringSha256Hash(CongregationPassword);
                JWSchedulerDataObject.Settings.TransferKey = HelperMethods.GetStringSha384Hash(CongregationPassword);
                CongregationPassword = "";
            }

            VerificationCodeReSent = false;
            // Marks this as a user-started connect, so ProcessConnect also refreshes the
            // registration key after syncing.
            _manualConnect = true;

            if ((JWSchedulerDataObject.Congregation != null) && HelperMethods.IsCongregationIDValid(JWSchedulerDataObject.Congregation.ID))
            {
                ProcessConnect(JWSchedulerDataObject.Congregation.ID);
            }
            else if (HelperMethods.IsCongregationIDValid(CongregationID))
            {
                ProcessConnect(CongregationID);
            }
        }

        public ICommand Disconnect
        {
            get
            {
                return new RelayCommand(DisconnectExecuteAsync, CanDisconnectExecute);
            }
        }

        /// <summary>
        /// Disconnect is unavailable while not connected and while the set-password view is shown.
        /// </summary>
        private bool CanDisconnectExecute()
        {
            return JWSchedulerDataObject.SharingConnector.SharingStatus != SharingStatusTypes.NotConnected && CongregationSharingView != CongregationSharingViews.SetCongregationPasswordView;
        }

        private void DisconnectExecuteAsync()
        {
            bool? result = new CustomAreYouSure()
            {
                Owner = App.Current.MainWindow,
                DataContext = this
            }.ShowDialog();
            if (result == true)
            {
                DisconnectCongregation();
            }
        }

        /// <summary>
        /// Clears both keys and the verification token, stops listeners and the send timer,
        /// discards queued outgoing data, and asks the connector to update its status.
        /// </summary>
        public void DisconnectCongregation()
        {
            JWSchedulerDataObject.Settings.AuthenticationKey = "";
            JWSchedulerDataObject.Settings.TransferKey = "";
            JWSchedulerDataObject.Settings.VerificationToken = "";
            // NotConnected is set before StopSharing, so the listener-end continuation in
            // InitializeSharing sees it and does not change the status to ConnectionError.
            JWSchedulerDataObject.SharingConnector.SharingStatus = SharingStatusTypes.NotConnected;
            VerificationCodeReSent = false;

            StopSharing();
            JWSchedulerDataObject.ClearSharedDataToSend();

            JWSchedulerDataObject.SharingConnector.UpdateSharingStatus();
        }

        public ICommand AddSharedPerson
        {
            get
            {
                return new RelayCommand(AddSharedPersonExecute, CanAddSharedPersonExecute);
            }
        }

        /// <summary>
        /// Adding a shared person needs a program that is not loading and Edit access to
        /// congregation sharing for the current user.
        /// </summary>
        private bool CanAddSharedPersonExecute()
        {
            return JWSchedulerDataObject.ProgramStatus != ProgramStatusTypes.Loading 
                && JWSchedulerDataObject.UserAccess != null && JWSchedulerDataObject.UserAccess.CongregationSharingAccess == ViewAccessTypes.Edit;
        }

        /// <summary>
        /// Checks run in this order: already shared, then a valid email, then a confirmation for
        /// persons who are not appointed. The new shared person gets access built from their
        /// privilege and a lower-cased, trimmed email.
        /// </summary>
        private void AddSharedPersonExecute()
        {
            ShowEveryone = false;

            bool? result = new CongregationSharingAddSharedPersonView()
            {
                Owner = App.Current.MainWindow,
                DataContext = this
            }.ShowDialog();
            if (result == true && SelectedFilterPerson != null)
            {             
                // A matching person ID or an identical email means the person is already shared.
                if (JWSchedulerDataObject.SharedPersons.Any(x => x.ID == SelectedFilterPerson.PersonID || x.Email == SelectedFilterPerson.Email))
                {
                    CustomErrorView customMessageView = new CustomErrorView(JWSchedulerDataObject.ProgramUI.PersonAlreadyShared)
                    {
                        Owner = App.Current.MainWindow,
                        DataContext = this
                    };
                    customMessageView.ShowDialog();
                    return;
                }

                if (!HelperMethods.EmailAddressValid(SelectedFilterPerson.Email))
                {
                    CustomErrorView customMessageView = new CustomErrorView(JWSchedulerDataObject.ProgramUI.SharedPersonInvalidEmail)
                    {
                        Owner = App.Current.MainWindow,
                        DataContext = this
                    };
                    customMessageView.ShowDialog();
                    return;
                }

                // Privilege No marks someone who is not appointed, so sharing them needs an extra
                // confirmation.
                if (SelectedFilterPerson.Privilege == Privilege.No)
                {
                    // Show warning
                    result = new CustomWarningView(JWSchedulerDataObject.ProgramUI.AreYouSure, JWSchedulerDataObject.ProgramUI.CongregationSharingAppointedBrothers)
                    {
                        Owner = App.Current.MainWindow,
                        DataContext = this
                    }.ShowDialog();
                    if (result != true)
                    {
                        return;
                    }
                }

                SharedPerson sharePerson = new SharedPerson
                {
                    ID = SelectedFilterPerson.PersonID,
                    Email = SelectedFilterPerson.Email.ToLower().Trim(),
                    UserAccess = new UserAccess(SelectedFilterPerson.Privilege)
                };

                // The new entry is handed to the data object, which stores and sends it;
                // afterwards the administrator count is re-announced.
                JWSchedulerDataObject.AddSharedPerson(sharePerson);

                RaisePropertyChanged("HasOneSharingAdministrator");
            }
        }

        public ICommand OpenSharingLogs
        {
            get
            {
                return new RelayCommand(OpenSharingLogsExecuteAsync, CanOpenSharingLogsExecute);
            }
        }

        /// <summary>
        /// Logs can be opened only while connected and not loading.
        /// </summary>
        private bool CanOpenSharingLogsExecute()
        {
            return JWSchedulerDataObject.ProgramStatus != ProgramStatusTypes.Loading && JWSchedulerDataObject.SharingConnector.SharingStatus == SharingStatusTypes.Connected;
        }

        /// <summary>
        /// Fetches the server logs, appends locally recorded receive errors, and opens the dialog
        /// only if the status is still Connected after the fetch. The list for the current type is
        /// built before the dialog opens.
        /// </summary>
        private async void OpenSharingLogsExecuteAsync()
        {
            SharingLogs = await JWSchedulerDataObject.SharingConnector.GetSharingLogs();

            SharingLogs.AddRange(JWSchedulerDataObject.ReceivedDataErrors);

            if (JWSchedulerDataObject.SharingConnector.SharingStatus == SharingStatusTypes.Connected)
            {
                CreateSharingLogDataList();
                new CongregationSharingLogsView
                {
                    Owner = App.Current.MainWindow,
                    DataContext = this
                }.ShowDialog();
            }
        }

        public ICommand ChangePassword
        {
            get
            {
                return new RelayCommand(ChangePasswordExecuteAsync, CanChangePasswordExecute);
            }
        }

        private bool CanChangePasswordExecute()
        {
            return JWSchedulerDataObject.ProgramStatus != ProgramStatusTypes.Loading
                && JWSchedulerDataObject.UserAccess != null && JWSchedulerDataObject.UserAccess.CongregationSharingAccess == ViewAccessTypes.Edit;
        }

        /// <summary>
        /// Two confirmations lead to the flag that makes the next password save also remove server
        /// data and notify elders, and then to the set-password view.
        /// </summary>
        private void ChangePasswordExecuteAsync()
        {
            bool? result = new CustomWarningView(JWSchedulerDataObject.ProgramUI.WarningOnlyCongregationAdministratorsShouldDoThis, JWSchedulerDataObject.ProgramUI.AreYouCongregationAdministratorAndElder)
            {
                Owner = App.Current.MainWindow,
                DataContext = this
            }.ShowDialog();
            if (result == true)
            {
                result = new CustomWarningView(JWSchedulerDataObject.ProgramUI.WarningAffectAllSharedPersons, JWSchedulerDataObject.ProgramUI.AreYouAbsolutelySure)
                {
                    Owner = App.Current.MainWindow,
                    DataContext = this
                }.ShowDialog();
                if (result == true)
                {
                    _sharingPasswordChanged = true;
                    CongregationSharingView = CongregationSharingViews.SetCongregationPasswordView;
                }
            }
        }

        public ICommand DisableSharing
        {
            get
            {
                return new RelayCommand(DisableSharingExecuteAsync, CanDisableSharingExecute);
            }
        }

        /// <summary>
        /// Only Edit access is checked here; unlike the other admin commands, the loading state is
        /// not checked.
        /// </summary>
        private bool CanDisableSharingExecute()
        {
            return JWSchedulerDataObject.UserAccess != null && JWSchedulerDataObject.UserAccess.CongregationSharingAccess == ViewAccessTypes.Edit;
        }

        /// <summary>
        /// After two confirmations, stops sharing and, while the server congregation still exists,
        /// emails all elders and removes it from the server. Shared persons are then cleared
        /// locally, sharing is disabled, and the connection is dropped, so the next
        /// SetCongregationSharingView chooses EnableSharingView.
        /// </summary>
        private async void DisableSharingExecuteAsync()
        {
            bool? result = new CustomWarningView(JWSchedulerDataObject.ProgramUI.WarningOnlyCongregationAdministratorsShouldDoThis, JWSchedulerDataObject.ProgramUI.AreYouCongregationAdministratorAndElder)
            {
                Owner = App.Current.MainWindow,
                DataContext = this
            }.ShowDialog();
            if (result == true)
            {
                result = new CustomWarningView(JWSchedulerDataObject.ProgramUI.WarningPermanentlyRemoveDataFromSharingServer, JWSchedulerDataObject.ProgramUI.AreYouAbsolutelySure)
                {
                    Owner = App.Current.MainWindow,
                    DataContext = this
                }.ShowDialog();
                if (result == true)
                {
                    StopSharing();

                    // The email and removal are skipped when the server already reports the
                    // congregation as deleted or missing.
                    if (JWSchedulerDataObject.SharingConnector.SharingStatus != SharingStatusTypes.CongregationDeleted 
                        && JWSchedulerDataObject.SharingConnector.SharingStatus != SharingStatusTypes.CongregationNotExist)
                    {
                        await Task.Run(() => JWSchedulerDataObject.SharingConnector.EmailAllElders(JWSchedulerDataObject.CongregationLanguageUI.CongregationDeletedFromSharing, JWSchedulerDataObject.GetMyLogName(), SharingRegionName));
                        await Task.Run(() => JWSchedulerDataObject.SharingConnector.RemoveCongregation());
                    }

                    // Remove shared persons
                    JWSchedulerDataObject.SharedPersons.Clear();
                    JWSchedulerDataObject.Congregation.CongregationSharingEnabled = false;

                    DisconnectCongregation();
                }
            }
        }

        public ICommand UpdateUserAccess
        {
            get
            {
                return new RelayCommand(UpdateUserAccessExecute, CanUpdateUserAccessExecute);
            }
        }

        /// <summary>
        /// Needs a selected shared person as well as Edit access for the current user.
        /// </summary>
        private bool CanUpdateUserAccessExecute()
        {
            return JWSchedulerDataObject.ProgramStatus != ProgramStatusTypes.Loading
                && SelectedSharedPerson != null && JWSchedulerDataObject.UserAccess != null && JWSchedulerDataObject.UserAccess.CongregationSharingAccess == ViewAccessTypes.Edit;
        }

        /// <summary>
        /// Edits a copy of the selected person's access: serialising and then deserialising with
        /// Newtonsoft gives an independent UserAccess, so cancelling the dialog leaves the original
        /// untouched. SelectedRoleType is reset to SelectRole first, so no recommendation is
        /// applied when the dialog opens.
        /// </summary>
        private void UpdateUserAccessExecute()
        {
            SelectedRoleType = (int)Roles.SelectRole;

            if (SelectedSharedPerson.UserAccess != null)
            {
                string jsonText = JsonConvert.SerializeObject(SelectedSharedPerson.UserAccess);
                SelectedUserAccess = !string.IsNullOrEmpty(jsonText) ? JsonConvert.DeserializeObject<UserAccess>(jsonText) : new UserAccess();
            }
            else
            {
                SelectedUserAccess = new UserAccess();
            }

            if (SelectedUserAccess != null)
            {
                bool? result = new CongregationSharingUserAccessView()
                {
                    Owner = App.Current.MainWindow,
                    DataContext = this
                }.ShowDialog();

                if (result == true)
                {
                    if (SelectedSharedPerson != null)
                    {
                        // On confirmation, the copy replaces the person's access, and a
                        // SharedPerson change record for the UserAccess field is passed to
                        // UpdateSharedPerson. The record is stamped with the current user, the
                        // time and the program and build version.
                        SelectedSharedPerson.UserAccess = SelectedUserAccess;

                        JWSchedulerDataObject.UpdateSharedPerson(new SharedData
                        {
                            DataID = SelectedSharedPerson.ID.ToString(),
                            Type = SharedDataTypes.SharedPerson,
                            Action = SharedDataActions.Changed,
                            FieldsChanged = "UserAccess",
                            SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                            LogTimestamp = DateTime.Now,
                            ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION.ToString()
                        });

                        // If editing self, update own user access
                        if (SelectedSharedPerson.ID == JWSchedulerDataObject.Settings.SharedPersonID)
                        {
                            // Applies the new rights to the running session immediately.
                            JWSchedulerDataObject.UpdateUserAccess(SelectedUserAccess);
                        }
                    }
                    else
                    {
                        CustomErrorView customMessageView = new CustomErrorView("User Access save error. Please try again.")
                        {
                            Owner = App.Current.MainWindow,
                            DataContext = this
                        };
                        customMessageView.ShowDialog();
                    }
                }
            }

            // Raised whether or not the dialog was confirmed.
            RaisePropertyChanged("HasOneSharingAdministrator");
        }

        public ICommand RemoveSharedPerson
        {
            get
            {
                return new RelayCommand(RemoveSharedPersonExecute, CanRemoveSharedPersonExecute);
            }
        }

        /// <summary>
        /// Also requires that the selected person is not the current user, so users cannot remove
        /// themselves.
        /// </summary>
        private bool CanRemoveSharedPersonExecute()
        {
            return JWSchedulerDataObject.ProgramStatus != ProgramStatusTypes.Loading
                && JWSchedulerDataObject.UserAccess != null && JWSchedulerDataObject.UserAccess.CongregationSharingAccess == ViewAccessTypes.Edit 
                && SelectedSharedPerson != null && SelectedSharedPerson.ID != JWSchedulerDataObject.Settings.SharedPersonID;
        }

        private void RemoveSharedPersonExecute()
        {
            bool? result = new CongregationSharingRemovePersonView()
            {
                Owner = App.Current.MainWindow,
                DataContext = this
            }.ShowDialog();
            if (result == true)
            {
                // RemotelyDeleteData is the option chosen in the dialog just closed.
                JWSchedulerDataObject.RemoveSharedPerson(SelectedSharedPerson.ID, RemotelyDeleteData);
            }

            RaisePropertyChanged("HasOneSharingAdministrator");
        }

        public ICommand PullData
        {
            get
            {
                return new RelayCommand(PullDataExecute, CanPullDataExecute);
            }
        }

        /// <summary>
        /// Pull is offered only for data types; shared persons, NotApplicable and the two error
        /// types are excluded.
        /// </summary>
        private bool CanPullDataExecute()
        {
            return SelectedLogDataType != SharedDataTypes.NotApplicable
                && SelectedLogDataType != SharedDataTypes.SharedPerson
                && SelectedLogDataType != SharedDataTypes.SendDataError 
                && SelectedLogDataType != SharedDataTypes.ReceiveDataError;
        }

        /// <summary>
        /// Forces a fresh download of one data type. After confirmation, the local records of that
        /// type are cleared; for the congregation record, its last-updated timestamp is set to 0
        /// instead. SyncDataOnConnect then fetches from the server. A type without a branch below
        /// skips the clearing but still syncs.
        /// </summary>
        private void PullDataExecute()
        {            
            // The UI name array is indexed by the enum's int value, so its order must follow
            // SharedDataTypes.
            bool? result = new CustomQuestionBigView(JWSchedulerDataObject.ProgramUI.AreYouAbsolutelySure, JWSchedulerDataObject.ProgramUI.PullDataMessage1 + System.Environment.NewLine + System.Environment.NewLine + JWSchedulerDataObject.ProgramUI.Type + ": " + JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SelectedLogDataType] + System.Environment.NewLine + System.Environment.NewLine + JWSchedulerDataObject.ProgramUI.PullDataMessage2)
            {
                Owner = App.Current.MainWindow,
                DataContext = this
            }.ShowDialog();
            if (result == true)
            {
                if (SelectedLogDataType == SharedDataTypes.Congregation)
                {
                    JWSchedulerDataObject.LastUpdatedRecord.CongregationTimestamp = 0;
                }
                else if (SelectedLogDataType == SharedDataTypes.CongregationAnnouncement)
                {
                    JWSchedulerDataObject.ClearAllCongregationAnnouncements();
                }
                else if (SelectedLogDataType == SharedDataTypes.CongregationDocument)
                {
                    JWSchedulerDataObject.ClearAllCongregationDocuments();
                }
                else if (SelectedLogDataType == SharedDataTypes.CongregationEvent)
                {
                    JWSchedulerDataObject.ClearAllCongregationEvents();
                }
                else if (SelectedLogDataType == SharedDataTypes.CongregationFieldServiceReport)
                {
                    JWSchedulerDataObject.ClearAllCongregationFieldServiceReports();
                }
                else if (SelectedLogDataType == SharedDataTypes.MeetingAttendanceRecord)
                {
                    JWSchedulerDataObject.ClearAllMeetingAttendanceRecords();
                }
                else if (SelectedLogDataType == SharedDataTypes.TerritoryArea)
                {
                    JWSchedulerDataObject.ClearAllTerritoryAreas();
                }
                else if (SelectedLogDataType == SharedDataTypes.TerritoryType)
                {
                    JWSchedulerDataObject.ClearAllTerritoryTypes();
                }
                else if (SelectedLogDataType == SharedDataTypes.TerritoryAssignment)
                {
                    JWSchedulerDataObject.ClearAllTerritoryAssignments();
                }
                else if (SelectedLogDataType == SharedDataTypes.Territory)
                {
                    JWSchedulerDataObject.ClearAllTerritories();
                }
                else if (SelectedLogDataType == SharedDataTypes.LiteratureItem)
                {
                    JWSchedulerDataObject.ClearAllLiteratureItems();
                }
                else if (SelectedLogDataType == SharedDataTypes.LiteratureRequest)
                {
                    JWSchedulerDataObject.ClearAllLiteratureRequests();
                }
                else if (SelectedLogDataType == SharedDataTypes.FieldServiceGroup)
                {
                    JWSchedulerDataObject.ClearAllFieldServiceGroups();
                }
                else if (SelectedLogDataType == SharedDataTypes.OtherGroup)
                {
                    JWSchedulerDataObject.ClearAllOtherGroups();
                }
                else if (SelectedLogDataType == SharedDataTypes.Family)
                {
                    JWSchedulerDataObject.ClearAllFamilies();
                }
                else if (SelectedLogDataType == SharedDataTypes.Circuit)
                {
                    JWSchedulerDataObject.ClearAllCircuits();
                }
                else if (SelectedLogDataType == SharedDataTypes.PublicSpeakerCongregation)
                {
                    JWSchedulerDataObject.ClearAllPublicSpeakerCongregations();
                }
                else if (SelectedLogDataType == SharedDataTypes.PublicSpeaker)
                {
                    JWSchedulerDataObject.ClearAllPublicSpeakers();
                }
                else if (SelectedLogDataType == SharedDataTypes.PublicSpeakerRequest)
                {
                    JWSchedulerDataObject.ClearAllPublicSpeakerRequests();
                }
                else if (SelectedLogDataType == SharedDataTypes.Person)
                {
                    JWSchedulerDataObject.ClearAllPersons();
                }
                else if (SelectedLogDataType == SharedDataTypes.UnavailablePeriod)
                {
                    JWSchedulerDataObject.ClearAllUnavailablePeriods();
                }
                else if (SelectedLogDataType == SharedDataTypes.EmergencyContact)
                {
                    JWSchedulerDataObject.ClearAllEmergencyContacts();
                }
                else if (SelectedLogDataType == SharedDataTypes.PublisherReport)
                {
                    JWSchedulerDataObject.ClearAllPublisherReports();
                }
                else if (SelectedLogDataType == SharedDataTypes.CLMSchedule)
                {
                    JWSchedulerDataObject.ClearAllCLMSchedules();
                }
                else if (SelectedLogDataType == SharedDataTypes.CLMAssignment)
                {
                    JWSchedulerDataObject.ClearAllCLMAssignments();
                }
                else if (SelectedLogDataType == SharedDataTypes.AssignmentPT)
                {
                    JWSchedulerDataObject.ClearAllAssignmentPTs();
                }
                else if (SelectedLogDataType == SharedDataTypes.AssignmentOther)
                {
                    JWSchedulerDataObject.ClearAllAssignmentOthers();
                }
                else if (SelectedLogDataType == SharedDataTypes.Duty)
                {
                    JWSchedulerDataObject.ClearAllDuties();
                }
                else if (SelectedLogDataType == SharedDataTypes.FieldServiceLocation)
                {
                    JWSchedulerDataObject.ClearAllFieldServiceLocations();
                }
                else if (SelectedLogDataType == SharedDataTypes.FieldServiceMeeting)
                {
                    // The field service, public witnessing and maintenance types call broader
                    // clear methods instead of per-type ones. This matches the push side, which
                    // also resends their templates, reservations and categories.
                    JWSchedulerDataObject.ClearAllFieldService();
                }
                else if (SelectedLogDataType == SharedDataTypes.PublicWitnessingLocation)
                {
                    JWSchedulerDataObject.ClearAllPublicWitnessing();
                }
                else if (SelectedLogDataType == SharedDataTypes.MaintenanceTask)
                {
                    JWSchedulerDataObject.ClearAllMaintenance();
                }
                else if (SelectedLogDataType == SharedDataTypes.COVisitActivity)
                {
                    JWSchedulerDataObject.ClearAllCOVisitActivities();
                }
                else if (SelectedLogDataType == SharedDataTypes.CustomTask)
                {
                    JWSchedulerDataObject.ClearAllCustomTasks();
                }
                else if (SelectedLogDataType == SharedDataTypes.EmailTemplate)
                {
                    JWSchedulerDataObject.ClearAllEmailTemplates();
                }

                JWSchedulerDataObject.SharingConnector.SyncDataOnConnect(JWSchedulerDataObject.Congregation.ID);
            }
        }

        public ICommand PushData
        {
            get
            {
                return new RelayCommand(PushDataExecute, CanPushDataExecute);
            }
        }

        /// <summary>
        /// Whether pushing is allowed is decided by HelperMethods.CanPushSharedData from the
        /// current user's access and the selected type.
        /// </summary>
        private bool CanPushDataExecute()
        {
            return HelperMethods.CanPushSharedData(JWSchedulerDataObject.UserAccess, SelectedLogDataType);
        }

        /// <summary>
        /// Makes this computer's copy of one data type replace the server's copy. After
        /// confirmation, local records are given new timestamps and the server collection for that
        /// type is removed, then SyncDataOnConnect runs. The congregation record only gets a new
        /// timestamp. Each removal is awaited, so the steps run in order.
        /// </summary>
        private async void PushDataExecute()
        {            
            bool? result = new CustomQuestionBigView(JWSchedulerDataObject.ProgramUI.AreYouAbsolutelySure, JWSchedulerDataObject.ProgramUI.PushDataMessage1 + System.Environment.NewLine + System.Environment.NewLine + JWSchedulerDataObject.ProgramUI.Type + ": " + JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SelectedLogDataType] + System.Environment.NewLine + System.Environment.NewLine + JWSchedulerDataObject.ProgramUI.PushDataMessage2)
            {
                Owner = App.Current.MainWindow,
                DataContext = this
            }.ShowDialog();
            if (result == true)
            {
                if (SelectedLogDataType == SharedDataTypes.Congregation)
                {
                    // The timestamp is the current UTC time read as a number in yyyyMMddHHmmss
                    // form; for example, 14:05:09 UTC gives a number ending in 140509, and later
                    // times give larger numbers. The same value is copied onto the congregation.
                    JWSchedulerDataObject.LastUpdatedRecord.CongregationTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
                    JWSchedulerDataObject.Congregation.Timestamp = JWSchedulerDataObject.LastUpdatedRecord.CongregationTimestamp;
                }
                else if (SelectedLogDataType == SharedDataTypes.CongregationAnnouncement)
                {
                    JWSchedulerDataObject.UpdateAllCongregationAnnouncementsTimestamp();
                    // The string names the server collection for the type. Each branch pairs one
                    // timestamp update with one collection removal.
                    await Task.Run(() => JWSchedulerDataObject.SharingConnector.RemoveSpecificData("congregationAnnouncements"));
                }
                else if (SelectedLogDataType == SharedDataTypes.CongregationDocument)
                {
                    JWSchedulerDataObject.UpdateAllCongregationDocumentsTimestamp();
                    await Task.Run(() => JWSchedulerDataObject.SharingConnector.RemoveSpecificData("congregationDocuments"));
                }
                else if (SelectedLogDataType == SharedDataTypes.CongregationEvent)
                {
                    JWSchedulerDataObject.UpdateAllCongregationEventsTimestamp();
                    await Task.Run(() => JWSchedulerDataObject.SharingConnector.RemoveSpecificData("congregationEvents"));
                }
                else if (SelectedLogDataType == SharedDataTypes.CongregationFieldServiceReport)
                {
                    JWSchedulerDataObject.UpdateAllCongregationFieldServiceReportsTimestamp();
                    await Task.Run(() => JWSchedulerDataObject.SharingConnector.RemoveSpecificData("congregationFieldServiceReports"));
                }
                else if (SelectedLogDataType == SharedDataTypes.MeetingAttendanceRecord)
                {
                    JWSchedulerDataObject.UpdateAllMeetingAttendanceRecordsTimestamp();
                    await Task.Run(() => JWSchedulerDataObject.SharingConnector.RemoveSpecificData("meetingAttendanceRecords"));
                }
                else if (SelectedLogDataType == SharedDataTypes.TerritoryArea)
                {
                    JWSchedulerDataObject.UpdateAllTerritoryAreasTimestamp();
                    await Task.Run(() => JWSchedulerDataObject.SharingConnector.RemoveSpecificData("territoryAreas"));
                }
                else if (SelectedLogDataType == SharedDataTypes.TerritoryType)
                {
                    JWSchedulerDataObject.UpdateAllTerritoryTypesTimestamp();
                    await Task.Run(() => JWSchedulerDataObject.SharingConnector.RemoveSpecificData("territoryTypes"));
                }
                else if (SelectedLogDataType == SharedDataTypes.TerritoryAssignment)
                {
                    JWSchedulerDataObject.UpdateAllTerritoryAssignmentsTimestamp();
                    await Task.Run(() => JWSchedulerDataObject.SharingConnector.RemoveSpecificData("territoryAssignments"));
                }
                else if (SelectedLogDataType == SharedDataTypes.Territory)
                {
                    JWSchedulerDataObject.UpdateAllTerritoriesTimestamp();
                    await Task.Run(() => JWSchedulerDataObject.SharingConnector.RemoveSpecificData("territories"));
                }
                else if (SelectedLogDataType == SharedDataTypes.LiteratureItem)
                {
                    JWSchedulerDataObject.UpdateAllLiteratureItemsTimestamp();
                    await Task.Run(() => JWSchedulerDataObject.SharingConnector.RemoveSpecificData("literatureItems"));
                }
                else if (SelectedLogDataType == SharedDataTypes.LiteratureRequest)
                {
                    JWSchedulerDataObject.UpdateAllLiteratureRequestsTimestamp();
                    await Task.Run(() => JWSchedulerDataObject.SharingConnector.RemoveSpecificData("literatureRequests"));
                }
                else if (SelectedLogDataType == SharedDataTypes.FieldServiceGroup)
                {
                    JWSchedulerDataObject.UpdateAllFieldServiceGroupsTimestamp();
                    await Task.Run(() => JWSchedulerDataObject.SharingConnector.RemoveSpecificData("fieldServiceGroups"));
                }
                else if (SelectedLogDataType == SharedDataTypes.OtherGroup)
                {
                    JWSchedulerDataObject.UpdateAllOtherGroupsTimestamp();
                    await Task.Run(() => JWSchedulerDataObject.SharingConnector.RemoveSpecificData("otherGroups"));
                }
                else if (SelectedLogDataType == SharedDataTypes.Family)
                {
                    JWSchedulerDataObject.UpdateAllFamiliesTimestamp();
                    await Task.Run(() => JWSchedulerDataObject.SharingConnector.RemoveSpecificData("families"));
                }
                else if (SelectedLogDataType == SharedDataTypes.Circuit)
                {
                    JWSchedulerDataObject.UpdateAllCircuitsTimestamp();
                    await Task.Run(() => JWSchedulerDataObject.SharingConnector.RemoveSpecificData("circuits"));
                }
                else if (SelectedLogDataType == SharedDataTypes.PublicSpeakerCongregation)
                {
                    JWSchedulerDataObject.UpdateAllPublicSpeakerCongregationsTimestamp();
                    await Task.Run(() => JWSchedulerDataObject.SharingConnector.RemoveSpecificData("publicSpeakerCongregations"));
                }
                else if (SelectedLogDataType == SharedDataTypes.PublicSpeaker)
                {
                    JWSchedulerDataObject.UpdateAllPublicSpeakersTimestamp();
                    await Task.Run(() => JWSchedulerDataObject.SharingConnector.RemoveSpecificData("publicSpeakers"));
                }
                else if (SelectedLogDataType == SharedDataTypes.PublicSpeakerRequest)
                {
                    JWSchedulerDataObject.UpdateAllPublicSpeakerRequestsTimestamp();
                    await Task.Run(() => JWSchedulerDataObject.SharingConnector.RemoveSpecificData("publicSpeakerRequests"));
                }
                else if (SelectedLogDataType == SharedDataTypes.Person)
                {
                    JWSchedulerDataObject.UpdateAllPersonsTimestamp();
                    await Task.Run(() => JWSchedulerDataObject.SharingConnector.RemoveSpecificData("members"));
                }
                else if (SelectedLogDataType == SharedDataTypes.UnavailablePeriod)
                {
                    JWSchedulerDataObject.UpdateAllUnavailablePeriodsTimestamp();
                    await Task.Run(() => JWSchedulerDataObject.SharingConnector.RemoveSpecificData("unavailablePeriods"));
                }
                else if (SelectedLogDataType == SharedDataTypes.EmergencyContact)
                {
                    JWSchedulerDataObject.UpdateAllEmergencyContactsTimestamp();
                    await Task.Run(() => JWSchedulerDataObject.SharingConnector.RemoveSpecificData("emergencyContacts"));
                }
                else if (SelectedLogDataType == SharedDataTypes.PublisherReport)
                {
                    JWSchedulerDataObject.UpdateAllPublisherReportsTimestamp();
                    await Task.Run(() => JWSchedulerDataObject.SharingConnector.RemoveSpecificData("publisherReports"));
                }
                else if (SelectedLogDataType == SharedDataTypes.CLMSchedule)
                {
                    JWSchedulerDataObject.UpdateAllCLMSchedulesTimestamp();
                    await Task.Run(() => JWSchedulerDataObject.SharingConnector.RemoveSpecificData("clmSchedules"));
                }
                else if (SelectedLogDataType == SharedDataTypes.CLMAssignment)
                {
                    JWSchedulerDataObject.UpdateAllCLMAssignmentsTimestamp();
                    await Task.Run(() => JWSchedulerDataObject.SharingConnector.RemoveSpecificData("cLMAssignments"));
                }
                else if (SelectedLogDataType == SharedDataTypes.AssignmentPT)
                {
                    // AssignmentPT and AssignmentOther both call UpdateAllAssignmentsTimestamp;
                    // only the removed collection differs.
                    JWSchedulerDataObject.UpdateAllAssignmentsTimestamp();
                    await Task.Run(() => JWSchedulerDataObject.SharingConnector.RemoveSpecificData("assignmentsPT"));
                }
                else if (SelectedLogDataType == SharedDataTypes.AssignmentOther)
                {
                    JWSchedulerDataObject.UpdateAllAssignmentsTimestamp();
                    await Task.Run(() => JWSchedulerDataObject.SharingConnector.RemoveSpecificData("assignmentsOther"));
                }
                else if (SelectedLogDataType == SharedDataTypes.Duty)
                {
                    JWSchedulerDataObject.UpdateAllDutiesTimestamp();
                    await Task.Run(() => JWSchedulerDataObject.SharingConnector.RemoveSpecificData("duties"));
                }
                else if (SelectedLogDataType == SharedDataTypes.FieldServiceLocation)
                {
                    JWSchedulerDataObject.UpdateAllFieldServiceLocationsTimestamp();
                    await Task.Run(() => JWSchedulerDataObject.SharingConnector.RemoveSpecificData("fieldServiceLocations"));
                }
                else if (SelectedLogDataType == SharedDataTypes.FieldServiceMeeting)
                {
                    JWSchedulerDataObject.UpdateAllFieldServiceMeetingsTimestamp();
                    // Field service meetings and their templates are pushed together, as two
                    // collections.
                    await Task.Run(() => JWSchedulerDataObject.SharingConnector.RemoveSpecificData("fieldServiceMeetings"));

                    JWSchedulerDataObject.UpdateAllFieldServiceTemplatesTimestamp();
                    await Task.Run(() => JWSchedulerDataObject.SharingConnector.RemoveSpecificData("fieldServiceTemplates"));
                }
                else if (SelectedLogDataType == SharedDataTypes.PublicWitnessingLocation)
                {
                    JWSchedulerDataObject.UpdateAllPublicWitnessingLocationsTimestamp();
                    // Public witnessing locations and their reservations are pushed together, as
                    // two collections.
                    await Task.Run(() => JWSchedulerDataObject.SharingConnector.RemoveSpecificData("publicWitnessingLocations"));

                    JWSchedulerDataObject.UpdateAllPublicWitnessingReservationsTimestamp();
                    await Task.Run(() => JWSchedulerDataObject.SharingConnector.RemoveSpecificData("publicWitnessingReservations"));
                }
                else if (SelectedLogDataType == SharedDataTypes.MaintenanceTask)
                {
                    JWSchedulerDataObject.UpdateAllMaintenanceTasksTimestamp();
                    // Maintenance tasks and their categories are pushed together, as two
                    // collections.
                    await Task.Run(() => JWSchedulerDataObject.SharingConnector.RemoveSpecificData("maintenanceTasks"));

                    JWSchedulerDataObject.UpdateAllMaintenanceTaskCategoriesTimestamp();
                    await Task.Run(() => JWSchedulerDataObject.SharingConnector.RemoveSpecificData("maintenanceTaskCategories"));
                }
                else if (SelectedLogDataType == SharedDataTypes.COVisitActivity)
                {
                    JWSchedulerDataObject.UpdateAllCOVisitActivitiesTimestamp();
                    await Task.Run(() => JWSchedulerDataObject.SharingConnector.RemoveSpecificData("cOVisitActivities"));
                }
                else if (SelectedLogDataType == SharedDataTypes.CustomTask)
                {
                    JWSchedulerDataObject.UpdateAllCustomTasksTimestamp();
                    await Task.Run(() => JWSchedulerDataObject.SharingConnector.RemoveSpecificData("customTasks"));
                }
                else if (SelectedLogDataType == SharedDataTypes.EmailTemplate)
                {
                    JWSchedulerDataObject.UpdateAllEmailTemplatesTimestamp();
                    await Task.Run(() => JWSchedulerDataObject.SharingConnector.RemoveSpecificData("emailTemplates"));
                }

                // The same sync as after a pull, now with the local records carrying new
                // timestamps.
                JWSchedulerDataObject.SharingConnector.SyncDataOnConnect(JWSchedulerDataObject.Congregation.ID);
            }
        }

        /// <summary>
        /// Category buttons only switch the visible tab. They do not change SelectedLogDataType or
        /// rebuild the list.
        /// </summary>
        public ICommand SelectCongregationLogCategory
        {
            get
            {
                return new RelayCommand(SelectCongregationLogCategoryExecute);
            }
        }

        private void SelectCongregationLogCategoryExecute()
        {
            SelectedLogCategory = SharedDataCategories.Congregation;
        }

        public ICommand SelectGroupsLogCategory
        {
            get
            {
                return new RelayCommand(SelectGroupsLogCategoryExecute);
            }
        }

        private void SelectGroupsLogCategoryExecute()
        {
            SelectedLogCategory = SharedDataCategories.Groups;
        }

        public ICommand SelectPublicSpeakersLogCategory
        {
            get
            {
                return new RelayCommand(SelectPublicSpeakersLogCategoryExecute);
            }
        }

        private void SelectPublicSpeakersLogCategoryExecute()
        {
            SelectedLogCategory = SharedDataCategories.PublicSpeakers;
        }

        public ICommand SelectPersonLogCategory
        {
            get
            {
                return new RelayCommand(SelectPersonLogCategoryExecute);
            }
        }

        private void SelectPersonLogCategoryExecute()
        {
            SelectedLogCategory = SharedDataCategories.Person;
        }

        public ICommand SelectScheduleLogCategory
        {
            get
            {
                return new RelayCommand(SelectScheduleLogCategoryExecute);
            }
        }

        private void SelectScheduleLogCategoryExecute()
        {
            SelectedLogCategory = SharedDataCategories.Schedule;
        }

        public ICommand SelectOtherLogCategory
        {
            get
            {
                return new RelayCommand(SelectOtherLogCategoryExecute);
            }
        }

        private void SelectOtherLogCategoryExecute()
        {
            SelectedLogCategory = SharedDataCategories.Other;
        }

        public ICommand SelectSharingErrorsLogCategory
        {
            get
            {
                return new RelayCommand(SelectSharingErrorsLogCategoryExecute);
            }
        }

        private void SelectSharingErrorsLogCategoryExecute()
        {
            SelectedLogCategory = SharedDataCategories.SharingErrors;
        }

        /// <summary>
        /// Each data-type button sets SelectedLogDataType, and its setter rebuilds the log list for
        /// that type.
        /// </summary>
        public ICommand SelectCongregationLogDataType
        {
            get
            {
                return new RelayCommand(SelectCongregationLogDataTypeExecute);
            }
        }

        private void SelectCongregationLogDataTypeExecute()
        {
            SelectedLogDataType = SharedDataTypes.Congregation;
        }

        public ICommand SelectCongregationAnnouncementsLogDataType
        {
            get
            {
                return new RelayCommand(SelectCongregationAnnouncementsLogDataTypeExecute);
            }
        }

        private void SelectCongregationAnnouncementsLogDataTypeExecute()
        {
            SelectedLogDataType = SharedDataTypes.CongregationAnnouncement;
        }

        public ICommand SelectCongregationDocumentsLogDataType
        {
            get
            {
                return new RelayCommand(SelectCongregationDocumentsLogDataTypeExecute);
            }
        }

        private void SelectCongregationDocumentsLogDataTypeExecute()
        {
            SelectedLogDataType = SharedDataTypes.CongregationDocument;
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
            SelectedLogDataType = SharedDataTypes.CongregationEvent;
        }

        public ICommand SelectCongregationFieldServiceReportsLogDataType
        {
            get
            {
                return new RelayCommand(SelectCongregationFieldServiceReportsLogDataTypeExecute);
            }
        }

        private void SelectCongregationFieldServiceReportsLogDataTypeExecute()
        {
            SelectedLogDataType = SharedDataTypes.CongregationFieldServiceReport;
        }

        public ICommand SelectMeetingAttendanceRecordsLogDataType
        {
            get
            {
                return new RelayCommand(SelectMeetingAttendanceRecordsLogDataTypeExecute);
            }
        }

        private void SelectMeetingAttendanceRecordsLogDataTypeExecute()
        {
            SelectedLogDataType = SharedDataTypes.MeetingAttendanceRecord;
        }

        public ICommand SelectTerritoryAreasLogDataType
        {
            get
            {
                return new RelayCommand(SelectTerritoryAreasLogDataTypeExecute);
            }
        }

        private void SelectTerritoryAreasLogDataTypeExecute()
        {
            SelectedLogDataType = SharedDataTypes.TerritoryArea;
        }

        public ICommand SelectTerritoryTypesLogDataType
        {
            get
            {
                return new RelayCommand(SelectTerritoryTypesLogDataTypeExecute);
            }
        }

        private void SelectTerritoryTypesLogDataTypeExecute()
        {
            SelectedLogDataType = SharedDataTypes.TerritoryType;
        }

        public ICommand SelectTerritoryAssignmentsLogDataType
        {
            get
            {
                return new RelayCommand(SelectTerritoryAssignmentsLogDataTypeExecute);
            }
        }

        private void SelectTerritoryAssignmentsLogDataTypeExecute()
        {
            SelectedLogDataType = SharedDataTypes.TerritoryAssignment;
        }

        public ICommand SelectTerritoriesLogDataType
        {
            get
            {
                return new RelayCommand(SelectTerritoriesLogDataTypeExecute);
            }
        }

        private void SelectTerritoriesLogDataTypeExecute()
        {
            SelectedLogDataType = SharedDataTypes.Territory;
        }

        public ICommand SelectLiteratureItemsLogDataType
        {
            get
            {
                return new RelayCommand(SelectLiteratureItemsLogDataTypeExecute);
            }
        }

        private void SelectLiteratureItemsLogDataTypeExecute()
        {
            SelectedLogDataType = SharedDataTypes.LiteratureItem;
        }

        public ICommand SelectLiteratureRequestsLogDataType
        {
            get
            {
                return new RelayCommand(SelectLiteratureRequestsLogDataTypeExecute);
            }
        }

        private void SelectLiteratureRequestsLogDataTypeExecute()
        {
            SelectedLogDataType = SharedDataTypes.LiteratureRequest;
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
            SelectedLogDataType = SharedDataTypes.FieldServiceGroup;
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
            SelectedLogDataType = SharedDataTypes.OtherGroup;
        }

        public ICommand SelectFamiliesLogDataType
        {
            get
            {
                return new RelayCommand(SelectFamiliesLogDataTypeExecute);
            }
        }

        private void SelectFamiliesLogDataTypeExecute()
        {
            SelectedLogDataType = SharedDataTypes.Family;
        }

        public ICommand SelectCircuitsLogDataType
        {
            get
            {
                return new RelayCommand(SelectCircuitsLogDataTypeExecute);
            }
        }

        private void SelectCircuitsLogDataTypeExecute()
        {
            SelectedLogDataType = SharedDataTypes.Circuit;
        }

        public ICommand SelectPublicSpeakerCongregationsLogDataType
        {
            get
            {
                return new RelayCommand(SelectPublicSpeakerCongregationsLogDataTypeExecute);
            }
        }

        private void SelectPublicSpeakerCongregationsLogDataTypeExecute()
        {
            SelectedLogDataType = SharedDataTypes.PublicSpeakerCongregation;
        }

        public ICommand SelectPublicSpeakersLogDataType
        {
            get
            {
                return new RelayCommand(SelectPublicSpeakersLogDataTypeExecute);
            }
        }

        private void SelectPublicSpeakersLogDataTypeExecute()
        {
            SelectedLogDataType = SharedDataTypes.PublicSpeaker;
        }

        public ICommand SelectPublicSpeakerRequestsLogDataType
        {
            get
            {
                return new RelayCommand(SelectPublicSpeakerRequestsLogDataTypeExecute);
            }
        }

        private void SelectPublicSpeakerRequestsLogDataTypeExecute()
        {
            SelectedLogDataType = SharedDataTypes.PublicSpeakerRequest;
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
            SelectedLogDataType = SharedDataTypes.Person;
        }

        public ICommand SelectUnavailablePeriodsLogDataType
        {
            get
            {
                return new RelayCommand(SelectUnavailablePeriodsLogDataTypeExecute);
            }
        }

        private void SelectUnavailablePeriodsLogDataTypeExecute()
        {
            SelectedLogDataType = SharedDataTypes.UnavailablePeriod;
        }

        public ICommand SelectEmergencyContactsLogDataType
        {
            get
            {
                return new RelayCommand(SelectEmergencyContactsLogDataTypeExecute);
            }
        }

        private void SelectEmergencyContactsLogDataTypeExecute()
        {
            SelectedLogDataType = SharedDataTypes.EmergencyContact;
        }

        public ICommand SelectPublisherReportsLogDataType
        {
            get
            {
                return new RelayCommand(SelectPublisherReportsLogDataTypeExecute);
            }
        }

        private void SelectPublisherReportsLogDataTypeExecute()
        {
            SelectedLogDataType = SharedDataTypes.PublisherReport;
        }

        /// <summary>
        /// SharedPerson entries can be viewed here but are excluded from pull, by
        /// CanPullDataExecute.
        /// </summary>
        public ICommand SelectSharedPersonsLogDataType
        {
            get
            {
                return new RelayCommand(SelectSharedPersonsLogDataTypeExecute);
            }
        }

        private void SelectSharedPersonsLogDataTypeExecute()
        {
            SelectedLogDataType = SharedDataTypes.SharedPerson;
        }

        public ICommand SelectCLMSchedulesLogDataType
        {
            get
            {
                return new RelayCommand(SelectCLMSchedulesLogDataTypeExecute);
            }
        }

        private void SelectCLMSchedulesLogDataTypeExecute()
        {
            SelectedLogDataType = SharedDataTypes.CLMSchedule;
        }

        public ICommand SelectCLMAssignmentsLogDataType
        {
            get
            {
                return new RelayCommand(SelectCLMAssignmentsLogDataTypeExecute);
            }
        }

        private void SelectCLMAssignmentsLogDataTypeExecute()
        {
            SelectedLogDataType = SharedDataTypes.CLMAssignment;
        }

        public ICommand SelectAssignmentsPTLogDataType
        {
            get
            {
                return new RelayCommand(SelectAssignmentsPTLogDataTypeExecute);
            }
        }

        private void SelectAssignmentsPTLogDataTypeExecute()
        {
            SelectedLogDataType = SharedDataTypes.AssignmentPT;
        }

        public ICommand SelectAssignmentsOtherLogDataType
        {
            get
            {
                return new RelayCommand(SelectAssignmentsOtherLogDataTypeExecute);
            }
        }

        private void SelectAssignmentsOtherLogDataTypeExecute()
        {
            SelectedLogDataType = SharedDataTypes.AssignmentOther;
        }

        public ICommand SelectDutiesLogDataType
        {
            get
            {
                return new RelayCommand(SelectDutiesLogDataTypeExecute);
            }
        }

        private void SelectDutiesLogDataTypeExecute()
        {
            SelectedLogDataType = SharedDataTypes.Duty;
        }

        public ICommand SelectFieldServiceLocationsLogDataType
        {
            get
            {
                return new RelayCommand(SelectFieldServiceLocationsLogDataTypeExecute);
            }
        }

        private void SelectFieldServiceLocationsLogDataTypeExecute()
        {
            SelectedLogDataType = SharedDataTypes.FieldServiceLocation;
        }

        public ICommand SelectFieldServiceMeetingsLogDataType
        {
            get
            {
                return new RelayCommand(SelectFieldServiceMeetingsLogDataTypeExecute);
            }
        }

        private void SelectFieldServiceMeetingsLogDataTypeExecute()
        {
            SelectedLogDataType = SharedDataTypes.FieldServiceMeeting;
        }

        public ICommand SelectPublicWitnessingLocationsLogDataType
        {
            get
            {
                return new RelayCommand(SelectPublicWitnessingLocationsLogDataTypeExecute);
            }
        }

        private void SelectPublicWitnessingLocationsLogDataTypeExecute()
        {
            SelectedLogDataType = SharedDataTypes.PublicWitnessingLocation;
        }

        public ICommand SelectMaintenanceTasksLogDataType
        {
            get
            {
                return new RelayCommand(SelectMaintenanceTasksLogDataTypeExecute);
            }
        }

        private void SelectMaintenanceTasksLogDataTypeExecute()
        {
            SelectedLogDataType = SharedDataTypes.MaintenanceTask;
        }

        public ICommand SelectCOVisitActivitiesLogDataType
        {
            get
            {
                return new RelayCommand(SelectCOVisitActivitiesLogDataTypeExecute);
            }
        }

        private void SelectCOVisitActivitiesLogDataTypeExecute()
        {
            SelectedLogDataType = SharedDataTypes.COVisitActivity;
        }

        public ICommand SelectTasksLogDataType
        {
            get
            {
                return new RelayCommand(SelectTasksLogDataTypeExecute);
            }
        }

        private void SelectTasksLogDataTypeExecute()
        {
            SelectedLogDataType = SharedDataTypes.CustomTask;
        }

        public ICommand SelectEmailTemplatesLogDataType
        {
            get
            {
                return new RelayCommand(SelectEmailTemplatesLogDataTypeExecute);
            }
        }

        private void SelectEmailTemplatesLogDataTypeExecute()
        {
            SelectedLogDataType = SharedDataTypes.EmailTemplate;
        }

        /// <summary>
        /// The two error types show SendDataError and ReceiveDataError entries, including the local
        /// receive errors appended when the logs were opened.
        /// </summary>
        public ICommand SelectSharingErrorsSendingLogDataType
        {
            get
            {
                return new RelayCommand(SelectSharingErrorsSendingLogDataTypeExecute);
            }
        }

        private void SelectSharingErrorsSendingLogDataTypeExecute()
        {
            SelectedLogDataType = SharedDataTypes.SendDataError;
        }

        public ICommand SelectSharingErrorsReceivingLogDataType
        {
            get
            {
                return new RelayCommand(SelectSharingErrorsReceivingLogDataTypeExecute);
            }
        }

        private void SelectSharingErrorsReceivingLogDataTypeExecute()
        {
            SelectedLogDataType = SharedDataTypes.ReceiveDataError;
        }
        #endregion

        #region SharingLog Display
        /// <summary>
        /// Turns a log entry's DataID into a readable name for its type. Deleted records show 'x '
        /// plus the name saved at deletion, while live records look up their current name.
        /// Date-keyed types parse yyyyMMdd and show yyyy-MM-dd. An empty or whitespace result
        /// becomes 'UNKNOWN'.
        /// </summary>
        private string GetSharingLogDataDisplayName(SharedData data)
        {
            string retval = "";

            if (data.Type == SharedDataTypes.Congregation)
            {
                retval = JWSchedulerDataObject.Congregation.Name;
            }
            else if (data.Type == SharedDataTypes.CongregationEvent)
            {
                if (data.Action == SharedDataActions.Deleted)
                {
                    retval = "x " + data.DeletedName;
                }
                else
                {
                    retval = JWSchedulerDataObject.GetCongregationEventName(data.DataID);
                }
            }
            else if (data.Type == SharedDataTypes.CongregationAnnouncement)
            {
                if (data.Action == SharedDataActions.Deleted)
                {
                    retval = "x " + data.DeletedName;
                }
                else
                {
                    // Titles are cut to at most 20 characters, and '...' is appended even to
                    // shorter titles.
                    retval = new string(JWSchedulerDataObject.GetCongregationAnnouncementTitle(data.DataID).Take(20).ToArray()) + "...";
                }
            }
            else if (data.Type == SharedDataTypes.CongregationDocument)
            {
                if (data.Action == SharedDataActions.Deleted)
                {
                    retval = "x " + data.DeletedName;
                }
                else
                {
                    retval = new string(JWSchedulerDataObject.GetCongregationDocumentTitle(data.DataID).Take(20).ToArray()) + "...";
                }
            }
            else if (data.Type == SharedDataTypes.CongregationFieldServiceReport)
            {
                // A failed parse leaves DateTime.MinValue, which is skipped, so an unreadable ID
                // ends up as UNKNOWN.
                DateTime.TryParseExact(data.DataID, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime fieldServiceReportDate);
                if (fieldServiceReportDate != DateTime.MinValue)
                {
                    retval = fieldServiceReportDate.ToString("yyyy-MM-dd");
                }
            }
            else if (data.Type == SharedDataTypes.FieldServiceGroup)
            {
                if (data.Action == SharedDataActions.Deleted)
                {
                    retval = "x " + data.DeletedName;
                }
                else
                {
                    // A non-numeric ID parses to 0, and 0 is passed to the name lookup.
                    int.TryParse(data.DataID, out int fieldServiceGroupID);
                    retval = JWSchedulerDataObject.GetFieldServiceGroupName(fieldServiceGroupID);
                }
            }
            else if (data.Type == SharedDataTypes.OtherGroup)
            {
                if (data.Action == SharedDataActions.Deleted)
                {
                    retval = "x " + data.DeletedName;
                }
                else
                {
                    int.TryParse(data.DataID, out int otherGroupID);
                    retval = JWSchedulerDataObject.GetOtherGroupName(otherGroupID);
                }
            }
            else if (data.Type == SharedDataTypes.Family)
            {
                if (data.Action == SharedDataActions.Deleted)
                {
                    retval = "x " + data.DeletedName;
                }
                else
                {
                    int.TryParse(data.DataID, out int familyID);
                    retval = JWSchedulerDataObject.GetFamilyName(familyID);
                }
            }
            else if (data.Type == SharedDataTypes.MeetingAttendanceRecord)
            {
                // DataID is a date and a group ID joined by '-': the first part is the date and
                // the last part the group. Without a '-', both parts are the whole ID. A group ID
                // of 0, or one that does not parse, adds no group name.
                string date = data.DataID.Split('-').FirstOrDefault();
                string fieldServiceGroup = data.DataID.Split('-').LastOrDefault();

                DateTime.TryParseExact(date, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime fieldServiceMeetingDate);

                retval = fieldServiceMeetingDate.ToString("yyyy-MM-dd");

                int.TryParse(fieldServiceGroup, out int fieldServiceGroupID);

                if (fieldServiceGroupID != 0)
                {
                    retval += " " + JWSchedulerDataObject.GetFieldServiceGroupName(fieldServiceGroupID);
                }
                
            }
            else if (data.Type == SharedDataTypes.TerritoryType)
            {
                if (data.Action == SharedDataActions.Deleted)
                {
                    retval = "x " + data.DeletedName;
                }
                else
                {
                    int.TryParse(data.DataID, out int territoryTypeID);
                    retval = JWSchedulerDataObject.GetTerritoryTypeName(territoryTypeID);
                }
            }
            else if (data.Type == SharedDataTypes.TerritoryArea)
            {
                if (data.Action == SharedDataActions.Deleted)
                {
                    retval = "x " + data.DeletedName;
                }
                else
                {
                    int.TryParse(data.DataID, out int territoryAreaID);
                    retval = JWSchedulerDataObject.GetTerritoryAreaName(territoryAreaID);
                }
            }
            else if (data.Type == SharedDataTypes.Territory)
            {
                if (data.Action == SharedDataActions.Deleted)
                {
                    retval = "x " + data.DeletedName;
                }
                else
                {
                    int.TryParse(data.DataID, out int territoryID);
                    retval = JWSchedulerDataObject.GetTerritoryName(territoryID);
                }
            }
            else if (data.Type == SharedDataTypes.TerritoryAssignment)
            {
                if (data.Action == SharedDataActions.Deleted)
                {
                    retval = "x " + data.DeletedName;
                }
                else
                {
                    // For territory assignments, literature items and requests, public witnessing
                    // locations and maintenance tasks, live records show the raw DataID.
                    retval = data.DataID;
                }
            }
            else if (data.Type == SharedDataTypes.LiteratureItem)
            {
                if (data.Action == SharedDataActions.Deleted)
                {
                    retval = "x " + data.DeletedName;
                }
                else
                {
                    retval = data.DataID;
                }
            }
            else if (data.Type == SharedDataTypes.LiteratureRequest)
            {
                if (data.Action == SharedDataActions.Deleted)
                {
                    retval = "x " + data.DeletedName;
                }
                else
                {
                    retval = data.DataID;
                }
            }
            else if (data.Type == SharedDataTypes.Circuit)
            {
                if (data.Action == SharedDataActions.Deleted)
                {
                    retval = "x " + data.DeletedName;
                }
                else
                {
                    retval = JWSchedulerDataObject.GetCircuitName(data.DataID);
                }
            }
            else if (data.Type == SharedDataTypes.PublicSpeakerCongregation)
            {
                if (data.Action == SharedDataActions.Deleted)
                {
                    retval = "x " + data.DeletedName;
                }
                else
                {
                    retval = JWSchedulerDataObject.GetPublicSpeakerCongregationName(data.DataID);
                }
            }
            else if (data.Type == SharedDataTypes.PublicSpeaker)
            {
                if (data.Action == SharedDataActions.Deleted)
                {
                    retval = "x " + data.DeletedName;
                }
                else
                {
                    retval = JWSchedulerDataObject.GetPublicSpeakerFullName(data.DataID);
                }
            }
            else if (data.Type == SharedDataTypes.PublicSpeakerRequest)
            {
                if (data.Action == SharedDataActions.Deleted)
                {
                    retval = "x " + data.DeletedName;
                }
                else
                {
                    int.TryParse(data.DataID, out int publicSpeakerRequestID);
                    retval = JWSchedulerDataObject.GetPublicSpeakerRequestLogName(publicSpeakerRequestID);
                }
            }
            else if (data.Type == SharedDataTypes.Person)
            {
                if (data.Action == SharedDataActions.Deleted)
                {
                    retval = "x " + data.DeletedName;
                }
                else
                {
                    retval = JWSchedulerDataObject.GetPersonDisplayName(data.DataID);
                }
            }
            else if (data.Type == SharedDataTypes.UnavailablePeriod)
            {
                retval = JWSchedulerDataObject.GetPersonDisplayName(data.DataID);
            }
            else if (data.Type == SharedDataTypes.EmergencyContact)
            {
                int.TryParse(data.DataID, out int emergencyContactPersonID);
                // Emergency contacts pass the person ID as an int, while unavailable periods pass
                // the string ID to the same lookup.
                retval = JWSchedulerDataObject.GetPersonDisplayName(emergencyContactPersonID);
            }
            else if (data.Type == SharedDataTypes.PublisherReport)
            {
                // DataID is a person ID and a year joined by '-', shown as name-year. For example,
                // '12-5' gives the name of person 12, a dash and 5.
                int.TryParse(data.DataID.Split('-').FirstOrDefault(), out int publisherReportPersonID);
                int.TryParse(data.DataID.Split('-').LastOrDefault(), out int publisherReportYear);

                retval = JWSchedulerDataObject.GetPersonDisplayName(publisherReportPersonID) + "-" + publisherReportYear.ToString();
            }
            else if (data.Type == SharedDataTypes.CLMSchedule)
            {
                // CLM schedule IDs are a week date followed by optional parts. When a second part
                // exists, it is shown after the date.
                var id = data.DataID.Split('-')
                                    .ToArray();

                DateTime.TryParseExact(id.FirstOrDefault(), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime week);

                if (week != DateTime.MinValue)
                {
                    retval = week.ToString("yyyy-MM-dd");
                }

                if (id.Count() > 1 && id[1] != "-2")
                {
                    retval += " " + id[1];
                }
            }
            else if (data.Type == SharedDataTypes.CLMAssignment)
            {
                var id = data.DataID.Split('-')
                                    .ToArray();

                // The last part, parsed as a bool, marks a school assignment; anything that does
                // not parse counts as false. Nothing is shown unless the first part is a valid
                // week.
                bool.TryParse(id.LastOrDefault(), out bool isSchool);

                DateTime.TryParseExact(id.FirstOrDefault(), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime week);

                if (week != DateTime.MinValue)
                {
                    retval = week.ToString("yyyy-MM-dd");

                    if (isSchool)
                    {
                        retval += " (" + JWSchedulerDataObject.ProgramUI.School + ")";
                    }
                }
            }
            else if (data.Type == SharedDataTypes.AssignmentPT)
            {
                DateTime.TryParseExact(data.DataID, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime week);

                if (week != DateTime.MinValue)
                {
                    retval = week.ToString("yyyy-MM-dd");
                }
            }
            else if (data.Type == SharedDataTypes.AssignmentOther)
            {
                DateTime.TryParseExact(data.DataID, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime week);
                
                if (week != DateTime.MinValue)
                {
                    retval = week.ToString("yyyy-MM-dd");
                }
            }
            else if (data.Type == SharedDataTypes.Duty)
            {
                DateTime.TryParseExact(data.DataID, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime week);

                if (week != DateTime.MinValue)
                {
                    retval = week.ToString("yyyy-MM-dd");
                }
            }
            else if (data.Type == SharedDataTypes.FieldServiceLocation)
            {
                if (data.Action == SharedDataActions.Deleted)
                {
                    retval = "x " + data.DeletedName;
                }
                else
                {
                    int.TryParse(data.DataID, out int fieldServiceLocationID);
                    retval = JWSchedulerDataObject.GetLocationName(fieldServiceLocationID);
                }
            }
            else if (data.Type == SharedDataTypes.FieldServiceMeeting)
            {
                if (data.Action == SharedDataActions.Deleted)
                {
                    retval = "x " + data.DeletedName;
                }
                else
                {
                    // An ID of exactly eight characters is treated as a date key; any other length
                    // is treated as a group ID and its group name is shown.
                    if (data.DataID.Length == 8)
                    {
                        DateTime.TryParseExact(data.DataID, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime week);

                        if (week != DateTime.MinValue)
                        {
                            retval = week.ToString("yyyy-MM-dd");
                        }
                    }
                    else
                    {
                        int.TryParse(data.DataID, out int otherGroupID);
                        retval = JWSchedulerDataObject.GetFieldServiceGroupName(otherGroupID);
                    }
                }
            }
            else if (data.Type == SharedDataTypes.FieldServiceTemplate)
            {
                if (data.Action == SharedDataActions.Deleted)
                {
                    retval = "x " + data.DeletedName;
                }
                else
                {
                    retval = JWSchedulerDataObject.GetFieldServiceTemplateName(data.DataID);
                }
            }
            else if (data.Type == SharedDataTypes.PublicWitnessingLocation)
            {
                if (data.Action == SharedDataActions.Deleted)
                {
                    retval = "x " + data.DeletedName;
                }
                else
                {
                    retval = data.DataID;
                }
            }
            else if (data.Type == SharedDataTypes.MaintenanceTask)
            {
                if (data.Action == SharedDataActions.Deleted)
                {
                    retval = "x " + data.DeletedName;
                }
                else
                {
                    retval = data.DataID;
                }
            }
            else if (data.Type == SharedDataTypes.COVisitActivity)
            {
                DateTime.TryParseExact(data.DataID, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime week);

                if (week != DateTime.MinValue)
                {
                    retval = week.ToString("yyyy-MM-dd");
                }
            }
            else if (data.Type == SharedDataTypes.EmailTemplate)
            {
                if (data.Action == SharedDataActions.Deleted)
                {
                    retval = "x " + data.DeletedName;
                }
                else
                {
                    retval = JWSchedulerDataObject.GetEmailTemplateName(data.DataID);
                }
            }
            else if (data.Type == SharedDataTypes.CustomTask)
            {
                if (data.Action == SharedDataActions.Deleted)
                {
                    retval = "x " + data.DeletedName;
                }
                else
                {
                    int.TryParse(data.DataID, out int customTaskID);
                    retval = JWSchedulerDataObject.GetCustomTaskName(customTaskID);
                }
            }
            else if (data.Type == SharedDataTypes.SharedPerson)
            {
                if (data.Action == SharedDataActions.Deleted)
                {
                    retval = "x " + data.DeletedName;
                }
                else
                {
                    int.TryParse(data.DataID, out int sharedPersonID);
                    // Shared persons and the details line both call GetPersonDisplayName with
                    // false, unlike the other types, which use the default.
                    retval = JWSchedulerDataObject.GetPersonDisplayName(sharedPersonID, false);
                }
            }
            else if (data.Type == SharedDataTypes.SendDataError)
            {
                // Send errors are keyed to the minute but shown only to the hour, while receive
                // errors below are shown to the minute.
                DateTime.TryParseExact(data.DataID, "yyyyMMddHHmm", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime sendDataErrorTimestamp);

                if (sendDataErrorTimestamp != DateTime.MinValue)
                {
                    retval = sendDataErrorTimestamp.ToString("yyyy-MM-dd HH");
                }
            }
            else if (data.Type == SharedDataTypes.ReceiveDataError)
            {
                DateTime.TryParseExact(data.DataID, "yyyyMMddHHmm", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime receiveDataErrorTimestamp);

                if (receiveDataErrorTimestamp != DateTime.MinValue)
                {
                    retval = receiveDataErrorTimestamp.ToString("yyyy-MM-dd HH:mm");
                }
            }

            // UNKNOWN covers failed parses, unmatched types and lookups that return blank.
            if (string.IsNullOrWhiteSpace(retval))
            {
                return "UNKNOWN";
            }
            return retval;
        }

        /// <summary>
        /// Builds one details line: the timestamp in the log date format, then either the changed
        /// field names or a DELETED note with the type name and saved name. Send errors get an
        /// extra note, a description is added in brackets when present, and the line ends with who
        /// made the change and the program version. For example, a change to the field Name gives
        /// '&lt;time&gt;: Name | &lt;person&gt; &lt;version&gt;'.
        /// </summary>
        private string GetSharingLogDataDetails(SharedData data)
        {
            string retval = data.LogTimestamp.ToString(JWSchedulerDataObject.Settings.LogDateFormat) + ": ";

            if (data.Action == SharedDataActions.Changed)
            {
                retval += data.FieldsChanged;

            }
            else if (data.Action == SharedDataActions.Deleted)
            {
                // The type name comes from CongregationLanguageUI, while the word DELETED comes
                // from ProgramUI.
                retval += JWSchedulerDataObject.ProgramUI.Deleted.ToUpper() + " " + JWSchedulerDataObject.CongregationLanguageUI.SharedDataTypes[(int)data.Type] + " - " + data.DeletedName;
            }

            if (data.Type == SharedDataTypes.SendDataError)
            {
                retval += JWSchedulerDataObject.ProgramUI.DataEditedWhileNotConnected;
            }

            if (!string.IsNullOrWhiteSpace(data.Description))
            {
                retval += " (" + data.Description + ")";
            }

            retval += " | " + JWSchedulerDataObject.GetPersonDisplayName(data.SharedPersonID, false) + " " + data.ProgramVersion;

            return retval;
        }
        #endregion

        #region Refresh Colors
        /// <summary>
        /// Lists the step brushes that depend on CongregationSharingView. ConnectedToMessageColor
        /// depends on the status instead and is refreshed from SharingStatusChanged.
        /// </summary>
        private void RefreshColors()
        {
            RaisePropertyChanged("ConnectColor");
            RaisePropertyChanged("ConnectTickColor");
            RaisePropertyChanged("ConnectLineColor");
            RaisePropertyChanged("IdentifyColor");
            RaisePropertyChanged("IdentifyTickColor");
            RaisePropertyChanged("IdentifyLineColor");
            RaisePropertyChanged("VerifyColor");
        }
        #endregion

        #region Timer for Resend Verification Email
        /// <summary>
        /// DispatcherTimer ticks on the dispatcher of the thread that created it, so this runs
        /// there. For example, when started at 60, the 60th tick brings the counter to 0, stops the
        /// timer, and CanResendVerificationEmail becomes true.
        /// </summary>
        private void TimerTick(object sender, EventArgs e)
        {
            ResendVerificationCodeCounter--;

            if (ResendVerificationCodeCounter == 0)
            {
                _resendVerificationCodeTimer.Stop();
            }
        }
        #endregion

        #region Testing Internet Connection       

        /// <summary>
        /// True while TestInternetConnectionExecute runs, so the view can show it is busy.
        /// </summary>
        private bool _testing;
        public bool Testing
        {
            get { return _testing; }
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
        /// Each test result is null before and during a run, true on success and false on failure.
        /// Tests 1 to 4 check name resolution and then an HTTPS request for four hosts, where host
        /// 3 comes from the selected sharing region.
        /// </summary>
        private bool? _test1DNS;
        public bool? Test1DNS
        {
            get { return _test1DNS; }
            set
            {
                if (_test1DNS != value)
                {
                    _test1DNS = value;
                    RaisePropertyChanged("Test1DNS");
                }
            }
        }

        private bool? _test2DNS;
        public bool? Test2DNS
        {
            get { return _test2DNS; }
            set
            {
                if (_test2DNS != value)
                {
                    _test2DNS = value;
                    RaisePropertyChanged("Test2DNS");
                }
            }
        }

        private bool? _test3DNS;
        public bool? Test3DNS
        {
            get { return _test3DNS; }
            set
            {
                if (_test3DNS != value)
                {
                    _test3DNS = value;
                    RaisePropertyChanged("Test3DNS");
                }
            }
        }

        private bool? _test4DNS;
        public bool? Test4DNS
        {
            get { return _test4DNS; }
            set
            {
                if (_test4DNS != value)
                {
                    _test4DNS = value;
                    RaisePropertyChanged("Test4DNS");
                }
            }
        }

        private bool? _test1Connect;
        public bool? Test1Connect
        {
            get { return _test1Connect; }
            set
            {
                if (_test1Connect != value)
                {
                    _test1Connect = value;
                    RaisePropertyChanged("Test1Connect");
                }
            }
        }

        private bool? _test2Connect;
        public bool? Test2Connect
        {
            get { return _test2Connect; }
            set
            {
                if (_test2Connect != value)
                {
                    _test2Connect = value;
                    RaisePropertyChanged("Test2Connect");
                }
            }
        }

        private bool? _test3Connect;
        public bool? Test3Connect
        {
            get { return _test3Connect; }
            set
            {
                if (_test3Connect != value)
                {
                    _test3Connect = value;
                    RaisePropertyChanged("Test3Connect");
                }
            }
        }

        private bool? _test4Connect;
        public bool? Test4Connect
        {
            get { return _test4Connect; }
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
        /// Opens the test dialog bound to this object; the test itself runs from the
        /// TestInternetConnection command.
        /// </summary>
        private void ShowTestInternetConnectionExecute()
        {
            new TestInternetConnectionView
            {
                Owner = App.Current.MainWindow,
                DataContext = this
            }.ShowDialog();
        }

        public ICommand TestInternetConnection
        {
            get
            {
                return new RelayCommand(TestInternetConnectionExecute);
            }
        }

        /// <summary>
        /// Resets all eight results to null, then runs four DNS lookups and four web requests one
        /// after another, each on a worker thread. Each check records only whether it threw.
        /// Results are assigned from worker threads through the property setters, and Testing is
        /// cleared only after the last check.
        /// </summary>
        private async void TestInternetConnectionExecute()
        {
            Test1DNS = Test2DNS = Test3DNS = Test4DNS = Test1Connect = Test2Connect = Test3Connect = Test4Connect = null;

            Testing = true;

            await Task.Run(() =>
            {
                try
                {
                    // Resolving a well-known public host checks that name resolution works at all.
                    Dns.GetHostEntry("microsoft.com");
                    Test1DNS = true;
                }
                catch (Exception)
                {
                    Test1DNS = false;
                }
            });

            await Task.Run(() =>
            {
                try
                {
                    Dns.GetHostEntry("google.com");
                    Test2DNS = true;
                }
                catch (Exception)
                {
                    Test2DNS = false;
                }
            });

            await Task.Run(() =>
            {
                try
                {
                    // The host name for the selected region is built from that region's
                    // CloudFunction value plus the cloudfunctions.net suffix.
                    Dns.GetHostEntry((JWSchedulerDataObject.SharingRegions.FirstOrDefault(x => x.ID == JWSchedulerDataObject.Settings.SharingServerRegion)?.CloudFunction + ".cloudfunctions.net").TrimStart("https://".ToCharArray()));
                    Test3DNS = true;
                }
                catch (Exception)
                {
                    Test3DNS = false;
                }
            });

            await Task.Run(() =>
            {
                try
                {
                    // A fixed backend host, checked separately from the regional endpoint.
                    Dns.GetHostEntry("functions.sharing-backend.example");
                    Test4DNS = true;
                }
                catch (Exception)
                {
                    Test4DNS = false;
                }
            });

            await Task.Run(() =>
            {
                try
                {
                    // Each request disables keep-alive and times out after 4000 ms. Any exception,
                    // including a timeout or an error status thrown by GetResponse, counts as
                    // failure.
                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create("https://www.microsoft.com");
                    request.KeepAlive = false;
                    request.Timeout = 4000;
                    using (var response = (HttpWebResponse)request.GetResponse())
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
                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create("https://www.google.com");
                    request.KeepAlive = false;
                    request.Timeout = 4000;
                    using (var response = (HttpWebResponse)request.GetResponse())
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
                    // The request targets the same regional endpoint used for the third DNS check.
                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create(JWSchedulerDataObject.SharingRegions.FirstOrDefault(x => x.ID == JWSchedulerDataObject.Settings.SharingServerRegion)?.CloudFunction + ".cloudfunctions.net");
                    request.KeepAlive = false;
                    request.Timeout = 4000;
                    using (var response = (HttpWebResponse)request.GetResponse())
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
                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create("https://functions.sharing-backend.example");
                    request.KeepAlive = false;
                    request.Timeout = 4000;
                    using (var response = (HttpWebResponse)request.GetResponse())
                    {
                        Test4Connect = true;
                    }
                }
                catch (Exception)
                {
                    Test4Connect = false;
                }
            });

            // Cleared only after all eight checks have finished, so partial results stay visible
            // while the run is still in progress.
            Testing = false;
        }
        #endregion
    }
}
