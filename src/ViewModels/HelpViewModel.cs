/*
 * Drives an accordion-style help page of 15 sections, each with a bool expanded flag and a command
 * that flips it. Setting a flag to true raises its change notification and then calls
 * CloseOtherExpanded, which sets every other flag to false, so at most one section is open at a
 * time. Setting a flag to false only notifies. That is why the cascade from CloseOtherExpanded
 * stops after one level and does not recurse. All flags start closed, and a setter given its
 * current value does nothing.
 */
using JW_Scheduler.UI_Objects;
using MicroMvvm;
using System.Windows.Input;

namespace JW_Scheduler.ViewModels
{
    class HelpViewModel : ObservableObject
    {
        #region Constructor
        /// <summary>
        /// There is nothing to set up; every flag starts false through its field initializer.
        /// </summary>
        public HelpViewModel()
        {

        }
        #endregion

        #region Expander Commands

        #region Getting Started
        /// <summary>
        /// Each read builds a new RelayCommand bound to the toggle method; the same pattern repeats
        /// for every section below.
        /// </summary>
        public ICommand ExpandGettingStarted
        {
            get
            {
                return new RelayCommand(ExpandGettingStartedExecute);
            }
        }

        /// <summary>
        /// The flag is flipped through the property, so opening Getting Started also closes any
        /// other open section and notifies the view.
        /// </summary>
        private void ExpandGettingStartedExecute()
        {
            IsExpandedGettingStarted = !IsExpandedGettingStarted;
        }

        #endregion

        #region Installing/Updating
        public ICommand ExpandInstallingUpdating
        {
            get
            {
                return new RelayCommand(ExpandInstallingUpdatingExecute);
            }
        }

        /// <summary>
        /// Toggling through the property setter, not the field, is what keeps the one-open-section
        /// rule. Writing _isExpandedInstallingUpdating directly would skip both the notification
        /// and the closing of other sections.
        /// </summary>
        private void ExpandInstallingUpdatingExecute()
        {
            IsExpandedInstallingUpdating = !IsExpandedInstallingUpdating;
        }

        #endregion

        #region Import/Export
        public ICommand ExpandImportExport
        {
            get
            {
                return new RelayCommand(ExpandImportExportExecute);
            }
        }

        /// <summary>
        /// Closing Import/Export only clears its own flag; opening it clears the other fourteen
        /// through CloseOtherExpanded.
        /// </summary>
        private void ExpandImportExportExecute()
        {
            IsExpandedImportExport = !IsExpandedImportExport;
        }

        #endregion

        #region Roles
        public ICommand ExpandRoles
        {
            get
            {
                return new RelayCommand(ExpandRolesExecute);
            }
        }

        /// <summary>
        /// A second toggle on an open Roles section closes it and leaves no section open.
        /// </summary>
        private void ExpandRolesExecute()
        {
            IsExpandedRoles = !IsExpandedRoles;
        }

        #endregion

        #region Congregation
        public ICommand ExpandCongregation
        {
            get
            {
                return new RelayCommand(ExpandCongregationExecute);
            }
        }

        /// <summary>
        /// Congregation and Congregation Sharing are separate flags with separate HelpTypes values,
        /// so opening one closes the other.
        /// </summary>
        private void ExpandCongregationExecute()
        {
            IsExpandedCongregation = !IsExpandedCongregation;
        }

        #endregion

        #region Congregation Sharing
        public ICommand ExpandCongregationSharing
        {
            get
            {
                return new RelayCommand(ExpandCongregationSharingExecute);
            }
        }

        /// <summary>
        /// The change event for the newly opened section is raised before those of the sections
        /// being closed.
        /// </summary>
        private void ExpandCongregationSharingExecute()
        {
            IsExpandedCongregationSharing = !IsExpandedCongregationSharing;
        }

        #endregion

        #region Public Speaker Sharing
        public ICommand ExpandPublicSpeakerSharing
        {
            get
            {
                return new RelayCommand(ExpandPublicSpeakerSharingExecute);
            }
        }

        /// <summary>
        /// If, for example, Persons is open, one call leaves only this section open and Persons
        /// closed.
        /// </summary>
        private void ExpandPublicSpeakerSharingExecute()
        {
            IsExpandedPublicSpeakerSharing = !IsExpandedPublicSpeakerSharing;
        }

        #endregion

        #region Persons
        public ICommand ExpandPersons
        {
            get
            {
                return new RelayCommand(ExpandPersonsExecute);
            }
        }

        /// <summary>
        /// When Persons was the only open section, closing it raises one change event and touches
        /// no other flag.
        /// </summary>
        private void ExpandPersonsExecute()
        {
            IsExpandedPersons = !IsExpandedPersons;
        }

        #endregion

