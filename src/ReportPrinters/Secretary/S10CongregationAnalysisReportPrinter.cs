/*
 * Fills a congregation analysis template for one service year and saves it as Word, PDF, XPS or a
 * PNG image. Header labels come from the localized UI strings, and the figures come from the
 * shared data object. These are meeting attendance averages over months that have records, active
 * publishers from the last six monthly reports, inactive and reactivated totals from congregation
 * reports, deaf, blind and territory counts, and two officers' names. After every tag is replaced,
 * any remaining angle-bracket token is stripped before saving.
 */
using JW_Scheduler.Helpers;
using JW_Scheduler.Models;
using static JW_Scheduler.UI_Objects.Enums;
using JW_Scheduler.Views.OtherViews;
using Spire.Doc;
using Spire.Doc.Documents;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;

namespace JW_Scheduler.ReportPrinters.Secretary
{
    internal class S10CongregationAnalysisReportPrinter
    {
        private readonly JWSchedulerDataObject JWSchedulerDataObject;
        public S10CongregationAnalysisReportPrinter(JWSchedulerDataObject jwSchedulerDataObject)
        {
            JWSchedulerDataObject = jwSchedulerDataObject;
        }
        /// <summary>
        /// year.Number is the year the service year ends in, which runs from September of
        /// year.Number − 1 through August of year.Number. Returns false after showing an error
        /// dialog when filling or saving fails.
        /// </summary>
        public bool SaveSchedule(Year year, string templateFilePath, string outputFile, ReportFileFormats fileFormat)
        {
            // Loading happens outside the try, so a missing or unreadable template throws to the
            // caller instead of raising the dialog.
            var document = new Document();
            document.LoadFromFile(templateFilePath);

            try
            {
                document.Replace("<REPORT_NAME>", JWSchedulerDataObject.CongregationLanguageUI.CongregationAnalysisReport, true, true);
                document.Replace("<DATE>", year.Number.ToString(), true, true);
                document.Replace("<PRINTED_DATE>", DateTime.Now.ToString(JWSchedulerDataObject.Settings.ShortDateFormat), true, true);
                document.Replace("<CONGREGATION_NAME>", JWSchedulerDataObject.CongregationLanguageUI.CongregationName, true, true);
                document.Replace("<CONGREGATION_NUMBER>", JWSchedulerDataObject.CongregationLanguageUI.CongregationNumber, true, true);
                document.Replace("<AVERAGE_MEETING_ATTENDANCE>", JWSchedulerDataObject.CongregationLanguageUI.AverageMeetingAttendance, true, true);
                document.Replace("<WEEKEND_MEETING>", JWSchedulerDataObject.CongregationLanguageUI.WeekendMeeting, true, true);
                document.Replace("<MIDWEEK_MEETING>", JWSchedulerDataObject.CongregationLanguageUI.MidweekMeeting, true, true);
                document.Replace("<ACTIVE_PUBLISHERS>", JWSchedulerDataObject.CongregationLanguageUI.ActivePublishers, true, true);
                document.Replace("<INACTIVE_PUBLISHERS>", JWSchedulerDataObject.CongregationLanguageUI.InactivePublishers, true, true);
                document.Replace("<REACTIVATED_PUBLISHERS>", JWSchedulerDataObject.CongregationLanguageUI.ReactivatedPublishers, true, true);
                document.Replace("<DEAF_PUBLISHERS>", JWSchedulerDataObject.CongregationLanguageUI.DeafPublishers, true, true);
                document.Replace("<BLIND_PUBLISHERS>", JWSchedulerDataObject.CongregationLanguageUI.BlindPublishers, true, true);
                document.Replace("<TOTAL_NUMBER_OF_TERRITORIES>", JWSchedulerDataObject.CongregationLanguageUI.TotalNumberOfTerritories, true, true);
                document.Replace("<TERRITORIES_NOT_WORKED_IN_LAST_SERVICE_YEAR>", JWSchedulerDataObject.CongregationLanguageUI.TerritoriesNotWorkedDuringPastServiceYear, true, true);
                document.Replace("<COBE>", JWSchedulerDataObject.CongregationLanguageUI.CoordinatorOfTheBodyOfElders, true, true);
                document.Replace("<SECRETARY>", JWSchedulerDataObject.CongregationLanguageUI.Secretary, true, true);

                document.Replace("<CONGREGATION_NAME_TEXT>", JWSchedulerDataObject.Congregation.Name, true, true);
                document.Replace("<CONGREGATION_NUMBER_TEXT>", JWSchedulerDataObject.Congregation.Number, true, true);

                // WeekendAverage sums AverageMidweek and MidweekAverage sums AverageWeekend; the
                // two Replace calls below swap them back, so each text tag gets the figure of its
                // own meeting.
                double WeekendAverage = 0;
                double MidweekAverage = 0;
                int MinistryMonths = 0;

                // Months 9 to 12 belong to the calendar year before year.Number and months 1 to 8
                // to year.Number itself; with year.Number = N, i = 10 reads October of N − 1 and i
                // = 2 reads February of N.
                for (int i = 1; i <= 12; i++)
                {
                    List<MeetingAttendanceRecord> data;
                    // Only records dated exactly on the first of the month are matched.
                    if (i >= 9)
                        data = JWSchedulerDataObject.MeetingAttendanceRecords.Where(x => x.Date.Date == new DateTime(year.Number - 1, i, 1).Date).ToList();
                    else
                        data = JWSchedulerDataObject.MeetingAttendanceRecords.Where(x => x.Date.Date == new DateTime(year.Number, i, 1).Date).ToList();

                    foreach (var item in data)
                    {
                        // A null average adds 0, yet the month still counts toward MinistryMonths.
                        WeekendAverage += item.AverageMidweek ?? 0;
                        MidweekAverage += item.AverageWeekend ?? 0;
                    }

                    // Months without records are left out of the divisor, so 10 recorded months
                    // averaging 50 give 500 / 10 = 50 rather than 500 / 12.
                    if (data.Count > 0)
                        MinistryMonths++;
                }

                // If no month has records, both sums and MinistryMonths are 0, so 0 / 0 yields NaN
                // and the tag shows the NaN symbol instead of throwing; results round to whole
                // numbers.
                document.Replace("<WEEKEND_MEETING_TEXT>", ((MidweekAverage / MinistryMonths).ToString("0")), true, true);
                document.Replace("<MIDWEEK_MEETING_TEXT>", ((WeekendAverage / MinistryMonths).ToString("0")), true, true);

                // A publisher counts as active if not disfellowshipped, with a privilege other
                // than No, and with at least one report showing positive hours dated the first of
                // a month from March to August of year.Number, the last six months of the service
                // year.
                var ActivePublishers = JWSchedulerDataObject.PersonsListReportHere.Where(x => !x.Disfellowshipped &&
                                                                                              x.Privilege != Privilege.No &&
                                                                                              JWSchedulerDataObject.PublisherReports.Any(z => z.PersonID == x.PersonID &&
                                                                                                                                              ((z.Date.Date == new DateTime(year.Number, 8, 1).Date && z.Hours != null && z.Hours > 0) ||
                                                                                                                                              (z.Date.Date == new DateTime(year.Number, 7, 1).Date && z.Hours != null && z.Hours > 0) ||
                                                                                                                                              (z.Date.Date == new DateTime(year.Number, 6, 1).Date && z.Hours != null && z.Hours > 0) ||
                                                                                                                                              (z.Date.Date == new DateTime(year.Number, 5, 1).Date && z.Hours != null && z.Hours > 0) ||
                                                                                                                                              (z.Date.Date == new DateTime(year.Number, 4, 1).Date && z.Hours != null && z.Hours > 0) ||
                                                                                                                                              (z.Date.Date == new DateTime(year.Number, 3, 1).Date && z.Hours != null && z.Hours > 0)))).ToList();

                document.Replace("<ACTIVE_PUBLISHERS_TEXT>", ActivePublishers.Count().ToString(), true, true);


                int inactivePublishers = 0;
                // Sums the monthly counts dated from September 1 of the previous year up to, but
                // not including, September 1 of year.Number; the reactivated loop uses the same
                // window.
                foreach (var item in JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date >= new DateTime(year.Number - 1, 9, 1).Date && x.Date.Date < new DateTime(year.Number, 9, 1).Date))
                    inactivePublishers += item.NewInactivePublishersCount;

                document.Replace("<INACTIVE_PUBLISHERS_TEXT>", inactivePublishers.ToString(), true, true);

                int reactivatedPublishers = 0;
                foreach (var item in JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Date.Date >= new DateTime(year.Number - 1, 9, 1).Date && x.Date.Date < new DateTime(year.Number, 9, 1).Date))
                    reactivatedPublishers += item.ReactivatedPublishersCount;

