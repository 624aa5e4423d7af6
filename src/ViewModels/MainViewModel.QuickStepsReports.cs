/*
 * Adds navigation commands and "quick step" commands that preset the shared SaveAndPrintViewModel
 * and then email a report. Most quick steps follow one path: fill QuickStepMonthsList with a
 * window of months, preselect one, and show QuickStepOptionsView modally with this view model as
 * its DataContext. If the dialog is confirmed, the method sets IsProcessingQuickStep, then the
 * report type, file format and options on SaveAndPrintViewModel. It also sets filters and person
 * selections on JWSchedulerDataObject and loads an email template by number. Last, it runs
 * EmailExecute on a thread-pool thread. All of this state stays set after the step ends, so a
 * later quick step starts from whatever the previous one left unless it overwrites it.
 */
using System.Drawing.Printing;
using System.Windows;
using System.Windows.Input;
using MicroMvvm;
using JW_Scheduler.Models;
using JW_Scheduler.UI_Objects;
using System;
using System.Linq;
using JW_Scheduler.Properties;
using System.Threading.Tasks;
using static JW_Scheduler.UI_Objects.Enums;
using System.Net.Http;
using Firebase.Storage;
using Google.Apis.Util;
using JW_Scheduler.ViewModels.CongregationViewModels;
using JW_Scheduler.ViewModels.Printing;
using JW_Scheduler.Views;
using JW_Scheduler.ViewModels.MeViewModels;
using Google.Apis.Gmail.v1;
using Google.Apis.Auth.OAuth2;
using Google.Apis;
using JW_Scheduler.Views.MeViews;

namespace JW_Scheduler.ViewModels
{
    partial class MainViewModel : ObservableObject
    {
        /// <summary>
        /// Copies the first name and email from the stored settings into this view model before it
        /// switches to the welcome view model, so the welcome screen shows the current values.
        /// </summary>
        private void NavigateWelcomeViewExecute()
        {
            this.FirstName = JWSchedulerDataObject.Settings.FirstName;
            this.Email = JWSchedulerDataObject.Settings.Email;

            this.SelectedViewModel = this.WelcomeViewModel;
            SelectedMainView = MainViews.CongregationView;
        }

        /// <summary>
        /// Each read of this property builds a new RelayCommand wrapping the execute method below;
        /// the same pattern is used by every command property in this file.
        /// </summary>
        public ICommand NavigateUpdateAvailableView
        {
            get
            {
                return new RelayCommand(NavigateUpdateAvailableViewExecute);
            }
        }
        /// <summary>
        /// Sets the heading from the program UI text and shows the update view model under the Me
        /// main view.
        /// </summary>
        private void NavigateUpdateAvailableViewExecute()
        {
            this.MainHeading = JWSchedulerDataObject.ProgramUI.UpdateAvailable;
            this.SelectedViewModel = UpdateAvailableViewModel;
            SelectedMainView = MainViews.MeView;
        }

        public ICommand QuickStepSendWeeklyOverviewToAppointedBrothers
        {
            get
            {
                return new RelayCommand(QuickStepSendWeeklyOverviewToAppointedBrothersExecute);
            }
        }
        /// <summary>
        /// The method is async void, so the command invocation returns at the first await.
        /// Exceptions thrown inside the Task.Run body surface here after the await, not to the
        /// caller.
        /// </summary>
        private async void QuickStepSendWeeklyOverviewToAppointedBrothersExecute()
        {
            // Tells the shared options dialog to show its week picker, which QuickStepWeeks is
            // read from after the dialog closes.
            QuickStepOption = QuickStepOptions.Weeks;
            QuickStepMonthsList.Clear();
            // Builds six months, newest first, from four months ahead back to one month ago, each
            // dated on its first day at midnight. Example: if the current month is March, the list
            // runs July, June, May, April, March, February.
            var month = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1).AddMonths(4);
            while (month >= new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1).AddMonths(-1))
            {
                QuickStepMonthsList.Add(new Month() { Date = month, Number = month.Month, Name = month.Date.ToString("MMMM yyyy", JWSchedulerDataObject.CongregationLanguageCultureInfo) });
                month = month.AddMonths(-1);
            }