        #region Schedule
        public ICommand ExpandSchedule
        {
            get
            {
                return new RelayCommand(ExpandScheduleExecute);
            }
        }

        /// <summary>
        /// Schedule and Schedules Reports are distinct sections, so opening one closes the other.
        /// </summary>
        private void ExpandScheduleExecute()
        {
            IsExpandedSchedule = !IsExpandedSchedule;
        }

        #endregion

        #region JWS Publisher App
        public ICommand ExpandJWSPublisherApp
        {
            get
            {
                return new RelayCommand(ExpandJWSPublisherAppExecute);
            }
        }

        /// <summary>
        /// The command getters return new objects on each read, but all of them call these same
        /// methods and so share the same flags.
        /// </summary>
        private void ExpandJWSPublisherAppExecute()
        {
            IsExpandedJWSPublisherApp = !IsExpandedJWSPublisherApp;
        }

        #endregion

        #region Printing/Emailing
        public ICommand ExpandPrintingEmailing
        {
            get
            {
                return new RelayCommand(ExpandPrintingEmailingExecute);
            }
        }

        /// <summary>
        /// Every toggle reads the current flag, so it works whether the section was opened by this
        /// command or by a direct binding.
        /// </summary>
        private void ExpandPrintingEmailingExecute()
        {
            IsExpandedPrintingEmailing = !IsExpandedPrintingEmailing;
        }

        #endregion

        #region Schedule Reports
        public ICommand ExpandSchedulesReports
        {
            get
            {
                return new RelayCommand(ExpandSchedulesReportsExecute);
            }
        }

        /// <summary>
        /// The command, property and HelpTypes value for this section all use the name
        /// SchedulesReports.
        /// </summary>
        private void ExpandSchedulesReportsExecute()
        {
            IsExpandedSchedulesReports = !IsExpandedSchedulesReports;
        }

        #endregion

        #region Settings
        public ICommand ExpandSettings
        {
            get
            {
                return new RelayCommand(ExpandSettingsExecute);
            }
        }

        /// <summary>
        /// Settings follows the same rule: opening it closes the others, and closing it touches
        /// nothing else.
        /// </summary>
        private void ExpandSettingsExecute()
        {
            IsExpandedSettings = !IsExpandedSettings;
        }

        #endregion

        #region Translation Languages
        public ICommand ExpandTranslationLanguages
        {
            get
            {
                return new RelayCommand(ExpandTranslationLanguagesExecute);
            }
        }

        /// <summary>
        /// Opening this section makes CloseOtherExpanded set the other flags false one by one, in
        /// its fixed order.
        /// </summary>
        private void ExpandTranslationLanguagesExecute()
        {
            IsExpandedTranslationLanguages = !IsExpandedTranslationLanguages;
        }

        #endregion

        #region Additional
        public ICommand ExpandAdditional
        {
            get
            {
                return new RelayCommand(ExpandAdditionalExecute);
            }
        }

        /// <summary>
        /// This is the last section; CloseOtherExpanded also checks Additional last.
        /// </summary>
        private void ExpandAdditionalExecute()
        {
            IsExpandedAdditional = !IsExpandedAdditional;
        }

        #endregion
        #endregion

        #region Properites
        /// <summary>
        /// This backing field is read by the getter. Changing it only through the setter keeps the
        /// notifications and the one-open rule.
        /// </summary>
        private bool _isExpandedGettingStarted = false;
        public bool IsExpandedGettingStarted
        {
            get
            {
                return _isExpandedGettingStarted;
            }
            set
            {
                // The equality check means that setting the same value again neither notifies nor
                // closes others. This also ends the chain when CloseOtherExpanded sets an already
                // closed flag to false.
                if (_isExpandedGettingStarted != value)
                {
                    _isExpandedGettingStarted = value;
                    RaisePropertyChanged("IsExpandedGettingStarted");

                    // Only do if new value is true.
                    if (value) CloseOtherExpanded(HelpTypes.GettingStarted);
                }
            }
        }

        private bool _isExpandedInstallingUpdating = false;
        /// <summary>
        /// The pattern is the same as above: store, notify, then close the others only when the new
        /// value is true.
        /// </summary>
        public bool IsExpandedInstallingUpdating
        {
            get
            {
                return _isExpandedInstallingUpdating;
            }
            set
            {
                if (_isExpandedInstallingUpdating != value)
                {
                    _isExpandedInstallingUpdating = value;
                    RaisePropertyChanged("IsExpandedInstallingUpdating");

                    // Only do if new value is true.
                    if (value) CloseOtherExpanded(HelpTypes.InstallingUpdating);
                }
            }
        }

