// Left out of the build: MainWindow_Closing comes from another version of the program. It reads
// members that this version does not have (GlobalProperty, AvailableCongregations, SelectedSchedule,
// Helper, SaveToExcel, ImportExportConfigurationOptions, JW_Scheduler.Functions, ...) and nothing
// subscribes it; this version saves and closes through MainViewModel.CloseProgram (MainViewModel.CongregationIDAndClosing.cs).
using JW_Scheduler.Functions;
using static JW_Scheduler.UI_Objects.Enums;
using System;
using System.ComponentModel;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace JW_Scheduler.ViewModels
{
    partial class MainViewModel
    {
        //AUTOMATICALLY SAVE WHEN CLOSING THE WINDOW
        /// <summary>
        /// This will get executed when the user closes the window, saving the current state before shutting down.
        /// </summary>
        private async void MainWindow_Closing(object sender, CancelEventArgs e)
        {
            // make sure anything in a textbox has been saved
            Keyboard.ClearFocus();

            #region REMOVE SHARED CONGREGATION FROM FIRESTORE

            // Removes the shared congregation from the shared store, but only when sharing is on
            // for this congregation and GlobalProperty does not mark the program as running on two
            // computers; with either condition false the store is left alone.
            if (JWSchedulerDataObject.Congregation.ShareData && !JWSchedulerDataObject.GlobalProperty.RunningOnTwoComputers)
                await CongregationDataFunction.RemoveUnsharedCongregation();

            #endregion

            #region SAVE CONFIGURATION

            // Stores the main window's position as whole numbers; Convert.ToInt32 on a double
            // rounds to the nearest integer with ties to even, so a Left of 100.5 is saved as 100
            // and 101.5 as 102.
            JWSchedulerDataObject.GlobalProperty.SaveWindowPosition = SaveWindowPosition;
            JWSchedulerDataObject.GlobalProperty.WindowPositionLeft = Convert.ToInt32(System.Windows.Application.Current.MainWindow.Left);
            JWSchedulerDataObject.GlobalProperty.WindowPositionTop = Convert.ToInt32(System.Windows.Application.Current.MainWindow.Top);

            // Copies the apply-current-week flag and each automatic switch to new week or month
            // flag from the view model into GlobalProperty, so each is saved with the rest of the
            // configuration.
            JWSchedulerDataObject.GlobalProperty.ApplyCurrentWeekSelectedDate = ApplyCurrentWeekSelectedDate;
            JWSchedulerDataObject.GlobalProperty.ActivateAutomaticSwitchToNewWeek = ActivateAutomaticSwitchToNewWeek;
            JWSchedulerDataObject.GlobalProperty.ActivateAutomaticSwitchToNewWeekPublicTalks = ActivateAutomaticSwitchToNewWeekPublicTalks;
            JWSchedulerDataObject.GlobalProperty.ActivateAutomaticSwitchToNewWeekDutiesMeeting = ActivateAutomaticSwitchToNewWeekDutiesMeeting;
            JWSchedulerDataObject.GlobalProperty.ActivateAutomaticSwitchToNewWeekFieldService = ActivateAutomaticSwitchToNewWeekFieldService;
            JWSchedulerDataObject.GlobalProperty.ActivateAutomaticSwitchToNewWeekPublicWitnessing = ActivateAutomaticSwitchToNewWeekPublicWitnessing;
            JWSchedulerDataObject.GlobalProperty.ActivateAutomaticSwitchToNewMonthFieldService = ActivateAutomaticSwitchToNewMonthFieldService;

            // Saves which week the main schedule opens on; CurrentWeekSelectedDate is 2 when the
            // radio button is checked and 1 when it is not. On a Saturday the value is set to 1
            // only when the shown week is week 0 of ScheduleWeeksText; any other shown week leaves
            // the saved value unchanged.
            if (SelectedSchedule[0] != null)
            {
                //If Saturday and next week radio button is selected, must select next week with Saturday
                if (System.DateTime.Today.Date.DayOfWeek.ToString() == "Saturday")
                {
                    // Worked case: on a Saturday with week 0 shown and the radio button checked,
                    // the value becomes 1, the selection moves to week 1, and the current week's
                    // Week text is cleared so that week's values are reset.
                    if (SelectedSchedule[0].Week == ScheduleFunction.ScheduleWeeksText(0).Week)
                    {
                        JWSchedulerDataObject.GlobalProperty.CurrentWeekSelectedDate = 1;
                        if (CurrentWeekSelectedDate.IsChecked == true)
                        {
                            SelectedSchedule[0] = ScheduleFunction.ScheduleWeeksText(1);
                            // Used to reset the values in this week's schedule
                            ScheduleData.CurrentWeek.WeeklySchedule.Week = "";
                        }
                        else
                        {
                            SelectedSchedule[0] = ScheduleFunction.ScheduleWeeksText(0);
                        }
                    }

                }
                else
                {

                    // Any day but Saturday, with the radio button checked, saves 2; unchecked
                    // saves 1.
                    if (CurrentWeekSelectedDate.IsChecked == true)
                        JWSchedulerDataObject.GlobalProperty.CurrentWeekSelectedDate = 2;
                    else
                        JWSchedulerDataObject.GlobalProperty.CurrentWeekSelectedDate = 1; ;
                }
            }

            // The same Saturday rule as the main schedule, applied to the public talk selection,
            // its radio button and CurrentWeekSelectedDatePublicTalks.
            if (SelectedScheduleForPublicTalks[0] != null)
            {
                //If Saturday and next week radio button is selected and the Saturday, must select next week with Saturday
                if (System.DateTime.Today.Date.DayOfWeek.ToString() == "Saturday")
                {
                    if (SelectedScheduleForPublicTalks[0].Week == ScheduleFunction.ScheduleWeeksText(0).Week)
                    {
                        JWSchedulerDataObject.GlobalProperty.CurrentWeekSelectedDatePublicTalks = 1;
                        if (CurrentWeekSelectedDatePublicTalk.IsChecked == true)
                        {
                            // Clearing the public talk schedule's Week text resets that week's
                            // public talk values once the selection has moved to week 1.
                            SelectedScheduleForPublicTalks[0] = ScheduleFunction.ScheduleWeeksText(1);
                            // Used to reset the values in this week's schedule for Public Talks
                            Public_Talk.CurrentWeek.PublicTalkSchedule.Week = "";
                        }
                        else
                        {
                            SelectedScheduleForPublicTalks[0] = ScheduleFunction.ScheduleWeeksText(0);
                        }
                    }

                }
                else
                {

                    if (CurrentWeekSelectedDatePublicTalk.IsChecked == true)
                        JWSchedulerDataObject.GlobalProperty.CurrentWeekSelectedDatePublicTalks = 2;
                    else
                        JWSchedulerDataObject.GlobalProperty.CurrentWeekSelectedDatePublicTalks = 1; ;
                }
            }

            // The same rule for the other meetings selection; it is compared with
            // ScheduleWeeksText like the weekly schedules, and clearing the duty schedule's Week
            // text resets its current values.
            if (SelectedScheduleForOtherMeetings[0] != null)
            {
                //If Saturday and next month radio button is selected and the Saturday, must select next month with Saturday
                if (System.DateTime.Today.Date.DayOfWeek.ToString() == "Saturday")
                {
                    if (SelectedScheduleForOtherMeetings[0].Week == ScheduleFunction.ScheduleWeeksText(0).Week)
                    {
                        JWSchedulerDataObject.GlobalProperty.CurrentWeekSelectedDateOtherMeetings = 1;
                        if (CurrentWeekSelectedDateOtherMeeting.IsChecked == true)
                        {
                            SelectedScheduleForOtherMeetings[0] = ScheduleFunction.ScheduleWeeksText(1);
                            // Used to reset the values in this Month's schedule for Duties
                            Duty.CurrentWeek.DutySchedule.Week = "";
                        }
                        else
                        {
                            SelectedScheduleForOtherMeetings[0] = ScheduleFunction.ScheduleWeeksText(0);
                        }
                    }

                }
                else
                {

                    if (CurrentWeekSelectedDateOtherMeeting.IsChecked == true)
                        JWSchedulerDataObject.GlobalProperty.CurrentWeekSelectedDateOtherMeetings = 2;
                    else
                        JWSchedulerDataObject.GlobalProperty.CurrentWeekSelectedDateOtherMeetings = 1; ;
                }
            }

            // The field service month selection follows the same rule but is compared with
            // ScheduleMonthsText, so on a Saturday with month 0 shown and the radio button checked
            // the selection moves to month 1 and the current Month text is cleared.
            if (SelectedScheduleForMonthFieldService[0] != null)
            {
                //If Saturday and next month radio button is selected and the Saturday, must select next month with Saturday
                if (System.DateTime.Today.Date.DayOfWeek.ToString() == "Saturday")
                {
                    if (SelectedScheduleForMonthFieldService[0].Week == ScheduleFunction.ScheduleMonthsText(0).Week)
                    {
                        JWSchedulerDataObject.GlobalProperty.CurrentWeekSelectedDateMonthFieldService = 1;
                        if (CurrentWeekSelectedDateMonthFieldService.IsChecked == true)
                        {
                            SelectedScheduleForMonthFieldService[0] = ScheduleFunction.ScheduleMonthsText(1);
                            // Used to reset the values in this Month's schedule for FieldService
                            FieldServiceSchedule.CurrentWeek.CurrentMonth.Month = "";
                        }
                        else
                        {
                            SelectedScheduleForMonthFieldService[0] = ScheduleFunction.ScheduleMonthsText(0);
                        }
                    }

                }
                else
                {

                    if (CurrentWeekSelectedDateMonthFieldService.IsChecked == true)
                        JWSchedulerDataObject.GlobalProperty.CurrentWeekSelectedDateMonthFieldService = 2;
                    else
                        JWSchedulerDataObject.GlobalProperty.CurrentWeekSelectedDateMonthFieldService = 1;
                }
            }

            // The same weekly Saturday rule for the public witnessing selection and
            // CurrentWeekSelectedDatePublicWitnessing.
            if (SelectedScheduleForPublicWitnessing[0] != null)
            {
                //If Saturday and next week radio button is selected and the Saturday, must select next week with Saturday
                if (System.DateTime.Today.Date.DayOfWeek.ToString() == "Saturday")
                {
                    if (SelectedScheduleForPublicWitnessing[0].Week == ScheduleFunction.ScheduleWeeksText(0).Week)
                    {
                        JWSchedulerDataObject.GlobalProperty.CurrentWeekSelectedDatePublicWitnessing = 1;
                        if (CurrentWeekSelectedDatePublicWitnessing.IsChecked == true)
                        {
                            SelectedScheduleForPublicWitnessing[0] = ScheduleFunction.ScheduleWeeksText(1);
                            // Used to reset the values in this week's schedule
                            PublicWitnessingSchedule.CurrentWeek.WeeklySchedule.Week = "";
                        }
                        else
                        {
                            SelectedScheduleForPublicWitnessing[0] = ScheduleFunction.ScheduleWeeksText(0);
                        }
                    }

                }
                else
                {

                    if (CurrentWeekSelectedDatePublicWitnessing.IsChecked == true)
                        JWSchedulerDataObject.GlobalProperty.CurrentWeekSelectedDatePublicWitnessing = 2;
                    else
                        JWSchedulerDataObject.GlobalProperty.CurrentWeekSelectedDatePublicWitnessing = 1;
                }
            }

            #endregion

            #region SAVE CONGREGATION

            //save the congregation
            if (IncludeAnnouncements && InformationBoard_MyGroupProvidedAnnouncementsSelected == false)
            {
                // Every write below goes into the congregation at SelectedCongregationIndex in
                // AvailableCongregations. Announcements are written only when they are included
                // and the my-group-provided announcements option is off.
                JWSchedulerDataObject.AvailableCongregations[SelectedCongregationIndex].Congregation.Announcements = Announcements;
            }

            // Groups cover both the additional field service group and the other group, so both
            // are written together.
            if (IncludeGroups)
            {
                JWSchedulerDataObject.AvailableCongregations[SelectedCongregationIndex].Congregation.AdditionalFSGroup = AdditionalFieldServiceGroup;
                JWSchedulerDataObject.AvailableCongregations[SelectedCongregationIndex].Congregation.OtherGroup = OtherGroup;
            }

            if (IncludeDocuments)
            {
                JWSchedulerDataObject.AvailableCongregations[SelectedCongregationIndex].Congregation.Documents = Documents;
            }

            if (IncludeEvents)
            {
                JWSchedulerDataObject.AvailableCongregations[SelectedCongregationIndex].Congregation.Events = Events;
            }

            if (IncludeCircuits && Location_MyCongregationCircuitSelected == false)
            {
                JWSchedulerDataObject.AvailableCongregations[SelectedCongregationIndex].Congregation.CircuitVisits = CircuitVisits;
            }

            // Locations are written when either locations or neighbouring congregations are
            // included, since both screens use them; boundaries below need locations included and
            // the my-circuit option off.
            if (IncludeLocations || IncludeNeighboringCongregations)
            {
                JWSchedulerDataObject.AvailableCongregations[SelectedCongregationIndex].Congregation.Locations = Locations;
            }

            if (IncludeLocations && Location_MyCongregationCircuitSelected == false)
            {
                JWSchedulerDataObject.AvailableCongregations[SelectedCongregationIndex].Congregation.Boundaries = Boundaries;
            }

            // Neighbouring congregations are written only when the my-neighbour-congregations
            // option for public speakers is off.
            if (IncludeNeighboringCongregations && PublicSpeaker_MyNeighborCongregationsSelected == false)
            {
                JWSchedulerDataObject.AvailableCongregations[SelectedCongregationIndex].Congregation.NeighboringCongregations = NeighboringCongregations;
            }

            //called when the MainWindow is being closed (in MainViewModel.cs)
            if (Helper.IsLiveCongregation())
            {
                // Only for a live congregation: the field service report is saved first, then all
                // months are loaded and the current month query is saved over the collection.
                SaveToExcel.SaveFieldServiceReportToExcel();

                // used to delete all of the other reports in the collection
                Helper.GetFieldServiceReportDataSource().LocalFieldServiceReports.LoadAllMonths();
                Helper.GetFieldServiceReportDataSource().LocalFieldServiceReports.SaveToExcelQueryForCurrentMonth(Helper.GetFieldServiceReportDataSource().LocalFieldServiceReports);

                // Attendance, public speaker congregations, territories, territory records and
                // literature are each saved only when the matching Include flag (and, for the
                // first two, the my-congregation option) is set.
                if (IncludeMeetingAttendance && MeetingAttendance_MyCongregationSelected == true)
                {
                    Helper.GetMeetingAttendanceDataSource().LocalMeetingAttendanceRecords.SaveToExcel();
                }

                if (IncludePublicSpeakers && PublicSpeaker_MyCongregationSelected == true)
                {
                    Helper.GetSpeakersCongregationDataSource().LocalSpeakerCongregations.SaveToExcelQuery();
                }

                if (IncludeTerritories)
                {
                    Helper.GetTerritoryDataSource().LocalTerritories.SaveToExcel();
                }

                if (IncludeTerritoryRecords)
                {
                    Helper.GetTerritoryRecordDataSource().TerritoryRecords.SaveToExcel();
                }

                if (IncludeLiterature)
                {
                    Helper.GetLiteratureDataSource().Literature.SaveToExcelQuery();
                    Helper.GetLiteratureDataSource().LocalLiteratureRequests.SaveToExcelQuery();
                }

            }
            #endregion

            #region GANGE LANGUAGE BACK TO THE ORIGINAL LANGUAGE

            // When the program fell back to English for lack of an internet connection, the flag
            // is cleared and the language kept in MetaLanguageID is restored and applied.
            // MetaLanguageID is read before it is set to 0, so this order must be kept.
            if (JWSchedulerDataObject.GlobalProperty.NoInternetConnectionLanguageEnglish)
            {
                JWSchedulerDataObject.GlobalProperty.NoInternetConnectionLanguageEnglish = false;

                JWSchedulerDataObject.GlobalProperty.LanguageID = JWSchedulerDataObject.GlobalProperty.MetaLanguageID;
                ProgramLanguageFunction.SetProgramLanguage(JWSchedulerDataObject.GlobalProperty.MetaLanguageID);

                JWSchedulerDataObject.GlobalProperty.MetaLanguageID = 0;
            }

            #endregion

            #region MOVE ICON FROM COMMON DOCUMENTS TO ROAMING

            // Runs only when the stored icon path is not the public documents copy and that copy
            // exists. The jpg is copied to the old IconJPGPath before IconJPGPath is pointed at
            // the folder from SaveGlobalVariable, then the ico is copied to IconPath.
            if (JWSchedulerDataObject.GlobalProperty.IconJPGPath != @"C:\Users\Public\Documents\QM_Program\icon.jpg" && File.Exists(@"C:\Users\Public\Documents\QM_Program\icon.jpg"))
            {
                File.Copy(@"C:\Users\Public\Documents\QM_Program\icon.jpg", JWSchedulerDataObject.GlobalProperty.IconJPGPath, true);
                JWSchedulerDataObject.GlobalProperty.IconJPGPath = Helper.SaveGlobalVariable() + @"\icon.jpg";
                File.Copy(@"C:\Users\Public\Documents\QM_Program\icon.ico", JWSchedulerDataObject.GlobalProperty.IconPath, true);
                // Both public copies are deleted after copying; the public Global_Property.json is
                // deleted only when ImportGlobalProperty(true) returns a value.
                File.Delete(@"C:\Users\Public\Documents\QM_Program\icon.jpg");
                File.Delete(@"C:\Users\Public\Documents\QM_Program\icon.ico");
                if (ImportExportConfigurationOptions.ImportGlobalProperty(true) != null)
                    File.Delete(@"C:\Users\Public\Documents\QM_Program\Configuration\Global_Property.json");
            }

            #endregion

            #region SAVE BACKUP FILE LOCATION

            // Saves the backup location and the include-date option for the backup made on close.
            JWSchedulerDataObject.GlobalProperty.AutomaticSaveOnCloseLocation = AutomaticSaveOnCloseLocation;
            JWSchedulerDataObject.GlobalProperty.IncludeBackupFileDate = IncludeBackupFileDate;

            #endregion

            #region CHECK TO SEE IF USER NEEDS TO BE SIGNED OUT            

            // Decides whether the signed-in user must be signed out before the program ends.
            CheckIfUserNeedsToBeSignedOut();

            #endregion

            #region REMOVE ERROR LOG

            // The error log lives in the application's base directory. File.Delete does nothing
            // for a missing file; the catch lets any other failure, such as a denied access, pass
            // without stopping the close.
            string errorFileName = System.AppDomain.CurrentDomain.BaseDirectory + "MainWindowErrorLog.txt";
            try
            {
                File.Delete(errorFileName);
            }
            catch (Exception)
            {
                //file doesn't need to be deleted
            }

            #endregion

            //CLOSE DATABASE
            if (JWSchedulerDataObject.Person.PersonData != null)
            {
                // Disconnects from the database only when person data was loaded.
                await DatabaseFunction.DisconnectFromWatchTowerDatabase();
            }

            //SAVE TO CLOUD
            var customTask = Task.Factory.StartNew(async () =>
            {
                #region UPLOAD CLOUD CONFIGURATION FILE

                // Uploading the cloud configuration and clearing the temporary collection both
                // need at least one person; with an empty Persons list neither runs.
                if (JWSchedulerDataObject.Person.Persons.Count != 0)
                    await DatabaseFunction.UploadCloudConfigurationFileToCloud();

                #endregion

                #region CLEAN UP FIRESTORE PERSONS

                if (JWSchedulerDataObject.Person.Persons.Count != 0)
                    await DatabaseFunction.ClearTempCollection();

                #endregion

                #region CLEAN UP TEMP PIC IN USER'S TEMPPATH

                // Removes the temporary picture from the user's temp path as the last step of the
                // background work.
                CleanUpTempPicture();

                #endregion
            });

            // Waits for the cloud work or 500 milliseconds, whichever ends first, so closing is
            // held back by at most half a second.
            await Task.WhenAny(customTask, Task.Delay(500));

            // The monitor thread is aborted only while it is still alive, before the application
            // shuts down.
            if (MonitorTask.IsAlive)
            {
                MonitorTask.Abort();
            }

            // Ends the application; nothing after this point runs in the handler.
            Application.Current.Shutdown();
        }
    }
}