            // Picks the newest listed month that has an assignment whose date part equals that
            // month's first day. Only assignments dated exactly on the 1st can match. If none
            // match, the selection is null.
            QuickStepSelectedMonth = QuickStepMonthsList.Where(x => JWSchedulerDataObject.AssignmentsList.Any(y => y.Date.Date == x.Date)).FirstOrDefault();

            var view = new QuickStepOptionsView() { Owner = Application.Current.MainWindow, DataContext = this };
            // ShowDialog returns a nullable bool, and only an explicit true continues; cancelling
            // leaves the months list and option set but sends nothing.
            if (view.ShowDialog() == true)
            {
                // With no week selected the method returns before IsProcessingQuickStep is set, so
                // no report is built or emailed.
                if (QuickStepWeeks.Count(x => x.IsSelected) == 0) { return; }
                IsProcessingQuickStep = true;
                // The enum value is cast to the index the save-and-print view model expects for
                // its format selection.
                SaveAndPrintViewModel.SelectedFileFormatIndex = (int)ReportFileFormats.PDF;
                SaveAndPrintViewModel.SelectedReportType = ReportTypes.WeeklyOverview;
                SaveAndPrintViewModel.SelectedMonth = QuickStepSelectedMonth;

                // All weeks are copied, selected or not; the IsSelected flag travels with each
                // week object into the report settings.
                SaveAndPrintViewModel.Weeks.Clear();
                foreach (var week in QuickStepWeeks)
                {
                    SaveAndPrintViewModel.Weeks.Add(week);
                }

                // The template must be loaded before EmailExecute runs so the outgoing email uses
                // it.
                QuickStepLoadEmailTemplate(100050);

                // These filter values are set on the shared data object just before sending and
                // are not restored afterwards.
                JWSchedulerDataObject.SelectedFilter = 10;
                JWSchedulerDataObject.SelectedAssignFilter = 12;
                // EmailExecute runs on a thread-pool thread so the UI stays responsive while the
                // report is built and emailed; the await resumes on the UI context afterwards.
                await Task.Run(() =>
                {
                    SaveAndPrintViewModel.EmailExecute(EmailSpecialFilterTypes.Everyone);
                });
            }
        }

        public ICommand QuickStepPersonsViewNewPerson
        {
            get
            {
                return new RelayCommand(QuickStepPersonsViewNewPersonExecute);
            }
        }
        /// <summary>
        /// The order matters: the information section is selected first, then the persons view, and
        /// only then is a new person added in the now-visible persons view model.
        /// </summary>
        private void QuickStepPersonsViewNewPersonExecute()
        {
            SelectPersonsInformationViewExecute();
            SelectPersonsViewExecute();
            PersonsViewModel.AddPersonExecute();
        }

        public ICommand QuickStepSendGroupFieldServiceSummaryToGroupOverseers
        {
            get
            {
                return new RelayCommand(QuickStepSendGroupFieldServiceSummaryToGroupOverseersExecute);
            }
        }
        private async void QuickStepSendGroupFieldServiceSummaryToGroupOverseersExecute()
        {
            // Offers only completed months. The window runs from one month ago back to six months
            // ago, six entries, newest first; for a current month of July that is June down to
            // January.
            QuickStepOption = QuickStepOptions.Month;
            QuickStepMonthsList.Clear();
            var month = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1).AddMonths(-1);
            while (month >= new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1).AddMonths(-6))
            {
                QuickStepMonthsList.Add(new Month() { Date = month, Number = month.Month, Name = month.Date.ToString("MMMM yyyy", JWSchedulerDataObject.CongregationLanguageCultureInfo) });
                month = month.AddMonths(-1);
            }

            // First() cannot throw here, since the loop above always adds six months.
            QuickStepSelectedMonth = QuickStepMonthsList.First();

            var view = new QuickStepOptionsView() { Owner = Application.Current.MainWindow, DataContext = this };
            if (view.ShowDialog() == true)
            {
                IsProcessingQuickStep = true;
                SaveAndPrintViewModel.SelectedFileFormatIndex = (int)ReportFileFormats.PDF;
                SaveAndPrintViewModel.SelectedReportType = ReportTypes.PublishersFieldServiceSummary;
                // Start and end are the same month, so the summary covers exactly the chosen
                // month.
                SaveAndPrintViewModel.SelectedStartMonth = SaveAndPrintViewModel.SelectedEndMonth = QuickStepSelectedMonth;
                SaveAndPrintViewModel.IncludeAverages = false;
                SaveAndPrintViewModel.SeparateByGroup = true;
                SaveAndPrintViewModel.SendIndividually = true;

                // Search text and both filters are cleared first so PersonsAssignFilteredBySearch
                // reflects the reset filters. Every person in it is then marked selected, and
                // those selections persist after the step.
                JWSchedulerDataObject.PersonSearchText = "";
                JWSchedulerDataObject.SelectedAssignFilter = 0;
                JWSchedulerDataObject.SelectedFilter = 0;

                foreach (var person in JWSchedulerDataObject.PersonsAssignFilteredBySearch)
                {
                    person.IsSelected = true;
                }

                QuickStepLoadEmailTemplate(100064);

                // EveryoneInReport is passed here, unlike steps that pass Everyone after setting
                // SelectedFilter.
                await Task.Run(() =>
                {
                    SaveAndPrintViewModel.EmailExecute(EmailSpecialFilterTypes.EveryoneInReport);
                });
            }
        }

        public ICommand QuickStepSendCongregationFieldServiceSummaryToAllElders
        {
            get
            {
                return new RelayCommand(QuickStepSendCongregationFieldServiceSummaryToAllEldersExecute);
            }
        }
        private async void QuickStepSendCongregationFieldServiceSummaryToAllEldersExecute()
        {
            // Uses the same completed-month window and preselection as the group summary step
            // above.
            QuickStepOption = QuickStepOptions.Month;
            QuickStepMonthsList.Clear();
            var month = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1).AddMonths(-1);
            while (month >= new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1).AddMonths(-6))
            {
                QuickStepMonthsList.Add(new Month() { Date = month, Number = month.Month, Name = month.Date.ToString("MMMM yyyy", JWSchedulerDataObject.CongregationLanguageCultureInfo) });
                month = month.AddMonths(-1);
            }

            QuickStepSelectedMonth = QuickStepMonthsList.First();

            var view = new QuickStepOptionsView() { Owner = Application.Current.MainWindow, DataContext = this };
            if (view.ShowDialog() == true)
            {
                IsProcessingQuickStep = true;
                SaveAndPrintViewModel.SelectedFileFormatIndex = (int)ReportFileFormats.PDF;
                SaveAndPrintViewModel.SelectedReportType = ReportTypes.CongregationFieldServiceSummary;
                SaveAndPrintViewModel.SelectedMonth = QuickStepSelectedMonth;
                // Graphs are turned on for this report; other options set by earlier quick steps
                // on the shared view model are left as they were.
                SaveAndPrintViewModel.IncludeGraphs = true;

                QuickStepLoadEmailTemplate(100065);

                // The filter is set after the template is loaded and right before sending.
                JWSchedulerDataObject.SelectedFilter = 8;

                await Task.Run(() =>
                {
                    SaveAndPrintViewModel.EmailExecute(EmailSpecialFilterTypes.Everyone);
                });
            }
        }

        public ICommand QuickStepSendGroupEmergencyContactListToGroupOverseers
        {
            get
            {
                return new RelayCommand(QuickStepSendGroupEmergencyContactListToGroupOverseersExecute);
            }
        }
        /// <summary>
        /// No dialog or month is involved; the list is configured and emailed as soon as the
        /// command runs.
        /// </summary>
        private async void QuickStepSendGroupEmergencyContactListToGroupOverseersExecute()
        {
            IsProcessingQuickStep = true;
            SaveAndPrintViewModel.SelectedFileFormatIndex = (int)ReportFileFormats.PDF;
            SaveAndPrintViewModel.SelectedReportType = ReportTypes.EmergencyContactList;
            SaveAndPrintViewModel.GroupByFamily = true;
            SaveAndPrintViewModel.SeparateByGroup = true;
            SaveAndPrintViewModel.SendIndividually = true;

            JWSchedulerDataObject.PersonSearchText = "";
            JWSchedulerDataObject.SelectedAssignFilter = 0;
            JWSchedulerDataObject.SelectedFilter = 0;

            foreach (var person in JWSchedulerDataObject.PersonsAssignFilteredBySearch)
            {
                person.IsSelected = true;
            }

            QuickStepLoadEmailTemplate(100080);

            await Task.Run(() =>
            {
                SaveAndPrintViewModel.EmailExecute(EmailSpecialFilterTypes.EveryoneInReport);
            });
        }

        public ICommand QuickStepSendCongregationEmergencyContactListToAllElders
        {
            get
            {
                return new RelayCommand(QuickStepSendCongregationEmergencyContactListToAllEldersExecute);
            }
        }
        private async void QuickStepSendCongregationEmergencyContactListToAllEldersExecute()
        {
            // The dialog shows only the condensed-or-full choice, which it writes back to
            // QuickStepEmergencyContactListCondensed.
            QuickStepOption = QuickStepOptions.EmergencyContactListCondensed;

            var view = new QuickStepOptionsView() { Owner = Application.Current.MainWindow, DataContext = this };
            if (view.ShowDialog() == true)
            {
                IsProcessingQuickStep = true;
                SaveAndPrintViewModel.SelectedFileFormatIndex = (int)ReportFileFormats.PDF;

                // Only the full list branch sets SendIndividually; the condensed branch keeps
                // whatever value an earlier quick step left on the shared view model.
                if (QuickStepEmergencyContactListCondensed)
                {
                    SaveAndPrintViewModel.SelectedReportType = ReportTypes.EmergencyContactListCondensed;
                }
                else
                {
                    SaveAndPrintViewModel.SelectedReportType = ReportTypes.EmergencyContactList;
                    SaveAndPrintViewModel.SendIndividually = true;
                }


                SaveAndPrintViewModel.GroupByFamily = true;
                SaveAndPrintViewModel.SeparateByGroup = true;

                JWSchedulerDataObject.PersonSearchText = "";
                JWSchedulerDataObject.SelectedAssignFilter = 0;
                // The filters are reset to 0 so every person in the unfiltered list is selected
                // below. SelectedFilter is then changed to 8 before sending, so the selection and
                // the send use different filter values.
                JWSchedulerDataObject.SelectedFilter = 0;

                foreach (var person in JWSchedulerDataObject.PersonsAssignFilteredBySearch)
                {
                    person.IsSelected = true;
                }

                QuickStepLoadEmailTemplate(100081);

                JWSchedulerDataObject.SelectedFilter = 8;

                await Task.Run(() =>
                {
                    SaveAndPrintViewModel.EmailExecute(EmailSpecialFilterTypes.Everyone);
                });
            }
        }

        public ICommand QuickStepSendMissingReportsListToGroupOverseers
        {
            get
            {
                return new RelayCommand(QuickStepSendMissingReportsListToGroupOverseersExecute);
            }
        }
        private async void QuickStepSendMissingReportsListToGroupOverseersExecute()
        {
            // Same completed-month window as the field service summary steps: one to six months
            // back, newest first.
            QuickStepOption = QuickStepOptions.Month;
            QuickStepMonthsList.Clear();
            var month = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1).AddMonths(-1);
            while (month >= new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1).AddMonths(-6))
            {
                QuickStepMonthsList.Add(new Month() { Date = month, Number = month.Month, Name = month.Date.ToString("MMMM yyyy", JWSchedulerDataObject.CongregationLanguageCultureInfo) });
                month = month.AddMonths(-1);
            }

            QuickStepSelectedMonth = QuickStepMonthsList.First();

            var view = new QuickStepOptionsView() { Owner = Application.Current.MainWindow, DataContext = this };
            if (view.ShowDialog() == true)
            {
                IsProcessingQuickStep = true;
                SaveAndPrintViewModel.SelectedFileFormatIndex = (int)ReportFileFormats.PDF;
                SaveAndPrintViewModel.SelectedReportType = ReportTypes.MissingReports;
                SaveAndPrintViewModel.SelectedMonth = QuickStepSelectedMonth;
                SaveAndPrintViewModel.SendIndividually = true;

                QuickStepLoadEmailTemplate(100060);

                // The filter is set after the template is loaded and before the background send
                // starts.
                JWSchedulerDataObject.SelectedFilter = 18;

                await Task.Run(() =>
                {
                    SaveAndPrintViewModel.EmailExecute(EmailSpecialFilterTypes.Everyone);
                });
            }
        }

        public ICommand QuickStepSendFieldServiceCollectionToGroupOverseers
        {
            get
            {
                return new RelayCommand(QuickStepSendFieldServiceCollectionToGroupOverseersExecute);
            }
        }
        private async void QuickStepSendFieldServiceCollectionToGroupOverseersExecute()
        {
            QuickStepOption = QuickStepOptions.FieldServiceReportCollection;
            QuickStepMonthsList.Clear();
            // This window includes the current month, giving seven entries, from the current month
            // back to six months ago.
            var month = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
            while (month >= new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1).AddMonths(-6))
            {
                QuickStepMonthsList.Add(new Month() { Date = month, Number = month.Month, Name = month.Date.ToString("MMMM yyyy", JWSchedulerDataObject.CongregationLanguageCultureInfo) });
                month = month.AddMonths(-1);
            }

            // The loop always adds seven entries, so this check passes and the current month, the
            // first entry, is selected.
            if (QuickStepMonthsList.Count > 1)
            {
                QuickStepSelectedMonth = QuickStepMonthsList.FirstOrDefault();
            }

            var view = new QuickStepOptionsView() { Owner = Application.Current.MainWindow, DataContext = this };
            if (view.ShowDialog() == true)
            {
                IsProcessingQuickStep = true;
                // The file format comes from the user's choice in the dialog instead of being
                // fixed to PDF.
                SaveAndPrintViewModel.SelectedFileFormatIndex = (int)QuickStepSelectedReportFileFormat;
                SaveAndPrintViewModel.SelectedReportType = ReportTypes.GroupFieldServiceReportsCollection;
                SaveAndPrintViewModel.SelectedMonth = QuickStepSelectedMonth;
                SaveAndPrintViewModel.SendIndividually = true;

                QuickStepLoadEmailTemplate(100062);

                await Task.Run(() =>
                {
                    SaveAndPrintViewModel.EmailExecute(EmailSpecialFilterTypes.EveryoneInReport);
                });
            }
        }

        public ICommand QuickStepCreateServiceOverseerVisitEvent
        {
            get
            {
                return new RelayCommand(QuickStepCreateServiceOverseerVisitEventExecute);
            }
        }
        private void QuickStepCreateServiceOverseerVisitEventExecute()
        {
            // Builds the event with the next free event ID and the localized name. The group ID is
            // the first field service group's ID, or the default value of the ID type when no
            // groups exist.
            CongregationEvent congregationEvent = new CongregationEvent() { ID = JWSchedulerDataObject.CongregationEventsNextID(), Type = EventTypes.Other, Name = JWSchedulerDataObject.CongregationLanguageUI.ServiceOverseerVisit, FieldServiceGroupID = JWSchedulerDataObject.FieldServiceGroupsList.Select(x => x.ID).FirstOrDefault()};

            JWSchedulerDataObject.AddUpdateCongregationEvent(congregationEvent, false);

            // The new event is selected before navigating so the events view opens on it.
            CongregationEventsViewModel.SelectedCongregationEvent = congregationEvent;
            SelectCongregationEventsViewExecute();
        }

        public ICommand QuickStepSendChairmanOutlinesToChairmen
        {
            get
            {
                return new RelayCommand(QuickStepSendChairmanOutlinesToChairmenExecute);
            }
        }
        private async void QuickStepSendChairmanOutlinesToChairmenExecute()
        {


            // Same week-based flow and month window as the weekly overview step: four months ahead
            // to one month back, preselecting the newest month with an assignment dated on its
            // first day.
            QuickStepOption = QuickStepOptions.Weeks;
            QuickStepMonthsList.Clear();
            var month = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1).AddMonths(4);
            while (month >= new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1).AddMonths(-1))
            {
                QuickStepMonthsList.Add(new Month() { Date = month, Number = month.Month, Name = month.Date.ToString("MMMM yyyy", JWSchedulerDataObject.CongregationLanguageCultureInfo) });
                month = month.AddMonths(-1);
            }

            QuickStepSelectedMonth = QuickStepMonthsList.Where(x => JWSchedulerDataObject.AssignmentsList.Any(y => y.Date.Date == x.Date)).FirstOrDefault();


            var view = new QuickStepOptionsView() { Owner = Application.Current.MainWindow, DataContext = this };
            if (view.ShowDialog() == true)
            {
                // Returns before any processing state is set if no week was picked.
                if (QuickStepWeeks.Count(x => x.IsSelected) == 0) { return; }
                IsProcessingQuickStep = true;
                SaveAndPrintViewModel.SelectedFileFormatIndex = (int)ReportFileFormats.PDF;
                SaveAndPrintViewModel.SelectedReportType = ReportTypes.ChairmanOutline;
                SaveAndPrintViewModel.SelectedMonth = QuickStepSelectedMonth;

                SaveAndPrintViewModel.Weeks.Clear();
                foreach (var week in QuickStepWeeks)
                {
                    SaveAndPrintViewModel.Weeks.Add(week);
                }

                SaveAndPrintViewModel.SendIndividually = true;
                // Existing emails are cleared before the template is loaded; this is the only
                // quick step in this file that does so before sending.
                EmailViewModel.ClearExistingEmails();

                QuickStepLoadEmailTemplate(100055);

                await Task.Run(() =>
                {
                    SaveAndPrintViewModel.EmailExecute(EmailSpecialFilterTypes.EveryoneInReport);
                });
            }
        }

        public ICommand QuickStepSendAssignmentSlipsToStudents
        {
            get
            {
                return new RelayCommand(QuickStepSendAssignmentSlipsToStudentsExecute);
            }
        }
        private async void QuickStepSendAssignmentSlipsToStudentsExecute()
        {


            // Uses the assignment-slip variant of the options dialog with the same six-month
            // window and preselection as the weekly steps.
            QuickStepOption = QuickStepOptions.AssignmentSlips;
            QuickStepMonthsList.Clear();
            var month = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1).AddMonths(4);
            while (month >= new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1).AddMonths(-1))
            {
                QuickStepMonthsList.Add(new Month() { Date = month, Number = month.Month, Name = month.Date.ToString("MMMM yyyy", JWSchedulerDataObject.CongregationLanguageCultureInfo) });
                month = month.AddMonths(-1);
            }

            QuickStepSelectedMonth = QuickStepMonthsList.Where(x => JWSchedulerDataObject.AssignmentsList.Any(y => y.Date.Date == x.Date)).FirstOrDefault();


            var view = new QuickStepOptionsView() { Owner = Application.Current.MainWindow, DataContext = this };
            if (view.ShowDialog() == true)
            {
                // As in the other week-based steps, nothing is sent when no week is selected.
                if (QuickStepWeeks.Count(x => x.IsSelected) == 0) { return; }
                IsProcessingQuickStep = true;
                SaveAndPrintViewModel.SelectedFileFormatIndex = (int)ReportFileFormats.PDF;
                SaveAndPrintViewModel.SelectedReportType = ReportTypes.AssignmentSlips;
                SaveAndPrintViewModel.SelectedMonth = QuickStepSelectedMonth;

                SaveAndPrintViewModel.Weeks.Clear();
                foreach (var week in QuickStepWeeks)
                {
                    SaveAndPrintViewModel.Weeks.Add(week);
                }

                SaveAndPrintViewModel.SendIndividually = true;

                // The slip template is found by exact name match; if no template has that name,
                // SelectedTemplate becomes null.
                SaveAndPrintViewModel.SelectedTemplate = JWSchedulerDataObject.Templates.Where(x => x.Name == "S-89 (1 per page)").FirstOrDefault();

                // The email template is loaded after the slip template is chosen and before the
                // background send.
                QuickStepLoadEmailTemplate(100054);

                await Task.Run(() =>
                {
                    SaveAndPrintViewModel.EmailExecute(EmailSpecialFilterTypes.EveryoneInReport);
                });
            }
        }

        /// <summary>
        /// Each read of this property builds a new RelayCommand bound to the school worksheets
        /// execute method.
        /// </summary>
        public ICommand QuickStepSendSchoolWorksheetsToChairmenAndAuxiliaryCounselors
        {
            get
            {
                return new RelayCommand(QuickStepSendSchoolWorksheetsToChairmenAndAuxiliaryCounselorsExecute);
            }
        }
    }
}
