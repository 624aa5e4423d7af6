/*
 * Covers three steps of the main view model's lifecycle: making a congregation ID checked against
 * a remote service, tearing down a congregation after a confirmation dialog, and the shutdown
 * sequence when the program exits. All three work through the shared JWSchedulerDataObject, which
 * holds the random source, the current congregation, the settings and the sharing and diagnostics
 * connectors. CloseCongregation and CloseProgram are async void, so callers cannot await them.
 * CloseProgram can only cancel the window close through e while it is still running synchronously,
 * before its first await.
 */
using JW_Scheduler.DataConnection;
using JW_Scheduler.Helpers;
using JW_Scheduler.Models;
using JW_Scheduler.UI_Objects;
using static JW_Scheduler.UI_Objects.Enums;
using JW_Scheduler.Views.AppViews;
using JW_Scheduler.Views.CongregationViews;
using JW_Scheduler.Views.OtherViews;
using MicroMvvm;
using Microsoft.WindowsAPICodePack.Dialogs.Controls;
using System;
using System.ComponentModel;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows;

namespace JW_Scheduler.ViewModels
{
    internal partial class MainViewModel : ObservableObject
    {
        // Event Handlers
        #region Events

        /// <summary>
        /// Checks if the congregation ID exists and if not, generates a new one
        /// </summary>
        /// <param name="isSampleCongregation">Is a sample congregation</param>
        /// <returns>Returns the generated congregation ID</returns>
        private async Task<string> GenerateUniqueCongregationID(bool isSampleCongregation = false)
        {
            // Generate a random congregation ID
            string congregationID = JWSchedulerDataObject.Random.Next(100, 1000) + "-" + JWSchedulerDataObject.Random.Next(100, 1000) + "-" + JWSchedulerDataObject.Random.Next(100, 1000);

            // Sample IDs begin with "11" plus a digit from 1 to 9, so the first group is always
            // 111 to 119, for example "114-352-870".
            if (isSampleCongregation)
            {
                congregationID = "11" + JWSchedulerDataObject.Random.Next(1, 10) + "-" + JWSchedulerDataObject.Random.Next(100, 1000) + "-" + JWSchedulerDataObject.Random.Next(100, 1000);
            }

            // There are at most five remote checks. If all five report the ID in use, the fifth
            // regeneration is returned without being checked.
            for (int i = 0; i < 5; i++)
            {
                // The check runs through Task.Run and is awaited, so the caller's thread is not
                // held while the service answers.
                bool inUse = await Task.Run(() => JWSchedulerDataObject.DiagnosticsSender.CheckCongregationIDAsync(congregationID));
                if (inUse)
                {
                    // Next(100, 1000) yields 100 to 999, so each group has exactly three digits,
                    // for example "347-105-998".
                    congregationID = JWSchedulerDataObject.Random.Next(100, 1000) + "-" + JWSchedulerDataObject.Random.Next(100, 1000) + "-" + JWSchedulerDataObject.Random.Next(100, 1000);
                    if (isSampleCongregation)
                    {
                        congregationID = "11" + JWSchedulerDataObject.Random.Next(1, 10) + "-" + JWSchedulerDataObject.Random.Next(100, 1000) + "-" + JWSchedulerDataObject.Random.Next(100, 1000);
                    }
                }
                else
                {
                    break;
                }
            }

            return congregationID;
        }

        /// <summary>
        /// Deletes and closes the congregation after confirmation
        /// </summary>
        internal async void CloseCongregation()
        {
            CongregationDeleteView congregationDeleteView = new CongregationDeleteView() { Owner = Application.Current.MainWindow, DataContext = this };
            // ShowDialog returns false or null when the dialog is dismissed, and both cases abort.
            // The dialog uses this view model as its data context, and the AlsoDeleteFromSharing
            // and AlsoDisableApp flags are read after it closes.
            bool? deleteResult = congregationDeleteView.ShowDialog();
            if (deleteResult != true)
            {
                return;
            }

            IsProcessingOpenCongregation = true;
            // The congregation is flagged as deleted before any teardown starts.
            JWSchedulerDataObject.Congregation.IsDeleted = true;

            // Sharing teardown is skipped for congregations exported for CO. The status shows
            // Connecting while sharing stops and the congregation is removed or disconnected, then
            // it is set to NotConnected.
            if (JWSchedulerDataObject?.Congregation?.CongregationSharingEnabled == true && JWSchedulerDataObject?.Congregation?.ExportedForCO == false)
            {
                JWSchedulerDataObject.SharingConnector.SharingStatus = SharingStatusTypes.Connecting;

                // Disconnect if still connected
                CongregationSharingViewModel.StopSharing();

                // Remove Congregation
                if (AlsoDeleteFromSharing)
                {
                    // The congregation is removed from sharing only when AlsoDeleteFromSharing is
                    // set. Disconnecting happens either way.
                    await JWSchedulerDataObject.SharingConnector.RemoveCongregation();
                }

                CongregationSharingViewModel.DisconnectCongregation();
                JWSchedulerDataObject.SharingConnector.SharingStatus = SharingStatusTypes.NotConnected;
            }

            // Local app data is always cleared here. The remote disable call runs only when
            // AlsoDisableApp is set.
            if (JWSchedulerDataObject?.Congregation?.AppEnabled == true && JWSchedulerDataObject?.Congregation?.ExportedForCO == false)
            {
                AppViewModel.AppStatus = AppStatus.NotConnected;
                JWSchedulerDataObject.ClearAppData();

                if (AlsoDisableApp)
                {
                    await AppViewModel.DisableApp();
                }
            }

            await JWSchedulerDataObject.ClearCurrentDataAsync(true);

            // Reset values
            JWSchedulerDataObject.Settings.SharedPersonID = 0;
            // The account password, user access and last-updated markers are reset so nothing from
            // the closed congregation carries into the next one.
            JWSchedulerDataObject.Settings.JWSchedulerAccountPassword = "";
            JWSchedulerDataObject.UpdateUserAccess(new UserAccess());
            JWSchedulerDataObject.LastUpdatedRecord.ResetAll();
            MeViewModel.SetMe();

            // IsProcessingOpenCongregation stays true for a fixed five seconds before the view
            // switches to getting started.
            await Task.Delay(5000);

            // Update status
            IsProcessingOpenCongregation = false;
            SelectedViewModel = GettingStartedViewModel;
        }

