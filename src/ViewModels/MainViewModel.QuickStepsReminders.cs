/*
 * Holds the quick-step commands, which preset and then run either a report e-mail or a reminder
 * e-mail. Report paths set the format, report type and range on SaveAndPrintViewModel, load a
 * template, then await SaveAndPrintViewModel.EmailExecute inside Task.Run. Reminder paths load a
 * template, set EmailViewModel.SelectedSpecialEmailFilter, call AddQuickStepEmails, clear
 * IsProcessingQuickStep and navigate to the e-mail view. Most paths first set QuickStepOption and
 * any month lists, then open QuickStepOptionsView modally with this view model as its DataContext.
 * The later steps run only when that dialog returns true.
 */
using JW_Scheduler.Models;
using JW_Scheduler.UI_Objects;
using static JW_Scheduler.UI_Objects.Enums;
using JW_Scheduler.ViewModels.Printing;
using JW_Scheduler.Views.MeViews;
using JW_Scheduler.Views.OtherViews;
using JW_Scheduler.Views.PrintingViews;
using MicroMvvm;
using RandomNameGeneratorLibrary;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace JW_Scheduler.ViewModels
{
    partial class MainViewModel : ObservableObject
    {
        #region Quick Step
        /// <summary>
        /// Offers a descending month list, lets the user pick weeks in the dialog, then e-mails
        /// school worksheets as PDF. The user is told which month range applies but not which
        /// template, since 100056 is fixed here.
        /// </summary>
        private async void QuickStepSendSchoolWorksheetsToChairmenAndAuxiliaryCounselorsExecute()
        {
            QuickStepOption = QuickStepOptions.Weeks;

            //Month
            QuickStepMonthsList.Clear();
            // The list starts four months ahead and runs down to one month back: six
            // first-of-month entries, newest first. In March it holds July, June, May, April,
            // March and February.
            DateTime month = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1).AddMonths(4);
            while (month >= new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1).AddMonths(-1))
            {
                QuickStepMonthsList.Add(new Month()
                {
                    Date = month,
                    Name = month.ToString("MMMM yyyy", JWSchedulerDataObject.CongregationLanguageCultureInfo),
                    Number = month.Month
                });
                month = month.AddMonths(-1);
            }
            // The six entries are consecutive months, so their month numbers are distinct and
            // exactly one matches the current month. The default selection is therefore never null
            // here.
            QuickStepSelectedMonth = QuickStepMonthsList.Where(x => x.Date.Month == DateTime.Now.Month).FirstOrDefault();

            // The dialog shares this view model, so its choices are written straight into the
            // QuickStep properties. A false or null result abandons the step with only the month
            // list and option changed.
            if (new QuickStepOptionsView() { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog() == true)
            {
                // Leaves before the processing flag is raised, so nothing further changes when no
                // week is ticked.
                if (QuickStepWeeks.Where(x=>x.IsSelected).Count() == 0)
                    return;

                IsProcessingQuickStep = true;

                SaveAndPrintViewModel.SelectedFileFormatIndex = (int)ReportFileFormats.PDF;
                SaveAndPrintViewModel.SelectedReportType = ReportTypes.SchoolWorksheets;
                SaveAndPrintViewModel.SelectedMonth = QuickStepSelectedMonth;
                SaveAndPrintViewModel.Weeks.Clear();
                // Every week is copied, selected or not. The check above only guarantees that at
                // least one carries IsSelected.
                foreach (var week in QuickStepWeeks)
                    SaveAndPrintViewModel.Weeks.Add(week);
                // Set for school worksheets, territories assigned, public talk assignments and
                // visiting speaker invitations. It is not set for territory coverage or the duties
                // schedule.
                SaveAndPrintViewModel.SendIndividually = true;

                QuickStepLoadEmailTemplate(100056);

                // Task.Run moves report building and sending off the UI thread. Because the method
                // is async void, the command returns to the dispatcher while sending runs.
                await Task.Run(() => SaveAndPrintViewModel.EmailExecute(EmailSpecialFilterTypes.EveryoneInReport));
            }
        }

        /// <summary>
        /// The expression-bodied property builds a new RelayCommand on every read. No dialog is
        /// shown, so this step starts sending at once.
        /// </summary>
        public ICommand QuickStepSendTerritoryCoverageToAllElders => new RelayCommand(QuickStepSendTerritoryCoverageToAllEldersExecute);
        private async void QuickStepSendTerritoryCoverageToAllEldersExecute()
        {
            IsProcessingQuickStep = true;

            SaveAndPrintViewModel.SelectedFileFormatIndex = (int)ReportFileFormats.PDF;
            SaveAndPrintViewModel.SelectedReportType = ReportTypes.TerritoryCoverage;
            // Only the territory coverage step asks for graphs.
            SaveAndPrintViewModel.IncludeGraphs = true;

            QuickStepLoadEmailTemplate(100067);
            JWSchedulerDataObject.SelectedFilter = 8;

            // Uses the Everyone filter, unlike the report steps that send to EveryoneInReport.
            await Task.Run(() => SaveAndPrintViewModel.EmailExecute(EmailSpecialFilterTypes.Everyone));
        }

        public ICommand QuickStepSendGroupAssignedTerritoriesToGroupOverseers => new RelayCommand(QuickStepSendGroupAssignedTerritoriesToGroupOverseersExecute);
        private async void QuickStepSendGroupAssignedTerritoriesToGroupOverseersExecute()
        {
            // A territory counts as checked out when it has an assigned date, no completed date
            // and a publisher ID above zero. With none, an error dialog is shown and the step ends
            // before the processing flag is set.
            if (JWSchedulerDataObject.Territories.Where(x => x.DateAssigned != null && x.DateCompleted == null && x.PublisherID > 0).Count() == 0)
            {
                Application.Current.Dispatcher.Invoke(() => { new CustomErrorView("No Checked Out Territories") { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog(); });
                return;
            }

            IsProcessingQuickStep = true;

            SaveAndPrintViewModel.SelectedFileFormatIndex = (int)ReportFileFormats.PDF;
            SaveAndPrintViewModel.SelectedReportType = ReportTypes.TerritoriesAssigned;
            SaveAndPrintViewModel.SendIndividually = true;

            QuickStepLoadEmailTemplate(100066);

            await Task.Run(() => SaveAndPrintViewModel.EmailExecute(EmailSpecialFilterTypes.EveryoneInReport));
        }

        public ICommand QuickStepSendLifeAndMinistryMeetingAssignmentReminders => new RelayCommand(QuickStepSendLifeAndMinistryMeetingAssignmentRemindersExecute);
        private void QuickStepSendLifeAndMinistryMeetingAssignmentRemindersExecute()
        {
            QuickStepOption = QuickStepOptions.CLMReminders;

            if (new QuickStepOptionsView() { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog() == true)
            {
                IsProcessingQuickStep = true;

                // Values 0, 1 and 2 each choose a template and a filter together. Any other value
                // loads neither, yet recipients are still added with whatever filter was already
                // selected.
                if (QuickStepSelectedQuickStepCLMReminderType == 0)
                {
                    QuickStepLoadEmailTemplate(100001);
                    EmailViewModel.SelectedSpecialEmailFilter = (int)(EmailSpecialFilterTypes.AllPersonsWithChairmanOrAuxiliaryCounselorAssignments);
                }
                else if (QuickStepSelectedQuickStepCLMReminderType == 1)
                {
                    QuickStepLoadEmailTemplate(100002);
                    EmailViewModel.SelectedSpecialEmailFilter = (int)(EmailSpecialFilterTypes.AllPersonsWithCBSConductors);
                }
                else if (QuickStepSelectedQuickStepCLMReminderType == 2)
                {
                    QuickStepLoadEmailTemplate(100003);
                    EmailViewModel.SelectedSpecialEmailFilter = (int)(EmailSpecialFilterTypes.AllPersonsWithWatchtowerStudyConductors);
                }

                // Runs synchronously on the UI thread. That is why the flag can be cleared right
                // after it, before navigating.
                EmailViewModel.AddQuickStepEmails();

                IsProcessingQuickStep = false;

                NavigateEmailExecute();
            }
        }

        public ICommand QuickStepSendWeekendMeetingAssignmentReminders => new RelayCommand(QuickStepSendWeekendMeetingAssignmentRemindersExecute);
        private void QuickStepSendWeekendMeetingAssignmentRemindersExecute()
        {
            QuickStepOption = QuickStepOptions.Period;

            if (new QuickStepOptionsView() { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog() == true)
            {
                IsProcessingQuickStep = true;

                QuickStepLoadEmailTemplate(100004);
                EmailViewModel.SelectedSpecialEmailFilter = (int)(EmailSpecialFilterTypes.AllPersonsWithWeekendMeetingAssignments);

                EmailViewModel.AddQuickStepEmails();

                IsProcessingQuickStep = false;

                NavigateEmailExecute();
            }
        }

        public ICommand QuickStepSendFieldServiceAssignmentReminders => new RelayCommand(QuickStepSendFieldServiceAssignmentRemindersExecute);
        private void QuickStepSendFieldServiceAssignmentRemindersExecute()
        {
            QuickStepOption = QuickStepOptions.Period;

            if (new QuickStepOptionsView() { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog() == true)
            {
                IsProcessingQuickStep = true;

                QuickStepLoadEmailTemplate(100005);
                EmailViewModel.SelectedSpecialEmailFilter = (int)(EmailSpecialFilterTypes.AllPersonsWithFieldServiceMeetingAssignments);

                EmailViewModel.AddQuickStepEmails();

                IsProcessingQuickStep = false;

                NavigateEmailExecute();
            }
        }

        public ICommand QuickStepSendCongregationDutiesReminders => new RelayCommand(QuickStepSendCongregationDutiesRemindersExecute);
        private void QuickStepSendCongregationDutiesRemindersExecute()
        {
            QuickStepOption = QuickStepOptions.Period;

            if (new QuickStepOptionsView() { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog() == true)
            {
                IsProcessingQuickStep = true;

                QuickStepLoadEmailTemplate(100006);
                EmailViewModel.SelectedSpecialEmailFilter = (int)(EmailSpecialFilterTypes.AllPersonsWithCongregationDuties);

                EmailViewModel.AddQuickStepEmails();

                IsProcessingQuickStep = false;

                NavigateEmailExecute();
            }
        }

        public ICommand QuickStepSendPublicTalkReminder => new RelayCommand<DateTime?>(QuickStepSendPublicTalkReminderExecute);
        /// <summary>
        /// A null date keeps the general reminder option. A date switches to the specific-date
        /// option and preselects the matching period.
        /// </summary>
        private void QuickStepSendPublicTalkReminderExecute(DateTime? date)
        {
            QuickStepOption = QuickStepOptions.PublicSpeakerReminder;

            if (date != null)
            {
                QuickStepOption = QuickStepOptions.PublicSpeakerReminderSpecificDate;
                // Matches a period whose start day is strictly before the date and whose start
                // plus six days is on or after it. For a period starting on the 1st, midnight
                // dates on the 2nd to the 7th match, while the 1st falls in the previous period.
                // With no match, FindIndex returns -1 and that is assigned.
                EmailViewModel.SelectedEmailFilterPeriod = EmailViewModel.EmailFilterPeriods.FindIndex(x => x.Date.Date < date && x.Date.AddDays(6).Date >= date);
            }
            
            if (new QuickStepOptionsView() { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog() == true)
            {
                IsProcessingQuickStep = true;

                QuickStepLoadEmailTemplate(100070);
                EmailViewModel.SelectedSpecialEmailFilter = (int)(EmailSpecialFilterTypes.AllPersonsWithPublicTalkAssignments);

                EmailViewModel.AddQuickStepEmails();

                // Only the first recipient is used to find the speaker's congregation. A second
                // speaker's coordinator is never copied.
                if (QuickStepCopyPublicTalkCoordinator)
                {
                    var speaker = EmailViewModel.PersonsToEmail.FirstOrDefault();
                    if (speaker != null)
                    {
                        var congregation = JWSchedulerDataObject.PublicSpeakerCongregations.Where(x => x.ID == speaker.CongregationID).FirstOrDefault();
                        // A coordinator is built only when the congregation has a non-blank name
                        // and PTC e-mail. PTCName may still be blank.
                        if (congregation != null && !string.IsNullOrWhiteSpace(congregation.Name) && !string.IsNullOrWhiteSpace(congregation.PTCEmail))
                        {
                            // This Person exists only to carry the CC address. It takes the next
                            // ID from PersonsNextID, but this method does not add it to
                            // JWSchedulerDataObject.Persons.
                            var person = new Person()
                            {
                                CongregationID = congregation.ID,
                                PersonID = JWSchedulerDataObject.PersonsNextID(),
                                FirstName = congregation.PTCName,
                                Gender = Gender.Male,
                                Email = congregation.PTCEmail
                            };

                            EmailViewModel.AddEmail(person, EmailSendTypes.CC);
                        }
                    }
                }

                IsProcessingQuickStep = false;

                NavigateEmailExecute();
            }
        }

        public ICommand QuickStepSendPublicTalkReminderConfirmationOrInvitation => new RelayCommand<DateTime?>(QuickStepSendPublicTalkReminderConfirmationOrInvitationExecute);
        private void QuickStepSendPublicTalkReminderConfirmationOrInvitationExecute(DateTime? date)
        {
            QuickStepOption = QuickStepOptions.PublicTalkReminderConfirmationOrInvitation;

            if (date != null)
            {
                // Unlike the plain reminder, the option stays
                // PublicTalkReminderConfirmationOrInvitation even when a date is given. Only the
                // period is preselected.
                EmailViewModel.SelectedEmailFilterPeriod = EmailViewModel.EmailFilterPeriods.FindIndex(x => x.Date.Date < date && x.Date.AddDays(6).Date >= date);
            }

            if (new QuickStepOptionsView() { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog() == true)
            {
                IsProcessingQuickStep = true;

                // Any other email type keeps the template already loaded.
                if (QuickStepSelectedPublicTalkEmailType == (int)QuickStepPublicTalkEmailTypes.Reminder)
                    QuickStepLoadEmailTemplate(100070);
                else if (QuickStepSelectedPublicTalkEmailType == (int)QuickStepPublicTalkEmailTypes.Confirmation)
                    QuickStepLoadEmailTemplate(100071);
                else if(QuickStepSelectedPublicTalkEmailType == (int)QuickStepPublicTalkEmailTypes.Invitation)
                    QuickStepLoadEmailTemplate(100072);

                // The same public-talk filter is used for reminders, confirmations and
                // invitations. Only the template differs.
                EmailViewModel.SelectedSpecialEmailFilter = (int)(EmailSpecialFilterTypes.AllPersonsWithPublicTalkAssignments);

                EmailViewModel.AddQuickStepEmails();

                // Warnings are gathered into one string so the user sees a single dialog after the
                // recipients are added.
                var message = "";

                // As in the reminder step, only the first recipient is treated as the speaker. The
                // coordinator is built before the copy option is checked, so the warning below can
                // depend on whether one was found.
                Person publicSpeaker = EmailViewModel.PersonsToEmail.FirstOrDefault();
                Person coordinator = null;

                if(publicSpeaker != null)
                {
                    var congregation = JWSchedulerDataObject.PublicSpeakerCongregations.Where(x => x.ID == publicSpeaker.CongregationID).FirstOrDefault();
                    if (congregation != null && !string.IsNullOrWhiteSpace(congregation.Name) && !string.IsNullOrWhiteSpace(congregation.PTCEmail))
                    {
                        coordinator = new Person()
                        {
                            CongregationID = congregation.ID,
                            PersonID = JWSchedulerDataObject.PersonsNextID(),
                            FirstName = congregation.PTCName,
                            Gender = Gender.Male,
                            Email = congregation.PTCEmail
                        };
                    }
                }

                // Covers both no speaker in the period and a speaker without an e-mail address.
                if(publicSpeaker == null || string.IsNullOrWhiteSpace(publicSpeaker.Email))
                {
                    message = JWSchedulerDataObject.ProgramUI.NoPublicSpeakerEmail + Environment.NewLine + JWSchedulerDataObject.ProgramUI.NoPublicSpeakerEmailMessage;
                }

                if (QuickStepCopyPublicTalkCoordinator)
                {
                    if (coordinator != null)
                    {
                        EmailViewModel.AddEmail(coordinator, EmailSendTypes.CC);
                    }
                    else
                    {
                        // Appended after two blank lines. When the speaker warning is absent, the
                        // message therefore begins with those newlines, but it is still non-empty
                        // and gets shown.
                        message = message + Environment.NewLine + Environment.NewLine + JWSchedulerDataObject.ProgramUI.NoPublicTalkCoordinatorFound + Environment.NewLine + JWSchedulerDataObject.ProgramUI.NoPublicTalkCoordinatorFoundMessage;
                    }
                }

                // ShowDialog blocks, so navigation to the e-mail view waits until the warning is
                // closed.
                if(!string.IsNullOrEmpty(message))
                {
                    new CustomWarningInformationMediumView(message) { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog();
                }

                IsProcessingQuickStep = false;

                NavigateEmailExecute();
            }
        }

        public ICommand QuickStepSendFieldServiceReportNotReceivedReminders => new RelayCommand(QuickStepSendFieldServiceReportNotReceivedRemindersExecute);
        /// <summary>
        /// Runs with no options dialog. It preselects the user's own field service group before
        /// gathering recipients whose reports are missing for seven or more months.
        /// </summary>
        private void QuickStepSendFieldServiceReportNotReceivedRemindersExecute()
        {
            IsProcessingQuickStep = true;
            QuickStepLoadEmailTemplate(100061);
            EmailViewModel.SelectedSpecialEmailFilter = (int)(EmailSpecialFilterTypes.AllPersonsWithFieldServiceReportNotReceivedSevenOrMoreMonths);

            // The current user is the person whose ID equals Settings.SharedPersonID. If no such
            // person exists, the group selection is left as it was.
            var me = JWSchedulerDataObject.Persons.Where(x => x.PersonID == JWSchedulerDataObject.Settings.SharedPersonID).FirstOrDefault();
            if (me != null)
            {
                // The index is looked up in the list that includes the "all" entry, which matches
                // what SelectedGroupIndex indexes. A group not in that list (-1) leaves the
                // selection unchanged.
                int selectedGroupIndex = JWSchedulerDataObject.FieldServiceGroupsListWithAll.FindIndex(x => x.ID == me.FieldServiceGroupID);
                if (selectedGroupIndex >= 0)
                    JWSchedulerDataObject.SelectedGroupIndex = selectedGroupIndex;
            }

            // Called after the group is set, so the group choice is in place when recipients are
            // gathered.
            EmailViewModel.AddQuickStepEmails();

            IsProcessingQuickStep = false;

            NavigateEmailExecute();
        }

        public ICommand QuickStepSendUpcomingPublicTalkAssignmentsToAppointedBrothers => new RelayCommand(QuickStepSendUpcomingPublicTalkAssignmentsToAppointedBrothersExecute);
        private async void QuickStepSendUpcomingPublicTalkAssignmentsToAppointedBrothersExecute()
        {
            //Month
            QuickStepOption = QuickStepOptions.Months;

            QuickStepMonthsList.Clear();
            // Builds thirteen ascending months, from the current month through twelve months ahead
            // inclusive. The range defaults to the whole list: first to last.
            DateTime month = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);

            while (month <= new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1).AddMonths(12))
            {
                QuickStepMonthsList.Add(new Month()
                {
                    Date = month,
                    Name = month.ToString("MMMM yyyy", JWSchedulerDataObject.CongregationLanguageCultureInfo),
                    Number = month.Month
                });
                month = month.AddMonths(1);
            }
            QuickStepSelectedStartMonth = QuickStepMonthsList.FirstOrDefault();
            QuickStepSelectedEndMonth = QuickStepMonthsList.LastOrDefault();

            if (new QuickStepOptionsView() { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog() == true)
            {
                IsProcessingQuickStep = true;

                SaveAndPrintViewModel.SelectedFileFormatIndex = (int)ReportFileFormats.PDF;
                SaveAndPrintViewModel.SelectedReportType = ReportTypes.PublicTalkAssignments;
                // Start and end come from the dialog, which may have narrowed the default full
                // range.
                SaveAndPrintViewModel.SelectedStartMonth = QuickStepSelectedStartMonth;
                SaveAndPrintViewModel.SelectedEndMonth = QuickStepSelectedEndMonth;
                SaveAndPrintViewModel.SendIndividually = true;

                QuickStepLoadEmailTemplate(100073);

                await Task.Run(() => SaveAndPrintViewModel.EmailExecute(EmailSpecialFilterTypes.EveryoneInReport));
            }
        }

        public ICommand QuickStepSendVisitingSpeakerInvitationsToPublicTalkCoordinators => new RelayCommand(QuickStepSendVisitingSpeakerInvitationsToPublicTalkCoordinatorsExecute);
        private async void QuickStepSendVisitingSpeakerInvitationsToPublicTalkCoordinatorsExecute()
        {
            //Month
            QuickStepOption = QuickStepOptions.Months;

            QuickStepMonthsList.Clear();
            // Same thirteen-month window and full-range default as the public talk assignments
            // step.
            DateTime month = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);

            while (month <= new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1).AddMonths(12))
            {
                QuickStepMonthsList.Add(new Month()
                {
                    Date = month,
                    Name = month.ToString("MMMM yyyy", JWSchedulerDataObject.CongregationLanguageCultureInfo),
                    Number = month.Month
                });
                month = month.AddMonths(1);
            }
            QuickStepSelectedStartMonth = QuickStepMonthsList.FirstOrDefault();
            QuickStepSelectedEndMonth = QuickStepMonthsList.LastOrDefault();

            if (new QuickStepOptionsView() { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog() == true)
            {
                IsProcessingQuickStep = true;

                SaveAndPrintViewModel.SelectedFileFormatIndex = (int)ReportFileFormats.PDF;
                SaveAndPrintViewModel.SelectedReportType = ReportTypes.VisitingSpeakerInvitations;
                SaveAndPrintViewModel.SelectedStartMonth = QuickStepSelectedStartMonth;
                SaveAndPrintViewModel.SelectedEndMonth = QuickStepSelectedEndMonth;
                SaveAndPrintViewModel.SendIndividually = true;

                QuickStepLoadEmailTemplate(100074);

                await Task.Run(() => SaveAndPrintViewModel.EmailExecute(EmailSpecialFilterTypes.EveryoneInReport));
            }
        }

        /// <summary>
        /// The second delegate makes the command available only when the user has Edit access to
        /// congregation sharing. The app-person invitation below has no such check.
        /// </summary>
        public ICommand QuickStepSendInvitationEmailToNotConnectedSharedPersons => new RelayCommand(QuickStepSendInvitationEmailToNotConnectedSharedPersonsExecute, CanQuickStepSendInvitationEmailToNotConnectedSharedPersonsExecute);
        private bool CanQuickStepSendInvitationEmailToNotConnectedSharedPersonsExecute()
        {
            return JWSchedulerDataObject.UserAccess.CongregationSharingAccess == ViewAccessTypes.Edit;
        }
        private void QuickStepSendInvitationEmailToNotConnectedSharedPersonsExecute()
        {
            IsProcessingQuickStep = true;
            QuickStepLoadEmailTemplate(100084);
            // The shared-person and app-person invitation steps differ only in template and
            // filter. Both skip the dialog and go straight to the e-mail view.
            EmailViewModel.SelectedSpecialEmailFilter = (int)(EmailSpecialFilterTypes.AllSharedPersonsWhosShareAccountHasBeenCreatedButNotConnectedToTheCongregation);

            EmailViewModel.AddQuickStepEmails();

            IsProcessingQuickStep = false;

            NavigateEmailExecute();
        }

        public ICommand QuickStepSendInvitationEmailToNotConnectedAppPersons => new RelayCommand(QuickStepSendInvitationEmailToNotConnectedAppPersonsExecute);
        private void QuickStepSendInvitationEmailToNotConnectedAppPersonsExecute()
        {
            IsProcessingQuickStep = true;
            QuickStepLoadEmailTemplate(100085);
            EmailViewModel.SelectedSpecialEmailFilter = (int)(EmailSpecialFilterTypes.AllAppPersonsWhosAppAccountHasBeenCreatedButNotConnectedToTheCongregation);

            EmailViewModel.AddQuickStepEmails();

            IsProcessingQuickStep = false;

            NavigateEmailExecute();
        }

        public ICommand QuickStepSendDutyScheduleToThoseWithDuties => new RelayCommand(QuickStepSendDutyScheduleToThoseWithDutiesExecute);
        private async void QuickStepSendDutyScheduleToThoseWithDutiesExecute()
        {
            //Month
            QuickStepOption = QuickStepOptions.DutiesSchedule;

            QuickStepMonthsList.Clear();
            // The duties window is shorter, four months from the current month through three
            // ahead. It again defaults to the full range.
            DateTime month = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);

            while (month <= new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1).AddMonths(3))
            {
                QuickStepMonthsList.Add(new Month()
                {
                    Date = month,
                    Name = month.ToString("MMMM yyyy", JWSchedulerDataObject.CongregationLanguageCultureInfo),
                    Number = month.Month
                });
                month = month.AddMonths(1);
            }
            QuickStepSelectedStartMonth = QuickStepMonthsList.FirstOrDefault();
            QuickStepSelectedEndMonth = QuickStepMonthsList.LastOrDefault();

            if (new QuickStepOptionsView() { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog() == true)
            {
                IsProcessingQuickStep = true;

                SaveAndPrintViewModel.SelectedFileFormatIndex = (int)ReportFileFormats.PDF;
                SaveAndPrintViewModel.SelectedReportType = ReportTypes.DutiesSchedule;
                SaveAndPrintViewModel.SelectedStartMonth = QuickStepSelectedStartMonth;
                // Unlike the other month-range reports, SendIndividually is not set here, so it
                // keeps whatever value SaveAndPrintViewModel already holds.
                SaveAndPrintViewModel.SelectedEndMonth = QuickStepSelectedEndMonth;

                QuickStepLoadEmailTemplate(100051);

                await Task.Run(() => SaveAndPrintViewModel.EmailExecute(EmailSpecialFilterTypes.EveryoneInReport));
            }
        }

        /// <summary>
        /// Built the same way as the other quick-step commands, a new RelayCommand on every read.
        /// </summary>
        public ICommand QuickStepSendCleaningAndGardenCareSchedule => new RelayCommand(QuickStepSendCleaningAndGardenCareScheduleExecute);
        #endregion
    }
}
