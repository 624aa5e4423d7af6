/*
 * Loads the program-language and congregation-language resources and exposes the version,
 * user-access and registration-key state that the settings and registration screens bind to.
 * LoadProgramUI and LoadCongregationUI each fill several language-specific properties in a fixed
 * order and stop at the first missing resource. The registration block works as a pipeline.
 * LoadLocalRegistrationKey builds the key, SetFreeTrialExpiry supplies the fallback trial date,
 * and UpdateRegistration re-announces every computed display property. Those properties have no
 * backing fields and are recomputed from RegistrationKey, Congregation and the clock on every
 * read, so they change only when notifications are raised.
 */
using JW_Scheduler.DataConnection;
using JW_Scheduler.Helpers;
using JW_Scheduler.UI_Objects;
using static JW_Scheduler.UI_Objects.Enums;
using MicroMvvm;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace JW_Scheduler.Models
{
    public partial class JWSchedulerDataObject : ObservableObject
    {
        /// <summary>
        /// Fills the program-language resources one after another and returns (false, reason) at
        /// the first one that fails, so properties assigned before the failure keep their new
        /// values. ProgramLanguage and ProgramLanguageCultureInfo are read but not set here, so
        /// they must already be assigned. A null ProgramLanguage throws and ends up in the catch
        /// block.
        /// </summary>
        public (bool, string) LoadProgramUI()
        {
            try
            {
                if (Settings != null)
                {
                    var message = "";

                    (var success, message, ProgramUI) = FileReader.LoadProgramUI(Settings.ProgramLanguageCode);
                    if (!success)
                    {
                        return (false, "LoadProgramUI Error (Settings.ProgramLanguageCode: " + Settings.ProgramLanguageCode + ") - " + message);
                    }

                    if (ProgramUI == null)
                    {
                        return (false, "LoadProgramUI Error (Settings.ProgramLanguageCode: " + Settings.ProgramLanguageCode + ") - ProgramUI is null.");
                    }

                    Templates = FileReader.LoadTemplates();
                    if (Templates == null)
                    {
                        return (false, "LoadProgramUI Error - Templates is null.");
                    }

                    // SPACECHAR is only overwritten for languages that use spaces; otherwise it
                    // keeps whatever value the loaded file supplied.
                    if (ProgramLanguage.UseSpaces)
                    {
                        ProgramUI.SPACECHAR = " ";
                    }
                    
                    if (ProgramLanguageCultureInfo != null)
                    {
                        UI.DayNames = ProgramLanguageCultureInfo.DateTimeFormat.DayNames;
                        // Builds a 1-to-12 month map by formatting the first day of each month of
                        // a fixed year with "MMMM". For example, i = 3 under an English culture
                        // gives the entry 3 → "March". Only the month part of the date matters, so
                        // any year would give the same names.
                        UI.MonthNames = Enumerable.Range(1, 12).Select(i => new KeyValuePair<int, string>(i, new DateTime(2000, i, 1).ToString("MMMM", ProgramLanguageCultureInfo))).ToDictionary(x => x.Key, x => x.Value);
                    }
                    else
                    {
                        return (false, "LoadProgramUI Error - ProgramLanguageCultureInfo is null.");
                    }

                    UI.Regions = FileReader.LoadRegionData();
                    // Keeps one region per CountryCode before building the country list. Sorting
                    // on the booleans in descending order puts true first, so "US" comes first,
                    // then "CA", then "GB", and every other country follows alphabetically by its
                    // display value. The ordered pairs are then keyed by country code.
                    UI.Countries = HelperMethods.GetCountryList(UI.Regions.GroupBy(p => p.CountryCode).Select(g => g.First()).ToList()).OrderByDescending(x => x.Key == "US").ThenByDescending(x => x.Key == "CA").ThenByDescending(x => x.Key == "GB").ThenBy(x => x.Value).ToDictionary(x => x.Key, x => x.Value);
                    
                    ProgramLanguageStudyNumbers = FileReader.LoadStudyNumbers(Settings.ProgramLanguageCode);
                    if (ProgramLanguageStudyNumbers == null)
                    {
                        return (false, "LoadProgramUI Error - ProgramLanguageStudyNumbers is null. Settings.ProgramLanguageCode: " + Settings.ProgramLanguageCode);
                    }

                    ProgramLanguageOutlines = FileReader.LoadOutlines(Settings.ProgramLanguageCode);
                    if (ProgramLanguageOutlines == null)
                    {
                        return (false, "LoadProgramUI Error - ProgramLanguageOutlines is null. Settings.ProgramLanguageCode: " + Settings.ProgramLanguageCode);
                    }

                    LiteratureItems = FileReader.LoadInbuiltLiteratureItems(Settings.ProgramLanguageCode).ToObservableCollection();
                    if (LiteratureItems == null)
                    {
                        return (false, "LoadProgramUI Error - LiteratureItems is null. Settings.ProgramLanguageCode: " + Settings.ProgramLanguageCode);
                    }

                    Tips = FileReader.LoadTips(Settings.ProgramLanguageCode);
                    if (Tips == null)
                    {
                        return (false, "LoadProgramUI Error - Tips is null. Settings.ProgramLanguageCode: " + Settings.ProgramLanguageCode);
                    }
                    // Runs only after every resource above has loaded, because it comes after all
                    // the early returns.
                    LoadMeetingsProgramLanguage();

                    return (true, "");
                }
                else
                {
                    return (false, "LoadProgramUI Error - Settings is null.");
                }
            }
            catch (Exception ex)
            {
                // Records which properties were already set when the exception hit, so the
                // returned message shows how far loading got before it failed.
                var currentStatus = "";
                if (ProgramUI != null) { currentStatus += "Languages is not null - "; }
                if (Templates != null) { currentStatus += "Templates is not null - "; }
                if (Settings != null) { currentStatus += "Settings is not null - "; }
                if (ProgramLanguage != null) { currentStatus += "ProgramLanguage is not null: " + ProgramLanguage.Name + " - "; }
                if (ProgramLanguageCultureInfo != null) { currentStatus += "ProgramLanguageCultureInfo is not null: " + ProgramLanguageCultureInfo.Name; }

                return (false, "LoadProgramUI Error - currentStatus: " + currentStatus + Environment.NewLine + ex.ToString());
            }
        }

        /// <summary>
        /// Mirrors LoadProgramUI for the congregation's own language. It loads the UI strings,
        /// study numbers and outlines, but not the templates, tips or literature items, which come
        /// only from the program language. It requires a non-null Congregation and a populated
        /// Languages collection.
        /// </summary>
        public (bool, string) LoadCongregationUI() {
            try
            {
                if (Congregation != null)
                {
                    CongregationLanguage = Languages.FirstOrDefault(x => x.Code == Congregation.LanguageCode);
                    // Falls back to the language whose Code is "E" when the congregation's code
                    // has no match. The load fails only if that fallback is missing as well.
                    if (CongregationLanguage == null) { CongregationLanguage = Languages.FirstOrDefault(x => x.Code == "E"); }
                    if (CongregationLanguage == null) { return (false, "LoadCongregationUI Error - CongregationLanguage is null. Congregation.LanguageCode: " + Congregation.LanguageCode); }

                    // The CultureInfo constructor throws for an unrecognised culture name, and
                    // that exception goes to the catch block below.
                    CongregationLanguageCultureInfo = new CultureInfo(CongregationLanguage.CultureInfoCode);
                    if (CongregationLanguageCultureInfo == null) { return (false, "LoadCongregationUI Error - CongregationLanguageCultureInfo is null. CongregationLanguage.CultureInfoCode: " + CongregationLanguage.CultureInfoCode); }

                    var message = "";
                    (var success, message, CongregationLanguageUI) = FileReader.LoadProgramUI(Congregation.LanguageCode);
                    if (!success)
                    {
                        return (false, "LoadCongregationUI Error (Congregation.LanguageCode: " + Congregation.LanguageCode + ") - " + message);
                    }

                    if (CongregationLanguageUI == null)
                    {
                        return (false, "LoadCongregationUI Error - CongregationLanguageUI is null. Congregation.LanguageCode: " + Congregation.LanguageCode);
                    }

                    if (CongregationLanguage.UseSpaces)
                    {
                        CongregationLanguageUI.SPACECHAR = " ";
                    }

                    CongregationLanguageStudyNumbers = FileReader.LoadStudyNumbers(Congregation.LanguageCode);
                    if (CongregationLanguageStudyNumbers == null)
                    {
                        return (false, "LoadCongregationUI Error - CongregationLanguageStudyNumbers is null. Congregation.LanguageCode: " + Congregation.LanguageCode);
                    }

                    CongregationLanguageOutlines = FileReader.LoadOutlines(Congregation.LanguageCode);
                    if (CongregationLanguageOutlines == null)
                    {
                        return (false, "LoadCongregationUI Error - CongregationLanguageOutlines is null. Congregation.LanguageCode: " + Congregation.LanguageCode);
                    }

                    LoadMeetingsCongregationLanguage();

                    return (true, "");
                }
                else
                {
                    return (false, "LoadCongregationUI Error - Congregation is null.");
                }
            }
            catch (Exception ex)
            {
                // Builds a snapshot of the state that was set when the exception hit, so the
                // failure message shows which congregation-language steps had already completed.
                var currentStatus = "";
                if (CongregationLanguageUI != null) { currentStatus += "CongregationLanguageUI is not null - "; }
                if (Settings != null) { currentStatus += "Settings is not null - "; }
                if (Congregation != null) { currentStatus += "Congregation is not null - "; }
                if (CongregationLanguageUI != null) { currentStatus += "CongregationLanguageUI is not null: " + Congregation.LanguageCode + " - "; }
                if (CongregationLanguageCultureInfo != null) { currentStatus += "CongregationLanguageCultureInfo is not null: " + CongregationLanguageCultureInfo.Name; }

                return (false, "LoadCongregationUI Error - currentStatus: " + currentStatus + Environment.NewLine + ex.ToString());
            }
        }

        // Program UI
        public string VersionOverview
        {
            // Standard change-notifying property: the setter raises PropertyChanged only when the
            // new string differs by value, so assigning an equal string does not refresh the
            // bindings. The other version and update properties below follow the same pattern.
            get { return _versionOverview; }
            set
            {
                if (_versionOverview != value)
                {
                    _versionOverview = value;
                    RaisePropertyChanged(nameof(VersionOverview));
                }
            }
        }
        
        public string VersionImportantInformation
        {
            get { return _versionImportantInformation; }
            set
            {
                if (_versionImportantInformation != value)
                {
                    _versionImportantInformation = value;
                    RaisePropertyChanged(nameof(VersionImportantInformation));
                }
            }
        }

        public string VersionInformation
        {
            get { return _versionInformation; }
            set
            {
                if (_versionInformation != value)
                {
                    _versionInformation = value;
                    RaisePropertyChanged(nameof(VersionInformation));
                }
            }
        }

        /// <summary>
        /// Holds the online new-version texts separately from the installed-version texts, so both
        /// can be shown at the same time.
        /// </summary>
        public string OnlineNewVersionOverview
        {
            get { return _onlineNewVersionOverview; }
            set
            {
                if (_onlineNewVersionOverview != value)
                {
                    _onlineNewVersionOverview = value;
                    RaisePropertyChanged(nameof(OnlineNewVersionOverview));
                }
            }
        }

        public string OnlineNewVersionImportantInformation
        {
            get { return _onlineNewVersionImportantInformation; }
            set
            {
                if (_onlineNewVersionImportantInformation != value)
                {
                    _onlineNewVersionImportantInformation = value;
                    RaisePropertyChanged(nameof(OnlineNewVersionImportantInformation));
                }
            }
        }

        public string OnlineNewVersionInformation
        {
            get { return _onlineNewVersionInformation; }
            set
            {
                if (_onlineNewVersionInformation != value)
                {
                    _onlineNewVersionInformation = value;
                    RaisePropertyChanged(nameof(OnlineNewVersionInformation));
                }
            }
        }

        /// <summary>
        /// ProgramUpdateAvailable, BuildUpdateAvailable and BetaUpdateAvailable are independent
        /// flags, and each raises its own notification.
        /// </summary>
        public bool ProgramUpdateAvailable
        {
            get { return _programUpdateAvailable; }
            set
            {
                if (_programUpdateAvailable != value)
                {
                    _programUpdateAvailable = value;
                    RaisePropertyChanged(nameof(ProgramUpdateAvailable));
                }
            }
        }

        public bool BuildUpdateAvailable
        {
            get { return _buildUpdateAvailable; }
            set
            {
                if (_buildUpdateAvailable != value)
                {
                    _buildUpdateAvailable = value;
                    RaisePropertyChanged(nameof(BuildUpdateAvailable));
                }
            }
        }

        public bool BetaUpdateAvailable
        {
            get { return _betaUpdateAvailable; }
            set
            {
                if (_betaUpdateAvailable != value)
                {
                    _betaUpdateAvailable = value;
                    RaisePropertyChanged(nameof(BetaUpdateAvailable));
                }
            }
        }

        public string OnlineNewVersionNumber
        {
            get { return _onlineNewVersionNumber; }
            set
            {
                if (_onlineNewVersionNumber != value)
                {
                    _onlineNewVersionNumber = value;
                    RaisePropertyChanged(nameof(OnlineNewVersionNumber));
                }
            }
        }

        /// <summary>
        /// Loads the three installed-version texts from FileReader in order. An exception from any
        /// of them returns (false, text), and properties set before the failure keep their values.
        /// </summary>
        public (bool, string) LoadVersionInformation() {

            try
            {
                // Overview
                VersionOverview = FileReader.LoadVersionOverview();

                // Important Information
                VersionImportantInformation = FileReader.LoadVersionImportantInformation();

                // Version Information
                VersionInformation = FileReader.LoadVersionInformation();

                return (true, "");
            }
            catch (Exception ex)
            {
                return (false, "LoadVersionInformation Error: " + ex.ToString());
            }
        }

        public bool IsBetaVersion
        {
            get
            {
                // Reads a compile-time constant and never raises PropertyChanged, because the
                // value cannot change at run time.
                return ProgramConstants.IS_BETA;
            }
        }

        // Settings UI 
        public UserAccess UserAccess
        {
            // Replacing the UserAccess object does not attach its change handler; the load and
            // update methods below do that after assigning it.
            get { return _userAccess; }
            set
            {
                if (_userAccess != value)
                {
                    _userAccess = value;
                    RaisePropertyChanged(nameof(UserAccess));
                }
            }
        }

        /// <summary>
        /// Requires Congregation to be non-null; otherwise the resulting exception comes back as
        /// (false, text). When sharing is disabled and the loaded access is not fully unlocked, the
        /// loaded object is discarded for new UserAccess(Privilege.E). Only the object that remains
        /// receives the handler.
        /// </summary>
        public (bool, string) LoadUserAccess()
        {
            try
            {
                UserAccess = FileReader.LoadUserAccess();
                if (!Congregation.CongregationSharingEnabled && !UserAccess.IsAllUnlocked)
                {
                    UserAccess = new UserAccess(Privilege.E);
                }
                UserAccess.PropertyChanged += _userAccessChangedEventHandler;
                return (true, "");
            }
            catch (Exception ex)
            {
                return (false, "LoadUserAccess Error: " + ex.ToString());
            }
        }

        /// <summary>
        /// Installs an access object supplied by the caller and treats it as unsaved. It sets
        /// _savingUserAccess, starts the save timer and re-announces the two permissions that
        /// depend on the access.
        /// </summary>
        public void UpdateUserAccess(UserAccess userAccess)
        {
            UserAccess = userAccess;
            UserAccess.PropertyChanged += _userAccessChangedEventHandler;
            _savingUserAccess = true;
            StartResetSaveTimer();
            RaisePropertyChanged(nameof(CanRemoveFromSharing));
            RaisePropertyChanged(nameof(CanDisableApp));
        }

        /// <summary>
        /// Runs when any property of the current UserAccess object changes. Raising UserAccess
        /// itself makes bindings to nested members re-read them, because the reference has not
        /// changed and the setter would not fire.
        /// </summary>
        private void UserAccessChanged(object sender, PropertyChangedEventArgs e)
        {
            _savingUserAccess = true;
            StartResetSaveTimer();
            RaisePropertyChanged(nameof(UserAccess));
            RaisePropertyChanged(nameof(CanRemoveFromSharing));
            RaisePropertyChanged(nameof(CanDisableApp));
        }
        
        // Registration
        public RegistrationKey RegistrationKey
        {
            // The setter raises notifications only when a different key is assigned. Changing
            // fields of the existing key in place, as LoadLocalRegistrationKey does, raises
            // nothing, so UpdateRegistration must follow such changes.
            get { return _registrationKey; }
            set
            {
                if (_registrationKey != value)
                {
                    _registrationKey = value;
                    RaisePropertyChanged(nameof(RegistrationKey));
                    RaisePropertyChanged(nameof(ProgramStatus));
                }
            }
        }

        /// <summary>
        /// Skips all loading while convertRegistrationKey is true and still reports success in that
        /// case. Otherwise it builds the key from the stored key data and
        /// Config.REGISTRATION_UNLOCK_KEY. Settings must be non-null for individual keys;
        /// exceptions come back as (false, text).
        /// </summary>
        public (bool, string) LoadLocalRegistrationKey()
        {
            try
            {
                if (!convertRegistrationKey)
                {
                    RegistrationKey = new RegistrationKey(FileReader.LoadRegistrationKey(), Config.REGISTRATION_UNLOCK_KEY);
                    // An Undefined key becomes a free trial whose expiry is FreeTrialExpiryDate.
                    // That date must be set first, for example by SetFreeTrialExpiry, or it stays
                    // at its default value.
                    if (RegistrationKey.Type == RegistrationKeyTypes.Undefined)
                    {
                        RegistrationKey.Type = RegistrationKeyTypes.FreeTrial;
                        RegistrationKey.ExpiryDate = FreeTrialExpiryDate;
                    }

                    if (RegistrationKey.Type == RegistrationKeyTypes.Individual || RegistrationKey.Type == RegistrationKeyTypes.IndividualLFM || RegistrationKey.Type == RegistrationKeyTypes.IndividualFree)
                    {
                        // An individual key is bound to an email address. If the trimmed Settings
                        // email differs from the trimmed key email, the key is replaced with a
                        // blank RegistrationKey, which discards the licence on this machine.
                        if (Settings.Email.Trim() != RegistrationKey.Email.Trim())
                        {
                            RegistrationKey = new RegistrationKey();
                        }
                    }
                    else if (RegistrationKey.Type == RegistrationKeyTypes.CongregationStandard || RegistrationKey.Type == RegistrationKeyTypes.CongregationStandardLFM || RegistrationKey.Type == RegistrationKeyTypes.CongregationStandardFree || RegistrationKey.Type == RegistrationKeyTypes.CongregationPremium || RegistrationKey.Type == RegistrationKeyTypes.CongregationPremiumLFM || RegistrationKey.Type == RegistrationKeyTypes.CongregationPremiumFree)
                    {
                        // A congregation key is bound to a congregation ID. The null-conditional
                        // access means a null Congregation is compared as a null ID instead of
                        // throwing, and a mismatch replaces the key with a blank one.
                        if (Congregation?.ID != RegistrationKey.CongregationID)
                        {
                            RegistrationKey = new RegistrationKey();
                        }
                    }

                    // Needed because the in-place changes to Type and ExpiryDate above do not go
                    // through the RegistrationKey setter.
                    UpdateRegistration();
                }
                return (true, "");
            }
            catch (Exception ex)
            {
                return (false, "LoadLocalRegistrationKey failed! " + ex.ToString());
            }
        }

        /// <summary>
        /// Creates a new LicenseServerConnector on every call, before the try block, so the
        /// property is replaced even if connecting fails. It gathers network diagnostics into
        /// messageStatus; the catch returns messageStatus together with the exception text.
        /// </summary>
        public async Task<(bool, string)> LoadLicenseServerConnectionAsync()
        {
            LicenseServerConnector = new LicenseServerConnector(this);
            var messageStatus = "LoadLicenseServerConnection failed!" + Environment.NewLine + Environment.NewLine;
            try
            {
                foreach (var item in NetworkInterface.GetAllNetworkInterfaces())
                {
                    messageStatus += "NetworkInterface.GetAllNetworkInterfaces: " + item.Name + " - " + item.Description + Environment.NewLine;
                    IPGlobalProperties ipgp = IPGlobalProperties.GetIPGlobalProperties();
                    messageStatus += "ipgp.GetUnicastAddresses(): " + ipgp.GetUnicastAddresses() + Environment.NewLine;
                    messageStatus += "ipgp.GetUnicastAddresses().Count: " + ipgp.GetUnicastAddresses().Count + Environment.NewLine;
                    // GetIPv4Properties can throw for interfaces without IPv4, and such an
                    // exception is reported through the catch with the diagnostics collected so
                    // far.
                    messageStatus += "item.GetIPProperties().GetIPv4Properties().IsForwardingEnabled: " + item.GetIPProperties().GetIPv4Properties().IsForwardingEnabled + Environment.NewLine;

                    messageStatus += "NetworkInterface.GetIsNetworkAvailable: " + NetworkInterface.GetIsNetworkAvailable() + Environment.NewLine;

                    messageStatus += "IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpConnections(): " + IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpConnections().Length + Environment.NewLine;
                    messageStatus += "IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpListeners(): " + IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpListeners().Length + Environment.NewLine;
                    messageStatus += "IPGlobalProperties.GetIPGlobalProperties().GetActiveUdpListeners(): " + IPGlobalProperties.GetIPGlobalProperties().GetActiveUdpListeners().Length + Environment.NewLine;
                    messageStatus += "IPGlobalProperties.GetIPGlobalProperties().GetIPv4GlobalStatistics(): " + IPGlobalProperties.GetIPGlobalProperties().GetIPv4GlobalStatistics() + Environment.NewLine;
                    messageStatus += "IPGlobalProperties.GetIPGlobalProperties().GetIPv6GlobalStatistics(): " + IPGlobalProperties.GetIPGlobalProperties().GetIPv6GlobalStatistics() + Environment.NewLine;
                    messageStatus += "IPGlobalProperties.GetIPGlobalProperties().GetUnicastAddresses(): " + IPGlobalProperties.GetIPGlobalProperties().GetUnicastAddresses().Count + Environment.NewLine;

                }

                messageStatus = "Test";

                await LicenseServerConnector.CreateLicenseServerConnectionAsync();
                return (true, "");
            }
            catch (Exception ex)
            {
                return (false, messageStatus + "LoadLicenseServerConnection failed! " + ex.ToString());
            }

        }

        
        // Methods    
        private void SetFreeTrialExpiry()
        {
            try
            {
                // OpenSubKey with one argument opens the key read-only. A missing key returns null
                // and leaves FreeTrialExpiryDate unchanged.
                using (var key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\System.net"))
                {
                    if (key != null)
                    {
                        // A missing "uid" value makes ToString throw a NullReferenceException. The
                        // empty catch swallows it, as it does any parse error, so the trial date
                        // simply stays as it was.
                        var retVal = key.GetValue("uid").ToString();
                        if (retVal.Count() > 11)
                        {
                            // Parses the eight characters starting at index 5 as a yyyyMMdd date
                            // in the invariant culture, then adds TRIAL_PERIOD_DAYS to get the
                            // expiry date.
                            FreeTrialExpiryDate = DateTime.ParseExact(retVal.Substring(5, 8), "yyyyMMdd", CultureInfo.InvariantCulture).AddDays(ProgramConstants.TRIAL_PERIOD_DAYS);
                        }
                    }
                }
            }
            catch (Exception)
            {
                // ignored
            }
        }

        /// <summary>
        /// Re-announces every computed registration property. Each one is recalculated on read from
        /// RegistrationKey, Congregation and DateTime.Now and has no setter of its own to raise the
        /// change.
        /// </summary>
        private void UpdateRegistration()
        {
            RaisePropertyChanged(nameof(RegistrationStatusText));
            RaisePropertyChanged(nameof(RegistrationStatusBackgroundColor));
            RaisePropertyChanged(nameof(ExpiryDateText));
            RaisePropertyChanged(nameof(ExpiryDateTextColor));
            RaisePropertyChanged(nameof(ShowRegistrationFinalWarning));
            RaisePropertyChanged(nameof(ShowRegistrationInitialWarning));
            RaisePropertyChanged(nameof(ProgramStatus));
        }
        public GetRegistrationKeyResultTypes RefreshRegistrationKeyResult
        {
            get { return _refreshRegistrationKeyResult; }
            // Also raises RefreshRegistrationKeyResultMessage, because that text is derived only
            // from this value.
            set
            {
                if (_refreshRegistrationKeyResult != value)
                {
                    _refreshRegistrationKeyResult = value;
                    RaisePropertyChanged(nameof(RefreshRegistrationKeyResult));
                    RaisePropertyChanged(nameof(RefreshRegistrationKeyResultMessage));
                }
            }
        }

        public DateTime FreeTrialExpiryDate
        {
            get { return _freeTrialExpiryDate; }
            set
            {
                if (_freeTrialExpiryDate != value)
                {
                    _freeTrialExpiryDate = value;
                    RaisePropertyChanged(nameof(FreeTrialExpiryDate));
                }
            }
        }
        public string RegistrationStatusText
        {
            // Reads RegistrationKey, Congregation and ProgramUI without null checks, so all three
            // must be loaded before any binding evaluates this property.
            get
            {
                // An Undefined key shows the free-trial label unless the congregation is
                // ExportedForCO, in which case it shows the CircuitOverseer text.
                if (RegistrationKey.Type == RegistrationKeyTypes.Undefined)
                {
                    if (!Congregation.ExportedForCO)
                    {
                        return ProgramUI.FreeTrial;
                    }
                    else
                    {
                        return ProgramUI.CircuitOverseer;
                    }
                }

                // LFM variants show the same label as their base tier, and Free variants add the
                // localised "Free" in brackets. For example, CongregationPremiumFree gives
                // ProgramUI.CongregationPremium + " (" + ProgramUI.Free + ")". Any type not listed
                // shows "UNKNOWN".
                return RegistrationKey.Type switch
                {
                    RegistrationKeyTypes.FreeTrial => ProgramUI.FreeTrial,
                    RegistrationKeyTypes.Individual => ProgramUI.Individual,
                    RegistrationKeyTypes.IndividualLFM => ProgramUI.Individual,
                    RegistrationKeyTypes.IndividualFree => ProgramUI.Individual + " (" + ProgramUI.Free + ")",
                    RegistrationKeyTypes.CongregationStandard => ProgramUI.CongregationStandard,
                    RegistrationKeyTypes.CongregationStandardLFM => ProgramUI.CongregationStandard,
                    RegistrationKeyTypes.CongregationStandardFree => ProgramUI.CongregationStandard + " (" + ProgramUI.Free + ")",
                    RegistrationKeyTypes.CongregationPremium => ProgramUI.CongregationPremium,
                    RegistrationKeyTypes.CongregationPremiumLFM => ProgramUI.CongregationPremium,
                    RegistrationKeyTypes.CongregationPremiumFree => ProgramUI.CongregationPremium + " (" + ProgramUI.Free + ")",
                    RegistrationKeyTypes.Error => ProgramUI.Error,
                    _ => "UNKNOWN",
                };
            }
        }

        public Brush RegistrationStatusBackgroundColor
        {
            get
            {
                // Groups the key types by tier, with a fixed colour for each tier. The brush is
                // parsed from its hex string again on every read. Every other type, including
                // FreeTrial, Error and Undefined, falls back to LightGray.
                if (RegistrationKey.Type is RegistrationKeyTypes.Individual or RegistrationKeyTypes.IndividualLFM or RegistrationKeyTypes.IndividualFree)
                {
                    return (SolidColorBrush)new BrushConverter().ConvertFrom("#ffe6d5");
                }
                else if (RegistrationKey.Type is RegistrationKeyTypes.CongregationStandard or RegistrationKeyTypes.CongregationStandardLFM or RegistrationKeyTypes.CongregationStandardFree)
                {
                    return (SolidColorBrush)new BrushConverter().ConvertFrom("#e4eeff");
                }
                else if (RegistrationKey.Type is RegistrationKeyTypes.CongregationPremium or RegistrationKeyTypes.CongregationPremiumLFM or RegistrationKeyTypes.CongregationPremiumFree)
                {
                    return (SolidColorBrush)new BrushConverter().ConvertFrom("#d4ffc8");
                }
                return Brushes.LightGray;
            }
        }

        public string ExpiryDateText
        {
            get
            {
                if (Congregation.ExportedForCO)
                {
                    return ProgramUI.None;
                }
                else if ((RegistrationKey.ExpiryDate - DateTime.Now).Days >= 0)
                {
                    return RegistrationKey.ExpiryDate.ToString(Settings.ShortDateFormat);
                }
                else if (RegistrationKey.ExpiryDate != DateTime.MinValue)
                {
                    return RegistrationKey.ExpiryDate.ToString(Settings.ShortDateFormat) + " (" + ProgramUI.Expired + ")";
                }
                else
                {
                    return ProgramUI.Expired;
                }
            }
        }

        public Brush ExpiryDateTextColor
        {
            get
            {
                // Colour bands use the same truncated day count: more than 30 days is green, 8 to
                // 30 days is dark orange, and 7 days or fewer, including any expired key, is red.
                // For example, 31 days left gives green and exactly 30 gives dark orange. An
                // ExportedForCO congregation is always green.
                if (Congregation.ExportedForCO || (RegistrationKey.ExpiryDate - DateTime.Now).Days > 30)
                {
                    return Brushes.Green;
                }
                else if ((RegistrationKey.ExpiryDate - DateTime.Now).Days > 7)
                {
                    return Brushes.DarkOrange;
                }
                else
                {
                    return Brushes.Red;
                }
            }
        }

        public string RefreshRegistrationKeyResultMessage
        {
            get
            {
                // Maps each refresh outcome to a localised message. Any other result value,
                // including a refresh that has not run, gives an empty string, so nothing is
                // shown.
                if (RefreshRegistrationKeyResult == GetRegistrationKeyResultTypes.KeySame)
                {
                    return ProgramUI.RegistrationStatusUpToDate;
                }
                else if (RefreshRegistrationKeyResult == GetRegistrationKeyResultTypes.KeyUpdated)
                {
                    return ProgramUI.RegistrationStatusUpdated;
                }
                else if (RefreshRegistrationKeyResult == GetRegistrationKeyResultTypes.KeyNotFound)
                {
                    return ProgramUI.LicenseNotFound;
                }
                else if (RefreshRegistrationKeyResult == GetRegistrationKeyResultTypes.Error)
                {
                    return ProgramUI.ConnectionError + ": " + ProgramUI.ConnectionErrorLicenseMessage;
                }
                else
                {
                    return "";
                }
            }
        }

        public bool ShowRegistrationFinalWarning
        {
            get
            {
                // Never shown for an ExportedForCO congregation. While ProgramStatus is Undefined
                // the warning is always shown; otherwise it appears when 7 or fewer whole days
                // remain, and expired keys count as negative days.
                if (!Congregation.ExportedForCO)
                {
                    if (ProgramStatus != ProgramStatusTypes.Undefined)
                    {
                        return (RegistrationKey.ExpiryDate - DateTime.Now).Days <= 7;
                    }
                    return true;
                }
                return false;
            }
        }

        public bool ShowRegistrationInitialWarning
        {
            get
            {
                // Shown only when the final warning is not, so the two never appear together. In
                // practice it covers 8 to 30 remaining days: for example, 20 days shows this
                // warning and 5 days shows only the final one.
                if (!ShowRegistrationFinalWarning && !Congregation.ExportedForCO)
                {
                    return (RegistrationKey.ExpiryDate - DateTime.Now).Days <= 30;
                }
                return false;
            }
        }
    }
}