        /// <summary>
        /// When the program is closing. Save before it will close.
        /// </summary>
        /// <param name="e">Closing event arguments</param>
        internal async void CloseProgram(CancelEventArgs e = null)
        {
            // Check for congregation app while having locally saved data
            if (JWSchedulerDataObject?.Congregation?.AppEnabled == true && JWSchedulerDataObject.HasAppData)
            {
                // The pending app data prompt appears only for congregations not exported for CO.
                if (JWSchedulerDataObject?.Congregation?.ExportedForCO == false)
                {
                    AppDataPendingView appDataPendingView = new AppDataPendingView() { Owner = Application.Current.MainWindow, DataContext = this };
                    bool? result = appDataPendingView.ShowDialog();
                    // Confirming this dialog cancels the exit and opens the send app data screen.
                    // e must not be null on this path, or the assignment throws.
                    if (result == true)
                    {
                        e.Cancel = true;
                        SelectSendAppDataViewExecute();
                        return;
                    }
                }
            }

            // Beta Testing close
            if (ProgramConstants.IS_BETA && JWSchedulerDataObject.Settings.LastBetaReportSent != ProgramConstants.PROGRAM_VERSION)
            {
                // The beta dialog keeps appearing on close until LastBetaReportSent matches the
                // current program version.
                BetaVersionTestingOnCloseView betaVersionTestingOnCloseView = new BetaVersionTestingOnCloseView() { Owner = Application.Current.MainWindow, DataContext = this };
                bool? result = betaVersionTestingOnCloseView.ShowDialog();
                if (result == true)
                {
                    e.Cancel = true;

                    BetaVersionTestingSendView betaVersionTestingSendView = new BetaVersionTestingSendView() { Owner = Application.Current.MainWindow, DataContext = this };
                    betaVersionTestingSendView.ShowDialog();
                    return;
                }
            }

            // The closing view is shown without blocking, and the 100 ms delay yields to the
            // dispatcher so the view can appear before the work below starts.
            ClosingView closingView = new ClosingView();
            closingView.DataContext = this;
            closingView.Show();

            await Task.Delay(100);

            // Send sharing scheduler messages
            if (JWSchedulerDataObject?.Congregation?.CongregationSharingEnabled == true
                && HelperMethods.IsCongregationIDValid(JWSchedulerDataObject?.Congregation?.ID)
                && JWSchedulerDataObject.SharedDataToSend.Count > 0
                && JWSchedulerDataObject.SharingConnector.SharingStatus == SharingStatusTypes.Connected)
            {
                // Pending shared data is sent only when sharing is enabled, the ID is valid, the
                // queue is not empty and the connector reports Connected.
                await JWSchedulerDataObject.SharingConnector.SendData(JWSchedulerDataObject?.Congregation?.ID);
                await Task.Delay(500);
            }

            // Save
            await JWSchedulerDataObject.SaveNow();

            // Send Diagnostics
            await JWSchedulerDataObject.SendDiagnostics();

            // Save backup
            if (HelperMethods.IsCongregationIDValid(JWSchedulerDataObject?.Congregation?.ID))
            {
                // The backup is written after the save and the diagnostics. It is skipped when the
                // congregation ID is not valid.
                FileWriter.WriteBackup(false);
            }

            await Task.Delay(100);

            // The window close continues afterwards, because e.Cancel was not set on this path.
            closingView.Close();
        }
        #endregion
    }
}
