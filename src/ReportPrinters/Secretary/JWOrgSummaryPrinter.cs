/*
 * Fills a monthly field service summary template from the congregation's stored report for the
 * selected month. Localised labels, the congregation name and the month heading replace
 * placeholder tokens first. Counts for publishers, auxiliary pioneers and regular pioneers, plus
 * active publishers and average weekend attendance, come from that month's report. The numbers are
 * printed only when a report exists for the month and is marked Submitted; otherwise a dialog is
 * shown and nothing is saved. Saving in one of four formats and the error dialogs on the WPF
 * dispatcher work the same way as in Baptised1YearPrinter, with false returned on any failure.
 */
using JW_Scheduler.Models;
using static JW_Scheduler.UI_Objects.Enums;
using JW_Scheduler.Views.OtherViews;
using Spire.Doc;
using Spire.Doc.Documents;
using System;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

namespace JW_Scheduler.ReportPrinters.Secretary
{
    class JWOrgSummaryPrinter
    {
        /// <summary>
        /// Supplies the labels, settings, congregation and stored service reports, and is read on
        /// every call.
        /// </summary>
        private readonly JWSchedulerDataObject JWSchedulerDataObject;

        public JWOrgSummaryPrinter(JWSchedulerDataObject jwSchedulerDataObject)
        {
            JWSchedulerDataObject = jwSchedulerDataObject;
        }


