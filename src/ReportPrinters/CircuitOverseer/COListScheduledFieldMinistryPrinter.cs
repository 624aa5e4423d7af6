/*
 * Fills a Word template with the field service arrangements of one circuit overseer visit and
 * saves it as Word, PDF, XPS or a PNG image. SaveSchedule loads the template and replaces its
 * placeholder tokens with the congregation's language strings. It then writes one table row per
 * field service activity in the visit's week, sorted by date and time. GetDateTimeText and
 * GetPartnersText build the date and partner cells, reading culture, formats and names from the
 * shared JWSchedulerDataObject. Any exception ends in a dialog shown through the application
 * dispatcher and a false result.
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
using System.IO;
using System.Linq;
using System.Windows;

namespace JW_Scheduler.ReportPrinters.CircuitOverseer
{
    /// <summary>
    /// Lists the field ministry arranged for the circuit overseer's visit: one row per field
    /// service activity with its time, meeting place and the publishers working with the circuit
    /// overseer and with his wife.
    /// </summary>
    class COListScheduledFieldMinistryPrinter
    {
        public COListScheduledFieldMinistryPrinter(JWSchedulerDataObject jwSchedulerDataObject)
        {
            JWSchedulerDataObject = jwSchedulerDataObject;
        }

        public JWSchedulerDataObject JWSchedulerDataObject { get; }

        /// <summary>
        /// Uses the activities of the visit's week, as the visit schedule does. Table 1 lists the
        /// field service activities; row 0 is its header. Returns true when the file was written,
        /// false after an error dialog.
        /// </summary>
        public bool SaveSchedule(CongregationEvent nextCOVisit, string templateFilePath, string outputFile, ReportFileFormats fileFormat)
        {
            try
            {
                Document templateDocument = new Document();
                templateDocument.LoadFromFile(templateFilePath);

                // StartDate must have a value, or .Value throws and the general catch handles it.
                DateTime startDate = nextCOVisit.StartDate.Value.Date;
                // The window covers six days counted from the start date, because AddDays(6) is
                // excluded: a Tuesday start keeps Tuesday through Sunday. Comparing .Date drops
                // any time part on both sides, and sorting by Time.TimeOfDay orders activities on
                // the same day by clock time alone.
                var activities = JWSchedulerDataObject.COVisitActivities.Where(x => x.Type == COVisitActivities.FieldService && x.Date.Date >= startDate && x.Date.Date < startDate.AddDays(6)).OrderBy(x => x.Date).ThenBy(x => x.Time.TimeOfDay).ToList();

                // The two true flags make each match case-sensitive and whole-word only, so the
                // tokens must appear in the template exactly as written.
                templateDocument.Replace("<REPORT_NAME>", JWSchedulerDataObject.CongregationLanguageUI.COListScheduledFieldMinistry, true, true);
                templateDocument.Replace("<CONGREGATION_NAME>", JWSchedulerDataObject.Congregation.Name, true, true);
                // The range ends five days after the start, with the year only on the second date.
                // For example, a start on the 12th prints the 12th to the 17th.
                templateDocument.Replace("<DATE_RANGE>", startDate.ToString("dd MMMM", JWSchedulerDataObject.CongregationLanguageCultureInfo) + " - " + startDate.AddDays(5).ToString("dd MMMM yyyy", JWSchedulerDataObject.CongregationLanguageCultureInfo), true, true);
                templateDocument.Replace("<DATE>", JWSchedulerDataObject.CongregationLanguageUI.Date, true, true);
                templateDocument.Replace("<ADDRESS>", JWSchedulerDataObject.CongregationLanguageUI.Address, true, true);
                templateDocument.Replace("<CO_PARTNER>", JWSchedulerDataObject.CongregationLanguageUI.COPartner, true, true);
                templateDocument.Replace("<CO_WIFE_PARTNER>", JWSchedulerDataObject.CongregationLanguageUI.COWifePartner, true, true);
                templateDocument.Replace("<NOTES>", JWSchedulerDataObject.CongregationLanguageUI.Notes, true, true);
                // This format call passes no culture, so the printed date follows the current
                // culture, unlike the date range above.
                templateDocument.Replace("<PRINTED_DATE>", JWSchedulerDataObject.CongregationLanguageUI.Printed + " " + DateTime.Now.ToString(JWSchedulerDataObject.Settings.DateFormat), true, true);

                Table table = templateDocument.Sections[0].Tables[1] as Table;
                // The counter advances once per activity, including those with no arrangements, so
                // rows are filled in order with no gaps.
                int row = 1;
                foreach (COVisitActivity activity in activities)
                {
                    // With no arrangements the row only says so.
                    if (activity.NoArrangements)
                    {
                        HelperMethods.FillTableRow(table, row, GetDateTimeText(activity), JWSchedulerDataObject.CongregationLanguageUI.NoArrangements, "", "", "");
                    }
                    else
                    {
                        // A LocationID of 0 leaves the place cell empty instead of looking up a
                        // name.
                        HelperMethods.FillTableRow(table, row, GetDateTimeText(activity),
                            activity.LocationID != 0 ? JWSchedulerDataObject.GetLocationName(activity.LocationID, true) : "",
                            GetPartnersText(activity.COPartner1ID, activity.COPartner2ID),
                            GetPartnersText(activity.COWifePartner1ID, activity.COWifePartner2ID),
                            activity.Notes ?? "");
                    }
                    row++;
                }

                // A fileFormat outside these four values saves nothing, yet the method still
                // returns true.
                if (fileFormat == ReportFileFormats.Word)
                {
                    templateDocument.SaveToFile(outputFile, FileFormat.Docx);
                }
                else if (fileFormat == ReportFileFormats.PDF)
                {
                    templateDocument.SaveToFile(outputFile, FileFormat.PDF);
                }
                else if (fileFormat == ReportFileFormats.XPS)
                {
                    templateDocument.SaveToFile(outputFile, FileFormat.XPS);
                }
                else if (fileFormat == ReportFileFormats.Image)
                {
                    // Only the first page is rendered.
                    templateDocument.SaveToImages(0, ImageType.Bitmap).Save(outputFile, System.Drawing.Imaging.ImageFormat.Png);
                }

                templateDocument.Close();
                return true;
            }
            catch (IOException)
            {
                // An IOException is taken to mean the output file is open elsewhere, so the dialog
                // shows the program's own message rather than the exception text.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    new CustomErrorView(JWSchedulerDataObject.ProgramUI.FileAlreadyExistsPleaseClose) { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog();
                });
                return false;
            }
            catch (Exception ex)
            {
                // The trace's last frame is the outermost one, here SaveSchedule, and its line
                // number is only non-zero when symbol files are present.
                StackTrace st = new StackTrace(ex, true);
                int line = st.GetFrame(st.FrameCount - 1).GetFileLineNumber();

                Application.Current.Dispatcher.Invoke(() =>
                {
                    new CustomErrorLargeView("SaveSchedule() - Line: " + line + Environment.NewLine + ex.ToString()) { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog();
                });
                return false;
            }
        }

        /// <summary>
        /// The date with its day name, then the time, e.g. "Tuesday 14/05/2024 12:30".
        /// </summary>
        private string GetDateTimeText(COVisitActivity activity)
        {
            // The day name uses the congregation culture, but the short date passes no culture, so
            // its separators follow the current culture.
            return activity.Date.ToString("dddd", JWSchedulerDataObject.CongregationLanguageCultureInfo) + " " + activity.Date.ToString(JWSchedulerDataObject.Settings.ShortDateFormat) + " " +
                activity.Time.ToString(JWSchedulerDataObject.Settings.TimeFormat, JWSchedulerDataObject.CongregationLanguageCultureInfo);
        }

        /// <summary>
        /// One or two partners joined with " & "; an ID of 0 means no partner.
        /// </summary>
        private string GetPartnersText(int partner1ID, int partner2ID)
        {
            // Zero IDs are dropped before joining. For example, IDs 12 and 0 give one name with no
            // separator, and 0 and 0 give an empty string.
            return string.Join(" & ", new[] { partner1ID, partner2ID }.Where(x => x != 0).Select(x => JWSchedulerDataObject.GetPersonDisplayName(x, false)));
        }
    }
}