        private bool _isExpandedImportExport = false;
        public bool IsExpandedImportExport
        {
            get
            {
                return _isExpandedImportExport;
            }
            set
            {
                // A false value arrives here from CloseOtherExpanded when Import/Export was open
                // and another section opens; it notifies but closes nothing.
                if (_isExpandedImportExport != value)
                {
                    _isExpandedImportExport = value;
                    RaisePropertyChanged("IsExpandedImportExport");

                    // Only do if new value is true.
                    if (value) CloseOtherExpanded(HelpTypes.ImportExport);
                }
            }
        }

        private bool _isExpandedRoles = false;
        /// <summary>
        /// A binding that sets this to true has the same effect as the toggle command, including
        /// closing the other sections.
        /// </summary>
        public bool IsExpandedRoles
        {
            get
            {
                return _isExpandedRoles;
            }
            set
            {
                if (_isExpandedRoles != value)
                {
                    _isExpandedRoles = value;
                    RaisePropertyChanged("IsExpandedRoles");

                    // Only do if new value is true.
                    if (value) CloseOtherExpanded(HelpTypes.Roles);
                }
            }
        }

        private bool _isExpandedCongregation = false;
        public bool IsExpandedCongregation
        {
            get
            {
                return _isExpandedCongregation;
            }
            set
            {
                // Setting true while already true is ignored, so CloseOtherExpanded is not run a
                // second time.
                if (_isExpandedCongregation != value)
                {
                    _isExpandedCongregation = value;
                    RaisePropertyChanged("IsExpandedCongregation");

                    // Only do if new value is true.
                    if (value) CloseOtherExpanded(HelpTypes.Congregation);
                }
            }
        }

        private bool _isExpandedCongregationSharing = false;
        public bool IsExpandedCongregationSharing
        {
            get
            {
                return _isExpandedCongregationSharing;
            }
            set
            {
                // The notification is raised before the other sections close, so a listener sees
                // this section open while another is still open for a moment.
                if (_isExpandedCongregationSharing != value)
                {
                    _isExpandedCongregationSharing = value;
                    RaisePropertyChanged("IsExpandedCongregationSharing");

                    // Only do if new value is true.
                    if (value) CloseOtherExpanded(HelpTypes.CongregationSharing);
                }
            }
        }

        private bool _isExpandedPublicSpeakerSharing = false;
        public bool IsExpandedPublicSpeakerSharing
        {
            get
            {
                return _isExpandedPublicSpeakerSharing;
            }
            set
            {
                // A true value passes HelpTypes.PublicSpeakerSharing, which exempts only this flag
                // from being cleared.
                if (_isExpandedPublicSpeakerSharing != value)
                {
                    _isExpandedPublicSpeakerSharing = value;
                    RaisePropertyChanged("IsExpandedPublicSpeakerSharing");

                    // Only do if new value is true.
                    if (value) CloseOtherExpanded(HelpTypes.PublicSpeakerSharing);
                }
            }
        }

        private bool _isExpandedPersons = false;
        public bool IsExpandedPersons
        {
            get
            {
                return _isExpandedPersons;
            }
            set
            {
                // A false value stored here never reaches CloseOtherExpanded, so the other flags
                // keep their values.
                if (_isExpandedPersons != value)
                {
                    _isExpandedPersons = value;
                    RaisePropertyChanged("IsExpandedPersons");

                    // Only do if new value is true.
                    if (value) CloseOtherExpanded(HelpTypes.Persons);
                }
            }
        }

        private bool _isExpandedSchedule = false;
        public bool IsExpandedSchedule
        {
            get
            {
                return _isExpandedSchedule;
            }
            set
            {
                // Each setter passes its own HelpTypes value; passing the wrong one would clear
                // this flag right after it was set.
                if (_isExpandedSchedule != value)
                {
                    _isExpandedSchedule = value;
                    RaisePropertyChanged("IsExpandedSchedule");

                    // Only do if new value is true.
                    if (value) CloseOtherExpanded(HelpTypes.Schedule);
                }
            }
        }

        private bool _isExpandedJWSPublisherApp = false;
        public bool IsExpandedJWSPublisherApp
        {
            get
            {
                return _isExpandedJWSPublisherApp;
            }
            set
            {
                // The property name string must match the property for the binding to refresh.
                if (_isExpandedJWSPublisherApp != value)
                {
                    _isExpandedJWSPublisherApp = value;
                    RaisePropertyChanged("IsExpandedJWSPublisherApp");

                    // Only do if new value is true.
                    if (value) CloseOtherExpanded(HelpTypes.JWSPublisherApp);
                }
            }
        }

        private bool _isExpandedPrintingEmailing = false;
        public bool IsExpandedPrintingEmailing
        {
            get
            {
                return _isExpandedPrintingEmailing;
            }
            set
            {
                // A true value here clears whichever of the other fourteen flags was set.
                if (_isExpandedPrintingEmailing != value)
                {
                    _isExpandedPrintingEmailing = value;
                    RaisePropertyChanged("IsExpandedPrintingEmailing");

                    // Only do if new value is true.
                    if (value) CloseOtherExpanded(HelpTypes.PrintingEmailing);
                }
            }
        }