                document.Replace("<REACTIVATED_PUBLISHERS_TEXT>", reactivatedPublishers.ToString(), true, true);

                // Deaf and blind counts use the same person filter as active publishers but have
                // no date or report condition.
                document.Replace("<DEAF_PUBLISHERS_TEXT>", JWSchedulerDataObject.PersonsListReportHere.Where(x => !x.Disfellowshipped && x.Privilege != Privilege.No && x.Deaf).Count().ToString(), true, true);
                document.Replace("<BLIND_PUBLISHERS_TEXT>", JWSchedulerDataObject.PersonsListReportHere.Where(x => !x.Disfellowshipped && x.Privilege != Privilege.No && x.Blind).Count().ToString(), true, true);
                document.Replace("<TOTAL_NUMBER_OF_TERRITORIES_TEXT>", JWSchedulerDataObject.Territories.Count().ToString(), true, true);
                // This counts territories never completed or whose completion date falls before the
                // start of the service year.
                int NotWorkedTerritories = JWSchedulerDataObject.Territories.Count(x => x.DateCompleted == null || x.DateCompleted.Value.Date < new DateTime(year.Number - 1, 9, 1).Date);
                document.Replace("<TERRITORIES_NOT_WORKED_IN_LAST_SERVICE_YEAR_TEXT>", NotWorkedTerritories.ToString(), true, true);

