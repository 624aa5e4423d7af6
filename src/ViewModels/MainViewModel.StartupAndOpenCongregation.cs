/*
 * Runs the main window's startup sequence and opens a congregation data file into the shared
 * JWSchedulerDataObject. On load, the handler sets the current user and picks the first view. For
 * congregations not exported for CO, it then starts congregation sharing, the app connection and
 * public speaker sharing on background tasks, and offers the backup reminder, beta report and
 * update check. Each failure is logged and folded into one flag, which decides between a single
 * warning dialog and the feedback or tips dialog. OpenCongregation checks the file, stops sharing,
 * clears current data, loads the file in the background, then reconnects sharing and the app
 * according to the opened congregation.
 */
using JW_Scheduler.DataConnection;
using JW_Scheduler.Helpers;
using JW_Scheduler.Models;
using JW_Scheduler.UI_Objects;
using static JW_Scheduler.UI_Objects.Enums;
using JW_Scheduler.Views.OtherViews;
using MicroMvvm;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace JW_Scheduler.ViewModels
{
    partial class MainViewModel : ObservableObject
    {
	    private async void MainWindow_LoadedAsync(object sender, RoutedEventArgs e)
	    {
		    // Unsubscribing first makes the startup work run once, even if the window raises
		    // Loaded again.
		    Application.Current.MainWindow.Loaded -= MainWindow_LoadedAsync;

		    // Nothing runs when loading did not succeed, not even the left-open warning timer at
		    // the end.
		    if (loadedSuccesfully)
		    {
			    // Each try block below sets this to false on error instead of stopping, so later
			    // steps still run and one warning sums up all failures.
			    bool successConnect = true;
				try
				{
					MeViewModel.SetMe();
				}

				catch (Exception err)
				{
					LogWriter.WriteLog("======> MainViewModel MainWindow_LoadedAsync - MeViewModel.SetMe() - Error: " + err.Message);
					successConnect = false;
				}

				try
				{
					SelectInitialViewModel();
				}

				catch (Exception err)
				{
					LogWriter.WriteLog("======> MainViewModel MainWindow_LoadedAsync - SelectInitialViewModel() - Error: " + err.Message);
					successConnect = false;
				}
				
				try
				{
					// With a null Congregation the lifted comparison null == false is false, so
					// every connection step is skipped.
					if (JWSchedulerDataObject?.Congregation?.ExportedForCO == false)
					{
						if (JWSchedulerDataObject.ProgramStatus == ProgramStatusTypes.Individual && JWSchedulerDataObject.RegistrationKey.ExpiryDate > new DateTime(2023, 5, 1))
						{
							JWSchedulerDataObject.ClearSharedDataToSend();
							JWSchedulerDataObject.Settings.AuthenticationKey = "";
							JWSchedulerDataObject.Settings.TransferKey = "";
							JWSchedulerDataObject.Settings.VerificationToken = "";
							JWSchedulerDataObject.Congregation.CongregationSharingEnabled = false;
							JWSchedulerDataObject.SharingConnector.UpdateSharingStatus();
						}

						// Each connect runs on a pool thread to keep the UI responsive but is
						// awaited, so the three connections happen strictly one after another.
						if (JWSchedulerDataObject?.Congregation?.CongregationSharingEnabled == true && HelperMethods.IsCongregationIDValid(JWSchedulerDataObject?.Congregation?.ID) && !String.IsNullOrWhiteSpace(JWSchedulerDataObject.Settings.Email))
							await Task.Run(() => CongregationSharingViewModel.ProcessConnect(JWSchedulerDataObject?.Congregation?.ID));

						if (JWSchedulerDataObject?.Congregation?.AppEnabled == true)
							await Task.Run(() => AppViewModel.Connect(JWSchedulerDataObject?.Congregation?.CongregationPIN));

						if (JWSchedulerDataObject?.Congregation?.PublicSpeakerSharingEnabled == true && 
							(JWSchedulerDataObject.UserAccess.PublicSpeakerSharingAccess == ViewAccessTypes.Edit || JWSchedulerDataObject.UserAccess.SchedulePublicTalksAccess == ViewAccessTypes.Edit))
							await Task.Run(() => PublicSpeakerSharingViewModel.InitialConnectOnStartup());
					}
				}

				catch (Exception err)
				{
					LogWriter.WriteLog("======> MainViewModel MainWindow_LoadedAsync - Start Sharing and Connect to App - Error: " + err.Message);
					successConnect = false;
				}

				bool viewedBackupReminder = false;

				// The Welcome and Getting Started screens skip the backup reminder, beta report
				// and update check, as does having no view selected.
				if (SelectedViewModel != null && SelectedViewModel != WelcomeViewModel && SelectedViewModel != GettingStartedViewModel)
				{
					try
					{
						// The result is kept because a shown reminder also suppresses the feedback
						// and tips dialogs further down.
						viewedBackupReminder = SettingsViewModel.CheckBackupReminder();

						if (viewedBackupReminder)
						{
							BackupReminderView backupReminderView = new BackupReminderView
							{
								Owner = Application.Current.MainWindow,
								DataContext = this
							};

							// A backup is only made when the reminder dialog returns true;
							// cancelling or closing it skips the backup.
							if (backupReminderView.ShowDialog() == true)
							{
								BackupAllDataExecute();
							}
						}
					}

					catch (Exception err)
					{
						LogWriter.WriteLog("======> MainViewModel MainWindow_LoadedAsync - CheckBackupReminder - Error: " + err.Message);
						successConnect = false;
					}

					// In beta builds this dialog reappears on each start until LastBetaReportSent
					// matches the running version.
					if (ProgramConstants.IS_BETA && JWSchedulerDataObject.Settings.LastBetaReportSent != ProgramConstants.PROGRAM_VERSION)
					{
						BetaVersionTestingOnLoadView betaVersionTestingOnLoadView = new BetaVersionTestingOnLoadView
						{
							Owner = Application.Current.MainWindow,
							DataContext = this
						};

						betaVersionTestingOnLoadView.ShowDialog();
					}

					// Updates are only checked when the password is valid.
					if (JWSchedulerDataObject.PasswordValid)
					{
						try
						{
							if (UpdateConnector != null)
								await Task.Run(() => UpdateConnector.CheckForUpdates());
						}

						catch (Exception err)
						{
							LogWriter.WriteLog("======> MainViewModel MainWindow_LoadedAsync - UpdateConnector.CheckForUpdates() - Error: " + err.Message);
							successConnect = false;
						}
					}
				}

				if (successConnect == false)
				{
					// Dispatcher.Invoke runs the dialog on the UI thread. The shown log path is
					// the log folder plus today's date in yyyy-MM-dd form.
					Application.Current.Dispatcher.Invoke(delegate
					{
						CustomErrorView customErrorView = new CustomErrorView("Warning: There were non-critical errors while loading JW Scheduler." + Environment.NewLine + Environment.NewLine +
						"If you often see this message, please check your Error Logs and Contact Us for assistance." + Environment.NewLine + Environment.NewLine +
						"Error Logs are located in: " + ProgramConstants.LOG_FOLDER + DateTime.Now.ToString("yyyy-MM-dd"))
						{
							Owner = Application.Current.MainWindow,
							DataContext = this
						};

						customErrorView.ShowDialog();
					});
				}          

				else
				{
					// Feedback and tips are mutually exclusive; this flag keeps the tips dialog
					// from following a shown feedback dialog.
					bool feedbackShown = false;

					if (JWSchedulerDataObject.ProgramStatus == ProgramStatusTypes.Individual || JWSchedulerDataObject.ProgramStatus == ProgramStatusTypes.CongregationStandard || JWSchedulerDataObject.ProgramStatus == ProgramStatusTypes.CongregationPremium)
					{
						// Days is the whole-day part of the span. An expiry 100 days away gives
						// 100, which is under 180 and over 30, so feedback may be asked. At 20
						// days, or once expired (negative), it is not.
						if ((JWSchedulerDataObject.RegistrationKey.ExpiryDate - DateTime.Now).Days < 180)
						{
							if ((JWSchedulerDataObject.RegistrationKey.ExpiryDate - DateTime.Now).Days > 30 && 
								!JWSchedulerDataObject.Settings.FeedbackProvided && SelectedViewModel != null && SelectedViewModel != WelcomeViewModel && SelectedViewModel != GettingStartedViewModel && SelectedViewModel != UpdatesViewModel 
								&& !JWSchedulerDataObject.ProgramUpdateAvailable && !JWSchedulerDataObject.BetaUpdateAvailable && !ProgramConstants.IS_BETA && !viewedBackupReminder)
							{
								// The flag is set before the dialog opens, so feedback is asked
								// only once even if the user closes it without answering.
								JWSchedulerDataObject.Settings.FeedbackProvided = true;

								FeedbackView feedbackView = new FeedbackView
								{
									Owner = Application.Current.MainWindow,
									DataContext = this
								};

								feedbackView.ShowDialog();

								feedbackShown = true;
							}
						}						
					}

					if (!feedbackShown && JWSchedulerDataObject.Settings.ShowTipsOnStartup && JWSchedulerDataObject.Tips.Count > 0 && SelectedViewModel != null && SelectedViewModel != WelcomeViewModel && SelectedViewModel != GettingStartedViewModel && SelectedViewModel != UpdatesViewModel 
						&& !JWSchedulerDataObject.ProgramUpdateAvailable && !JWSchedulerDataObject.BetaUpdateAvailable && !ProgramConstants.IS_BETA && !viewedBackupReminder)
					{
						// Random.Next(Count) returns 0 to Count - 1, and Count > 0 was checked, so
						// the index always hits an existing tip.
						JWSchedulerDataObject.SelectedTip = JWSchedulerDataObject.Tips.ElementAtOrDefault(JWSchedulerDataObject.Random.Next(JWSchedulerDataObject.Tips.Count));

						TipsView tipsView = new TipsView
						{
							Owner = Application.Current.MainWindow,
							DataContext = this
						};

						tipsView.ShowDialog();
					}
				}

				// Not awaited: the handler finishes at once, and the warning is shown a single
				// time after LEFT_OPEN_WARNING_MINUTES minutes.
				Task.Delay(new TimeSpan(0, ProgramConstants.LEFT_OPEN_WARNING_MINUTES, 0)).ContinueWith
					(o => { ShowProgramLeftOpenWarningView(); });
			}
	    }
	    /// <summary>
	    /// Replaces the open congregation with the one in filePath and reconnects sharing and the
	    /// app to match the opened data.
	    /// </summary>
	    private async Task OpenCongregation(string filePath)
		{
			// The file is checked before anything is stopped or cleared, so a file that holds no
			// congregation leaves the open data as it was.
			if (!new GettingStartedViewModel(JWSchedulerDataObject).OpenCongregationFromFile(filePath, true))
			{
				return;
			}

			// Marks the whole open operation as running; it is cleared at the end whether or not
			// OpenDataset succeeded.
			IsProcessingOpenCongregation = true;

            // Sharing is stopped and its status reset to NotConnected before the old data is
            // cleared.
            if (JWSchedulerDataObject?.Congregation?.CongregationSharingEnabled == true)
            {
				CongregationSharingViewModel.StopSharing();
				JWSchedulerDataObject.SharingConnector.SharingStatus = SharingStatusTypes.NotConnected;
			}                

			// Old data is cleared before opening the file. If opening then fails after the check
			// above, the previous data stays cleared.
			await JWSchedulerDataObject.ClearCurrentDataAsync(false);

			bool openSuccess = false;

			// The file is read on a pool thread, and the result is passed back through the
			// captured local.
			await Task.Run(() =>
			{
				openSuccess = JWSchedulerDataObject.OpenDataset(filePath);
			});

			if (openSuccess)
			{
				await Task.Run(() =>
				{
					var json = JsonConvert.SerializeObject(JWSchedulerDataObject.Congregation.PrivilegeAccessRights,
						new JsonSerializerSettings()
						{
							ContractResolver = new DefaultContractResolver()
							{

							}
						});

					json = JWSchedulerDataObject.Congregation.PrivilegeAccessRights;
				});

				// Pending shared data from the previous state is dropped after a successful open.
				JWSchedulerDataObject.ClearSharedDataToSend();

				if (JWSchedulerDataObject?.Congregation?.AppEnabled == true && JWSchedulerDataObject?.Congregation?.ExportedForCO == false)
					JWSchedulerDataObject.ClearAppData();

                new CustomMessageInformationSmallView(JWSchedulerDataObject.ProgramUI.ImportCompleted)
                {
					Owner = Application.Current.MainWindow,
					DataContext = this
				}.ShowDialog();

				// The Congregation view is selected before the restore prompt below opens over it.
				SelectedViewModel = CongregationViewModel;

				// The restore prompt is only offered to users with Edit access to congregation
				// sharing, and only on a non-CO export with sharing enabled.
				if (JWSchedulerDataObject?.Congregation?.CongregationSharingEnabled == true && JWSchedulerDataObject?.Congregation?.ExportedForCO == false
					&& JWSchedulerDataObject.UserAccess.CongregationSharingAccess == ViewAccessTypes.Edit)
				{
					bool? restoreSharedCongregationViewResult = new RestoreSharedCongregationView
					{
						Owner = Application.Current.MainWindow,
						DataContext = this
					}.ShowDialog();

					// Only a true dialog result runs the timestamp calls below; cancelling or
					// closing the dialog skips all of them.
					if (restoreSharedCongregationViewResult == true)
					{
						JWSchedulerDataObject.UpdateCongregationTimestamp();

						JWSchedulerDataObject.UpdateAllCongregationAnnouncementsTimestamp();
						JWSchedulerDataObject.UpdateAllCongregationDocumentsTimestamp();
						JWSchedulerDataObject.UpdateAllCongregationEventsTimestamp();
						JWSchedulerDataObject.UpdateAllCongregationFieldServiceReportsTimestamp();

						JWSchedulerDataObject.UpdateAllFieldServiceGroupsTimestamp();
						JWSchedulerDataObject.UpdateAllOtherGroupsTimestamp();

						JWSchedulerDataObject.UpdateAllFamiliesTimestamp();
						JWSchedulerDataObject.UpdateAllMeetingAttendanceRecordsTimestamp();

						JWSchedulerDataObject.UpdateAllTerritoryAreasTimestamp();
						JWSchedulerDataObject.UpdateAllTerritoryTypesTimestamp();
						JWSchedulerDataObject.UpdateAllTerritoryAssignmentsTimestamp();
						JWSchedulerDataObject.UpdateAllTerritoriesTimestamp();

						JWSchedulerDataObject.UpdateAllLiteratureItemsTimestamp();
						JWSchedulerDataObject.UpdateAllLiteratureRequestsTimestamp();

						JWSchedulerDataObject.UpdateAllCircuitsTimestamp();
						JWSchedulerDataObject.UpdateAllPublicSpeakerCongregationsTimestamp();
						JWSchedulerDataObject.UpdateAllPublicSpeakersTimestamp();
						JWSchedulerDataObject.UpdateAllPublicSpeakerRequestsTimestamp();

						JWSchedulerDataObject.UpdateAllPersonsTimestamp();
						JWSchedulerDataObject.UpdateAllUnavailablePeriodsTimestamp();
						JWSchedulerDataObject.UpdateAllEmergencyContactsTimestamp();

						JWSchedulerDataObject.UpdateAllPublisherReportsTimestamp();
						JWSchedulerDataObject.UpdateAllCLMSchedulesTimestamp();
						JWSchedulerDataObject.UpdateAllCLMAssignmentsTimestamp();
						JWSchedulerDataObject.UpdateAllAssignmentsTimestamp();
						JWSchedulerDataObject.UpdateAllDutiesTimestamp();

						JWSchedulerDataObject.UpdateAllFieldServiceLocationsTimestamp();
						JWSchedulerDataObject.UpdateAllFieldServiceMeetingsTimestamp();
						JWSchedulerDataObject.UpdateAllFieldServiceTemplatesTimestamp();
						JWSchedulerDataObject.UpdateAllPublicWitnessingLocationsTimestamp();
						JWSchedulerDataObject.UpdateAllPublicWitnessingReservationsTimestamp();

						JWSchedulerDataObject.UpdateAllMaintenanceTasksTimestamp();
						JWSchedulerDataObject.UpdateAllMaintenanceTaskCategoriesTimestamp();

						JWSchedulerDataObject.UpdateAllCOVisitActivitiesTimestamp();

						JWSchedulerDataObject.UpdateAllEmailTemplatesTimestamp();
					}

					// The congregation's stored region is copied into settings before
					// ProcessConnect, so the connection uses it.
					if (JWSchedulerDataObject?.Congregation?.SharingServerRegionSet == true)
					{ JWSchedulerDataObject.Settings.SharingServerRegion = JWSchedulerDataObject.Congregation.SharingServerRegion; }

					if (HelperMethods.IsCongregationIDValid(JWSchedulerDataObject?.Congregation?.ID))
					{ CongregationSharingViewModel.ProcessConnect(JWSchedulerDataObject?.Congregation?.ID); }
                }

                else
                {
					// Without sharing edit rights, or for CO exports, access is reset to a fresh
					// UserAccess built from Privilege.E.
					JWSchedulerDataObject.UpdateUserAccess(new UserAccess(Privilege.E));
				}

				if (JWSchedulerDataObject?.Congregation?.AppEnabled == true && JWSchedulerDataObject?.Congregation?.ExportedForCO == false)
				{
					JWSchedulerDataObject.ClearAppData();
					// Not awaited, so IsProcessingOpenCongregation is cleared while the app
					// connection may still be running.
					Task.Run(() => AppViewModel.Connect(JWSchedulerDataObject?.Congregation?.CongregationPIN));
				}
			}

			IsProcessingOpenCongregation = false;
		}
	}
}