        private bool _isExpandedSchedulesReports = false;
        public bool IsExpandedSchedulesReports
        {
            get
            {
                return _isExpandedSchedulesReports;
            }
            set
            {
                // The setter has the same shape as the others, keyed to
                // HelpTypes.SchedulesReports.
                if (_isExpandedSchedulesReports != value)
                {
                    _isExpandedSchedulesReports = value;
                    RaisePropertyChanged("IsExpandedSchedulesReports");

                    // Only do if new value is true.
                    if (value) CloseOtherExpanded(HelpTypes.SchedulesReports);
                }
            }
        }

        private bool _isExpandedSettings = false;
        public bool IsExpandedSettings
        {
            get
            {
                return _isExpandedSettings;
            }
            set
            {
                // If Settings is already open, a request to open it again does nothing.
                if (_isExpandedSettings != value)
                {
                    _isExpandedSettings = value;
                    RaisePropertyChanged("IsExpandedSettings");

                    // Only do if new value is true.
                    if (value) CloseOtherExpanded(HelpTypes.Settings);
                }
            }
        }

        private bool _isExpandedTranslationLanguages = false;
        public bool IsExpandedTranslationLanguages
        {
            get
            {
                return _isExpandedTranslationLanguages;
            }
            set
            {
                // Opening Translation Languages closes any other open section through the same
                // one-level cascade.
                if (_isExpandedTranslationLanguages != value)
                {
                    _isExpandedTranslationLanguages = value;
                    RaisePropertyChanged("IsExpandedTranslationLanguages");

                    // Only do if new value is true.
                    if (value) CloseOtherExpanded(HelpTypes.TranslationLanguages);
                }
            }
        }

        private bool _isExpandedAdditional = false;
        public bool IsExpandedAdditional
        {
            get
            {
                return _isExpandedAdditional;
            }
            set
            {
                // This is the last flag; its setter ends the same way as the others.
                if (_isExpandedAdditional != value)
                {
                    _isExpandedAdditional = value;
                    RaisePropertyChanged("IsExpandedAdditional");

                    // Only do if new value is true.
                    if (value) CloseOtherExpanded(HelpTypes.Additional);
                }
            }
        }
        #endregion

        #region Private Functions
        /// <summary>
        /// Names each section for CloseOtherExpanded. Unselected matches no section, so passing it
        /// would close all fifteen.
        /// </summary>
        public enum HelpTypes
        {
            Unselected,
            GettingStarted,
            InstallingUpdating,
            ImportExport,
            Roles,
            Congregation,
            CongregationSharing,
            PublicSpeakerSharing,
            Persons,
            Schedule,
            JWSPublisherApp,
            PrintingEmailing,
            SchedulesReports,
            Settings,
            TranslationLanguages,
            Additional
        }

        /// <summary>
        /// Sets every flag except the one for helpType to false through the setters, so only
        /// sections that were open raise a change event. For example, with Roles open, opening
        /// Settings calls this with Settings, and of the fourteen assignments only IsExpandedRoles
        /// changes and notifies.
        /// </summary>
        private void CloseOtherExpanded(HelpTypes helpType)
        {
            if (helpType != HelpTypes.GettingStarted) { IsExpandedGettingStarted = false; }
            if (helpType != HelpTypes.InstallingUpdating) { IsExpandedInstallingUpdating = false; }
            if (helpType != HelpTypes.ImportExport) { IsExpandedImportExport = false; }
            if (helpType != HelpTypes.Roles) { IsExpandedRoles = false; }
            if (helpType != HelpTypes.Congregation) { IsExpandedCongregation = false; }
            if (helpType != HelpTypes.CongregationSharing) { IsExpandedCongregationSharing = false; }
            if (helpType != HelpTypes.PublicSpeakerSharing) { IsExpandedPublicSpeakerSharing = false; }
            if (helpType != HelpTypes.Persons) { IsExpandedPersons = false; }
            if (helpType != HelpTypes.Schedule) { IsExpandedSchedule = false; }
            if (helpType != HelpTypes.JWSPublisherApp) { IsExpandedJWSPublisherApp = false; }
            if (helpType != HelpTypes.PrintingEmailing) { IsExpandedPrintingEmailing = false; }
            if (helpType != HelpTypes.SchedulesReports) { IsExpandedSchedulesReports = false; }
            if (helpType != HelpTypes.Settings) { IsExpandedSettings = false; }
            if (helpType != HelpTypes.TranslationLanguages) { IsExpandedTranslationLanguages = false; }
            if (helpType != HelpTypes.Additional) { IsExpandedAdditional = false; }
        }
        #endregion
    }
}