                // The officers are looked up in PersonsListHere rather than PersonsListReportHere,
                // and a missing match leaves the tag empty.
                var cobe = JWSchedulerDataObject.PersonsListHere.FirstOrDefault(x => x.PersonID == JWSchedulerDataObject.Congregation.COBEPersonID);
                document.Replace("<COBE_TEXT>", cobe != null ? cobe.DisplayName : "", true, true);

                var secretary = JWSchedulerDataObject.PersonsListHere.FirstOrDefault(x => x.PersonID == JWSchedulerDataObject.Congregation.SecretaryPersonID);
                document.Replace("<SECRETARY_TEXT>", secretary != null ? secretary.DisplayName : "", true, true);

                // Lazy matching removes each leftover <...> token on its own; since it runs after
                // all replacements, it also strips any angle-bracket text that came in with the
                // data.
                Regex regex = new Regex("<.*?>");
                document.Replace(regex, "");

                // The Image format renders only page 0 as a metafile and writes it PNG-encoded;
                // any other value saves nothing but still returns true.
                if (fileFormat == ReportFileFormats.Word)
                    document.SaveToFile(outputFile, FileFormat.Docx);
                else if (fileFormat == ReportFileFormats.PDF)
                    document.SaveToFile(outputFile, FileFormat.PDF);
                else if (fileFormat == ReportFileFormats.XPS)
                    document.SaveToFile(outputFile, FileFormat.XPS);
                else if (fileFormat == ReportFileFormats.Image)
                    document.SaveToImages(0, ImageType.Metafile).Save(outputFile, ImageFormat.Png);

                return true;

            }
            catch (System.IO.IOException)
            {
                // An IOException gets the localized file-already-exists message through the
                // dispatcher, so the dialog opens modally on the UI thread.
                Application.Current.Dispatcher.Invoke(new Action(() => { var customMessageBox = new CustomErrorView(JWSchedulerDataObject.ProgramUI.FileAlreadyExistsPleaseClose) { Owner = Application.Current.MainWindow, DataContext = this }; customMessageBox.ShowDialog(); }));
                return false;
            }
            catch (Exception ex)
            {
                // The trace's last frame is SaveSchedule's own, so the reported number is the line
                // here that was running when the exception arose, or 0 without symbols.
                var lineNumber = new StackTrace(ex, true).GetFrame(new StackTrace(ex, true).FrameCount - 1).GetFileLineNumber();
                Application.Current.Dispatcher.Invoke(new Action(() => { var customMessageBox = new CustomErrorLargeView("SaveSchedule() - Line: " + lineNumber + Environment.NewLine + ex.ToString()) { Owner = Application.Current.MainWindow, DataContext = this }; customMessageBox.ShowDialog(); }));
                return false;
            }
        }
    }
}
