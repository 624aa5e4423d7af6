/*
 * Shows, imports and exports the publisher field service reports for one month, following the
 * month chosen on a parent report view model through its PropertyChanged event. Any change to the
 * month, the group index, the filter index or the include-inactive flag rebuilds PublishersReports
 * from the shared reports and people lists, sorted by reversed full name. Import reads CSV rows,
 * matches each to a person by name and overwrites that person's existing report for the month,
 * then offers to save and open a text log. Export writes the displayed list to a CSV file. Both
 * commands need edit access, which depends on the user's group and the selected group.
 */
using CsvHelper;
using JW_Scheduler.DataConnection;
using JW_Scheduler.Models;
using static JW_Scheduler.UI_Objects.Enums;
using JW_Scheduler.Views.OtherViews;
using MicroMvvm;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace JW_Scheduler.ViewModels
{
    internal class CongregationFieldServiceReportPublishersViewModel : ObservableObject
    {
        /// <summary>
        /// Holds the delegate that the constructor subscribes to the parent's PropertyChanged, so
        /// the same instance is kept for the object's lifetime.
        /// </summary>
        private readonly PropertyChangedEventHandler _selectedCongregationFieldServiceReportChangedEventHandler;
        private readonly CongregationFieldServiceReportViewModel _congregationFieldServiceReportViewModel;
        private CongregationFieldServiceReport _selectedCongregationFieldServiceReport;
        private List<PublisherReport> _publishersReports;
        private int _selectedFieldServiceGroupIndex;
        private int _selectedFilterIndex;
        private bool _includeInactive;
        /// <summary>
        /// Group index, filter index and the inactive flag start at their defaults (0, 0, false),
        /// so the first list is built with those settings.
        /// </summary>
        public CongregationFieldServiceReportPublishersViewModel(JWSchedulerDataObject jwSchedulerDataObject, CongregationFieldServiceReportViewModel congregationFieldServiceReportViewModel)
        {
            JWSchedulerDataObject = jwSchedulerDataObject;
            _congregationFieldServiceReportViewModel = congregationFieldServiceReportViewModel;
            _selectedCongregationFieldServiceReportChangedEventHandler = new PropertyChangedEventHandler(CongregationFieldServiceReportChanged);
            congregationFieldServiceReportViewModel.PropertyChanged += _selectedCongregationFieldServiceReportChangedEventHandler;
            // The parent opens on a month before this handler is attached, so that month is taken over here.
            SelectedCongregationFieldServiceReport = congregationFieldServiceReportViewModel.SelectedCongregationFieldServiceReport;
        }
        public JWSchedulerDataObject JWSchedulerDataObject { get; }
        /// <summary>
        /// The list is rebuilt only when a different report instance is set; setting the same
        /// reference again does nothing.
        /// </summary>
        public CongregationFieldServiceReport SelectedCongregationFieldServiceReport { get => _selectedCongregationFieldServiceReport; set { if (_selectedCongregationFieldServiceReport != value) { _selectedCongregationFieldServiceReport = value; RaisePropertyChanged(nameof(SelectedCongregationFieldServiceReport)); CreatePublisherReportsList(); } } }
        public List<PublisherReport> PublishersReports { get => _publishersReports; set { if (_publishersReports != value) { _publishersReports = value; RaisePropertyChanged(nameof(PublishersReports)); } } }
        /// <summary>
        /// Gives the month name followed by the four-digit year, formatted in the program's
        /// culture, or an empty string while no month is selected.
        /// </summary>
        public string SelectedMonthName { get { if (SelectedCongregationFieldServiceReport == null) return ""; else return SelectedCongregationFieldServiceReport.Date.ToString("MMMM yyyy", JWSchedulerDataObject.ProgramLanguageCultureInfo); } }
        /// <summary>
        /// Raises SelectedFieldServiceGroup as well, because that property is derived from the
        /// index and has no field of its own.
        /// </summary>
        public int SelectedFieldServiceGroupIndex { get => _selectedFieldServiceGroupIndex; set { if (_selectedFieldServiceGroupIndex != value) { _selectedFieldServiceGroupIndex = value; RaisePropertyChanged(nameof(SelectedFieldServiceGroupIndex)); RaisePropertyChanged(nameof(SelectedFieldServiceGroup)); CreatePublisherReportsList(); } } }
        /// <summary>
        /// ElementAtOrDefault returns null for an out-of-range index, including -1 when nothing is
        /// selected. In that case a group with ID 0 is returned instead of null, and ID -1 is the
        /// value the filters treat as all groups.
        /// </summary>
        public FieldServiceGroup SelectedFieldServiceGroup { get { if (JWSchedulerDataObject.FieldServiceGroupsListWithAll.ElementAtOrDefault(_selectedFieldServiceGroupIndex) != null) return JWSchedulerDataObject.FieldServiceGroupsListWithAll[_selectedFieldServiceGroupIndex]; else return new FieldServiceGroup { ID = 0 }; } }
        public int SelectedFilterIndex { get => _selectedFilterIndex; set { if (_selectedFilterIndex != value) { _selectedFilterIndex = value; RaisePropertyChanged(nameof(SelectedFilterIndex)); CreatePublisherReportsList(); } } }
        public bool IncludeInactive { get => _includeInactive; set { if (_includeInactive != value) { _includeInactive = value; RaisePropertyChanged(nameof(IncludeInactive)); CreatePublisherReportsList(); } } }
        /// <summary>
        /// A new command object is created on every read of the property.
        /// </summary>
        public ICommand ImportFieldService => new RelayCommand(ImportFieldServiceExecute, CanImportFieldServiceExecute);
        /// <summary>
        /// Import needs a selected month, a ProgramStatus other than its default value, and Edit
        /// access for the selected group.
        /// </summary>
        private bool CanImportFieldServiceExecute() =>
            SelectedCongregationFieldServiceReport != null &&
            JWSchedulerDataObject.ProgramStatus != default &&
            CongregationPublisherRecordsUserAccessConvertor() == ViewAccessTypes.Edit;
        private void ImportFieldServiceExecute()
        {
            #region Confirmation User
            // Nothing is read unless the user confirms the overwrite question and then picks a
            // file.
            if (new CustomQuestionBigView(JWSchedulerDataObject.ProgramUI.ImportDataWillOverwriteExisting, JWSchedulerDataObject.ProgramUI.AreYouSure) { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog() == true)
            {
                OpenFileDialog openFileDialog = new OpenFileDialog { Filter = "CSV (.csv)|*.csv" };
                if (openFileDialog.ShowDialog() == true)
                {
                    // The importer's error text goes into the log as it is; rows it did return are
                    // still processed.
                    string fileError = "";
                    string programLog = JWSchedulerDataObject.ProgramUI.ImportOrExportFieldService + " (Import)" + Environment.NewLine;

                    #region Import & Data Manipulation
                    // This empty list is replaced right away by the tuple returned from the
                    // importer.
                    List<PublisherRecordCSV> publishersRecordsCSV = [];

                    (fileError, publishersRecordsCSV) = DataImporterCSV.ImportFieldServiceFromCSV(openFileDialog.FileName);

                    programLog += fileError + Environment.NewLine;
                    programLog += "Found Publisher Records: " + publishersRecordsCSV.Count + Environment.NewLine;

                    foreach (PublisherRecordCSV publisherRecordCSV in publishersRecordsCSV)
                    {
                        programLog += " - Importing Publisher Record: " + publisherRecordCSV.FirstName + " " + publisherRecordCSV.LastName + " " + publisherRecordCSV.Name + Environment.NewLine;

                        Person? person = null;
                        
                        // First and last name, when both are given, are compared trimmed and
                        // case-insensitively. Otherwise the single Name column is compared with
                        // "First Last". FirstOrDefault takes the first match, so of two people
                        // with the same name only the first is updated. A row with no usable name
                        // leaves person null and is logged as not found.
                        if (!string.IsNullOrWhiteSpace(publisherRecordCSV.FirstName) && !string.IsNullOrWhiteSpace(publisherRecordCSV.LastName))
                            person = JWSchedulerDataObject.PersonsListHere.FirstOrDefault(x => x.FirstName.Trim().ToUpper() == publisherRecordCSV.FirstName.Trim().ToUpper() && x.LastName.Trim().ToUpper() == publisherRecordCSV.LastName.Trim().ToUpper());
                        else if (!string.IsNullOrWhiteSpace(publisherRecordCSV.Name))
                            person = JWSchedulerDataObject.PersonsListHere.FirstOrDefault(x => (x.FirstName + " " + x.LastName).Trim().ToUpper() == publisherRecordCSV.Name.Trim().ToUpper());

                        if (person != null)
                        {
                            // Only an existing report is updated, and no new one is created. Its
                            // Date must equal the selected month's Date exactly, time included,
                            // unlike the calendar-date comparison in CreatePublisherReportsList.
                            var report = JWSchedulerDataObject.PublisherReports.FirstOrDefault(x => x.PersonID == person.PersonID && x.Date == SelectedCongregationFieldServiceReport.Date);

                            // A user group ID of -1 allows every person. Otherwise only people in
                            // the user's own group are updated. Rows skipped here, or with no
                            // report, get no log line beyond the record line above.
                            if (report != null && (JWSchedulerDataObject.UserAccess.PublisherRecordsGroupID == -1 || person.FieldServiceGroupID == JWSchedulerDataObject.UserAccess.PublisherRecordsGroupID))
                            {
                                // Each listed field overwrites the stored value with the CSV
                                // value.
                                report.Placements = publisherRecordCSV.Placements;
                                report.VideoShowings = publisherRecordCSV.Videos;
                                report.Hours = publisherRecordCSV.Hours;
                                report.ReturnVisits = publisherRecordCSV.ReturnVisits;
                                report.BibleStudies = publisherRecordCSV.BibleStudies;
                                report.Credit = publisherRecordCSV.Credit;
                                // AP may be missing in the CSV, and a missing value is stored as
                                // false.
                                report.AP = publisherRecordCSV.AP ?? false;
                                report.Remarks = publisherRecordCSV.Remarks;

                                programLog += "   - Importing Report for " + person.FullName + " on Date: " + SelectedCongregationFieldServiceReport.Date.ToString("yyyy-MM") + Environment.NewLine;
                            }
                        }
                        else
                        {
                            // Reached only when no person matched the name, not when the report or
                            // the group check failed.
                            programLog += "   - Publisher not found in PRILARIX Scheduler!" + Environment.NewLine;
                        }
                    }
                    #endregion

                    // The log is offered whether or not any row was applied.
                    SaveOpenImportLog(programLog, "CSV Field Service");
                }
            }
            #endregion
        }
        public ICommand ExportFieldService => new RelayCommand(ExportFieldServiceExecute, CanExportFieldServiceExecute);
        /// <summary>
        /// Export also needs at least one report in the displayed list.
        /// </summary>
        private bool CanExportFieldServiceExecute() =>
            SelectedCongregationFieldServiceReport != null &&
            PublishersReports != null &&
            PublishersReports.Count > 0 &&
            JWSchedulerDataObject.ProgramStatus != default &&
            CongregationPublisherRecordsUserAccessConvertor() == ViewAccessTypes.Edit;
        private void ExportFieldServiceExecute()
        {
            // The default file name is the month as year-month followed by the localized label for
            // field service reports.
            SaveFileDialog saveFileDialog = new()
            {
                FileName = SelectedCongregationFieldServiceReport.Date.ToString("yyyy-MM") + " " + JWSchedulerDataObject.CongregationLanguageUI.FieldServiceReports,
                DefaultExt = ".csv",
                Filter = "CSV (.csv)|*.csv"
            };
            if (saveFileDialog.ShowDialog() == true)
            {
                List<PublisherRecordCSV> publisherRecordsCSV = [];

                // Rows follow the displayed order. A report whose PersonID is not in
                // PersonsListHere is left out of the file.
                foreach (var publisherReport in PublishersReports)
                {
                    var person = JWSchedulerDataObject.PersonsListHere.FirstOrDefault(x => x.PersonID == publisherReport.PersonID);

                    if (person != null)
                        publisherRecordsCSV.Add(new PublisherRecordCSV
                        {
                            FirstName = person.FirstName,
                            LastName = person.LastName,
                            Name = person.DisplayName,
                            Placements = publisherReport.Placements,
                            Videos = publisherReport.VideoShowings,
                            Hours = publisherReport.Hours,
                            ReturnVisits = publisherReport.ReturnVisits,
                            BibleStudies = publisherReport.BibleStudies,
                            Credit = publisherReport.Credit,
                            AP = publisherReport.AP,
                            Remarks = publisherReport.Remarks
                        });
                }

                // FileMode.Create replaces an existing file. The text is written as UTF-8, and the
                // current culture decides number formatting and CsvHelper's default delimiter. The
                // CsvWriter is disposed before the StreamWriter, which flushes the records to
                // disk.
                using (var writer = new StreamWriter(new FileStream(saveFileDialog.FileName, FileMode.Create), System.Text.Encoding.UTF8))
                using (var csv = new CsvWriter(writer, System.Globalization.CultureInfo.CurrentCulture))
                {
                    csv.WriteRecords(publisherRecordsCSV);
                }

                new CustomMessageInformationSmallView(JWSchedulerDataObject.ProgramUI.ExportSuccessful) { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog();
            }
        }
        /// <summary>
        /// Builds the list in two stages: reports for the month and group, then a join with a
        /// people list chosen by privilege or pioneer filter. When no month is selected, the
        /// previous list stays as it is.
        /// </summary>
        public void CreatePublisherReportsList()
        {
            if (SelectedCongregationFieldServiceReport != null)
            {
                #region Get Filtered List of Reports by Date and Group

                // The four branches are the combinations of MissingReport and IncludeInactive.
                // Each keeps reports whose calendar date matches the month and whose person in
                // PersonsListReportHere is in the selected group. For example, with group ID 3 and
                // IncludeInactive false, only reports of active people in group 3 remain.
                List<PublisherReport>? filteredListHere = null;

                // Missing reports are those whose Hours are still null. Everyone, and any index
                // not handled here, keeps everyone. Group ID -1 means all groups.
                if (SelectedFilterIndex == (int)PublisherReportsFilters.MissingReport && IncludeInactive)
                    filteredListHere = [.. JWSchedulerDataObject.PublisherReports.Where(x =>
                    x.Date.Date == SelectedCongregationFieldServiceReport.Date.Date &&
                    JWSchedulerDataObject.PersonsListReportHere.Where(y => y.FieldServiceGroupID == SelectedFieldServiceGroup.ID || SelectedFieldServiceGroup.ID == -1).Any(z => z.PersonID == x.PersonID) &&
                    x.Hours == null)];
                else if (SelectedFilterIndex == (int)PublisherReportsFilters.MissingReport)
                    filteredListHere = [.. JWSchedulerDataObject.PublisherReports.Where(x =>
                    x.Date.Date == SelectedCongregationFieldServiceReport.Date.Date &&
                    JWSchedulerDataObject.PersonsListReportHere.Where(y => y.Active == true && (y.FieldServiceGroupID == SelectedFieldServiceGroup.ID || SelectedFieldServiceGroup.ID == -1)).Any(z => z.PersonID == x.PersonID) &&
                    x.Hours == null)];
                else if (IncludeInactive)
                    filteredListHere = [.. JWSchedulerDataObject.PublisherReports.Where(x => x.Date.Date == SelectedCongregationFieldServiceReport.Date.Date && JWSchedulerDataObject.PersonsListReportHere.Where(y => y.FieldServiceGroupID == SelectedFieldServiceGroup.ID || SelectedFieldServiceGroup.ID == -1).Any(y => y.PersonID == x.PersonID))];
                else
                    filteredListHere = [.. JWSchedulerDataObject.PublisherReports.Where(x => x.Date.Date == SelectedCongregationFieldServiceReport.Date.Date && JWSchedulerDataObject.PersonsListReportHere.Where(y => y.Active == true && (y.FieldServiceGroupID == SelectedFieldServiceGroup.ID || SelectedFieldServiceGroup.ID == -1)).Any(y => y.PersonID == x.PersonID))];

                #endregion

                #region Filter on Privilege

                // The second stage narrows the people rather than the reports. The join below then
                // drops reports whose person fails the filter, and any index not handled here
                // keeps everyone.
                IEnumerable<Person> personFilteredList = JWSchedulerDataObject.PersonsListReportHere;

                if (SelectedFilterIndex == (int)PublisherReportsFilters.Elders)
                    personFilteredList = JWSchedulerDataObject.PersonsListReportHere.Where(x => x.Privilege == Privilege.E);
                else if (SelectedFilterIndex == (int)PublisherReportsFilters.MinisterialServants)
                    personFilteredList = JWSchedulerDataObject.PersonsListReportHere.Where(x => x.Privilege == Privilege.MS);
                else if (SelectedFilterIndex == (int)PublisherReportsFilters.Publishers)
                    personFilteredList = JWSchedulerDataObject.PersonsListReportHere.Where(x => x.Privilege == Privilege.PUB);
                else if (SelectedFilterIndex == (int)PublisherReportsFilters.UnbaptisedPublishers)
                    personFilteredList = JWSchedulerDataObject.PersonsListReportHere.Where(x => x.Privilege == Privilege.UBP);
                else if (SelectedFilterIndex == (int)PublisherReportsFilters.SpecialPioneers)
                    personFilteredList = JWSchedulerDataObject.PersonsListReportHere.Where(x => x.PioneerStatus == PioneerStatusTypes.SpecialPioneer);
                else if (SelectedFilterIndex == (int)PublisherReportsFilters.RegularPioneers)
                    personFilteredList = JWSchedulerDataObject.PersonsListReportHere.Where(x => x.PioneerStatus == PioneerStatusTypes.RegularPioneer);
                else if (SelectedFilterIndex == (int)PublisherReportsFilters.AuxiliaryPioneers)
                {
                    // Auxiliary pioneers include people with that pioneer status and anyone whose
                    // report for the month has AP set. A person marked AP only for this month is
                    // therefore listed. The early return skips the general assignment below.
                    personFilteredList = JWSchedulerDataObject.PersonsListReportHere;
                    PublishersReports =
                           [.. (from report in filteredListHere
                                join person in personFilteredList on report.PersonID equals person.PersonID
                                select new { report, person })
                               .Where(a => (a.person.PioneerStatus == PioneerStatusTypes.AuxiliaryPioneer || a.report.AP))
                               .OrderBy(a => a.person.FullNameReverse)
                               .Select(a => a.report)];

                    return;
                }

                #endregion

                // This is an inner join on PersonID, so a report with no person in the list is
                // dropped, and a person listed twice would repeat the row. A new list instance is
                // assigned on every call, so PropertyChanged is always raised.
                PublishersReports =
                       [.. (from report in filteredListHere
                            join person in personFilteredList on report.PersonID equals person.PersonID
                            select new { report, person })
                           .OrderBy(a => a.person.FullNameReverse)
                           .Select(a => a.report)];
            }
        }
        /// <summary>
        /// A user with group ID -1 gets their stored access for every group, and a user whose group
        /// matches the selected one gets it too. For any other group, Edit is lowered to View and
        /// all other access becomes None. Example: a user of group 2 with Edit access who selects
        /// group 5, or all groups (-1), gets View.
        /// </summary>
        private ViewAccessTypes CongregationPublisherRecordsUserAccessConvertor()
        {
            if (SelectedFieldServiceGroup != null)
            {
                if (JWSchedulerDataObject.UserAccess.PublisherRecordsGroupID == -1)
                    return JWSchedulerDataObject.UserAccess.PersonPublisherRecordsAccess;
                else if (JWSchedulerDataObject.UserAccess.PublisherRecordsGroupID == SelectedFieldServiceGroup.ID)
                    return JWSchedulerDataObject.UserAccess.PersonPublisherRecordsAccess;
                else if (JWSchedulerDataObject.UserAccess.PersonPublisherRecordsAccess == ViewAccessTypes.Edit)
                    return ViewAccessTypes.View;
                else
                    return ViewAccessTypes.None;
            }
            else
                return ViewAccessTypes.None;
        }
        /// <summary>
        /// Only changes to the parent's selected report are copied; the parent's other property
        /// notifications are ignored.
        /// </summary>
        private void CongregationFieldServiceReportChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(CongregationFieldServiceReportViewModel.SelectedCongregationFieldServiceReport))
                SelectedCongregationFieldServiceReport = _congregationFieldServiceReportViewModel.SelectedCongregationFieldServiceReport;
        }
        /// <summary>
        /// Shows the completion message through the dispatcher, which runs it synchronously on the
        /// UI thread, then offers a save dialog. Cancelling the save discards the log. The default
        /// name is today's date as year-month-day plus the given label.
        /// </summary>
        private void SaveOpenImportLog(string log, string program)
        {
            Application.Current.Dispatcher.Invoke(new Action(() => {
                new CustomMessageInformationBig(JWSchedulerDataObject.ProgramUI.ImportCompleted, JWSchedulerDataObject.ProgramUI.PleaseSaveImportLog) { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog();
            }));
            SaveFileDialog saveFileDialog = new SaveFileDialog { FileName = DateTime.Now.ToString("yyyy-MM-dd") + " Import Log (" + program + ")", DefaultExt = ".txt", Filter = "TXT (.txt)|*.txt" };
            if (saveFileDialog.ShowDialog() == true)
            {
                File.WriteAllText(saveFileDialog.FileName, log);
                // The saved file is opened only if the user answers yes.
                if (new CustomQuestionBigView(JWSchedulerDataObject.ProgramUI.SavedSuccessfully, JWSchedulerDataObject.ProgramUI.OpenNow) { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog() == true)
                {
                    // The file path itself is started, with an empty verb.
                    Process process = new();
                    process.StartInfo.FileName = saveFileDialog.FileName;
                    process.StartInfo.Verb = "";
                    // Any failure to start the file is caught and reported as a message, so the
                    // import flow ends without an exception.
                    try
                    {
                        process.Start();
                    }
                    catch (Exception)
                    {
                        Application.Current.Dispatcher.Invoke(new Action(() => {
                            new CustomMessageInformationBig(JWSchedulerDataObject.ProgramUI.ComputerCannotOpenFile, "") { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog();
                        }));
                    }
                }
            }
        }
    }
}
