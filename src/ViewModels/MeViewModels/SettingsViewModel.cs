/*
 * Backs the settings screen: each toggle reads and writes the shared JWSchedulerDataObject
 * directly, so there is no local copy to sync. Turning a protection or beta option off takes
 * effect at once, while turning one on first needs modal dialogs, owned by the main window and
 * bound to this object, to return true. The password dialog fills NewPassword, and only its
 * SHA-256 hash is written to settings. CheckBackupReminder also updates the stored reminder time
 * when it fires.
 */
using JW_Scheduler.Helpers;
using JW_Scheduler.Models;
using static JW_Scheduler.UI_Objects.Enums;
using JW_Scheduler.Views.OtherViews;
using JW_Scheduler.Views.SettingsViews;
using MicroMvvm;
using System;
using System.Windows;
using System.Windows.Controls;

namespace JW_Scheduler.ViewModels.MeViewModels
{
    internal class SettingsViewModel : ObservableObject
    {
        public JWSchedulerDataObject JWSchedulerDataObject { get; }

        /// <summary>
        /// Starts empty, so CanPasswordProtectJWScheduler is false until text is typed.
        /// </summary>
        private string _newPassword = "";

        public SettingsViewModel(JWSchedulerDataObject jwSchedulerDataObject)
        {
            JWSchedulerDataObject = jwSchedulerDataObject;
        }

        public bool PasswordProtect
        {
            get { return JWSchedulerDataObject.Settings.PasswordProtectProgram; }
            set
            {
                if (JWSchedulerDataObject.Settings.PasswordProtectProgram != value)
                {
                    // Switching protection off needs no confirmation and leaves the stored hash as
                    // it is.
                    if (!value)
                    {
                        JWSchedulerDataObject.Settings.PasswordProtectProgram = value;
                        RaisePropertyChanged(nameof(PasswordProtect));
                    }
                    else
                    {
                        var customWindow = new CustomWarningView(JWSchedulerDataObject.ProgramUI.WarningPasswordProtectMessage, JWSchedulerDataObject.ProgramUI.AreYouSure);
                        customWindow.Owner = Application.Current.MainWindow;
                        customWindow.DataContext = this;
                        var result = customWindow.ShowDialog();

                        // If either dialog is cancelled, the setting stays off and no change is
                        // raised.
                        if (result == true)
                        {
                            var passwordProtectView = new PasswordProtectView();
                            passwordProtectView.Owner = Application.Current.MainWindow;
                            passwordProtectView.DataContext = this;
                            result = passwordProtectView.ShowDialog();

                            if (result == true)
                            {
                                // The hash is taken when the setting is saved, from whatever
                                // NewPassword holds at that moment.
                                JWSchedulerDataObject.Settings.ProgramPassword = HelperMethods.GetStringSha256Hash(NewPassword);
                                JWSchedulerDataObject.Settings.PasswordProtectProgram = value;
                                RaisePropertyChanged(nameof(PasswordProtect));
                            }
                        }
                    }
                }
            }
        }

        public bool ReceiveBetaVersionUpdates
        {
            get { return JWSchedulerDataObject.Congregation.ReceiveBetaVersionUpdates; }
            set
            {
                // This check comes before the value comparison, so a user without edit access is
                // refused whichever way they toggle, and nothing changes.
                if (JWSchedulerDataObject.Congregation.CongregationSharingEnabled && JWSchedulerDataObject.UserAccess.CongregationSharingAccess != ViewAccessTypes.Edit)
                {
                    var customWindow = new CustomMessageInformationSmallView(JWSchedulerDataObject.ProgramUI.OnlyCongregationAdministratorsCanChangeThis);
                    customWindow.Owner = Application.Current.MainWindow;
                    customWindow.DataContext = this;
                    customWindow.ShowDialog();
                }
                else if (JWSchedulerDataObject.Congregation.ReceiveBetaVersionUpdates != value)
                {
                    if (!value)
                    {
                        JWSchedulerDataObject.Congregation.ReceiveBetaVersionUpdates = value;
                        RaisePropertyChanged(nameof(ReceiveBetaVersionUpdates));
                    }
                    else
                    {
                        var betaTesterMessageView = new BetaTesterMessageView();
                        betaTesterMessageView.Owner = Application.Current.MainWindow;
                        betaTesterMessageView.DataContext = this;
                        var result1 = betaTesterMessageView.ShowDialog();

                        // Only a confirmed beta tester message turns updates on.
                        if (result1 == true)
                        {
                            JWSchedulerDataObject.Congregation.ReceiveBetaVersionUpdates = true;
                            RaisePropertyChanged(nameof(ReceiveBetaVersionUpdates));
                        }
                    }
                }
            }
        }

        public string NewPassword
        {
            get { return _newPassword; }
            set
            {
                if (_newPassword != value)
                {
                    _newPassword = value;
                    RaisePropertyChanged(nameof(NewPassword));
                    // The derived flag depends on NewPassword, so it is raised with it to
                    // re-evaluate its binding.
                    RaisePropertyChanged(nameof(CanPasswordProtectJWScheduler));
                }
            }
        }

        public bool CanPasswordProtectJWScheduler
        {
            // This is false for null, empty or whitespace-only passwords.
            get { return !string.IsNullOrWhiteSpace(NewPassword); }
        }

        /// <summary>
        /// Returns true at most once per interval, because it moves LastBackupReminder to now
        /// whenever it fires.
        /// </summary>
        public bool CheckBackupReminder()
        {
            // For example, with BackupReminderWeeks 2 and a last reminder 15 days ago, the due
            // date was yesterday, so the method returns true. With 0 weeks, any earlier reminder
            // is already due.
            if (JWSchedulerDataObject.Settings.LastBackupReminder.AddDays((7 * JWSchedulerDataObject.Settings.BackupReminderWeeks)) < DateTime.Now)
            {
                JWSchedulerDataObject.Settings.LastBackupReminder = DateTime.Now;
                return true;
            }
            else
            {
                return false;
            }

        }
    }
}
