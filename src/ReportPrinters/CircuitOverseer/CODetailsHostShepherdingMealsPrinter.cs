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
    /// Prints the arrangements of the circuit overseer's visit that the host, the shepherding
    /// calls and the meals need: the host's details, one row per shepherding call and one row per
    /// meal.
    /// </summary>
    class CODetailsHostShepherdingMealsPrinter
    {
        public CODetailsHostShepherdingMealsPrinter(JWSchedulerDataObject jwSchedulerDataObject)
        {
            JWSchedulerDataObject = jwSchedulerDataObject;
        }

        public JWSchedulerDataObject JWSchedulerDataObject { get; }

        /// <summary>
        /// Uses the activities of the visit's week, as the visit schedule does. Table 1 lists the
        /// shepherding calls and table 2 the meals; row 0 of each is its header. Returns true when
        /// the file was written, false after an error dialog.
        /// </summary>
        public bool SaveSchedule(CongregationEvent nextCOVisit, string templateFilePath, string outputFile, ReportFileFormats fileFormat)
        {
            try
            {
                Document templateDocument = new Document();
                templateDocument.LoadFromFile(templateFilePath);

                // StartDate must have a value, or .Value throws and the general catch handles it.
                DateTime startDate = nextCOVisit.StartDate.Value.Date;
                var activities = JWSchedulerDataObject.COVisitActivities.Where(x => x.Date.Date >= startDate && x.Date.Date < startDate.AddDays(6)).OrderBy(x => x.Date).ThenBy(x => x.Time.TimeOfDay).ToList();

                Person host = JWSchedulerDataObject.PersonsListHere.FirstOrDefault(x => x.PersonID == nextCOVisit.COHostID);

                templateDocument.Replace("<REPORT_NAME>", JWSchedulerDataObject.CongregationLanguageUI.DetailsHostShepherdingMeals, true, true);
                templateDocument.Replace("<CONGREGATION_NAME>", JWSchedulerDataObject.Congregation.Name, true, true);
                templateDocument.Replace("<DATE_RANGE>", startDate.ToString("dd MMMM", JWSchedulerDataObject.CongregationLanguageCultureInfo) + " - " + startDate.AddDays(5).ToString("dd MMMM yyyy", JWSchedulerDataObject.CongregationLanguageCultureInfo), true, true);
                templateDocument.Replace("<HOSPITALITY>", JWSchedulerDataObject.CongregationLanguageUI.Hospitality, true, true);
                // The host line gives name, contact details and address; no host leaves it empty.
                templateDocument.Replace("<HOST>", host != null ? JWSchedulerDataObject.GetPersonDisplayName(host.PersonID, true) + (string.IsNullOrWhiteSpace(host.Address) ? "" : Environment.NewLine + host.Address) : "", true, true);
                templateDocument.Replace("<DATE>", JWSchedulerDataObject.CongregationLanguageUI.Date, true, true);
                templateDocument.Replace("<NAME>", JWSchedulerDataObject.CongregationLanguageUI.Name, true, true);
                templateDocument.Replace("<ADDRESS>", JWSchedulerDataObject.CongregationLanguageUI.Address, true, true);
                templateDocument.Replace("<NOTES>", JWSchedulerDataObject.CongregationLanguageUI.Notes, true, true);
                templateDocument.Replace("<PRINTED_DATE>", JWSchedulerDataObject.CongregationLanguageUI.Printed + " " + DateTime.Now.ToString(JWSchedulerDataObject.Settings.DateFormat), true, true);

                // Shepherding calls name the person visited in COPartner1ID.
                Table shepherdingTable = templateDocument.Sections[0].Tables[1] as Table;
                int row = 1;
                foreach (COVisitActivity activity in activities.Where(x => x.Type == COVisitActivities.Shepherding))
                {
                    Person person = JWSchedulerDataObject.PersonsListHere.FirstOrDefault(x => x.PersonID == activity.COPartner1ID);
                    HelperMethods.FillTableRow(shepherdingTable, row, GetDateTimeText(activity),
                        JWSchedulerDataObject.GetPersonDisplayName(activity.COPartner1ID, true),
                        person?.Address ?? "",
                        activity.Notes ?? "");
                    row++;
                }

                // Meals name the host family in PublisherID; the time category tells lunch from
                // the evening meal.
                Table mealsTable = templateDocument.Sections[0].Tables[2] as Table;
                row = 1;
                foreach (COVisitActivity activity in activities.Where(x => x.Type == COVisitActivities.Meal))
                {
                    Person person = JWSchedulerDataObject.PersonsListHere.FirstOrDefault(x => x.PersonID == activity.PublisherID);
                    HelperMethods.FillTableRow(mealsTable, row, GetDateTimeText(activity) + Environment.NewLine + JWSchedulerDataObject.CongregationLanguageUI.COVisitTimeCategories.ElementAtOrDefault((int)activity.TimeCategory),
                        JWSchedulerDataObject.GetPersonDisplayName(activity.PublisherID, true),
                        person?.Address ?? "",
                        activity.Notes ?? "");
                    row++;
                }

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
                Application.Current.Dispatcher.Invoke(() =>
                {
                    new CustomErrorView(JWSchedulerDataObject.ProgramUI.FileAlreadyExistsPleaseClose) { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog();
                });
                return false;
            }
            catch (Exception ex)
            {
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
            return activity.Date.ToString("dddd", JWSchedulerDataObject.CongregationLanguageCultureInfo) + " " + activity.Date.ToString(JWSchedulerDataObject.Settings.ShortDateFormat) + " " +
                activity.Time.ToString(JWSchedulerDataObject.Settings.TimeFormat, JWSchedulerDataObject.CongregationLanguageCultureInfo);
        }
    }
}