        /// <summary>
        /// selectedMonth.Date sets both the heading and which stored report is used; true is
        /// returned only after the document is saved.
        /// </summary>
        public bool SaveSchedule(Month selectedMonth, string templateFilePath, string outputFile, ReportFileFormats fileFormat)
        {
            try
            {
                Document doc = new Document();
                doc.LoadFromFile(templateFilePath);

                // The angle brackets make each token unique inside longer tokens, so
                // <ACTIVE_PUBLISHERS> cannot match within <ACTIVE_PUBLISHERS_COUNT> and
                // <PUBLISHERS> cannot match within either of them.
                doc.Replace("<REPORT_NAME>", JWSchedulerDataObject.CongregationLanguageUI.JWOrgSummary, true, true);
                doc.Replace("<CONGREGATION_NAME>", JWSchedulerDataObject.Congregation.Name, true, true);
                // The heading shows the full month name and four-digit year in the congregation's
                // language culture rather than the machine's.
                doc.Replace("<DATE>", selectedMonth.Date.ToString("MMMM yyyy", JWSchedulerDataObject.CongregationLanguageCultureInfo), true, true);

                doc.Replace("<PUBLISHERS>", JWSchedulerDataObject.CongregationLanguageUI.Publishers, true, true);
                doc.Replace("<AUXILIARY_PIONEERS>", JWSchedulerDataObject.CongregationLanguageUI.AuxiliaryPioneers, true, true);
                doc.Replace("<REGULAR_PIONEERS>", JWSchedulerDataObject.CongregationLanguageUI.RegularPioneers, true, true);

                doc.Replace("<NUMBER_REPORTING>", JWSchedulerDataObject.CongregationLanguageUI.NumberReporting, true, true);
                doc.Replace("<PLACEMENTS>", JWSchedulerDataObject.CongregationLanguageUI.Placements, true, true);
                doc.Replace("<VIDEO_SHOWINGS>", JWSchedulerDataObject.CongregationLanguageUI.VideoShowings, true, true);
                doc.Replace("<HOURS>", JWSchedulerDataObject.CongregationLanguageUI.Hours, true, true);
                doc.Replace("<RETURN_VISITS>", JWSchedulerDataObject.CongregationLanguageUI.ReturnVisits, true, true);
                doc.Replace("<BIBLE_STUDIES>", JWSchedulerDataObject.CongregationLanguageUI.BibleStudies, true, true);
                doc.Replace("<ACTIVE_PUBLISHERS>", JWSchedulerDataObject.CongregationLanguageUI.ActivePublishers, true, true);
                doc.Replace("<AVERAGE_WEEKEND_MEETING_ATTENDANCE>", JWSchedulerDataObject.CongregationLanguageUI.AverageWeekendMeetingAttendance, true, true);

                // The print stamp is the localised "printed" label plus the current local time in
                // the user's DateFormat setting.
                doc.Replace("<PRINTED_DATE>", JWSchedulerDataObject.CongregationLanguageUI.Printed + " " + DateTime.Now.ToString(JWSchedulerDataObject.Settings.DateFormat), true, true);

                // Get Field Service Report for the month, if exists
                CongregationFieldServiceReport report = JWSchedulerDataObject.CongregationFieldServiceReports.FirstOrDefault(x => x.Date.Date == selectedMonth.Date.Date);

                // The lookup compares calendar days, so a report matches only if its Date is the
                // same day as selectedMonth.Date, and the first such report is used.
                if (report != null && report.Submitted)
                {
                    // The publisher, auxiliary pioneer and regular pioneer groups each fill six
                    // tokens in the same order: count, placements, video showings, hours, return
                    // visits and Bible studies.
                    doc.Replace("<PUB_NUMBER>", report.PublishersCount.ToString(), true, true);
                    doc.Replace("<PUB_PLACEMENTS>", report.PublishersPlacements.ToString(), true, true);
                    doc.Replace("<PUB_VIDEOS>", report.PublishersVideoShowings.ToString(), true, true);
                    doc.Replace("<PUB_HOURS>", report.PublishersHours.ToString(), true, true);
                    doc.Replace("<PUB_RETURN_VISITS>", report.PublishersReturnVisits.ToString(), true, true);
                    doc.Replace("<PUB_BIBLE_STUDIES>", report.PublishersBibleStudies.ToString(), true, true);

                    doc.Replace("<AP_NUMBER>", report.AuxiliaryPioneersCount.ToString(), true, true);
                    doc.Replace("<AP_PLACEMENTS>", report.AuxiliaryPioneersPlacements.ToString(), true, true);
                    doc.Replace("<AP_VIDEOS>", report.AuxiliaryPioneersVideoShowings.ToString(), true, true);
                    doc.Replace("<AP_HOURS>", report.AuxiliaryPioneersHours.ToString(), true, true);
                    doc.Replace("<AP_RETURN_VISITS>", report.AuxiliaryPioneersReturnVisits.ToString(), true, true);
                    doc.Replace("<AP_BIBLE_STUDIES>", report.AuxiliaryPioneersBibleStudies.ToString(), true, true);

                    doc.Replace("<RP_NUMBER>", report.RegularPioneersCount.ToString(), true, true);
                    doc.Replace("<RP_PLACEMENTS>", report.RegularPioneersPlacements.ToString(), true, true);
                    doc.Replace("<RP_VIDEOS>", report.RegularPioneersVideoShowings.ToString(), true, true);
                    doc.Replace("<RP_HOURS>", report.RegularPioneersHours.ToString(), true, true);
                    doc.Replace("<RP_RETURN_VISITS>", report.RegularPioneersReturnVisits.ToString(), true, true);
                    doc.Replace("<RP_BIBLE_STUDIES>", report.RegularPioneersBibleStudies.ToString(), true, true);

                    // These two totals belong to the whole congregation rather than to one group,
                    // so each has a single token.
                    doc.Replace("<ACTIVE_PUBLISHERS_COUNT>", report.ActivePublishersCount.ToString(), true, true);
                    doc.Replace("<AVERAGE_WEEKEND_MEETING_ATTENDANCE_COUNT>", report.AverageWeekendMeetingAttendance.ToString(), true, true);
                }
                else
                {
                    // For a missing or unsubmitted report the user is told it is not yet
                    // submitted, and false is returned before any save, so an existing output file
                    // is left untouched.
                    System.Windows.Application.Current.Dispatcher.Invoke(() =>
                    {
                        CustomErrorView customErrorView = new CustomErrorView(JWSchedulerDataObject.ProgramUI.CongregationFieldServiceReportNotYetSubmitted)
                        {
                            Owner = System.Windows.Application.Current.MainWindow,
                            DataContext = this
                        };
                        customErrorView.ShowDialog();
                    });

                    return false;
                }

                // Save as specified file format
                if (fileFormat == ReportFileFormats.Word) // Save as docx
                {
                    // Word, PDF and XPS each write the whole document to outputFile, with the enum
                    // value choosing the Spire file format.
                    doc.SaveToFile(outputFile, Spire.Doc.FileFormat.Docx);
                }
                else if (fileFormat == ReportFileFormats.PDF)
                {
                    doc.SaveToFile(outputFile, Spire.Doc.FileFormat.PDF);
                }
                else if (fileFormat == ReportFileFormats.XPS)
                {
                    doc.SaveToFile(outputFile, Spire.Doc.FileFormat.XPS);
                }
                else if (fileFormat == ReportFileFormats.Image)
                {
                    // Image output renders only page 0 and writes it as PNG.
                    var images = doc.SaveToImages(0, Spire.Doc.Documents.ImageType.Bitmap);
                    images.Save(outputFile, ImageFormat.Png);
                }

                doc.Close();
                return true;
            }
            catch (IOException)
            {
                // The IOException is shown as the output file being open elsewhere, and
                // Dispatcher.Invoke builds the modal dialog on the UI thread.
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    CustomErrorView customErrorView = new CustomErrorView(JWSchedulerDataObject.ProgramUI.FileAlreadyExistsPleaseClose)
                    {
                        Owner = System.Windows.Application.Current.MainWindow,
                        DataContext = this
                    };
                    customErrorView.ShowDialog();
                });

                return false;
            }
            catch (Exception e)
            {
                // The last frame of the exception's trace is the SaveSchedule line that led to the
                // failure, and GetFileLineNumber gives 0 without debugging symbols.
                StackTrace st = new StackTrace(e, true);
                int line = st.GetFrame(st.FrameCount - 1).GetFileLineNumber();

                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    CustomErrorLargeView customErrorView = new CustomErrorLargeView("SaveSchedule() - Line: " + line + Environment.NewLine + e.ToString())
                    {
                        Owner = System.Windows.Application.Current.MainWindow,
                        DataContext = this
                    };
                    customErrorView.ShowDialog();
                });

                return false;
            }
        }
    }
}
